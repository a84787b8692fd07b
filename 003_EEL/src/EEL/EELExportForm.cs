/*
 * Edits a GHtoMIDASCondition taken from the owning component's attributes and triggers a recompute
 * of that component. Checkbox and combo box handlers write each change into the condition as soon
 * as the control changes, while load combinations are copied from the grid only when Apply or OK
 * passes the name-length check. On Load the controls are filled from the condition, which fires
 * those same handlers and writes the values back. Cancel only closes the form, so option changes
 * already written by the handlers stay in the condition.
 */
using EEL.Export;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters.Hints;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static EEL.Constants;

namespace EEL
{
    public partial class EELExportForm : Form


    {
        /// <summary>
        /// Supplies the condition at construction and, through Owner, the component whose solution
        /// Apply and OK expire.
        /// </summary>
        private ExportCustomAttributes attributes;

        /// <summary>
        /// Every handler below writes into this value, read once from attributes.Condition in the
        /// constructor.
        /// </summary>
        private GHtoMIDASCondition condition;

        public EELExportForm(ExportCustomAttributes attributes)
        {
            InitializeComponent();

            this.attributes = attributes;

            condition = attributes.Condition;

            // The designer wires CheckedChanged and leaves these boxes checked, so setting false
            // here fires the handlers and writes false into ExportWST and ExportCEDXM before Load
            // runs.
            ExportWallstatCheckBox.Checked = false;
            ExportWallstatCheckBox.Enabled = false;
            ExportWallstatCheckBox.Visible = false;

            ExportCEDXMCheckBox.Checked = false;
            ExportCEDXMCheckBox.Enabled = false;
            ExportCEDXMCheckBox.Visible = false;
        }

        private void AssignContrilValuesFromCondition()
        {
            nodeCheckBox.Checked = condition.OutputNode;
            elementCheckBox.Checked = condition.OutputElement;
            materialCheckBox.Checked = condition.OutputMaterial;
            sectionCheckBox.Checked = condition.OutputSeciton;
            boundaryCheckBox.Checked = condition.OutputBoundary;
            loadCheckBox.Checked = condition.OutputLoad;


            // Setting Text fires the TextChanged or SelectedIndexChanged handlers, which store the
            // same strings back into the condition.
            InComboBox1.Text = condition.InputForceUnit;
            InComboBox2.Text = condition.InputSizeUnit;
            OutComboBox1.Text = condition.OutputForceUnit;
            OutComboBox2.Text = condition.OutputSizeUnit;

            ExportMGTcheckBox.Checked = condition.ExportMGT;
            ExportSNAPcheckBox.Checked = condition.ExportS7i;
            ExportSTB20checkBox.Checked = condition.ExportSTB20;
            ExportSTB14checkBox.Checked = condition.ExportSTB14;
            // For the hidden wallstat and CEDXM boxes this reads back the false written by the
            // constructor.
            ExportWallstatCheckBox.Checked = condition.ExportWST;
            ExportCEDXMCheckBox.Checked = condition.ExportCEDXM;

            if (condition.LoadCombinations.Count > 0)
            {
                // Rows.Add(count) appends that many empty rows at once; the loop then fills the
                // name and description cells by index, so this expects the grid to start with no
                // data rows, as it does on the first Load.
                LoadCombGridView.Rows.Add(condition.LoadCombinations.Count);

                for (int i = 0; i < condition.LoadCombinations.Count; i++)
                {
                    LoadCombGridView.Rows[i].Cells[0].Value = condition.LoadCombinations[i].CombName;
                    LoadCombGridView.Rows[i].Cells[1].Value = condition.LoadCombinations[i].Description;
                }
            }

        }

        /// <summary>
        /// Returns false without touching condition.LoadCombinations if any name is too long; for
        /// example, with rows "A" and one name over the limit, the message lists only the long name
        /// and the stored list stays as it was.
        /// </summary>
        private bool AssignCurrentControlValuesToCondition()
        {
            List<LoadCombGridRowData> gridRowList = GetLoadCombGridRowDatas();

            List<LoadCombination> loadCombs = new List<LoadCombination>();
            List<string> overLengthNames = new List<string>();
            foreach (LoadCombGridRowData rowData in gridRowList)
            {
                LoadCombination loadComb = new LoadCombination(rowData.Name, rowData.Description);
                // Length is measured in half-width units through LoadCombination, so full-width
                // characters may count more than one each.
                if (loadComb.GetHalfWidthCombNameLength() > Constants.MidasLoadNameLengthLimit)
                {
                    overLengthNames.Add(rowData.Name);
                }
                loadCombs.Add(loadComb);
            }

            if (overLengthNames.Count > 0)
            {
                MessageBox.Show("荷重組合せの名称は半角20文字までです。名称を修正してください。\n" + string.Join("\n", overLengthNames), "荷重組合せ名称エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            // The stored list is replaced as a whole, so rows deleted in the grid disappear from
            // the condition.
            condition.LoadCombinations = loadCombs;

            return true;
        }

        /// <summary>
        /// Converts each data row of the grid to a name and description pair in row order.
        /// </summary>
        private List<LoadCombGridRowData> GetLoadCombGridRowDatas()
        {
            List<LoadCombGridRowData> dataList = new List<LoadCombGridRowData>();
            foreach (DataGridViewRow row in LoadCombGridView.Rows)
            {
                // Skips the grid's placeholder row for entering a new line.
                if(!row.IsNewRow)
                {
                    // Empty cells hold null, which becomes an empty string here, so a blank row
                    // still yields a combination with an empty name.
                    string name = row.Cells[0].Value?.ToString() ?? string.Empty;
                    string desc = row.Cells[1].Value?.ToString() ?? string.Empty;
                    dataList.Add(new LoadCombGridRowData(name, desc));
                }
            }
            return dataList;
        }

        private void AnalysisConditionForm_Load(object sender, EventArgs e)
        {
            AssignContrilValuesFromCondition();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Validation runs first; a failure leaves the form open and the solution untouched.
            bool result = AssignCurrentControlValuesToCondition();
            if (!result)
            {
                return;
            }
            attributes.Owner.ExpireSolution(true);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            bool result = AssignCurrentControlValuesToCondition();

            if(!result)
            {
                return;
            }

            // The form closes before the component's solution is expired, so the recompute starts
            // after the dialog is gone.
            this.Close();
            attributes.Owner.ExpireSolution(true);
        }

        /// <summary>
        /// Closes without restoring anything, so option changes already pushed by the handlers are
        /// kept, while grid edits are dropped.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void nodeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.OutputNode = nodeCheckBox.Checked;
        }

        private void elementCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.OutputElement = elementCheckBox.Checked;
        }

        private void materialCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.OutputMaterial = materialCheckBox.Checked;
        }

        private void sectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.OutputSeciton = sectionCheckBox.Checked;
        }

        private void boundaryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.OutputBoundary = boundaryCheckBox.Checked;
        }

        private void loadCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.OutputLoad = loadCheckBox.Checked;
        }

        /// <summary>
        /// Listens to SelectedIndexChanged while the other unit boxes listen to TextChanged, so
        /// typing a value that is not in the list may not reach the condition.
        /// </summary>
        private void InComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            condition.InputForceUnit = InComboBox1.Text;
        }

        private void InComboBox2_TextChanged(object sender, EventArgs e)
        {
            condition.InputSizeUnit = InComboBox2.Text;
        }

        private void OutComboBox1_TextChanged(object sender, EventArgs e)
        {
            condition.OutputForceUnit = OutComboBox1.Text;
        }

        private void OutComboBox2_TextChanged(object sender, EventArgs e)
        {
            condition.OutputSizeUnit = OutComboBox2.Text;
        }

        private void ExportMGTcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.ExportMGT = ExportMGTcheckBox.Checked;
        }

        private void ExportSNAPcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.ExportS7i = ExportSNAPcheckBox.Checked;
        }

        private void ExportSTB20checkBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.ExportSTB20 = ExportSTB20checkBox.Checked;
        }

        private void ExportSTB14checkBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.ExportSTB14 = ExportSTB14checkBox.Checked;
        }

        private void ExportCEDXMCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.ExportCEDXM = ExportCEDXMCheckBox.Checked;
        }

        private void ExportWallstatCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            condition.ExportWST = ExportWallstatCheckBox.Checked;
        }

        private void LoadCombGridView_KeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
