using Xunit;

namespace Libraries.Tests
{
    // Hand calculations (AIJ allowable stress, n = 15). Units: N, mm; moments in N·mm, shears in N.
    // Bar outer diameters: D10 11, D13 14, D22 25, D25 28, D32 36; areas: D10 71, D13 127, D22 387,
    // D25 507, D32 794. dt = cover + stirrup + main/2. fs(Fc24) = min(0.8, 0.73) = 0.73, short 1.095.
    public class RCBeamTests
    {
        private static void Near(double expected, double actual) => Assert.InRange(actual / expected, 1 - 1e-6, 1 + 1e-6);

        [Fact]
        public void BeamCalculation_LongTerm_SymmetricBars()
        {
            // 300x600, 3-D22 top and bottom SD345 (ft 215), Fc24 (fc 8), 2-D10@200, cover 40.
            // dt = 40+11+12.5 = 63.5, d = 536.5, p = 1161/(300·536.5) = 0.0072134, γ = 1, dc/d = 0.11836.
            // Equilibrium xn²/2 + γp(n−1)(xn−dc1) = pn(1−xn) gives xn = 0.32379.
            // Steel governs: σc = 215·xn/(15(1−xn)) = 6.864 < 8;
            // M = σc·b·d²·[xn/2(1−xn/3) + γp(n−1)(xn−dc1)(1−dc1)/xn] = 119.0685 kN·m.
            // Qal = b·7/8·d·α·fs = 300·0.875·536.5·1·0.73 = 102806.8 N.
            var r = RCBeam.Beam.BeamCalculation(300, 600, "SD345", "D22", 3, 0, 3, 0, "SD295", "D10", 2, 200, 40, 24, 0);
            Near(119068539.2, r[0]);
            Near(119068539.2, r[1]);
            Near(102806.8125, r[2]);
        }

        [Fact]
        public void BeamCalculation_ShortTerm_UsesShearSpanAndStirrups()
        {
            // As above, short term: ft 345, fc 16 -> steel governs, M = 191.0635 kN·m.
            // M = 100 kN·m, Q = 100 kN: α = 4/(100/(100·0.5365)+1) = 1.39668.
            // pw = 2·71/(300·100) = 0.0047333; Qas = b·7/8·d·(2/3·α·1.095 + 0.5·295·(pw−0.002)) = 200366.8 N.
            var r = RCBeam.Beam.BeamCalculation(300, 600, "SD345", "D22", 3, 0, 3, 0, "SD295", "D10", 2, 100, 40, 24, 1, 100, 100);
            Near(191063469.9, r[0]);
            Near(200366.7635, r[2]);
        }

        [Fact]
        public void BeamCalculation_TwoLayersAndUnequalFaces()
        {
            // 400x700, tension 4+2 D25, compression 2 D25, SD390 (ft 215), D10, cover 40.
            // 1st layer 40+11+14 = 65; 2nd layer 65 + max(1.5·25, 31.25) + 28 = 130.5; centroid (4·65+2·130.5)/6 = 86.833.
            // Top tension: at 3042, ac 1014 (γ = 1/3), d = 613.17 -> xn 0.42230, concrete governs: 264.9053 kN·m.
            // Bottom tension: at 1014 at 65, ac 3042 at 86.83 (γ = 3) -> xn 0.23871, steel governs: 124.4526 kN·m.
            var r = RCBeam.Beam.BeamCalculation(400, 700, "SD390", "D25", 4, 2, 2, 0, "SD295", "D10", 2, 200, 40, 24, 0);
            Near(264905340.2, r[0]);
            Near(124452619.3, r[1]);
        }

        [Fact]
        public void BeamCalculation_BarsAboveD29AndShearMethod1()
        {
            // 2-D32 SD345: bars above D29 keep the long-term ft at 195. dt = 40+14+18 = 72, d = 528.
            // xn = 0.36008, steel governs with ft 195: 143.0044 kN·m.
            // M = 10, Q = 100: α = 4/(10/(100·0.528)+1) = 3.36 -> held at 1.5.
            // Method 1 long term: pw = 2·127/30000 = 0.00847 -> capped 0.006;
            // Qal = 300·0.875·528·(1.5·0.73 + 0.5·195·(0.006−0.002)) = 205821 N.
            var r = RCBeam.Beam.BeamCalculation(300, 600, "SD345", "D32", 2, 0, 2, 0, "SD295", "D13", 2, 100, 40, 24, 0, 10, 100, 1);
            Near(143004355.8, r[0]);
            Near(205821.0, r[2]);
        }
    }

    public class RCColumnTests
    {
        private static void Near(double expected, double actual, double tolerance = 1e-6) => Assert.InRange(actual / expected, 1 - tolerance, 1 + tolerance);

        // Rectangle 500x500, 4-D22 on each face (Pg = 1548/250000 = 0.006192), SD345 (ft 215), Fc24 (fc 8),
        // 2-D10@100, cover 40: dt = 40+11+12.5 = 63.5 (dt/D = 0.127), effective depth 436.5.
        // Symmetric bars, n = 15 for both faces; stress-block moment about the neutral axis
        //   S(xn) = 0.33·xn³ + nPg[(xn−dt/D)² + (1−dt/D−xn)²]  (the code rounds 1/3 to 0.33),
        // then shifted to the centre by N(0.5−xn)D.
        // Limits: Cmax = min(fc, ft/n)·D²(1+2nPg) = 2371.5 kN; whole compression above fc·D²(0.5+nPg) = 1185.8 kN;
        // concrete governs above 90.2 kN; steel governs above −ft·Pg·D²/(1−dt/D) = −381.2 kN; none below −665.6 kN.
        private static double[] Rect(double n, int load = 0, int qmethod = 0) =>
            RCColumn.Rectangle.ColumnRectangleCalculation(500, 500, "SD345", "D22", 4, 0, "SD295", "D10", 2, 100, 40, 24, load, n, -1, -1, qmethod);

        [Fact]
        public void Rectangle_ConcreteGoverned()
        {
            // N = 1000 kN: xn²/2 + nPg(2xn−1) = N/(D²fc)·xn -> xn = 0.84763;
            // M = fc·D³·S(xn)/xn + N(0.5−xn)·D = 120.2568 kN·m. Qa = 500·0.875·436.5·0.73 = 139407.2 N.
            var r = Rect(1000);
            Near(120256773.9, r[0]);
            Near(139407.1875, r[1]);
        }

        [Fact]
        public void Rectangle_WholeSectionInCompression()
        {
            // N = 2000 kN: N = fc·D²(1+2nPg)(xn−0.5)/xn -> xn = 3.19165;
            // M = fc·D³[xn²−xn+0.33 + nPg((xn−dt/D)² + (xn−1+dt/D)²)]/xn + N(0.5−xn)·D = 33.1630 kN·m.
            Near(33163023.6, Rect(2000)[0]);
        }

        [Fact]
        public void Rectangle_SteelGovernedPureBending()
        {
            // N = 0: tension bars at ft; xn = −2nPg + √((2nPg)² + 2nPg) = 0.28357;
            // σc = ft·xn/(n(1−dt/D−xn)) and M = σc·D³·S(xn)/xn = 127.8799 kN·m.
            Near(127879911.8, Rect(0)[0]);
        }

        [Fact]
        public void Rectangle_TensionFallbackAndBeyondLimits()
        {
            // N = −500 kN: linear fallback M = (1−2dt/D)·D³·(Pg·ft + 0.5N/D²) = 30.8919 kN·m.
            Near(30891860.0, Rect(-500)[0]);
            // Beyond Cmax (3000 kN) no capacity is given.
            Assert.Equal(0.0, Rect(3000)[0]);
        }

        [Fact]
        public void Rectangle_ShortTermShear_Method1DropsAlpha()
        {
            // pw = 2·71/(500·100) = 0.00284. Method 0: 2/3·α·1.095 + 0.5·295·(pw−0.002) with α = 1;
            // method 1: 1.095 + 0.5·295·(pw−0.002). Qa = 500·0.875·436.5·(...).
            Near(500 * 0.875 * 436.5 * (2.0 / 3 * 1.095 + 0.5 * 295 * 0.00084), Rect(1000, 1, 0)[1]);
            Near(232771.8094, Rect(1000, 1, 1)[1]);
        }

        // Circle D = 600, 8-D22 (pg = 3096/282743 = 0.010950), SD345 (ft 215), Fc24 (fc 8), 2-D13@100, cover 40:
        // dt = 40+14+12.5 = 66.5, bar ring radius ratio (300−66.5)/300 = 0.77833.
        // Shear uses the square of equal area: side √(π·600²/4) = 531.736, Qa = 531.736·0.875·(531.736−66.5)·0.73 = 158015.8 N.
        private static double[] Circle(double n) =>
            RCColumn.Circle.ColumnCircleCalculation(600, "SD345", "D22", 8, 0, "SD295", "D13", 2, 100, 40, 24, 0, n);

        [Fact]
        public void Circle_WholeSectionInCompression()
        {
            // N = 2000 kN > 0.5·fc·A(1+n·pg) = 1316.7 kN. Neutral axis depth α·r with
            // N = fc·A(1+n·pg)(α−1)/α -> α = 4.15723; M = fc·r³·π/4·(1 + 2n·pg·0.77833²)/α = 48.9283 kN·m.
            var r = Circle(2000);
            Near(48928298.0, r[0]);
            Near(158015.8175, r[1]);
        }

        [Fact]
        public void Circle_BisectionBranchesAgreeWithStressIntegration()
        {
            // Reference: numerical integration of the linear stress block over the circle and the bar ring
            // (fc at the top or ft at the outermost bar, whichever governs), neutral axis found by bisection:
            // N = 500 kN (concrete governs) 119.073 kN·m; N = −200 kN (steel governs) 64.958 kN·m.
            // The code's closed forms round their coefficients, so 1 % is allowed.
            Near(119073385.1, Circle(500)[0], 0.01);
            Near(64958231.9, Circle(-200)[0], 0.01);
            // Fc60 short term (fc 40, ft 345) puts the balanced neutral axis past the centre; N = 3400 kN is then
            // concrete governed, 612.038 kN·m by the same integration.
            Near(612038279.1, RCColumn.Circle.ColumnCircleCalculation(600, "SD345", "D22", 8, 0, "SD295", "D13", 2, 100, 40, 60, 1, 3400)[0], 0.01);
        }

        [Fact]
        public void Circle_TensionFallbackAndBeyondLimits()
        {
            // N = −500 kN is below −A·pg·ft/(1+0.77833) = −374.3 kN: M = 0.5·A·r·0.77833·(ft·pg + N/A) = 19.3385 kN·m.
            Near(19338470.0, Circle(-500)[0]);
            // Beyond A(fc + pg·ft) = 2927.6 kN no capacity is given.
            Assert.Equal(0.0, Circle(3000)[0]);
        }
    }
}
