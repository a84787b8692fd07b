namespace EEL
{
    partial class EigenSolverComponentResultForm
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.DisplayPage = new System.Windows.Forms.TabPage();
            this.FreedomRZ = new System.Windows.Forms.CheckBox();
            this.FreedomRY = new System.Windows.Forms.CheckBox();
            this.FreedomRX = new System.Windows.Forms.CheckBox();
            this.FreedomDZ = new System.Windows.Forms.CheckBox();
            this.FreedomDY = new System.Windows.Forms.CheckBox();
            this.FreedomDX = new System.Windows.Forms.CheckBox();
            this.AnalysisDirectionSettings = new System.Windows.Forms.Label();
            this.EigenModesDigitsUpDown = new System.Windows.Forms.NumericUpDown();
            this.EigenModesDigitsLabel = new System.Windows.Forms.Label();
            this.EigenModesFontSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.EigenModesFontSizeLabel = new System.Windows.Forms.Label();
            this.EigenModesDisplaySettings = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.EigenModesDisplayBaseValueUpDown = new System.Windows.Forms.NumericUpDown();
            this.EigenModesDisplayFactorUpDown = new System.Windows.Forms.NumericUpDown();
            this.EigenModesDisplayBaseValueLabel = new System.Windows.Forms.Label();
            this.EigenModesDisplayFactorLabel = new System.Windows.Forms.Label();
            this.EigenVectorsPage = new System.Windows.Forms.TabPage();
            this.eigenVectorsGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EigenValuesPage = new System.Windows.Forms.TabPage();
            this.eigenValuesGridView = new System.Windows.Forms.DataGridView();
            this.EELInputTab = new System.Windows.Forms.TabControl();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DisplayPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesDigitsUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesFontSizeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesDisplayBaseValueUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesDisplayFactorUpDown)).BeginInit();
            this.EigenVectorsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eigenVectorsGridView)).BeginInit();
            this.EigenValuesPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eigenValuesGridView)).BeginInit();
            this.EELInputTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(489, 601);
            this.applyButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(150, 35);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "適用(&A)";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(804, 601);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(150, 35);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(646, 601);
            this.okButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(150, 35);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK(&O)";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // DisplayPage
            // 
            this.DisplayPage.Controls.Add(this.FreedomRZ);
            this.DisplayPage.Controls.Add(this.FreedomRY);
            this.DisplayPage.Controls.Add(this.FreedomRX);
            this.DisplayPage.Controls.Add(this.FreedomDZ);
            this.DisplayPage.Controls.Add(this.FreedomDY);
            this.DisplayPage.Controls.Add(this.FreedomDX);
            this.DisplayPage.Controls.Add(this.AnalysisDirectionSettings);
            this.DisplayPage.Controls.Add(this.EigenModesDigitsUpDown);
            this.DisplayPage.Controls.Add(this.EigenModesDigitsLabel);
            this.DisplayPage.Controls.Add(this.EigenModesFontSizeUpDown);
            this.DisplayPage.Controls.Add(this.EigenModesFontSizeLabel);
            this.DisplayPage.Controls.Add(this.EigenModesDisplaySettings);
            this.DisplayPage.Controls.Add(this.label4);
            this.DisplayPage.Controls.Add(this.EigenModesDisplayBaseValueUpDown);
            this.DisplayPage.Controls.Add(this.EigenModesDisplayFactorUpDown);
            this.DisplayPage.Controls.Add(this.EigenModesDisplayBaseValueLabel);
            this.DisplayPage.Controls.Add(this.EigenModesDisplayFactorLabel);
            this.DisplayPage.Location = new System.Drawing.Point(4, 27);
            this.DisplayPage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.DisplayPage.Name = "DisplayPage";
            this.DisplayPage.Size = new System.Drawing.Size(936, 545);
            this.DisplayPage.TabIndex = 14;
            this.DisplayPage.Text = "設定";
            this.DisplayPage.UseVisualStyleBackColor = true;
            // 
            // FreedomRZ
            // 
            this.FreedomRZ.AutoSize = true;
            this.FreedomRZ.Checked = true;
            this.FreedomRZ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FreedomRZ.Location = new System.Drawing.Point(670, 111);
            this.FreedomRZ.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FreedomRZ.Name = "FreedomRZ";
            this.FreedomRZ.Size = new System.Drawing.Size(52, 27);
            this.FreedomRZ.TabIndex = 62;
            this.FreedomRZ.Text = "RZ";
            this.FreedomRZ.UseVisualStyleBackColor = true;
            // 
            // FreedomRY
            // 
            this.FreedomRY.AutoSize = true;
            this.FreedomRY.Checked = true;
            this.FreedomRY.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FreedomRY.Location = new System.Drawing.Point(584, 111);
            this.FreedomRY.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FreedomRY.Name = "FreedomRY";
            this.FreedomRY.Size = new System.Drawing.Size(51, 27);
            this.FreedomRY.TabIndex = 61;
            this.FreedomRY.Text = "RY";
            this.FreedomRY.UseVisualStyleBackColor = true;
            // 
            // FreedomRX
            // 
            this.FreedomRX.AutoSize = true;
            this.FreedomRX.Checked = true;
            this.FreedomRX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FreedomRX.Location = new System.Drawing.Point(498, 111);
            this.FreedomRX.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FreedomRX.Name = "FreedomRX";
            this.FreedomRX.Size = new System.Drawing.Size(52, 27);
            this.FreedomRX.TabIndex = 60;
            this.FreedomRX.Text = "RX";
            this.FreedomRX.UseVisualStyleBackColor = true;
            // 
            // FreedomDZ
            // 
            this.FreedomDZ.AutoSize = true;
            this.FreedomDZ.Checked = true;
            this.FreedomDZ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FreedomDZ.Location = new System.Drawing.Point(670, 72);
            this.FreedomDZ.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FreedomDZ.Name = "FreedomDZ";
            this.FreedomDZ.Size = new System.Drawing.Size(53, 27);
            this.FreedomDZ.TabIndex = 59;
            this.FreedomDZ.Text = "DZ";
            this.FreedomDZ.UseVisualStyleBackColor = true;
            // 
            // FreedomDY
            // 
            this.FreedomDY.AutoSize = true;
            this.FreedomDY.Checked = true;
            this.FreedomDY.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FreedomDY.Location = new System.Drawing.Point(584, 72);
            this.FreedomDY.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FreedomDY.Name = "FreedomDY";
            this.FreedomDY.Size = new System.Drawing.Size(52, 27);
            this.FreedomDY.TabIndex = 58;
            this.FreedomDY.Text = "DY";
            this.FreedomDY.UseVisualStyleBackColor = true;
            // 
            // FreedomDX
            // 
            this.FreedomDX.AutoSize = true;
            this.FreedomDX.Checked = true;
            this.FreedomDX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FreedomDX.Location = new System.Drawing.Point(498, 72);
            this.FreedomDX.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FreedomDX.Name = "FreedomDX";
            this.FreedomDX.Size = new System.Drawing.Size(53, 27);
            this.FreedomDX.TabIndex = 57;
            this.FreedomDX.Text = "DX";
            this.FreedomDX.UseVisualStyleBackColor = true;
            // 
            // AnalysisDirectionSettings
            // 
            this.AnalysisDirectionSettings.AutoSize = true;
            this.AnalysisDirectionSettings.Location = new System.Drawing.Point(492, 31);
            this.AnalysisDirectionSettings.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.AnalysisDirectionSettings.Name = "AnalysisDirectionSettings";
            this.AnalysisDirectionSettings.Size = new System.Drawing.Size(115, 23);
            this.AnalysisDirectionSettings.TabIndex = 50;
            this.AnalysisDirectionSettings.Text = "解析自由度設定";
            // 
            // EigenModesDigitsUpDown
            // 
            this.EigenModesDigitsUpDown.Location = new System.Drawing.Point(176, 188);
            this.EigenModesDigitsUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.EigenModesDigitsUpDown.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.EigenModesDigitsUpDown.Name = "EigenModesDigitsUpDown";
            this.EigenModesDigitsUpDown.Size = new System.Drawing.Size(98, 30);
            this.EigenModesDigitsUpDown.TabIndex = 39;
            this.EigenModesDigitsUpDown.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // EigenModesDigitsLabel
            // 
            this.EigenModesDigitsLabel.AutoSize = true;
            this.EigenModesDigitsLabel.Location = new System.Drawing.Point(18, 190);
            this.EigenModesDigitsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.EigenModesDigitsLabel.Name = "EigenModesDigitsLabel";
            this.EigenModesDigitsLabel.Size = new System.Drawing.Size(115, 23);
            this.EigenModesDigitsLabel.TabIndex = 38;
            this.EigenModesDigitsLabel.Text = "表示小数桁\u3000：";
            this.EigenModesDigitsLabel.Click += new System.EventHandler(this.EigenModesDigitsLabel_Click);
            // 
            // EigenModesFontSizeUpDown
            // 
            this.EigenModesFontSizeUpDown.DecimalPlaces = 1;
            this.EigenModesFontSizeUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.EigenModesFontSizeUpDown.Location = new System.Drawing.Point(176, 148);
            this.EigenModesFontSizeUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.EigenModesFontSizeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.EigenModesFontSizeUpDown.Name = "EigenModesFontSizeUpDown";
            this.EigenModesFontSizeUpDown.Size = new System.Drawing.Size(98, 30);
            this.EigenModesFontSizeUpDown.TabIndex = 37;
            this.EigenModesFontSizeUpDown.Value = new decimal(new int[] { 9, 0, 0, 0 });
            // 
            // EigenModesFontSizeLabel
            // 
            this.EigenModesFontSizeLabel.AutoSize = true;
            this.EigenModesFontSizeLabel.Location = new System.Drawing.Point(18, 150);
            this.EigenModesFontSizeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.EigenModesFontSizeLabel.Name = "EigenModesFontSizeLabel";
            this.EigenModesFontSizeLabel.Size = new System.Drawing.Size(115, 23);
            this.EigenModesFontSizeLabel.TabIndex = 36;
            this.EigenModesFontSizeLabel.Text = "文字サイズ\u3000：";
            // 
            // EigenModesDisplaySettings
            // 
            this.EigenModesDisplaySettings.AutoSize = true;
            this.EigenModesDisplaySettings.Location = new System.Drawing.Point(18, 30);
            this.EigenModesDisplaySettings.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.EigenModesDisplaySettings.Name = "EigenModesDisplaySettings";
            this.EigenModesDisplaySettings.Size = new System.Drawing.Size(145, 23);
            this.EigenModesDisplaySettings.TabIndex = 35;
            this.EigenModesDisplaySettings.Text = "固有モード表示設定";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(280, 114);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 23);
            this.label4.TabIndex = 33;
            this.label4.Text = "[m]";
            // 
            // EigenModesDisplayBaseValueUpDown
            // 
            this.EigenModesDisplayBaseValueUpDown.DecimalPlaces = 1;
            this.EigenModesDisplayBaseValueUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.EigenModesDisplayBaseValueUpDown.Location = new System.Drawing.Point(176, 109);
            this.EigenModesDisplayBaseValueUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.EigenModesDisplayBaseValueUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.EigenModesDisplayBaseValueUpDown.Name = "EigenModesDisplayBaseValueUpDown";
            this.EigenModesDisplayBaseValueUpDown.Size = new System.Drawing.Size(98, 30);
            this.EigenModesDisplayBaseValueUpDown.TabIndex = 23;
            this.EigenModesDisplayBaseValueUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // EigenModesDisplayFactorUpDown
            // 
            this.EigenModesDisplayFactorUpDown.DecimalPlaces = 2;
            this.EigenModesDisplayFactorUpDown.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.EigenModesDisplayFactorUpDown.Location = new System.Drawing.Point(176, 70);
            this.EigenModesDisplayFactorUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.EigenModesDisplayFactorUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.EigenModesDisplayFactorUpDown.Name = "EigenModesDisplayFactorUpDown";
            this.EigenModesDisplayFactorUpDown.Size = new System.Drawing.Size(98, 30);
            this.EigenModesDisplayFactorUpDown.TabIndex = 22;
            this.EigenModesDisplayFactorUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // EigenModesDisplayBaseValueLabel
            // 
            this.EigenModesDisplayBaseValueLabel.AutoSize = true;
            this.EigenModesDisplayBaseValueLabel.Location = new System.Drawing.Point(18, 111);
            this.EigenModesDisplayBaseValueLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.EigenModesDisplayBaseValueLabel.Name = "EigenModesDisplayBaseValueLabel";
            this.EigenModesDisplayBaseValueLabel.Size = new System.Drawing.Size(115, 23);
            this.EigenModesDisplayBaseValueLabel.TabIndex = 21;
            this.EigenModesDisplayBaseValueLabel.Text = "表示基準値\u3000：";
            // 
            // EigenModesDisplayFactorLabel
            // 
            this.EigenModesDisplayFactorLabel.AutoSize = true;
            this.EigenModesDisplayFactorLabel.Location = new System.Drawing.Point(18, 72);
            this.EigenModesDisplayFactorLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.EigenModesDisplayFactorLabel.Name = "EigenModesDisplayFactorLabel";
            this.EigenModesDisplayFactorLabel.Size = new System.Drawing.Size(115, 23);
            this.EigenModesDisplayFactorLabel.TabIndex = 20;
            this.EigenModesDisplayFactorLabel.Text = "表示倍率\u3000\u3000：";
            // 
            // EigenVectorsPage
            // 
            this.EigenVectorsPage.Controls.Add(this.eigenVectorsGridView);
            this.EigenVectorsPage.Location = new System.Drawing.Point(4, 27);
            this.EigenVectorsPage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.EigenVectorsPage.Name = "EigenVectorsPage";
            this.EigenVectorsPage.Size = new System.Drawing.Size(936, 545);
            this.EigenVectorsPage.TabIndex = 13;
            this.EigenVectorsPage.Text = "固有ベクトル";
            this.EigenVectorsPage.UseVisualStyleBackColor = true;
            // 
            // eigenVectorsGridView
            // 
            this.eigenVectorsGridView.AllowUserToAddRows = false;
            this.eigenVectorsGridView.AllowUserToDeleteRows = false;
            this.eigenVectorsGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.eigenVectorsGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.eigenVectorsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eigenVectorsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn14,
            this.dataGridViewTextBoxColumn15,
            this.dataGridViewTextBoxColumn16});
            this.eigenVectorsGridView.Location = new System.Drawing.Point(4, 4);
            this.eigenVectorsGridView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.eigenVectorsGridView.Name = "eigenVectorsGridView";
            this.eigenVectorsGridView.RowHeadersVisible = false;
            this.eigenVectorsGridView.RowHeadersWidth = 62;
            this.eigenVectorsGridView.RowTemplate.Height = 21;
            this.eigenVectorsGridView.Size = new System.Drawing.Size(926, 530);
            this.eigenVectorsGridView.TabIndex = 2;
            // 
            // dataGridViewTextBoxColumn9
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn9.HeaderText = "モード次数";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            this.dataGridViewTextBoxColumn9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn9.Width = 125;
            // 
            // dataGridViewTextBoxColumn10
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn10.HeaderText = "節点番号";
            this.dataGridViewTextBoxColumn10.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            this.dataGridViewTextBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn10.Width = 80;
            // 
            // dataGridViewTextBoxColumn11
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn11.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn11.HeaderText = "DX";
            this.dataGridViewTextBoxColumn11.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            this.dataGridViewTextBoxColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn11.Width = 80;
            // 
            // dataGridViewTextBoxColumn12
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn12.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn12.HeaderText = "DY";
            this.dataGridViewTextBoxColumn12.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            this.dataGridViewTextBoxColumn12.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn12.Width = 80;
            // 
            // dataGridViewTextBoxColumn13
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn13.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn13.HeaderText = "DZ";
            this.dataGridViewTextBoxColumn13.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            this.dataGridViewTextBoxColumn13.ReadOnly = true;
            this.dataGridViewTextBoxColumn13.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn13.Width = 80;
            // 
            // dataGridViewTextBoxColumn14
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn14.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn14.HeaderText = "RX";
            this.dataGridViewTextBoxColumn14.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.ReadOnly = true;
            this.dataGridViewTextBoxColumn14.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn14.Width = 80;
            // 
            // dataGridViewTextBoxColumn15
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn15.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn15.HeaderText = "RY";
            this.dataGridViewTextBoxColumn15.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            this.dataGridViewTextBoxColumn15.ReadOnly = true;
            this.dataGridViewTextBoxColumn15.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn15.Width = 80;
            // 
            // dataGridViewTextBoxColumn16
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn16.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn16.HeaderText = "RZ";
            this.dataGridViewTextBoxColumn16.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn16.Name = "dataGridViewTextBoxColumn16";
            this.dataGridViewTextBoxColumn16.ReadOnly = true;
            this.dataGridViewTextBoxColumn16.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn16.Width = 80;
            // 
            // EigenValuesPage
            // 
            this.EigenValuesPage.Controls.Add(this.eigenValuesGridView);
            this.EigenValuesPage.Location = new System.Drawing.Point(4, 27);
            this.EigenValuesPage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.EigenValuesPage.Name = "EigenValuesPage";
            this.EigenValuesPage.Size = new System.Drawing.Size(936, 545);
            this.EigenValuesPage.TabIndex = 12;
            this.EigenValuesPage.Text = "固有値";
            this.EigenValuesPage.UseVisualStyleBackColor = true;
            // 
            // eigenValuesGridView
            // 
            this.eigenValuesGridView.AllowUserToAddRows = false;
            this.eigenValuesGridView.AllowUserToDeleteRows = false;
            this.eigenValuesGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.eigenValuesGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.eigenValuesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eigenValuesGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.eigenValuesGridView.Location = new System.Drawing.Point(4, 4);
            this.eigenValuesGridView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.eigenValuesGridView.Name = "eigenValuesGridView";
            this.eigenValuesGridView.RowHeadersVisible = false;
            this.eigenValuesGridView.RowHeadersWidth = 62;
            this.eigenValuesGridView.RowTemplate.Height = 21;
            this.eigenValuesGridView.Size = new System.Drawing.Size(926, 509);
            this.eigenValuesGridView.TabIndex = 1;
            this.eigenValuesGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.eigenValuesGridView_CellContentClick);
            // 
            // EELInputTab
            // 
            this.EELInputTab.Controls.Add(this.EigenValuesPage);
            this.EELInputTab.Controls.Add(this.EigenVectorsPage);
            this.EELInputTab.Controls.Add(this.DisplayPage);
            this.EELInputTab.HotTrack = true;
            this.EELInputTab.ItemSize = new System.Drawing.Size(78, 23);
            this.EELInputTab.Location = new System.Drawing.Point(15, 16);
            this.EELInputTab.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.EELInputTab.Multiline = true;
            this.EELInputTab.Name = "EELInputTab";
            this.EELInputTab.SelectedIndex = 0;
            this.EELInputTab.Size = new System.Drawing.Size(944, 576);
            this.EELInputTab.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle11;
            this.dataGridViewTextBoxColumn1.HeaderText = "モード次数";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 12;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 125;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle12.NullValue = null;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewTextBoxColumn2.HeaderText = "円振動数[rad/s]";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 130;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle13.NullValue = null;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewTextBoxColumn3.HeaderText = "振動数[Hz]";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn3.Width = 125;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle14;
            this.dataGridViewTextBoxColumn4.HeaderText = "周期[s]";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn4.Width = 125;
            // 
            // EigenSolverComponentResultForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(974, 651);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.EELInputTab);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "EigenSolverComponentResultForm";
            this.Text = "固有値解析結果";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AnalysisConditionForm_Load);
            this.DisplayPage.ResumeLayout(false);
            this.DisplayPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesDigitsUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesFontSizeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesDisplayBaseValueUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EigenModesDisplayFactorUpDown)).EndInit();
            this.EigenVectorsPage.ResumeLayout(false);
            this.eigenVectorsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            ((System.ComponentModel.ISupportInitialize)(this.eigenVectorsGridView)).EndInit();
            this.EigenValuesPage.ResumeLayout(false);
            this.eigenValuesGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            ((System.ComponentModel.ISupportInitialize)(this.eigenValuesGridView)).EndInit();
            this.EELInputTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        public System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TabPage DisplayPage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown EigenModesDisplayBaseValueUpDown;
        private System.Windows.Forms.NumericUpDown EigenModesDisplayFactorUpDown;
        private System.Windows.Forms.Label EigenModesDisplayBaseValueLabel;
        private System.Windows.Forms.Label EigenModesDisplayFactorLabel;
        private System.Windows.Forms.TabPage EigenVectorsPage;
        private System.Windows.Forms.DataGridView eigenVectorsGridView;
        private System.Windows.Forms.TabPage EigenValuesPage;
        private System.Windows.Forms.DataGridView eigenValuesGridView;
        private System.Windows.Forms.TabControl EELInputTab;
        private System.Windows.Forms.Label EigenModesDisplaySettings;
        private System.Windows.Forms.NumericUpDown EigenModesDigitsUpDown;
        private System.Windows.Forms.Label EigenModesDigitsLabel;
        private System.Windows.Forms.NumericUpDown EigenModesFontSizeUpDown;
        private System.Windows.Forms.Label EigenModesFontSizeLabel;
        private System.Windows.Forms.Label AnalysisDirectionSettings;
        private System.Windows.Forms.CheckBox FreedomDX;
        private System.Windows.Forms.CheckBox FreedomDY;
        private System.Windows.Forms.CheckBox FreedomRZ;
        private System.Windows.Forms.CheckBox FreedomRY;
        private System.Windows.Forms.CheckBox FreedomRX;
        private System.Windows.Forms.CheckBox FreedomDZ;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn16;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    }
}
