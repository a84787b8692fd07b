using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Xunit;

namespace EEL.Tests
{
    /// <summary>The windows the Assemble, Solver, Section Calculation, Eigen Solver and Export components open from their buttons (needs a display: xvfb).</summary>
    public class FormTests
    {
        private readonly Host _host = new Host();

        /// <summary>Lays the component out, clicks the middle of the button Layout placed, and gives back the window it opened.</summary>
        private static T Click<T>(GH_ComponentAttributes attributes, string button, string formField) where T : Form
        {
            attributes.PerformLayout();
            var member = (MemberInfo)attributes.GetType().GetField(button, BindingFlags.Instance | BindingFlags.NonPublic)
                         ?? attributes.GetType().GetProperty(button, BindingFlags.Instance | BindingFlags.NonPublic);
            var bounds = (Rectangle)(member is FieldInfo f ? f.GetValue(attributes) : ((PropertyInfo)member).GetValue(attributes));
            Assert.True(attributes.Bounds.Contains(bounds));
            var centre = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);

            var response = attributes.RespondToMouseDown(Instances.ActiveCanvas, new GH_CanvasMouseEvent(centre, MouseButtons.Left));

            Assert.Equal(GH_ObjectResponse.Handled, response);
            var form = Assert.IsType<T>(attributes.GetType().GetField(formField).GetValue(attributes));
            Assert.True(form.Visible);
            return form;
        }

        private static TControl Find<TControl>(Form form, string name) where TControl : Control => (TControl)form.Controls.Find(name, true).Single();

        private static object[] Row(Form form, string grid, int row) =>
            Find<DataGridView>(form, grid).Rows[row].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();

        [Fact]
        public void AssembleInputForm_ShowsTheModelTablesAndOkWritesTheSettingsBack()
        {
            var assemble = ViewModel.Assemble(_host);
            _host.Solve();
            var attributes = (AssembleCustomAttributes)assemble.Attributes;
            Assert.False(attributes.Condition.HasOpenedForm);

            var form = Click<AssembleComponentInputForm>(attributes, "showButtonBounds", "inputForm");
            try
            {
                Assert.True(attributes.Condition.HasOpenedForm);
                Assert.Equal(4, Find<DataGridView>(form, "節点GridView").Rows.Count);
                Assert.Equal(new object[] { 3, "0", "0", "3" }, Row(form, "節点GridView", 2).Take(4));
                Assert.Equal(3, Find<DataGridView>(form, "梁要素GridView").Rows.Count);
                Assert.Equal(2, Find<DataGridView>(form, "境界条件GridView").Rows.Count);
                Assert.Equal(new[] { "EX" }, Find<CheckedListBox>(form, "LoadCaseCheckedListBox").Items.Cast<string>());

                Find<NumericUpDown>(form, "FontSizeUpDown").Value = 20;
                Find<CheckedListBox>(form, "OutputCheckedListBox").SetItemChecked(0, !attributes.Condition.OutputNode);
                var outputNode = !attributes.Condition.OutputNode;
                Find<Button>(form, "okButton").PerformClick();

                Assert.Equal(20, attributes.Condition.FontSize);
                Assert.Equal(outputNode, attributes.Condition.OutputNode);
                Assert.False(form.Visible);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SolverInputForm_ShowsTheResultTablesAndOkWritesTheDisplaySettingsBack()
        {
            var solver = _host.Add<SolverComponent>();
            var attributes = (SolverComponentCustomAttributes)solver.Attributes;
            var condition = attributes.Condition;
            condition.DeformationValues.Add(new ValuePair6<double, double, double, double, double, double>(1.5, 0, 0, 0, 0.25, 0));
            condition.DeformationValues.Add(new ValuePair6<double, double, double, double, double, double>(0, 0, 0, 0, 0, 0));
            condition.ReactionForceValues.Add(new ValuePair6<double, double, double, double, double, double>(-10, 0, 5, 0, 0, 0));
            condition.RForceNo = new[] { 1 };

            var form = Click<SolverComponentInputForm>(attributes, "ResultFormButtonBounds", "inputForm");
            try
            {
                Assert.Equal(new object[] { 1, "1.5", "0", "0", "0", "0.25", "0" }, Row(form, "変位GridView", 0));
                Assert.Equal(2, Find<DataGridView>(form, "変位GridView").Rows.Count);
                Assert.Equal(new object[] { 2, "-10" }, Row(form, "反力GridView", 0).Take(2)); // numbered by its node, one-based

                Find<NumericUpDown>(form, "DigitsUpDown").Value = 4;
                Find<CheckBox>(form, "AutoScaleCheckBox").Checked = !condition.autoScale;
                var autoScale = !condition.autoScale;
                Find<Button>(form, "okButton").PerformClick();

                Assert.Equal(4, condition.DigitsNumber);
                Assert.Equal(autoScale, condition.autoScale);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SectionCalculationResultForm_ShowsTheRatioTablesAndOkWritesTheSettingsBack()
        {
            var calculation = _host.Add<SectionCalculationComponent>();
            var attributes = (SectionCalculationComponentCustomAttributes)calculation.Attributes;
            var condition = attributes.Condition;
            condition.AllowableStressRatioValues.Add(new ValuePair12<int, string, string, double, double, double, double, double, double, double, double, double>(
                3, "EX", "H", 0.1, 0.2, 0, 0.75, 0, 0.2, 0, 0.5, 0));
            Assert.True(condition.IncludeWeb);

            var form = Click<SectionCalculationComponentResultForm>(attributes, "ResultFormButtonBounds", "inputForm");
            try
            {
                Assert.Equal(new object[] { 3, "EX", "H", "0.1", "0.2", "0", "0.75" }, Row(form, "応力度比GridView", 0).Take(7));
                Assert.Equal(0, Find<DataGridView>(form, "応力度GridView").Rows.Count);

                Find<CheckBox>(form, "IncludeWebCheckBox").Checked = false;
                Find<Button>(form, "okButton").PerformClick();

                Assert.False(condition.IncludeWeb);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void EigenSolverResultForm_ShowsTheModeTablesAndOkWritesTheDisplaySettingsBack()
        {
            var eigen = _host.Add<EigenSolverComponent>();
            var attributes = (EigenSolverComponentCustomAttributes)eigen.Attributes;
            var condition = attributes.Condition;
            condition.ModesCount = 1;
            condition.NodeCount = 2;
            condition.EigenValues.Add(new ValuePair3<double, double, double>(12.0, 1.91, 0.5236));
            condition.EigenVectorsValues.Add(new ValuePair6<double, double, double, double, double, double>(0, 0, 0, 0, 0, 0));
            condition.EigenVectorsValues.Add(new ValuePair6<double, double, double, double, double, double>(1, 0, 0, 0, 0.5, 0));

            var form = Click<EigenSolverComponentResultForm>(attributes, "ResultFormButtonBounds", "inputForm");
            try
            {
                Assert.Equal(new object[] { "1", "12.000", "1.910", "0.524" }, Row(form, "eigenValuesGridView", 0));
                Assert.Equal(new object[] { "1", "2", "1.000", "0.000", "0.000", "0.000", "0.500", "0.000" }, Row(form, "eigenVectorsGridView", 1));

                Find<NumericUpDown>(form, "EigenModesDigitsUpDown").Value = 5;
                Find<CheckBox>(form, "FreedomDX").Checked = false;
                Find<Button>(form, "okButton").PerformClick();

                Assert.Equal(5, condition.eigenModesDigits);
                Assert.False(condition.FreedomDX);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ExportSettingForm_ShowsTheLoadCombinationsAndOkWritesThemBack()
        {
            var export = _host.Add<ExportComponent>();
            _host.Wire(ViewModel.Assemble(_host), 0, export, 0);
            _host.Solve();
            var attributes = (ExportCustomAttributes)export.Attributes;
            attributes.Condition.LoadCombinations.Add(new LoadCombination("C1", "EX"));

            var form = Click<EELExportForm>(attributes, "showButtonBounds", "exportForm");
            try
            {
                Assert.Equal(new object[] { "C1", "EX" }, Row(form, "LoadCombGridView", 0));

                Find<DataGridView>(form, "LoadCombGridView").Rows[0].Cells[1].Value = "EX*2";
                Find<ComboBox>(form, "OutComboBox2").Text = "mm";
                Find<Button>(form, "okButton").PerformClick();

                var combination = attributes.Condition.LoadCombinations.Single();
                Assert.Equal(("C1", "EX", 2.0), (combination.CombName, combination.CaseNames.Single(), combination.Coefficients.Single()));
                Assert.Equal("mm", attributes.Condition.OutputSizeUnit);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
