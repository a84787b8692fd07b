/*
 * Draws and handles clicks for extra controls below an eigen solver component on the Grasshopper
 * canvas: a toggle button that expands a radio panel for picking which eigenmode result is
 * displayed, and a button that opens a result data form. Layout enlarges the component bounds and
 * stores a rectangle for each control. Render paints the controls in those rectangles and records
 * each radio's hit area. RespondToMouseDown tests clicks against the stored rectangles. Each click
 * that changes state reruns Layout and invalidates the canvas so the next Render matches, and
 * radio changes also ask the owning component to refresh its display.
 */
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Rhino.Geometry;

namespace EEL
{
  public class EigenSolverComponentCustomAttributes : GH_ComponentAttributes
  {
    
    /// <summary>
    /// Whether the radio panel is shown; Layout adds 91 pixels of height only while this is true.
    /// </summary>
    bool ResultConditionsExpanded = false;
    /// <summary>
    /// Check state per option, matched by index to ResultRadioName; indices 0 to 6 form one
    /// exclusive group, with DXYZ at 6 selected at start, and index 7, Value, toggles on its own.
    /// </summary>
    public bool[] ResultRadioChecked = new bool[8] { false, false, false, false, false, false, true, false }; 
    public string[] ResultRadioName = new string[8] { "DX", "DY", "DZ", "DXY", "DXZ", "DYZ", "DXYZ", "Value" }; 
    /// <summary>
    /// Click targets written by DrawRadioButton during Render, one per drawn option at the same
    /// index.
    /// </summary>
    private Rectangle[] ResultRadioArea = new Rectangle[19];

    /// <summary>
    /// Kept so that repeated clicks reuse the open result form instead of opening another one.
    /// </summary>
    public EigenSolverComponentResultForm inputForm = null;
    public bool BakeFlag = false;
      
    private Rectangle ResultButtonBounds { get; set; }
    private Rectangle ResultRadioBounds { get; set; }
    private Rectangle ResultFormButtonBounds { get; set; }

    FEMEigenCondition condition;
    public FEMEigenCondition Condition { get { return this.condition; } }

    public EigenSolverComponentCustomAttributes(GH_Component owner)
      : base(owner)
    {
      this.condition = new FEMEigenCondition();
    }


    protected override void Layout()
    {
      base.Layout();
      Rectangle rec = GH_Convert.ToRectangle(Bounds);
      // Two extra 22-pixel rows: the Result Display toggle on top and the Result Data button at
      // the very bottom.
      rec.Height += 44;
      Rectangle buttonBounds = rec;
      buttonBounds.Y = buttonBounds.Bottom - 44;
      buttonBounds.Height = 22;
      buttonBounds.Inflate(-2, -2);
      this.ResultButtonBounds = buttonBounds;
      Rectangle radioBounds = new Rectangle(0, 0, 0, 0);
      if (ResultConditionsExpanded)
      {
        rec.Height += 91;
        radioBounds = rec;
        // Bottom minus 113 is 91 for the panel plus 22 for the Result Data row below it, so the
        // panel sits right under the toggle button.
        radioBounds.Y = radioBounds.Bottom - 113;
        radioBounds.Height = 91;
        radioBounds.Inflate(-2, -2);
        this.ResultRadioBounds = radioBounds;
      }
      this.ResultRadioBounds = radioBounds;
      Rectangle formButtonBounds = rec;
      formButtonBounds.Y = formButtonBounds.Bottom - 22;
      formButtonBounds.Height = 22;
      formButtonBounds.Inflate(-2, -2);
      this.ResultFormButtonBounds = formButtonBounds;
      // Writing the enlarged rectangle back makes the extra rows part of the component's bounds.
      Bounds = rec;
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      base.Render(canvas, graphics, channel);
      if (channel == GH_CanvasChannel.Wires)
      {
        GH_Capsule capsule = GH_Capsule.CreateTextCapsule(this.ResultButtonBounds, this.ResultButtonBounds, GH_Palette.Grey, "Result Display", 2, 0);
        capsule.Render(graphics, Selected, Owner.Locked, false);
        capsule.Dispose();
        if (ResultConditionsExpanded)
        {
          GH_Capsule capsuleResult = GH_Capsule.CreateCapsule(this.ResultRadioBounds, GH_Palette.Normal);
          capsuleResult.Render(graphics, Selected, Owner.Locked, false);
          capsuleResult.Dispose();
          int x9, y9, xn9, yn9;
          for (int i = 0; i < 8; i++)
          {
            // Rows start at 1 because row 0 holds the EigenModes heading; for example, i = 4 gives
            // column 1 and row 2, so x = X + Width/3 + 8 and y = Y + 55.
            xn9 = i % 3; yn9 = (i + 3) / 3;
            x9 = ResultRadioBounds.X + xn9 * (ResultRadioBounds.Width / 3) + 8; y9 = ResultRadioBounds.Y + 22 * yn9 + 11;
            DrawRadioButton(graphics, new PointF(x9, y9), this.ResultRadioChecked[i], ref this.ResultRadioArea[i], this.ResultRadioName[i]);
          }
          Font myfont = GH_FontServer.StandardAdjusted;
          Font standardFont = new Font(myfont.FontFamily, myfont.Size, FontStyle.Bold);
          x9 = ResultButtonBounds.X + 3; y9 = ResultButtonBounds.Y + 22 + 3;
          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x9, y9 + 13), new Point(x9 + 64, y9 + 13));
          graphics.DrawString("EigenModes", standardFont, Brushes.Black, x9, y9);
        }
        capsule = GH_Capsule.CreateTextCapsule(this.ResultFormButtonBounds, this.ResultFormButtonBounds, GH_Palette.Pink, "Result Data", 2, 0);
        capsule.Render(graphics, Selected, Owner.Locked, false);
        capsule.Dispose();
      }
    }

        private void DrawRadioButton(Graphics graphics, PointF center, bool check, ref Rectangle rec, string name)
        {
            graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
            graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);
            if (check == true)
            {
                graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);
            }
            graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black, center.X + 10, center.Y - 8);

            // Only the 12 by 12 circle, not the label, goes into the caller's slot, so only clicks
            // on the circle count.
            rec.Width = 12;
            rec.Height = 12;
            rec.X = (int)center.X - 6;
            rec.Y = (int)center.Y - 6;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        RectangleF rec = this.ResultButtonBounds;
        if (rec.Contains(e.CanvasLocation))
        {          
          ResultConditionsExpanded = !ResultConditionsExpanded;
          if (!ResultConditionsExpanded) Array.Clear(ResultRadioArea, 0, ResultRadioArea.Length);
          // Layout recomputes the bounds for the new expanded state before the canvas redraws.
          this.Layout();
          sender.Invalidate();
          return GH_ObjectResponse.Handled;

        }
        for (int i = 0; i < 7; i++)
        {
          // Hit areas come from the last Render and are emptied when the panel collapses, so an
          // option that is no longer drawn cannot be toggled.
          rec = this.ResultRadioArea[i];
          if (rec.Contains(e.CanvasLocation))
          {

            // Toggling and then clearing the rest keeps at most one of options 0 to 6 checked;
            // clicking the checked one leaves none checked.
            ResultRadioChecked[i] = !ResultRadioChecked[i];
            for (int j = 0; j < 7; j++)
              if (i != j) ResultRadioChecked[j] = false;
            ((EigenSolverComponent)this.Owner).UpdateRender();
            this.Layout();
            sender.Invalidate();
            return GH_ObjectResponse.Handled;

          }
        }
        // Value is tested separately and is not cleared by the group above, so it can be combined
        // with any mode option.
        rec = this.ResultRadioArea[7];
        if (rec.Contains(e.CanvasLocation))
        {

          ResultRadioChecked[7] = !ResultRadioChecked[7];
          ((EigenSolverComponent)this.Owner).UpdateRender();

          this.Layout();
          sender.Invalidate();
          return GH_ObjectResponse.Handled;

        }

                RectangleF rec9 = this.ResultFormButtonBounds;
                if (rec9.Contains(e.CanvasLocation))
                {

                    // A closed form is disposed, so a new one is built and given this attributes
                    // object to reach its state.
                    if ((this.inputForm == null) || this.inputForm.IsDisposed) inputForm = new EigenSolverComponentResultForm(this);
                    if (!this.inputForm.Visible) this.inputForm.Show();
                    else this.inputForm.BringToFront();

                    return GH_ObjectResponse.Handled;
                }
          
      }
      // Clicks outside every control, and buttons other than the left one, fall through to the
      // default component handling.
      return base.RespondToMouseDown(sender, e);
    }

  }
}
