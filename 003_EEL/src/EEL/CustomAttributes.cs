/*
 * Two Grasshopper attribute classes, each of which extends a component's canvas box with a
 * collapsible "Display" button and a grid of round toggles whose states sit in public bool arrays.
 * Layout grows Bounds by one 22-pixel button row, plus a toggle panel while expanded. Render draws
 * that button and panel, and through DrawRadioButton it records each toggle's 12×12 hit square.
 * RespondToMouseDown tests clicks against those recorded squares, so clicks only hit toggles that
 * were drawn in an earlier Render pass. A toggle click in the model view expires the owner's
 * solution, while the solver view calls the owner's UpdateRender.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Linq;
using Grasshopper;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

using Rhino;
using Rhino.Geometry;

namespace EEL
{
    /// <summary>
    /// GHtoMIDAS単体モデルビューコンポーネントのカスタムアトリビュート
    /// </summary>
    public class ModelViewCustomAttribute : GH_ComponentAttributes
    {
        // View表示用変数
        #region View表示用変数
        public List<Line> lines;
        public List<Mesh> meshes;
        #endregion

        // コンポーネント表示用変数
        #region コンポーネント表示用変数
        private Rectangle ModelButtonBounds { get; set; }
        private Rectangle ModelRadioBounds { get; set; }

        private Rectangle OutputButtonBounds { get; set; }
        private Rectangle BakeButtonBounds { get; set; }

        private bool ModelConditionsExpanded;
        /// <summary>
        /// The twelve flags pair by index with ModelRadioName and ModelRadioArea, so all three
        /// arrays must stay the same length and order as rowButton * colButton. The first two
        /// entries (Model, Support) start checked.
        /// </summary>
        public bool[] ModelRadioChecked = new bool[12]{ true, true, false, false, false, false, false, false, false, false, false, false }; //それぞれ順にModelView機能のtrue or false;
        public string[] ModelRadioName = new string[12] { "Model", "Support", "Node No", "Element No", "Material Name", "Section Name", "Coordinate", "Render", "Load", "Floor No", "Length", "Element Type" };  //それぞれ順にModelView機能の名称;

        private Rectangle showButtonBounds;
        /// <summary>
        /// Hit squares are filled in by DrawRadioButton during Render and zeroed when the panel
        /// collapses. An empty Rectangle contains no point, so hidden toggles never catch clicks.
        /// </summary>
        private Rectangle[] ModelRadioArea = new Rectangle[12];
        /// <summary>
        /// The grid has rowButton columns across and colButton lines down, which gives 12 cells,
        /// one for each flag.
        /// </summary>
        private int rowButton = 2;
        private int colButton = 6;

        #endregion

        // フィールド
        #region フィールド
        public AssembleComponentInputForm inputForm;
        private GHtoMIDASCondition condition;
        private Rectangle ViewButtonBounds;
        #endregion

        // プロパティ
        #region プロパティ
        public GHtoMIDASCondition Condition { get { return condition; } }
        public System.Windows.Forms.Form CanvasOwner { get; private set; }
        #endregion

        // コンストラクタ
        #region コンストラクタ
        public ModelViewCustomAttribute(GH_Component owner)
        : base(owner)
        {
            // A fresh condition starts with no data, and OnClickOutputButton writes nothing until
            // its MidasData is set.
            condition = new GHtoMIDASCondition();
            this.CanvasOwner = null;
        }
        #endregion

        // オーバーライド関数
        #region オーバーライド関数

        //GHコンポーネントのパネル部分のレイアウトに割り込み
        protected override void Layout()
        {
            int buttonWidthOffset = -25;
            int buttonHeightOffset = -15;
            int baseWidth = 190;

            // base.Layout sizes the standard component box first, and the extra rows are then
            // appended below it.
            base.Layout();

            Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
            // One 22-pixel row is added for the "Model Display" button, and the width is forced to
            // baseWidth so both columns of labels fit.
            rec0.Height += 1 * 22;
            rec0.Width = baseWidth;

            Rectangle rec1 = rec0;
            rec1.Y = rec1.Bottom - 1 * 22;
            rec1.Height = 22;

            // Shrinks the button by 2 pixels on every side so it sits inside its row with a
            // margin.
            rec1.Inflate(-2, -2);

            ModelButtonBounds = rec1;
            // Panel height is colButton lines of 22 pixels plus 2, so 6 * 22 + 2 = 134.
            int ModelviewHeight = colButton * 22 + 1 * 2;

            Rectangle rec2 = new Rectangle(0, 0, 0, 0);
            if (this.ModelConditionsExpanded)
            {
                rec0.Height += ModelviewHeight;
                rec2 = rec0;
                rec2.Y = rec2.Bottom - ModelviewHeight;
                rec2.Height = ModelviewHeight;
                rec2.Inflate(-2, -2);
                ModelRadioBounds = rec2;
            }
            // When collapsed, rec2 is still the empty rectangle, so the panel bounds are reset to
            // zero size.
            ModelRadioBounds = rec2;
            
            // Writing Bounds back is what makes the canvas reserve space for the added rows;
            // without it the button would draw outside the box.
            base.Bounds = rec0;
        }

        //GHコンポーネントのパネル部分の描画
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            // Custom controls are drawn only on the Objects channel so they appear once, on top of
            // the base component.
            if (channel == GH_CanvasChannel.Objects)
            {
                // Model Buttons
                GH_Capsule capsule1 = GH_Capsule.CreateTextCapsule(ModelButtonBounds, ModelButtonBounds, GH_Palette.Blue, "Model Display", 2, 0);
                capsule1.Render(graphics, Selected, Owner.Locked, false);
                // Each capsule is disposed right after rendering because a new one is built on
                // every Render call.
                capsule1.Dispose();

                if (ModelConditionsExpanded)
                {
                    GH_Capsule capsule2 = GH_Capsule.CreateCapsule(ModelRadioBounds, GH_Palette.Normal);
                    capsule2.Render(graphics, Selected, Owner.Locked, false);
                    capsule2.Dispose();

                    for(int i = 0; i < rowButton * colButton; i++)
                    {
                        // The toggles fill left to right, then top to bottom. (i + rowButton) %
                        // rowButton equals i % 2 here, so i = 5 gives row 1 and col 2, which puts
                        // the toggle in the right half at cx = X + Width/2 + 8 and cy = Y + 44 +
                        // 11.
                        int row = (i + rowButton) % rowButton;
                        int col = i / rowButton;
                        int cx = ModelRadioBounds.X + row * (ModelRadioBounds.Width / rowButton ) + 8;
                        int cy = ModelRadioBounds.Y + 22 * col + 11;
                        DrawRadioButton(graphics, new PointF(cx, cy), ModelRadioChecked[i], ref ModelRadioArea[i], ModelRadioName[i]);
                    }
                }
            }
        }
        
        //ラジオボタンの描画
        private void DrawRadioButton(Graphics graphics, PointF center,
            bool check, ref Rectangle rec, string name)
        {
            // A black 12-pixel disc under a white 8-pixel disc draws the ring, and a 6-pixel black
            // dot marks the checked state.
            graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
            graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);

            if (check)
            {
                graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);
            }
            graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black,
                center.X + 10, center.Y - 8);
            // The rec parameter is passed by ref so the caller's array slot receives the hit
            // square centred on the ring. This is the only place hit areas are set.
            rec.Width = 12;
            rec.Height = 12;
            rec.X = (int)(center.X) - 6;
            rec.Y = (int)(center.Y) - 6;
        }

        /// <summary>
        /// マウスクリック時の処理
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {

            if (e.Button == MouseButtons.Left)
            {
                if (ModelButtonBounds.Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                {
                    this.ModelConditionsExpanded = !this.ModelConditionsExpanded;
                    // Collapsing clears every hit square. Otherwise clicks on the now-hidden panel
                    // area would still toggle flags until the next render.
                    if (!this.ModelConditionsExpanded) Array.Clear(this.ModelRadioArea, 0, this.ModelRadioArea.Length);
                    // Layout is rerun because the expanded state changes the component's height,
                    // and Invalidate then repaints the canvas with the new size.
                    this.Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }

                for (int i = 0; i < rowButton * colButton; i++)
                {
                    // The button was tested first, and the toggle loop runs only if the click
                    // missed it. Toggles have non-zero squares only while the panel is expanded.
                    if (this.ModelRadioArea[i].Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                    {
                        this.ModelRadioChecked[i] = !this.ModelRadioChecked[i];
                        this.Layout();
                        sender.Invalidate();
                        // Expiring the solution with recompute set to true makes the owner run
                        // again, so the new flag values reach its output.
                        this.Owner.ExpireSolution(true);
                        return GH_ObjectResponse.Handled;
                    }
                }
            }
            // Clicks that hit no custom control, and all non-left clicks, fall through to the
            // standard component behaviour.
            return base.RespondToMouseDown(sender, e);
        }

        
        /// <summary>
        /// 出力ボタンをクリックした際の処理
        /// </summary>
        private void OnClickOutputButton()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()
            {
                FileName = "EEL出力",
                InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                Title = "ファイルを指定してください。",
                RestoreDirectory = true,
            };
            System.Windows.Forms.DialogResult result_model = saveFileDialog.ShowDialog();

            // Files are written only if the user confirms the dialog and model data exists;
            // cancelling does nothing.
            if (result_model == System.Windows.Forms.DialogResult.OK && condition.MidasData != null)
            {
                // Every writer gets the same chosen file name and the same output switches and
                // unit settings from condition, and the final true argument is passed to each of
                // them.
                condition.MidasData.WriteMidas(saveFileDialog.FileName, condition.OutputNode, condition.OutputElement,
                    condition.OutputMaterial, condition.OutputSeciton, condition.OutputBoundary, condition.OutputLoad,
                    condition.InputForceUnit, condition.InputSizeUnit, condition.OutputForceUnit, condition.OutputSizeUnit, true);

                condition.STBData.WriteSTB(saveFileDialog.FileName, condition.OutputNode, condition.OutputElement,
                    condition.OutputMaterial, condition.OutputSeciton, condition.OutputBoundary, condition.OutputLoad,
                    condition.InputForceUnit, condition.InputSizeUnit, condition.OutputForceUnit, condition.OutputSizeUnit, true);

                condition.STBData.WriteSTB14(saveFileDialog.FileName, condition.OutputNode, condition.OutputElement,
                    condition.OutputMaterial, condition.OutputSeciton, condition.OutputBoundary, condition.OutputLoad,
                    condition.InputForceUnit, condition.InputSizeUnit, condition.OutputForceUnit, condition.OutputSizeUnit, true);

                condition.CEDXMData.WriteSTB(saveFileDialog.FileName, condition.OutputNode, condition.OutputElement,
                    condition.OutputMaterial, condition.OutputSeciton, condition.OutputBoundary, condition.OutputLoad,
                    condition.InputForceUnit, condition.InputSizeUnit, condition.OutputForceUnit, condition.OutputSizeUnit, true);

                condition.SNAPData.WriteSNAP(saveFileDialog.FileName, condition.OutputNode, condition.OutputElement,
                    condition.OutputMaterial, condition.OutputSeciton, condition.OutputBoundary, condition.OutputLoad, true);

                // The confirmation appears once, after all writers have returned.
                System.Windows.Forms.MessageBox.Show("出力しました。");
            }




        }

        /// <summary>
        /// Bakeボタンをクリックした際の処理
        /// </summary>
        private void OnClickBakeButton()
        {
        }





        #endregion


    }

    /// <summary>
    /// SolverViewCompoコンポーネントのカスタムアトリビュート
    /// </summary>
    public class SolverViewCustomAttribute : GH_ComponentAttributes
    {
        // コンポーネント表示用変数
        #region コンポーネント表示用変数
        private Rectangle ResultButtonBounds { get; set; }
        private Rectangle ResultRadioBounds { get; set; }
        private Rectangle BakeButtonBounds { get; set; }
        private Rectangle ResultFormButtonBounds { get; set; }

        private bool ResultConditionsExpanded;
        /// <summary>
        /// All 29 result toggles start unchecked, which is what the Select on a default bool array
        /// yields.
        /// </summary>
        public bool[] ResultRadioChecked = (new bool[29]).Select(r => r = false).ToArray();  //結果コンポーネントのチェックボックス
        /// <summary>
        /// "Value" appears four times because each result group (beam stress, plate stress,
        /// displacement, reaction force) has its own value switch; the index, not the label,
        /// identifies a toggle.
        /// </summary>
        public string[] ResultRadioName = new string[29]  //結果コンポーネントのチェックボックスの名称
        { "N","Qy","Qz","My","Mz","Value","Fill","FVector","MVector","Positive","Negative","Value",
          "DX","DY","DZ","DXY","DYZ","DXZ","DXYZ","N.D.","Value","Render",
          "Fx","Fy","Fz","Rx","Ry","Rz","Value"};

        private Rectangle[] ResultRadioArea = new Rectangle[29];
        #endregion


        // プロパティ
        #region プロパティ
        public FEMCondition Condition { get { return condition; } }
        #endregion

        // フィールド
        #region フィールド
        public SolverComponentInputForm inputForm;
        private FEMCondition condition;
        public bool BakeFlag;
        #endregion
        public SolverViewCustomAttribute(GH_Component owner)
        : base(owner)
        {
            condition = new FEMCondition();
        }
        #region オーバーライド関数
        //GHコンポーネントのパネル部分のレイアウトに割り込み
        protected override void Layout()
        {
            base.Layout();

            Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
            rec0.Height += 1 * 22;
            // The solver panel is wider than the model panel (220 against 190) because it uses
            // three columns of toggles.
            rec0.Width = 220;

            Rectangle rec1 = rec0;
            rec1.Y = rec1.Bottom - 1 * 22;
            rec1.Height = 22;

            rec1.Inflate(-2, -2);
            ResultButtonBounds = rec1;

            //結果表示コンポーネントのボタンレイアウト
            Rectangle rec2 = new Rectangle(0, 0, 0, 0);
            if (ResultConditionsExpanded)
            {
                rec0.Height += 295;
                rec2 = rec0;
                rec2.Y = rec2.Bottom - 295;
                rec2.Height = 295;
                rec2.Inflate(-2, -2);
                // ResultRadioBounds.Y ends up exactly 22 pixels below ResultButtonBounds.Y. Render
                // relies on this when it places the group headers relative to the button.
                ResultRadioBounds = rec2;
            }
            ResultRadioBounds = rec2;

            Bounds = rec0;
        }

        //GHコンポーネントのパネル部分の描画
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Objects)
            {
                GH_Capsule capsule1 = GH_Capsule.CreateTextCapsule(ResultButtonBounds, ResultButtonBounds, GH_Palette.Blue, "Result Display", 2, 0);
                capsule1.Render(graphics, Selected, Owner.Locked, false);
                capsule1.Dispose();

                if (ResultConditionsExpanded)
                {
                    GH_Capsule capsule2 = GH_Capsule.CreateCapsule(ResultRadioBounds, GH_Palette.Normal);
                    capsule2.Render(graphics, Selected, Owner.Locked, false);
                    capsule2.Dispose();

                    int cx, cy;
                    for (int i = 0; i < 29; i++)
                    {
                        int row, col;
                        // Each index range maps to a fixed cell in a three-column grid, and cells
                        // on each header's own line are reserved for group-level switches. For
                        // example, i = 5 gives row 1 and col 0, which puts "Value" beside the
                        // BeamStress header. i = 11 gives row 1 and col 3, on the PlateStress
                        // header line. i = 20 gives row 1 and col 6 (Displacement), and i = 28
                        // gives row 1 and col 10 (ReactionForce).
                        if (0 <= i && i <= 4)
                        {
                            row = i % 3;
                            col = (i + 3) / 3;
                        }
                        else if (5 <= i && i <= 6)
                        {
                            row = (i - 1) % 3;
                            col = (i - 1 - 3) / 3;
                        }
                        else if (7 <= i && i <= 8)
                        {
                            row = (i - 1) % 3;
                            col = (i - 1 + 6) / 3;
                        }
                        else if (9 <= i && i <= 10)
                        {
                            row = i % 3;
                            col = (i + 6) / 3;
                        }
                        else if (i == 11)
                        {
                            row = (i - 1) % 3;
                            col = (i - 1) / 3;
                        }
                        else if (12 <= i && i <= 19)
                        {
                            row = (i - 3) % 3;
                            col = (i - 3 + 12) / 3;
                        }
                        else if (20 <= i && i <= 21)
                        {
                            row = (i - 1) % 3;
                            col = (i - 1) / 3;
                        }
                        else if (22 <= i && i <= 27)
                        {
                            row = (i - 1) % 3;
                            col = (i - 1 + 12) / 3;
                        }
                        else
                        {
                            row = i % 3;
                            col = (i + 3) / 3;
                        }

                        // Columns are a third of the panel width plus 5 pixels apart, which
                        // spreads the three labels a little wider than an even split.
                        cx = ResultRadioBounds.X + row * (ResultRadioBounds.Width / 3 + 5) + 8;
                        cy = ResultRadioBounds.Y + 22 * col + 11;
                        // Each later group is shifted 2 more pixels down, for a total of 2, 4 or
                        // 6, to match the growing gaps (+5, +7, +9) used for the header lines
                        // drawn below.
                        if (i >= 7)
                        {
                            cy += 2;
                        }
                        if (i >= 12)
                        {
                            cy += 2;
                        }
                        if (i >= 22)
                        {
                            cy += 2;
                        }
                        DrawRadioButton(graphics, new PointF(cx, cy), ResultRadioChecked[i], ref ResultRadioArea[i], ResultRadioName[i]);
                    }

                    //格子状の線
                    var Font = GH_FontServer.StandardAdjusted;
                    // Group headers use a bold copy of the standard Grasshopper font.
                    var bold = new System.Drawing.Font(Font.FontFamily, Font.Size, System.Drawing.FontStyle.Bold);

                    cx = ResultButtonBounds.X + 3;
                    cy = ResultButtonBounds.Y + 1 * 22 + 3;
                    // A short grey underline under each header title, with its length fitted by
                    // hand to the text.
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx, cy + 13), new Point(cx + 59, cy + 13));
                    graphics.DrawString("BeamStress", bold, Brushes.Black, cx, cy);

                    cx = ResultButtonBounds.X + 3;
                    cy = ResultButtonBounds.Y + 4 * 22 + 5;
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx, cy + 13), new Point(cx + 57, cy + 13));
                    graphics.DrawString("PlateStress", bold, Brushes.Black, cx, cy);
                    // A full-width grey rule 4 pixels above each later header separates it from
                    // the group above.
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx - 1, cy - 4), new Point(cx + ResultButtonBounds.Width - 5, cy - 4));

                    cx = ResultButtonBounds.X + 3;
                    cy = ResultButtonBounds.Y + 7 * 22 + 7;
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx, cy + 13), new Point(cx + 71, cy + 13));
                    graphics.DrawString("Displacement", bold, Brushes.Black, cx, cy);
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx - 1, cy - 4), new Point(cx + ResultButtonBounds.Width - 5, cy - 4));

                    cx = ResultButtonBounds.X + 3;
                    cy = ResultButtonBounds.Y + 11 * 22 + 9;
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx, cy + 13), new Point(cx + 73, cy + 13));
                    graphics.DrawString("ReactionForce", bold, Brushes.Black, cx, cy);
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(cx - 1, cy - 4), new Point(cx + ResultButtonBounds.Width - 5, cy - 4));
                }
            }
        }









        /// <summary>
        /// This draws the same ring-and-dot toggle as in the model view and records its 12×12 hit
        /// square, centred on the ring, into the caller's array slot.
        /// </summary>
        private void DrawRadioButton(Graphics graphics, PointF center,
            bool check, ref Rectangle rec, string name)
        {
            graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
            graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);

            if (check)
            {
                graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);
            }
            graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black,
                center.X + 10, center.Y - 8);
            rec.Width = 12;
            rec.Height = 12;
            rec.X = (int)(center.X) - 6;
            rec.Y = (int)(center.Y) - 6;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {

            if (e.Button == MouseButtons.Left)
            {
                //結果表示のボタンクリック処理
                if (ResultButtonBounds.Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                {
                    this.ResultConditionsExpanded = !this.ResultConditionsExpanded;
                    // Clearing the hit squares on collapse stops the hidden toggles from reacting
                    // to clicks.
                    if (!this.ResultConditionsExpanded) Array.Clear(this.ResultRadioArea, 0, this.ResultRadioArea.Length);
                    this.Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }

                // Indices 12–18 (DX to DXYZ) act as one exclusive group. Clicking one flips it and
                // clears the other six, so at most one of them stays checked, and clicking the
                // checked one leaves none.
                for (int i = 12; i < 19; i++)
                {
                    if (this.ResultRadioArea[i].Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                    {
                        this.ResultRadioChecked[i] = !this.ResultRadioChecked[i];
                        for (int k = 12; k < 19; k++)
                        {
                            if (i != k)
                            {
                                ResultRadioChecked[k] = false;
                            }
                        }
                        ((SolverViewComponent)this.Owner).UpdateRender();
                        this.Layout();
                        sender.Invalidate();

                        return GH_ObjectResponse.Handled;
                    }
                }

                // Indices 0–11 each toggle on their own without affecting any other flag.
                for (int i = 0; i < 12; i++)
                {
                    if (this.ResultRadioArea[i].Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                    {
                        this.ResultRadioChecked[i] = !this.ResultRadioChecked[i];
                        ((SolverViewComponent)this.Owner).UpdateRender();
                        this.Layout();
                        sender.Invalidate();

                        return GH_ObjectResponse.Handled;
                    }
                }

                // Indices 19–28, including N.D. at 19, also toggle on their own.
                for (int i = 19; i < 29; i++)
                {
                    if (this.ResultRadioArea[i].Contains((int)e.CanvasLocation.X, (int)e.CanvasLocation.Y))
                    {
                        this.ResultRadioChecked[i] = !this.ResultRadioChecked[i];
                        ((SolverViewComponent)this.Owner).UpdateRender();
                        this.Layout();
                        sender.Invalidate();

                        return GH_ObjectResponse.Handled;
                    }
                }
            }
            // Any click that misses every control, and all non-left clicks, fall through to the
            // default handling.
            return base.RespondToMouseDown(sender, e);
        }

        #endregion


    }


}
