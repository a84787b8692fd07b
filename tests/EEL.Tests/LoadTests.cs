using System;
using System.IO;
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

        /// <summary>
        /// EEL Floor Load's floor 6 m × 4 m at z = 3 over the four beams round it, on four columns fixed at their feet,
        /// loaded by the FloorLoadList.csv row FL1 (3 kN/m² down in case DL), its surface begun at a long or a short
        /// edge: the columns carry 3 × 24 = 72 kN. Two-way (type 0), the long beams take 3 × 8 m² / 6 m and the short
        /// ones 3 × 4 m² / 4 m; one-way in the long (1) or short (2) direction, the short or the long beams take all.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 4.0, 3.0)]
        [InlineData(0, 1, 4.0, 3.0)]
        [InlineData(1, 1, 0.0, 9.0)]
        [InlineData(2, 0, 6.0, 0.0)]
        public void FloorLoad_OverFourBeams_ColumnsCarryLoadTimesArea(int floorType, int firstCorner, double onLongBeams, double onShortBeams)
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Grasshopper", "Libraries", "EEL", "FloorLoadList.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, new[] { "FLOORLOAD", "Name,Case,Load[kN/m2],Load for frame[kN/m2]", "FL1,DL,-3,-3" });
            try
            {
                var h = new Host();
                var corners = new[] { new Point3d(0, 0, 3), new Point3d(6, 0, 3), new Point3d(6, 4, 3), new Point3d(0, 4, 3) };
                var feet = corners.Select(c => new Point3d(c.X, c.Y, 0)).ToArray();
                var columns = Frame.Beam(h, "C1", feet.Select((f, i) => new Line(f, corners[i])).ToArray());
                var beams = Frame.Beam(h, "G1", corners.Select((c, i) => new Line(c, corners[(i + 1) % 4])).ToArray());
                var floor = h.Add<FloorLoadComponent>();
                var s = Enumerable.Range(firstCorner, 4).Select(i => corners[i % 4]).ToArray();
                h.Give(floor, 0, NurbsSurface.CreateFromCorners(s[0], s[1], s[2], s[3]).ToBrep());
                h.Give(floor, 1, floorType);
                h.Give(floor, 2, 5); // GlobalZ
                h.Give(floor, 6, "FL1");
                var assemble = Frame.Assemble(h, new GH_Component[] { columns, beams }, new[] { Frame.Section("C1", 200, 200), Frame.Section("G1", 300, 150) },
                    Frame.SS400(h), new GH_Component[] { Frame.Support(h, feet) }, floor);

                var solver = Solve(h, assemble, "DL");

                Assert.Equal(72.0, Frame.Reactions(solver).Sum(r => r[2]), 6);
                var onBeams = Frame.Model(assemble).Uload.Where(u => u.LineNumber != 0).ToLookup(u => u.Ln.Length, u => -u.Value);
                Assert.Equal(onLongBeams, onBeams[6].Sum() / 2, 9);
                Assert.Equal(onShortBeams, onBeams[4].Sum() / 2, 9);
            }
            finally
            {
                File.Delete(file);
            }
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
