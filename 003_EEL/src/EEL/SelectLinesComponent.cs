using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EEL.Properties;

namespace EEL
{
	public class SelectLinesComponent : GH_Component
	{
		public SelectLinesComponent()
		  : base("EEL Select Lines", "Select Lines",
			  "指定した座標値あるいは平面上にある線分を抽出するコンポーネント",
			  "EEL", "Utility")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.primary;

		public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			base.AppendMenuItems(menu);
			/// <seealso cref="WebsiteController"/>

			Menu_AppendSeparator(menu);
			Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSelectLinesComponentHelpMenu_Onclick);

			return true;
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// type subscript list
			pManager.AddLineParameter("Lines", "Lines", "線分 [m]", GH_ParamAccess.list);
			pManager.AddIntegerParameter("SelectType", "SelectType", "抽出したい座標値あるいは平面\n" +
								"X座標[m], Y座標[m], Z座標[m] : 始点と終点の両方が指定した座標値の線分を選択します。\n" +
								"サーフェス : 始点と終点の両方が指定したサーフェス上に存在する線分を選択します。\n" +
								"X座標範囲[m], Y座標範囲[m], Z座標範囲[m] : 始点と終点の両方が指定した範囲内の線分を選択します。", GH_ParamAccess.item);
			pManager.AddGenericParameter("Values", "Values", "座標値 [m]\n数値を入力してください。", GH_ParamAccess.list);
			pManager.AddSurfaceParameter("Surfaces", "Surfaces", "参照サーフェス [m]\nSelectTypeインプットでサーフェスを指定した場合に使用します。", GH_ParamAccess.list);

			pManager[1].Optional = true;
			pManager[2].Optional = true;
			pManager[3].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddLineParameter("SelectLines", "SelectLines", "抽出された線分 [m]", GH_ParamAccess.list);
			pManager.AddLineParameter("NotSelectLines", "NotSelectLines", "抽出されなかった線分 [m]", GH_ParamAccess.list);

			// The NotSelectLines output is hidden from the viewport preview by default.
			pManager.HideParameter(1);
		}

		/// <summary>
		/// <see cref="SelectPointComponent"/>を参照してください
		/// </summary>
		private void AddAutoGenerateInputs()
		{
			var doc = Instances.ActiveCanvas.Document;
			var paramController = new ComponentInputParamController(doc, this.Attributes, this.Params);

			// TypeSPin : valuelist
			// type subscript list
			paramController.AddParam(inputParamIndex : 1, paramType : AutoGenerateInputParam.SelectPointOrLineTypeValueList);
		}

		/// <summary>
		/// Runs ahead of every solve, so the selection-type value list is attached to input 1
		/// before its data is read.
		/// </summary>
		protected override void BeforeSolveInstance()
		{
			AddAutoGenerateInputs();
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// input data storage
			List<Line> lines = new List<Line>(); // param get
			// If SelectType has no data, the type stays LineSelectType.X.
			int type = (int)LineSelectType.X; // param get
			List<GH_ObjectWrapper> values = new List<GH_ObjectWrapper>(); // param get
			List<Surface> surfaces = new List<Surface>();

			// get idata
			if (!DA.GetDataList(0, lines)) { return; }
			DA.GetData(1, ref type);
			DA.GetDataList(2, values);
			DA.GetDataList(3, surfaces);

			// Types 0–2 and 4–6 share the generic Values input, so its description is rewritten on
			// each solve to say whether numbers or domains are expected. A mismatched item aborts
			// the solve with an exception before any output is set. An empty Values list passes,
			// since All is true for no items.
			bool typeXYZ = type == 0 || type == 1 || type == 2;
			if (typeXYZ)
			{
				this.Params.Input[2].Description = "座標値 [m]\n数値を入力してください。";
				if (!(values.All(x => x.Value is GH_Number)))
				{
					throw new Exception(EelErrorMessage.InvalidNumberToValueInput);
				}
			}

			bool typeRange = type == 4 || type == 5 || type == 6;
			if (typeRange)
			{
				this.Params.Input[2].Description = "座標値の範囲 [m]\nDomainを入力してください。";
				if (!(values.All(x => x.Value is GH_Interval)))
				{
					throw new Exception(EelErrorMessage.InvalidDomainToValueInput);
				}
			}

			// process main
			// 重複ライン整理
			List<Line> tempSortedLines = new List<Line>();
			List<bool> removed_line_check_list = Enumerable.Repeat(false, lines.Count).ToList();
			// Duplicate removal keeps the first occurrence: each line not yet flagged flags every
			// later line that matches it within the default threshold, not a user value. For lines
			// A, B, A′ with A′ matching A, index 2 is flagged at i = 0 and the result is A, B.
			for (int i = 0; i < lines.Count; i++)
			{
				if (removed_line_check_list[i])
					continue;
				for (int j = i + 1; j < lines.Count; j++)
				{
					if (EelGeometry.IsDuplicatedLines(lines[i], lines[j], Constants.DuplicateJudgeDefaultThreshold))
					{
						removed_line_check_list[j] = true;
					}
				}
				if (!removed_line_check_list[i])
				{
					tempSortedLines.Add(lines[i]);
				}
			}

			LineSelecter strategy;

			LineSelectType lineSelectType = (LineSelectType)type;
			var judgeSelectAreaBySurface = lineSelectType == LineSelectType.Surface;
			var judgeSelectAreaByTargetValues = (lineSelectType == LineSelectType.X || lineSelectType == LineSelectType.Y || lineSelectType == LineSelectType.Z);
			// Surface mode ignores Values; X, Y and Z get the raw numbers, and every other type is
			// treated as an interval mode and gets the domains.
			if (judgeSelectAreaBySurface)
			{
				strategy = new LineSelecter(tempSortedLines, surfaces);
			}
			else if (judgeSelectAreaByTargetValues)
			{
				var valuesList = values.Select(x => x.Value as GH_Number).Select(x => x.Value).ToList();
				strategy = new LineSelecter(tempSortedLines, (LineSelectType)type, valuesList);
			}
			else
			{
				var valuesList = values.Select(x => x.Value as GH_Interval).Select(x => x.Value).ToList();
				strategy = new LineSelecter(tempSortedLines, (LineSelectType)type, valuesList);
			}

			// Solve fills SelectedLines and NotSelectedLines, so it must run before either is
			// read.
			strategy.Solve();

			// set output
			DA.SetDataList(0, strategy.SelectedLines);
			DA.SetDataList(1, strategy.NotSelectedLines);
		}

		protected override Bitmap Icon
			=> Resources.SelectLines;

		public override Guid ComponentGuid => new Guid("1253126D-0CF9-4C68-B8BE-BA6A05968915");
	}
}
