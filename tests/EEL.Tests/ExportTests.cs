using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using MgtImporter;
using Xunit;

namespace EEL.Tests
{
    public class ExportTests : System.IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "eel-export-" + Path.GetRandomFileName());

        public ExportTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void Export_WritesTheMidasModel_AndTheLicenceRefusesStb()
        {
            var h = new Host();
            var assemble = Frame.Portal(h);
            var export = h.Add<ExportComponent>();
            h.Wire(assemble, 0, export, 0);
            h.Give(export, 1, true);
            h.Give(export, 2, Path.Combine(_dir, "portal"));

            h.Solve();

            // read back through the project's own .mgt reader (005)
            var domain = new Domain(Path.Combine(_dir, "portal.mgt"));
            Assert.True(domain.Read(), domain.Message);
            Assert.Equal(new[] { "1:0,0,0", "2:4,0,0", "3:0,0,3", "4:4,0,3" }, domain.Nodes.Select(n => $"{n.No}:{n.X},{n.Y},{n.Z}"));
            Assert.Equal(new[] { "1-3", "2-4", "3-4" }, domain.Beams.Select(b => $"{b.NodeNo1}-{b.NodeNo2}"));
            Assert.Equal(new[] { 1, 1, 2 }, domain.Beams.Select(b => b.ProNo));
            Assert.Equal(2, domain.Sections.Count);
            Assert.Single(domain.Materials);
            Assert.Equal(2, domain.Constrains.Count);
            var load = domain.NodalLoads.Single();
            Assert.Equal((3, 10.0, "EX"), (load.NodeNo, load.Fx, load.LoadCase));
            var uniform = domain.BeamLoads.Single();
            Assert.Equal((3, "DL"), (uniform.ElemNo, uniform.LoadCase));
            Assert.Equal(new[] { "DL", "EX" }, domain.AssignedLoadCaseNames.OrderBy(n => n));
            // STB 2.0 and 1.4 are refused by the licence, and said so in a remark
            Assert.Empty(Directory.GetFiles(_dir, "*.stb"));
            var log = string.Join("\n", export.RuntimeMessages(GH_RuntimeMessageLevel.Remark));
            Assert.Contains(EelWarningMessage.NotAvailableSTB20Export, log);
            Assert.Contains(EelWarningMessage.NotAvailableSTB14Export, log);
        }

        /// <summary>A column turned -150° about its axis, the same as 210°, is written to the wallstat frame file.</summary>
        [Fact]
        public void Export_WritesAColumnTurnedPastMinus135DegreesToWallstat()
        {
            var h = new Host();
            var column = Frame.Beam(h, "C1", new Rhino.Geometry.Line(Frame.A, Frame.B));
            h.Give(column, 5, -150.0);
            var assemble = Frame.Assemble(h, new GH_Component[] { column }, new[] { Frame.Section("C1", 200, 100) }, Frame.SS400(h),
                new GH_Component[] { Frame.Support(h, new[] { Frame.A }) });
            var export = h.Add<ExportComponent>();
            h.Wire(assemble, 0, export, 0);
            h.Give(export, 1, true);
            h.Give(export, 2, Path.Combine(_dir, "column"));

            h.Solve();

            Assert.Equal(new[] { "1,0,0,0,0,0,3,0,0,0.1,0.2,101,201" }, File.ReadAllLines(Path.Combine(_dir, "wallstat", "column_frame.csv")));
        }
    }
}
