namespace EEL
{
    partial class FEMShellInputForm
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
            this.ResultTab = new System.Windows.Forms.TabControl();
            this.DisplayPage = new System.Windows.Forms.TabPage();
            this.DeformationDisplayLabel = new System.Windows.Forms.Label();
            this.DeformationDisplayUpDown = new System.Windows.Forms.NumericUpDown();
            this.StressDisplayLabel = new System.Windows.Forms.Label();
            this.StressDisplayUpDown = new System.Windows.Forms.NumericUpDown();
            this.ReactionForceDisplayLabel = new System.Windows.Forms.Label();
            this.ReactionForceDisplayUpDown = new System.Windows.Forms.NumericUpDown();
            this.DeformationValueDisplayLabel = new System.Windows.Forms.Label();
            this.DeformationValueDisplayUpDown = new System.Windows.Forms.NumericUpDown();
            this.StressValueDisplayLabel = new System.Windows.Forms.Label();
            this.StressValueDisplayUpDown = new System.Windows.Forms.NumericUpDown();
            this.AutoScaleCheckBox = new System.Windows.Forms.CheckBox();
            this.FontSizeLabel = new System.Windows.Forms.Label();
            this.FontSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.DigitsLabel = new System.Windows.Forms.Label();
            this.DigitsUpDown = new System.Windows.Forms.NumericUpDown();
            this.StressVectorDisplayLabel = new System.Windows.Forms.Label();
            this.StressVectorDisplayUpDown = new System.Windows.Forms.NumericUpDown();
            this.MaxIterationLabel = new System.Windows.Forms.Label();
            this.MaxIterationUpDown = new System.Windows.Forms.NumericUpDown();
            this.ResultTab.SuspendLayout();
            this.DisplayPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DeformationDisplayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressDisplayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReactionForceDisplayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeformationValueDisplayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressValueDisplayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DigitsUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressVectorDisplayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxIterationUpDown)).BeginInit();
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
            // ResultTab (the table pages are added in front of DisplayPage when the form loads)
            // 
            this.ResultTab.Controls.Add(this.DisplayPage);
            this.ResultTab.Location = new System.Drawing.Point(15, 16);
            this.ResultTab.Multiline = true;
            this.ResultTab.Name = "ResultTab";
            this.ResultTab.SelectedIndex = 0;
            this.ResultTab.Size = new System.Drawing.Size(944, 576);
            this.ResultTab.TabIndex = 0;
            // 
            // DisplayPage
            // 
            this.DisplayPage.Controls.Add(this.DeformationDisplayLabel);
            this.DisplayPage.Controls.Add(this.DeformationDisplayUpDown);
            this.DisplayPage.Controls.Add(this.StressDisplayLabel);
            this.DisplayPage.Controls.Add(this.StressDisplayUpDown);
            this.DisplayPage.Controls.Add(this.ReactionForceDisplayLabel);
            this.DisplayPage.Controls.Add(this.ReactionForceDisplayUpDown);
            this.DisplayPage.Controls.Add(this.DeformationValueDisplayLabel);
            this.DisplayPage.Controls.Add(this.DeformationValueDisplayUpDown);
            this.DisplayPage.Controls.Add(this.StressValueDisplayLabel);
            this.DisplayPage.Controls.Add(this.StressValueDisplayUpDown);
            this.DisplayPage.Controls.Add(this.AutoScaleCheckBox);
            this.DisplayPage.Controls.Add(this.FontSizeLabel);
            this.DisplayPage.Controls.Add(this.FontSizeUpDown);
            this.DisplayPage.Controls.Add(this.DigitsLabel);
            this.DisplayPage.Controls.Add(this.DigitsUpDown);
            this.DisplayPage.Controls.Add(this.StressVectorDisplayLabel);
            this.DisplayPage.Controls.Add(this.StressVectorDisplayUpDown);
            this.DisplayPage.Controls.Add(this.MaxIterationLabel);
            this.DisplayPage.Controls.Add(this.MaxIterationUpDown);
            this.DisplayPage.Name = "DisplayPage";
            this.DisplayPage.Size = new System.Drawing.Size(936, 545);
            this.DisplayPage.Text = "設定";
            this.DisplayPage.UseVisualStyleBackColor = true;
            // 
            // DeformationDisplayLabel / DeformationDisplayUpDown
            // 
            this.DeformationDisplayLabel.AutoSize = true;
            this.DeformationDisplayLabel.Location = new System.Drawing.Point(18, 22);
            this.DeformationDisplayLabel.Name = "DeformationDisplayLabel";
            this.DeformationDisplayLabel.Text = "変形表示倍率\u3000：";
            this.DeformationDisplayUpDown.DecimalPlaces = 3;
            this.DeformationDisplayUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.DeformationDisplayUpDown.Location = new System.Drawing.Point(280, 20);
            this.DeformationDisplayUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.DeformationDisplayUpDown.Name = "DeformationDisplayUpDown";
            this.DeformationDisplayUpDown.Size = new System.Drawing.Size(120, 30);
            this.DeformationDisplayUpDown.TabIndex = 1;
            // 
            // StressDisplayLabel / StressDisplayUpDown
            // 
            this.StressDisplayLabel.AutoSize = true;
            this.StressDisplayLabel.Location = new System.Drawing.Point(18, 62);
            this.StressDisplayLabel.Name = "StressDisplayLabel";
            this.StressDisplayLabel.Text = "応力表示倍率\u3000：";
            this.StressDisplayUpDown.DecimalPlaces = 3;
            this.StressDisplayUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.StressDisplayUpDown.Location = new System.Drawing.Point(280, 60);
            this.StressDisplayUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.StressDisplayUpDown.Name = "StressDisplayUpDown";
            this.StressDisplayUpDown.Size = new System.Drawing.Size(120, 30);
            this.StressDisplayUpDown.TabIndex = 2;
            // 
            // ReactionForceDisplayLabel / ReactionForceDisplayUpDown
            // 
            this.ReactionForceDisplayLabel.AutoSize = true;
            this.ReactionForceDisplayLabel.Location = new System.Drawing.Point(18, 102);
            this.ReactionForceDisplayLabel.Name = "ReactionForceDisplayLabel";
            this.ReactionForceDisplayLabel.Text = "反力表示倍率\u3000：";
            this.ReactionForceDisplayUpDown.DecimalPlaces = 3;
            this.ReactionForceDisplayUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.ReactionForceDisplayUpDown.Location = new System.Drawing.Point(280, 100);
            this.ReactionForceDisplayUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.ReactionForceDisplayUpDown.Name = "ReactionForceDisplayUpDown";
            this.ReactionForceDisplayUpDown.Size = new System.Drawing.Size(120, 30);
            this.ReactionForceDisplayUpDown.TabIndex = 3;
            // 
            // DeformationValueDisplayLabel / DeformationValueDisplayUpDown
            // 
            this.DeformationValueDisplayLabel.AutoSize = true;
            this.DeformationValueDisplayLabel.Location = new System.Drawing.Point(18, 142);
            this.DeformationValueDisplayLabel.Name = "DeformationValueDisplayLabel";
            this.DeformationValueDisplayLabel.Text = "変形図の値表示倍率\u3000：";
            this.DeformationValueDisplayUpDown.DecimalPlaces = 3;
            this.DeformationValueDisplayUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.DeformationValueDisplayUpDown.Location = new System.Drawing.Point(280, 140);
            this.DeformationValueDisplayUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.DeformationValueDisplayUpDown.Name = "DeformationValueDisplayUpDown";
            this.DeformationValueDisplayUpDown.Size = new System.Drawing.Size(120, 30);
            this.DeformationValueDisplayUpDown.TabIndex = 4;
            // 
            // StressValueDisplayLabel / StressValueDisplayUpDown
            // 
            this.StressValueDisplayLabel.AutoSize = true;
            this.StressValueDisplayLabel.Location = new System.Drawing.Point(18, 182);
            this.StressValueDisplayLabel.Name = "StressValueDisplayLabel";
            this.StressValueDisplayLabel.Text = "応力図の値表示倍率\u3000：";
            this.StressValueDisplayUpDown.DecimalPlaces = 3;
            this.StressValueDisplayUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.StressValueDisplayUpDown.Location = new System.Drawing.Point(280, 180);
            this.StressValueDisplayUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.StressValueDisplayUpDown.Name = "StressValueDisplayUpDown";
            this.StressValueDisplayUpDown.Size = new System.Drawing.Size(120, 30);
            this.StressValueDisplayUpDown.TabIndex = 5;
            // 
            // AutoScaleCheckBox
            // 
            this.AutoScaleCheckBox.AutoSize = true;
            this.AutoScaleCheckBox.Location = new System.Drawing.Point(22, 222);
            this.AutoScaleCheckBox.Name = "AutoScaleCheckBox";
            this.AutoScaleCheckBox.TabIndex = 6;
            this.AutoScaleCheckBox.Text = "自動スケール";
            this.AutoScaleCheckBox.UseVisualStyleBackColor = true;
            // 
            // FontSizeLabel / FontSizeUpDown
            // 
            this.FontSizeLabel.AutoSize = true;
            this.FontSizeLabel.Location = new System.Drawing.Point(18, 262);
            this.FontSizeLabel.Name = "FontSizeLabel";
            this.FontSizeLabel.Text = "文字サイズ\u3000：";
            this.FontSizeUpDown.DecimalPlaces = 1;
            this.FontSizeUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.FontSizeUpDown.Location = new System.Drawing.Point(280, 260);
            this.FontSizeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.FontSizeUpDown.Name = "FontSizeUpDown";
            this.FontSizeUpDown.Size = new System.Drawing.Size(120, 30);
            this.FontSizeUpDown.TabIndex = 7;
            this.FontSizeUpDown.Value = new decimal(new int[] { 9, 0, 0, 0 });
            // 
            // DigitsLabel / DigitsUpDown
            // 
            this.DigitsLabel.AutoSize = true;
            this.DigitsLabel.Location = new System.Drawing.Point(18, 302);
            this.DigitsLabel.Name = "DigitsLabel";
            this.DigitsLabel.Text = "表示小数桁\u3000：";
            this.DigitsUpDown.Location = new System.Drawing.Point(280, 300);
            this.DigitsUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.DigitsUpDown.Name = "DigitsUpDown";
            this.DigitsUpDown.Size = new System.Drawing.Size(120, 30);
            this.DigitsUpDown.TabIndex = 8;
            this.DigitsUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // StressVectorDisplayLabel / StressVectorDisplayUpDown
            // 
            this.StressVectorDisplayLabel.AutoSize = true;
            this.StressVectorDisplayLabel.Location = new System.Drawing.Point(18, 342);
            this.StressVectorDisplayLabel.Name = "StressVectorDisplayLabel";
            this.StressVectorDisplayLabel.Text = "応力ベクトル表示倍率\u3000：";
            this.StressVectorDisplayUpDown.DecimalPlaces = 3;
            this.StressVectorDisplayUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.StressVectorDisplayUpDown.Location = new System.Drawing.Point(280, 340);
            this.StressVectorDisplayUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.StressVectorDisplayUpDown.Name = "StressVectorDisplayUpDown";
            this.StressVectorDisplayUpDown.Size = new System.Drawing.Size(120, 30);
            this.StressVectorDisplayUpDown.TabIndex = 9;
            // 
            // MaxIterationLabel / MaxIterationUpDown
            // 
            this.MaxIterationLabel.AutoSize = true;
            this.MaxIterationLabel.Location = new System.Drawing.Point(18, 382);
            this.MaxIterationLabel.Name = "MaxIterationLabel";
            this.MaxIterationLabel.Text = "反復回数\u3000：";
            this.MaxIterationUpDown.Location = new System.Drawing.Point(280, 380);
            this.MaxIterationUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.MaxIterationUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.MaxIterationUpDown.Name = "MaxIterationUpDown";
            this.MaxIterationUpDown.Size = new System.Drawing.Size(120, 30);
            this.MaxIterationUpDown.TabIndex = 10;
            this.MaxIterationUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // FEMShellInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(974, 651);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.ResultTab);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FEMShellInputForm";
            this.Text = "解析結果 (Shell)";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FEMShellInputForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DeformationDisplayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressDisplayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReactionForceDisplayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeformationValueDisplayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressValueDisplayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DigitsUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StressVectorDisplayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxIterationUpDown)).EndInit();
            this.DisplayPage.ResumeLayout(false);
            this.DisplayPage.PerformLayout();
            this.ResultTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TabControl ResultTab;
        private System.Windows.Forms.TabPage DisplayPage;
        private System.Windows.Forms.Label DeformationDisplayLabel;
        private System.Windows.Forms.NumericUpDown DeformationDisplayUpDown;
        private System.Windows.Forms.Label StressDisplayLabel;
        private System.Windows.Forms.NumericUpDown StressDisplayUpDown;
        private System.Windows.Forms.Label ReactionForceDisplayLabel;
        private System.Windows.Forms.NumericUpDown ReactionForceDisplayUpDown;
        private System.Windows.Forms.Label DeformationValueDisplayLabel;
        private System.Windows.Forms.NumericUpDown DeformationValueDisplayUpDown;
        private System.Windows.Forms.Label StressValueDisplayLabel;
        private System.Windows.Forms.NumericUpDown StressValueDisplayUpDown;
        private System.Windows.Forms.CheckBox AutoScaleCheckBox;
        private System.Windows.Forms.Label FontSizeLabel;
        private System.Windows.Forms.NumericUpDown FontSizeUpDown;
        private System.Windows.Forms.Label DigitsLabel;
        private System.Windows.Forms.NumericUpDown DigitsUpDown;
        private System.Windows.Forms.Label StressVectorDisplayLabel;
        private System.Windows.Forms.NumericUpDown StressVectorDisplayUpDown;
        private System.Windows.Forms.Label MaxIterationLabel;
        private System.Windows.Forms.NumericUpDown MaxIterationUpDown;
    }
}
