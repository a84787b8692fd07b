using EEL.Export;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters.Hints;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static EEL.Constants;

namespace EEL
{
    partial class EELExportForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード
        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。 
        /// このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GHtoMIDASInputTab = new System.Windows.Forms.TabControl();
            this.outputPage = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.ExportWallstatCheckBox = new System.Windows.Forms.CheckBox();
            this.ExportCEDXMCheckBox = new System.Windows.Forms.CheckBox();
            this.ExportSTB14checkBox = new System.Windows.Forms.CheckBox();
            this.ExportSTB20checkBox = new System.Windows.Forms.CheckBox();
            this.ExportSNAPcheckBox = new System.Windows.Forms.CheckBox();
            this.ExportMGTcheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.LoadCombGridView = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nodeCheckBox = new System.Windows.Forms.CheckBox();
            this.elementCheckBox = new System.Windows.Forms.CheckBox();
            this.materialCheckBox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.sectionCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.OutComboBox2 = new System.Windows.Forms.ComboBox();
            this.OutComboBox1 = new System.Windows.Forms.ComboBox();
            this.boundaryCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.loadCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.InComboBox2 = new System.Windows.Forms.ComboBox();
            this.InComboBox1 = new System.Windows.Forms.ComboBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GHtoMIDASInputTab.SuspendLayout();
            this.outputPage.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoadCombGridView)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.SuspendLayout();
            // 
            // GHtoMIDASInputTab
            // 
            this.GHtoMIDASInputTab.Controls.Add(this.outputPage);
            this.GHtoMIDASInputTab.HotTrack = true;
            this.GHtoMIDASInputTab.ItemSize = new System.Drawing.Size(78, 23);
            this.GHtoMIDASInputTab.Location = new System.Drawing.Point(12, 13);
            this.GHtoMIDASInputTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GHtoMIDASInputTab.Name = "GHtoMIDASInputTab";
            this.GHtoMIDASInputTab.SelectedIndex = 0;
            this.GHtoMIDASInputTab.Size = new System.Drawing.Size(755, 461);
            this.GHtoMIDASInputTab.TabIndex = 0;
            // 
            // outputPage
            // 
            this.outputPage.BackColor = System.Drawing.Color.Transparent;
            this.outputPage.Controls.Add(this.groupBox5);
            this.outputPage.Controls.Add(this.groupBox4);
            this.outputPage.Location = new System.Drawing.Point(4, 27);
            this.outputPage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.outputPage.Name = "outputPage";
            this.outputPage.Size = new System.Drawing.Size(747, 430);
            this.outputPage.TabIndex = 6;
            this.outputPage.Text = "出力設定";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.ExportWallstatCheckBox);
            this.groupBox5.Controls.Add(this.ExportCEDXMCheckBox);
            this.groupBox5.Controls.Add(this.ExportSTB14checkBox);
            this.groupBox5.Controls.Add(this.ExportSTB20checkBox);
            this.groupBox5.Controls.Add(this.ExportSNAPcheckBox);
            this.groupBox5.Controls.Add(this.ExportMGTcheckBox);
            this.groupBox5.Location = new System.Drawing.Point(636, 11);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(101, 337);
            this.groupBox5.TabIndex = 42;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Export設定";
            // 
            // ExportWallstatCheckBox
            // 
            this.ExportWallstatCheckBox.AutoSize = true;
            this.ExportWallstatCheckBox.Checked = true;
            this.ExportWallstatCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ExportWallstatCheckBox.Location = new System.Drawing.Point(15, 173);
            this.ExportWallstatCheckBox.Name = "ExportWallstatCheckBox";
            this.ExportWallstatCheckBox.Size = new System.Drawing.Size(73, 22);
            this.ExportWallstatCheckBox.TabIndex = 44;
            this.ExportWallstatCheckBox.Text = "wallstat";
            this.ExportWallstatCheckBox.UseVisualStyleBackColor = true;
            this.ExportWallstatCheckBox.CheckedChanged += new System.EventHandler(this.ExportWallstatCheckBox_CheckedChanged);
            // 
            // ExportCEDXMCheckBox
            // 
            this.ExportCEDXMCheckBox.AutoSize = true;
            this.ExportCEDXMCheckBox.Checked = true;
            this.ExportCEDXMCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ExportCEDXMCheckBox.Location = new System.Drawing.Point(15, 145);
            this.ExportCEDXMCheckBox.Name = "ExportCEDXMCheckBox";
            this.ExportCEDXMCheckBox.Size = new System.Drawing.Size(69, 22);
            this.ExportCEDXMCheckBox.TabIndex = 43;
            this.ExportCEDXMCheckBox.Text = "CEDXM";
            this.ExportCEDXMCheckBox.UseVisualStyleBackColor = true;
            this.ExportCEDXMCheckBox.CheckedChanged += new System.EventHandler(this.ExportCEDXMCheckBox_CheckedChanged);
            // 
            // ExportSTB14checkBox
            // 
            this.ExportSTB14checkBox.AutoSize = true;
            this.ExportSTB14checkBox.Checked = true;
            this.ExportSTB14checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ExportSTB14checkBox.Location = new System.Drawing.Point(15, 117);
            this.ExportSTB14checkBox.Name = "ExportSTB14checkBox";
            this.ExportSTB14checkBox.Size = new System.Drawing.Size(67, 22);
            this.ExportSTB14checkBox.TabIndex = 42;
            this.ExportSTB14checkBox.Text = "stb 1.4";
            this.ExportSTB14checkBox.UseVisualStyleBackColor = true;
            this.ExportSTB14checkBox.CheckedChanged += new System.EventHandler(this.ExportSTB14checkBox_CheckedChanged);
            // 
            // ExportSTB20checkBox
            // 
            this.ExportSTB20checkBox.AutoSize = true;
            this.ExportSTB20checkBox.Checked = true;
            this.ExportSTB20checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ExportSTB20checkBox.Location = new System.Drawing.Point(15, 89);
            this.ExportSTB20checkBox.Name = "ExportSTB20checkBox";
            this.ExportSTB20checkBox.Size = new System.Drawing.Size(67, 22);
            this.ExportSTB20checkBox.TabIndex = 41;
            this.ExportSTB20checkBox.Text = "stb 2.0";
            this.ExportSTB20checkBox.UseVisualStyleBackColor = true;
            this.ExportSTB20checkBox.CheckedChanged += new System.EventHandler(this.ExportSTB20checkBox_CheckedChanged);
            // 
            // ExportSNAPcheckBox
            // 
            this.ExportSNAPcheckBox.AutoSize = true;
            this.ExportSNAPcheckBox.Checked = true;
            this.ExportSNAPcheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ExportSNAPcheckBox.Location = new System.Drawing.Point(15, 61);
            this.ExportSNAPcheckBox.Name = "ExportSNAPcheckBox";
            this.ExportSNAPcheckBox.Size = new System.Drawing.Size(43, 22);
            this.ExportSNAPcheckBox.TabIndex = 40;
            this.ExportSNAPcheckBox.Text = "s7i";
            this.ExportSNAPcheckBox.UseVisualStyleBackColor = true;
            this.ExportSNAPcheckBox.CheckedChanged += new System.EventHandler(this.ExportSNAPcheckBox_CheckedChanged);
            // 
            // ExportMGTcheckBox
            // 
            this.ExportMGTcheckBox.AutoSize = true;
            this.ExportMGTcheckBox.Checked = true;
            this.ExportMGTcheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ExportMGTcheckBox.Location = new System.Drawing.Point(15, 33);
            this.ExportMGTcheckBox.Name = "ExportMGTcheckBox";
            this.ExportMGTcheckBox.Size = new System.Drawing.Size(51, 22);
            this.ExportMGTcheckBox.TabIndex = 39;
            this.ExportMGTcheckBox.Text = "mgt";
            this.ExportMGTcheckBox.UseVisualStyleBackColor = true;
            this.ExportMGTcheckBox.CheckedChanged += new System.EventHandler(this.ExportMGTcheckBox_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.LoadCombGridView);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.nodeCheckBox);
            this.groupBox4.Controls.Add(this.elementCheckBox);
            this.groupBox4.Controls.Add(this.materialCheckBox);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.sectionCheckBox);
            this.groupBox4.Controls.Add(this.groupBox2);
            this.groupBox4.Controls.Add(this.boundaryCheckBox);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.loadCheckBox);
            this.groupBox4.Controls.Add(this.groupBox1);
            this.groupBox4.Location = new System.Drawing.Point(22, 11);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(599, 337);
            this.groupBox4.TabIndex = 41;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "mgt出力設定";
            // 
            // LoadCombGridView
            // 
            this.LoadCombGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.LoadCombGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.LoadCombGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.LoadCombGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LoadCombGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.Column1});
            this.LoadCombGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.LoadCombGridView.Location = new System.Drawing.Point(262, 61);
            this.LoadCombGridView.Name = "LoadCombGridView";
            this.LoadCombGridView.RowHeadersVisible = false;
            this.LoadCombGridView.RowTemplate.Height = 21;
            this.LoadCombGridView.Size = new System.Drawing.Size(331, 260);
            this.LoadCombGridView.TabIndex = 41;
            this.LoadCombGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LoadCombGridView_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(259, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(189, 18);
            this.label2.TabIndex = 40;
            this.label2.Text = "形式はSolverコンポーネント参照";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(259, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 18);
            this.label1.TabIndex = 39;
            this.label1.Text = "荷重組合せ";
            // 
            // nodeCheckBox
            // 
            this.nodeCheckBox.AutoSize = true;
            this.nodeCheckBox.Enabled = false;
            this.nodeCheckBox.Location = new System.Drawing.Point(15, 33);
            this.nodeCheckBox.Name = "nodeCheckBox";
            this.nodeCheckBox.Size = new System.Drawing.Size(57, 22);
            this.nodeCheckBox.TabIndex = 25;
            this.nodeCheckBox.Text = "Node";
            this.nodeCheckBox.UseVisualStyleBackColor = true;
            this.nodeCheckBox.CheckedChanged += new System.EventHandler(this.nodeCheckBox_CheckedChanged);
            // 
            // elementCheckBox
            // 
            this.elementCheckBox.AutoSize = true;
            this.elementCheckBox.Enabled = false;
            this.elementCheckBox.Location = new System.Drawing.Point(15, 61);
            this.elementCheckBox.Name = "elementCheckBox";
            this.elementCheckBox.Size = new System.Drawing.Size(75, 22);
            this.elementCheckBox.TabIndex = 26;
            this.elementCheckBox.Text = "Element";
            this.elementCheckBox.UseVisualStyleBackColor = true;
            this.elementCheckBox.CheckedChanged += new System.EventHandler(this.elementCheckBox_CheckedChanged);
            // 
            // materialCheckBox
            // 
            this.materialCheckBox.AutoSize = true;
            this.materialCheckBox.Location = new System.Drawing.Point(15, 89);
            this.materialCheckBox.Name = "materialCheckBox";
            this.materialCheckBox.Size = new System.Drawing.Size(74, 22);
            this.materialCheckBox.TabIndex = 27;
            this.materialCheckBox.Text = "Material";
            this.materialCheckBox.UseVisualStyleBackColor = true;
            this.materialCheckBox.CheckedChanged += new System.EventHandler(this.materialCheckBox_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(194, 276);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 18);
            this.label4.TabIndex = 37;
            this.label4.Text = "出力単位";
            // 
            // sectionCheckBox
            // 
            this.sectionCheckBox.AutoSize = true;
            this.sectionCheckBox.Location = new System.Drawing.Point(15, 117);
            this.sectionCheckBox.Name = "sectionCheckBox";
            this.sectionCheckBox.Size = new System.Drawing.Size(70, 22);
            this.sectionCheckBox.TabIndex = 28;
            this.sectionCheckBox.Text = "Section";
            this.sectionCheckBox.UseVisualStyleBackColor = true;
            this.sectionCheckBox.CheckedChanged += new System.EventHandler(this.sectionCheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.OutComboBox2);
            this.groupBox2.Controls.Add(this.OutComboBox1);
            this.groupBox2.Location = new System.Drawing.Point(13, 257);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(175, 48);
            this.groupBox2.TabIndex = 36;
            this.groupBox2.TabStop = false;
            // 
            // OutComboBox2
            // 
            this.OutComboBox2.AutoCompleteCustomSource.AddRange(new string[] {
            "kN",
            "N"});
            this.OutComboBox2.FormattingEnabled = true;
            this.OutComboBox2.Items.AddRange(new object[] {
            "m",
            "cm",
            "mm"});
            this.OutComboBox2.Location = new System.Drawing.Point(90, 16);
            this.OutComboBox2.Name = "OutComboBox2";
            this.OutComboBox2.Size = new System.Drawing.Size(77, 26);
            this.OutComboBox2.TabIndex = 41;
            this.OutComboBox2.Text = "m";
            this.OutComboBox2.TextChanged += new System.EventHandler(this.OutComboBox2_TextChanged);
            // 
            // OutComboBox1
            // 
            this.OutComboBox1.FormattingEnabled = true;
            this.OutComboBox1.Items.AddRange(new object[] {
            "kN",
            "N"});
            this.OutComboBox1.Location = new System.Drawing.Point(6, 16);
            this.OutComboBox1.Name = "OutComboBox1";
            this.OutComboBox1.Size = new System.Drawing.Size(78, 26);
            this.OutComboBox1.TabIndex = 40;
            this.OutComboBox1.Text = "kN";
            this.OutComboBox1.TextChanged += new System.EventHandler(this.OutComboBox1_TextChanged);
            // 
            // boundaryCheckBox
            // 
            this.boundaryCheckBox.AutoSize = true;
            this.boundaryCheckBox.Location = new System.Drawing.Point(15, 145);
            this.boundaryCheckBox.Name = "boundaryCheckBox";
            this.boundaryCheckBox.Size = new System.Drawing.Size(82, 22);
            this.boundaryCheckBox.TabIndex = 29;
            this.boundaryCheckBox.Text = "Boundary";
            this.boundaryCheckBox.UseVisualStyleBackColor = true;
            this.boundaryCheckBox.CheckedChanged += new System.EventHandler(this.boundaryCheckBox_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(194, 222);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 18);
            this.label3.TabIndex = 35;
            this.label3.Text = "入力単位";
            // 
            // loadCheckBox
            // 
            this.loadCheckBox.AutoSize = true;
            this.loadCheckBox.Location = new System.Drawing.Point(15, 173);
            this.loadCheckBox.Name = "loadCheckBox";
            this.loadCheckBox.Size = new System.Drawing.Size(55, 22);
            this.loadCheckBox.TabIndex = 30;
            this.loadCheckBox.Text = "Load";
            this.loadCheckBox.UseVisualStyleBackColor = true;
            this.loadCheckBox.CheckedChanged += new System.EventHandler(this.loadCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.InComboBox2);
            this.groupBox1.Controls.Add(this.InComboBox1);
            this.groupBox1.Location = new System.Drawing.Point(13, 203);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(175, 48);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            // 
            // InComboBox2
            // 
            this.InComboBox2.AutoCompleteCustomSource.AddRange(new string[] {
            "kN",
            "N"});
            this.InComboBox2.FormattingEnabled = true;
            this.InComboBox2.Items.AddRange(new object[] {
            "m",
            "cm",
            "mm"});
            this.InComboBox2.Location = new System.Drawing.Point(90, 16);
            this.InComboBox2.Name = "InComboBox2";
            this.InComboBox2.Size = new System.Drawing.Size(77, 26);
            this.InComboBox2.TabIndex = 39;
            this.InComboBox2.Text = "m";
            this.InComboBox2.TextChanged += new System.EventHandler(this.InComboBox2_TextChanged);
            // 
            // InComboBox1
            // 
            this.InComboBox1.FormattingEnabled = true;
            this.InComboBox1.Items.AddRange(new object[] {
            "kN",
            "N"});
            this.InComboBox1.Location = new System.Drawing.Point(7, 16);
            this.InComboBox1.Name = "InComboBox1";
            this.InComboBox1.Size = new System.Drawing.Size(77, 26);
            this.InComboBox1.TabIndex = 38;
            this.InComboBox1.Text = "kN";
            this.InComboBox1.SelectedIndexChanged += new System.EventHandler(this.InComboBox1_SelectedIndexChanged);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(391, 481);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(120, 28);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "適用(&A)";
            this.applyButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(643, 481);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(120, 28);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(517, 481);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(120, 28);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK(&O)";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(779, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.NameColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.NameColumn.Frozen = true;
            this.NameColumn.HeaderText = "名称";
            this.NameColumn.MinimumWidth = 100;
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column1
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column1.HeaderText = "内容";
            this.Column1.MinimumWidth = 200;
            this.Column1.Name = "Column1";
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 200;
            // 
            // EELExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(779, 521);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.GHtoMIDASInputTab);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "EELExportForm";
            this.Text = "Model Data";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AnalysisConditionForm_Load);
            this.GHtoMIDASInputTab.ResumeLayout(false);
            this.outputPage.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoadCombGridView)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private TabControl GHtoMIDASInputTab;
        private TabPage outputPage;
        private Button applyButton;
        private Button cancelButton;
        private Button okButton;
        private CheckBox boundaryCheckBox;
        private CheckBox sectionCheckBox;
        private CheckBox materialCheckBox;
        private CheckBox elementCheckBox;
        private CheckBox nodeCheckBox;
        private CheckBox loadCheckBox;
        private Label label4;
        private GroupBox groupBox2;
        private Label label3;
        private GroupBox groupBox1;
        private ComboBox OutComboBox2;
        private ComboBox OutComboBox1;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private ComboBox InComboBox2;
        private ComboBox InComboBox1;
        private MenuStrip menuStrip1;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private CheckBox ExportSTB14checkBox;
        private CheckBox ExportSTB20checkBox;
        private CheckBox ExportSNAPcheckBox;
        private CheckBox ExportMGTcheckBox;
        private CheckBox ExportCEDXMCheckBox;
        private CheckBox ExportWallstatCheckBox;
        private Label label1;
        private Label label2;
        private DataGridView LoadCombGridView;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn Column1;
    }
}
