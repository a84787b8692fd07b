/*
 * Extends the SolverComponent's canvas box with a Result Display toggle button, an expandable
 * panel of 24 radio buttons under Stress, Displacement and ReactionForce captions, a Result Data
 * button and a Bake button. Layout computes the rectangles, and Render draws into them, recording
 * each radio's 12-pixel hit square in ResultRadioArea. RespondToMouseDown tests clicks against
 * those recorded squares, so radios can only be hit after the expanded panel has been rendered.
 * Clicking a radio flips its entry in ResultRadioChecked and calls the owner's UpdateRender.
 * Result Data opens or raises one SolverComponentInputForm tied to these attributes, and Bake
 * briefly sets BakeFlag around a recompute.
 */
using EEL.Properties;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Parameters.Hints.Humanizer;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    public class SolverComponentCustomAttributes : GH_ComponentAttributes
    {
        /// <summary>
        /// 描画領域
        /// </summary>
        private Rectangle ResultButtonBounds { get; set; }

        /// <summary>
        /// 描画領域
        /// </summary>
        private Rectangle ResultRadioBounds { get; set; }

        /// <summary>
        /// 描画領域
        /// </summary>
        private Rectangle BakeButtonBounds { get; set; }
        /// <summary>
        /// Rectangle of the Result Data button, always the second row from the bottom.
        /// </summary>
        private Rectangle ResultFormButtonBounds { get; set; }

        /// <summary>
        /// 作成結果の描画を実施したかどうか
        /// </summary>
        public bool[] ResultRadioChecked = new bool[24].Select(x => false).ToArray();
        /// <summary>
        /// Labels indexed in parallel with ResultRadioChecked and ResultRadioArea: 0 to 6 are the
        /// stress group, 7 to 16 the displacement group and 17 to 23 the reaction group, and each
        /// group's last one or two labels are drawn beside its caption.
        /// </summary>
        public string[] ResultRadioName = { "N", "Qy", "Qz", "My", "Mz",
            "Value", "Fill",
            "DX", "DY", "DZ", "DXY","DYZ","DXZ", "DXYZ",
            "N.D.","Value", "Render",
            "Fx","Fy","Fz",
            "Rx","Ry","Rz",
            "Value"
        };

        //描画領域
        private System.Drawing.Rectangle[] ResultRadioArea = new System.Drawing.Rectangle[24];

        /// <summary>
        ///　結果表示条件の展開状態
        /// </summary>
        private bool ResultConditionsExpanded = false;

        /// <summary>
        /// 結果表示条件
        /// </summary>
        public SolverComponentInputForm inputForm;

        /// <summary>
        /// Bake時切り替え用のフラグ
        /// </summary>
        public bool BakeFlag;

        /// <summary>
        /// FEM実施条件
        /// </summary>
        FEMCondition condition;

        /// <summary>
        /// FEM実施条件
        /// </summary>
        public FEMCondition Condition
        {
            // Read-only; the single FEMCondition created in the constructor lasts as long as these
            // attributes.
            get { return condition; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner"></param>
        public SolverComponentCustomAttributes(GH_Component owner)
            : base(owner)
        {
            condition = new FEMCondition();
        }

        /// <summary>
        /// 表示設定
        /// </summary>
        protected override void Layout()
        {
            // base.Layout sizes the standard box first; every extra row is stacked under its
            // bottom edge.
            base.Layout();

            //1描画ボックス=3レーン vスタートは15,6,3,EndCap自動なのでスタート 9レーン=3box
            //1行22px
            Rectangle rec = GH_Convert.ToRectangle(Bounds);
            // Three 22-pixel rows are added for Result Display, Result Data and Bake.
            rec.Height += 66;

            //結果表示条件
            Rectangle rec1 = rec;
            // Result Display takes the first added row, since bottom minus 66 is the top of the
            // three rows; Inflate(-2, -2) insets it 2 pixels per side, leaving an 18-pixel-high
            // button.
            rec1.Y = rec1.Bottom - 66;
            rec1.Height = 22;
            rec1.Inflate(-2, -2);
            ResultButtonBounds = rec1;


            Rectangle rec2 = new Rectangle(0, 0, 0, 0); ;
            // When expanded, 227 pixels are added, and the panel starts 271 pixels (227 plus the
            // two 22-pixel rows) above the new bottom, so it sits between Result Display and
            // Result Data.
            if (ResultConditionsExpanded)
            {
                rec.Height += 227;
                rec2 = rec;
                rec2.Y = rec2.Bottom - 271;
                rec2.Height = 227;
                rec2.Inflate(-2, -2);
                ResultRadioBounds = rec2;
            }
            // Assigned in both cases, so a collapsed panel has a zero-size rectangle.
            ResultRadioBounds = rec2;


            Rectangle rec4 = rec;
            // Bottom minus 44 is the second row from the bottom, whether or not the panel is
            // expanded.
            rec4.Y = rec4.Bottom - 44;
            rec4.Height = 22;
            rec4.Inflate(-2, -2);
            ResultFormButtonBounds = rec4;


            Rectangle rec3 = rec;
            rec3.Y = rec3.Bottom - 22;
            rec3.Height = 22;
            rec3.Inflate(-2, -2);
            BakeButtonBounds = rec3;

            // Writing the enlarged rectangle back makes the canvas draw and hit-test the component
            // at its full height.
            Bounds = rec;
        }

        /// <summary>
        /// オーバーライド内容設定
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="graphics"></param>
        /// <param name="channel"></param>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // The standard component is drawn first; the extras are drawn only on the Objects
            // channel, so they are painted once per redraw together with the component body.
            base.Render(canvas, graphics, channel);

            if (channel == GH_CanvasChannel.Objects)
            {
                //結果表示の描画
                GH_Capsule button = GH_Capsule.CreateTextCapsule(ResultButtonBounds, ResultButtonBounds, GH_Palette.Black, "Result Display", 2, 0);
                // Selection and lock state are passed on so the button shades like the component;
                // each capsule is disposed right after it is drawn.
                button.Render(graphics, Selected, Owner.Locked, false);
                button.Dispose();

                if (ResultConditionsExpanded)
                {
                    //Radioボタンの描画ボックス
                    GH_Capsule base_rec = GH_Capsule.CreateCapsule(ResultRadioBounds, GH_Palette.Normal);
                    base_rec.Render(graphics, Selected, Owner.Locked, false);
                    base_rec.Dispose();

                    //Radioボタンの描画
                    int x;
                    int y;
                    int Xbox;
                    int Ybox;
                    // Each index maps to a column (Xbox, 0 to 2) and a row (Ybox) of a
                    // three-column grid; e.g. i=9 gives Xbox=8%3=2 and Ybox=(8+6)/3=4, the third
                    // column of row 4, while i=23 falls to the last branch with Xbox=1, Ybox=7,
                    // beside the ReactionForce caption.
                    for (int i = 0; i < 24; i++)
                    {
                        // Stress items 0 to 4 fill rows 1 and 2, leaving row 0 for the caption.
                        if (0 <= i && i <= 4)
                        {
                            Xbox = i % 3;
                            Ybox = (i + 3) / 3;
                        }
                        else if (5 <= i && i <= 6)
                        {
                            // Value and Fill (5 and 6) go to row 0, columns 1 and 2, next to the
                            // Stress caption.
                            Xbox = (i - 1) % 3;
                            Ybox = (i - 1 - 3) / 3;
                        }
                        else if (7 <= i && i <= 14)
                        {
                            // Items 7 to 14 fill rows 4 to 6 starting at column 0.
                            Xbox = (i - 1) % 3;
                            Ybox = (i - 1 + 6) / 3;
                        }
                        else if (15 <= i && i <= 16)
                        {
                            // Value and Render (15 and 16) sit in row 3, columns 1 and 2, beside
                            // the Displacement caption.
                            Xbox = (i + 1) % 3;
                            Ybox = (i - 6) / 3;
                        }
                        else if (17 <= i && i <= 22)
                        {
                            // Items 17 to 22 fill rows 8 and 9.
                            Xbox = (i + 1) % 3;
                            Ybox = (i + 1 + 6) / 3;
                        }
                        else
                        {
                            Xbox = (i - 1) % 3;
                            Ybox = (i - 1) / 3;
                        }

                        // x is the column's left edge plus 8 pixels so the 12-pixel circle clears
                        // the panel edge, and y is the vertical centre of row Ybox.
                        x = ResultRadioBounds.X + Xbox * (ResultRadioBounds.Width / 3) + 8;
                        y = ResultRadioBounds.Y + 22 * Ybox + 11;

                        // The +2 and +4 shifts match the extra 2 and 4 pixels in the Displacement
                        // and ReactionForce caption offsets, keeping each group's radios level
                        // with its caption.
                        if (7 <= i && i <= 16)
                        {
                            y += 2;
                        }

                        if (17 <= i && i <= 23)
                        {
                            y += 4;
                        }

                        // Passing ResultRadioArea[i] by ref stores the hit square that
                        // RespondToMouseDown tests.
                        DrawRadioButton(graphics, new PointF(x, y), ResultRadioChecked[i], ref ResultRadioArea[i], ResultRadioName[i]);
                    }

                    Font baseFont = GH_FontServer.StandardAdjusted;

                    // Bold variant of the standard Grasshopper font at the same size.
                    Font captionFont = new Font(baseFont.FontFamily, baseFont.Size, FontStyle.Bold);


                    x = ResultButtonBounds.X + 3;
                    // ResultButtonBounds.Y + 22 equals the panel's top edge, so this caption lands
                    // in row 0; its underline is drawn 13 pixels below the text top.
                    y = ResultButtonBounds.Y + 22 + 3;
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x, y + 13), new Point(x + 32, y + 13));
                    graphics.DrawString("Stress", captionFont, Brushes.Black, x, y);

                    x = ResultButtonBounds.X + 3;
                    // 22 * 4 from the button top lands on panel row 3, and the line at y - 4 draws
                    // a full-width separator above the Displacement group.
                    y = ResultButtonBounds.Y + 22 * 4 + 5;
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x, y + 13), new Point(x + 71, y + 13));
                    graphics.DrawString("Displacement", captionFont, Brushes.Black, x, y);
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x - 1, y - 4), new Point(x + ResultButtonBounds.Width - 5, y - 4));

                    x = ResultButtonBounds.X + 3;
                    // 22 * 8 lands on panel row 7, the ReactionForce caption row.
                    y = ResultButtonBounds.Y + 22 * 8 + 7;
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x, y + 13), new Point(x + 73, y + 13));
                    graphics.DrawString("ReactionForce", captionFont, Brushes.Black, x, y);
                    graphics.DrawLine(new Pen(Brushes.DarkGray), new Point(x - 1, y - 4), new Point(x + ResultButtonBounds.Width - 5, y - 4));

                }

                //結果表示フォームの描画
                GH_Capsule resultform = GH_Capsule.CreateTextCapsule(ResultFormButtonBounds, ResultFormButtonBounds, GH_Palette.Brown, "Result Data", 2, 0);
                resultform.Render(graphics, Selected, Owner.Locked, false);
                resultform.Dispose();


                //Bakeボタン描画
                GH_Capsule bake = GH_Capsule.CreateTextCapsule(BakeButtonBounds, BakeButtonBounds, GH_Palette.White, "Bake", 2, 0);
                bake.Render(graphics, Selected, Owner.Locked, false);
                bake.Dispose();
            }
        }


        /// <summary>
        /// Radioボタンの描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="center"></param>
        /// <param name="check"></param>
        /// <param name="rec"></param>
        private void DrawRadioButton(Graphics graphics, PointF center, bool check, ref System.Drawing.Rectangle rec, string name)
        {
            // A 12-pixel black disk with an 8-pixel white centre forms the ring, and a 6-pixel
            // black dot marks the checked state, all centred on center.
            graphics.FillEllipse(Brushes.Black, center.X - 6, center.Y - 6, 12, 12);
            graphics.FillEllipse(Brushes.White, center.X - 4, center.Y - 4, 8, 8);

            if (check)
            {
                graphics.FillEllipse(Brushes.Black, center.X - 3, center.Y - 3, 6, 6);
            }

            // The label starts 10 pixels right of the centre and 8 pixels above it.
            graphics.DrawString(name, GH_FontServer.StandardAdjusted, Brushes.Black, center.X + 10, center.Y - 8);

            // Only the 12-by-12 square around the circle becomes the hit area, so clicking a label
            // does not toggle it.
            rec.Width = 12;
            rec.Height = 12;
            rec.X = (int)center.X - 6;
            rec.Y = (int)center.Y - 6;
        }





        /// <summary>
        /// 子コンポーネントのクリック応答
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {

            // Only left clicks are handled here; any other button goes to the base handler at the
            // end.
            if (e.Button == MouseButtons.Left)
            {
                //コントローラー開閉ボタン
                RectangleF rec = ResultButtonBounds;
                if (rec.Contains(e.CanvasLocation))
                {
                    // Collapsing clears every recorded hit square so hidden radios can no longer
                    // be hit; Layout then resizes the component and Invalidate repaints it.
                    ResultConditionsExpanded = !ResultConditionsExpanded;
                    if (!ResultConditionsExpanded)
                    {
                        Array.Clear(ResultRadioArea, 0, ResultRadioArea.Length);
                    }
                    Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }

                //RadioButton
                for (int i = 7; i < 14; i++)
                {
                    // Items 7 to 13 (DX to DXYZ) act as an exclusive group: a click flips the
                    // chosen item and clears the rest, so at most one stays on and clicking the
                    // checked one turns all of them off.
                    rec = ResultRadioArea[i];
                    if (rec.Contains(e.CanvasLocation))
                    {
                        // UpdateRender runs after the flags change, so it sees the new selection;
                        // Owner must be a SolverComponent for the cast to succeed.
                        ResultRadioChecked[i] = !ResultRadioChecked[i];

                        for (int j = 7; j < 14; j++)
                        {
                            if (i != j)
                            {
                                ResultRadioChecked[j] = false;
                            }
                        }

                        ((SolverComponent)Owner).UpdateRender();

                        Layout();
                        sender.Invalidate();
                        return GH_ObjectResponse.Handled;
                    }
                }

                // Items 0 to 6 toggle independently of one another.
                for (int i = 0; i < 7; i++)
                {
                    rec = ResultRadioArea[i];
                    if (rec.Contains(e.CanvasLocation))
                    {
                        ResultRadioChecked[i] = !ResultRadioChecked[i];

                        ((SolverComponent)Owner).UpdateRender();

                        Layout();
                        sender.Invalidate();
                        return GH_ObjectResponse.Handled;
                    }
                }

                // Items 14 to 23 also toggle independently, so N.D. (14) lies outside the
                // exclusive DX to DXYZ group.
                for (int i = 14; i < 24; i++)
                {
                    rec = ResultRadioArea[i];
                    if (rec.Contains(e.CanvasLocation))
                    {
                        ResultRadioChecked[i] = !ResultRadioChecked[i];

                        ((SolverComponent)Owner).UpdateRender();

                        Layout();
                        sender.Invalidate();
                        return GH_ObjectResponse.Handled;
                    }
                }


                //ResultForms　汎用解析結果表示コンポーネント
                rec = ResultFormButtonBounds;
                if (rec.Contains(e.CanvasLocation))
                {
                    // インスペクターウィンドウが閉じられている場合は再度開く
                    if (inputForm == null || inputForm.IsDisposed)
                    {
                        // A new form is created only when none exists or the previous one has been
                        // disposed; otherwise the existing form is reused.
                        inputForm = new SolverComponentInputForm(this);
                    }

                    // 非表示の場合は表示し、表示中の場合は前面に出す
                    if (!inputForm.Visible)
                    {
                        inputForm.Show();
                    }
                    else
                    {
                        // アクティブ化
                        inputForm.BringToFront();
                    }
                    return GH_ObjectResponse.Handled;
                }

                //便宜的にBake用ボタンとして設定
                rec = BakeButtonBounds;

                if (rec.Contains(e.CanvasLocation))
                {
                    // BakeFlag is true only while ExpireSolution(true) runs and is reset right
                    // after, so any check of it has to happen within that call.
                    BakeFlag = true;
                    Owner.ExpireSolution(true);
                    BakeFlag = false;

                    return GH_ObjectResponse.Handled;
                }
            }

            // Clicks outside every custom area get the standard component behaviour.
            return base.RespondToMouseDown(sender, e);
        }
    }
}
