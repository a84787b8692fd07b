using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EEL.Tests
{
    /// <summary>Each load through the solver, checked by hand (E = 205000 N/mm², 100 × 100: I = 100⁴/12 mm⁴, A = 10000 mm²).</summary>
    public class LoadTests
    {
        private const double E = 205000, I = 1e8 / 12;

        public LoadTests() => Frame.InstallSolver();

        private static SolverComponent Solve(Host h, AssembleComponent assemble, string loadCase)
        {
            var solver = Frame.Solver(h, assemble, loadCase);
            h.Solve();
            Assert.Empty(Host.Problems(solver));
            return solver;
        }

        [Fact]
        public void GravityLoad_HangsTheColumnsWeightOnItsSupport()
        {
            var h = new Host();
            var gravity = h.Add<GravityLoadComponent>();
            h.Give(gravity, 0, new Vector3d(0, 0, -1));
            h.Give(gravity, 1, "DL");

            var solver = Solve(h, Frame.Cantilever(h, 2, gravity), "DL");

            // 2 m × 0.01 m² × 76.98 kN/m³ (steel)
            Assert.Equal(2 * 0.01 * 76.9822025, Frame.Reactions(solver)[0][2], 6);
        }

        [Fact]
        public void PointLoad_MomentAtTheTop_BendsTheCantileverML2Over2EI()
        {
            var h = new Host();
            var top = new Point3d(0, 0, 2);
            var load = h.Add<PointLoadComponent>();
            h.Give(load, 0, top);
            h.Give(load, 5, 3.0); // MY [kNm]
            h.Give(load, 7, "M");

            var solver = Solve(h, Frame.Cantilever(h, 2, load), "M");

            double M = 3e6, L = 2000;
            var tip = Frame.Branch(solver, 2, 1);
            Assert.Equal(M * L * L / (2 * E * I), tip[0], 9);
            Assert.Equal(M * L / (E * I), tip[4], 9);
            Assert.Equal(-3.0, Frame.Reactions(solver)[0][4], 9);
        }

        [Fact]
        public void UniformLoad_SimplySupportedBeam_Sags5wL4Over384EI()
        {
            var h = new Host();
            var mid = new Point3d(2, 0, 0);
            var beam = Frame.Beam(h, "C1", new Line(Frame.A, mid), new Line(mid, Frame.D));
            var uniform = h.Add<UniformLoadComponent>();
            h.Give(uniform, 0, new Line(Frame.A, Frame.D));
            h.Give(uniform, 1, -5.0); // kN/m
            h.Give(uniform, 2, 5); // GlobalZ
            h.Give(uniform, 3, "DL");
            var pin = Frame.Support(h, new[] { Frame.A }, true, true, true, true, false, false);
            var roller = Frame.Support(h, new[] { Frame.D }, false, true, true, false, false, false);
            var assemble = Frame.Assemble(h, new GH_Component[] { beam }, new[] { Frame.Section("C1", 100, 100) }, Frame.SS400(h), new GH_Component[] { pin, roller }, uniform);

            var solver = Solve(h, assemble, "DL");

            double w = 5, L = 4000;
            var node = Frame.Model(assemble).nodes.FindIndex(n => n.X == 2);
            Assert.Equal(-5 * w * Math.Pow(L, 4) / (384 * E * I), Frame.Branch(solver, 2, node)[2], 6);
            Assert.All(Frame.Reactions(solver), r => Assert.Equal(10.0, r[2], 6)); // wL/2 each
        }

        [Fact]
        public void Solver_RefusesAUniformLoadAlongTheMember()
        {
            var h = new Host();
            var uniform = h.Add<UniformLoadComponent>();
            h.Give(uniform, 0, new Line(Frame.A, new Point3d(0, 0, 2)));
            h.Give(uniform, 1, 1.0);
            h.Give(uniform, 3, "DL"); // Direction left to its value list: LocalX
            var solver = Frame.Solver(h, Frame.Cantilever(h, 2, uniform), "DL");

            h.Solve();

            Assert.Contains(EelErrorMessage.LocalXUniformLoadIsUsed, solver.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void Loads_OfNothing_AreRefused()
        {
            var h = new Host();
            var gravity = h.Add<GravityLoadComponent>();
            h.Give(gravity, 0, new Vector3d(0, 0, 0));
            var uniform = h.Add<UniformLoadComponent>();
            h.Give(uniform, 0, new Line(Frame.A, Frame.D));
            h.Give(uniform, 1, 0.0);

            h.Solve();

            Assert.Contains(EelErrorMessage.ZeroLoadValue, gravity.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Contains(EelErrorMessage.ZeroLoadValue, uniform.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.Empty(Host.Values(gravity, 0));
            Assert.Empty(Host.Values(uniform, 0));
        }
    }
}
