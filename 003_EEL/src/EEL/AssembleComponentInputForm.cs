/*
 * Lets the user view and edit the GHtoMIDASCondition taken from the Assemble component's
 * attributes, in a tabbed dialog. On Load it flags the condition as opened and copies it into
 * generated table pages and the output, load-combination and load-preview controls. OK and Apply
 * both call SaveControlValues, which checks every load combination name before writing anything.
 * On success it copies each control back and expires the owner's solution so the component solves
 * again. Cancel closes without writing, but anything already written by an earlier Apply stays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// Input Data window of the Assemble component: the model tables of its GHtoMIDASCondition,
    /// the output, bake and export flags, units, load combinations and load-preview settings,
    /// written back on OK or Apply.
    /// </summary>
    public partial class AssembleComponentInputForm : Form
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every read and write in the form
        /// goes to this one object.
        /// </summary>
        GHtoMIDASCondition condition;
        /// <summary>
        /// Kept for its Owner, whose solution is expired after a successful save.
        /// </summary>
        AssembleCustomAttributes attributes;

        public AssembleComponentInputForm(AssembleCustomAttributes attributes)
        {
            this.InitializeComponent();
            this.attributes = attributes;
            // Read once here; if the attributes later return a different condition, this form
            // keeps editing the one captured now.
            this.condition = attributes.Condition;
        }

        /// <summary>
        /// Copies the condition into the controls; called on Load, so the tables show the model
        /// as the last solution left it. Node and element numbers in the condition are already
        /// 1-based.
        /// </summary>
        void UpdateControlValues()
        {
            var c = this.condition;
            // Each call adds a new tab page, so the tab order follows the order of these calls.
            // Where a last argument is given, it is a function of the row index, i + 1, handed to
            // FillGrid along with the headers.
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "節点"), new[] { "節点番号", "X", "Y", "Z", "階" }, c.NodeValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "梁要素"), new[] { "要素番号", "I", "J", "材料", "断面", "長さ", "接合Yi", "接合Yj", "種別", "回転角" }, c.ElementValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "バネ要素"), new[] { "要素番号", "I", "J", "Kx", "Ky", "Kz", "Krx", "Kry", "Krz", "種別", "回転角" }, c.SpringValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "メッシュ要素"), new[] { "要素番号", "A", "B", "C", "D", "材料", "厚さ", "回転角", "種別" }, c.MeshValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "壁要素"), new[] { "要素番号", "I", "J", "K", "L", "材料", "断面", "種別" }, c.WallElementValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "材料"), new[] { "材料番号", "名称", "種別" }, c.MaterialValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "荷重リスト"), new[] { "番号" }, c.LoadListValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "断面"), new[] { "断面番号", "名称", "種別", "p1", "p2", "p3", "p4", "p5", "p6", "p7", "p8", "p9", "p10", "p11", "部材種別", "材料種別", "形状", "副筋1", "副筋2" }, c.SectionValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "厚さ"), new[] { "厚さ番号", "厚さ(M)", "厚さ(B)", "材料種別" }, c.ThickValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "壁リスト"), new[] { "名称", "厚さ", "材料種別" }, c.WallListValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "境界条件"), new[] { "節点番号", "X", "Y", "Z", "RX", "RY", "RZ" }, c.BoundaryValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "重力荷重"), new[] { "番号", "GX", "GY", "GZ", "荷重ケース" }, c.GLoadValues, i => i + 1);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "節点荷重"), new[] { "節点番号", "FX", "FY", "FZ", "MX", "MY", "MZ", "荷重ケース" }, c.PLoadValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "分布荷重"), new[] { "要素番号", "値", "方向", "荷重ケース" }, c.ULoadValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "圧力荷重"), new[] { "要素番号", "値", "方向", "荷重ケース" }, c.PresLoadValues);
            // The joint headers are built as two names, then p1 to p20 from Enumerable.Range(1,
            // 20), then one final name, 23 columns in all.
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "継手"), new[] { "名称", "種別" }.Concat(Enumerable.Range(1, 20).Select(k => "p" + k)).Concat(new[] { "千鳥" }).ToArray(), c.JointListValues);
            ConditionTables.FillGrid(ConditionTables.AddTablePage(this.ModelTab, "床荷重"), new[] { "名称" }, c.FloorLoadListValues);
            // The settings pages stay after the tables.
            foreach (var page in new[] { this.OutputPage, this.LoadCombPage, this.LoadPreviewPage })
            {
                // Removing a page and adding it again moves it to the end, so after the loop the
                // three settings pages sit behind every table in the order of this array.
                this.ModelTab.TabPages.Remove(page);
                this.ModelTab.TabPages.Add(page);
            }
            // Opens the dialog on the first generated table rather than on whichever page the
            // designer left selected.
            this.ModelTab.SelectedIndex = 0;

            // Each array follows the item order of its CheckedListBox, and SaveControlValues reads
            // the flags back by the same indices. Reordering the list box items therefore needs
            // both methods changed together.
            bool[] outputs = { c.OutputNode, c.OutputElement, c.OutputMaterial, c.OutputSeciton, c.OutputBoundary, c.OutputLoad };
            bool[] bakes = { c.Bake3DPoint, c.BakeLine, c.Bake3DLine, c.Bake3DSurface };
            bool[] exports = { c.ExportMGT, c.ExportS7i, c.ExportSTB20, c.ExportSTB14, c.ExportWST, c.ExportCEDXM };
            // SetItemChecked throws ArgumentOutOfRangeException if a list box has fewer items than
            // its array.
            for (int i = 0; i < outputs.Length; i++) this.OutputCheckedListBox.SetItemChecked(i, outputs[i]);
            for (int i = 0; i < bakes.Length; i++) this.BakeCheckedListBox.SetItemChecked(i, bakes[i]);
            for (int i = 0; i < exports.Length; i++) this.ExportCheckedListBox.SetItemChecked(i, exports[i]);
            this.DeleteDuplicationCheckBox.Checked = c.DeleteDuplicationFlag;
            this.InputForceUnitComboBox.Text = c.InputForceUnit;
            this.InputSizeUnitComboBox.Text = c.InputSizeUnit;
            this.OutputForceUnitComboBox.Text = c.OutputForceUnit;
            this.OutputSizeUnitComboBox.Text = c.OutputSizeUnit;
            ConditionTables.SetValue(this.CoLengthUpDown, c.CoLength);
            ConditionTables.SetValue(this.OffsetUpDown, c.Offset);
            ConditionTables.SetValue(this.FontSizeUpDown, c.FontSize);

            // Column 0 holds the combination name and column 1 its description; SaveControlValues
            // reads them back from these positions.
            this.LoadCombGridView.Rows.Clear();
            foreach (var loadComb in c.LoadCombinations)
            {
                this.LoadCombGridView.Rows.Add(loadComb.CombName, loadComb.Description);
            }

            // Every load case the model assigns is listed; those being rendered are checked.
            this.LoadCaseCheckedListBox.Items.Clear();
            foreach (var name in c.AssignedLoadCaseNames)
            {
                // The second argument sets the item's checked state, so a name is checked only
                // when it is also in RenderLoadCaseNames.
                this.LoadCaseCheckedListBox.Items.Add(name, c.RenderLoadCaseNames.Contains(name));
            }
            this.RenderFloorLoadRegionCheckBox.Checked = c.IsRenderFloorLoadRegion;
            this.LoadAutoScalingCheckBox.Checked = c.IsLoadAutoScaling;
            ConditionTables.SetValue(this.LoadPreviewScalingFactorUpDown, c.LoadPreviewScalingFactor);
            ConditionTables.SetValue(this.LoadPreviewBaseValueUpDown, c.LoadPreviewBaseValue);
        }

        /// <summary>
        /// Writes the controls back to the shared condition object. Returns false and leaves the
        /// load combinations unchanged when a combination name is longer than MIDAS allows, as
        /// the export form does.
        /// </summary>
        bool SaveControlValues()
        {
            // Combinations are collected into a new list, and the condition's list is swapped in
            // only after every row has passed the length check.
            var loadCombs = new List<LoadCombination>();
            var overLengthNames = new List<string>();
            foreach (DataGridViewRow row in this.LoadCombGridView.Rows)
            {
                // The grid's placeholder row for adding entries carries no data and would
                // otherwise turn into an empty combination.
                if (row.IsNewRow)
                {
                    continue;
                }
                // Empty cells become empty strings, so a row with only a description becomes a
                // combination with an empty name; this check does not reject it.
                var loadComb = new LoadCombination(row.Cells[0].Value?.ToString() ?? string.Empty, row.Cells[1].Value?.ToString() ?? string.Empty);
                // The loop keeps going after the first long name so the message can list every
                // offending name at once.
                if (loadComb.GetHalfWidthCombNameLength() > Constants.MidasLoadNameLengthLimit)
                {
                    overLengthNames.Add(loadComb.CombName);
                }
                loadCombs.Add(loadComb);
            }
            if (overLengthNames.Count > 0)
            {
                MessageBox.Show("荷重組合せの名称は半角20文字までです。名称を修正してください。\n" + string.Join("\n", overLengthNames), "荷重組合せ名称エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here happens before any assignment, so no setting of the condition
                // changes and neither OK nor Apply goes on to close or re-solve.
                return false;
            }

            var c = this.condition;
            c.LoadCombinations = loadCombs;
            c.OutputNode = this.OutputCheckedListBox.GetItemChecked(0);
            c.OutputElement = this.OutputCheckedListBox.GetItemChecked(1);
            c.OutputMaterial = this.OutputCheckedListBox.GetItemChecked(2);
            c.OutputSeciton = this.OutputCheckedListBox.GetItemChecked(3);
            c.OutputBoundary = this.OutputCheckedListBox.GetItemChecked(4);
            c.OutputLoad = this.OutputCheckedListBox.GetItemChecked(5);
            c.Bake3DPoint = this.BakeCheckedListBox.GetItemChecked(0);
            c.BakeLine = this.BakeCheckedListBox.GetItemChecked(1);
            c.Bake3DLine = this.BakeCheckedListBox.GetItemChecked(2);
            c.Bake3DSurface = this.BakeCheckedListBox.GetItemChecked(3);
            c.ExportMGT = this.ExportCheckedListBox.GetItemChecked(0);
            c.ExportS7i = this.ExportCheckedListBox.GetItemChecked(1);
            c.ExportSTB20 = this.ExportCheckedListBox.GetItemChecked(2);
            c.ExportSTB14 = this.ExportCheckedListBox.GetItemChecked(3);
            c.ExportWST = this.ExportCheckedListBox.GetItemChecked(4);
            c.ExportCEDXM = this.ExportCheckedListBox.GetItemChecked(5);
            c.DeleteDuplicationFlag = this.DeleteDuplicationCheckBox.Checked;
            c.InputForceUnit = this.InputForceUnitComboBox.Text;
            c.InputSizeUnit = this.InputSizeUnitComboBox.Text;
            c.OutputForceUnit = this.OutputForceUnitComboBox.Text;
            c.OutputSizeUnit = this.OutputSizeUnitComboBox.Text;
            c.CoLength = (double)this.CoLengthUpDown.Value;
            c.Offset = (double)this.OffsetUpDown.Value;
            c.FontSize = (double)this.FontSizeUpDown.Value;

            // Items are cast back to string because UpdateControlValues added the load case names
            // as strings.
            c.RenderLoadCaseNames = this.LoadCaseCheckedListBox.CheckedItems.Cast<string>().ToList();
            c.IsRenderFloorLoadRegion = this.RenderFloorLoadRegionCheckBox.Checked;
            c.IsLoadAutoScaling = this.LoadAutoScalingCheckBox.Checked;
            c.LoadPreviewScalingFactor = (double)this.LoadPreviewScalingFactorUpDown.Value;
            c.LoadPreviewBaseValue = (double)this.LoadPreviewBaseValueUpDown.Value;
            return true;
        }

        private void AssembleComponentInputForm_Load(object sender, EventArgs e)
        {
            // From now on the Assemble component renders the load cases chosen here instead of
            // every assigned one (AssembleComponent.SolveInstance.cs).
            this.condition.HasOpenedForm = true;
            // The flag is set before the controls are filled, so it stays set even if the user
            // then cancels.
            this.UpdateControlValues();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            if (!this.SaveControlValues())
            {
                return;
            }
            // The dialog stays open after Apply; ExpireSolution(true) marks the owner expired and
            // asks Grasshopper for a new solution.
            this.attributes.Owner.ExpireSolution(true);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!this.SaveControlValues())
            {
                return;
            }
            // The form is closed first, but the method goes on, so the owner is still expired
            // after the dialog is gone.
            this.Close();
            this.attributes.Owner.ExpireSolution(true);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is saved here, so edits since the last Apply are lost.
            this.Close();
        }
    }
}
