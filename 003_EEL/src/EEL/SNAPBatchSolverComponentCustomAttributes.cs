/*
 * Custom canvas attributes for the SNAP batch solver component. They add a Result Display toggle,
 * a panel of nine result radio buttons, a Result Data button and a Bake button below the standard
 * component body. Layout extends Bounds and stores one rectangle per control. Render draws those
 * controls and records the hit areas of the radio buttons. RespondToMouseDown tests clicks against
 * the stored rectangles. The checked radio states and BakeFlag are public so the owner component
 * can read them when it recomputes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace EEL
{
    public class SNAPBatchSolverComponentCustomAttributes : GH_ComponentAttributes
    {
        private bool ResultConditionsExpanded;

        /// <summary>
        /// These three arrays are index-aligned: entry i of ResultRadioChecked, ResultRadioName and
        /// ResultRadioArea all describe the same radio button.
        /// </summary>
        public bool[] ResultRadioChecked = new bool[9];
        public string[] ResultRadioName = new string[] { "N", "Qy", "Qz", "My", "Mz", "Fill", "Disp", "Value", "Render" };
        /// <summary>
        /// These hit areas are filled in by DrawRadioButton during Render, not by Layout.
        /// </summary>
        private Rectangle[] ResultRadioArea = new Rectangle[9];

        /// <summary>
        /// The form is created on first use and created again after it has been disposed.
        /// </summary>
        public SNAPBatchSolverComponentInputForm inputForm;
        public bool BakeFlag;

        private Rectangle ResultButtonBounds { get; set; }
        private Rectangle ResultRadioBounds { get; set; }
        private Rectangle BakeButtonBounds { get; set; }
        private Rectangle ResultFormButtonBounds { get; set; }

        private SnapCondition condition;
        /// <summary>
        /// The condition is created once in the constructor and exposed read-only.
        /// </summary>
        public SnapCondition Condition { get { return this.condition; } }

        public SNAPBatchSolverComponentCustomAttributes(GH_Component owner) : base(owner)
        {
            this.condition = new SnapCondition();
        }

        protected override void Layout()
        {
            base.Layout();

            var rec1 = GH_Convert.ToRectangle(Bounds);
            // Adds 22 px for the Result Display row and 44 px for the Result Data and Bake rows
            // below the base body.
            rec1.Height += 22 + 44;
            var rec0 = rec1;
            // With a base height of H, this row starts right at the old bottom edge: the new
            // bottom minus 66.
            rec0.Y = rec0.Bottom - 22 - 44;
            rec0.Height = 22;
            // Inflate(-2, -2) shrinks each control by 2 px on every side, leaving a gap between
            // rows.
            rec0.Inflate(-2, -2);
            this.ResultButtonBounds = rec0;

            var rec2 = new Rectangle(0, 0, 0, 0);
            if (this.ResultConditionsExpanded)
            {
                // With the panel expanded the total extra height is 134. The bottom minus 112
                // lands just under the Result Display row, and the 68 px panel ends 44 px above
                // the bottom.
                rec1.Height += 68;
                rec2 = rec1;
                rec2.Y = rec2.Bottom - 112;
                rec2.Height = 68;
                rec2.Inflate(-2, -2);
                this.ResultRadioBounds = rec2;
            }

            // When the panel is collapsed, rec2 is still the empty rectangle, so the radio bounds
            // have zero size.
            this.ResultRadioBounds = rec2;

            var rec3 = rec1;
            // The Result Data and Bake rows are always measured from the bottom, so they move down
            // when the panel expands.
            rec3.Y = rec3.Bottom - 44;
            rec3.Height = 22;
            rec3.Inflate(-2, -2);
            this.ResultFormButtonBounds = rec3;

            var rec4 = rec1;
            rec4.Y = rec4.Bottom - 22;
            rec4.Height = 22;
            rec4.Inflate(-2, -2);
            this.BakeButtonBounds = rec4;

            // Bounds is reassigned last. Any code that reads Bounds earlier in this method sees
            // the base size.
            Bounds = rec1;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Objects)
            {
                GH_Capsule resultButton = GH_Capsule.CreateTextCapsule(this.ResultButtonBounds, this.ResultButtonBounds, GH_Palette.Blue, "Result Display", 2, 0);
                resultButton.Render(graphics, Selected, Owner.Locked, false);
                resultButton.Dispose();

                GH_Capsule resultRadioButtons;
                if (this.ResultConditionsExpanded)
                {
                    resultRadioButtons = GH_Capsule.CreateCapsule(this.ResultRadioBounds, GH_Palette.Normal);
                    resultRadioButtons.Render(graphics, Selected, Owner.Locked, false);
                    resultRadioButtons.Dispose();

                    int x_pos, y_pos;
                    for (int i = 0; i < 9; i++)
                    {
                        // Nine buttons are laid out in three columns by three rows. For example,
                        // i=4 (Mz) falls in column 1, row 1, at X + Width/3 + 8 and Y + 33.
                        int vert = i % 3;
                        int lat = i / 3;
                        x_pos = this.ResultRadioBounds.X + vert * (int)(this.ResultRadioBounds.Width / 3) + 8;
                        y_pos = this.ResultRadioBounds.Y + 22 * lat + 11;
                        DrawRadioButton(graphics, new PointF(x_pos, y_pos), this.ResultRadioChecked[i], ref this.ResultRadioArea[i], this.ResultRadioName[i]);
                    }
                }

                GH_Capsule resultFormButton = GH_Capsule.CreateTextCapsule(this.ResultFormButtonBounds, this.ResultFormButtonBounds, GH_Palette.Grey, "Result Data", 2, 0);
                resultFormButton.Render(graphics, Selected, Owner.Locked, false);
                resultFormButton.Dispose();

                GH_Capsule bakeButton = GH_Capsule.CreateTextCapsule(this.BakeButtonBounds, this.BakeButtonBounds, GH_Palette.Black, "Bake", 2, 0);
                bakeButton.Render(graphics, Selected, Owner.Locked, false);
                bakeButton.Dispose();
            }
        }

        /// <summary>
        /// Draws a 12 px black ring with a white 8 px inside, and a 6 px black dot when checked. It
        /// then writes the label to the right and stores the 12×12 hit area through rec.
        /// </summary>
        private void DrawRadioButton(Graphics graphics, PointF center, bool check, ref Rectangle rec, string name)
        {
            graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
            graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);
            if (check)
            {
                graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);
            }
            graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black, center.X + 10, center.Y - 8);
            rec.Width = 12;
            rec.Height = 12;
            rec.X = (int)center.X - 6;
            rec.Y = (int)center.Y - 6;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (((RectangleF)this.ResultButtonBounds).Contains(e.CanvasLocation))
                {
                    // Toggling the panel only changes layout and redraws; it does not start a new
                    // solution.
                    this.ResultConditionsExpanded = !this.ResultConditionsExpanded;
                    Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }

                // Radio areas are checked only while the panel is expanded, and they rely on the
                // last drawn positions.
                for (int i = 0; i < 9 && this.ResultConditionsExpanded; i++)
                {
                    if (((RectangleF)this.ResultRadioArea[i]).Contains(e.CanvasLocation))
                    {
                        this.ResultRadioChecked[i] = !this.ResultRadioChecked[i];
                        Layout();
                        sender.Invalidate();
                        // Changing a radio button starts a new solution so the owner can use the
                        // new result selection.
                        Owner.ExpireSolution(true);
                        return GH_ObjectResponse.Handled;
                    }
                }

                if (((RectangleF)this.ResultFormButtonBounds).Contains(e.CanvasLocation))
                {
                    // One form instance is reused. A click opens it when hidden and brings it to
                    // the front when already visible.
                    if (inputForm == null || inputForm.IsDisposed)
                    {
                        inputForm = new SNAPBatchSolverComponentInputForm(this);
                    }

                    if (inputForm.Visible == false)
                    {
                        inputForm.Show();
                    }
                    else
                    {
                        inputForm.BringToFront();
                    }

                    return GH_ObjectResponse.Handled;
                }

                if (((RectangleF)this.BakeButtonBounds).Contains(e.CanvasLocation))
                {
                    // BakeFlag is true only while the ExpireSolution(true) call runs, then it is
                    // cleared again.
                    BakeFlag = true;
                    Owner.ExpireSolution(true);
                    BakeFlag = false;
                    return GH_ObjectResponse.Handled;
                }
            }
            // Any mouse-down that is not handled above, including right clicks and clicks
            // elsewhere on the component, also expires the solution before the default handling
            // runs.
            Owner.ExpireSolution(true);
            return base.RespondToMouseDown(sender, e);
        }
    }
}
