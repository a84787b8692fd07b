/*
 * Removes near-coincident points from a list and returns the rest in their original order. Points
 * are visited in list order, and each point still present deletes every other point judged a
 * duplicate of it, so of two duplicates the earlier-visited one is kept. The threshold input falls
 * back to the shared default constant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using EEL.Properties;
using Rhino.Geometry;

namespace EEL
{
	public class DeleteDuplicatePointsComponent : GH_Component
	{
		public DeleteDuplicatePointsComponent()
		  : base("EEL Delete Duplicate Points", "DDPoints",
			  "重複している点を削除するコンポーネント",
			  "EEL", "Utility")
		{
		}

		public override bool AppendMenuItems(ToolStripDropDown menu)
		{
			base.AppendMenuItems(menu);
			/// <seealso cref="WebsiteController"/>

			Menu_AppendSeparator(menu);
			Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenDeleteDuplicatePointsComponentHelpMenu_Onclick);

			return true;
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPointParameter("Point", "Point", "点 [m]", GH_ParamAccess.list);
			pManager.AddNumberParameter("Threshold", "Threshold", "しきい値[m]\n節点間距離がしきい値未満の時に重複していると判定されます。", GH_ParamAccess.item, Constants.DuplicateJudgeDefaultThreshold);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPointParameter("Point", "Point", "重複を削除した点 [m]", GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<Point3d> points = new List<Point3d>();
			if (!DA.GetDataList<Point3d>(0, points)) { return; }
			double threshold = Constants.DuplicateJudgeDefaultThreshold;
			// GetData leaves threshold unchanged when input 1 has no data, so the default still
			// applies.
			DA.GetData(1, ref threshold);

			for (int i = 0; i < points.Count; i++)
			{
				for (int j = 0; j < points.Count; j++)
				{
					// Skipping j == i keeps point i from being compared with itself and removed.
					if (i == j)
						continue;
					var p1 = points[i];
					var p2 = points[j];

					// 重複している点を削除
					if (EelGeometry.IsDuplicatedPoints(p1, p2, threshold))
					{
						// After removing index j the next element slides into slot j, so j is
						// decremented to test that element too; with points A, B, C where B
						// duplicates A, removing B at j = 1 moves C to index 1, which is then
						// checked.
						points.RemoveAt(j); j--;
					}
				}

			}

			DA.SetDataList(0, points);
			return;
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override Bitmap Icon
			=> Resources.DDPoints;

		public override Guid ComponentGuid => new Guid("67959644-7438-49DE-905C-F9994C3788CB");
	}

}
