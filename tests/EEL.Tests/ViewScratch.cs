using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using EEL;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Xunit;

namespace EEL.Tests
{
    public class ViewScratch
    {
        [Fact]
        public void Probe()
        {
            var doc = Instances.ActiveCanvas.Document = new GH_Document();
            var col = new BeamElementComponent(); doc.AddObject(col, false);
            var beam = new BeamElementComponent(); doc.AddObject(beam, false);
            ((IGH_PersistentParam)col.Params.Input[0]).SetPersistentData(new Line(new Point3d(0,0,0), new Point3d(0,0,3)), new Line(new Point3d(4,0,0), new Point3d(4,0,3)));
            ((IGH_PersistentParam)col.Params.Input[1]).SetPersistentData("C1");
            ((IGH_PersistentParam)col.Params.Input[2]).SetPersistentData("M1");
            ((IGH_PersistentParam)beam.Params.Input[0]).SetPersistentData(new Line(new Point3d(0,0,3), new Point3d(4,0,3)));
            ((IGH_PersistentParam)beam.Params.Input[1]).SetPersistentData("G1");
            ((IGH_PersistentParam)beam.Params.Input[2]).SetPersistentData("M1");
            var bnd = new BoundaryComponent(); doc.AddObject(bnd, false);
            ((IGH_PersistentParam)bnd.Params.Input[0]).SetPersistentData(new Point3d(0,0,0), new Point3d(4,0,0));
            for (int i = 1; i <= 6; i++) ((IGH_PersistentParam)bnd.Params.Input[i]).SetPersistentData(true);
            var load = new PointLoadComponent(); doc.AddObject(load, false);
            ((IGH_PersistentParam)load.Params.Input[0]).SetPersistentData(new Point3d(0,0,3));
            ((IGH_PersistentParam)load.Params.Input[1]).SetPersistentData(10.0);
            ((IGH_PersistentParam)load.Params.Input[7]).SetPersistentData("EX");
            var asm = new AssembleComponent(); doc.AddObject(asm, false);
            asm.CurrentLicenseStatus.HasLicenseStatus = true;
            asm.CurrentLicenseStatus.IsAvailableAssembleComponent = true;
            asm.CurrentLicenseStatus.IsAvailableSolverComponent = true;
            asm.Params.Input[0].AddSource(col.Params.Output[0]);
            asm.Params.Input[0].AddSource(beam.Params.Output[0]);
            ((IGH_PersistentParam)asm.Params.Input[1]).SetPersistentData("C1,H,200,200,8,12,0,0,0,0,0,0,0,1,M1,H-200x200", "G1,H,400,200,8,13,0,0,0,0,0,0,0,0,M1,H-400x200");
            ((IGH_PersistentParam)asm.Params.Input[3]).SetPersistentData("Steel,M1,205000,0.3,0.000012,77,7.85,235,235,235,135");
            asm.Params.Input[4].AddSource(bnd.Params.Output[0]);
            asm.Params.Input[5].AddSource(load.Params.Output[0]);
            var solver = new SolverComponent(); doc.AddObject(solver, false);
            solver.Params.Input[0].AddSource(asm.Params.Output[0]);
            ((IGH_PersistentParam)solver.Params.Input[1]).SetPersistentData("EX");
            doc.NewSolution(false);
            var s = "";
            foreach (var c in new GH_Component[]{col, beam, bnd, load, asm, solver})
            {
                s += c.Name + ": " + string.Join(" | ", c.RuntimeMessages(GH_RuntimeMessageLevel.Error).Concat(c.RuntimeMessages(GH_RuntimeMessageLevel.Warning))) + "\n";
                foreach (var o in c.Params.Output) s += "  " + o.Name + " = " + string.Join("; ", o.VolatileData.AllData(true).Take(6).Select(g => g?.ToString())) + "\n";
            }
            System.IO.File.WriteAllText("/tmp/scr/probe.txt", s);
        }
    }
}
