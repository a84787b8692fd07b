using System.Collections.Generic;
using System.Linq;
using EEL.Utility;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;

namespace EEL.Tests
{
    /// <summary>The Utility components: select, delete duplicates, curve settings and their intersection, section and joint display.</summary>
    public class UtilityTests
    {
        private readonly Host _host = new Host();

        private static Point3d P(double x, double y, double z) => new Point3d(x, y, z);
        private static Line L(Point3d a, Point3d b) => new Line(a, b);

        /// <summary>Picks an item of the value list the component placed on one of its inputs, and solves again.</summary>
        private static void Pick(GH_Component c, int input, int item)
        {
            var list = Assert.IsType<GH_ValueList>(Assert.Single(c.Params.Input[input].Sources));
            list.SelectItem(item);
            list.ExpireSolution(true);
        }

        private static void Set(IGH_Param input, params object[] values) => ((IGH_PersistentParam)input).SetPersistentData(values);

        private static readonly Surface Ground = NurbsSurface.CreateFromCorners(P(0, 0, 0), P(1, 0, 0), P(1, 1, 0), P(0, 1, 0));

        [Fact]
        public void SelectPoints_SplitsTheUniquePointsByValueRangeAndSurface()
        {
            var select = _host.Add(new SelectPointsComponent());
            // (0,0,0.0005) lies within 0.001 of the first point on every axis: dropped as its duplicate.
            Set(select.Params.Input[0], P(0, 0, 0), P(0, 0, 0.0005), P(1, 0, 0), P(2, 1, 0), P(0, 0, 3));
            Set(select.Params.Input[2], 0.0);
            Set(select.Params.Input[3], Ground);
            _host.Solve();
            Assert.Equal(new object[] { P(0, 0, 0), P(0, 0, 3) }, Host.Values(select, 0)); // X = 0
            Assert.Equal(new object[] { P(1, 0, 0), P(2, 1, 0) }, Host.Values(select, 1));

            Pick(select, 1, 3); // surface: on the unit square at z = 0, edges included
            Assert.Equal(new object[] { P(0, 0, 0), P(1, 0, 0) }, Host.Values(select, 0));

            Pick(select, 1, 4); // X range, a domain given backwards, both ends counted
            Assert.Contains(Host.Problems(select), m => m.Contains("Domain")); // the number 0 is no domain
            Set(select.Params.Input[2], new Interval(2, 1));
            select.ExpireSolution(true);
            Assert.Equal(new object[] { P(1, 0, 0), P(2, 1, 0) }, Host.Values(select, 0));
            Assert.Equal(new object[] { P(0, 0, 0), P(0, 0, 3) }, Host.Values(select, 1));
        }

        [Fact]
        public void SelectLines_KeepsLinesWithBothEndsOnTheValueInTheRangeOrOnTheSurface()
        {
            var select = _host.Add(new SelectLinesComponent());
            var ground = L(P(0, 0, 0), P(1, 1, 0));
            var column = L(P(1, 1, 0), P(1, 1, 3));
            var beam = L(P(1, 1, 3), P(3, 1, 3));
            // The reversed copy of the beam is its duplicate.
            Set(select.Params.Input[0], ground, column, beam, L(beam.To, beam.From));
            Set(select.Params.Input[2], 1.0);
            Set(select.Params.Input[3], Ground);
            _host.Solve();
            Assert.Equal(new object[] { column }, Host.Values(select, 0)); // X = 1 at both ends
            Assert.Equal(new object[] { ground, beam }, Host.Values(select, 1));

            Pick(select, 1, 6); // Z range
            Set(select.Params.Input[2], new Interval(0, 3));
            select.ExpireSolution(true);
            Assert.Equal(new object[] { ground, column, beam }, Host.Values(select, 0));
            Set(select.Params.Input[2], new Interval(2.5, 3.5), new Interval(-1, 0));
            select.ExpireSolution(true);
            Assert.Equal(new object[] { ground, beam }, Host.Values(select, 0)); // the column spans both, lies in neither

            Pick(select, 1, 3); // surface
            Assert.Equal(new object[] { ground }, Host.Values(select, 0));
        }

        [Fact]
        public void DeleteDuplicates_KeepsTheFirstOfPointsAndLinesCloserThanTheThreshold()
        {
            var points = _host.Add(new DeleteDuplicatePointsComponent());
            var lines = _host.Add(new DeleteDuplicateLinesComponent());
            Set(points.Params.Input[0], P(0, 0, 0), P(1, 0, 0), P(0.0009, 0.0009, 0.0009), P(1, 0, 0.002));
            var a = L(P(0, 0, 0), P(1, 0, 0));
            Set(lines.Params.Input[0], a, L(P(1, 0, 0.0005), P(0, 0, 0)), L(P(0, 0, 0), P(1, 0, 0.002)));
            _host.Solve();
            // The default threshold 0.001 is tested per axis; a 0.002 offset stays.
            Assert.Equal(new object[] { P(0, 0, 0), P(1, 0, 0), P(1, 0, 0.002) }, Host.Values(points, 0));
            Assert.Equal(new object[] { a, L(P(0, 0, 0), P(1, 0, 0.002)) }, Host.Values(lines, 0));

            Set(points.Params.Input[1], 0.01);
            Set(lines.Params.Input[1], 0.01);
            points.ExpireSolution(false);
            lines.ExpireSolution(true);
            Assert.Equal(new object[] { P(0, 0, 0), P(1, 0, 0) }, Host.Values(points, 0));
            Assert.Equal(new object[] { a }, Host.Values(lines, 0));
        }

        /// <summary>
        /// Curve Setting (two lines crossing at their thirds, another pair) → Intersect Curves → Deconstruct Curve Setting:
        /// each line is cut where the lines of every input cross it, and the joint types follow the rule.
        /// </summary>
        [Fact]
        public void CurveSettings_AreCutAtTheirIntersectionsAndDeconstructed()
        {
            var x = L(P(0, 0, 0), P(3, 0, 0));
            var y = L(P(1, -1, 0), P(1, 2, 0));
            var diagonal = L(P(2, -1, 0), P(2, 1, 0));
            var first = _host.Add(new CurveSettingComponent());
            var second = _host.Add(new CurveSettingComponent());
            var intersect = _host.Add(new IntersectCurvesComponent());
            var deconstruct = _host.Add(new DeconstructCurveSettingComponent());
            Set(first.Params.Input[0], x);
            Set(second.Params.Input[0], y);
            intersect.Params.Input[0].AddSource(first.Params.Output[0]);
            intersect.Params.Input[1].AddSource(second.Params.Output[0]);
            deconstruct.Params.Input[0].AddSource(intersect.Params.Output[0]);
            _host.Solve();
            Pick(first, 1, 3);  // pin-pin
            Pick(first, 2, 1);  // on the original ends only

            var pieces = Host.Values(deconstruct, 0).Cast<Curve>().ToList();
            Assert.Equal(new[] { (P(0, 0, 0), P(1, 0, 0)), (P(1, 0, 0), P(3, 0, 0)) }, pieces.Select(c => (c.PointAtStart, c.PointAtEnd)));
            Assert.Equal(new object[] { 1, 2 }, Host.Values(deconstruct, 1)); // pin at the start, pin at the end
            Assert.Empty(Host.Values(deconstruct, 2));

            // A third input, added as the canvas adds it, cuts the first line once more; inner pieces stay fixed (0).
            Assert.False(intersect.CanInsertParameter(GH_ParameterSide.Input, 1));
            Assert.True(intersect.CanInsertParameter(GH_ParameterSide.Input, 2));
            intersect.Params.RegisterInputParam(intersect.CreateParameter(GH_ParameterSide.Input, 2), 2);
            intersect.VariableParameterMaintenance();
            intersect.Params.OnParametersChanged();
            var third = _host.Add(new CurveSettingComponent());
            Set(third.Params.Input[0], diagonal);
            intersect.Params.Input[2].AddSource(third.Params.Output[0]);
            intersect.ExpireSolution(true);
            Assert.Equal(3, intersect.Params.Output.Count);
            Assert.Equal(new object[] { 1, 0, 2 }, Host.Values(deconstruct, 1));
            Assert.Equal(3, Host.Values(deconstruct, 0).Count);

            // Direct input (4) needs a stiffness; on every piece it then carries KRyi, KRyj, KRzi, KRzj.
            Pick(first, 2, 0);
            Pick(first, 1, 4);
            Assert.Contains(first.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m == EelErrorMessage.NotInputJointStiffness);
            Set(first.Params.Input[3], 0.5, 0.0, 1.0, 2.0);
            first.ExpireSolution(true);
            Assert.Equal(new object[] { 4, 4, 4 }, Host.Values(deconstruct, 1));
            Assert.Equal(Enumerable.Repeat(new object[] { 0.5, 0.0, 1.0, 2.0 }, 3).SelectMany(v => v), Host.Values(deconstruct, 2));
        }

        [Fact]
        public void SectionDisplay_ExtrudesTheSectionAlongTheLineAtItsPosition()
        {
            var display = _host.Add(new SectionDisplay());
            Set(display.Params.Input[0], L(P(0, 0, 0), P(4, 0, 0)));
            Set(display.Params.Input[1], 0.4);
            Set(display.Params.Input[2], 0.2);
            Set(display.Params.Input[3], 0.01);
            Set(display.Params.Input[4], 0.02);
            Set(display.Params.Input[7], 0.5);
            _host.Solve();
            Pick(display, 8, 1); // box
            Pick(display, 9, 1); // TOP: the line runs along the top edge

            var brep = (Brep)Assert.Single(Host.Values(display, 0));
            var face = brep.Faces[0];
            Interval u = face.Domain(0), v = face.Domain(1);
            var ends = new[] { face.PointAt(u[0], v[0]), face.PointAt(u[0], v[1]) };
            Assert.All(ends, p => Assert.Equal(0, p.Z, 9));
            Assert.Equal(new[] { 0.5, 3.5 }, ends.Select(p => p.X).OrderBy(d => d), new Close());
            var profile = Enumerable.Range(0, 5).Select(k => face.PointAt(u[0] + (u[1] - u[0]) * k / 4, v[0])).ToList();
            Assert.Equal(-0.4, profile.Min(p => p.Z), 9);
            Assert.Equal(0.2, profile.Max(p => p.Y) - profile.Min(p => p.Y), 9);

            var pipeline = new DisplayPipeline();
            display.DrawViewportWires(new GH_PreviewArgs(pipeline, new RhinoViewport()));
            Assert.Contains(pipeline.Calls, c => c.Method == nameof(DisplayPipeline.DrawBrepShaded) && c.Arguments[0] == brep);
        }

        [Fact]
        public void SteelJointDisplay_PutsTheSpliceAtTheJointPositionAlongTheMember()
        {
            var display = _host.Add(new SteelJointDisplayComponent());
            // H-400x200x9x14 along X; web: plate 9, bolts 20 in 2 columns x 3 rows at gauge 90, pitch 60, edge 40;
            // flanges: plates 12 and 9, bolts 20 in 2 x 2 at gauge 120, pitch 60, edges 40; one splice 1 m from the start.
            object[] inputs = { L(P(0, 0, 0), P(6, 0, 0)), 0.4, 0.2, 0.009, 0.014, null, null, null, 0.009, 0.02, 2, 3, 0.09, 0.06, 0.04,
                0.012, 0.009, 0.02, 2, 2, 0.12, 0.06, 0.04, 0.04, null, new object[] { false, false }, 1.0 };
            for (int i = 0; i < inputs.Length; i++)
                if (inputs[i] != null) _host.Give(display, i, inputs[i] is object[] list ? list : new[] { inputs[i] });
            _host.Solve();
            Pick(display, 7, 2); // I

            Assert.Empty(Host.Problems(display));
            Assert.Single(Host.Values(display, 0));
            var joint = Host.Values(display, 1).Cast<Brep>().Select(b => b.Faces[0]).ToList();
            var corners = joint.SelectMany(f => new[] { f.PointAt(f.Domain(0)[0], f.Domain(1)[0]), f.PointAt(f.Domain(0)[1], f.Domain(1)[1]) }).ToList();
            // The first notation line spans the web plate: two bolt groups, edge 0.04 + pitch 0.06 + edge 0.04 each, and the
            // 0.01 gap, centred on the splice at x = 1.
            var plate = (Line)Host.Values(display, 2)[0];
            Assert.Equal(1.0, (plate.From.X + plate.To.X) / 2, 9);
            Assert.Equal(0.29, plate.Length, 9);
            // The web bolts: 2 sides x 2 columns x 3 rows; columns a pitch apart, the two groups 2 x (edge + 0.005) apart,
            // rows a gauge apart about the axis.
            var webBolts = joint.Select(f => f.PointAt(f.Domain(0)[0], f.Domain(1)[0])).Where(p => p.X != corners.Min(c => c.X) && System.Math.Abs(p.Z) < 0.1).ToList();
            Assert.Equal(12, webBolts.Count);
            var columns = webBolts.Select(p => System.Math.Round(p.X, 9)).Distinct().OrderBy(x => x).ToList();
            Assert.Equal(new[] { 0.06, 0.09, 0.06 }, columns.Skip(1).Select((x, k) => x - columns[k]), new Close());
            Assert.Equal(new[] { -0.09, 0, 0.09 }, webBolts.Select(p => System.Math.Round(p.Z, 9)).Distinct().OrderBy(z => z));
            var pipeline = new DisplayPipeline();
            display.DrawViewportWires(new GH_PreviewArgs(pipeline, new RhinoViewport()));
            Assert.Single(pipeline.Calls, c => c.Method == nameof(DisplayPipeline.DrawBrepShaded));

            // A second line, with the one Position entry that the value list gives: each line gets its member.
            var lines = display.Params.Input[0].Sources[0];
            ((IGH_PersistentParam)lines).SetPersistentData(L(P(0, 0, 0), P(6, 0, 0)), L(P(0, 5, 0), P(6, 5, 0)));
            lines.ExpireSolution(true);
            Assert.Empty(Host.Problems(display));
            Assert.Equal(2, Host.Values(display, 0).Count);
        }

        /// <summary>
        /// Steel Joint Assemble meshes the H splices of the model's joint elements: a joint J1 (0.01 m on the beam of the
        /// portal, at x = 2) whose row the installed JointList.csv holds; a joint whose name the list lacks gives nothing.
        /// </summary>
        [Theory]
        [InlineData("J1", 36)]
        [InlineData("J9", 0)]
        public void SteelJointAssemble_MeshesTheListedHJointsOfTheModel(string name, int meshes)
        {
            var file = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Grasshopper", "Libraries", "EEL", "JointList.csv");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllLines(file, new[] { "JOINT", "Name,Type,p1-p20,Staggered", "J1,H,290,400,200,400,9,12,2,3,90,40,40,60,20,20,2,2,120,40,40,60,False" });
            try
            {
                var assemble = ViewModel.Assemble(_host);
                var element = _host.Add(new JointElementComponent());
                _host.Give(element, 0, L(P(2, 0, 3), P(2.01, 0, 3)));
                _host.Give(element, 1, name);
                _host.Give(element, 2, "M1");
                _host.Wire(element, 0, assemble, 6);
                var joints = _host.Add(new EEL.MeshTest.SteelJointAssembleComponent());
                _host.Wire(assemble, 0, joints, 0);

                _host.Solve();

                Assert.Empty(Host.Problems(joints));
                var all = Host.Values(joints, 0).Cast<Mesh>().SelectMany(m => Enumerable.Range(0, m.Vertices.Count).Select(k => (Point3d)m.Vertices[k])).ToList();
                Assert.Equal(meshes, Host.Values(joints, 0).Count);
                if (meshes > 0) Assert.Equal(2.005, (all.Min(p => p.X) + all.Max(p => p.X)) / 2, 6); // about the joint's middle
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        private class Close : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => System.Math.Abs(a - b) < 1e-9;
            public int GetHashCode(double d) => 0;
        }
    }
}
