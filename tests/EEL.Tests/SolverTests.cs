/*
 * These tests check the frame analysis components against hand calculations and license limits.
 * Each test builds a small model on its own Host: Frame helpers for members, sections, material,
 * supports and loads feed an assemble component. A solver, eigen solver or section check is then
 * wired to it, and h.Solve() runs the whole graph before any output is read. The tests then
 * compare the outputs with closed-form values or expect specific error and warning messages. The
 * CMQ test instead calls CMQforUniformLoad directly, with no host.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EEL.Tests
{
    /// <summary>The analyses, checked by hand: E = 205000 N/mm², a 100 × 100 column: I = 100⁴/12 mm⁴, Z = 100³/6 mm³.</summary>
    public class SolverTests
    {
        /// <summary>
        /// Units are N and mm. With I = 1e8/12 ≈ 8.333e6 mm⁴, EI ≈ 1.708e12 N·mm², which the
        /// cantilever and eigen checks below both use.
        /// </summary>
        private const double E = 205000, I = 1e8 / 12;

        /// <summary>
        /// xUnit creates a new instance of the class for each test, so the solver is installed
        /// again before every test.
        /// </summary>
        public SolverTests() => Frame.InstallSolver();

        [Fact]
        public void Solver_CantileverTip_MovesPL3Over3EI()
        {
            var h = new Host();
            // A 2 m cantilever gets 1 kN in X at its top, in load case "EX".
            var assemble = Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0));
            var solver = Frame.Solver(h, assemble, "EX");

            h.Solve();

            Assert.Empty(Host.Problems(solver));
            // Loads are given in kN and lengths in m, so they are converted to N and mm to match E
            // and I.
            double P = 1000, L = 2000;
            var tip = Frame.Branch(solver, 2, 1); // node 1: DX, DY, DZ [mm], RX, RY, RZ [rad]
            // DX = 1000·2000³/(3·205000·8.333e6) = 8e12/5.125e12 ≈ 1.561 mm.
            Assert.Equal(P * L * L * L / (3 * E * I), tip[0], 9);
            // Index 4 is RY, the rotation about Y that a load in X bends the vertical column
            // through: 1000·2000²/(2EI) ≈ 1.171e-3 rad.
            Assert.Equal(P * L * L / (2 * E * I), tip[4], 9);
            // reaction at the base: -P and the moment P·L [kN, kNm]
            Assert.Equal(new[] { -1.0, 0, 0, 0, -2.0, 0 }, Frame.Reactions(solver).Single().Select(v => Math.Round(v, 9) + 0.0));
        }

        [Fact]
        public void Solver_FixedPortalUnderLoadCombination_SharesTheSway()
        {
            var h = new Host();
            // The combination string factors case EX by 2; the reactions asserted below sum to -20
            // kN under it.
            var solver = Frame.Solver(h, Frame.Portal(h), "EX*2");

            h.Solve();

            Assert.Empty(Host.Problems(solver));
            // equilibrium: the two bases take the 20 kN between them, the symmetric frame half each
            var r = Frame.Reactions(solver);
            // Equilibrium fixes the sum of the two bases' X reactions, so it is checked to 9
            // places.
            Assert.Equal(-20.0, r[0][0] + r[1][0], 9);
            // The even split is checked only to 2 places, unlike the sum, because it depends on
            // the frame's stiffness.
            Assert.Equal(-10.0, r[0][0], 2);
            // B and C move alike in X (the beam is axially almost rigid)
            Assert.Equal(Frame.Branch(solver, 2, 2)[0], Frame.Branch(solver, 2, 3)[0], 2);
        }

        [Fact]
        public void Solver_RefusesAModelWithNothingFree()
        {
            var h = new Host();
            var assemble = Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0));
            // A support at the tip, wired to assemble input 4, fixes the only free node, so no
            // degree of freedom is left to solve for.
            h.Wire(Frame.Support(h, new[] { new Point3d(0, 0, 2) }), 0, assemble, 4);
            var solver = Frame.Solver(h, assemble, "EX");

            h.Solve();

            Assert.Contains(solver.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains(EelErrorMessage.DegreeOfFreedomIsZero));
            // When the solver refuses the model, displacement output 2 stays empty rather than
            // holding zeros.
            Assert.Empty(Host.Values(solver, 2));
        }

        [Fact]
        public void Solver_RefusesALoadCaseWithoutLoads()
        {
            var h = new Host();
            // The only load sits in case "EX", so asking for "LL" selects a case with no loads.
            var solver = Frame.Solver(h, Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0)), "LL");

            h.Solve();

            Assert.Contains(EelErrorMessage.AnyLoadNotAssigned, solver.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void Solver_RefusesAnElementWithoutSection()
        {
            var h = new Host();
            // The beam names section "C9", but only "C1" is defined, so the element has no
            // section.
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C9", new Line(Frame.A, Frame.B)) }, new[] { Frame.Section("C1", 100, 100) },
                Frame.SS400(h), new GH_Component[] { Frame.Support(h, new[] { Frame.A }) }, Frame.PointLoad(h, Frame.B, "EX", 1, 0, 0));
            var solver = Frame.Solver(h, assemble, "EX");

            h.Solve();

            // The message list must be exactly this one error, which shows that a missing section
            // produces no other errors.
            Assert.Equal(new[] { EelErrorMessage.NotAssignedSectionNameInBeamElement }, solver.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Empty(Host.Values(solver, 2));
        }

        [Fact]
        public void Solver_WithoutLicence_RefusesMoreThan20Elements()
        {
            var h = new Host();
            // The model has 21 unit lines along X, one more than the limit of 20 asserted below.
            var lines = Enumerable.Range(0, 21).Select(i => new Line(new Point3d(i, 0, 0), new Point3d(i + 1, 0, 0))).ToArray();
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C1", lines) }, new[] { Frame.Section("C1", 100, 100) },
                Frame.SS400(h), new GH_Component[] { Frame.Support(h, new[] { Frame.A }) }, Frame.PointLoad(h, new Point3d(21, 0, 0), "EX", 0, 0, -1));
            // The solver licence flag is cleared on the assemble component's own status object
            // before the solver is wired.
            assemble.CurrentLicenseStatus.IsAvailableSolverComponent = false;
            var solver = Frame.Solver(h, assemble, "EX");

            h.Solve();

            // This refusal is reported as an error on the solver.
            Assert.Contains(EelErrorMessage.ExceedBeamElementLimit(20), solver.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void EigenSolver_CantileverWithTipMass_HasSqrt3EIOverML3()
        {
            var h = new Host();
            var top = new Point3d(0, 0, 2);
            // the top may only sway in X and turn about Y (one plane of the cantilever); its weight 9.80665 kN is the mass
            var assemble = Frame.Cantilever(h, 2, Frame.PointLoad(h, top, "M", 0, 0, -9.80665));
            // The top gets a second support. Its flags leave the top free only in X and about Y,
            // as the comment above says.
            h.Wire(Frame.Support(h, new[] { top }, false, true, true, true, false, true), 0, assemble, 4);
            var eigen = h.Add<EigenSolverComponent>();
            h.Wire(assemble, 0, eigen, 0);
            h.Give(eigen, 1, "M");
            h.Give(eigen, 2, 1);
            h.Give(eigen, 3, 1);

            h.Solve();

            // mass at the top [t]: 1 t from the load and half the column, 2 m × 0.01 m² × 76.98 kN/m³ / g
            double m = 1 + 0.5 * 2 * 0.01 * 76.9822025 / 9.80665;
            // k = 3EI/L³ = 5.125e12/8e9 ≈ 640.6 N/mm, so ω = √(640.6/1.0785) ≈ 24.37 rad/s, since
            // N/mm per t equals 1/s².
            double omega = Math.Sqrt(3 * E * I / Math.Pow(2000, 3) / m); // N/mm over t: 1/s²
            // Output 0 is the circular frequency and output 2 the period, 2π/ω ≈ 0.258 s.
            Assert.Equal(omega, Host.One<double>(eigen, 0), 4);
            Assert.Equal(2 * Math.PI / omega, Host.One<double>(eigen, 2), 6);
        }

        [Fact]
        public void EigenSolver_WithoutLicence_RefusesMoreThan20Elements()
        {
            var h = new Host();
            var lines = Enumerable.Range(0, 21).Select(i => new Line(new Point3d(i, 0, 0), new Point3d(i + 1, 0, 0))).ToArray();
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C1", lines) }, new[] { Frame.Section("C1", 100, 100) },
                Frame.SS400(h), new GH_Component[] { Frame.Support(h, new[] { Frame.A }) });
            // The eigen solver reads its own licence flag, separate from the static solver's flag.
            assemble.CurrentLicenseStatus.IsAvailableEigenSolverComponent = false;
            var eigen = h.Add<EigenSolverComponent>();
            h.Wire(assemble, 0, eigen, 0);
            h.Give(eigen, 2, 1);
            h.Give(eigen, 3, 1);

            h.Solve();

            // Over the limit, the eigen solver gives a warning, not an error, and output 0 stays
            // empty.
            Assert.Contains(EelErrorMessage.ExceedBeamElementLimit(20), eigen.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.Empty(Host.Values(eigen, 0));
        }

        [Fact]
        public void SectionCalculation_CantileverBase_StressAndRatioByHand()
        {
            var h = new Host();
            var assemble = Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0));
            var solver = Frame.Solver(h, assemble, "EX");
            var check = h.Add<SectionCalculationComponent>();
            // Solver outputs 0 and 1 go to the check's inputs 0 and 1 in the same order.
            h.Wire(solver, 0, check, 0);
            h.Wire(solver, 1, check, 1);

            h.Solve();

            Assert.Empty(Host.Problems(check));
            // M = 1 kN × 2 m at the base: σb = M/Z = 2e6 / (100³/6) = 12 N/mm²; τ = Q/(5/6 A) = 1000 / 8333 = 0.12 N/mm²
            var stress = Frame.Branch(check, 0, 0);
            Assert.Equal(0.12, stress[2], 9);
            Assert.Equal(12, stress[3], 9);
            // long term: fb = 235 / 1.5, fs = 235 / √3 / 1.5
            var ratio = Frame.Branch(check, 1, 0);
            Assert.Equal(12 / (235 / 1.5), ratio[3], 9);
            Assert.Equal(0.12 / (235 / Math.Sqrt(3) / 1.5), ratio[2], 9);
        }

        /// <summary>
        /// The cantilever of the test above in two members, the upper one first: the largest ratios are still the
        /// base's, at the start end of the second member.
        /// </summary>
        [Fact]
        public void SectionCalculation_TwoMemberCantilever_MaxRatiosTakeEitherEnd()
        {
            var h = new Host();
            Point3d mid = new Point3d(0, 0, 1), top = new Point3d(0, 0, 2);
            // The upper member mid→top is listed first, so the base moment falls on the start end
            // of the second member.
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C1", new Line(mid, top), new Line(Frame.A, mid)) }, new[] { Frame.Section("C1", 100, 100) },
                Frame.SS400(h), new GH_Component[] { Frame.Support(h, new[] { Frame.A }) }, Frame.PointLoad(h, top, "EX", 1, 0, 0));
            var solver = Frame.Solver(h, assemble, "EX");
            var check = h.Add<SectionCalculationComponent>();
            h.Wire(solver, 0, check, 0);
            h.Wire(solver, 1, check, 1);

            h.Solve();

            Assert.Empty(Host.Problems(check));
            // Output 2 holds one flat list of the largest ratios over all members and both ends.
            var max = Host.Values(check, 2).Cast<double>().ToArray();
            Assert.Equal(12 / (235 / 1.5), max[3], 9); // MyA
            // The cantilever has no axial force and no Mz, so the combined ratio reduces to the
            // MyA ratio.
            Assert.Equal(max[3], max[5], 9); // NA + MyA + MzA
            // Adding shear can only raise the ratio, so this checks ≥ rather than equality.
            Assert.True(max[6] >= max[5]); // N + M + Q
        }

        /// <summary>
        /// The fixed-end forces of a uniform load w = 1 on L = 8 with EI = 1 (CMQ: end moments, span moment, shears):
        /// pinned at i and fixed at j, -wL²/8 at j and the simple span's wL²/8; pinned at i with a spring at j of
        /// 4EI/L, the fixed value over 1 + 3EI/(kL) = 1.75; springs at both ends, the stiffer end takes more shear.
        /// </summary>
        [Fact]
        public void UniformLoadCMQ_PinnedAndSpringEnds()
        {
            var load = new[] { 0, 0, 1.0 };
            // With w = 1 and L = 8: wL²/8 = 8, and the shears 3wL/8 = 3 and 5wL/8 = 5 sum to wL.
            var pinFixed = new EEL.Analysis.CMQforUniformLoad(load, 0, 1, 1, 1, 0, 0, 0, 0, 1, 1, 8);
            Assert.Equal((0.0, -8.0, 8.0, 3.0, 5.0), (pinFixed.Cyi, pinFixed.Cyj, pinFixed.My, pinFixed.Qzi, pinFixed.Qzj));

            // With EI = 1 and L = 8, a spring of 4EI/L is 0.5, and 1 + 3·1/(0.5·8) = 1.75.
            var pinSpring = new EEL.Analysis.CMQforUniformLoad(load, 0, 0.5, 1, 1, 0, 0.5, 0, 0, 1, 1, 8);
            Assert.Equal(-8 / 1.75, pinSpring.Cyj, 9);
            // The shear at i is wL/2 less the end moment over L: 4 − (8/1.75)/8 ≈ 3.429.
            Assert.Equal(4 - 8 / 1.75 / 8, pinSpring.Qzi, 9);

            var springs = new EEL.Analysis.CMQforUniformLoad(load, 0.5, 0.9, 1, 1, 1, 4, 0, 0, 1, 1, 8);
            Assert.True(springs.Cyj < springs.Cyi && springs.Cyi < 0);
            Assert.True(springs.Qzj > springs.Qzi);
            // However the springs share it, the two end shears must add up to the total load wL =
            // 8.
            Assert.Equal(8, springs.Qzi + springs.Qzj, 9);
        }

        [Fact]
        public void SectionCalculation_SteelBesideConcrete_GivesTheSteelRatios()
        {
            var h = new Host();
            var concrete = h.Add<MaterialDefinitionComponent>(); // listed first, so the solver gives it only Fc
            h.Give(concrete, 0, "FC24");
            h.Give(concrete, 1, "CONC");
            h.Give(concrete, 3, "Fc24");
            var top = new Point3d(0, 0, 2);
            var column = h.Add<BeamElementComponent>();
            // This second column, made of concrete, stands apart from the steel cantilever.
            h.Give(column, 0, new Line(Frame.D, new Point3d(4, 0, 3.5)));
            h.Give(column, 1, "RC1");
            h.Give(column, 2, "FC24");
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C1", new Line(Frame.A, top)), column },
                new[] { Frame.Section("C1", 100, 100), "RC1,RC_Column_SB,600,600,40,3,3,22,10,100,0,0,0,0,FC24," }, concrete,
                new GH_Component[] { Frame.Support(h, new[] { Frame.A, Frame.D }) },
                Frame.PointLoad(h, top, "EX", 1, 0, 0), Frame.PointLoad(h, new Point3d(4, 0, 3.5), "EX", 40, 0, -300));
            // SS400 is wired into assemble input 3 alongside the concrete, so the model holds two
            // materials.
            h.Wire(Frame.SS400(h), 0, assemble, 3);
            var solver = Frame.Solver(h, assemble, "EX");
            var check = h.Add<SectionCalculationComponent>();
            h.Wire(solver, 0, check, 0);
            h.Wire(solver, 1, check, 1);

            h.Solve();

            Assert.Empty(Host.Problems(check));
            // the steel column as the cantilever above: σb / fb, and the combined N + M ratio the same
            var ratio = Frame.Branch(check, 1, 0);
            Assert.Equal(12 / (235 / 1.5), ratio[3], 9);
            // With no Mz on this column, the combined ratio at index 9 equals the bending ratio.
            Assert.Equal(12 / (235 / 1.5), ratio[9], 9);
        }

        [Fact]
        public void SectionCalculation_ConcreteOnly_GivesTheRCColumnRatios()
        {
            var h = new Host();
            var concrete = h.Add<MaterialDefinitionComponent>();
            h.Give(concrete, 0, "FC24");
            h.Give(concrete, 1, "CONC");
            h.Give(concrete, 3, "Fc24");
            var top = new Point3d(0, 0, 3.5);
            var column = h.Add<BeamElementComponent>();
            h.Give(column, 0, new Line(Frame.A, top));
            h.Give(column, 1, "RC1");
            h.Give(column, 2, "FC24");
            var assemble = Frame.Assemble(h, new GH_Component[] { column }, new[] { "RC1,RC_Column_SB,600,600,40,3,3,22,10,100,0,0,0,0,FC24," }, concrete,
                new GH_Component[] { Frame.Support(h, new[] { Frame.A }) }, Frame.PointLoad(h, top, "EX", 40, 0, -300));
            var solver = Frame.Solver(h, assemble, "EX");
            var check = h.Add<SectionCalculationComponent>();
            h.Wire(solver, 0, check, 0);
            h.Wire(solver, 1, check, 1);

            h.Solve();

            Assert.Empty(Host.Problems(check));
            var max = Host.Values(check, 2).Cast<double>().ToArray();
            // These RC ratios are fixed values, checked to 3 places, not derived by hand here.
            Assert.Equal(0.742, max[3], 3); // MyA
            Assert.Equal(0.195, max[2], 3); // QzA
        }

        [Fact]
        public void SectionCalculation_MaterialTurnedConcrete_DropsTheEarlierCombinedRatios()
        {
            var h = new Host();
            var material = h.Add<MaterialDefinitionComponent>();
            h.Give(material, 0, "M1");
            // Give returns the type input, kept so the test can change the material type later.
            var type = h.Give(material, 1, "STEEL");
            h.Give(material, 2, "SS400");
            h.Give(material, 3, "Fc24");
            var top = new Point3d(0, 0, 3);
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C1", new Line(Frame.A, top)) }, new[] { Frame.Section("C1", 150, 150) },
                material, new GH_Component[] { Frame.Support(h, new[] { Frame.A }) }, Frame.PointLoad(h, top, "EX", 5, 0, 0));
            var check = h.Add<SectionCalculationComponent>();
            var solver = Frame.Solver(h, assemble, "EX");
            h.Wire(solver, 0, check, 0);
            h.Wire(solver, 1, check, 1);
            h.Solve();
            // Combined ratio index 5 is nonzero while the material is steel.
            Assert.NotEqual(0.0, Host.Values(check, 2).Cast<double>().ElementAt(5));

            ((IGH_PersistentParam)type).SetPersistentData("CONC");
            type.ExpireSolution(true);

            Assert.Empty(Host.Problems(check));
            // After the switch, every maximum ratio is zero; none of the steel values carry over.
            Assert.All(Host.Values(check, 2).Cast<double>(), r => Assert.Equal(0.0, r));
        }

        [Fact]
        public void SectionCalculation_WithoutLicence_IsRefused()
        {
            var h = new Host();
            var assemble = Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0));
            // Only the section calculation flag is cleared, so the solver still runs.
            assemble.CurrentLicenseStatus.IsAvailableSectionCalculationComponent = false;
            var solver = Frame.Solver(h, assemble, "EX");
            var check = h.Add<SectionCalculationComponent>();
            h.Wire(solver, 0, check, 0);
            h.Wire(solver, 1, check, 1);

            h.Solve();

            // The refusal appears as an error on the check component.
            Assert.Contains(EelErrorMessage.NotAvailableForCurrentLicense, check.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }
    }
}
