using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using static EEL.AssembleComponent;

namespace EEL
{
    /// <summary>
    /// 床荷重情報コンポーネント
    /// The loads themselves come from the FloorLoadList row named by LoadName; Assemble looks it up and spreads the
    /// floor onto the beams along its edges.
    /// </summary>
    public class FloorLoadComponent : GH_Component
    {
        /// <summary>
        /// Registers under "EEL" / "Load" beside the uniform load component.
        /// </summary>
        public FloorLoadComponent()
          : base("EEL Floor Load",
                 "Floor Load",
                 ComponentDescription.FloorLoad.Description,
                 "EEL", "Load")
        { }

        /// <summary>
        /// 自作コンポーネント右クリック時の処理
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenFloorLoadComponentHelpMenu_Onclick);
            Menu_AppendItem(menu, "Open EEL Floor Load List Page", WebsiteController.OpenFloorLoadListPageMenu_Onclick);
            return true;
        }

        /// <summary>
        /// インプット情報の登録
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "Brep", ComponentDescription.FloorLoad.Brep, GH_ParamAccess.list);
            pManager.AddIntegerParameter("FloorLoadType", "FloorLoadType", ComponentDescription.FloorLoad.FloorLoadType, GH_ParamAccess.item);
            pManager.AddIntegerParameter("FloorLoadDirection", "FloorLoadDirection", ComponentDescription.FloorLoad.FloorLoadDirection, GH_ParamAccess.item);
            pManager.AddIntegerParameter("BeamCount", "BeamCount", ComponentDescription.FloorLoad.BeamCount, GH_ParamAccess.item);
            pManager.AddIntegerParameter("BeamDirection", "BeamDirection", ComponentDescription.FloorLoad.BeamDirection, GH_ParamAccess.item);
            pManager.AddNumberParameter("BeamLoad", "BeamLoad", ComponentDescription.FloorLoad.BeamLoad, GH_ParamAccess.item);
            pManager.AddTextParameter("LoadName", "LoadName", ComponentDescription.FloorLoad.LoadName, GH_ParamAccess.item);
            for (int i = 1; i < 7; i++)
            {
                pManager[i].Optional = true;
            }
        }

        /// <summary>
        /// アウトプット情報の登録
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Floor Load", "Load", ComponentDescription.FloorLoad.Load, GH_ParamAccess.item);
        }

        /// <summary>
        /// このコンポーネントが入力を受け付けている場所（キャンパス）にコンポーネントを追加する
        /// Indices 1, 2 and 4 are FloorLoadType, FloorLoadDirection and BeamDirection in RegisterInputParams.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document GH_Document = Instances.ActiveCanvas.Document;
            ComponentInputParamController inputParamController = new ComponentInputParamController(GH_Document, Attributes, Params);

            //バリューリストコンポーネントを左側に追加する
            inputParamController.AddParam(1, AutoGenerateInputParam.FloorLoadDistributionTypeValueList);
            inputParamController.AddParam(2, AutoGenerateInputParam.LoadDirectionValueList);
            inputParamController.AddParam(4, AutoGenerateInputParam.BeamArrangementTypeValueList);
        }

        protected override void BeforeSolveInstance()
        {
            //コンポーネントを最初から入力していない場合のみ追加する
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Brep> breps = new List<Brep>();
            int floorType = 0;
            int direction = 0;
            int beamCount = 0;
            int beamDirection = 0;
            double beamLoad = 0;
            string loadName = "";

            if (!DA.GetDataList(0, breps)) { return; }
            DA.GetData(1, ref floorType);
            DA.GetData(2, ref direction);
            DA.GetData(3, ref beamCount);
            DA.GetData(4, ref beamDirection);
            DA.GetData(5, ref beamLoad);
            DA.GetData(6, ref loadName);

            var assemble_Loads = new Assemble_LoadInput();
            foreach (Brep brep in breps)
            {
                // The corners of the floor's surface in order round its edge, rounded to 5 digits as the other loads
                // are; a three-corner surface repeats its last corner.
                Surface srf = brep.Faces[0];
                Interval u = srf.Domain(0);
                Interval v = srf.Domain(1);
                List<Point3d> points = new[] { srf.PointAt(u[0], v[0]), srf.PointAt(u[1], v[0]), srf.PointAt(u[1], v[1]), srf.PointAt(u[0], v[1]) }
                    .Select(p => new Point3d(Math.Round(p.X, 5), Math.Round(p.Y, 5), Math.Round(p.Z, 5))).Distinct().ToList();

                // Assemble splits a two-way floor into two trapezoids on the edges 0–1 and 2–3 and two triangles on
                // the others (1–2 and 3–0 with beams along the long side), and a one-way floor onto the edges 1–2
                // and 3–0: so corners 0–1 run along a long edge, and along a short edge for a floor spanning its
                // short side (type 2) or a two-way floor with beam direction 1.
                if (points.Count == 4)
                {
                    if (points[0].DistanceTo(points[1]) < points[1].DistanceTo(points[2]))
                        points = new List<Point3d> { points[1], points[2], points[3], points[0] };
                    if (floorType == 2 || (floorType == 0 && beamDirection == 1))
                        points = new List<Point3d> { points[0], points[3], points[2], points[1] };
                }

                // 節点番号は0とする。Assembleで節点と照合して設定する。
                List<int> ids = points.Select(p => 0).ToList();
                // Type 0 is two-way (dir 2), types 1 and 2 one-way (dir 1).
                int dir = floorType == 0 ? 2 : 1;
                assemble_Loads.F_Loads.Add(new Assemble_FLoad(brep, points, ids, loadName, "", dir, direction, beamCount, beamDirection, beamLoad, floorType));
            }

            DA.SetData(0, assemble_Loads);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Floor_Load; }
        }

        //コンポーネント固有のGUID
        public override Guid ComponentGuid
        {
            // The GUID identifies the component in saved files and must never change.
            get { return new Guid("{C7A41E58-2B6D-4E93-8F0A-6D5B3C1E9A24}"); }
        }
    }
}
