/*
 * Computes geometric properties of steel cross sections, and an allowable bending stress that uses
 * them. SteelH adds flange, web and fillet pieces directly. The other shape methods start from an
 * outer rectangle, subtract the rectangular void that leaves the plate outline, and add or remove
 * corner pieces, each with its own inertia plus a parallel-axis term. For unsymmetric shapes the
 * centroid is found first from the same area pieces. Each method returns a new SectionProperty, H
 * calls T to obtain ib, and no state is shared, so calls may come in any order.
 */
using System;
using System.Linq;

namespace SectionProperty
{
    /// <summary>
    /// Holds one result set with every value starting at 0, so unassigned properties stay 0: B, T
    /// and L set none of Iw, ib and Eta, and C sets Iw but not ib or Eta.
    /// </summary>
    public class SectionProperty
    {
        public double A { get; set; } = 0;
        public double Asx { get; set; } = 0;
        public double Asy { get; set; } = 0;
        /// <summary>
        /// Filled as a second moment divided by a distance from the centroid, e.g. Ix / (h / 2) in
        /// SteelH and H, or Ix / y to the web tip in T.
        /// </summary>
        public double Zx { get; set; } = 0;
        public double Zy { get; set; } = 0;
        public double Ix { get; set; } = 0;
        public double Iy { get; set; } = 0;
        /// <summary>
        /// Lowercase ix and iy are filled as sqrt(Ix / A) and sqrt(Iy / A), separate from the
        /// capitalised Ix and Iy.
        /// </summary>
        public double ix { get; set; } = 0;
        public double iy { get; set; } = 0;
        /// <summary>
        /// Only SteelH and H set ib and Eta; Eta is ib times depth over one flange area.
        /// </summary>
        public double ib { get; set; } = 0;
        public double Eta { get; set; } = 0;
        public double fb { get; set; } = 0;
        public double Iw { get; set; } = 0;
        public double J { get; set; } = 0;
    }
    /// <summary>
    /// Units follow the inputs: areas come out in length squared, second moments in length to the
    /// fourth.
    /// </summary>
    public static class Calculator
    {
        /// <summary>
        /// 一般H型钢截面,由三块板焊成的焊H型钢
        /// </summary>
        /// <param name="h">总高</param>
        /// <param name="b">翼板宽度</param>
        /// <param name="tw">腹板厚度</param>
        /// <param name="tf">翼板厚度</param>
        /// <param name="r">腹板边圆角半径</param>
        /// <param name="includeWeb">是否计入腹板,计入则Ix略>平军H型钢</param>
        /// <returns>截面属性</returns>
        public static SectionProperty SteelH(double h, double b, double tw, double tf, double r, bool includeWeb)
        {
            // x0, y0 and S6 scale with r, r² and r⁴ and describe one web-to-flange fillet: y0 its
            // area, S6 its own second moment, x0 the offset of its centroid from the flange or web
            // face; r = 0 makes all three 0 and leaves three plain plates.
            var x0 = 0.22336793894575224 * r;
            var y0 = 0.21460183660255172 * Math.Pow(r, 2);
            var S6 = 0.007545115641596628 * Math.Pow(r, 4);
            // Two flanges, the clear web between them and four fillets; e.g. h=200, b=100, tw=6,
            // tf=8, r=0 gives 1600 + 184*6 = 2704.
            var s1 = 2 * b * tf + (h - 2 * tf) * tw + 4 * y0;
            var s2 = tw * (h - 2 * tf);
            // Both flanges' area divided by 1.5; for the same example 1600 / 1.5 ≈ 1066.7.
            var s3 = 2 * b * tf / 1.5;
            var ix = 0.0;
            // I1 is one flange about its own axis plus its area times the squared lever (h -
            // tf)/2; I3 moves one fillet to its centroid level just inside the flange face.
            var I1 = b * Math.Pow(tf, 3) / 12 + b * tf * Math.Pow((h - tf) / 2, 2);
            var I2 = tw * Math.Pow(h - 2 * tf, 3) / 12;
            var I3 = S6 + y0 * Math.Pow((h - 2 * tf) / 2 - x0, 2);
            // With includeWeb false only the two flanges count for Ix and Iy, while A and the
            // radii rx, ry still use the full area s1.
            if (includeWeb)
            {
                ix = 2 * I1 + I2 + 4 * I3;
            }
            else
            {
                ix = 2 * I1;
            }
            var iy = 0.0;
            var I1y = tf * Math.Pow(b, 3) / 12;
            var I2y = (h - 2 * tf) * Math.Pow(tw, 3) / 12;
            var I3y = S6 + y0 * Math.Pow(tw / 2 + x0, 2);
            if (includeWeb)
            {
                iy = 2 * I1y + I2y + 4 * I3y;
            }
            else
            {
                iy = 2 * I1y;
            }
            var wx = ix / (h / 2);
            var wy = iy / (b / 2);
            var rx = Math.Sqrt(ix / s1);
            var ry = Math.Sqrt(iy / s1);
            // J sums width times thickness cubed over 3 for both flanges and, when included, a web
            // of length h - tf; Iw takes Iy as carried by two flanges set h - tf apart.
            var J = includeWeb ? (2 * b * Math.Pow(tf, 3) + (h - tf) * Math.Pow(tw, 3)) / 3 : 2 * b * Math.Pow(tf, 3) / 3;
            var Iw = iy * Math.Pow(h - tf, 2) / 4;
            // ib is the radius of gyration about the web axis of one flange, with one sixth of the
            // web area added to the divisor when the web is included.
            var ib = includeWeb ? Math.Sqrt(I1y / (b * tf + tw * (h - 2 * tf) / 6)) : Math.Sqrt(I1y / (b * tf));
            var eta = ib * h / (b * tf);
            var x = new SectionProperty()
            {
                A = s1,
                Asx = s3,
                Asy = s2,
                Ix = ix,
                Iy = iy,
                Zx = wx,
                Zy = wy,
                ix = rx,
                iy = ry,
                J = J,
                Iw = Iw,
                ib = ib,
                Eta = eta,
            };
            return x;
        }
        public static SectionProperty H(double H, double B, double tw, double tf, double r)
        {
            // Full B by H rectangle minus the voids beside the web plus four fillets; e.g. H=300,
            // B=150, tw=6.5, tf=9, r=0 gives 45000 - 143.5*282 = 4533.
            var totalArea = B * H;
            var holeArea = (B - tw) * (H - 2 * tf);
            var cornerArea = 0.2146 * Math.Pow(r, 2);
            var area = totalArea - holeArea + cornerArea * 4;
            var ix0 = B * Math.Pow(H, 3) / 12;
            var ix1 = (B - tw) * Math.Pow((H - 2 * tf), 3) / 12;
            // One fillet: 0.0075 r⁴ as its own term plus its area times the squared distance from
            // mid-depth to a point 0.2234 r inside the flange's inner face.
            var ix2 = 0.0075 * Math.Pow(r, 4) + cornerArea * Math.Pow(H / 2 - tf - 0.2234 * r, 2);
            var Ix = (ix0 - ix1 + ix2 * 4);
            var Zx = Ix / (H / 2);
            var iy0 = (H - 2 * tf) * Math.Pow(tw, 3) / 12;
            // About the y axis the web, both flanges and four fillets are added piece by piece
            // instead of by subtraction.
            var iy1 = tf * Math.Pow(B, 3) / 12 * 2;
            var iy2 = (0.0075 * Math.Pow(r, 4) + cornerArea * Math.Pow(tw / 2 + 0.2234 * r, 2)) * 4;
            var Iy = iy0 + iy1 + iy2;
            var Zy = Iy / (B / 2);
            var ix = Math.Sqrt(Ix / area);
            var iy = Math.Sqrt(Iy / area);
            var J = (2 * B * Math.Pow(tf, 3) + (H - tf) * Math.Pow(tw, 3)) / 3;
            // ib is the iy of a tee with the same flange, web and fillets but depth H / 6, e.g. 50
            // for H = 300, so it is that tee's own radius of gyration about the web axis.
            var sectionProperty = T(H / 6, B, tw, tf, r);

            var ib = sectionProperty.iy;
            var eta = ib * H / (B * tf);

            var Asy = tw * (H - 2 * tf);
            var Asx = 2 * B * tf / 1.5;
            var x = new SectionProperty()
            {
                A = area,
                Asx = Asx,
                Asy = Asy,
                Ix = ix0 - ix1 + ix2 * 4,
                Iy = iy0 + iy1 + iy2,
                Zx = Zx,
                Zy = Zy,
                ix = ix,
                iy = iy,
                J = J,
                ib = sectionProperty.iy,
                Eta = eta,
            };
            return x;
        }
        public static SectionProperty B(double H, double B, double t, double r)
        {
            var totalArea = B * H;
            // The void keeps wall thickness t on every side; outer corners of radius r are
            // removed, and only when r > t are inner corners of radius r - t added back, otherwise
            // they are square and add 0.
            var holeArea = (B - 2 * t) * (H - 2 * t);
            var cornerArea1 = 0.2146 * Math.Pow(r, 2);
            var cornerArea2 = r > t ? 0.2146 * Math.Pow(r - t, 2) : 0;
            var area = totalArea - holeArea - cornerArea1 * 4 + cornerArea2 * 4;
            var ix0 = B * Math.Pow(H, 3) / 12;
            var ix1 = (B - 2 * t) * Math.Pow(H - 2 * t, 3) / 12;
            // Outer corner pieces sit 0.2234 r inside the outer face; the inner ones in ix3 sit
            // 0.2234 (r - t) inside the inner face at H/2 - t.
            var ix2 = (0.0075 * Math.Pow(r, 4) + cornerArea1 * Math.Pow(H / 2 - 0.2234 * r, 2)) * 4;
            var ix3 = 0.0;
            if (r > t)
            {
                var ix2_2 = (0.0075 * Math.Pow(r - t, 4) + cornerArea2 * Math.Pow(H / 2 - t - 0.2234 * (r - t), 2)) * 4;
                ix3 = ix2_2;
            }
            var Ix = (ix0 - ix1 - ix2 + ix3);
            var Zx = Ix / (H / 2);
            var iy0 = H * (Math.Pow(B, 3) / 12);
            var iy1 = (H - 2 * t) * Math.Pow((B - 2 * t), 3) / 12;
            var iy2 = (0.0075 * Math.Pow(r, 4) + cornerArea1 * Math.Pow(B / 2 - 0.2234 * r, 2)) * 4;
            var iy3 = 0.0;
            if (r > t)
            {
                cornerArea2 = 0.2146 * Math.Pow(r - t, 2);
                var iy3_2 = (0.0075 * Math.Pow(r - t, 4) + cornerArea2 * Math.Pow(B / 2 - t - 0.2234 * (r - t), 2)) * 4;
                iy3 = iy3_2;
            }
            var Iy = iy0 - iy1 - iy2 + iy3;
            var Zy = Iy / (B / 2);
            var ix = Math.Sqrt(Ix / area);
            var iy = Math.Sqrt(Iy / area);
            // Equals 2·t·Am²/(B + H - 2t) with Am = (B - t)(H - t), the area inside the wall
            // centreline; B=H=100, t=5 gives 10*9025²/190 = 4286875.
            var J = 2 * Math.Pow(t, 2) * Math.Pow(B - t, 2) * (Math.Pow(H - t, 2) / (t * (B + H - 2 * t)));

            // Each takes the two walls parallel to that axis: straight length B - 2r or H - 2r
            // times t, plus a term in r and t for the corners.
            var Asx = 2 * ((t * (B - 2 * r)) + Math.PI * t * (2 * r - t) / 4);
            var Asy = 2 * ((t * (H - 2 * r)) + Math.PI * t * (2 * r - t) / 4);
            var x = new SectionProperty()
            {
                A = area,
                Asx = Asx,
                Asy = Asy,
                Ix = ix0 - ix1 - ix2 + ix3,
                Iy = iy0 - iy1 - iy2 + iy3,
                Zx = Zx,
                Zy = Zy,
                ix = ix,
                iy = iy,
                J = J,
            };
            return x;
        }
        public static SectionProperty T(double H, double B, double t1, double t2, double r)
        {
            // Heights run from the web tip: the (B - t1) by (H - t2) void sits against it, leaving
            // the t2 flange on top, and two fillets are added beneath the flange.
            var totalArea = B * H;
            var holeArea = (B - t1) * (H - t2);
            var cornerArea = 0.2146 * r * r;
            var area = totalArea - holeArea + 2 * cornerArea;

            var yt = H / 2;
            var yh = (H - t2) / 2;
            var yc = H - t2 - 0.2334 * r;

            //y = (Aat - Ahyh + Acyc') / A
            var y = (totalArea * yt - holeArea * yh + cornerArea * yc * 2) / area;
            // Each piece is taken about its own centroid, then moved to the section centroid y by
            // the parallel-axis term.
            var ix0 = B * H * H * H / 12 + totalArea * (yt - y) * (yt - y);
            var ix1 = (B - t1) * (H - t2) * (H - t2) * (H - t2) / 12 + holeArea * (yh - y) * (yh - y);
            var ix2 = 0.0075 * r * r * r * r + cornerArea * (yc - y) * (yc - y);
            var Ix = ix0 - ix1 + ix2 * 2;
            // y is the centroid's distance from the web tip, so Zx refers to that fibre.
            var Zx = Ix / y;

            // For Iy the void splits into two halves (B - t1)/2 wide with centroids (B + t1)/4
            // from the web axis; B=100, t1=10 gives halves 45 wide at 27.5.
            var A1 = (H - t2) * (B - t1) / 2;
            var y1 = (B + t1) / 4;
            var iy0 = H * B * B * B / 12;
            var iy1 = ((H - t2) * Math.Pow((B - t1) / 2, 3) / 12 + A1 * y1 * y1) * 2;
            var iy2 = 0.0075 * r * r * r * r + cornerArea * Math.Pow(t1 / 2 + 0.2334 * r, 2);
            var Iy = iy0 - iy1 + iy2 * 2;
            var Zy = Iy / (B / 2);

            var ix = Math.Sqrt(Ix / area);
            var iy = Math.Sqrt(Iy / area);

            // Flange B by t2 and web of length H - t2/2, each contributing width times thickness
            // cubed over 3.
            var J = (B * Math.Pow(t2, 3) + (H - t2 / 2) * Math.Pow(t1, 3)) / 3;

            var Asx = B * t2 / 1.2;
            var Asy = H * t1;
            var x = new SectionProperty()
            {
                A = area,
                Asx = Asx,
                Asy = Asy,
                Ix = ix0 - ix1 + ix2 * 2,
                Iy = iy0 - iy1 + iy2 * 2,
                Zx = Zx,
                Zy = Zy,
                ix = ix,
                iy = iy,
                J = J,
            };
            return x;
        }
        public static SectionProperty L(double a, double b, double t, double r1, double r2)
        {
            var totalArea = a * b;
            var holeArea = (a - t) * (b - t);
            var cornerArea1 = 0.2146 * r1 * r1;
            var cornerArea2 = 0.2146 * r2 * r2;
            // Adds the root fillet r1 inside the corner and removes two roundings of radius r2 at
            // the leg ends.
            var area = totalArea - holeArea + cornerArea1 - cornerArea2 * 2;

            var ya = a / 2;
            var yb = (a - t) / 2 + t;
            var yc = t + 0.2334 * r1;
            var yd = a - 0.2334 * r2;
            var ye = t - 0.2334 * r2;
            // The centroid comes from first moments of the same pieces, each signed as its area is
            // added or removed.
            var ybar = (totalArea * ya - holeArea * yb + cornerArea1 * yc - cornerArea2 * (yd + ye)) / area;

            var ix0 = a * b * b * b / 12 + totalArea * (ya - ybar) * (ya - ybar);
            var ix1 = (a - t) * (b - t) * (b - t) * (b - t) / 12 + holeArea * (yb - ybar) * (yb - ybar);
            var ix2 = 0.0075 * r1 * r1 * r1 * r1 / 12 + cornerArea1 * (yc - ybar) * (yc - ybar);
            var ix3 = 0.0075 * r2 * r2 * r2 * r2 + cornerArea2 * (yd - ybar) * (yd - ybar);
            var ix4 = 0.0075 * r2 * r2 * r2 * r2 + cornerArea2 * (ye - ybar) * (ye - ybar);
            var Ix = ix0 - ix1 + ix2 - ix3 - ix4;

            var xa = b / 2;
            var xb = (b - t) / 2 + t;
            var xc = t + 0.2334 * r1;
            var xd = b - 0.2334 * r2;
            var xe = t - 0.2334 * r2;
            var xbar = (totalArea * xa - holeArea * xb + cornerArea1 * xc - cornerArea2 * (xd + xe)) / area;

            var iy0 = b * a * a * a / 12 + totalArea * (xa - xbar) * (xa - xbar);
            var iy1 = (b - t) * (a - t) * (a - t) * (a - t) / 12 + holeArea * (xb - xbar) * (xb - xbar);
            var iy2 = 0.0075 * r1 * r1 * r1 * r1 / 12 + cornerArea1 * (xc - xbar) * (xc - xbar);
            var iy3 = 0.0075 * r2 * r2 * r2 * r2 + cornerArea2 * (xd - xbar) * (xd - xbar);
            var iy4 = 0.0075 * r2 * r2 * r2 * r2 + cornerArea2 * (xe - xbar) * (xe - xbar);
            var Iy = iy0 - iy1 + iy2 - iy3 - iy4;
            // The stored result puts the value computed as Iy under Ix and Ix under Iy; Zx, Zy, ix
            // and iy follow that mapping, so each stored radius is the square root of the stored
            // second moment over A.
            var Zx = Iy / (a - ybar);
            var Zy = Ix / (b - xbar);

            var ix = Math.Sqrt(Iy / area);
            var iy = Math.Sqrt(Ix / area);


            // Legs counted along their centrelines; a=b=100, t=10 gives 1000*190/3 ≈ 63333.
            var J = Math.Pow(t, 3) * (a - t / 2 + (b - t / 2)) / 3;

            var Asx = b * t / 1.2;
            var Asy = a * t / 1.2;
            var x = new SectionProperty()
            {
                A = area,
                Asx = Asx,
                Asy = Asy,
                Ix = Iy,
                Iy = Ix,
                Zx = Zx,
                Zy = Zy,
                ix = ix,
                iy = iy,
                J = J,
            };
            return x;
        }
        public static SectionProperty C(double H, double B, double t1, double t2, double r1, double r2)
        {
            // The (B - t1) by (H - 2 t2) void opens on the flange-tip side; two root fillets r1
            // are added and two tip roundings r2 removed.
            var totalArea = B * H;
            var holeArea = (B - t1) * (H - 2 * t2);
            var cornerArea1 = 0.2146 * r1 * r1;
            var cornerArea2 = 0.2146 * r2 * r2;
            var area = totalArea - holeArea + 2 * cornerArea1 - 2 * cornerArea2;
            var ix0 = B * H * H * H / 12;
            var ix1 = (B - t1) * (H - 2 * t2) * (H - 2 * t2) * (H - 2 * t2) / 12;//isx
            var ix2 = 0.0075 * r1 * r1 * r1 * r1 + cornerArea1 * (H / 2 - t2 - 0.2334 * r1) * (H / 2 - t2 - 0.2334 * r1);//Ao1c1^2
            var ix3 = 0.0075 * r2 * r2 * r2 * r2 + cornerArea2 * (H / 2 - 0.7766 * r2) * (H / 2 - 0.7766 * r2);//Ao1c2^2
            var Ix = ix0 - ix1 + ix2 * 2 - ix3 * 2;
            var Zx = Ix / (H / 2);

            var ya = B / 2;
            var yb = (B + t1) / 2;
            var yc = t1 + 0.2334 * r1;
            var yd = B - 0.2334 * r2;
            // ybar is measured from the back of the web, so Zy divides by B - ybar, the distance
            // to the flange tips.
            var ybar = (totalArea * ya - holeArea * yb + cornerArea1 * yc - cornerArea2 * yd) / area;

            var iy0 = H * B * B * B / 12 + totalArea * (ya - ybar) * (ya - ybar);
            var iy1 = (H - 2 * t2) * (B - t1) * (B - t1) * (B - t1) / 12 + holeArea * (yb - ybar) * (yb - ybar);
            var iy2 = 0.0075 * r1 * r1 * r1 * r1 + cornerArea1 * (yc - ybar) * (yc - ybar);
            var iy3 = 0.0075 * r2 * r2 * r2 * r2 + cornerArea2 * (yd - ybar) * (yd - ybar);
            var Iy = iy0 - iy1 + iy2 * 2 - iy3 * 2;
            var Zy = Iy / (B - ybar);


            var ix = Math.Sqrt(Ix / area);
            var iy = Math.Sqrt(Iy / area);

            var J = (2 * B * Math.Pow(t2, 3) + (H - t2) * Math.Pow(t1, 3)) / 3;
            // Built from flange width, both thicknesses and the flange spacing H - t2; among the
            // shape methods only C and SteelH set Iw.
            var Iw = t2 * Math.Pow(B, 3) * Math.Pow(H - t2, 2) / 12 * (3 * t2 * B + 2 * (H - t2) * t1) / (6 * t2 * B + t1 * (H - t2));

            var Asx = B * t2 / .6;
            var Asy = H * t1;
            var x = new SectionProperty()
            {
                A = area,
                Asx = Asx,
                Asy = Asy,
                Ix = ix0 - ix1 + ix2 * 2 - ix3 * 2,
                Iy = iy0 - iy1 + iy2 * 2 - iy3 * 2,
                Zx = Zx,
                Zy = Zy,
                ix = ix,
                iy = iy,
                J = J,
                Iw = Iw,
            };
            return x;
        }
        /// <summary>
        /// Combines strength F, moduli E and G, section values Iy, Zx, J and Iw, unbraced length
        /// lb, a moment mo and end moments m1, m2 into Fb.
        /// </summary>
        public static double Fb2019(double E, double G, double F, double Iy, double Zx, double J, double Iw, double lb, double mo, double m1, double m2)
        {
            var absmo = Math.Abs(mo);
            var absm1 = Math.Abs(m1);
            var absm2 = Math.Abs(m2);

            // Signs are kept; on equal magnitudes m2 is taken as the larger.
            var defBigM = absm1 > absm2 ? m1 : m2;
            var defSmallM = absm1 > absm2 ? m2 : m1;
            double n;//非均匀弯矩构件计算长度系数
            double Cb;//梁整体稳定的等效临界弯矩系数
            // Chooses the branch when mo exceeds both end moments in magnitude.
            if (absmo > Math.Max(absm1, absm2))
            {
                //弯矩图凹曲线
                n = 0.3;
                Cb = 1.0;
            }
            else
            {
                //弯矩图直线与凸曲线
                var beta = defSmallM / defBigM;
                // beta is the smaller over the larger end moment; m1=100, m2=-50 gives beta -0.5,
                // n 0.45, Cb 1.3. Both end moments 0 make beta NaN.
                n = 0.6 + 0.3 * beta;
                // Capped at 2.3: beta = 1 would give 3.1, beta = -1 gives 1.0.
                Cb = Math.Min(2.3, 1.75 + 1.05 * beta + 0.3 * Math.Pow(beta, 2));
            }

            //与稳定性无关的允许应力σ=My/Ix
            var sigmax = F * Zx;

            //与杆件稳定性有关的允许应力σ=My/Ix
            var i = Cb * Math.Sqrt(Math.Pow(Math.PI, 4) * E * Iy * E * Iw / Math.Pow(lb, 4) + Math.Pow(Math.PI, 2) * E * Iy * G * J / Math.Pow(lb, 2));

            //换算长细比
            var longlamdaB = Math.Sqrt(sigmax / i);
            // longlamdaB is sqrt(F·Zx / i), with i being Cb times the elastic lateral-torsional
            // buckling moment; tF ≈ 1.291 bounds the middle range.
            var tF = 1 / Math.Sqrt(0.6);

            //长细比
            var lamdaB = 1.5 + 2.0 / 3 * Math.Pow(longlamdaB / tF, 2);

            //轴心压力减小系数,其中σ=My/ (Fy * A * η)
            var Fb = 0.0;

            // Below n the full F / lamdaB applies, between n and tF it falls linearly to 0.6 of
            // that, and a NaN longlamdaB matches no branch so 0 is returned.
            if (longlamdaB <= n)
            {
                Fb = F / lamdaB;
            }
            else if (n < longlamdaB && longlamdaB <= tF)
            {
                Fb = (1 - 0.4 * (longlamdaB - n) / (tF - n)) * F / lamdaB;
            }
            else if (tF < longlamdaB)
            {
                // At longlamdaB = tF this gives 0.6·F/2.17, close to the middle branch's
                // 0.6·F/2.1667, so the two ranges nearly meet.
                Fb = 1 / Math.Pow(longlamdaB, 2) * (F / 2.17);
            }
            return Fb;
        }
    }
}
