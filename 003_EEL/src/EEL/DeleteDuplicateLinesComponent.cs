/*
 * A Grasshopper component that removes duplicate lines from a list. Two lines count as duplicates
 * when EelGeometry.IsDuplicatedLines says so for the given threshold. The list is scanned pairwise
 * and edited in place, so the first line of each duplicate group is kept and later matches are
 * removed. Its context menu links to the EEL reference pages through WebsiteController.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EEL
{
    public class DeleteDuplicateLinesComponent : GH_Component
    {
        private readonly double e = 1.0e-2; //許容差[m]

        public DeleteDuplicateLinesComponent() : base(
            "EEL Delete Duplicate Lines",
            "DDLines",
            "重複している線分を削除するコンポーネント",
            "EEL",
            "Utility")
        { }

        /// <summary>
        /// コンポーネントのメニューにリファレンスへのリンクを作る
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The base menu items come first, followed by a separator, and then the three EEL help
            // links.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator((System.Windows.Forms.ToolStrip)menu);

            GH_DocumentObject.Menu_AppendItem((System.Windows.Forms.ToolStrip)menu, "Open EEL Official Document", new System.EventHandler(WebsiteController.OpenWebSiteMenu_OnClick));
            GH_DocumentObject.Menu_AppendItem((System.Windows.Forms.ToolStrip)menu, "Open EEL Component Index", new System.EventHandler(WebsiteController.OpenComponentIndexMenu_OnClick));
            GH_DocumentObject.Menu_AppendItem((System.Windows.Forms.ToolStrip)menu, "Open EEL Component Help", new System.EventHandler(WebsiteController.OpenDeleteDuplicateLinesComponentHelpMenu_Onclick));
            return true;
        }

        /// <summary>
        /// インプットを登録する
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "Line", "線分 [m]", GH_ParamAccess.list);
            // The threshold has a default value, so the component still runs when nothing is
            // connected to it.
            pManager.AddNumberParameter("Threshold", "Threshold", "しきい値[m]\n始点と終点の節点間距離がしきい値未満の時に重複していると判定されます。", GH_ParamAccess.item, Constants.DuplicateJudgeDefaultThreshold);
        }

        /// <summary>
        /// アウトプットを登録する
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "Line", "重複を削除した線分 [m]", GH_ParamAccess.list);
        }

        /// <summary>
        /// このコンポーネントインスタンスの初回かつ唯一の解を
        /// 指定されたデータアクセスオブジェクトの
        /// 現在の内容を使用して計算
        /// </summary>
        /// <param name="DA">このコンポーネントインスタンスの入力および出力パラメータへのアクセスを提供するオブジェクト</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> line = new List<Line>();
            if (!DA.GetDataList(0, line)) return;

            // This starts at the default threshold, and GetData replaces it only when a value is
            // actually supplied.
            double j = Constants.DuplicateJudgeDefaultThreshold;
            DA.GetData(1, ref j);

            // The list shrinks while it is scanned, so line.Count is read again on every pass and
            // i always points at a surviving line. For example, with A, B, A' (A' duplicating A),
            // when i=0 the scan removes A' and B and A remain.
            for (int i = 0; i < line.Count; i++)
            {
                for (int k = 0; k < line.Count; k++)
                {
                    if (i != k)
                    {
                        if (EelGeometry.IsDuplicatedLines(line[i], line[k], j))
                        {
                            line.RemoveAt(k);
                            // RemoveAt shifts the later lines down one slot, so k steps back to
                            // test the line that moved into the removed slot.
                            k--;
                        }
                    }
                }
            }

            DA.SetDataList(0, line);

        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Properties.Resources.DDLines;

        public override Guid ComponentGuid => new System.Guid("{4F492B11-8517-4BE9-BDAF-8E304A056F7E}");
    }
}
