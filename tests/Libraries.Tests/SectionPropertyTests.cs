using SectionProperty;
using Xunit;

namespace Libraries.Tests
{
    // Hand calculations from rectangles (b·h³/12 + A·e²). A fillet spandrel of radius r has area
    // 0.2146r², own inertia 0.0075r⁴ and its centroid 0.2234r from its two straight edges. mm units.
    public class SectionPropertyTests
    {
        private static void Near(double expected, double actual) => Assert.InRange(actual / expected, 1 - 1e-6, 1 + 1e-6);

        [Fact]
        public void H_RolledWithFillets()
        {
            // H-200x100x5.5x8, r = 8 (catalogue: 26.67 cm², 1810 cm⁴, 134 cm⁴).
            // A = 200·100 − 94.5·184 + 4·0.2146·64 = 2666.94
            // Ix = (100·200³ − 94.5·184³)/12 + 4(0.0075·8⁴ + 13.734·(100−8−1.787)²) = 18 056 547
            // Iy = 2·8·100³/12 + 184·5.5³/12 + 4(0.0075·8⁴ + 13.734·(2.75+1.787)²) = 1 337 138
            // J = (2·100·8³ + 192·5.5³)/3 = 44 781.3
            // ib: tee 33.33 deep (flange 100x8, stem 5.5, two fillets): Iy 110 583 / A 1011.94 -> 26.2791; η = ib·200/(100·8).
            var p = Calculator.H(200, 100, 5.5, 8, 8);
            Near(2666.9376, p.A);
            Near(18056546.92, p.Ix);
            Near(1337138.252, p.Iy);
            Near(180565.4692, p.Zx);
            Near(26742.76504, p.Zy);
            Near(82.28315266, p.ix);
            Near(44781.33333, p.J);
            Near(26.27909984, p.ib);
            Near(6.569774959, p.Eta);
            Near(184 * 5.5, p.Asy);
        }

        [Fact]
        public void SteelH_WithAndWithoutWeb()
        {
            // 300x150x6.5x9, r = 0. Flanges: Ix = 2(150·9³/12 + 150·9·145.5²) = 57 177 900; web 6.5·282³/12 = 12 147 291.
            // Iy: flanges 2·9·150³/12 = 5 062 500; web 282·6.5³/12 = 6453.69.
            // J = (2·150·9³ + 291·6.5³)/3 = 99 538.6, flanges only 72 900. Iw = Iy·291²/4.
            // ib = √(9·150³/12 / (150·9 + 6.5·282/6)) = 39.1024, flanges only √(150²/12) = 43.3013; η = ib·300/1350.
            var web = Calculator.SteelH(300, 150, 6.5, 9, 0, true);
            Near(4533, web.A);
            Near(69325191, web.Ix);
            Near(5068953.6875, web.Iy);
            Near(462167.94, web.Zx);
            Near(99538.625, web.J);
            Near(107311016802.8, web.Iw);
            Near(39.10235621, web.ib);
            Near(8.689412492, web.Eta);

            var flanges = Calculator.SteelH(300, 150, 6.5, 9, 0, false);
            Near(4533, flanges.A);
            Near(57177900, flanges.Ix);
            Near(5062500, flanges.Iy);
            Near(112.3107276, flanges.ix);
            Near(72900, flanges.J);
            Near(107174390625, flanges.Iw);
            Near(43.30127019, flanges.ib);
        }

        [Fact]
        public void B_RoundedCornersWithInnerFillet()
        {
            // □-100x100x4.5, outer r = 9 > t, so the inner corners are rounded with r − t = 4.5.
            // A = 100² − 91² − 4·0.2146·81 + 4·0.2146·20.25 = 1666.85 (catalogue 16.67 cm²)
            // Ix = (100⁴ − 91⁴)/12 − 4(0.0075·9⁴ + 17.383·(50−2.011)²) + 4(0.0075·4.5⁴ + 4.346·(45.5−1.005)²) = 2 492 855
            // J = 2·4.5·95²·95²/(200−9) = 3 919 427; Asx = 2(4.5·82 + π·4.5·13.5/4) = 833.43.
            var p = Calculator.B(100, 100, 4.5, 9);
            Near(1666.8522, p.A);
            Near(2492855.121, p.Ix);
            Near(2492855.121, p.Iy);
            Near(49857.10243, p.Zx);
            Near(3919427.438, p.J);
            Near(833.4258769, p.Asx);
        }

        [Fact]
        public void B_SharpCorners()
        {
            // 200x100x9, r = 0: A = 20000 − 82·182 = 5076; Ix = (100·200³ − 82·182³)/12 = 25 471 452;
            // Iy = (200·100³ − 182·82³)/12 = 8 304 252, Zy = Iy/50; J = 2·9·91²·191²/282 = 19 282 925.
            var p = Calculator.B(200, 100, 9, 0);
            Near(5076, p.A);
            Near(25471452, p.Ix);
            Near(8304252, p.Iy);
            Near(166085.04, p.Zy);
            Near(19282925.17, p.J);
        }

        [Fact]
        public void T_CentroidAndStemTipModulus()
        {
            // T 100 deep, flange 100x10, stem 10, r = 0. Centroid from the stem tip:
            // y = (1000·95 + 900·45)/1900 = 71.316; Ix = 100·10³/12 + 1000·23.684² + 10·90³/12 + 900·26.316² = 1 800 044;
            // Zx = Ix/y; Iy = 10·100³/12 + 90·10³/12 = 840 833; J = (100·10³ + 95·10³)/3 = 65 000.
            var p = Calculator.T(100, 100, 10, 10, 0);
            Near(1900, p.A);
            Near(1800043.86, p.Ix);
            Near(25240.4674, p.Zx);
            Near(840833.3333, p.Iy);
            Near(16816.66667, p.Zy);
            Near(65000, p.J);
        }

        [Fact]
        public void C_CentroidFromWebBack()
        {
            // [-150x75x6.5x10, r = 0. A = 2·750 + 130·6.5 = 2345; Ix = (75·150³ − 68.5·130³)/12 = 8 552 542.
            // x = (2·750·37.5 + 845·3.25)/2345 = 25.158; Iy = 2(10·75³/12 + 750·12.342²) + 130·6.5³/12 + 845·21.908² = 1 340 154;
            // Zy = Iy/(75 − x); J = (2·75·10³ + 140·6.5³)/3 = 62 815.8.
            var p = Calculator.C(150, 75, 6.5, 10, 0, 0);
            Near(2345, p.A);
            Near(8552541.667, p.Ix);
            Near(114033.8889, p.Zx);
            Near(1340154.142, p.Iy);
            Near(26888.21931, p.Zy);
            Near(62815.83333, p.J);
        }

        [Fact]
        public void Fb2019_LateralBucklingBranches()
        {
            // 300x150x6.5x9 (values of SteelH above), E 205000, G 79000, F 235, lb = 6000.
            // Me = C·√(π⁴·E·Iy·E·Iw/lb⁴ + π²·E·Iy·G·J/lb²), My = F·Zx, λb = √(My/Me), ν = 1.5 + 2/3·(λb/eλb)², eλb = 1/√0.6.
            // End moments 100 and 50: β = 0.5, pλb = 0.6 + 0.3β = 0.75, C = min(2.3, 1.75 + 1.05β + 0.3β²) = 2.3:
            //   Me = 144.706 kN·m, λb = 0.86634, ν = 1.80022, fb = (1 − 0.4(λb − pλb)/(eλb − pλb))·F/ν = 119.310.
            // Interior moment 200 above both ends: pλb = 0.3, C = 1: Me = 62.916 kN·m, λb = 1.31388 > eλb, fb = F/(2.17λb²) = 62.733.
            const double Iy = 5068953.6875, Zx = 462167.94, J = 99538.625, Iw = 107311016802.8;
            Near(119.3101164, Calculator.Fb2019(205000, 79000, 235, Iy, Zx, J, Iw, 6000, 0, 100, 50));
            Near(62.7333891, Calculator.Fb2019(205000, 79000, 235, Iy, Zx, J, Iw, 6000, 200, 100, 50));
        }

        [Fact]
        public void L_UnequalLegs()
        {
            // L-100x50x10 (a = 100 along y, b = 50 along x), r = 0. A = 1000 + 400 = 1400.
            // ȳ = (1000·50 + 400·5)/1400 = 37.143; Ix = 10·100³/12 + 1000·12.857² + 40·10³/12 + 400·32.143² = 1 415 238; Zx = Ix/(100 − ȳ) = 22 515.2
            // x̄ = (1000·5 + 400·30)/1400 = 12.143; Iy = 100·10³/12 + 1000·7.143² + 10·40³/12 + 400·17.857² = 240 238; Zy = Iy/(50 − x̄) = 6 345.9
            var p = Calculator.L(100, 50, 10, 0, 0);
            Near(1415238.095, p.Ix);
            Near(240238.0952, p.Iy);
            Near(22515.15152, p.Zx);
            Near(6345.91195, p.Zy);
        }

        [Fact]
        public void C_WarpingConstant()
        {
            // Channel Iw = t2·B³·h²/12 · (3·t2·B + 2·h·t1)/(6·t2·B + h·t1), h = H − t2 = 140 (with B as the code takes it):
            // 10·75³·140²/12 · (2250 + 1820)/(4500 + 910) = 5.18389e9.
            Near(5183889787.43, Calculator.C(150, 75, 6.5, 10, 0, 0).Iw);
        }
    }
}
