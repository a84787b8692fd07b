using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using MgtToGH;
using Rhino.Geometry;
using Xunit;

namespace Mgt.Tests
{
    /// <summary>
    /// The MGT components on a definition, as Grasshopper solves them: MGT Import reads frame.mgt
    /// from a text input, the other components are wired to its MGT output.
    /// </summary>
    public class MgtToGHTests
    {
        private readonly GH_Document _document = new GH_Document();

        public MgtToGHTests()
        {
            Instances.ActiveCanvas.Document = _document;
        }

        /// <summary>
        /// MGT Import on a path, begun behind the licence check by the component's own flags.
        /// </summary>
        private ImportComponent Import(string path, bool licensed = true)
        {
            var import = new ImportComponent();
            foreach (var flag in new[] { "HasLicenseStatus", "IsAvailable" })
                typeof(ImportComponent).GetProperty(flag, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(import, licensed);
            var text = new Param_String();
            text.SetPersistentData(path);
            _document.AddObject(text, false);
            _document.AddObject(import, false);
            import.Params.Input[0].AddSource(text);
            return import;
        }

        private T Wire<T>(ImportComponent import) where T : GH_Component, new()
        {
            var component = new T();
            _document.AddObject(component, false);
            component.Params.Input[0].AddSource(import.Params.Output[0]);
            return component;
        }

        private static List<object> Output(GH_Component component, int index) =>
            component.Params.Output[index].VolatileData.AllData(true).Select(x => x.ScriptVariable()).ToList();

        private static string Text(GH_Component component, int index) =>
            string.Join(" ", Output(component, index).Select(x => Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture)));

        private static GH_ValueList ValueList(GH_Component component, int input) =>
            component.Params.Input[input].Sources.OfType<GH_ValueList>().Single();

        [Fact]
        public void Import_GivesTheModel()
        {
            var import = Import(MgtFiles.Frame());
            _document.NewSolution(false);

            var domain = (MgtImporter.Domain)Output(import, 0).Single();
            Assert.Equal(7, domain.Nodes.Count);
            Assert.Empty(import.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void Import_BadFileGivesItsMessageAsError()
        {
            var path = MgtFiles.Write("*UNIT\n N, MM, KJ, C\n");
            var import = Import(path);
            _document.NewSolution(false);

            var expected = new MgtImporter.Domain(path);
            expected.Read();
            Assert.Equal(new[] { expected.Message }, import.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Equal(0, import.Params.Output[0].VolatileData.DataCount);
        }

        [Fact]
        public void Import_IsRefusedByTheLicence()
        {
            var import = Import(MgtFiles.Frame(), licensed: false);
            _document.NewSolution(false);

            Assert.Contains("有効期限が切れています", import.RuntimeMessages(GH_RuntimeMessageLevel.Error).Single());
            Assert.Equal(0, import.Params.Output[0].VolatileData.DataCount);
        }

        [Fact]
        public void ExportButton_WritesTheListsBesideTheFileAndOpensTheFolder()
        {
            var path = MgtFiles.Frame();
            var dir = Path.GetDirectoryName(path);
            var log = Path.Combine(dir, "opened.log");
            var stubBin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "bin"));
            Environment.SetEnvironmentVariable("PATH", stubBin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("EEL_OPENED_LOG", log);
            var import = Import(path);
            _document.NewSolution(false);

            import.Attributes.PerformLayout();
            var bounds = import.Attributes.Bounds;
            var click = new GH_CanvasMouseEvent(new PointF(bounds.X + bounds.Width / 2, bounds.Bottom - 9), MouseButtons.Left);
            Assert.Equal(GH_ObjectResponse.Release, import.Attributes.RespondToMouseDown(Instances.ActiveCanvas, click));

            Assert.Equal("STEEL,SN400,SN400,0,0,0,0,0,0,0,0", File.ReadAllLines(Path.Combine(dir, "MaterialList.csv"))[2]);
            Assert.Equal(4, File.ReadAllLines(Path.Combine(dir, "SectionList.csv")).Length);
            Assert.StartsWith("BR-1,Value,0.05,0,0,0,0,0,0,0,0.0019635,", File.ReadAllLines(Path.Combine(dir, "SectionList2.csv"))[2]);
            Assert.Contains(",0.15708,0,0.025,", File.ReadAllLines(Path.Combine(dir, "SectionList2.csv"))[2]);
            Assert.Equal("1,0.15,0.15,Fc24", File.ReadAllLines(Path.Combine(dir, "ThickList.csv"))[2]);
            for (int i = 0; i < 50 && !(File.Exists(log) && new FileInfo(log).Length > 0); i++) Thread.Sleep(100);
            Assert.Equal("explorer\t" + dir, File.ReadAllText(log).Trim());
        }

        [Fact]
        public void Beam_GivesEachElementTypeTickedInItsCheckList()
        {
            var beam = Wire<BeamComponent>(Import(MgtFiles.Frame()));
            _document.NewSolution(false);

            // The list the component adds starts with the plain beams (0) ticked.
            Assert.Equal("1 2 3", Text(beam, 7));
            Assert.Equal("0 0 1", Text(beam, 6));

            var list = ValueList(beam, 1);
            list.ListItems.ForEach(x => x.Selected = true);
            list.ExpireSolution(true);

            Assert.Equal("1 2 3 4 7 8", Text(beam, 7));
            Assert.Equal("0 0 0 1 2 3", Text(beam, 3));
            Assert.Equal("0 0 1 3 3 3", Text(beam, 6));
            Assert.Equal("H-400x200x8x13 H-400x200x8x13 H-300x150 BR-1 BR-1 BR-1", Text(beam, 1));
            Assert.Equal("0 90 0 0 0 0", Text(beam, 5));
            Assert.Equal(new Line(new Point3d(6, 0, 0), new Point3d(6, 0, 4)), Output(beam, 0)[1]);
        }

        [Fact]
        public void Plate_GivesAQuadAndATriangle()
        {
            var plate = Wire<PlateComponent>(Import(MgtFiles.Frame()));
            _document.NewSolution(false);

            var meshes = Output(plate, 0).Cast<Mesh>().ToList();
            Assert.Equal((4, true), (meshes[0].Vertices.Count, meshes[0].Faces[0].IsQuad));
            Assert.Equal((3, true), (meshes[1].Vertices.Count, meshes[1].Faces[0].IsTriangle));
            Assert.Equal(new Point3d(3, 6, 4), (Point3d)meshes[1].Vertices[2]);
            Assert.Equal("Fc24 Fc24", Text(plate, 2));
            Assert.Equal("1 1", Text(plate, 3));
            Assert.Equal("5 6", Text(plate, 5));
        }

        [Fact]
        public void Boundary_GivesTheRangeAndTheListOfSupports()
        {
            var boundary = Wire<BoundaryComponent>(Import(MgtFiles.Frame()));
            _document.NewSolution(false);

            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(6, 0, 0), new Point3d(0, 4, 4), new Point3d(6, 4, 4) }, Output(boundary, 0).Cast<Point3d>());
            Assert.Equal("1 1 1 1", Text(boundary, 3));
            Assert.Equal("1 1 0 0", Text(boundary, 4));
        }

        [Fact]
        public void PointLoad_GivesTheLoadsOfEachCaseOfTheModel()
        {
            var point = Wire<PointLoadComponent>(Import(MgtFiles.Frame()));
            _document.NewSolution(false);

            var list = ValueList(point, 1);
            Assert.Equal(new[] { "DL", "LL" }, list.ListItems.Select(x => x.Name));
            Assert.Equal((new Point3d(0, 0, 4), "-10", "DL"), ((Point3d)Output(point, 0).Single(), Text(point, 3), Text(point, 7)));

            list.SelectItem(1);
            list.ExpireSolution(true);
            Assert.Equal((new Point3d(6, 0, 4), "2", "-5", "LL"), ((Point3d)Output(point, 0).Single(), Text(point, 1), Text(point, 3), Text(point, 7)));
        }

        [Fact]
        public void UniformLoad_GivesTheFullSpanUniformLoadsOfEachCase()
        {
            var uniform = Wire<UniformLoadComponent>(Import(MgtFiles.Frame()));
            _document.NewSolution(false);

            var list = ValueList(uniform, 1);
            Assert.Equal(new[] { "DL", "LL" }, list.ListItems.Select(x => x.Name));
            Assert.Equal(new Line(new Point3d(0, 0, 4), new Point3d(6, 0, 4)), Output(uniform, 0).Single());
            Assert.Equal(("-12", "5", "DL"), (Text(uniform, 1), Text(uniform, 2), Text(uniform, 3)));

            // Of LL's two beam loads, the one rising from 0 to 3 is not uniform.
            list.SelectItem(1);
            list.ExpireSolution(true);
            Assert.Equal(("-6", "5", "LL"), (Text(uniform, 1), Text(uniform, 2), Text(uniform, 3)));
        }
    }
}
