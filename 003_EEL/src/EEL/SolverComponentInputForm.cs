using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// Result Data window of the solver component: the deformation, stress, reaction, section and
    /// estimate tables of its FEMCondition, and the display settings written back on OK or Apply.
    /// </summary>
    public partial class SolverComponentInputForm : Form
    {
        FEMCondition condition;
        SolverComponentCustomAttributes attributes;

        public SolverComponentInputForm(SolverComponentCustomAttributes attributes)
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
            FillGrid(this.AddTablePage("変位"), new[] { "節点番号", "DX", "DY", "DZ", "RX", "RY", "RZ" },
                this.condition.DeformationValues, i => i + 1);
            FillGrid(this.AddTablePage("応力"), new[] { "要素番号", "Ni", "Qyi", "Qzi", "Mxi", "Myi", "Mzi", "Nj", "Qyj", "Qzj", "Mxj", "Myj", "Mzj" },
                this.condition.StressValues, i => i + 1);
            FillGrid(this.AddTablePage("反力"), new[] { "節点番号", "FX", "FY", "FZ", "MX", "MY", "MZ" },
                this.condition.ReactionForceValues,
                i => rForceNo != null && rForceNo.Length == this.condition.ReactionForceValues.Count ? rForceNo[i] + 1 : i + 1);
            FillGrid(this.AddTablePage("断面性能"), new[] { "断面名", "A", "Awx", "Awy", "Ix", "Iy", "K", "Zx", "Zy", "ix", "iy" },
                this.condition.SectionsValues);
            FillGrid(this.AddTablePage("部材数量"), new[] { "要素番号", "断面", "材料", "長さ", "体積", "重量" },
                this.condition.ElementEstimateValues);
            FillGrid(this.AddTablePage("材料数量"), new[] { "材料", "長さ", "体積", "重量" },
                this.condition.MaterialEstimateValues);
            // The display page stays the last one.
            this.ResultTab.TabPages.Remove(this.DisplayPage);
            this.ResultTab.TabPages.Add(this.DisplayPage);
            this.ResultTab.SelectedIndex = 0;

            SetValue(this.DeformationDisplayUpDown, this.condition.deformationDisplay);
            SetValue(this.StressDisplayUpDown, this.condition.stressDisplay);
            SetValue(this.ReactionForceDisplayUpDown, this.condition.ReactionForceDisplay);
            SetValue(this.DeformationValueDisplayUpDown, this.condition.deformationValueDisplay);
            SetValue(this.StressValueDisplayUpDown, this.condition.stressValueDisplay);
            SetValue(this.FontSizeUpDown, this.condition.FontSize);
            SetValue(this.DigitsUpDown, this.condition.DigitsNumber);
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
            this.condition.autoScale = this.AutoScaleCheckBox.Checked;
        }

        /// <summary>
        /// Adds a tab with a read-only grid in front of the display page and returns the grid.
        /// </summary>
        private DataGridView AddTablePage(string title)
        {
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                Name = title + "GridView",
            };
            var page = new TabPage(title) { Name = title + "Page" };
            page.Controls.Add(grid);
            this.ResultTab.TabPages.Add(page);
            return grid;
        }

        /// <summary>
        /// One row per entry: the optional row number, then the entry's public fields in order
        /// (Value1..ValueN, or Item1..Item7 of a tuple with its nested rest flattened). Columns
        /// beyond the given headers are named p1, p2 and so on.
        /// </summary>
        private static void FillGrid(DataGridView grid, string[] headers, IEnumerable rows, Func<int, int> number = null)
        {
            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (var header in headers)
            {
                grid.Columns.Add(header, header);
            }
            int i = 0;
            foreach (var row in rows)
            {
                var cells = new List<object>();
                if (number != null)
                {
                    cells.Add(number(i));
                }
                cells.AddRange(RowCells(row).Select(x => x is double d ? (object)d.ToString("G6") : x));
                while (grid.Columns.Count < cells.Count)
                {
                    var extra = "p" + (grid.Columns.Count - headers.Length + 1);
                    grid.Columns.Add(extra, extra);
                }
                grid.Rows.Add(cells.ToArray());
                i++;
            }
        }

        private static IEnumerable<object> RowCells(object row)
        {
            foreach (var field in row.GetType().GetFields().OrderBy(f => f.MetadataToken))
            {
                var value = field.GetValue(row);
                if (field.FieldType.Name.StartsWith("ValueTuple`"))
                {
                    foreach (var inner in RowCells(value)) yield return inner;
                }
                else
                {
                    yield return value;
                }
            }
        }

        /// <summary>Sets a spin box, kept within the range the designer gives it.</summary>
        private static void SetValue(NumericUpDown upDown, double value)
        {
            upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, (decimal)value));
        }

        private void SolverComponentInputForm_Load(object sender, EventArgs e)
        {
            this.UpdateControlValues();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            this.SaveControlValues();
            // Recomputing the owner redraws the results with the saved settings.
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
