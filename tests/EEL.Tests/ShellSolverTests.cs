using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;

namespace EEL.Tests
{
    /// <summary>The shell solver, checked by hand: steel E = 205000 N/mm², ν = 0.3.</summary>
    public class ShellSolverTests
    {
        private const double E = 205000;

        public ShellSolverTests() => Frame.InstallSolver();

        private static ShellSolverComponent Shell(Host h, AssembleComponent assemble, string loadCase)
        {
            var shell = h.Add<ShellSolverComponent>();
            h.Wire(assemble, 0, shell, 0);
            h.Give(shell, 1, loadCase);
            return shell;
        }

        /// <summary>One mesh of four quads along X: the plate strip 2 m × 0.5 m, lying in XY.</summary>
        private static Mesh StripMesh()
        {
            var mesh = new Mesh();
            for (int i = 0; i <= 4; i++)
            {
                mesh.Vertices.Add(new Point3d(0.5 * i, 0, 0));
                mesh.Vertices.Add(new Point3d(0.5 * i, 0.5, 0));
            }
            for (int i = 0; i < 4; i++) mesh.Faces.AddFace(2 * i, 2 * i + 2, 2 * i + 3, 2 * i + 1);
            return mesh;
        }

        /// <summary>
        /// The strip as EEL Mesh Element's plates of thickness number thickNo (10 mm) and material M1, fixed at both
        /// nodes of x = 0.
        /// </summary>
        private static AssembleComponent Strip(Host h, int thickNo, params GH_Component[] loads)
        {
            var plates = h.Add<MeshElementComponent>();
            h.Give(plates, 0, StripMesh());
            h.Give(plates, 1, thickNo);
            h.Give(plates, 2, "M1");
            var assemble = Frame.Assemble(h, new GH_Component[] { plates }, new string[0], Frame.SS400(h),
                new GH_Component[] { Frame.Support(h, new[] { new Point3d(0, 0, 0), new Point3d(0, 0.5, 0) }) }, loads);
            h.Give(assemble, 2, thickNo + ",10,10,STEEL");
            return assemble;
        }

        /// <summary>Model View's element type labels sit on the shells that its filter keeps: the last plate, x from 1.5 to 2.</summary>
        [Fact]
        public void ModelView_LabelsTheKeptShellsWithTheirElementType()
        {
            var h = new Host();
            var view = h.Add<ModelViewComponent>();
            h.Wire(Strip(h, 1), 0, view, 0);
            var filter = h.Add<FilterComponent>();
            h.Give(filter, 0, "RangeX[m]");
            h.Give(filter, 1, new Interval(1.5, 2));
            h.Wire(filter, 0, view, 1);
            ((ModelViewCustomAttribute)view.Attributes).ModelRadioChecked[11] = true; // Element Type

            h.Solve();

            var pipeline = new DisplayPipeline();
            view.DrawViewportWires(new GH_PreviewArgs(pipeline, new RhinoViewport()));
            var labels = pipeline.Calls.Where(c => c.Method == nameof(DisplayPipeline.Draw3dText)).Select(c => (Text3d)c.Arguments[0]).Where(t => t.Text != "■").ToList();
            Assert.Equal(new[] { 1.75 }, labels.Select(t => System.Math.Round(t.TextPlane.Origin.X, 9)));
        }

        /// <summary>
        /// EEL Mesh Element's strip as a cantilever, 2 × 0.5 kN down at its free end: the tip sags close to PL³/(3EI)
        /// of the equivalent beam, 1000 × 2000³ / (3 × 205000 × 500 × 10³/12) ≈ 312 mm.
        /// </summary>
        [Fact]
        public void MeshElement_PlateCantileverTip_SagsPL3Over3EI()
        {
            var h = new Host();
            Point3d end1 = new Point3d(2, 0, 0), end2 = new Point3d(2, 0.5, 0);
            var assemble = Strip(h, 1, Frame.PointLoad(h, end1, "EZ", 0, 0, -0.5), Frame.PointLoad(h, end2, "EZ", 0, 0, -0.5));
            var shell = Shell(h, assemble, "EZ");

            h.Solve();

            Assert.Empty(Host.Problems(shell));
            Assert.Equal(4, Frame.Model(assemble).meshelements.Count);
            int tip = Frame.Model(assemble).nodes.FindIndex(n => n.X == 2 && n.Y == 0);
            double sag = 1000 * Math.Pow(2000, 3) / (3 * E * 500 * 1000 / 12.0);
            Assert.Equal(-sag, Frame.Branch(shell, 2, tip)[2], sag * 0.03);
        }

        /// <summary>
        /// The strip under EEL Pressure Load's 2 kN/m² down on its mesh: the supports carry 2 × 1 m² = 2 kN, times the
        /// factors of every term of the combination that names its case.
        /// </summary>
        [Theory]
        [InlineData("DL", 2.0)]
        [InlineData("DL+DL*0.5", 3.0)]
        public void PressureLoad_OnThePlateStrip_SupportsCarryPressureTimesArea(string loadCase, double carried)
        {
            var h = new Host();
            var pressure = h.Add<PressureLoadComponent>();
            h.Give(pressure, 0, StripMesh());
            h.Give(pressure, 1, -2.0);
            h.Give(pressure, 2, 5); // GlobalZ
            h.Give(pressure, 3, "DL");
            var shell = Shell(h, Strip(h, 1, pressure), loadCase);

            h.Solve();

            Assert.Empty(Host.Problems(shell));
            var reactions = Host.Values(shell, 11).Select(v => { while (v is IGH_Goo g) v = g.ScriptVariable(); return v; }).ToList();
            Assert.Equal(carried, (double)reactions[3] + (double)reactions[10], 9);
        }

        [Fact]
        public void ShellSolver_BeamCantileverTip_MovesPL3Over3EI()
        {
            var h = new Host();
            var assemble = Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0));
            var shell = Shell(h, assemble, "EX");

            h.Solve();

            Assert.Empty(Host.Problems(shell));
            double P = 1000, L = 2000, I = 1e8 / 12;
            var tip = Frame.Branch(shell, 2, 1); // node 1: DX, DY, DZ [mm], RX, RY, RZ [rad]
            Assert.Equal(P * L * L * L / (3 * E * I), tip[0], 9);
            Assert.Equal(P * L * L / (2 * E * I), tip[4], 9);
        }

        /// <summary>
        /// A plate strip 2 m × 0.5 m × 10 mm in four quads along X, both nodes at x = 0 fixed, pulled at x = 2 m by
        /// 2 × 5 kN: the far end moves PL/(EA) = 10000 × 2000 / (205000 × 5000) ≈ 0.0195 mm (within 2 %: the fixed
        /// edge also holds the Poisson contraction back; the model gives 0.65 % less).
        /// </summary>
        [Fact]
        public void ShellSolver_PlateStripInTension_StretchesPLOverEA()
        {
            var h = new Host();
            Point3d end1 = new Point3d(2, 0, 0), end2 = new Point3d(2, 0.5, 0);
            var assemble = Strip(h, 1, Frame.PointLoad(h, end1, "EX", 5, 0, 0), Frame.PointLoad(h, end2, "EX", 5, 0, 0));
            // out of plane the strip is held at its free end too, so only the stretch is solved for
            h.Wire(Frame.Support(h, new[] { end1, end2 }, false, false, true, true, true, true), 0, assemble, 4);
            var shell = Shell(h, assemble, "EX");

            h.Solve();

            Assert.Empty(Host.Problems(shell));
            var model = Frame.Model(assemble);
            int far = model.nodes.FindIndex(n => n.X == 2 && n.Y == 0);
            double expected = 10000 * 2000 / (E * 500 * 10);
            Assert.Equal(expected, Frame.Branch(shell, 2, far)[0], expected * 0.02);
            // membrane force Fxx in every element: 10 kN over 0.5 m = 20 kN/m
            Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(20, Frame.Branch(shell, 4, i)[0], 9));
        }

        /// <summary>
        /// The strip as a cantilever under its own weight (thickness number 5, so the weight's thickness is found by
        /// that number): the supports carry 2 × 0.5 × 0.010 m³ × 76.98 kN/m³ = 0.770 kN, and the tip sags
        /// qL⁴/(8EI) = 0.385 × 2000⁴ / (8 × 205000 × 500 × 10³/12) ≈ 90 mm within 3 % (the weight is lumped on the
        /// corners; the model gives 1.6 % less).
        /// </summary>
        [Fact]
        public void ShellSolver_PlateCantileverUnderSelfWeight_SupportsCarryTheWeight()
        {
            var h = new Host();
            var gravity = h.Add<GravityLoadComponent>();
            h.Give(gravity, 0, new Vector3d(0, 0, -1));
            h.Give(gravity, 1, "DL");
            var assemble = Strip(h, 5, gravity);
            var shell = Shell(h, assemble, "DL");

            h.Solve();

            Assert.Empty(Host.Problems(shell));
            var reactions = Host.Values(shell, 11).Select(v => { while (v is IGH_Goo g) v = g.ScriptVariable(); return v; }).ToList();
            Assert.Equal(2 * 0.5 * 0.01 * 76.9822025, (double)reactions[3] + (double)reactions[10], 9);
            int tip = Frame.Model(assemble).nodes.FindIndex(n => n.X == 2 && n.Y == 0);
            double sag = 0.5 * 0.01 * 76.9822025 * Math.Pow(2000, 4) / (8 * E * 500 * 1000 / 12.0);
            Assert.Equal(-sag, Frame.Branch(shell, 2, tip)[2], sag * 0.03);
        }

        /// <summary>
        /// A node between two one-sided bars A–B and B–C (1 m, 100 × 100, type 2), free only in X and pushed 1 kN in
        /// X: linearly each bar takes half, but one of them would then act against its one-sided rule, so the
        /// re-solve drops it and the other carries all: B moves PL/(EA) = 1000 × 1000 / (205000 × 10000) mm.
        /// </summary>
        [Fact]
        public void ShellSolver_OneSidedBarsAroundALoadedNode_ReSolveLeavesOneCarryingAll()
        {
            var h = new Host();
            Point3d a = new Point3d(0, 0, 0), b = new Point3d(1, 0, 0), c = new Point3d(2, 0, 0);
            var bars = Frame.Beam(h, "C1", new Line(a, b), new Line(b, c));
            h.Give(bars, 3, 2);
            var assemble = Frame.Assemble(h, new GH_Component[] { bars }, new[] { Frame.Section("C1", 100, 100) }, Frame.SS400(h),
                new GH_Component[] { Frame.Support(h, new[] { a, c }), Frame.Support(h, new[] { b }, false, true, true, true, true, true) },
                Frame.PointLoad(h, b, "EX", 1, 0, 0));
            var shell = Shell(h, assemble, "EX");

            h.Solve();

            Assert.Empty(Host.Problems(shell));
            Assert.Equal(1000.0 * 1000 / (E * 10000), Frame.Branch(shell, 2, 1)[0], 12);
            Assert.Contains(shell.RuntimeMessages(GH_RuntimeMessageLevel.Remark), m => m == "計算回数：1"); // EelRemarkMessage.ReSolveCount
        }

        /// <summary>The Result Data window shows the plate forces of the last solution and writes MaxIteration back.</summary>
        [Fact]
        public void ShellInputForm_ShowsThePlateForcesAndOkWritesMaxIterationBack()
        {
            var h = new Host();
            var shell = Shell(h, Strip(h, 1, Frame.PointLoad(h, new Point3d(2, 0, 0), "EX", 5, 0, 0), Frame.PointLoad(h, new Point3d(2, 0.5, 0), "EX", 5, 0, 0)), "EX");
            h.Solve();
            var attributes = (EELShellSolverCustomAttributes)shell.Attributes;
            attributes.PerformLayout();
            var button = (Rectangle)typeof(EELShellSolverCustomAttributes).GetProperty("ResultFormButtonBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(attributes);

            attributes.RespondToMouseDown(Instances.ActiveCanvas, new GH_CanvasMouseEvent(new PointF(button.X + button.Width / 2f, button.Y + button.Height / 2f), MouseButtons.Left));

            var form = attributes.inputForm;
            try
            {
                Assert.True(form.Visible);
                var plates = (DataGridView)form.Controls.Find("板応力GridView", true).Single();
                Assert.Equal(4, plates.Rows.Count);
                Assert.Equal(20, double.Parse((string)plates.Rows[3].Cells[1].Value), 9);

                ((NumericUpDown)form.Controls.Find("MaxIterationUpDown", true).Single()).Value = 5;
                ((Button)form.Controls.Find("okButton", true).Single()).PerformClick();

                Assert.Equal(5, attributes.Condition.MaxIteration);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>With DX switched on, the viewport shows the cantilever coloured by its displacement.</summary>
        [Fact]
        public void ShellSolver_DXView_DrawsTheDeformedMemberInColour()
        {
            var h = new Host();
            var shell = Shell(h, Frame.Cantilever(h, 2, Frame.PointLoad(h, new Point3d(0, 0, 2), "EX", 1, 0, 0)), "EX");
            ((EELShellSolverCustomAttributes)shell.Attributes).ResultRadioChecked[12] = true;
            h.Solve();

            var pipeline = new DisplayPipeline();
            shell.DrawViewportWires(new GH_PreviewArgs(pipeline, new RhinoViewport()));

            Assert.Equal(7, pipeline.Calls.Count(c => c.Method == nameof(DisplayPipeline.DrawLine)));
        }

        [Fact]
        public void ShellSolver_WithoutLicence_RefusesMoreThan20Elements()
        {
            var h = new Host();
            var lines = Enumerable.Range(0, 21).Select(i => new Line(new Point3d(i, 0, 0), new Point3d(i + 1, 0, 0))).ToArray();
            var assemble = Frame.Assemble(h, new GH_Component[] { Frame.Beam(h, "C1", lines) }, new[] { Frame.Section("C1", 100, 100) },
                Frame.SS400(h), new GH_Component[] { Frame.Support(h, new[] { Frame.A }) }, Frame.PointLoad(h, new Point3d(21, 0, 0), "EX", 0, 0, -1));
            var shell = Shell(h, assemble, "EX");

            h.Solve();

            Assert.False(Frame.Model(assemble).CurrentLicenseStatus.IsAvailableShellSolverComponent);
            Assert.Contains(EelErrorMessage.ExceedBeamElementLimit(20), shell.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Empty(Host.Values(shell, 2));
        }
    }
}
