/*
 * Turns a list of points and up to six global load components into point-load records for the
 * Assemble component. Grasshopper registers the inputs and the output first. Before each solve,
 * BeforeSolveInstance asks a ComponentInputParamController to place a load-case value list at the
 * LoadCase input. SolveInstance then reads the inputs and stops with a warning when every
 * component is zero. Otherwise it rounds each point's coordinates and wraps one Assemble_PLoad per
 * point in an Assemble_LoadInput. The right-click menu adds documentation links through
 * WebsiteController.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using static EEL.AssembleComponent;

namespace EEL
{
    /// <summary>
    /// 荷重情報コンポーネント
    /// </summary>
    public class PointLoadComponent : GH_Component
    {
        public PointLoadComponent()
          : base("EEL Point Load",
                 "Point Load",
                 "解析モデルの節点荷重情報を点(Point)から作成するコンポーネント",
                 "EEL", "Load")
        { }

        /// <summary>
        /// 自作コンポーネント右クリック時の処理
        /// 自作コンポーネント上でマウス右クリック時に
        /// 標準で出るメニューに項目を追加する
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Calling the base first keeps Grasshopper's standard menu entries, and the EEL items
            // follow after a separator. Returning true lets the menu be shown.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenPointLoadComponentHelpMenu_Onclick);

            return true;
        }

        /// <summary>
        /// インプット情報の登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Point", "荷重を作用させる点 [m]", GH_ParamAccess.list);
            pManager.AddNumberParameter("X", "X", "全体座標系X軸方向の荷重値 [kN]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Y", "Y", "全体座標系Y軸方向の荷重値 [kN]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Z", "Z", "全体座標系Z軸方向の荷重値 [kN]", GH_ParamAccess.item);
            pManager.AddNumberParameter("MX", "MX", "全体座標系X軸回りのモーメント荷重値 [kNm]", GH_ParamAccess.item);
            pManager.AddNumberParameter("MY", "MY", "全体座標系Y軸回りのモーメント荷重値 [kNm]", GH_ParamAccess.item);
            pManager.AddNumberParameter("MZ", "MZ", "全体座標系Z軸回りのモーメント荷重値 [kNm]", GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", "荷重ケース名", GH_ParamAccess.item);

            // Only Point (index 0) is required. An unconnected X to MZ input keeps its 0 default
            // in SolveInstance, and an unconnected LoadCase keeps an empty string.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }


        /// <summary>
        /// アウトプット情報の登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The output carries an Assemble_LoadInput object rather than geometry, which is why a
            // generic parameter is used.
            pManager.AddGenericParameter("Point Load", "Load", "荷重情報" + "\n" + "AssembleコンポーネントのLoadインプットに接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// このコンポーネントが入力を受け付けている場所（キャンパス）にコンポーネントを追加する
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document GH_Document = Instances.ActiveCanvas.Document;
            ComponentInputParamController inputParamController = new ComponentInputParamController(GH_Document, Attributes, Params);

            //荷重ケースリストコンポーネントの左側に追加する
            inputParamController.AddParam(7, AutoGenerateInputParam.LoadCaseValueList);
        }

        /// <summary>
        /// Grasshopper calls this before solving the component, so the value-list insertion is
        /// attempted on every recompute. Whether a list is actually inserted is left to the
        /// controller.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            //コンポーネントを最初から入力していない場合のみ追加する
            AddAutoGenerateInputs();
        }

        //コンポーネントを置いたら、最初に実行される
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //データの初期化
            List<Point3d> Points = new List<Point3d>();
            double x = 0;
            double y = 0;
            double z = 0;
            double mx = 0;
            double my = 0;
            double mz = 0;
            string caseName = string.Empty;

            // Without a point list the method returns before any output is set. If the list
            // arrives but is empty, the loop adds nothing and an empty point-load list is output.
            if (!DA.GetDataList(0, Points)) { return; }
            DA.GetData(1, ref x);
            DA.GetData(2, ref y);
            DA.GetData(3, ref z);
            DA.GetData(4, ref mx);
            DA.GetData(5, ref my);
            DA.GetData(6, ref mz);
            DA.GetData(7, ref caseName);


            // The order X, Y, Z, MX, MY, MZ only feeds the zero test. The same six values are
            // passed separately to each Assemble_PLoad.
            List<double> loadValues = new List<double>() { x, y, z, mx, my, mz };

            //値が0.0 が入力されていたら、RunTimeMessageを表示して処理を中断する
            bool zeroCheck = loadValues.Count(f => f == 0.0) == loadValues.Count;
            // The count of exact 0.0 entries equals six only when every component is zero. For
            // example, X=0 and Z=-10 give a count of 5, so the load is kept. A single nonzero
            // moment on its own is also enough to pass.
            if (zeroCheck)
            {
                //荷重値がすべて0.0のときはRunTimeMessageを表示して処理を中断する
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelErrorMessage.ZeroLoadValue);
                return;
            }

            List<Assemble_PLoad> assemble_PLoads = new List<Assemble_PLoad>();

            // Coordinates are rounded to Constants.PointLoadRoundDigit decimal places. Points that
            // differ only beyond that digit therefore end up with identical coordinates, and each
            // still produces its own load entry.
            int roundDidit = Constants.PointLoadRoundDigit;
            for (int i = 0; i < Points.Count; i++)
            {
                //有効数字を指定して四捨五入する
                Point3d P = new Point3d(Math.Round(Points[i].X, roundDidit), Math.Round(Points[i].Y, roundDidit), Math.Round(Points[i].Z, roundDidit));

                // Every point receives the same six values and the same case name. The 0 argument
                // is passed unchanged for each point.
                assemble_PLoads.Add(new Assemble_PLoad(P, 0, x, y, z, mx, my, mz, caseName));
            }

            var assemble_Loads = new Assemble_LoadInput();
            assemble_Loads.P_Loads = assemble_PLoads;

            // Only P_Loads is assigned here, and this component never sets U_Loads.
            DA.SetData(0, assemble_Loads);
        }

        /// <summary>
        /// 露出設定
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Secondary places the component in the second group of the EEL Load tab on the
            // ribbon.
            get { return GH_Exposure.secondary; }
        }

        /// <summary>
        /// 自作コンポーネントのアイコン
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Point_Load; }
        }

        //コンポーネント固有のGUID
        public override Guid ComponentGuid
        {
            // Grasshopper matches saved components by this GUID, so changing it stops existing
            // files from finding this component.
            get { return new Guid("{C9D15F4B-78BE-463A-B2B7-1504525E6442}"); }
        }
    }
}
