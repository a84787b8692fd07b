using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EEL.Tests
{
    /// <summary>The RC bar layouts, by hand: sizes in m, bars drawn as pipes of their diameter.</summary>
    public class SectionRCTests
    {
        private static Mesh[] Meshes(GH_Component c, int output) => Host.Values(c, output).Cast<Mesh>().ToArray();

        private static (double, double) Range(Mesh m, Func<Point3d, double> axis)
        {
            var v = m.Vertices.ToPoint3dArray().Select(axis).ToArray();
            return (Math.Round(v.Min(), 6), Math.Round(v.Max(), 6)); // mesh vertices are single precision
        }

        [Fact]
        public void RCColumnSection_PutsMainBarsAndHoopsInsideTheCover()
        {
            var h = new Host();
            var column = h.Add<RCColumnSectionComponent>();
            // 0.5 × 0.5, 3 m high, cover 0.04, 4 × 4 bars D25, hoops D10 at 0.1 from 0.05
            object[] values = { new Line(Frame.A, Frame.B), 0.5, 0.5, 0.04, 0.0, 0.0, 0.0, 4, 4, 0.025, 0.1, 0.05, 0.01 };
            for (int i = 0; i < values.Length; i++) h.Give(column, i, values[i]);

            h.Solve();

            Assert.Equal(6, Meshes(column, 0).Length); // the concrete's faces
            var bars = Meshes(column, 1);
            // 12 main bars (4 corners, 2 more on each side), then 3 / 0.1 - 1 = 29 hoops of 4 legs and 4 bends
            Assert.Equal(12 + 29 * 8, bars.Length);
            // a corner bar: its outer face on the hoop, 0.25 - 0.04 - 0.01 from the axis, along the whole height
            Assert.Equal((-0.2, -0.175), Range(bars[0], p => p.X));
            Assert.Equal((0.0, 3.0), Range(bars[0], p => p.Z));
        }

        [Fact]
        public void RCBeamSection_PutsTopAndBottomBarsInsideTheCover()
        {
            var h = new Host();
            var beam = h.Add<RCBeamSectionComponent>();
            // 0.4 wide, 0.8 deep, 6 m, cover 0.04, 3 bars D25 top and bottom, stirrups D10 at 0.2 from 0.05
            object[] values = { new Line(Frame.B, new Point3d(6, 0, 3)), 0.4, 0.8, 0.04, 0.0, 0.0, 0.0, 3, 3, 0, 0, 0.0, 0.0, 0.025, 0.2, 0.05, 0.01 };
            for (int i = 0; i < values.Length; i++) h.Give(beam, i, values[i]);

            h.Solve();

            Assert.Equal(4, Meshes(beam, 0).Length);
            var bars = Meshes(beam, 1);
            Assert.Equal(6 + 29 * 8, bars.Length); // 6 / 0.2 - 1 stirrups
            // the first bottom bar: centre 0.04 + 0.01 + 0.0125 above the soffit (3 - 0.4) and in from the side (-0.2)
            Assert.Equal((2.65, 2.675), Range(bars[0], p => p.Z));
            Assert.Equal((-0.15, -0.125), Range(bars[0], p => p.Y));
            Assert.Equal((0.0, 6.0), Range(bars[0], p => p.X));
        }

        [Fact]
        public void RCSlabWallSection_SpacesEachLayerAtItsOwnPitch()
        {
            var h = new Host();
            var slab = h.Add<RCSlabWallSectionComponent>();
            var surface = NurbsSurface.CreateFromCorners(Frame.A, new Point3d(2, 0, 0), new Point3d(2, 1, 0), new Point3d(0, 1, 0));
            // single layer, t = 0.2, main D13 at 0.2 along u, distribution D10 at 0.25
            object[] values = { surface, 0, 0.2, 0.03, 0.0, 0.013, 0.2, 0.01, 0.25, 0 };
            for (int i = 0; i < values.Length; i++) h.Give(slab, i, values[i]);

            h.Solve();

            Assert.Equal(2, Meshes(slab, 0).Length);
            var bars = Meshes(slab, 1);
            // main bars run along the 2 m side, 0.2 apart across the 1 m side: 4; distribution bars 0.25 apart along 2 m: 7
            Assert.Equal(4 + 7, bars.Length);
            Assert.Equal(new[] { 0.2, 0.4, 0.6, 0.8 }, bars.Take(4).Select(b => Math.Round(Range(b, p => p.Y).Item1 + 0.0065, 6)));
            Assert.All(bars.Take(4), b => Assert.Equal((0.0, 2.0), Range(b, p => p.X)));
            Assert.Equal(new[] { 0.25, 0.5, 0.75, 1.0, 1.25, 1.5, 1.75 }, bars.Skip(4).Select(b => Math.Round(Range(b, p => p.X).Item1 + 0.005, 6)));
        }

        [Fact]
        public void RCSteelBarAssemble_EstimatesTheColumnsBars()
        {
            var h = new Host();
            var concrete = h.Add<MaterialDefinitionComponent>();
            h.Give(concrete, 0, "FC24");
            h.Give(concrete, 1, "CONC");
            h.Give(concrete, 3, "Fc24");
            var column = h.Add<BeamElementComponent>();
            h.Give(column, 0, new Line(Frame.A, Frame.B));
            h.Give(column, 1, "RC1");
            h.Give(column, 2, "FC24");
            // 500 × 500, cover 40, 4 × 4 main bars D25, hoops D10 at 100
            var assemble = Frame.Assemble(h, new GH_Component[] { column }, new[] { "RC1,RC_Column_SB,500,500,40,4,4,25,10,100,0,0,0,0,FC24," }, concrete, new GH_Component[0]);
            var bars = h.Add<RCSteelBarAssembleComponent>();
            h.Wire(assemble, 0, bars, 0);

            h.Solve();

            Assert.Empty(Host.Problems(assemble));
            // 12 bars × 3 m at 3.98 kg/m
            Assert.Equal("D25,36," + (36 * 3.98), Host.One<string>(bars, 1));
            var hoops = Host.One<string>(bars, 2).Split(',');
            Assert.Equal("D10", hoops[0]);
            Assert.Equal(double.Parse(hoops[1]) * 0.56, double.Parse(hoops[2]), 9); // 0.56 kg/m
        }
    }
}
