/*
 * Shows a small tool window with one progress bar, centered over its owner on load. Callers move
 * the bar with SetProgress and set the title with SetMessage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EEL
{
    public class ProgressBarForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar;

        public ProgressBarForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With an owner, the window centers on the owner's client area in screen coordinates. For
        /// example, top 100, bottom 500 and form height 80 give Top = (500 + 100 - 80) / 2 = 260.
        /// Setting Manual keeps that placement.
        /// </summary>
        private void ProgressForm_Load(object sender, EventArgs e)
        {
            if (Owner != null)
            {
                Rectangle OwnerBounds = Owner.RectangleToScreen(Owner.ClientRectangle);                               
                this.StartPosition = FormStartPosition.Manual;
                this.Top = (OwnerBounds.Bottom + OwnerBounds.Top - this.Height) / 2;
                this.Left = (OwnerBounds.Right + OwnerBounds.Left - this.Width) / 2;
            }
            progressBar.Value = 0;
        }
        public void SetProgress(int value)
        {
            // The range is never set, so it stays at the 0 to 100 default. ProgressBar.Value
            // throws ArgumentOutOfRangeException for a value outside it.
            progressBar.Value = value;
        }
        public void SetMessage(string message)
        {
            this.Text = message;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The client size leaves a 12-pixel margin around the bar: 12 + 320 + 12 = 344 wide and 12
        /// + 25 + 12 = 49 high.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(320, 25);
            this.progressBar.TabIndex = 0;
            // 
            // ProgressBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 49);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBarForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProgressBarForm";
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.ResumeLayout(false);

        }
    }
}
