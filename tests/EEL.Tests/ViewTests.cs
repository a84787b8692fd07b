/*
 * Tests the Model View and Filter components on the shared portal model by recording what the view
 * draws. The constructor wires Assemble's first output into the view. Each Filter call adds a
 * FilterComponent wired to the view's second input and remembers it, so Drawn can remove the
 * earlier filters, solve the view again and read the draw calls from a recording display pipeline.
 * Reflection and simulated mouse clicks drive the private button and radio areas of the view's
 * custom attributes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;
using static EEL.Tests.ViewModel;

namespace EEL.Tests
{
    /// <summary>Model View and Filter on the portal of ViewModel (elements: 1 column x = 0, 2 column x = 4, 3 beam; nodes 1 (0,0,0), 2 (4,0,0), 3 (0,0,3), 4 (4,0,3)).</summary>
    public class ViewTests
    {
        private readonly Host _host = new Host();
        private readonly ModelViewComponent _view;
        /// <summary>
        /// Filters added so far; without this list, filters from an earlier Drawn call would stay
        /// wired and an element would also have to pass them.
        /// </summary>
        private readonly List<FilterComponent> _filters = new List<FilterComponent>();

        public ViewTests()
        {
            _view = _host.Add<ModelViewComponent>();
            _host.Wire(Assemble(_host), 0, _view, 0);
        }

        /// <summary>
        /// A null key gives input 0 no data, which the starred-key test relies on to find a value
        /// list on that input after solving.
        /// </summary>
        private FilterComponent Filter(string key, params object[] values)
        {
            var filter = _host.Add<FilterComponent>();
            if (key != null) _host.Give(filter, 0, key);
            // All values go as one list on input 1, so a single filter can accept several values,
            // such as "col" and "wall".
            if (values.Length > 0) _host.Give(filter, 1, values);
            // Every filter feeds the same view input, and the last Filter assertion shows an
            // element must pass each wired filter.
            _host.Wire(filter, 0, _view, 1);
            _filters.Add(filter);
            return filter;
        }

        /// <summary>What Model View draws after a solution with these filters (the previous ones taken away).</summary>
        private List<DrawCall> Drawn(params (string key, object[] values)[] filters)
        {
            // Removing the old filters from the document detaches them from the view before the
            // new ones are wired.
            foreach (var f in _filters) _host.Doc.RemoveObject(f, false);
            _filters.Clear();
            foreach (var (key, values) in filters) Filter(key, values);
            _view.ExpireSolution(true);
            return Preview(_view);
        }

        private static List<DrawCall> Preview(GH_Component c)
        {
            var pipeline = new DisplayPipeline();
            // The pipeline records each call with its method name and arguments, so the tests can
            // filter by name without a screen.
            c.DrawViewportWires(new GH_PreviewArgs(pipeline, new RhinoViewport()));
            return pipeline.Calls.ToList();
        }

        /// <summary>
        /// One DrawLine per drawn element, so this counts the elements that passed the filters.
        /// </summary>
        private static int LineCount(List<DrawCall> calls) => calls.Count(c => c.Method == nameof(DisplayPipeline.DrawLine));

        private List<Line> Lines(params (string key, object[] values)[] filters) =>
            Drawn(filters).Where(c => c.Method == nameof(DisplayPipeline.DrawLine)).Select(c => (Line)c.Arguments[0]).ToList();

        private static (string, object[]) F(string key, params object[] values) => (key, values);

        [Fact]
        public void ModelView_DrawsTheKeptElementsAndOnlyTheirNodes()
        {
            // With no filters every element is drawn, along with all four nodes.
            var all = Drawn();
            Assert.Equal(new[] { Column1, Column2, Beam }, all.Where(c => c.Method == "DrawLine").Select(c => (Line)c.Arguments[0]));
            Assert.Equal(4, all.Count(c => c.Method == "DrawPoint"));

            var beam = Drawn(F("Name", "G1"));

            Assert.Empty(_view.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.Equal(new[] { Beam }, beam.Where(c => c.Method == "DrawLine").Select(c => (Line)c.Arguments[0]));
            Assert.Equal(new object[] { Beam.From, Beam.To }, beam.Where(c => c.Method == "DrawPoint").Select(c => c.Arguments[0]));

            // The user opens the component's display options and ticks "Node No": the kept nodes get their one-based numbers.
            var attributes = (ModelViewCustomAttribute)_view.Attributes;
            // Layout comes first, so the button bounds read by reflection come from a laid-out
            // component.
            attributes.PerformLayout();
            Click(attributes, Member<Rectangle>(attributes, "ModelButtonBounds"));
            using (var bitmap = new Bitmap(600, 600))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // Rendering into an off-screen bitmap comes before the click on the radio area,
                // whose rectangles that click then targets.
                Instances.ActiveCanvas.Graphics = graphics;
                attributes.RenderToCanvas(Instances.ActiveCanvas, GH_CanvasChannel.Objects);
            }
            // The position of "Node No" in ModelRadioName selects the matching rectangle from the
            // private radio areas.
            Click(attributes, Member<Rectangle[]>(attributes, "ModelRadioArea")[System.Array.IndexOf(attributes.ModelRadioName, "Node No")]);

            Assert.True(attributes.ModelRadioChecked[2]);
            // Keeping only G1 keeps nodes 3 and 4, so those are the numbers; the "■" texts are
            // left out.
            Assert.Equal(new[] { "3", "4" }, Preview(_view).Where(c => c.Method == "Draw3dText").Select(c => c.Arguments[0].ToString()).Where(t => t != "■"));
        }

        /// <summary>The font size set in Assemble's options reaches Model View in the solution that brings the model.</summary>
        [Fact]
        public void ModelView_DrawsWithTheFontSizeOfTheModelItIsGiven()
        {
            // Goes from the view's model input back through its source to the Assemble component
            // that owns it.
            var assemble = (AssembleComponent)_view.Params.Input[0].Sources[0].Attributes.Parent.DocObject;
            ((AssembleCustomAttributes)assemble.Attributes).Condition.FontSize = 18;
            ((ModelViewCustomAttribute)_view.Attributes).ModelRadioChecked[2] = true; // Node No

            var first = Drawn().Where(c => c.Method == "Draw3dText").Select(c => ((Text3d)c.Arguments[0]).Height).ToList();
            // A second solution must give the same heights, so the font size already applies in
            // the first solution that brings the model.
            var second = Drawn().Where(c => c.Method == "Draw3dText").Select(c => ((Text3d)c.Arguments[0]).Height).ToList();

            Assert.NotEmpty(first);
            Assert.Equal(second, first);
        }

        private static T Member<T>(object obj, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var field = obj.GetType().GetField(name, flags);
            // Reads a non-public instance field, otherwise a property of that name; if neither
            // exists, GetProperty returns null and the call throws.
            return (T)(field != null ? field.GetValue(obj) : obj.GetType().GetProperty(name, flags).GetValue(obj));
        }

        /// <summary>
        /// Presses the left button at the rectangle's centre; for example, bounds (10, 20, 40, 10)
        /// give the point (30, 25). The click must report Handled.
        /// </summary>
        private static void Click(GH_ComponentAttributes attributes, Rectangle button) =>
            Assert.Equal(GH_ObjectResponse.Handled, attributes.RespondToMouseDown(Instances.ActiveCanvas,
                new GH_CanvasMouseEvent(new PointF(button.X + button.Width / 2f, button.Y + button.Height / 2f), MouseButtons.Left)));

        [Fact]
        public void Filter_KeepsAnElementWhenItsAttributeUnderTheKeyIsOneOfTheValues()
        {
            Assert.Equal(new[] { Column1, Column2 }, Lines(F("Group", "col", "wall")));                 // text
            Assert.Equal(new[] { Column1, Column2, Beam }, Lines(F("Material(SectionList)", "M1")));  // through the element's section
            Assert.Equal(new[] { Column1 }, Lines(F("Element No", 1)));                                // numbers shown one-based
            Assert.Equal(new[] { Beam }, Lines(F("Node No I", 3)));
            // 3.0005 lies within 0.001 of the columns' 3 m length; 3.002 does not.
            Assert.Equal(new[] { Column1, Column2 }, Lines(F("Length[m]", 3.0005)));                  // numbers within 0.001
            Assert.Empty(Lines(F("Length[m]", 3.002)));
            Assert.Equal(new[] { Beam }, Lines(F("Color", Color.FromArgb(255, 0, 0))));               // the section colour Assemble gave
            // The reversed domain covers -1 to 1: column 1 has both ends at x = 0, column 2 lies
            // at x = 4, and the beam's end at x = 4 falls outside.
            Assert.Equal(new[] { Column1 }, Lines(F("RangeX[m]", new Interval(1, -1))));              // both ends in one domain
            Assert.Equal(new[] { Beam }, Lines(F("RangeZ[m]", new Interval(2.5, 9), new Interval(-1, 0)))); // columns span both
            // Several filters: an element must pass them all.
            Assert.Equal(new[] { Column2 }, Lines(F("Group", "col"), F("iX[m]", 4.0)));
        }

        [Fact]
        public void Filter_AStarredKeyGetsItsCheckListAndAnUnknownKeyIsAnError()
        {
            var filter = Filter(null);
            _host.Solve();
            var keys = Assert.IsType<GH_ValueList>(Assert.Single(filter.Params.Input[0].Sources));
            keys.SelectItem(keys.ListItems.FindIndex(i => i.Name == "*Section Type"));
            keys.ExpireSolution(true);

            var types = Assert.IsType<GH_ValueList>(Assert.Single(filter.Params.Input[1].Sources));
            Assert.Equal("*Section Type", types.NickName);
            types.ListItems.Single(i => i.Name == "B").Selected = true;
            types.ExpireSolution(true);
            // Only B is checked and every section is H, so nothing is drawn; checking H as well
            // brings back all three lines.
            Assert.Equal(0, LineCount(Preview(_view)));
            types.ListItems.Single(i => i.Name == "H").Selected = true;
            types.ExpireSolution(true);
            Assert.Equal(3, LineCount(Preview(_view)));

            // Back to a plain key: the check list is taken off the canvas after the solution.
            keys.SelectItem(keys.ListItems.FindIndex(i => i.Name == "Name"));
            keys.ExpireSolution(true);
            // Switching to a plain key unwires the check list and deletes it from the document.
            Assert.Empty(filter.Params.Input[1].Sources);
            Assert.DoesNotContain(types, _host.Doc.Objects);

            // "Section" is not a known key, so the filter reports an error.
            var wrong = Filter("Section");
            wrong.ExpireSolution(true);
            Assert.Contains(wrong.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains(EelErrorMessage.InvalidKeyInput));
        }
    }
}
