/*
 * Adds to the shell solver component's face a Result Display toggle, a panel of 29 result radio
 * buttons under four headings that shows only when toggled open, a Result Data button and a Bake
 * button. Layout enlarges the bounds and fixes each button rectangle. Render draws into those
 * rectangles and records each radio button's hit area. RespondToMouseDown tests clicks against the
 * same rectangles. So Layout must run before Render, and a radio button can only be clicked after
 * Render has stored its area. Each toggle is written to ResultRadioChecked and passed on through
 * the owner's UpdateRender.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

namespace EEL
{
  public class EELShellSolverCustomAttributes : GH_ComponentAttributes
  {
    /// <summary>
    /// Flipped by the Result Display button; when true, Layout adds room for the radio panel and
    /// Render draws it.
    /// </summary>
    bool ResultConditionsExpanded;
    #region Layoutのセット
    //*********************************************************************************
    Rectangle ResultButtonBounds { get; set; }
    Rectangle ResultRadioBounds { get; set; }

    /// <summary>
    /// Built lazily by the Result Data button and replaced only when null or disposed, so one form
    /// is reused while it is alive.
    /// </summary>
    public FEMShellInputForm inputForm;

    /// <summary>
    /// True only for the length of the Bake button's ExpireSolution call, then reset.
    /// </summary>
    public bool BakeFlag;
    Rectangle BakeButtonBounds { get; set; }

    Rectangle ResultFormButtonBounds { get; set; }

    /// <summary>
    /// Created once in the constructor; ShellSolverComponent.UpdateRender reads its display scales,
    /// font size and digit count.
    /// </summary>
    FEMShellCondition condition;
    public FEMShellCondition Condition { get { return condition; } }
    //********************************************************************************-
    #endregion

    #region 結果出力に関するオンオフスイッチ
    //**************************************************
    // ラジオボタンの押し下げ状態格納用配列
    // Nは軸力、Qyは面内せん断力、Qzは面直せん断力、My,Mzは曲げモーメント
    public bool[] ResultRadioChecked = Enumerable.Repeat(false, 29).ToArray();

    /// <summary>
    /// Index order: 0–4 beam forces, 5–6 beam value and fill, 7–11 plate stress options, 12–18
    /// displacement directions, 19–21 displacement extras, 22–28 reaction forces; UpdateRender
    /// reads the flags by these same indices, so the order must stay in step.
    /// </summary>
    public string[] ResultRadioName = new string[]{"N", "Qy", "Qz", "My", "Mz", "Value", "Fill", "FVector", "MVector", "Positive", "Negative", "Value", "DX", "DY", "DZ", "DXY", "DYZ", "DXZ", "DXYZ", "N.D.", "Value", "Render","Fx","Fy","Fz","Rx","Ry","Rz","Value"};
    /// <summary>
    /// Filled by DrawRadioButton during Render and zeroed when the panel collapses.
    /// </summary>
    Rectangle[] ResultRadioArea=new Rectangle[29];
    //**************************************************
    #endregion

    public EELShellSolverCustomAttributes(GH_Component owner) : base(owner)
    {
      //コンポーネントの生成と同時に、condition(表示条件関係のディスプレイ)を生成
      condition = new FEMShellCondition();
    }

    /// <summary>
    /// Adds 66 pixels for three 22-pixel rows, plus 295 when expanded, and places rows upward from
    /// the new bottom. Example: base Bounds at Y 0 with height 100 puts Result Display at Y 100;
    /// expanded, the height is 461, so the radio box starts at 461 - 44 - 295 = 122, Result Data at
    /// 417 and Bake at 439, each before the 2-pixel inset.
    /// </summary>
    protected override void Layout()
    {
      base.Layout();

      const int curRadio = 66;
      const int curBake = 22;
      const int curFormButton = 44;
      const int curHeader = 44;
      const int curRadioBox = 295;

      Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
      rec0.Height += 66;

      Rectangle rec1 = rec0;
      rec1.Y = rec1.Bottom - curRadio;
      rec1.Height = 22;
      // Inflate(-2, -2) trims 2 pixels from every side so stacked buttons do not touch.
      rec1.Inflate(-2, -2);
      ResultButtonBounds = rec1;

      Rectangle rec2 = new Rectangle(0, 0, 0, 0);
      if (ResultConditionsExpanded)
      {
        rec0.Height += curRadioBox;
        rec2 = rec0;
        rec2.Y = rec2.Bottom - curHeader - curRadioBox;
        rec2.Height = curRadioBox;
        rec2.Inflate(-2, -2);
        ResultRadioBounds = rec2;
      }
      ResultRadioBounds = rec2;

      Rectangle rec3 = rec0;
      rec3.Y = rec3.Bottom - curFormButton;
      rec3.Height = 22;
      rec3.Inflate(-2, -2);
      ResultFormButtonBounds = rec3;

      Rectangle rec4 = rec0;
      rec4.Y = rec4.Bottom - curBake;
      rec4.Height = 22;
      rec4.Inflate(-2, -2);
      BakeButtonBounds = rec4;

      Bounds = rec0;
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      //GH_Attributesに変更を加える場合。親クラスのメソッドを最初に読んでおけと書いてある
      base.Render(canvas, graphics, channel);

      //１つ目のキャンバス上に絵を書いていく
      if (channel == GH_CanvasChannel.Objects)
      {
        // ボタンの定義
        GH_Capsule changeFormButton = GH_Capsule.CreateTextCapsule(ResultButtonBounds, ResultButtonBounds, GH_Palette.Pink, "Result Display", 2, 0);
        // Selected and Owner.Locked give the capsule the component's own highlight and locked
        // look; each capsule is built per frame and disposed once drawn.
        changeFormButton.Render(graphics, Selected, Owner.Locked, false);
        changeFormButton.Dispose();

        if (ResultConditionsExpanded)
        {
          //**********************

          // 外枠の描画
          GH_Capsule outForm = GH_Capsule.CreateCapsule(ResultRadioBounds, GH_Palette.Normal);
          outForm.Render(graphics, Selected, Owner.Locked, false);
          outForm.Dispose();

          // ラジオボタン描画
          for (int i = 0; i < 29; i++)
          {
            // Maps each index to a column (0–2) and a row of a three-column grid; some ranges land
            // on a heading's row beside its title. Example: i = 20 gives num_x = 19 % 3 = 1 and
            // num_y = 19 / 3 = 6, the middle of the Displacement heading row; i = 12 gives column
            // 0, row (9 + 12) / 3 = 7, just below it.
            int num_x;
            int num_y;
            if (0 <= i && i <= 4) { num_x=(i) %3; num_y=(i+3)/3;}
            else if (5 <= i &&i <= 6) { num_x = (i-1) % 3; num_y = (i-1-3) / 3; }
            else if (7 <= i && i <= 8) { num_x = (i - 1) % 3; num_y = (i - 1 + 6) / 3; }
            else if (9 <= i && i <= 10) { num_x =  i%3; num_y = (i + 6) / 3; }
            else if (11 == i) { num_x = (i - 1) % 3; num_y = (i - 1) / 3; }
            else if (12 <= i && i <= 19) { num_x = (i-3)%3; num_y = (i-3 + 12) / 3; }
            else if (20 <= i && i <= 21) { num_x = (i - 1) % 3;  num_y = (i - 1 ) / 3; }
            else if (22 <= i && i <= 27) { num_x = (i - 1 )%3; num_y = (i - 1 + 12) / 3; }
            else{ num_x = i%3; num_y = (i+3) / 3; }

            int x = ResultRadioBounds.X + num_x * (ResultRadioBounds.Width / 3) + 8;
            int y = ResultRadioBounds.Y + 22 * num_y + 11;


            // These shifts add up, so items sit 2, 4 or 6 pixels lower from indices 7, 12 and 22
            // on, leaving room for the separator lines.
            if (i >= 7) y += 2;
            if (i >= 12) y += 2;
            if (i >= 22) y += 2;

            // ResultRadioArea[i] is passed by ref so this button's hit rectangle is stored for
            // RespondToMouseDown.
            DrawRadioButton(graphics, new PointF(x, y), ResultRadioChecked[i], ref ResultRadioArea[i], ResultRadioName[i]);
          }

          Font font = GH_FontServer.StandardAdjusted;
          Font drawFont = new Font(font.FontFamily, font.Size, FontStyle.Bold);

          // Heading positions are fixed pixel offsets from the Result Display button that line up
          // with the grid rows; each heading has a short underline, and the later ones also have a
          // full-width separator above them.
          int Rx = ResultButtonBounds.X + 3;
          int Ry = ResultButtonBounds.Y + 22 + 3 ;

          
          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(Rx , Ry + 13), new Point(Rx + 59, Ry + 13));
          graphics.DrawString("BeamStress", drawFont, Brushes.Black, Rx, Ry);

          int Qx = ResultButtonBounds.X + 3;
          int Qy = ResultButtonBounds.Y + 88 + 5;
          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(Qx, Qy + 13), new Point(Qx + 57, Qy + 13));
          graphics.DrawString("PlateStress", drawFont, Brushes.Black, Qx, Qy);

          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(Qx-1, Qy-4), new Point(Qx + ResultButtonBounds.Width-5, Qy-4));

          int x0 = ResultButtonBounds.X + 3;
          int y0 = ResultButtonBounds.Y + 154 + 7;
          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x0, y0 + 13), new Point(x0 + 71, y0 + 13));
          graphics.DrawString("Displacement", drawFont, Brushes.Black, x0, y0);

          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x0 - 1, y0 - 4), new Point(x0 + ResultButtonBounds.Width - 5, y0 - 4));

          int Fx = ResultButtonBounds.X + 3;
          int Fy = ResultButtonBounds.Y + 242+9;

          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(Fx, Fy + 13), new Point(Fx + 73, Fy + 13));
          graphics.DrawString("ReactionForce", drawFont, Brushes.Black, Fx, Fy);

          graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(Fx - 1, Fy - 4), new Point(Fx + ResultButtonBounds.Width - 5, Fy - 4));
        }

        //ボタンの定義
        GH_Capsule ResultButton = GH_Capsule.CreateTextCapsule(ResultFormButtonBounds, ResultFormButtonBounds, GH_Palette.Blue, "Result Data", 2, 0);
        ResultButton.Render(graphics, Selected, Owner.Locked, false);
        ResultButton.Dispose();

        //ボタンの定義
        GH_Capsule bakeButton = GH_Capsule.CreateTextCapsule(BakeButtonBounds, BakeButtonBounds, GH_Palette.Black, "Bake", 2, 0);
        bakeButton.Render(graphics, Selected, Owner.Locked, false);
        bakeButton.Dispose();

      }
    }

    //ラジオボタンの描画
    void DrawRadioButton(Graphics graphics, PointF center, bool check, ref Rectangle rec, string name)
    {
      //ラジオボタンの外円
      graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
      graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);

      //ラジオボタンが押し下げ状態であれば内円を表示
      if (check)
        graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);

      //i番目のラジオボタンと関連解説文を表示
      graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black, center.X + 10, center.Y - 8);

      // The hit area is the 12×12 square of the outer circle, in canvas coordinates.
      rec.Width = 12;
      rec.Height = 12;
      rec.X = (int)center.X - 6;
      rec.Y = (int)center.Y - 6;
    }

    //*******************************************************
    //マウスクリック時アクション
    //*******************************************************
    #region RespondToMouseDown inputForm
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Only left clicks are handled here; other clicks, and left clicks outside every area, go to
      // the base class.
      if (e.Button == MouseButtons.Left)
      {
        if (((RectangleF)ResultButtonBounds).Contains(e.CanvasLocation))
        {
          ResultConditionsExpanded = !ResultConditionsExpanded;
          // Zeroing the areas on collapse stops clicks on the hidden buttons from toggling them,
          // since an empty rectangle contains no point.
          if (!ResultConditionsExpanded) Array.Clear(ResultRadioArea, 0, ResultRadioArea.Length);
          Layout();
          sender.Invalidate();
          return GH_ObjectResponse.Handled;
        }

        // Indices 12–18 form one exclusive group: a click toggles that button and clears the rest,
        // so at most one direction is on, and clicking the active one leaves none.
        for (int i = 12; i < 19; i++)
        {
          if (((RectangleF)ResultRadioArea[i]).Contains(e.CanvasLocation))
          {

            ResultRadioChecked[i] = !ResultRadioChecked[i];
            for (int j = 12; j < 19; j++)
              if (i != j)
                ResultRadioChecked[j] = false;

            ((ShellSolverComponent)Owner).UpdateRender();

            Layout();
            sender.Invalidate();
            return GH_ObjectResponse.Handled;
          }
        }

        // Indices 0–11 and 19–28 toggle on their own.
        for (int i = 0; i < 12; i++)
        {
          if (((RectangleF)ResultRadioArea[i]).Contains(e.CanvasLocation))
          {
            ResultRadioChecked[i] = !ResultRadioChecked[i];

            ((ShellSolverComponent)Owner).UpdateRender();

            Layout();
            sender.Invalidate();
            return GH_ObjectResponse.Handled;
          }
        }

        for (int i = 19; i < 29; i++)
        {
          if (((RectangleF)ResultRadioArea[i]).Contains(e.CanvasLocation))
          {
            ResultRadioChecked[i] = !ResultRadioChecked[i];

            ((ShellSolverComponent)Owner).UpdateRender();

            Layout();
            sender.Invalidate();
            return GH_ObjectResponse.Handled;
          }
        }

        if (((RectangleF)ResultFormButtonBounds).Contains(e.CanvasLocation))//ボタンにかぶっているか
        {
          // A closed form has been disposed, so a new one is built instead of reusing it.
          if (inputForm == null || inputForm.IsDisposed)
          inputForm = new FEMShellInputForm(this);

          if (!inputForm.Visible)//Inputform立ち上がってなければ
          {
            inputForm.Show();//立ち上げる
          }
          else//inputform立ち上がっていれば
          {
            inputForm.BringToFront();//最前面に表示
          }
          //マウスアクションを操作したと返す
          return GH_ObjectResponse.Handled;
        }

        if (((RectangleF)BakeButtonBounds).Contains(e.CanvasLocation))
        {
          BakeFlag = true;
          Owner.ExpireSolution(true);
          BakeFlag = false;
          return GH_ObjectResponse.Handled;
        }
      }

      return base.RespondToMouseDown(sender, e);
    }
    #endregion
    //*******************************************************
  }
}
