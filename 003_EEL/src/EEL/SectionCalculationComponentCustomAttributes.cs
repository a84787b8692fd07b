/*
 * Extends a Grasshopper component's box on the canvas with three stacked buttons below the
 * standard body. Stress Display and Allowable Stress Ratio Display each open or close a panel of
 * labelled radio marks, and Result Data opens a results window. Layout grows Bounds and stores
 * each button and panel rectangle, Render draws them from those rectangles and records each mark's
 * 12-pixel hit square, and RespondToMouseDown tests clicks against the stored rectangles. The
 * boolean arrays hold the mark states, and flipping one expires the owner's solution so the
 * component recomputes with the new selection.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Collections;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    public class SectionCalculationComponentCustomAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
    {
        //Resultボタンメソッドの定義＋「展開中」フィールドの定義
        private Rectangle ResultButtonBounds { get; set; }
        /// <summary>
        /// Whether the Stress Display panel of seven marks is shown; Layout adds 70 pixels of
        /// height when true, and RespondToMouseDown flips it.
        /// </summary>
        private bool ResultConditionsExpanded = false;

        /// <summary>
        /// Only assigned while the panel is expanded; the old value stays after collapse, but
        /// Render draws the panel only when expanded.
        /// </summary>
        private Rectangle ResultRadioBounds { get; set; }

        /// <summary>
        /// ブールリストで、ラジオボタンの状態を保存する。
        /// </summary>
        public bool[] ResultRadioChecked { get; set; } = new bool[7];

        /// <summary>
        /// ラジオボタンの名前リスト
        /// </summary>
        public string[] ResultRadioName { get; set; } = new string[] { "Sax", "Ty", "Tz", "Sby", "Sbz", "Fill", "Value" };


        /// <summary>
        /// Hit squares for the seven Stress Display marks, filled by DrawRadioButton during Render
        /// and emptied by each Layout. Indexes match ResultRadioChecked and ResultRadioName, and
        /// all three must keep the same length because RespondToMouseDown indexes this array by the
        /// ResultRadioChecked count.
        /// </summary>
        private Rectangle[] ResultRadioArea = new Rectangle[7];


        /// <summary>
        /// このコンポーネントに関する入力条件。
        /// </summary>
        public SectionCalculationCondition Condition
        {
            get
            {
                return condition;
            }
        }

        /// <summary>
        /// このコンポーネントに関する入力条件のフィールド
        /// </summary>
        private SectionCalculationCondition condition;

        /// <summary>
        /// ベイクボタンの配置場所
        /// </summary>
        private Rectangle BakeButtonBounds { get; set; }

        /// <summary>
        /// Stress ratioボタンの有効無効を切り替える。
        /// </summary>
        private bool StressRatioAreaExpanded { get; set; }

        /// <summary>
        /// Stress ratioボタンの配置場所
        /// </summary>
        private Rectangle StressRatioButtonBound { get; set; } = Rectangle.Empty;

        /// <summary>
        /// 許容応力度比のラジオボタン領域の配置場所
        /// </summary>
        private Rectangle StressRatioRadioBound { get; set; } = Rectangle.Empty;

        /// <summary>
        /// ラジオボタンの配置場所を参照するリスト
        /// </summary>
        private Rectangle[] StressRatioRadioButtonAreas { get; set; } = new Rectangle[9];
        /// <summary>
        /// ラジオボタンの名前リスト
        /// </summary>
        private string[] StressRatioRadioButtonNames { get; } = new string[] { "N", "Qy", "Qz", "My", "Mz", "NMyMz", "Combi", "Fill", "Value" };
        /// <summary>
        /// ブールリストで、ラジオボタンの状態を保存する。
        /// </summary>
        public bool[] StressRatioRadioButtonChecked { get; set; } = new bool[9];

        /// <summary>
        /// 計算結果フォームを開くボタンの配置場所
        /// </summary>
        private Rectangle ResultFormButtonBounds { get; set; }

        /// <summary>
        /// The results window, created on the first Result Data click and built again if it has
        /// been disposed.
        /// </summary>
        public SectionCalculationComponentResultForm inputForm;

        /// <summary>ベイクするか</summary>
        public bool BakeFlag;

        public SectionCalculationComponentCustomAttributes(GH_Component owner)
            : base(owner)
        {
            // Created once here; Condition has no setter, so this is the only object it returns.
            condition = new SectionCalculationCondition();
        }

        protected override void Layout()
        {
            // Fresh empty arrays mean no mark can be clicked until Render draws it again, so a
            // collapsed panel, which is not drawn, leaves no clickable squares;
            // RectangleF.Contains is false for a zero-size rectangle.
            StressRatioRadioButtonAreas = new Rectangle[9];
            ResultRadioArea = new Rectangle[7];

            //ボタン合計数
            int BUTTONAREA = 3;
            int buttomHeight = 22;

            base.Layout();
            var baseRectangle = GH_Convert.ToRectangle(Bounds);
            // Room for three 22-pixel buttons under the base body; for example, a body 100 pixels
            // high becomes 166.
            baseRectangle.Height += buttomHeight * BUTTONAREA;

            //Stress Displayボタン
            var layout = baseRectangle;
            // The top button starts 66 above the new bottom, right under the body; Inflate(-2, -2)
            // trims 2 pixels from each side, leaving a 4-pixel gap between buttons.
            layout.Y = layout.Bottom - buttomHeight * 3;
            layout.Height = buttomHeight;
            layout.Inflate(-2, -2);
            ResultButtonBounds = layout;


            var roundLayout = new Rectangle(0, 0, 0, 0);
            if (ResultConditionsExpanded)
            {
                baseRectangle.Height += 70;

                roundLayout = baseRectangle;
                // Bottom minus 66 minus 48 equals the old bottom minus 44, since 70 - 22 = 48,
                // which is just under the Stress Display button. Example: body 0..100, bottom 236
                // after both additions, so Y = 122 and the panel spans 122..192 before inflating.
                roundLayout.Y = roundLayout.Bottom - 22 * 3 - 48;
                roundLayout.Height = 70;
                roundLayout.Inflate(-2, -2);
                ResultRadioBounds = roundLayout;
            }

            //Stress ratioボタン
            layout = baseRectangle;
            // Measured from the current bottom, so it sits below the Stress Display panel when
            // that panel is open (192 in the example).
            layout.Y = layout.Bottom - buttomHeight * 2;
            layout.Height = buttomHeight;
            layout.Inflate(-2, -2);
            StressRatioButtonBound = layout;

            roundLayout = new Rectangle(0, 0, 0, 0);
            if (StressRatioAreaExpanded)
            {
                baseRectangle.Height += 70;

                roundLayout = baseRectangle;
                // Same arithmetic: with both panels open the bottom is 306, giving a panel at
                // 214..284, between the Stress Ratio button and the Result Data button.
                roundLayout.Y = roundLayout.Bottom - 22 * 2 - 48;
                roundLayout.Height = 70;
                roundLayout.Inflate(-2, -2);
                StressRatioRadioBound = roundLayout;
            }


            //Result Dataボタン
            var layoutSection = baseRectangle;
            layoutSection.Y = layoutSection.Bottom - buttomHeight;
            layoutSection.Height = buttomHeight;
            layoutSection.Inflate(-2, -2);
            ResultFormButtonBounds = layoutSection;
            // Writing back the enlarged rectangle makes the canvas draw and hit-test the whole
            // extended box.
            Bounds = baseRectangle;

        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            // Buttons are drawn only on the Objects channel, after the base has drawn the standard
            // body.
            if (channel == GH_CanvasChannel.Objects)
            {
                //ボタン合計数
                int BUTTONAREA = 3;
                int buttomHeight = 22;

                //Stress Displayボタン
                GH_Capsule buttonResult = GH_Capsule.CreateTextCapsule(this.ResultButtonBounds, this.ResultButtonBounds, GH_Palette.Grey, "Stress Display", 2, 0);
                buttonResult.Render(graphics, Selected, Owner.Locked, false);
                buttonResult.Dispose();

                if (ResultConditionsExpanded)
                {
                    GH_Capsule roundCondition = GH_Capsule.CreateCapsule(this.ResultRadioBounds, GH_Palette.White);
                    roundCondition.Render(graphics, Selected, Owner.Locked, false);
                    roundCondition.Dispose();

                    //ラジオボタン合計数
                    for (int i = 0; i < ResultRadioArea.Length; i++)
                    {
                        //横の左踏み分
                        int widthArea = (i + BUTTONAREA) % 3;
                        //縦方向の決定
                        int heightArea = i / 3;

                        // (i + 3) % 3 equals i % 3, giving three columns, and i / 3 gives the row.
                        // Example: i = 5 is column 2, row 1, centred 8 pixels in from the column's
                        // left edge and 22 + 11 pixels below the panel top. Index 6, the seventh
                        // mark, starts row 2.
                        int centerx = ResultRadioBounds.X + widthArea * (ResultRadioBounds.Width / BUTTONAREA) + 8;
                        int centery = ResultRadioBounds.Y + buttomHeight * heightArea + 11;

                        // Passing the array slot by ref stores this mark's hit square for
                        // RespondToMouseDown.
                        DrawRadioButton(graphics, new PointF(centerx, centery), ResultRadioChecked[i],ref this.ResultRadioArea[i], this.ResultRadioName[i]);
                    }
                }

                GH_Capsule buttonShear = GH_Capsule.CreateTextCapsule(this.StressRatioButtonBound, this.StressRatioButtonBound, GH_Palette.Grey, "Allowable Stress Ratio Display", 2, 0);
                buttonShear.Render(graphics, Selected, Owner.Locked, false);
                buttonShear.Dispose();

                if (this.StressRatioAreaExpanded)
                {
                    GH_Capsule roundSheear = GH_Capsule.CreateCapsule(this.StressRatioRadioBound, GH_Palette.White);
                    roundSheear.Render(graphics, Selected, Owner.Locked, false);
                    roundSheear.Dispose();


                    //ラジオボタン合計数
                    for (int i = 0; i < StressRatioRadioButtonAreas.Length; i++)
                    {
                        //横の左踏み分
                        int widthArea = (i + BUTTONAREA) % 3;
                        //縦方向の決定
                        int heightArea = i / 3;

                        // Same grid for nine marks, which fill three rows of three.
                        int centerx = this.StressRatioRadioBound.X + widthArea * (this.StressRatioRadioBound.Width / BUTTONAREA) + 8;
                        int centery = this.StressRatioRadioBound.Y + buttomHeight * heightArea + 11;

                        DrawRadioButton(graphics, new PointF(centerx, centery), this.StressRatioRadioButtonChecked[i],ref this.StressRatioRadioButtonAreas[i], this.StressRatioRadioButtonNames[i]);
                    }
                }


                GH_Capsule buttonSection = GH_Capsule.CreateTextCapsule(this.ResultFormButtonBounds, this.ResultFormButtonBounds, GH_Palette.Blue, "Result Data", 2, 0);
                buttonSection.Render(graphics, Selected, Owner.Locked, false);
                buttonSection.Dispose();
            }
        }

        /// <summary>
        /// Draws a 12-pixel black disc with an 8-pixel white centre, giving a 2-pixel ring, then a
        /// 6-pixel black dot when checked, and the label 10 pixels to the right. It then sets rec
        /// to the 12-by-12 square around the centre, which is the area a click must land in.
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
            // Tests run in order: Stress Display button, its marks, Stress Ratio button, its
            // marks, then Result Data; the first hit is handled and the method returns.
            if (e.Button == MouseButtons.Left)
            {
                if (((RectangleF)ResultButtonBounds).Contains(e.CanvasLocation))
                {
                    ResultConditionsExpanded = !ResultConditionsExpanded;
                    // Layout must run again before Invalidate so the grown or shrunk Bounds is
                    // drawn; the mark squares stay empty until Render fills them.
                    Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }

                for (int i = 0; i < ResultRadioChecked.Length; i++)
                {
                    if (((RectangleF)ResultRadioArea[i]).Contains(e.CanvasLocation))
                    {
                        // Each click flips only this entry and the others keep their state, so
                        // several marks can be checked at once.
                        ResultRadioChecked[i] = !ResultRadioChecked[i];
                        Layout();                   
                        sender.Invalidate();
                        // Expiring the solution makes the owner recompute with the changed
                        // selection.
                        Owner.ExpireSolution(true);
                        return GH_ObjectResponse.Handled;
                    }
                }
                //Stress ratioボタン押された時の処理
                if (((RectangleF)StressRatioButtonBound).Contains(e.CanvasLocation))
                {
                    StressRatioAreaExpanded = !StressRatioAreaExpanded;
                    Layout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;
                }

                for (int i = 0; i < StressRatioRadioButtonAreas.Length; i++)
                {
                    if (((RectangleF)StressRatioRadioButtonAreas[i]).Contains(e.CanvasLocation))
                    {
                        StressRatioRadioButtonChecked[i] = !StressRatioRadioButtonChecked[i];
                        Layout();
                        sender.Invalidate();
                        Owner.ExpireSolution(true);
                        return GH_ObjectResponse.Handled;
                    }
                }

                //Result Dataボタン押された時の処理
                if (((RectangleF)ResultFormButtonBounds).Contains(e.CanvasLocation))
                {
                    // A closed form is disposed, so a new one is built, receiving this instance.
                    if (this.inputForm == null || this.inputForm.IsDisposed)
                    {
                        this.inputForm = new SectionCalculationComponentResultForm(this);
                    }

                    // Shows a hidden form, otherwise just raises the one already open.
                    if (!this.inputForm.Visible)
                    {
                        this.inputForm.Show();
                    }
                    else
                    {
                        this.inputForm.BringToFront();
                    }
                    return GH_ObjectResponse.Handled;
                }
            }
            // Reached by any click that no button handled, including buttons other than the left
            // one, which still expires the solution before the base handling.
            Owner.ExpireSolution(true);
            return base.RespondToMouseDown(sender, e);
        }
    }
}
