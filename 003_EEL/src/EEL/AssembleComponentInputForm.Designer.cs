namespace EEL
{
    partial class AssembleComponentInputForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.ModelTab = new System.Windows.Forms.TabControl();
            this.OutputPage = new System.Windows.Forms.TabPage();
            this.LoadCombPage = new System.Windows.Forms.TabPage();
            this.LoadPreviewPage = new System.Windows.Forms.TabPage();
            this.LoadCombGridView = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OutputLabel = new System.Windows.Forms.Label();
            this.OutputCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.BakeLabel = new System.Windows.Forms.Label();
            this.BakeCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.ExportLabel = new System.Windows.Forms.Label();
            this.ExportCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.DeleteDuplicationCheckBox = new System.Windows.Forms.CheckBox();
            this.InputUnitLabel = new System.Windows.Forms.Label();
            this.InputForceUnitComboBox = new System.Windows.Forms.ComboBox();
            this.InputSizeUnitComboBox = new System.Windows.Forms.ComboBox();
            this.OutputUnitLabel = new System.Windows.Forms.Label();
            this.OutputForceUnitComboBox = new System.Windows.Forms.ComboBox();
            this.OutputSizeUnitComboBox = new System.Windows.Forms.ComboBox();
            this.CoLengthLabel = new System.Windows.Forms.Label();
            this.CoLengthUpDown = new System.Windows.Forms.NumericUpDown();
            this.OffsetLabel = new System.Windows.Forms.Label();
            this.OffsetUpDown = new System.Windows.Forms.NumericUpDown();
            this.FontSizeLabel = new System.Windows.Forms.Label();
            this.FontSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.LoadCaseLabel = new System.Windows.Forms.Label();
            this.LoadCaseCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.RenderFloorLoadRegionCheckBox = new System.Windows.Forms.CheckBox();
            this.LoadAutoScalingCheckBox = new System.Windows.Forms.CheckBox();
            this.LoadPreviewScalingFactorLabel = new System.Windows.Forms.Label();
            this.LoadPreviewScalingFactorUpDown = new System.Windows.Forms.NumericUpDown();
            this.LoadPreviewBaseValueLabel = new System.Windows.Forms.Label();
            this.LoadPreviewBaseValueUpDown = new System.Windows.Forms.NumericUpDown();
            this.ModelTab.SuspendLayout();
            this.OutputPage.SuspendLayout();
            this.LoadCombPage.SuspendLayout();
            this.LoadPreviewPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoadCombGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CoLengthUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OffsetUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadPreviewScalingFactorUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadPreviewBaseValueUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(489, 601);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(150, 35);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "適用(&A)";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(646, 601);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(150, 35);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK(&O)";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(804, 601);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(150, 35);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ModelTab (the table pages are added in front of the settings pages when the form loads)
            // 
            this.ModelTab.Controls.Add(this.OutputPage);
            this.ModelTab.Controls.Add(this.LoadCombPage);
            this.ModelTab.Controls.Add(this.LoadPreviewPage);
            this.ModelTab.Location = new System.Drawing.Point(15, 16);
            this.ModelTab.Multiline = true;
            this.ModelTab.Name = "ModelTab";
            this.ModelTab.SelectedIndex = 0;
            this.ModelTab.Size = new System.Drawing.Size(944, 576);
            this.ModelTab.TabIndex = 0;
            // 
            // OutputPage
            // 
            this.OutputPage.Controls.Add(this.OutputLabel);
            this.OutputPage.Controls.Add(this.OutputCheckedListBox);
            this.OutputPage.Controls.Add(this.BakeLabel);
            this.OutputPage.Controls.Add(this.BakeCheckedListBox);
            this.OutputPage.Controls.Add(this.ExportLabel);
            this.OutputPage.Controls.Add(this.ExportCheckedListBox);
            this.OutputPage.Controls.Add(this.DeleteDuplicationCheckBox);
            this.OutputPage.Controls.Add(this.InputUnitLabel);
            this.OutputPage.Controls.Add(this.InputForceUnitComboBox);
            this.OutputPage.Controls.Add(this.InputSizeUnitComboBox);
            this.OutputPage.Controls.Add(this.OutputUnitLabel);
            this.OutputPage.Controls.Add(this.OutputForceUnitComboBox);
            this.OutputPage.Controls.Add(this.OutputSizeUnitComboBox);
            this.OutputPage.Controls.Add(this.CoLengthLabel);
            this.OutputPage.Controls.Add(this.CoLengthUpDown);
            this.OutputPage.Controls.Add(this.OffsetLabel);
            this.OutputPage.Controls.Add(this.OffsetUpDown);
            this.OutputPage.Controls.Add(this.FontSizeLabel);
            this.OutputPage.Controls.Add(this.FontSizeUpDown);
            this.OutputPage.Name = "OutputPage";
            this.OutputPage.Size = new System.Drawing.Size(936, 545);
            this.OutputPage.Text = "出力設定";
            this.OutputPage.UseVisualStyleBackColor = true;
            // 
            // LoadCombPage
            // 
            this.LoadCombPage.Controls.Add(this.LoadCombGridView);
            this.LoadCombPage.Name = "LoadCombPage";
            this.LoadCombPage.Size = new System.Drawing.Size(936, 545);
            this.LoadCombPage.Text = "荷重組合せ";
            this.LoadCombPage.UseVisualStyleBackColor = true;
            // 
            // LoadPreviewPage
            // 
            this.LoadPreviewPage.Controls.Add(this.LoadCaseLabel);
            this.LoadPreviewPage.Controls.Add(this.LoadCaseCheckedListBox);
            this.LoadPreviewPage.Controls.Add(this.RenderFloorLoadRegionCheckBox);
            this.LoadPreviewPage.Controls.Add(this.LoadAutoScalingCheckBox);
            this.LoadPreviewPage.Controls.Add(this.LoadPreviewScalingFactorLabel);
            this.LoadPreviewPage.Controls.Add(this.LoadPreviewScalingFactorUpDown);
            this.LoadPreviewPage.Controls.Add(this.LoadPreviewBaseValueLabel);
            this.LoadPreviewPage.Controls.Add(this.LoadPreviewBaseValueUpDown);
            this.LoadPreviewPage.Name = "LoadPreviewPage";
            this.LoadPreviewPage.Size = new System.Drawing.Size(936, 545);
            this.LoadPreviewPage.Text = "荷重表示";
            this.LoadPreviewPage.UseVisualStyleBackColor = true;
            // 
            // LoadCombGridView
            // 
            this.LoadCombGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LoadCombGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DescriptionColumn});
            this.LoadCombGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LoadCombGridView.Name = "LoadCombGridView";
            this.LoadCombGridView.RowTemplate.Height = 21;
            this.LoadCombGridView.TabIndex = 0;
            // 
            // NameColumn
            // 
            this.NameColumn.HeaderText = "名称";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Width = 200;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DescriptionColumn.HeaderText = "内容";
            this.DescriptionColumn.Name = "DescriptionColumn";
            // 
            // OutputLabel
            // 
            this.OutputLabel.AutoSize = true;
            this.OutputLabel.Location = new System.Drawing.Point(18, 16);
            this.OutputLabel.Name = "OutputLabel";
            this.OutputLabel.Text = "出力";
            // 
            // OutputCheckedListBox
            // 
            this.OutputCheckedListBox.CheckOnClick = true;
            this.OutputCheckedListBox.Items.AddRange(new object[] {
            "Node",
            "Element",
            "Material",
            "Section",
            "Boundary",
            "Load"});
            this.OutputCheckedListBox.Location = new System.Drawing.Point(22, 44);
            this.OutputCheckedListBox.Name = "OutputCheckedListBox";
            this.OutputCheckedListBox.Size = new System.Drawing.Size(200, 160);
            this.OutputCheckedListBox.TabIndex = 1;
            // 
            // BakeLabel
            // 
            this.BakeLabel.AutoSize = true;
            this.BakeLabel.Location = new System.Drawing.Point(260, 16);
            this.BakeLabel.Name = "BakeLabel";
            this.BakeLabel.Text = "Bake";
            // 
            // BakeCheckedListBox
            // 
            this.BakeCheckedListBox.CheckOnClick = true;
            this.BakeCheckedListBox.Items.AddRange(new object[] {
            "3D Point",
            "Line",
            "3D Line",
            "3D Surface"});
            this.BakeCheckedListBox.Location = new System.Drawing.Point(264, 44);
            this.BakeCheckedListBox.Name = "BakeCheckedListBox";
            this.BakeCheckedListBox.Size = new System.Drawing.Size(200, 110);
            this.BakeCheckedListBox.TabIndex = 2;
            // 
            // ExportLabel
            // 
            this.ExportLabel.AutoSize = true;
            this.ExportLabel.Location = new System.Drawing.Point(502, 16);
            this.ExportLabel.Name = "ExportLabel";
            this.ExportLabel.Text = "Export";
            // 
            // ExportCheckedListBox
            // 
            this.ExportCheckedListBox.CheckOnClick = true;
            this.ExportCheckedListBox.Items.AddRange(new object[] {
            "mgt",
            "s7i",
            "stb 2.0",
            "stb 1.4",
            "wallstat",
            "CEDXM"});
            this.ExportCheckedListBox.Location = new System.Drawing.Point(506, 44);
            this.ExportCheckedListBox.Name = "ExportCheckedListBox";
            this.ExportCheckedListBox.Size = new System.Drawing.Size(200, 160);
            this.ExportCheckedListBox.TabIndex = 3;
            // 
            // DeleteDuplicationCheckBox
            // 
            this.DeleteDuplicationCheckBox.AutoSize = true;
            this.DeleteDuplicationCheckBox.Location = new System.Drawing.Point(22, 222);
            this.DeleteDuplicationCheckBox.Name = "DeleteDuplicationCheckBox";
            this.DeleteDuplicationCheckBox.TabIndex = 4;
            this.DeleteDuplicationCheckBox.Text = "重複要素を削除";
            this.DeleteDuplicationCheckBox.UseVisualStyleBackColor = true;
            // 
            // InputUnitLabel
            // 
            this.InputUnitLabel.AutoSize = true;
            this.InputUnitLabel.Location = new System.Drawing.Point(18, 266);
            this.InputUnitLabel.Name = "InputUnitLabel";
            this.InputUnitLabel.Text = "入力単位";
            // 
            // InputForceUnitComboBox
            // 
            this.InputForceUnitComboBox.Items.AddRange(new object[] {
            "kN",
            "N"});
            this.InputForceUnitComboBox.Location = new System.Drawing.Point(160, 262);
            this.InputForceUnitComboBox.Name = "InputForceUnitComboBox";
            this.InputForceUnitComboBox.Size = new System.Drawing.Size(90, 31);
            this.InputForceUnitComboBox.TabIndex = 5;
            // 
            // InputSizeUnitComboBox
            // 
            this.InputSizeUnitComboBox.Items.AddRange(new object[] {
            "m",
            "cm",
            "mm"});
            this.InputSizeUnitComboBox.Location = new System.Drawing.Point(260, 262);
            this.InputSizeUnitComboBox.Name = "InputSizeUnitComboBox";
            this.InputSizeUnitComboBox.Size = new System.Drawing.Size(90, 31);
            this.InputSizeUnitComboBox.TabIndex = 6;
            // 
            // OutputUnitLabel
            // 
            this.OutputUnitLabel.AutoSize = true;
            this.OutputUnitLabel.Location = new System.Drawing.Point(18, 306);
            this.OutputUnitLabel.Name = "OutputUnitLabel";
            this.OutputUnitLabel.Text = "出力単位";
            // 
            // OutputForceUnitComboBox
            // 
            this.OutputForceUnitComboBox.Items.AddRange(new object[] {
            "kN",
            "N"});
            this.OutputForceUnitComboBox.Location = new System.Drawing.Point(160, 302);
            this.OutputForceUnitComboBox.Name = "OutputForceUnitComboBox";
            this.OutputForceUnitComboBox.Size = new System.Drawing.Size(90, 31);
            this.OutputForceUnitComboBox.TabIndex = 7;
            // 
            // OutputSizeUnitComboBox
            // 
            this.OutputSizeUnitComboBox.Items.AddRange(new object[] {
            "m",
            "cm",
            "mm"});
            this.OutputSizeUnitComboBox.Location = new System.Drawing.Point(260, 302);
            this.OutputSizeUnitComboBox.Name = "OutputSizeUnitComboBox";
            this.OutputSizeUnitComboBox.Size = new System.Drawing.Size(90, 31);
            this.OutputSizeUnitComboBox.TabIndex = 8;
            // 
            // CoLengthLabel
            // 
            this.CoLengthLabel.AutoSize = true;
            this.CoLengthLabel.Location = new System.Drawing.Point(18, 352);
            this.CoLengthLabel.Name = "CoLengthLabel";
            this.CoLengthLabel.Text = "座標軸の長さ\u3000：";
            // 
            // CoLengthUpDown
            // 
            this.CoLengthUpDown.DecimalPlaces = 3;
            this.CoLengthUpDown.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.CoLengthUpDown.Location = new System.Drawing.Point(236, 350);
            this.CoLengthUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.CoLengthUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.CoLengthUpDown.Name = "CoLengthUpDown";
            this.CoLengthUpDown.Size = new System.Drawing.Size(120, 30);
            this.CoLengthUpDown.TabIndex = 9;
            // 
            // OffsetLabel
            // 
            this.OffsetLabel.AutoSize = true;
            this.OffsetLabel.Location = new System.Drawing.Point(18, 392);
            this.OffsetLabel.Name = "OffsetLabel";
            this.OffsetLabel.Text = "オフセット\u3000：";
            // 
            // OffsetUpDown
            // 
            this.OffsetUpDown.DecimalPlaces = 3;
            this.OffsetUpDown.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.OffsetUpDown.Location = new System.Drawing.Point(236, 390);
            this.OffsetUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.OffsetUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.OffsetUpDown.Name = "OffsetUpDown";
            this.OffsetUpDown.Size = new System.Drawing.Size(120, 30);
            this.OffsetUpDown.TabIndex = 10;
            // 
            // FontSizeLabel
            // 
            this.FontSizeLabel.AutoSize = true;
            this.FontSizeLabel.Location = new System.Drawing.Point(18, 432);
            this.FontSizeLabel.Name = "FontSizeLabel";
            this.FontSizeLabel.Text = "文字サイズ\u3000：";
            // 
            // FontSizeUpDown
            // 
            this.FontSizeUpDown.DecimalPlaces = 1;
            this.FontSizeUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.FontSizeUpDown.Location = new System.Drawing.Point(236, 430);
            this.FontSizeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.FontSizeUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.FontSizeUpDown.Name = "FontSizeUpDown";
            this.FontSizeUpDown.Size = new System.Drawing.Size(120, 30);
            this.FontSizeUpDown.TabIndex = 11;
            // 
            // LoadCaseLabel
            // 
            this.LoadCaseLabel.AutoSize = true;
            this.LoadCaseLabel.Location = new System.Drawing.Point(18, 16);
            this.LoadCaseLabel.Name = "LoadCaseLabel";
            this.LoadCaseLabel.Text = "表示する荷重ケース";
            // 
            // LoadCaseCheckedListBox
            // 
            this.LoadCaseCheckedListBox.CheckOnClick = true;
            this.LoadCaseCheckedListBox.Location = new System.Drawing.Point(22, 44);
            this.LoadCaseCheckedListBox.Name = "LoadCaseCheckedListBox";
            this.LoadCaseCheckedListBox.Size = new System.Drawing.Size(300, 300);
            this.LoadCaseCheckedListBox.TabIndex = 1;
            // 
            // RenderFloorLoadRegionCheckBox
            // 
            this.RenderFloorLoadRegionCheckBox.AutoSize = true;
            this.RenderFloorLoadRegionCheckBox.Location = new System.Drawing.Point(360, 44);
            this.RenderFloorLoadRegionCheckBox.Name = "RenderFloorLoadRegionCheckBox";
            this.RenderFloorLoadRegionCheckBox.TabIndex = 2;
            this.RenderFloorLoadRegionCheckBox.Text = "床荷重の範囲を表示";
            this.RenderFloorLoadRegionCheckBox.UseVisualStyleBackColor = true;
            // 
            // LoadAutoScalingCheckBox
            // 
            this.LoadAutoScalingCheckBox.AutoSize = true;
            this.LoadAutoScalingCheckBox.Location = new System.Drawing.Point(360, 84);
            this.LoadAutoScalingCheckBox.Name = "LoadAutoScalingCheckBox";
            this.LoadAutoScalingCheckBox.TabIndex = 3;
            this.LoadAutoScalingCheckBox.Text = "荷重の自動スケール";
            this.LoadAutoScalingCheckBox.UseVisualStyleBackColor = true;
            // 
            // LoadPreviewScalingFactorLabel
            // 
            this.LoadPreviewScalingFactorLabel.AutoSize = true;
            this.LoadPreviewScalingFactorLabel.Location = new System.Drawing.Point(356, 126);
            this.LoadPreviewScalingFactorLabel.Name = "LoadPreviewScalingFactorLabel";
            this.LoadPreviewScalingFactorLabel.Text = "荷重表示倍率\u3000：";
            // 
            // LoadPreviewScalingFactorUpDown
            // 
            this.LoadPreviewScalingFactorUpDown.DecimalPlaces = 3;
            this.LoadPreviewScalingFactorUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.LoadPreviewScalingFactorUpDown.Location = new System.Drawing.Point(560, 124);
            this.LoadPreviewScalingFactorUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.LoadPreviewScalingFactorUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.LoadPreviewScalingFactorUpDown.Name = "LoadPreviewScalingFactorUpDown";
            this.LoadPreviewScalingFactorUpDown.Size = new System.Drawing.Size(120, 30);
            this.LoadPreviewScalingFactorUpDown.TabIndex = 4;
            // 
            // LoadPreviewBaseValueLabel
            // 
            this.LoadPreviewBaseValueLabel.AutoSize = true;
            this.LoadPreviewBaseValueLabel.Location = new System.Drawing.Point(356, 166);
            this.LoadPreviewBaseValueLabel.Name = "LoadPreviewBaseValueLabel";
            this.LoadPreviewBaseValueLabel.Text = "荷重表示基準値\u3000：";
            // 
            // LoadPreviewBaseValueUpDown
            // 
            this.LoadPreviewBaseValueUpDown.DecimalPlaces = 3;
            this.LoadPreviewBaseValueUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.LoadPreviewBaseValueUpDown.Location = new System.Drawing.Point(560, 164);
            this.LoadPreviewBaseValueUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.LoadPreviewBaseValueUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.LoadPreviewBaseValueUpDown.Name = "LoadPreviewBaseValueUpDown";
            this.LoadPreviewBaseValueUpDown.Size = new System.Drawing.Size(120, 30);
            this.LoadPreviewBaseValueUpDown.TabIndex = 5;
            // 
            // AssembleComponentInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(974, 651);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.ModelTab);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "AssembleComponentInputForm";
            this.Text = "Model Data";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AssembleComponentInputForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LoadCombGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CoLengthUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OffsetUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadPreviewScalingFactorUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadPreviewBaseValueUpDown)).EndInit();
            this.OutputPage.ResumeLayout(false);
            this.OutputPage.PerformLayout();
            this.LoadCombPage.ResumeLayout(false);
            this.LoadCombPage.PerformLayout();
            this.LoadPreviewPage.ResumeLayout(false);
            this.LoadPreviewPage.PerformLayout();
            this.ModelTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TabControl ModelTab;
        private System.Windows.Forms.TabPage OutputPage;
        private System.Windows.Forms.TabPage LoadCombPage;
        private System.Windows.Forms.TabPage LoadPreviewPage;
        private System.Windows.Forms.DataGridView LoadCombGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
        private System.Windows.Forms.Label OutputLabel;
        private System.Windows.Forms.CheckedListBox OutputCheckedListBox;
        private System.Windows.Forms.Label BakeLabel;
        private System.Windows.Forms.CheckedListBox BakeCheckedListBox;
        private System.Windows.Forms.Label ExportLabel;
        private System.Windows.Forms.CheckedListBox ExportCheckedListBox;
        private System.Windows.Forms.CheckBox DeleteDuplicationCheckBox;
        private System.Windows.Forms.Label InputUnitLabel;
        private System.Windows.Forms.ComboBox InputForceUnitComboBox;
        private System.Windows.Forms.ComboBox InputSizeUnitComboBox;
        private System.Windows.Forms.Label OutputUnitLabel;
        private System.Windows.Forms.ComboBox OutputForceUnitComboBox;
        private System.Windows.Forms.ComboBox OutputSizeUnitComboBox;
        private System.Windows.Forms.Label CoLengthLabel;
        private System.Windows.Forms.NumericUpDown CoLengthUpDown;
        private System.Windows.Forms.Label OffsetLabel;
        private System.Windows.Forms.NumericUpDown OffsetUpDown;
        private System.Windows.Forms.Label FontSizeLabel;
        private System.Windows.Forms.NumericUpDown FontSizeUpDown;
        private System.Windows.Forms.Label LoadCaseLabel;
        private System.Windows.Forms.CheckedListBox LoadCaseCheckedListBox;
        private System.Windows.Forms.CheckBox RenderFloorLoadRegionCheckBox;
        private System.Windows.Forms.CheckBox LoadAutoScalingCheckBox;
        private System.Windows.Forms.Label LoadPreviewScalingFactorLabel;
        private System.Windows.Forms.NumericUpDown LoadPreviewScalingFactorUpDown;
        private System.Windows.Forms.Label LoadPreviewBaseValueLabel;
        private System.Windows.Forms.NumericUpDown LoadPreviewBaseValueUpDown;
    }
}
