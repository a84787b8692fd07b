/*
 * Custom Grasshopper canvas attributes that grow a component's box with extra rows: an "Input
 * Data" button, a "Model Display" header that expands a two-column grid of twelve toggle radio
 * buttons, and a "Bake" button. Layout computes every rectangle, Render draws them on the Wires
 * channel and records each radio's hit rectangle, and RespondToMouseDown tests clicks against
 * those same rectangles. Radio and Bake clicks expire the owner's solution so it solves again, and
 * the condition object carries the bake flag and the export settings used by the file-writing
 * method.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

using Rhino.Geometry;

using RCBeam;

namespace EEL
{
	public class AssembleCustomAttributes : GH_ComponentAttributes
	{
		private Rectangle ModelButtonBounds { get; set; }
		private Rectangle ModelRadioBounds { get; set; }
		private Rectangle OutputButtonBounds { get; set; }
		private Rectangle BakeButtonBounds { get; set; }

		/// <summary>
		/// Toggled by clicks on the Model Display header; when false the radio grid gets no area
		/// and is neither drawn nor hit-tested.
		/// </summary>
		private bool ModelConditionsExpanded;
		private Rectangle showButtonBounds;
		private Rectangle ViewButtonBounds;
		public AssembleComponentInputForm inputForm;

		/// <summary>
		/// Parallel to ModelRadioName and ModelRadioArea by index, and all three must hold
		/// rowButton * colButton entries (2 * 6 = 12), since the draw and click loops index them up
		/// to that count; only the first two start checked.
		/// </summary>
		public bool[] ModelRadioChecked
		= new bool[] { true,true,false,false,false,
			false,false,false,false,false,
			false,false };
		public string[] ModelRadioName
		= new string[] { "Model","Support","Node No","Element No","Material Name",
			"Section Name","Coordinate","Render","Load","Floor No",
			"Length","Element Type" };
		/// <summary>
		/// Filled by DrawRadioButton during Render, so click testing uses the positions from the
		/// last drawn frame.
		/// </summary>
		private Rectangle[] ModelRadioArea = new Rectangle[12];
		/// <summary>
		/// Used as the number of columns across (column = i % rowButton), while colButton gives the
		/// number of rows.
		/// </summary>
		private int rowButton = 2;
		private int colButton = 6;

		public System.Collections.Generic.List<Line> lines;
		public System.Collections.Generic.List<Mesh> meshes;

		public GHtoMIDASCondition Condition
		{
			get { return condition; }
		}
		private GHtoMIDASCondition condition;
		/// <summary>
		/// Set on the first Render from the canvas's form and kept afterwards.
		/// </summary>
		public Form CanvasOwner { get; private set; }

		public AssembleCustomAttributes(GH_Component owner) : base(owner)
		{
			this.condition = new GHtoMIDASCondition();
			this.CanvasOwner = null;
		}

		//Customization
		protected override void Layout()
		{
			base.Layout();

			// Adds one 22-pixel strip under the base layout for the Input Data button; the button
			// takes the bottom 24 pixels, shrunk by 2 on each side to 20 high.
			Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
			rec0.Height += 22;

			showButtonBounds = rec0;
			showButtonBounds.Y = showButtonBounds.Bottom - 24;
			showButtonBounds.Height = 24;
			showButtonBounds.Inflate(-2, -2);

			Bounds = rec0;

			//モデル
			Rectangle rec1 = GH_Convert.ToRectangle(Bounds);
			// Adds two 22-pixel rows: the first holds the Model Display header, the last holds the
			// Bake button.
			rec1.Height += 44;

			Rectangle recHeader = rec1;
			recHeader.Y = recHeader.Bottom - 44;
			recHeader.Height = 22;
			recHeader.Inflate(-2, -2);

			ModelButtonBounds = recHeader;

			// With six rows of 22 pixels plus 2, the expanded grid is 134 pixels tall and sits
			// between the header and the Bake row, since its top is the bottom minus 134 minus the
			// 22-pixel Bake row.
			int radioEx = colButton * 22 + 2;
			Rectangle radio = new Rectangle(0, 0, 0, 0);
			if (ModelConditionsExpanded)
			{
				rec1.Height += radioEx;
				radio = rec1;
				radio.Y = radio.Bottom - radioEx - 22;
				radio.Height = radioEx;
				radio.Inflate(-2, -2);
				ModelRadioBounds = radio;
			}
			// When collapsed this leaves an empty rectangle, so nothing is drawn or clickable
			// there.
			ModelRadioBounds = radio;

			//ボタン前フォーマット
			Rectangle recButton = rec1;
			recButton.Y = recButton.Bottom - 22;
			recButton.Height = 22;
			recButton.Inflate(-2, -2);

			BakeButtonBounds = recButton;

			Bounds = rec1;

		}

		protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
		{
			if (CanvasOwner == null)
			{
				CanvasOwner = canvas.FindForm();
			}
			base.Render(canvas, graphics, channel);
			if (channel == GH_CanvasChannel.Wires)
			{
				//モデル
				GH_Capsule capsule1 = GH_Capsule.CreateTextCapsule(this.ModelButtonBounds, this.ModelButtonBounds, GH_Palette.Grey, "Model Display", 2, 0);
				capsule1.Render(graphics, Selected, Owner.Locked, false);
				capsule1.Dispose();

				//Model条件のボタンたちがExpandしているとき
				if (ModelConditionsExpanded)
				{
					GH_Capsule radioConditions = GH_Capsule.CreateCapsule(this.ModelRadioBounds, GH_Palette.Normal);
					radioConditions.Render(graphics, Selected, Owner.Locked, false);
					radioConditions.Dispose();

					// For example, i = 5 gives column 1 and row 2, so the centre is half the grid
					// width plus 8 from the left and 2 * 22 + 11 = 55 from the top.
					for (int i = 0; i < rowButton * colButton; i++)
					{
						int isX = (i + rowButton) % rowButton;
						int isY = i / rowButton;

						int centerX = ModelRadioBounds.X + isX * (ModelRadioBounds.Width / rowButton) + 8;
						int centerY = ModelRadioBounds.Y + 22 * isY + 11;

						PointF center = new PointF(centerX, centerY);

						DrawRadioButton(graphics, center, ModelRadioChecked[i], ref ModelRadioArea[i], ModelRadioName[i]);
					}

				}

				//ビューアー表示ボタン
				GH_Capsule capsule2 = GH_Capsule.CreateTextCapsule(this.showButtonBounds, this.showButtonBounds, GH_Palette.Blue, "Input Data", 2, 0);
				capsule2.Render(graphics, Selected, Owner.Locked, false);
				capsule2.Dispose();

				GH_Capsule capsule4 = GH_Capsule.CreateTextCapsule(this.BakeButtonBounds, this.BakeButtonBounds, GH_Palette.Pink, "Bake", 2, 0);
				capsule4.Render(graphics, Selected, Owner.Locked, false);
				capsule4.Dispose();
			}
		}

		/// <summary>
		/// ラジオボタン描写
		/// </summary>
		private void DrawRadioButton(Graphics graphics, PointF center, bool check, ref Rectangle rec, string name)
		{
			graphics.FillEllipse(Brushes.Black, (float)center.X - 6, (float)center.Y - 6, 12, 12);
			graphics.FillEllipse(Brushes.White, (float)center.X - 4, (float)center.Y - 4, 8, 8);
			if (check)
			{

				graphics.FillEllipse(Brushes.Black, (float)center.X - 3, (float)center.Y - 3, 6, 6);
			}
			graphics.DrawString(name,
				GH_FontServer.StandardAdjusted, //グラフィックスのフォント
				Brushes.Black,                //色
				(float)center.X + 10,
				(float)center.Y - 8);

			rec.Width = 12;
			rec.Height = 12;
			rec.X = (int)center.X - 6;
			rec.Y = (int)center.Y - 6;
		}

		public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			if (e.Button == MouseButtons.Left)
			{
				var recF = (RectangleF)this.ModelButtonBounds;
				if (recF.Contains(e.CanvasLocation))
				{
					// Layout must run again because expanding or collapsing changes the
					// component's height.
					this.ModelConditionsExpanded = !this.ModelConditionsExpanded;
					Layout();
					sender.Invalidate();
					return GH_ObjectResponse.Handled;
				}
				else if (this.ModelConditionsExpanded)
				{
					for (int i = 0; i < rowButton * colButton; i++)
					{
						recF = (RectangleF)ModelRadioArea[i];
						if (recF.Contains(e.CanvasLocation))
						{
							this.ModelRadioChecked[i] = !this.ModelRadioChecked[i];
							Layout();
							sender.Invalidate();
							// Expiring with recompute lets the owner solve again with the changed
							// display flags.
							Owner.ExpireSolution(true);
							return GH_ObjectResponse.Handled;
						}
					}

				}

				recF = (RectangleF)showButtonBounds;
				if (recF.Contains(e.CanvasLocation))
				{
					// Reuses the open window and only builds a new one once it has been closed and
					// disposed; owning it by the canvas form keeps it above the canvas.
					if (inputForm == null || inputForm.IsDisposed)
					{
						inputForm = new AssembleComponentInputForm(this);
						inputForm.Owner = sender.FindForm();
					}
					if (!inputForm.Visible)
					{
						inputForm.Show();
					}
					else
					{
						inputForm.BringToFront();
					}
					return GH_ObjectResponse.Handled;
				}

				
				recF = (RectangleF)BakeButtonBounds;
				if (recF.Contains(e.CanvasLocation))
				{
					// The flag is true only for the duration of this ExpireSolution call, so the
					// owner must read it during the solve that this call starts.
					condition.BakeFlag = true;
					Owner.ExpireSolution(true);
					condition.BakeFlag = false;
					return GH_ObjectResponse.Handled;
				}
			}

			// Clicks outside the custom buttons, and any non-left clicks, go to the default
			// handling.
			return base.RespondToMouseDown(sender, e);
		}

		/// <summary>
		/// Asks for a target file, then passes the same file name, output toggles and units to each
		/// writer, and confirms with a message box; it runs only after OK and when MidasData is
		/// set.
		/// </summary>
		private void OnClickOutputButton()
		{
			SaveFileDialog sfd = new SaveFileDialog()
			{
				FileName = "EEL出力",
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
				Title = "ファイルを指定してください。",
				RestoreDirectory = true
			};
			DialogResult dr = sfd.ShowDialog();

			if (dr == DialogResult.OK && condition.MidasData != null)
			{
				condition.MidasData.WriteMidas(
					sfd.FileName,
					condition.OutputNode,
					condition.OutputElement,
					condition.OutputMaterial,
					condition.OutputSeciton,
					condition.OutputBoundary,
					condition.OutputLoad,
					condition.InputForceUnit,
					condition.InputSizeUnit,
					condition.OutputForceUnit,
					condition.OutputSizeUnit, true);

				condition.STBData.WriteSTB(sfd.FileName,
					condition.OutputNode,
					condition.OutputElement,
					condition.OutputMaterial,
					condition.OutputSeciton,
					condition.OutputBoundary,
					condition.OutputLoad,
					condition.InputForceUnit,
					condition.InputSizeUnit,
					condition.OutputForceUnit,
					condition.OutputSizeUnit, true);

				condition.STBData.WriteSTB14(sfd.FileName,
					condition.OutputNode,
					condition.OutputElement,
					condition.OutputMaterial,
					condition.OutputSeciton,
					condition.OutputBoundary,
					condition.OutputLoad,
					condition.InputForceUnit,
					condition.InputSizeUnit,
					condition.OutputForceUnit,
					condition.OutputSizeUnit, true);


				condition.CEDXMData.WriteSTB(sfd.FileName,
					condition.OutputNode,
					condition.OutputElement,
					condition.OutputMaterial,
					condition.OutputSeciton,
					condition.OutputBoundary,
					condition.OutputLoad,
					condition.InputForceUnit,
					condition.InputSizeUnit,
					condition.OutputForceUnit,
					condition.OutputSizeUnit, true);

				// This writer takes only the output toggles, without the unit settings.
				condition.SNAPData.WriteSNAP(sfd.FileName,
					condition.OutputNode,
					condition.OutputElement,
					condition.OutputMaterial,
					condition.OutputSeciton,
					condition.OutputBoundary,
					condition.OutputLoad,true);

				MessageBox.Show("出力しました。");
			}
		}

		private void OnClickBakeButton()
		{
			
		}
	}
}
