/*
 * Packs four finishing offsets for an RC member's top, bottom, left and right into one four-number
 * list for a downstream beam component. Each input left unconnected stays at 0, so the output
 * always has exactly four entries.
 */
using EEL.Properties;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EEL
{
	public class FinishingComponent : GH_Component
	{
		public FinishingComponent()
		  : base("EEL Finishing", "Finishing",
				"構造モデルのRC部材のフカシ寸法を設定するコンポーネント",
				"EEL", "Model")
		{
		}

		public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			base.AppendMenuItems(menu);
			/// <seealso cref="WebsiteController"/>

			Menu_AppendSeparator(menu);
			Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenFinishingComponentHelpMenu_Onclick);

			return true;
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddNumberParameter("Top", "Top[m]", "天端の仕上げ寸法 [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Bottom", "Bottom[m]", "下端の仕上げ寸法 [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Left", "Left[m]", "左端の仕上げ寸法 [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Right", "Right[m]", "右端の仕上げ寸法 [m]", GH_ParamAccess.item);
			// Marking all four optional lets the component solve with none connected, producing
			// {0, 0, 0, 0}.
			pManager[0].Optional = true;
			pManager[1].Optional = true;
			pManager[2].Optional = true;
			pManager[3].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddNumberParameter("Finishing", "Finishing", "仕上げ情報\nBeamElementコンポーネントのFinishingインプットに接続してください。", GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// Zero is the fallback for any unconnected side, since GetData leaves the variable
			// untouched when there is no data.
			double top = 0; double bottom = 0; double left = 0; double right = 0;
			DA.GetData(0, ref top);
			DA.GetData(1, ref bottom);
			DA.GetData(2, ref left);
			DA.GetData(3, ref right);

			// Position carries the meaning: index 0 top, 1 bottom, 2 left, 3 right, so a consumer
			// must read the list in the same order; for example, only Top = 0.05 gives {0.05, 0,
			// 0, 0}.
			List<double> dat = new List<double>(4) { top, bottom, left, right };

			DA.SetDataList(0, dat);
			return;
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override Bitmap Icon => Resources.EEL_finishing;

		public override Guid ComponentGuid => new Guid("831C4F56-20B8-4443-ABDD-CE458D2B34A5");
	}
}
