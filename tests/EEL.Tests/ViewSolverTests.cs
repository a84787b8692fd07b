using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Line = Rhino.Geometry.Line;
using Xunit;

namespace EEL.Tests
{
    public class ViewSolverTests
    {
        /// <summary>
        /// Assemble → Solver (case EX: 10 kN along X at the top of column 1) → Solver View with a Filter keeping element 1
        /// (column x = 0), showing My with its values and the X reactions with theirs.
        /// </summary>
        [Fact]
        public void SolverView_DrawsTheResultsOfTheKeptElementsAndTheirSupports()
        {
            Frame.InstallSolver();
            var host = new Host();
            var solver = host.Add<SolverComponent>();
            host.Wire(ViewModel.Assemble(host), 0, solver, 0);
            host.Give(solver, 1, "EX");
            var view = host.Add<SolverViewComponent>();
            host.Wire(solver, 0, view, 0);
            host.Wire(solver, 1, view, 1);
            var filter = host.Add<FilterComponent>();
            host.Give(filter, 0, "Element No");
            host.Give(filter, 1, 1);
            host.Wire(filter, 0, view, 2);
            host.Solve();
            // What ticking My, its Value, Fx and its Value on the component does.
            var attributes = (SolverViewCustomAttribute)view.Attributes;
            foreach (var name in new[] { "My", "Fx" })
            {
                int i = Array.IndexOf(attributes.ResultRadioName, name);
                attributes.ResultRadioChecked[i] = attributes.ResultRadioChecked[i + (name == "My" ? 2 : 6)] = true;
            }
            view.ExpireSolution(true);
            var pipeline = new DisplayPipeline();

            view.DrawViewportWires(new GH_PreviewArgs(pipeline, new RhinoViewport()));

            Assert.Empty(Host.Problems(view));
            var stress = Host.Values(solver, 3).Cast<double>().Take(12).ToList(); // element 1: Ni Qyi Qzi Mxi Myi Mzi, Nj ... Mzj
            var texts = pipeline.Calls.Where(c => c.Method == "Draw3dText").Select(c => c.Arguments[0].ToString()).ToList();
            double fx = Host.Values(solver, 8).OfType<GH_Number>().First().Value;                      // FX at the first support, (0,0,0)
            Assert.Equal(new[] { Math.Round(stress[4], 2).ToString(), Math.Round(stress[10], 2).ToString(), Math.Round(fx, 2) + "kN" }, texts);

            var lines = pipeline.Calls.Where(c => c.Method == "DrawLine").ToLookup(c => (Color)c.Arguments[1] == Color.Purple, c => (Line)c.Arguments[0]);
            var diagram = lines[false].ToList();
            var arrow = lines[true].ToList();
            // The moment diagram stands beside column 1 only, its ordinates following My linearly from end i to end j.
            Assert.All(diagram, l => Assert.True(Math.Abs(l.From.X) <= 1 + 1e-9 && l.From.Z >= -1e-9 && l.From.Z <= 3 + 1e-6));
            double atBase = diagram.SelectMany(l => new[] { l.From, l.To }).Where(p => Math.Abs(p.Z) < 1e-6).Min(p => p.X);
            double atTop = diagram.SelectMany(l => new[] { l.From, l.To }).Where(p => Math.Abs(p.Z - 3) < 1e-6).Max(p => p.X);
            Assert.Equal(stress[10] / stress[4], atTop / atBase, 3);
            // The reaction arrow (shaft and head) sits at the kept support alone.
            Assert.Equal(3, arrow.Count);
            Assert.All(arrow, l => Assert.Equal(ViewModel.P(0, 0, 0), l.From));
        }
    }
}
