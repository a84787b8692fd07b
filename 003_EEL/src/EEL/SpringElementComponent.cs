/*
 * Turns a list of line segments and one shared set of spring properties (type, six stiffnesses,
 * rotation, group and user text) into spring elements. Each line becomes an
 * AssembleComponent.Assemble_SpringModel, and the resulting list is wrapped in an Assemble_Input
 * on the single output. Before each solve a value list is attached to the SpringType input through
 * ComponentInputParamController. Only the Line input is required; every other input falls back to
 * the defaults set at the start of SolveInstance.
 */
using EEL.Properties;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI.Canvas;
using Grasshopper.Documentation;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;
using System.Linq;
using Grasshopper;

namespace EEL
{
    /// <summary>
    /// バネ要素コンポーネント
    /// </summary>
    public class SpringElementComponent : GH_Component
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpringElementComponent() : base("EEL Spring Element", "Spring Element", "解析モデルのバネ要素を線データから作成するコンポーネント", "EEL", "Model")
        {
        }

        /// <summary>
        ///　ヘルプファイルに移すためのメニューを追加
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Same menu layout as the boundary component, with the last entry opening the
            // spring-element help.
            base.AppendMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSpringElementComponentHelpMenu_Onclick);
            return true;
        }

        /// <summary>
        /// Input側
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Line values are two-point straight segments, so each element is defined only by its
            // end points.
            pManager.AddLineParameter("Line", "Line", "部材線分 [m]" + "\n" + "※曲線(Curve)データは入力できません。", GH_ParamAccess.list);
            // SpringType is an integer whose choices come from the value list attached in
            // AddAutoGenerateInputs; 0 is used when nothing is connected.
            pManager.AddIntegerParameter("SpringType", "SpringType", "バネ要素タイプ" + "\n" + "一般要素, 圧縮専用要素, 引張専用要素から選択してください", GH_ParamAccess.item);
            // Inputs 2 to 7 fill SK[0] to SK[5] in this order: axial, Y shear, Z shear, torsion, Y
            // rotation and Z rotation stiffness.
            pManager.AddNumberParameter("SDX", "SDX", "軸剛性[kN/m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("SDY", "SDY", "要素座標系Y方向せん断剛性[kN/m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("SDZ", "SDZ", "要素座標系Z方向せん断剛性[kN/m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("SRX", "SRX", "ねじり剛性[kNm/rad]", GH_ParamAccess.item);
            pManager.AddNumberParameter("SRY", "SRY", "要素座標系Y軸回り回転剛性[kNm/rad]", GH_ParamAccess.item);
            pManager.AddNumberParameter("SRZ", "SRZ", "要素座標系Z軸回り回転剛性[kNm/rad]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "要素座標回転角度 [度]", GH_ParamAccess.item);
            pManager.AddTextParameter("Group", "Group", "グループ番号", GH_ParamAccess.item);
            pManager.AddTextParameter("UserText", "UserText", "ユーザーテキスト ( 任意のテキストを入力することができます。 )", GH_ParamAccess.item);
            // Every input except Line is optional, and unconnected ones keep the defaults set in
            // SolveInstance (0 for numbers, empty text).
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
        }

        /// <summary>
        /// Output側
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Spring Element", "Element", "Spring Element", GH_ParamAccess.item);
        }

        /// <summary>
        /// SpringTypeインプットにValueListを自動生成
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            // Runs before every solve against the active canvas document; index 1 is the
            // SpringType input that receives the value list.
            GH_Document doc = Instances.ActiveCanvas.Document;
            ComponentInputParamController referenceController
                = new ComponentInputParamController(doc, Attributes, Params);

            referenceController.AddParam(1, AutoGenerateInputParam.SpringElementTypeValueList);
        }

        /// <summary>
        ///　ソルブ前処理 ValueList の自動追加
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            //インプット生成
            AddAutoGenerateInputs();
        }

        /// <summary>
        /// 計算インスタンス
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //アウトプット構造体
            List<AssembleComponent.Assemble_SpringModel> springs = new List<AssembleComponent.Assemble_SpringModel>();
            List<Line> Lines = new List<Line>();

            //バネ特性値
            int SType = 0;
            // Six stiffness slots, all 0 until inputs fill them.
            double[] SK = new double[6];
            // Receives input 8 (Rotation, in degrees per its description) and is passed on
            // unchanged.
            double straightness = 0;

            //インプット格納構造体
            string Group = string.Empty;
            string UserText = "";

            // Without lines the method returns before reading the other inputs, and nothing is
            // output.
            if (!DA.GetDataList(0, Lines)) { return; }
            // GetData leaves each variable at its default when the input has no data.
            DA.GetData(1, ref SType);
            DA.GetData(2, ref SK[0]);
            DA.GetData(3, ref SK[1]);
            DA.GetData(4, ref SK[2]);
            DA.GetData(5, ref SK[3]);
            DA.GetData(6, ref SK[4]);
            DA.GetData(7, ref SK[5]);
            DA.GetData(8, ref straightness);
            DA.GetData(9, ref Group);
            DA.GetData(10, ref UserText);

            //点情報分だけ要素定義構造体配列を生成&線分の始終点座標を板データ5桁ずつで丸める
            for (int k = Lines.Count, i = 0; i < k; i++)
            {
                //線分座標を配列に格納
                List<Point3d> pts = new List<Point3d>();
                Point3d ptf = Lines[i].From, ptt = Lines[i].To;
                pts.Add(new Point3d(Math.Round(ptf.X, 5), Math.Round(ptf.Y, 5), Math.Round(ptf.Z, 5)));
                pts.Add(new Point3d(Math.Round(ptt.X, 5), Math.Round(ptt.Y, 5), Math.Round(ptt.Z, 5)));

                // Every model receives its own input line plus the same type, SK array object,
                // rotation, group and text; e.g. three lines give three models with identical
                // properties.
                springs.Add(new AssembleComponent.Assemble_SpringModel(Lines[i], SType, SK, straightness, Group, UserText));
            }

            // Only Springs is set on the container, which leaves the output as a single item.
            AssembleComponent.Assemble_Input input = new AssembleComponent.Assemble_Input();
            input.Springs = springs;

            //アウトプット
            DA.SetData(0, input);
        }


        /// <summary>
        /// RhinoToolBarへの表示場所
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Icon
        /// </summary>
        protected override Bitmap Icon
        {
            get { return EEL.Properties.Resources.Spring; }
        }

        /// <summary>
        /// Get 固有 ID
        /// </summary>
        public override Guid ComponentGuid
        {
            // Grasshopper identifies saved instances of the component by this GUID, so changing it
            // breaks existing definitions that use it.
            get { return new Guid("{348088E4-B2AC-442F-B641-432AF6297BEF}"); }
        }
    }
}
