/*
 * Adds a clickable "Boundary" bar below a Grasshopper component and, when it is toggled open, a
 * panel of six radio-style markers. Layout enlarges the component bounds for the bar and, if
 * expanded, the panel. Render draws both from the stored rectangles. A left click inside the bar
 * flips the expanded flag and reruns Layout so sizing and drawing stay in step.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;

namespace BRINOTOR
{
    public class BoundaryComponentCustomAttributes : GH_ComponentAttributes
    {
        private bool ModelConditionsExpanded = false;
        private Rectangle ModelButtonBounds { get; set; }
        private Rectangle ModelRadioBounds { get; set; }
        public bool[] ModelRadioChecked = { true, true, true, true, true, true }; //6个RadioButton的勾选情况
        public string[] ModelRadioName = { " DX", " DY", " DZ", " RX", " RY", " RZ" };
        /// <summary>
        /// Hit squares for the markers, filled in by DrawRadioButton during Render, so they stay
        /// empty until the expanded panel has been drawn.
        /// </summary>
        private Rectangle[] ModelRadioArea = new Rectangle[6];
        /// <summary>
        /// rowButton is the number of markers across and colButton the number of rows, so 3 × 2
        /// gives the six markers.
        /// </summary>
        private int rowButton = 3, colButton = 2;


        public BoundaryComponentCustomAttributes(GH_Component owner) : base(owner) { }

        protected override void Layout()
        {
            base.Layout();

            System.Drawing.Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
            // Adds a 22-pixel strip under the base layout to hold the Boundary bar.
            rec0.Height += 22;

            System.Drawing.Rectangle rec1 = rec0;
            rec1.Y = rec1.Bottom - 22;
            rec1.Height = 22;
            rec1.Inflate(-2, -2);
            ModelButtonBounds = rec1;
            // Two rows of 22 pixels plus 2 gives a 46-pixel panel.
            int RadioHeight = colButton * 22 + 2;

            Rectangle rec2 = new Rectangle(0,0,0,0);
            if (ModelConditionsExpanded)
            {
                rec0.Height += RadioHeight;

                rec2 = rec0;
                rec2.Y = rec2.Bottom - RadioHeight;
                rec2.Height = RadioHeight;
                rec2.Inflate(-2, -2);
                ModelRadioBounds = rec2;
            }
            // Leaves an empty rectangle when collapsed; when expanded it re-stores the panel
            // rectangle.
            ModelRadioBounds = rec2;
            // Set last so the enlarged bounds cover the bar and, if shown, the panel.
            Bounds = rec0;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            if (channel == GH_CanvasChannel.Objects)
            {
                GH_Capsule capsule = GH_Capsule.CreateTextCapsule(ModelButtonBounds, ModelButtonBounds, GH_Palette.Black, "Boundary", 2, 0);
                capsule.Render(graphics, Selected, Owner.Locked, false);
                capsule.Dispose();
                if (ModelConditionsExpanded)
                {
                    GH_Capsule capsule1 = GH_Capsule.CreateCapsule(ModelRadioBounds, GH_Palette.Normal);
                    capsule1.Render(graphics, Selected, Owner.Locked, false);
                    capsule1.Dispose();

                    for (int i = 0; i < (rowButton * colButton); i++)
                    {
                        // j is the column (i mod 3) and k the row (i / 3); for example, i = 4
                        // gives column 1, row 1.
                        int j = (i+ rowButton)% rowButton, k = i / rowButton;
                        // Radiotop holds the x coordinate and Radioleft the y coordinate of the
                        // marker centre.
                        int Radiotop = ModelRadioBounds.X + j * (ModelRadioBounds.Width / rowButton) + 8;
                        int Radioleft = ModelRadioBounds.Y + k * 22 + 11;

                        DrawRadioButton(graphics, new PointF(Radiotop, Radioleft), ModelRadioChecked[i], ref ModelRadioArea[i], ModelRadioName[i]);
                    }
                }

            }
        }

        private void DrawRadioButton(Graphics graphics, PointF center, bool check, ref Rectangle rec, string name)
        {
            // Draws a black 12-pixel ring with an 8-pixel white inside, plus a 6-pixel black dot
            // when checked.
            graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
            graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);
            if (check)
            {
                graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);
            }

            graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black, center.X + 10, center.Y - 8);
            // Writes the 12×12 square around the centre back through ref into the matching
            // ModelRadioArea slot.
            rec.Width = 12;
            rec.Height = 12;
            rec.X = (int)center.X - 6;
            rec.Y = (int)center.Y - 6;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {

                if (ModelButtonBounds.Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                {
                    ModelConditionsExpanded = !ModelConditionsExpanded;
                    // Layout must run before repainting so Bounds already include or drop the
                    // panel.
                    Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }
            }
            // Other buttons and clicks outside the bar keep the base behaviour.
            return base.RespondToMouseDown(sender, e);
        }

    }
}
