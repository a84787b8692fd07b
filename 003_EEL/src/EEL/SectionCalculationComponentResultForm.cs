using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// Result Data window of the section calculation component: the stress, stress ratio and
    /// allowable stress tables (steel and RC) of its SectionCalculationCondition, and the
    /// calculation and display settings written back on OK or Apply.
    /// </summary>
    public partial class SectionCalculationComponentResultForm : Form
    {
        SectionCalculationCondition condition;
        SectionCalculationComponentCustomAttributes attributes;

        public SectionCalculationComponentResultForm(SectionCalculationComponentCustomAttributes attributes)
        {
            this.InitializeComponent();
            this.attributes = attributes;
            this.condition = attributes.Condition;
        }

        /// <summary>
        /// Copies the condition into the controls; called on Load, so the tables show the results
        /// of the last solution before the form was opened. Each row starts with the element
        /// number, the load term and the section type the component stored.
        /// </summary>
        void UpdateControlValues()
        {
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "応力度"), new[] { "要素番号", "荷重", "断面種別", "σc", "τx(i)", "τy(i)", "σbx(i)", "σby(i)", "τx(j)", "τy(j)", "σbx(j)", "σby(j)" },
                this.condition.StressRatioValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "応力度比"), new[] { "要素番号", "荷重", "断面種別", "N", "Qy(i)", "Qz(i)", "My(i)", "Mz(i)", "Qy(j)", "Qz(j)", "My(j)", "Mz(j)" },
                this.condition.AllowableStressRatioValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "組合せ応力度比(S)"), new[] { "要素番号", "荷重", "断面種別", "N+M(i)", "N+M(j)", "N+M+Q(i)", "N+M+Q(j)" },
                this.condition.AllowableStressRatioSteelComb);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "許容応力度"), new[] { "要素番号", "荷重", "断面種別", "fc", "ft", "fsx", "fsy", "fbx", "fby" },
                this.condition.AllowableStressValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "許容応力度(RC)"), new[] { "要素番号", "荷重", "断面種別", "fsx(i)", "fsy(i)", "fbx(i)", "fby(i)", "fsx(j)", "fsy(j)", "fbx(j)", "fby(j)" },
                this.condition.AllowableStressValuesRC);
            // The settings page stays the last one.
            this.ResultTab.TabPages.Remove(this.DisplayPage);
            this.ResultTab.TabPages.Add(this.DisplayPage);
            this.ResultTab.SelectedIndex = 0;

            this.IncludeWebCheckBox.Checked = this.condition.IncludeWeb;
            this.EmployFb2019CheckBox.Checked = this.condition.EmployFb2019;
            ConditionTables.SetValue(this.StressDisplayUpDown, this.condition.stressDisplay);
            ConditionTables.SetValue(this.AllowableStressDisplayUpDown, this.condition.AllowableStressDisplay);
            ConditionTables.SetValue(this.StressValueDisplayUpDown, this.condition.stressValueDisplay);
            ConditionTables.SetValue(this.AllowableStressValueDisplayUpDown, this.condition.AllowableStressValueDisplay);
            ConditionTables.SetValue(this.FontSizeUpDown, this.condition.FontSize);
            ConditionTables.SetValue(this.DigitsUpDown, this.condition.DigitsNumber);
            this.AutoScaleCheckBox.Checked = this.condition.autoScale;
        }

        /// <summary>
        /// Writes the controls back to the shared condition object; the component reads them on
        /// its next solution (IncludeWeb and EmployFb2019 change the calculation itself).
        /// </summary>
        void SaveControlValues()
        {
            this.condition.IncludeWeb = this.IncludeWebCheckBox.Checked;
            this.condition.EmployFb2019 = this.EmployFb2019CheckBox.Checked;
            this.condition.stressDisplay = (double)this.StressDisplayUpDown.Value;
            this.condition.AllowableStressDisplay = (double)this.AllowableStressDisplayUpDown.Value;
            this.condition.stressValueDisplay = (double)this.StressValueDisplayUpDown.Value;
            this.condition.AllowableStressValueDisplay = (double)this.AllowableStressValueDisplayUpDown.Value;
            this.condition.FontSize = (double)this.FontSizeUpDown.Value;
            this.condition.DigitsNumber = (int)this.DigitsUpDown.Value;
            this.condition.autoScale = this.AutoScaleCheckBox.Checked;
        }

        private void SectionCalculationComponentResultForm_Load(object sender, EventArgs e)
        {
            this.UpdateControlValues();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            this.SaveControlValues();
            // Recomputing the owner applies the saved settings.
            this.attributes.Owner.ExpireSolution(true);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.SaveControlValues();
            this.Close();
            this.attributes.Owner.ExpireSolution(true);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
