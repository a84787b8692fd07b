/*
 * Builds the support conditions of an analysis model from points: a list of points and six
 * optional restraint flags (three translations, three rotations) become one EEL_BoundaryInput that
 * holds an EEL_Boundary for each point, all with the same flags. Before each solve, a
 * ComponentInputParamController attaches controls to the flag inputs. During the solve, the flags
 * are first seeded from the custom attributes' ModelRadioChecked array, then overridden by any
 * connected inputs, then written back so the radio display shows the values actually used.
 * CreateAttributes must have run before SolveInstance, because both the read and the write-back go
 * through that attributes object. When every flag is false, no output is set.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BRINOTOR;

namespace EEL
{
    /// <summary>
    /// 境界条件設定コンポーネント
    /// </summary>
    public class BoundaryComponent : GH_Component
    {
        /// <summary>
        /// カスタム属性
        /// </summary>
        BoundaryComponentCustomAttributes boundary_attributes;

        /// <summary>
        /// x方向
        /// </summary>
        bool boundary_x;
        /// <summary>
        /// Per-solve restraint flags; boundary_x through boundary_rz in this order match
        /// ModelRadioChecked indices 0 to 5 and inputs 1 to 6.
        /// </summary>
        bool boundary_y;
        bool boundary_z;
        bool boundary_rx;
        bool boundary_ry;
        bool boundary_rz;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BoundaryComponent() : base("EEL Boundary", "Boundary",
            "解析モデルの境界条件を点データから作成するコンポーネント"
            + "\n" + "境界条件の変更は自動で配置されたBoolean Toggleコンポーネントで切り替えます。"
            + "\n" + "またコンポーネントの下部のラジオボタンでは設定した境界条件を表示しています。ラジオボタンでの入力切替はできません。"
            , "EEL", "Model")
        { }

        /// <summary>
        ///　ヘルプファイルに移すためのメニューを追加
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Keeps Grasshopper's standard menu entries first, then adds a separator and three
            // help links handled by WebsiteController; returning true tells Grasshopper the menu
            // was filled.
            base.AppendMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenBoundaryComponentHelpMenu_Onclick);
            return true;
        }

        /// <summary>
        /// インプット
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Index 0 is the only required input, and with list access every point in it shares
            // the six flags that follow.
            pManager.AddPointParameter("Point", "Point", "境界条件を設定する点 [m]", GH_ParamAccess.list);
            pManager.AddBooleanParameter("DX", "DX", "全体座標系X軸方向の並進自由度の拘束条件" + "\n" + "False:拘束しない　True:拘束する", GH_ParamAccess.item);
            pManager.AddBooleanParameter("DY", "DY", "全体座標系Y軸方向の並進自由度の拘束条件" + "\n" + "False:拘束しない　True:拘束する", GH_ParamAccess.item);
            pManager.AddBooleanParameter("DZ", "DZ", "全体座標系Z軸方向の並進自由度の拘束条件" + "\n" + "False:拘束しない　True:拘束する", GH_ParamAccess.item);
            pManager.AddBooleanParameter("RX", "RX", "全体座標系X軸回りの回転自由度の拘束条件" + "\n" + "False:拘束しない　True:拘束する", GH_ParamAccess.item);
            pManager.AddBooleanParameter("RY", "RY", "全体座標系Y軸回りの回転自由度の拘束条件" + "\n" + "False:拘束しない　True:拘束する", GH_ParamAccess.item);
            pManager.AddBooleanParameter("RZ", "RZ", "全体座標系Z軸回りの回転自由度の拘束条件" + "\n" + "False:拘束しない　True:拘束する", GH_ParamAccess.item);
            // Marking inputs 1 to 6 optional lets the component solve with unconnected flags,
            // which then keep the values last stored in the attributes.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        /// <summary>
        /// アウトプット 
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // A single EEL_BoundaryInput object is emitted for the whole point set, not one item
            // per point.
            pManager.AddGenericParameter("Boundary", "Boundary", "境界条件情報" + "\n" + "AssembleコンポーネントのBoundaryインプットに接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// 拘束条件インプットにBoolean Toggleを自動生成
        /// </summary>
        public void AddAutoGenerateInputs()
        {
            // A fresh controller is built on every call and receives the canvas document, this
            // component's attributes and its parameter list.
            GH_Document doc = Instances.ActiveCanvas.Document;
            ComponentInputParamController referenceController
                = new ComponentInputParamController(doc, Attributes, Params);
            referenceController.AddConstraints(1);
        }

        /// <summary>
        ///　ソルブ前処理　Boolean Toggleの自動追加
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            //インプット生成
            AddAutoGenerateInputs();
        }

        /// <summary>
        /// ソルブインスタンス
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            //インターフェイスに記載されている解析条件を入力する
            boundary_x = boundary_attributes.ModelRadioChecked[0];
            boundary_y = boundary_attributes.ModelRadioChecked[1];
            boundary_z = boundary_attributes.ModelRadioChecked[2];
            boundary_rx = boundary_attributes.ModelRadioChecked[3];
            boundary_ry = boundary_attributes.ModelRadioChecked[4];
            boundary_rz = boundary_attributes.ModelRadioChecked[5];


            //点
            List<Point3d> pts = new List<Point3d>();

            // Without points the method returns before the write-back, so the radio display keeps
            // its previous state and nothing is output.
            if (!DA.GetDataList(0, pts)) { return; }

            // GetData leaves the variable unchanged when an input has no data, so an unconnected
            // flag keeps the value seeded from ModelRadioChecked; e.g. with the radio array at
            // {true, false, false, false, false, false} and only DZ wired to True, the result is
            // DX true, DZ true, all others false.
            DA.GetData(1, ref boundary_x);
            DA.GetData(2, ref boundary_y);
            DA.GetData(3, ref boundary_z);
            DA.GetData(4, ref boundary_rx);
            DA.GetData(5, ref boundary_ry);
            DA.GetData(6, ref boundary_rz);


            //点の数
            int Size = pts.Count;

            //属性フォームに値を渡す
            boundary_attributes.ModelRadioChecked[0] = boundary_x;
            // Writing the merged flags back keeps the radio display in step with what is used and
            // makes them the fallback for inputs that are empty on the next solve.
            boundary_attributes.ModelRadioChecked[1] = boundary_y;
            boundary_attributes.ModelRadioChecked[2] = boundary_z;
            boundary_attributes.ModelRadioChecked[3] = boundary_rx;
            boundary_attributes.ModelRadioChecked[4] = boundary_ry;
            boundary_attributes.ModelRadioChecked[5] = boundary_rz;

            // Collects the six flags for the all-false test that follows; when that test passes
            // the output stays unset, so an entirely unrestrained set never reaches the consumer.
            List<bool> selectresult = new List<bool>(6) { boundary_x, boundary_y, boundary_z, boundary_rx, boundary_ry, boundary_rz };

            //拘束条件がすべてFalseのときは出力しない
            if (selectresult.All(x => x == false)) { return; }


            //境界条件データ構造生成
            EEL_BoundaryInput inputboundary = new EEL_BoundaryInput();

            // 境界条件作成
            for (int i = 0; i < Size; i++)
            {
                // Each point, duplicates included, gets its own EEL_Boundary with identical flags;
                // coordinates are passed through as received, without rounding.
                inputboundary.Boundaries.Add(new EEL_Boundary(pts[i], boundary_x, boundary_y, boundary_z, boundary_rx, boundary_ry, boundary_rz));
                
            }
            //アウトプット
            DA.SetData(0, inputboundary);
        }

        /// <summary>
        /// RhinoToolBarへの表示場所
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Places the component in the first section of its panel.
            get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Icon
        /// </summary>
        protected override Bitmap Icon
        {
            get { return EEL.Properties.Resources.Boundary; }
        }

        /// <summary>
        /// Get 固有 ID
        /// </summary>
        public override Guid ComponentGuid
        {
            // Grasshopper identifies saved instances of the component by this GUID, so changing it
            // breaks existing definitions that use it.
            get { return new Guid("{26415481-A0A7-4E60-BC89-01F0A958B00F}"); }
        }

        /// <summary>
        /// カスタム属性への変更
        /// </summary>
        public override void CreateAttributes()
        {
            // The attributes are kept in a typed field as well as in m_attributes so SolveInstance
            // can reach ModelRadioChecked directly.
            boundary_attributes = new BoundaryComponentCustomAttributes(this);
            m_attributes = boundary_attributes;
        }

        /// <summary>
        /// ToStringメソッドのオーバーライド
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// 境界条件
        /// </summary>
        public class EEL_Boundary
        {
            /// <summary>
            /// 位置
            /// </summary>
            public Point3d pt;
            /// <summary>
            /// x方向
            /// </summary>
            public bool dx;
            /// <summary>
            /// y方向
            /// </summary>
            public bool dy;
            /// <summary>
            /// z方向
            /// </summary>
            public bool dz;
            /// <summary>
            /// x軸回り
            /// </summary>
            public bool rx;
            /// <summary>
            /// y軸回り
            /// </summary>
            public bool ry;
            /// <summary>
            /// z軸回り
            /// </summary>
            public bool rz;

            /// <summary>
            /// 境界条件
            /// </summary>
            public EEL_Boundary()
            {
                // A default Point3d is the origin, and every degree of freedom starts
                // unrestrained.
                pt = new Point3d();
                dx = false;
                dy = false;
                dz = false;
                rx = false;
                ry = false;
                rz = false;
            }

            /// <summary>
            /// 境界条件投入
            /// </summary>
            /// <param name="point"></param>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="z"></param>
            /// <param name="mx"></param>
            /// <param name="my"></param>
            /// <param name="mz"></param>
            public EEL_Boundary(Point3d point, bool x, bool y, bool z, bool mx, bool my, bool mz)
            {
                // Arguments map by position: x, y, z to dx, dy, dz and mx, my, mz to rx, ry, rz.
                pt = point;
                dx = x;
                dy = y;
                dz = z; 
                rx = mx;
                ry = my;
                rz = mz;
            }
        }

        /// <summary>
        /// 境界条件入力情報
        /// </summary>
        public class EEL_BoundaryInput
        {
            /// <summary>
            /// 境界条件
            /// </summary>
            public List<EEL_Boundary> Boundaries { get; set; }

            /// <summary>
            /// 境界条件
            /// </summary>
            public EEL_BoundaryInput()
            {
                // The list starts empty rather than null, so callers can add to it straight away.
                Boundaries = new List<EEL_Boundary>();
            }
        }
    }
}
