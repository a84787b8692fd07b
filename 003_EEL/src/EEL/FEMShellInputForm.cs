using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// Result Data window of the shell solver: the deformation, member, spring and plate stress,
    /// reaction, section and estimate tables of its FEMShellCondition, and the display settings
    /// written back on OK or Apply.
    /// </summary>
    public partial class FEMShellInputForm : Form
    {
        FEMShellCondition condition;
        EELShellSolverCustomAttributes attributes;

        public FEMShellInputForm(EELShellSolverCustomAttributes attributes)
        {
            this.InitializeComponent();
            this.attributes = attributes;
            this.condition = attributes.Condition;
        }

        /// <summary>
        /// Copies the condition into the controls; called on Load, so the tables show the results
        /// of the last solution before the form was opened.
        /// </summary>
        void UpdateControlValues()
        {
            // Nodes and elements are numbered from 1, as in the other EEL tables. Reaction rows
            // are numbered by their supported node when RForceNo has one entry per row.
            var rForceNo = this.condition.RForceNo;
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "変位"), new[] { "節点番号", "DX", "DY", "DZ", "RX", "RY", "RZ" },
                this.condition.DeformationValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "応力"), new[] { "要素番号", "Ni", "Qyi", "Qzi", "Mxi", "Myi", "Mzi", "Nj", "Qyj", "Qzj", "Mxj", "Myj", "Mzj" },
                this.condition.StressValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "バネ応力"), new[] { "バネ番号", "Ni", "Qyi", "Qzi", "Mxi", "Myi", "Mzi", "Nj", "Qyj", "Qzj", "Mxj", "Myj", "Mzj" },
                this.condition.SpringStressValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "板応力"), new[] { "板要素番号", "Fxx", "Fyy", "Fxy", "Fmax", "Fmin", "角度", "Mxx", "Myy", "Mxy", "Mmax", "Mmin", "角度" },
                this.condition.PlateStressValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "反力"), new[] { "節点番号", "FX", "FY", "FZ", "MX", "MY", "MZ" },
                this.condition.ReactionForceValues,
                i => rForceNo != null && rForceNo.Length == this.condition.ReactionForceValues.Count ? rForceNo[i] + 1 : i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "断面性能"), new[] { "断面名", "A", "Awx", "Awy", "Ix", "Iy", "K", "Zx", "Zy", "ix", "iy" },
                this.condition.SectionsValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "部材数量"), new[] { "要素番号", "材料", "長さ", "体積", "重量" },
                this.condition.ElementEstimateValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ResultTab, "材料数量"), new[] { "材料", "長さ", "体積", "重量" },
                this.condition.MaterialEstimateValues);
            // The display page stays the last one.
            this.ResultTab.TabPages.Remove(this.DisplayPage);
            this.ResultTab.TabPages.Add(this.DisplayPage);
            this.ResultTab.SelectedIndex = 0;

            ConditionTables.SetValue(this.DeformationDisplayUpDown, this.condition.deformationDisplay);
            ConditionTables.SetValue(this.StressDisplayUpDown, this.condition.stressDisplay);
            ConditionTables.SetValue(this.ReactionForceDisplayUpDown, this.condition.ReactionForceDisplay);
            ConditionTables.SetValue(this.DeformationValueDisplayUpDown, this.condition.deformationValueDisplay);
            ConditionTables.SetValue(this.StressValueDisplayUpDown, this.condition.stressValueDisplay);
            ConditionTables.SetValue(this.FontSizeUpDown, this.condition.FontSize);
            ConditionTables.SetValue(this.DigitsUpDown, this.condition.DigitsNumber);
            ConditionTables.SetValue(this.StressVectorDisplayUpDown, this.condition.StressVectorDisplay);
            ConditionTables.SetValue(this.MaxIterationUpDown, this.condition.MaxIteration);
            this.AutoScaleCheckBox.Checked = this.condition.autoScale;
        }

        /// <summary>
        /// Writes the controls back to the shared condition object; the solver reads them on its
        /// next solution.
        /// </summary>
        void SaveControlValues()
        {
            this.condition.deformationDisplay = (double)this.DeformationDisplayUpDown.Value;
            this.condition.stressDisplay = (double)this.StressDisplayUpDown.Value;
            this.condition.ReactionForceDisplay = (double)this.ReactionForceDisplayUpDown.Value;
            this.condition.deformationValueDisplay = (double)this.DeformationValueDisplayUpDown.Value;
            this.condition.stressValueDisplay = (double)this.StressValueDisplayUpDown.Value;
            this.condition.FontSize = (double)this.FontSizeUpDown.Value;
            this.condition.DigitsNumber = (int)this.DigitsUpDown.Value;
            this.condition.StressVectorDisplay = (double)this.StressVectorDisplayUpDown.Value;
            this.condition.MaxIteration = (int)this.MaxIterationUpDown.Value;
            this.condition.autoScale = this.AutoScaleCheckBox.Checked;
        }

        private void FEMShellInputForm_Load(object sender, EventArgs e)
        {
            this.UpdateControlValues();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            this.SaveControlValues();
            // Recomputing the owner solves again and redraws the results with the saved settings.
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
