/*
 * Runs the CEDXM Grasshopper components end to end. Each test places components in a fresh
 * Grasshopper document, wires them, solves the document with NewSolution and reads the flattened
 * output values. Import reads a copy of the small sample file from a temp folder made for each
 * test, and Grid, Beam and Bearing read its single Domain output. The last test instead builds a
 * Domain from inline XML. Lengths are compared in metres with a 1e-9 tolerance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using CEDXMImporter;
using CEDXMtoGH_RH7;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using Xunit;

// The components share Grasshopper's one active document, and the import the installed material database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CEDXM.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so each test gets its
    /// own document and temp folder.
    /// </summary>
    public class ComponentTests : System.IDisposable
    {
        /// <summary>
        /// The initializer makes the new document Grasshopper's active one and keeps it, so the
        /// components placed below are solved there.
        /// </summary>
        private readonly GH_Document _doc = Instances.ActiveCanvas.Document = new GH_Document();
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cedxm-tests-" + Path.GetRandomFileName());

        public void Dispose()
        {
            // The exists check is needed because tests that never call Import never create the
            // folder.
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Adds the object to the shared document, so NewSolution solves it, and returns it so
        /// calls can be chained.
        /// </summary>
        private T Place<T>(T obj) where T : IGH_DocumentObject
        {
            _doc.AddObject(obj, false);
            return obj;
        }

        /// <summary>An Import component on a copy of the small file, begun behind the licence check.</summary>
        private ImportComponent Import(bool licensed = true)
        {
            // The sample file is copied so the CSV lists the import writes beside it land in the
            // temp folder and are removed by Dispose.
            Directory.CreateDirectory(_dir);
            File.Copy(TestFiles.SmallPath, Path.Combine(_dir, "model.cedxm"));
            var import = Place(new ImportComponent());
            if (licensed)
                foreach (var flag in new[] { "HasLicenseStatus", "IsAvailable" })
                    typeof(ImportComponent).GetProperty(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(import, true);
            ((Param_String)import.Params.Input[0]).SetPersistentData(Path.Combine(_dir, "model.cedxm"));
            // The first input holds the path of the copied file as persistent data, so no source
            // wire is needed.
            return import;
        }

        /// <summary>
        /// Wires the new component's first input to Import's first output, so one solution runs the
        /// import first and feeds it the Domain.
        /// </summary>
        private T WiredTo<T>(ImportComponent import) where T : GH_Component, new()
        {
            var component = Place(new T());
            component.Params.Input[0].AddSource(import.Params.Output[0]);
            return component;
        }

        /// <summary>
        /// AllData(true) flattens every branch and skips nulls, and ScriptVariable unwraps each goo
        /// to its plain value (for example a double), so outputs can be compared directly.
        /// </summary>
        private static List<object> Values(IGH_Param output) => output.VolatileData.AllData(true).Select(g => g.ScriptVariable()).ToList();

        [Fact]
        public void Import_GivesTheModelAndWritesTheListsBesideTheFile()
        {
            // The import needs the installed material database, so it is installed before solving.
            TestFiles.InstallDatabase();
            var import = Import();

            _doc.NewSolution(false);

            Assert.Empty(import.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            var domain = Assert.IsType<Domain>(Assert.Single(Values(import.Params.Output[0])));
            Assert.Equal(2, domain.Members.Beams.Count);
            // The lists are read back as Shift-JIS and must match the Domain's section and
            // material lists line by line.
            var sjis = Encoding.GetEncoding("shift_jis");
            Assert.Equal(domain.EELSectionList, File.ReadAllLines(Path.Combine(_dir, "SectionList.csv"), sjis));
            Assert.Equal(domain.EELMaterialList, File.ReadAllLines(Path.Combine(_dir, "MaterialList.csv"), sjis));
        }

        [Fact]
        public void Import_IsRefusedByTheLicence()
        {
            var import = Import(licensed: false);

            _doc.NewSolution(false);

            // Without the two licence flags the component must report the licence error, give no
            // Domain and write no CSV. So the refusal comes before any file is written.
            Assert.Contains(import.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains("有効期限が切れています"));
            Assert.Equal(0, import.Params.Output[0].VolatileData.DataCount);
            Assert.False(File.Exists(Path.Combine(_dir, "SectionList.csv")));
        }

        [Fact]
        public void Grid_GivesXYAndStoryLevelsInMetres()
        {
            var grid = WiredTo<GridComponent>(Import());

            _doc.NewSolution(false);

            // Outputs 0 and 1 are the X and Y grid positions and output 2 the story levels. The
            // Close comparer allows 1e-9 of floating-point drift.
            Assert.Equal(new[] { 0, 3.64, 7.28 }, Values(grid.Params.Output[0]).Cast<double>(), new Close());
            Assert.Equal(new[] { 0, 4.55 }, Values(grid.Params.Output[1]).Cast<double>(), new Close());
            Assert.Equal(new[] { 3.0, 6.0 }, Values(grid.Params.Output[2]).Cast<double>(), new Close()); // story 0 left out
        }

        [Fact]
        public void Beam_GivesEveryElementTypeOfItsValueList()
        {
            var beam = WiredTo<BeamComponent>(Import());
            _doc.NewSolution(false);
            // After the first solution, Beam's second input must have exactly one source, a value
            // list. The loop below drives that list.
            var list = Assert.IsType<GH_ValueList>(Assert.Single(beam.Params.Input[1].Sources));

            // count, then the first member's line [m], name, material, structure type, rotation and position
            var expected = new (int, double[], string, string, double, double, string)[]
            {
                (2, new[] { 0, 0, 3, 3.64, 0, 3 }, "ベイマツ甲種2級105x240梁", "ベイマツ甲種2級", 1, -5, "TOP"),
                (2, new[] { 0, 0, 0, 0, 0, 3.0 }, "ヒノキ1級105x105柱", "ヒノキ1級", 0, 0, "CENTER"),
                (1, new[] { 0, 0.015, 0.4, 1.82, 0.015, 3 }, "スギ90x45筋交い", "スギ", 2, 0, "CENTER"),
                (1, new[] { 0, 0, 6, 0, 4.55, 7 }, "スギ90x45垂木", "スギ", 14, 0, "BOTTOM"),
                (1, new[] { 0.91, 0, 3, 0.91, 4.55, 3 }, "アカマツ乙種3級105x45根太", "アカマツ乙種3級", 13, 0, "TOP"),
                (1, new[] { 1.82, 0, 0.4, 1.82, 0, 3 }, "スギ105x30間柱", "スギ", 5, 90, "CENTER"),
                (2, new[] { 2, 0, 1.2, 3, 0, 1.2 }, "スギ105x45窓台", "スギ", 11, 0, "TOP"),
                (2, new[] { 0, 0, 0.4, 3.64, 0, 0.4 }, "FG1", "FcRCBeam", 10, 0, "TOP"),
                (1, new[] { 0, 0, -0.09, 3.64, 0, -0.09 }, "FG1_BottomPlate", "FcRCBeam", 10, 0, "TOP"),
            };
            // Item index i of the value list must line up with row i of expected, so the rows
            // follow the list's order.
            for (int type = 0; type <= 8; type++)
            {
                list.SelectItem(type);
                // Selecting an item does not recompute by itself. ExpireSolution(true) re-solves
                // the document so the outputs reflect the new type.
                list.ExpireSolution(true);

                var (count, line, name, material, structure, rotation, position) = expected[type];
                // Each member gets its own branch, so the path count equals the member count.
                Assert.Equal(count, beam.Params.Output[0].VolatileData.PathCount);
                // Index 0 of the flattened values is the first member's line. Its end points are
                // compared coordinate by coordinate.
                var l = (Line)Values(beam.Params.Output[0])[0];
                Assert.Equal(line, new[] { l.From.X, l.From.Y, l.From.Z, l.To.X, l.To.Y, l.To.Z }, new Close());
                // Outputs 1 to 5 are compared as boxed objects, so the structure type and rotation
                // must come out as doubles, matching the 1 and -5 in the table.
                Assert.Equal(new object[] { name, material, structure, rotation, position }, beam.Params.Output.Skip(1).Select(o => Values(o)[0]));
            }
        }

        [Fact]
        public void Bearing_GivesOneExtrudedSurfacePerBearingWall()
        {
            var bearing = WiredTo<BearingComponent>(Import());

            _doc.NewSolution(false);

            var surface = (Surface)Assert.Single(Values(bearing.Params.Output[0]));
            Interval u = surface.Domain(0), v = surface.Domain(1);
            var corners = new[] { surface.PointAt(u[0], v[0]), surface.PointAt(u[1], v[0]), surface.PointAt(u[0], v[1]), surface.PointAt(u[1], v[1]) };
            // Corner order is (u0,v0), (u1,v0), (u0,v1), (u1,v1). So u runs along X from 0 to 3.64
            // and v runs up Z from 0.4 to 3: one wall face 2.6 m high.
            Assert.Equal(new[] { 0, 0, 0.4, 3.64, 0, 0.4, 0, 0, 3, 3.64, 0, 3 }, corners.SelectMany(p => new[] { p.X, p.Y, p.Z }), new Close());
        }

        [Fact]
        public void BeamAndBearing_OnAFileWithoutWallsAuxiliariesOrFootings_GiveEmptyOutputs()
        {
            // Four horizontal members share story 1 and the same 105x105 size and 910 mm span, and
            // differ only in their type code.
            var beams = string.Concat(new[] { 1, 3, 7, 12 }.Select(code => "<横架材><層>1</層><種類><コード>" + code + "</コード></種類><寸法><寸法1>105</寸法1><寸法2>105</寸法2></寸法>"
                + "<樹種/><等級/><始端3D 点=\"0,0,3000\"/><終端3D 点=\"910,0,3000\"/></横架材>"));
            var domain = new Domain(XDocument.Parse("<CADIF><物件情報><構造基準レベル><レベル 階=\"1\">3000</レベル></構造基準レベル></物件情報>"
                + "<構造材情報>" + beams + "</構造材情報></CADIF>"));
            var beam = Place(new BeamComponent());
            var bearing = Place(new BearingComponent());
            ((Param_GenericObject)beam.Params.Input[0]).SetPersistentData(domain);
            ((Param_GenericObject)bearing.Params.Input[0]).SetPersistentData(domain);
            // The integer list asks for every element type except 1, so a single solution covers
            // all the types that have no matching elements in this file.
            var types = Place(new Param_Integer());
            types.SetPersistentData(0, 2, 3, 4, 5, 6, 7, 8);
            beam.Params.Input[1].AddSource(types);

            _doc.NewSolution(false);

            Assert.Empty(beam.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // Only the beams (ElementType 0, path {0;j}); their structure type follows the type code 1, 3, 7, 12.
            Assert.Equal(new object[] { 3.0, 4.0, 7.0, 15.0 }, Values(beam.Params.Output[3]));
            // Every branch path starts with 0, the element type index, so only beams were
            // produced.
            Assert.All(beam.Params.Output[0].VolatileData.Paths, p => Assert.Equal(0, p[0]));
            Assert.Empty(bearing.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // With no bearing walls the output is empty rather than an error.
            Assert.Equal(0, bearing.Params.Output[0].VolatileData.DataCount);
        }

        /// <summary>
        /// Equals allows 1e-9. GetHashCode returns 0 for every value so that any two values within
        /// that tolerance still share a hash code.
        /// </summary>
        private class Close : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => System.Math.Abs(a - b) < 1e-9;
            public int GetHashCode(double d) => 0;
        }
    }
}
