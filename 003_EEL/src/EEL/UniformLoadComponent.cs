/*
 * Turns a list of straight lines plus one load value, a direction code and a load-case name into
 * uniform-load records for the Assemble component. Before each solve, a
 * ComponentInputParamController is asked to place value lists at the Direction and LoadCase
 * inputs. SolveInstance reads the inputs and stops with a warning when the value is zero.
 * Otherwise it builds one Assemble_ULoad per line, carrying the line, its endpoints rounded to
 * five decimals and two zero ids, and wraps the list in an Assemble_LoadInput.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    public class UniformLoadComponent : GH_Component
    {
        public UniformLoadComponent()
          : base("EEL Uniform Load",
                 "Uniform Load",
                 "解析モデルの等分布荷重情報を線分(Line)から作成するコンポーネント",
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
            // Calling the base first keeps Grasshopper's standard menu entries, and the EEL links
            // follow after a separator. Returning true lets the menu be shown.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenUniLoadComponentHelpMenu_Onclick);

            return true;
        }

        /// <summary>
        /// インプット情報の登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The input takes Line values, so each load spans exactly the two endpoints read in
            // SolveInstance.
            pManager.AddLineParameter("Line", "Line", "荷重を作用させる線分 [m]" + "\n" + "曲線(Curve)は入力できません。", GH_ParamAccess.list);
            pManager.AddNumberParameter("Value", "Value", "等分布荷重値 [kN/m]", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Direction", "Direction", "荷重作用方向" + "\n" +
                                            "LocalX  : 要素座標系X方向" + "\n" +
                                            "LocalY  : 要素座標系Y方向" + "\n" +
                                            "LocalZ  : 要素座標系Z方向" + "\n" +
                                            "GlobalX : 全体座標系X方向" + "\n" +
                                            "GlobalY : 全体座標系Y方向" + "\n" +
                                            "GlobalZ : 全体座標系Z方向", GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", "荷重ケース名", GH_ParamAccess.item);

            // Only Line is required. An unset Value stays 0 and triggers the zero warning, an
            // unset Direction stays 0, and an unset LoadCase stays empty.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }


        /// <summary>
        /// アウトプット情報の登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Uniform Load", "Load", "荷重情報" + "\n" + "AssembleコンポーネントのLoadインプットに接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// このコンポーネントが入力を受け付けている場所（キャンパス）にコンポーネントを追加する
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document GH_Document = Instances.ActiveCanvas.Document;
            ComponentInputParamController inputParamController = new ComponentInputParamController(GH_Document, Attributes, Params);

            //バリューリストコンポーネントを左側に追加する
            inputParamController.AddParam(2, AutoGenerateInputParam.LoadDirectionValueList);
            // Index 2 is Direction and index 3 is LoadCase. These indices must follow any
            // reordering in RegisterInputParams.
            inputParamController.AddParam(3, AutoGenerateInputParam.LoadCaseValueList);
        }

        /// <summary>
        /// Grasshopper calls this before solving, so both value-list insertions are attempted on
        /// every recompute. The controller decides whether anything is actually added.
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
            List<Line> Lines = new List<Line>();
            double loadValue = 0;
            int direction = 0;
            string caseName = "";



            // The list is only filled after the input and zero checks pass. An early return leaves
            // it unused and the output unset.
            List<Assemble_ULoad> assemble_ULoads = new List<Assemble_ULoad>();

            // Without a line list the method returns before anything is output. If the list
            // arrives empty, the loop adds nothing and an empty uniform-load list is output.
            if (!DA.GetDataList(0, Lines)) { return; }
            // Only an exact 0.0 stops the run below, so a negative value such as -2.5 kN/m is
            // kept. With Value unconnected, the default 0 always leads to the warning.
            DA.GetData(1, ref loadValue);
            DA.GetData(2, ref direction);
            DA.GetData(3, ref caseName);

            //値が0.0 が入力されていたら、RunTimeMessageを表示して処理を中断する
            if (loadValue == 0.0)
            {
                //荷重値がすべて0.0のときはRunTimeMessageを表示して処理を中断する
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelErrorMessage.ZeroLoadValue);
                return;
            }

            // Endpoints are rounded to five decimal places. An endpoint at (1.234567, 0,
            // 3.0000004) is stored as (1.23457, 0, 3), which in metres is a 0.01 mm grid.
            int roundDidit = 5;
            for (int i = 0; i < Lines.Count; i++)
            {
                // Fresh lists are created for each line, so each Assemble_ULoad owns its own
                // endpoint and id lists rather than sharing one.
                List<Point3d> points = new List<Point3d>();
                List<int> ids = new List<int>();

                //idは0とする。部材を読み込んだあと、自動で生成する。
                for (int j = 0; j < 2; j++)
                    ids.Add(0);

                //点情報は、小数点以下5桁で四捨五入する
                var fromPoint = Lines[i].From;
                var toPoint = Lines[i].To;

                // From is added before To, so the point order keeps the line's direction.
                points.Add(new Point3d(Math.Round(fromPoint.X, roundDidit), Math.Round(fromPoint.Y, roundDidit), Math.Round(fromPoint.Z, roundDidit)));
                points.Add(new Point3d(Math.Round(toPoint.X, roundDidit), Math.Round(toPoint.Y, roundDidit), Math.Round(toPoint.Z, roundDidit)));

                // The original, unrounded line is passed alongside the rounded points. The 0, the
                // direction code and false are passed unchanged for every line.
                assemble_ULoads.Add(new Assemble_ULoad(Lines[i], points, ids, 0, loadValue, caseName, direction, false));
            }

            var assemble_Loads = new Assemble_LoadInput();
            // Only U_Loads is assigned here, and this component never sets P_Loads.
            assemble_Loads.U_Loads = assemble_ULoads;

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
            get { return Properties.Resources.Uni_Load; }
        }

        //コンポーネント固有のGUID
        public override Guid ComponentGuid
        {
            // Grasshopper matches saved components by this GUID, so changing it stops existing
            // files from finding this component.
            get { return new Guid("{2AF33B82-582C-4BC2-8F8C-0A72FA57AC54}"); }
        }
    }
}
