/*
 * Builds steel member geometry along input lines, plus bolted splice joints when the section is
 * the I-shape (Type 2). For each line, SolveInstance takes a rotation matrix from Make_t and
 * derives a local frame from it. It then trims and shifts the line by the Offset and Position
 * inputs. Last, it branches on the Type value to put section faces or an extruded outline into
 * Member_brep. The joint builders return plate and bolt Breps and also append dimension lines to
 * the shared Dimension_line field. All geometry for line i goes to branch {i}, the trees go to the
 * outputs, and DrawViewportWires later shades Member_brep in the chosen colour.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using EEL;

namespace EEL
{
    /// <summary>
    /// Keeps each solve's results in fields so that the preview override can draw them after
    /// SolveInstance has returned.
    /// </summary>
    public class SteelJointDisplayComponent : GH_Component
    {
        /// <summary>
        /// Member faces for each line under path {i}. Recreated at the start of every solve and
        /// read by DrawViewportWires, which returns early while this is still null before the first
        /// solve.
        /// </summary>
        DataTree<Brep> Member_brep;
        /// <summary>
        /// Plates and bolts from the joint builders, added with AddRange as whole lists under the
        /// line's path.
        /// </summary>
        DataTree<Brep> Joint_brep;
        DataTree<Point3d> Bolt_point;
        /// <summary>
        /// Receives one circle per bolt from every joint builder, added without a path argument.
        /// </summary>
        DataTree<Curve> Bolt_curve;
        DataTree<Brep> Bolt_brep;
        /// <summary>
        /// Filled only inside CreateIWebRigidJoint (two lines per call) and CreateIFlangeRigidJoint
        /// (four lines per call), so each JointPosition value on a Type 2 member adds ten lines.
        /// </summary>
        DataTree<Line> Dimension_line;
        /// <summary>
        /// Display colour shared between SolveInstance, which sets it, and DrawViewportWires, which
        /// uses it.
        /// </summary>
        private Color color;

        private double e = 0.01;

        /// <summary>
        /// Registers the component with name, nickname, description, category EEL and subcategory
        /// S.
        /// </summary>
        public SteelJointDisplayComponent() : base("EEL Steel Joint Display", "Steel Joint Display", "H形鋼の継手を表示するコンポーネント\n部材断面と継手のモデルを生成します。", "EEL", "S")
        {

        }

        /// <summary>
        /// Keeps the base class menu and appends three entries whose click handlers live in
        /// WebsiteController.
        /// </summary>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            //基本クラスの同名メソッドを実行（必須）
            base.AppendMenuItems(menu);

            //セパレーターを追加
            Menu_AppendSeparator(menu);

            //メニューを追加（1つ目）
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);

            //メニューを追加（2つ目）
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);

            //メニューを追加（3つ目）
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSteelJointDisplayComponentHelpMenu_Onclick);

            return true;
        }


        /// <summary>
        /// The registration order fixes the indices that SolveInstance reads (0 to 28) and that
        /// AddAutoGenerateInputs targets (7 for Type, 27 for Position). Inserting or reordering a
        /// parameter means updating both places.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access: every line in the list becomes one member and one branch in each output
            // tree.
            pManager.AddLineParameter("Line", "Line", "部材線分(Line) [m]", GH_ParamAccess.list);
            pManager.AddNumberParameter("H", "H", "梁せい [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのP1に対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("B", "B", "梁幅 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのP2に対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("tw", "tw", "ウェブ板厚 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのP3に対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("tf", "tf", "フランジ板厚 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのP4に対応しています。", GH_ParamAccess.item);
            // Given in degrees; Make_t converts it to radians and rolls the section about the
            // member axis by it.
            pManager.AddNumberParameter("Rotation", "Rotation[°]", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            // SolveInstance reads at most two values. One value trims both ends by the same
            // amount, two values trim the start and the end separately, and any further values are
            // ignored.
            pManager.AddNumberParameter("Offset", "Offset", "材端の材軸方向のオフセット量 [m]\n" +
                "リスト入力が必須です。\n" +
                " 0:始点側からのオフセット量\n" +
                " 1:終点側からのオフセット量", GH_ParamAccess.list);
            // Chooses the branch of the Type dispatch in SolveInstance; only value 2 also builds
            // joints.
            pManager.AddIntegerParameter("Type", "Type", "断面タイプ\n" +
                "※Iのみ有効です。", GH_ParamAccess.item);
            //Web
            pManager.AddNumberParameter("WebThick", "WebThick", "ウェブ　添板厚さ [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのウェブ厚に対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("WebBoltD", "WebBoltD", "ウェブ　ボルト径 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのウェブボルト径に対応しています。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("WebBoltN", "WebBoltN", "ウェブ　ボルトの部材長方向の列数\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのnwに対応しています。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("WebBoltM", "WebBoltM", "ウェブ　ボルトの梁せい方向の列数\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのmwに対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("WebBoltGauge", "WebBoltGauge", "ウェブ　ボルトのゲージ [m](梁せい方向)" +
                "\nJoinstList.csv, Assembleコンポーネント継手リストのゲージに対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("WebBoltPitch", "WebBoltPitch", "ウェブ　ボルトのピッチ [m](材軸方向)\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのピッチに対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("WebBoltEdge", "WebBoltEdge", "ウェブ　ボルトはしあき距離 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのはしあきに対応しています。", GH_ParamAccess.item);

            //Flange
            pManager.AddNumberParameter("FlangeOuterThick", "FlangeOuterThick", "フランジ　外添板厚さ [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのフランジ外添板厚に対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeInnerThick", "FlangeInnerThick", "フランジ　内添板厚さ [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのフランジ内添板厚に対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeBoltD", "FlangeBoltD", "フランジ　ボルト径 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのフランジボルト径に対応しています。", GH_ParamAccess.item);
            // The builders place FlangeBoltM / 2 lines (integer division) on each side of the web,
            // so an odd count loses one line.
            pManager.AddIntegerParameter("FlangeBoltN", "FlangeBoltN", "フランジ　ボルトの部材長方向の列数\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのnFに対応しています。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("FlangeBoltM", "FlangeBoltM", "フランジ　ボルトの梁幅方向の列数\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのmFに対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeBoltGauge", "FlangeBoltGauge", "フランジ　ボルトのゲージ [m]" +
                "(梁せい方向)\nJoinstList.csv, Assembleコンポーネント継手リストのゲージに対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeBoltPitch", "FlangeBoltPitch", "フランジ　ボルトのピッチ [m](材軸方向)" +
                "\nJoinstList.csv, Assembleコンポーネント継手リストのピッチに対応しています。", GH_ParamAccess.item);
            pManager.AddNumberParameter("FlangeBoltEdge", "FlangeBoltEdge", "フランジ　ボルトはしあき距離 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのはしあきに対応しています。", GH_ParamAccess.item);
            // Measured across the flange width in from its outer edges. It fixes the outermost
            // bolt line and enters the inner plate width s.
            pManager.AddNumberParameter("FlangeBoltEdge2", "FlangeBoltEdge2", "フランジ　ボルトはしあき距離2 [m]\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストのはしあき2に対応しています。", GH_ParamAccess.item);
            // True makes odd bolt rows sit one gauge in from the edge instead of repeating the
            // even-row pattern.
            pManager.AddBooleanParameter("FlangeStaggeredBolt", "FlangeStaggeredBolt", "フランジのボルト配置を千鳥配置とするか?\n" +
                "False:千鳥配置としない\n" +
                "True:千鳥配置とする\n" +
                "JoinstList.csv, Assembleコンポーネント継手リストの千鳥に対応しています。", GH_ParamAccess.item);

            // In the Type 2 branch, true at index 0 or 1 adds a single-sided web plate at the
            // start or the end.
            pManager.AddBooleanParameter("JointIJ", "JointIJ", "使用しないインプットです。\n" +
                "下記のようにリスト入力してください。\n" +
                "0 : False\n" +
                "1 : False", GH_ParamAccess.list);
            // Index 0 is measured from the trimmed start point; every later index is measured back
            // from the trimmed end point.
            pManager.AddNumberParameter("JointPosition", "JointPosition", "継手の生成位置 [m]\n" +
                "リスト入力が必要です。" +
                "Offsetインプットで設定した位置からの距離を指定します。\n" +
                "0 : 始点側の継手位置\n" +
                "1 : 終点側の継手位置", GH_ParamAccess.list);

            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置\n" +
                "CENTER:中心\n" +
                "TOP:天端\n" +
                "BOTTOM:下端", GH_ParamAccess.list);

            pManager.AddColourParameter("Color", "Color", "モデルの表示色", GH_ParamAccess.item);


            //オプション引数に設定
            pManager[3].Optional = true;
            // Everything from index 3 on is optional on the canvas, yet SolveInstance still stops
            // when tw (3) or tf (4) has no data. Other missing optional inputs keep their zero or
            // false defaults.
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
            pManager[11].Optional = true;
            pManager[12].Optional = true;
            pManager[13].Optional = true;
            pManager[14].Optional = true;
            pManager[15].Optional = true;
            pManager[16].Optional = true;
            pManager[17].Optional = true;
            pManager[18].Optional = true;
            pManager[19].Optional = true;
            pManager[20].Optional = true;
            pManager[21].Optional = true;
            pManager[22].Optional = true;
            pManager[23].Optional = true;
            pManager[24].Optional = true;
            pManager[25].Optional = true;
            pManager[26].Optional = true;
            pManager[26].Optional = true;

            pManager[27].Optional = true;
            pManager[28].Optional = true;

        }

        /// <summary>
        /// All outputs use tree access with one branch per input line, matching the {i} paths built
        /// in SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("SectionBrep", "SectionBrep", "部材断面 [m]", GH_ParamAccess.tree);
            pManager.AddBrepParameter("JointBrep", "JointBrep", "継手モデル [m]", GH_ParamAccess.tree);
            // Carries Dimension_line, which is empty unless Type is 2 and JointPosition has
            // values.
            pManager.AddLineParameter("Notation", "Notation", "寸法表示用線分 [m]", GH_ParamAccess.tree);

        }

        /// <summary>
        /// Hands the Type (index 7) and Position (index 27) inputs, with preset identifiers from
        /// AutoGenerateInputParam, to ComponentInputParamController for the active canvas document.
        /// What gets attached is decided by that controller.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Instances.ActiveCanvas.Document;

            var manager = new ComponentInputParamController(doc, Attributes, Params);

            manager.AddParam(7, AutoGenerateInputParam.SectionTypeValueListForSteelJointDisplay);

            manager.AddParam(27, AutoGenerateInputParam.PositionValueListForJointElement);

        }

        /// <summary>
        /// Runs the input set-up before every solution, ahead of SolveInstance reading the inputs.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        /// <summary>
        /// For each line: build the frame, apply trim and position, build the section by Type, then
        /// build the joints for Type 2. Finally publish the three trees.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> LineList = new List<Line>();
            DataTree<Plane> Local = new DataTree<Plane>();
            List<MATRIX.Matrix> T = new List<MATRIX.Matrix>();
            Surface surfaces;
            // The fields are recreated before any input is read, so an early return below leaves
            // empty trees and clears the previous preview.
            Member_brep = new DataTree<Brep>();
            Joint_brep = new DataTree<Brep>();
            Bolt_point = new DataTree<Point3d>();
            Bolt_curve = new DataTree<Curve>();
            Bolt_brep = new DataTree<Brep>();
            Dimension_line = new DataTree<Line>();

            //次値の格納
            double H = 0;
            double B = 0;
            double tw = 0;
            double tf = 0;
            double r = 0;

            double webBoltD = 0;
            double flangeBoltD = 0;
            int webBoltN = 0;
            int webBoltM = 0;
            double webBoltGauge = 0;
            double webBoltPitch = 0;
            double webBoltEdge = 0;
            double webThick = 0;
            int flangeBoltN = 0;
            int flangeBoltM = 0;
            double flangeBoltGauge = 0;
            double flangeBoltPitch = 0;
            double flangeBoltEdge = 0;
            double flangeBoltEdge2 = 0;
            double flangeOuterThick = 0;
            double flangeInnerThick = 0;

            // Cosine and sine of each line's slope from horizontal, overwritten per line before
            // Make_t receives them.
            double c = 0;
            double s = 0;

            double ex = 0;
            double ey = 0;
            double ez = 0;

            int type = 0;
            bool flangeStaggeredBolt = false;


            //局所座標系ベクトル
            Vector3d LocalUnitX;
            Vector3d LocalUnitZ;

            List<double> joint = new List<double>();
            List<bool> IJoint = new List<bool>();
            List<double> lp = new List<double>();

            // Green unless the Color input supplies a value further down.
            color = Color.Green;

            List<string> pos = new List<string>();

            // Line, H, B, tw and tf are all needed for a result; if any has no data the method
            // returns with the outputs unset.
            if (!DA.GetDataList(0, LineList)) return;
            if (!DA.GetData(1, ref H)) return;
            if (!DA.GetData(2, ref B)) return;
            if (!DA.GetData(3, ref tw)) return;
            if (!DA.GetData(4, ref tf)) return;
            // A missing rotation means no roll about the member axis.
            if (!DA.GetData(5, ref r)) r = 0;
            // An empty Offset list leaves the line untrimmed through the lp.Count == 0 branch
            // below.
            DA.GetDataList(6, lp);
            // type stays 0, the circular section, when nothing is connected.
            DA.GetData(7, ref type);
            DA.GetData(8, ref webThick);
            DA.GetData(9, ref webBoltD);
            DA.GetData(10, ref webBoltN);
            DA.GetData(11, ref webBoltM);
            DA.GetData(12, ref webBoltGauge);
            DA.GetData(13, ref webBoltPitch);
            DA.GetData(14, ref webBoltEdge);

            DA.GetData(15, ref flangeOuterThick);
            DA.GetData(16, ref flangeInnerThick);
            DA.GetData(17, ref flangeBoltD);
            DA.GetData(18, ref flangeBoltN);
            DA.GetData(19, ref flangeBoltM);
            DA.GetData(20, ref flangeBoltGauge);
            DA.GetData(21, ref flangeBoltPitch);
            DA.GetData(22, ref flangeBoltEdge);
            DA.GetData(23, ref flangeBoltEdge2);
            DA.GetData(24, ref flangeStaggeredBolt);
            DA.GetDataList(25, IJoint);
            DA.GetDataList(26, joint);
            // A Position list shorter than the lines repeats its last entry, and an empty one
            // centres every section. Any text other than TOP or BOTTOM places the section centred
            // on the line.
            DA.GetDataList(27, pos);
            DA.GetData(28, ref color);

            for (int i = 0; i < LineList.Count; i++)
            {
                Point3d S = LineList[i].From;
                Point3d E = LineList[i].To;

                // Direction components; for a line from (0,0,0) to (3,0,4) they are 3, 0 and 4.
                ex = E.X - S.X;
                ey = E.Y - S.Y;
                ez = E.Z - S.Z;

                Vector3d LocalUnitY_, ver;

                LocalUnitY_ = new Vector3d();
                ver = new Vector3d();
                // l1 is the line length (5 in that example) and LocalUnitX its unit direction
                // (0.6, 0, 0.8).
                double l1 = Math.Pow(ex * ex + ey * ey + ez * ez, 0.5);
                LocalUnitX = new Vector3d(ex / l1, ey / l1, ez / l1);

                // l2 is the length projected onto the XY plane (3), giving c = 0.6 and s = 0.8.
                double l2 = Math.Pow(ex * ex + ey * ey, 0.5);
                c = l2 / l1;
                s = ez / l1;

                // Make_t appends one matrix per call. T[i] lines up with line i only because T
                // starts empty each solve and the call happens exactly once per iteration.
                Make_t(ex, ey, ez, l1, l2, c, s, i, r, ref T);

                // Maps the start point into local coordinates, steps one unit along local z and
                // maps back with the transpose, which inverts the rotation. The difference from S
                // is the local z axis in world coordinates, used below as the depth direction
                // LocalUnitY_.
                MATRIX.Matrix A = new MATRIX.Matrix(3, 1);
                MATRIX.Matrix B_vector = new MATRIX.Matrix(3, 1);
                MATRIX.Matrix T2 = new MATRIX.Matrix(3, 3);
                Point3d LocalPoint = new Point3d();

                A[0, 0] = S.X;
                A[1, 0] = S.Y;
                A[2, 0] = S.Z;
                B_vector = T[i] * A;

                MATRIX.Matrix P = B_vector;
                P[2, 0] += 1.0;

                T2 = T[i];
                A = T2.Trans() * P;
                LocalPoint.X = A[0, 0];
                LocalPoint.Y = A[1, 0];
                LocalPoint.Z = A[2, 0];

                // For a horizontal line along world X with Rotation 0 this is (0, 0, 1); Rotation
                // 90 turns it to (0, -1, 0).
                LocalUnitY_ = new Vector3d(LocalPoint.X - S.X, LocalPoint.Y - S.Y, LocalPoint.Z - S.Z);

                // Half the depth H along the depth axis; adding and subtracting it gives the top
                // and bottom of the section.
                Vector3d expandZ = H / 2 * LocalUnitY_; //Y方向の寸法に従った展開
                var position = pos.Count == 0 ? "CENTER" : pos[Math.Min(i, pos.Count - 1)];
                // TOP moves the section down by H / 2 so that its upper face lies on the line, and
                // BOTTOM moves it up so that its lower face does. ver stays zero otherwise.
                if (position == "TOP")
                {
                    ver = -(H / 2) * LocalUnitY_;
                }
                else if (position == "BOTTOM")
                {
                    ver = (H / 2) * LocalUnitY_;
                }


                // Every tree entry for this line uses branch {i}, so output branches stay in line
                // with the input list.
                GH_Path pth = new GH_Path(i);

                Point3d start, end;
                Line refLine;

                // With Offset {0.1, 0.2} on a 5 m line, start moves 0.1 along the axis and end
                // moves 0.2 back, leaving 4.7. A single 0.1 trims both ends, leaving 4.8.
                if (lp.Count == 0)
                {
                    start = S + ver;
                    end = E + ver;
                }
                else if (lp.Count == 1)
                {
                    start = S + lp[0] * LocalUnitX + ver;
                    end = E - lp[0] * LocalUnitX + ver;
                }
                else
                {
                    start = S + lp[0] * LocalUnitX + ver;
                    end = E - lp[1] * LocalUnitX + ver;
                }

                // Type 0 uses only its length, as the extrusion distance in CreateMember.
                refLine = new Line(start, end);

                // Each type builds zero-thickness faces or an uncapped outline, not solids. A Type
                // outside 0 to 6 adds nothing for the line.
                if (type == 0)
                {
                    // A rectangle spanned by the trimmed axis and the depth. Its normal at the
                    // middle is perpendicular to both and serves as the width direction
                    // LocalUnitZ.
                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    // The plane's axes (width, depth) put its normal along the member axis, so the
                    // circle of radius H / 2 is a true cross-section.
                    Plane referencePlane = new Plane(start, LocalUnitZ, LocalUnitY_);
                    Curve circle = new ArcCurve(new Circle(referencePlane, H / 2));
                    Curve section = circle;
                    Member_brep.Add(CreateMember(start, refLine.Length, LocalUnitX, section), pth);

                }
                else if (type == 1)
                {
                    // Four faces: two depth faces at plus and minus B / 2 across the width, and
                    // two width faces at top and bottom, giving a box outline B wide and H deep.
                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    //ウェブ中心と弱軸方向の部材中心軸が重なるようにZ方向にさげる
                    Vector3d web_down_direction;
                    web_down_direction = (B / 2) * LocalUnitZ;

                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ + web_down_direction, end + expandZ + web_down_direction, end - expandZ + web_down_direction, start - expandZ + web_down_direction);
                    Surface front = NurbsSurface.CreateFromCorners(start + expandZ - web_down_direction, end + expandZ - web_down_direction, end - expandZ - web_down_direction, start - expandZ - web_down_direction);

                    // Recomputed from the shifted rectangle, which is parallel to the first one,
                    // so the width direction stays perpendicular to both the axis and the depth.
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);
                    web_down_direction = (B / 2) * LocalUnitZ;          //回転後の法線ベクトルによるする
                    Surface top = NurbsSurface.CreateFromCorners(start + expandZ + web_down_direction, end + expandZ + web_down_direction, end + expandZ - web_down_direction, start + expandZ - web_down_direction);
                    Surface bottom = NurbsSurface.CreateFromCorners(start - expandZ + web_down_direction, end - expandZ + web_down_direction, end - expandZ - web_down_direction, start - expandZ - web_down_direction);

                    Member_brep.Add(surfaces.ToBrep(), pth);
                    Member_brep.Add(front.ToBrep(), pth);
                    Member_brep.Add(top.ToBrep(), pth);
                    Member_brep.Add(bottom.ToBrep(), pth);
                }
                else if (type == 2)
                {
                    List<Point3d> points = new List<Point3d>();

                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    Vector3d half_B = B / 2 * LocalUnitZ;
                    Vector3d half_tw = tw / 2 * LocalUnitZ;
                    Vector3d double_tf = tf * LocalUnitY_;

                    // Example with H = 0.4, B = 0.2, tw = 0.008, tf = 0.013. The first two points
                    // are the outer top flange corners 0.2 apart, the third drops 0.013 to the
                    // flange underside, and the fourth steps in to 0.004 from the web centre.
                    points.Add(new Point3d(start + expandZ - half_B));
                    points.Add(new Point3d(start + expandZ + half_B));            //起点側
                    points.Add(new Point3d(start + expandZ + half_B - double_tf));
                    points.Add(new Point3d(start + expandZ + half_tw - double_tf));
                    points.Add(new Point3d(start - expandZ + half_tw + double_tf));
                    points.Add(new Point3d(start - expandZ + half_B + double_tf));
                    points.Add(new Point3d(start - expandZ + half_B));
                    points.Add(new Point3d(start - expandZ - half_B));
                    points.Add(new Point3d(start - expandZ - half_B + double_tf));
                    points.Add(new Point3d(start - expandZ - half_tw + double_tf));
                    points.Add(new Point3d(start + expandZ - half_tw - double_tf));
                    points.Add(new Point3d(start + expandZ - half_B - double_tf));
                    points.Add(new Point3d(start + expandZ - half_B));            //起点側

                    Curve curve = new PolylineCurve(points);
                    // Extruded by the vector from start to end, so the profile follows the trimmed
                    // axis; the result is an uncapped surface.
                    Surface surf = Surface.CreateExtrusion(curve, end - start);
                    Member_brep.Add(surf.ToBrep(), pth);

                    // IJoint may be empty, since its input is optional. True at index 0 adds an end
                    // web plate at the start, and index 1 adds one at the end.
                    if (IJoint.Count > 0 && IJoint[0])
                    {
                        Joint_brep.AddRange(CreateIWebJoint(start, LocalUnitX, LocalUnitZ, LocalUnitY_, tw, tf, webBoltN, webBoltM, webBoltGauge, webBoltEdge, webBoltPitch, webThick, webBoltD, 1, pth), pth);
                    }

                    if (IJoint.Count > 1 && IJoint[1])
                    {
                        Joint_brep.AddRange(CreateIWebJoint(end, LocalUnitX, LocalUnitZ, LocalUnitY_, tw, tf, webBoltN, webBoltM, webBoltGauge, webBoltEdge, webBoltPitch, webThick, webBoltD, -1, pth), pth);
                    }
                    // Each JointPosition value yields one web splice and two flange splices. The
                    // top flange splice is at + expandZ with Zdirection 1 and the bottom one at -
                    // expandZ with -1, so their outer plates grow away from the section.
                    if (joint.Count != 0)
                    {
                        for (int j = 0; j < joint.Count; j++)
                        {
                            // A list {0.5, 1.0, 1.5} puts one joint 0.5 from the trimmed start and
                            // two joints 1.0 and 1.5 back from the trimmed end.
                            if (j == 0)
                            {
                                // The builders declare (X, Y, Z) but receive (LocalUnitX,
                                // LocalUnitZ, LocalUnitY_). Inside them, Y is therefore the width
                                // direction normal to the web and Z is the depth.
                                Joint_brep.AddRange(CreateIWebRigidJoint(start + joint[j] * LocalUnitX, LocalUnitX, LocalUnitZ, LocalUnitY_, tw, tf, webBoltN, webBoltM, webBoltGauge, webBoltEdge, webBoltPitch, webThick, webBoltD, 1, pth), pth);
                                Joint_brep.AddRange(CreateIFlangeRigidJoint(start + joint[j] * LocalUnitX + expandZ, LocalUnitX, LocalUnitZ, LocalUnitY_, B, tw, tf, flangeBoltN, flangeBoltM, flangeBoltGauge, flangeBoltEdge, flangeBoltEdge2, flangeBoltPitch, flangeOuterThick, flangeInnerThick, flangeBoltD, 1, flangeStaggeredBolt, pth), pth);
                                Joint_brep.AddRange(CreateIFlangeRigidJoint(start + joint[j] * LocalUnitX - expandZ, LocalUnitX, LocalUnitZ, LocalUnitY_, B, tw, tf, flangeBoltN, flangeBoltM, flangeBoltGauge, flangeBoltEdge, flangeBoltEdge2, flangeBoltPitch, flangeOuterThick, flangeInnerThick, flangeBoltD, -1, flangeStaggeredBolt, pth), pth);
                            }
                            else
                            {
                                Joint_brep.AddRange(CreateIWebRigidJoint(end - joint[j] * LocalUnitX, LocalUnitX, LocalUnitZ, LocalUnitY_, tw, tf, webBoltN, webBoltM, webBoltGauge, webBoltEdge, webBoltPitch, webThick, webBoltD, 1, pth), pth);
                                Joint_brep.AddRange(CreateIFlangeRigidJoint(end - joint[j] * LocalUnitX + expandZ, LocalUnitX, LocalUnitZ, LocalUnitY_, B, tw, tf, flangeBoltN, flangeBoltM, flangeBoltGauge, flangeBoltEdge, flangeBoltEdge2, flangeBoltPitch, flangeOuterThick, flangeInnerThick, flangeBoltD, 1, flangeStaggeredBolt, pth), pth);
                                Joint_brep.AddRange(CreateIFlangeRigidJoint(end - joint[j] * LocalUnitX - expandZ, LocalUnitX, LocalUnitZ, LocalUnitY_, B, tw, tf, flangeBoltN, flangeBoltM, flangeBoltGauge, flangeBoltEdge, flangeBoltEdge2, flangeBoltPitch, flangeOuterThick, flangeInnerThick, flangeBoltD, -1, flangeStaggeredBolt, pth), pth);
                            }

                        }
                    }



                }
                else if (type == 3)
                {
                    // Three faces: a width face at mid-depth along the line and two depth faces at
                    // plus and minus B / 2.
                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    Vector3d web_down_direction;
                    web_down_direction = (B / 2) * LocalUnitZ;

                    surfaces = NurbsSurface.CreateFromCorners(start + web_down_direction, end + web_down_direction, end - web_down_direction, start - web_down_direction);
                    Surface top = NurbsSurface.CreateFromCorners(start + web_down_direction + expandZ, end + web_down_direction + expandZ, end + web_down_direction - expandZ, start + web_down_direction - expandZ);
                    Surface bottom = NurbsSurface.CreateFromCorners(start - web_down_direction + expandZ, end - web_down_direction + expandZ, end - web_down_direction - expandZ, start - web_down_direction - expandZ);

                    Member_brep.Add(surfaces.ToBrep(), pth);
                    Member_brep.Add(top.ToBrep(), pth);
                    Member_brep.Add(bottom.ToBrep(), pth);
                }
                else if (type == 4)
                {
                    // Two faces: a depth face at + B / 2 and a width face along the bottom,
                    // meeting along one edge.
                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    //ウェブ中心と弱軸方向の部材中心軸が重なるようにZ方向にさげる
                    Vector3d web_down_direction;
                    web_down_direction = (B / 2) * LocalUnitZ;

                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ + web_down_direction, end + expandZ + web_down_direction, end - expandZ + web_down_direction, start - expandZ + web_down_direction);
                    Surface bottom = NurbsSurface.CreateFromCorners(start - expandZ + web_down_direction, end - expandZ + web_down_direction, end - expandZ - web_down_direction, start - expandZ - web_down_direction);

                    Member_brep.Add(surfaces.ToBrep(), pth);
                    Member_brep.Add(bottom.ToBrep(), pth);
                }
                else if (type == 5)
                {
                    // Two faces: the centred depth face from the first rectangle and a width face
                    // along the top.
                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    Vector3d web_down_direction;
                    web_down_direction = (B / 2) * LocalUnitZ;

                    Surface top = NurbsSurface.CreateFromCorners(start + expandZ + web_down_direction, end + expandZ + web_down_direction, end + expandZ - web_down_direction, start + expandZ - web_down_direction);

                    Member_brep.Add(surfaces.ToBrep(), pth);
                    Member_brep.Add(top.ToBrep(), pth);
                }
                else if (type == 6)
                {
                    // Three faces: a depth face at + B / 2 with width faces at top and bottom,
                    // open on the - B / 2 side.
                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ, end + expandZ, end - expandZ, start - expandZ);
                    LocalUnitZ = surfaces.NormalAt(0.5, 0.5);

                    //ウェブ中心と弱軸方向の部材中心軸が重なるようにZ方向にさげる
                    Vector3d web_down_direction;
                    web_down_direction = (B / 2) * LocalUnitZ;

                    surfaces = NurbsSurface.CreateFromCorners(start + expandZ + web_down_direction, end + expandZ + web_down_direction, end - expandZ + web_down_direction, start - expandZ + web_down_direction);
                    Surface top = NurbsSurface.CreateFromCorners(start + expandZ + web_down_direction, end + expandZ + web_down_direction, end + expandZ - web_down_direction, start + expandZ - web_down_direction);
                    Surface bottom = NurbsSurface.CreateFromCorners(start - expandZ + web_down_direction, end - expandZ + web_down_direction, end - expandZ - web_down_direction, start - expandZ - web_down_direction);

                    Member_brep.Add(surfaces.ToBrep(), pth);
                    Member_brep.Add(top.ToBrep(), pth);
                    Member_brep.Add(bottom.ToBrep(), pth);
                }
            }

            // Index order matches RegisterOutputParams.
            DA.SetDataTree(0, Member_brep);
            DA.SetDataTree(1, Joint_brep);
            DA.SetDataTree(2, Dimension_line);

        }

        /// <summary>
        /// Builds the 3×3 world-to-local rotation for one line and appends it to T. The rows of A
        /// are the local axes: the unit line direction, the horizontal perpendicular (-dy, dx, 0) /
        /// l2, and a third axis that completes the frame and points upward for a sloping line. S
        /// then rolls the frame about local x by the Rotation angle, so T = S * A.
        /// </summary>
        private void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, double r, ref List<MATRIX.Matrix> T)
        {
            //ローカル座標系に変換するための行列

            double t, u, ff, tt, _s, _c;
            MATRIX.Matrix A = new MATRIX.Matrix(3, 3);
            MATRIX.Matrix S = new MATRIX.Matrix(3, 3);

            // Math.Acos(-1) is π, used for the degree-to-radian conversion.
            t = Math.Acos(-1);                             //PIの数（≑3.14･･･）
            ff = dx / l1;
            tt = dy / l1;
            u = dz / l1;
            _s = Math.Sqrt(ff * ff + tt + tt);
            double er = 0.0001;

            // When both horizontal components are under 0.0001, l2 is near zero and the general
            // rows would divide by it, so a fixed frame is used and the angle is reduced by 90
            // degrees. Example: an upward vertical line with Rotation 0 gets a depth axis (third
            // row of S*A) along world X, (1, 0, 0).
            if (Math.Abs(dx) < er && Math.Abs(dy) < er)
            {
                A[0, 0] = 0;
                A[0, 1] = 0;
                A[0, 2] = u;
                A[1, 0] = u;
                A[1, 1] = 0;
                A[1, 2] = 0;
                A[2, 0] = 0;
                A[2, 1] = 1;
                A[2, 2] = 0;
                _c = (r - 90) * t / 180;
            }
            else
            {
                // For (3, 0, 4) the rows are (0.6, 0, 0.8), (0, 1, 0) and (-0.8, 0, 0.6). The
                // third row is the upward normal of the slope.
                A[0, 0] = dx / l1;
                A[0, 1] = dy / l1;
                A[0, 2] = dz / l1;
                A[1, 0] = -dy / l2;
                A[1, 1] = dx / l2;
                A[1, 2] = 0;
                A[2, 0] = -dx * s / l2;
                A[2, 1] = -dy * s / l2;
                A[2, 2] = c;
                _c = r * t / 180;
            }

            // Rotation about local x. Its third row (0, -sin, cos) mixes the second and third rows
            // of A, so the depth axis turns toward the horizontal perpendicular as the angle
            // grows.
            S[0, 0] = 1;
            S[0, 1] = 0;
            S[0, 2] = 0;
            S[1, 0] = 0;
            S[1, 1] = Math.Cos(_c);
            S[1, 2] = Math.Sin(_c);
            S[2, 0] = 0;
            S[2, 1] = -Math.Sin(_c);
            S[2, 2] = Math.Cos(_c);

            T.Add(S * A);

        }

        /// <summary>
        /// Extrudes the section curve where it already lies, at the start point chosen by the
        /// caller, by length along direction. The result is an uncapped surface Brep.
        /// </summary>
        private Brep CreateMember(Point3d position, double length, Vector3d direction, Curve section)
        {
            Brep res;
            Surface surf = Surface.CreateExtrusion(section, length * direction);

            res = surf.ToBrep();

            return res;
        }

        /// <summary>
        /// Builds a double-sided web splice centred on PointJoint: one plate on each web face, bolt
        /// groups on both sides of the joint, and two dimension lines under pth. Here LocalUnitY is
        /// the width direction and LocalUnitZ the depth.
        /// </summary>
        private List<Brep> CreateIWebRigidJoint(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double tw, double tf, int webBoltN, int webBoltM, double webBoltGauge, double webBoltEdge, double webBoltPitch, double webThick, double webBoltD, double direction, GH_Path pth)
        {
            List<Brep> brep = new List<Brep>();

            Vector3d half_tw = tw / 2 * LocalUnitY;
            Vector3d double_tf = tf * LocalUnitZ;

            // Plate length along the member is two bolt groups, each 2 × edge + (N − 1) × pitch,
            // plus a 0.01 gap at the joint. Example: edge 0.04, N = 2, pitch 0.06 gives (0.08 +
            // 0.06) × 2 + 0.01 = 0.29.
            double y = (2 * webBoltEdge + (webBoltN - 1) * webBoltPitch) * 2 + 0.01;
            // Plate height across the depth; with edge 0.04, M = 3 and gauge 0.06 it is 0.08 +
            // 0.12 = 0.2.
            double z = 2 * webBoltEdge + (webBoltM - 1) * webBoltGauge;

            Vector3d xVal = y * LocalUnitX / 2;
            Vector3d zVal = z / 2 * LocalUnitZ;

            List<Point3d> pointList = new List<Point3d>();
            // Closed rectangle on the web face at − tw / 2, centred on the joint. It is extruded
            // webThick further out so that the plate sits against the web.
            pointList.Add(new Point3d(PointJoint + zVal - half_tw - xVal));
            pointList.Add(new Point3d(PointJoint + zVal - half_tw + xVal));            //起点側
            pointList.Add(new Point3d(PointJoint - zVal - half_tw + xVal));
            pointList.Add(new Point3d(PointJoint - zVal - half_tw - xVal));
            pointList.Add(new Point3d(PointJoint + zVal - half_tw - xVal));            //起点側

            // One dimension line lies a half-plate beyond the top edge, along the length; the
            // other lies a half-plate beyond the +X end, along the height.
            Dimension_line.Add(new Line(new Point3d(PointJoint + 2 * zVal - half_tw - xVal), new Point3d(PointJoint + 2 * zVal - half_tw + xVal)), pth);
            Dimension_line.Add(new Line(new Point3d(PointJoint + zVal - half_tw + 2 * xVal), new Point3d(PointJoint - zVal - half_tw + 2 * xVal)), pth);

            Curve curve = new PolylineCurve(pointList);
            Surface surf = Surface.CreateExtrusion(curve, -webThick * LocalUnitY);
            Brep surf_brep = surf.ToBrep().CapPlanarHoles(0.001);
            brep.Add(surf_brep);

            // 裏
            List<Point3d> pointList2 = new List<Point3d>();
            pointList2.Add(new Point3d(PointJoint + zVal + half_tw - xVal));
            pointList2.Add(new Point3d(PointJoint + zVal + half_tw + xVal));            //起点側
            pointList2.Add(new Point3d(PointJoint - zVal + half_tw + xVal));
            pointList2.Add(new Point3d(PointJoint - zVal + half_tw - xVal));
            pointList2.Add(new Point3d(PointJoint + zVal + half_tw - xVal));            //起点側

            // Mirror plate on the + tw / 2 face, extruded outward along + Y.
            Curve curve1 = new PolylineCurve(pointList2);
            Surface surf1 = Surface.CreateExtrusion(curve1, webThick * LocalUnitY);
            Brep surf_brep1 = surf1.ToBrep().CapPlanarHoles(0.001);
            brep.Add(surf_brep1);


            // The first bolt on each side sits 0.005 (half the gap) plus one edge distance from
            // the joint, and one edge distance below the plate's top edge.
            Point3d botLongPoint = PointJoint + (webBoltEdge + 0.005) * LocalUnitX + (z / 2 - webBoltEdge) * LocalUnitZ;
            Point3d botShortPoint = PointJoint - (webBoltEdge + 0.005) * LocalUnitX + (z / 2 - webBoltEdge) * LocalUnitZ;

            List<Point3d> pointList3 = new List<Point3d>();

            // Each (i, j) adds one bolt on the +X side and its mirror on the −X side, so the
            // splice carries 2 × N × M bolts, 12 for N = 2 and M = 3.
            for (int i = 0; i < webBoltN; i++)
            {
                for (int j = 0; j < webBoltM; j++)
                {
                    Point3d long_valP = new Point3d(botLongPoint - j * webBoltGauge * LocalUnitZ + i * webBoltPitch * LocalUnitX);
                    pointList3.Add(long_valP);

                    Point3d short_valP = new Point3d(botShortPoint - j * webBoltGauge * LocalUnitZ - i * webBoltPitch * LocalUnitX);
                    pointList3.Add(short_valP);
                }
            }

            for (int i = 0; i < pointList3.Count; i++)
            {
                // Each bolt starts webThick + tw / 2 + 0.025 behind the web centre and is extruded
                // 0.05 + 2 × webThick + tw. It thus passes through both plates and the web and
                // protrudes 0.025 on each side.
                Plane referencePlane = new Plane(pointList3[i] - (webThick + tw / 2 + 0.025) * LocalUnitY, LocalUnitX, LocalUnitZ);
                Curve circle = new ArcCurve(new Circle(referencePlane, webBoltD / 2));
                Bolt_curve.Add(circle);

                // webの半分だけHTBは求心して配置しているため原点から反対側の端部までのボルトを作る
                Surface surf2 = Surface.CreateExtrusion(circle, (0.05 + 2 * webThick + tw) * LocalUnitY);
                Brep surf_brep2 = surf2.ToBrep().CapPlanarHoles(0.001);
                brep.Add(surf_brep2);
            }

            return brep;
        }

        /// <summary>
        /// Builds a flange splice at PointJoint, a point on the outer flange face. It adds one
        /// full-width outer plate, two inner plates under the flange either side of the web, bolts,
        /// and four dimension lines. Zdirection (1 for top, −1 for bottom) points away from the
        /// section, so outer plates grow outward and inner plates inward on either flange.
        /// </summary>
        private List<Brep> CreateIFlangeRigidJoint(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double B, double tw, double tf, int flangeBoltN, int flangeBoltM, double flangeBoltGauge, double flangeBoltEdge, double flangeBoltEdge2, double flangeBoltPitch, double flangeOuterThick, double flangeInnerThick, double flangeBoltD, double Zdirection, bool StaggeredFlag, GH_Path pth)
        {
            List<Brep> brep = new List<Brep>();

            Vector3d half_tw = tw / 2 * LocalUnitY;
            Vector3d double_tf = tf * LocalUnitZ;

            // Same plate length rule as the web splice, using the flange edge, pitch and row
            // count.
            double y = (2 * flangeBoltEdge + (flangeBoltN - 1) * flangeBoltPitch) * 2 + 0.01;
            double z = B;

            Vector3d xVal = y * LocalUnitX / 2;
            Vector3d zVal = z / 2 * LocalUnitY;

            List<Point3d> pointList = new List<Point3d>();
            pointList.Add(new Point3d(PointJoint + zVal - xVal));
            pointList.Add(new Point3d(PointJoint + zVal + xVal));            //起点側
            pointList.Add(new Point3d(PointJoint - zVal + xVal));
            pointList.Add(new Point3d(PointJoint - zVal - xVal));
            pointList.Add(new Point3d(PointJoint + zVal - xVal));            //起点側

            Dimension_line.Add(new Line(new Point3d(PointJoint + 2 * zVal - xVal), new Point3d(PointJoint + 2 * zVal + xVal)), pth);
            Dimension_line.Add(new Line(new Point3d(PointJoint + zVal + 2 * xVal), new Point3d(PointJoint - zVal + 2 * xVal)), pth);

            Curve curve = new PolylineCurve(pointList);
            // Outer plate: a rectangle B wide, extruded flangeOuterThick outward from the flange
            // face.
            Surface surf = Surface.CreateExtrusion(curve, Zdirection * flangeOuterThick * LocalUnitZ);
            Brep surf_brep = surf.ToBrep().CapPlanarHoles(0.001);
            brep.Add(surf_brep);


            // s is the width of each inner plate measured in from a flange edge, and M / 2 is
            // integer division. Example with M = 4, edge2 0.04, gauge 0.06: 0.08 + 0.06 = 0.14
            // without stagger, and 0.08 + 0.12 = 0.20 with it.
            double s = 0;
            if (StaggeredFlag)
            {
                s = flangeBoltEdge2 * 2 + flangeBoltM / 2 * flangeBoltGauge;
            }
            else
            {
                s = flangeBoltEdge2 * 2 + (flangeBoltM / 2 - 1) * flangeBoltGauge;
            }


            //内添板（左ブロック）
            List<Point3d> pointList3 = new List<Point3d>();
            // Left inner plate, from the + B / 2 edge inward by s.
            pointList3.Add(new Point3d(PointJoint + zVal - xVal));
            pointList3.Add(new Point3d(PointJoint + zVal + xVal));            //起点側
            pointList3.Add(new Point3d(PointJoint + (zVal - s * LocalUnitY) + xVal));
            pointList3.Add(new Point3d(PointJoint + (zVal - s * LocalUnitY) - xVal));
            pointList3.Add(new Point3d(PointJoint + zVal - xVal));            //起点側


            // These two lines are shifted one flange thickness inward, to the level of the inner
            // plates.
            Dimension_line.Add(new Line(new Point3d(PointJoint + 2 * zVal - xVal - Zdirection * tf * LocalUnitZ), new Point3d(PointJoint + 2 * zVal + xVal - Zdirection * tf * LocalUnitZ)), pth);
            Dimension_line.Add(new Line(new Point3d(PointJoint + zVal + 2 * xVal - Zdirection * tf * LocalUnitZ),
                new Point3d(PointJoint + (zVal - s * LocalUnitY) + 2 * xVal - Zdirection * tf * LocalUnitZ)), pth);

            Curve curve1 = new PolylineCurve(pointList3);
            // Extruded inward by flangeInnerThick and then moved inward by tf, so the plate lies
            // directly beneath the flange thickness.
            Surface surf1 = Surface.CreateExtrusion(curve1, -Zdirection * flangeInnerThick * LocalUnitZ);
            Brep surf_brep1 = surf1.ToBrep().CapPlanarHoles(0.001);
            surf_brep1.Transform(Transform.Translation(-Zdirection * tf * LocalUnitZ));
            brep.Add(surf_brep1);


            //内添板（右ブロック）
            List<Point3d> pointList4 = new List<Point3d>();
            // Right inner plate, mirrored from the − B / 2 edge.
            pointList4.Add(new Point3d(PointJoint - zVal - xVal));
            pointList4.Add(new Point3d(PointJoint - zVal + xVal));            //起点側
            pointList4.Add(new Point3d(PointJoint - (zVal - s * LocalUnitY) + xVal));
            pointList4.Add(new Point3d(PointJoint - (zVal - s * LocalUnitY) - xVal));
            pointList4.Add(new Point3d(PointJoint - zVal - xVal));            //起点側

            Curve curve2 = new PolylineCurve(pointList4);
            Surface surf2 = Surface.CreateExtrusion(curve2, -Zdirection * flangeInnerThick * LocalUnitZ);
            Brep surf_brep2 = surf2.ToBrep().CapPlanarHoles(0.001);
            surf_brep2.Transform(Transform.Translation(-Zdirection * tf * LocalUnitZ));
            brep.Add(surf_brep2);

            if (StaggeredFlag)
            {
                // Four starting bolts, on the + and − width sides and on the + and − X sides of
                // the joint. Each lies 0.005 plus one edge distance from the joint and edge2 in
                // from the flange edge.
                Point3d flangeTopLargePoint = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX + (z / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d flangeTopSmallPoint = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX - (z / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d flangeBotLargePoint = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX + (z / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d flangeBotSmallPoint = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX - (z / 2 - flangeBoltEdge2) * LocalUnitY;

                List<Point3d> pointList5 = new List<Point3d>();

                for (int i = 0; i < flangeBoltN; i++)
                {
                    for (int j = 0; j < flangeBoltM / 2; j++)
                    {
                        // Even rows step j gauges in from the edge; odd rows use a single gauge in
                        // from the edge, which gives the staggered pattern.
                        if (i % 2 == 0)
                        {
                            Point3d TL = new Point3d(flangeTopLargePoint - j * flangeBoltGauge * LocalUnitY + i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(TL);
                            Point3d TS = new Point3d(flangeTopSmallPoint + j * flangeBoltGauge * LocalUnitY + i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(TS);
                            Point3d BL = new Point3d(flangeBotLargePoint - j * flangeBoltGauge * LocalUnitY - i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(BL);
                            Point3d BS = new Point3d(flangeBotSmallPoint + j * flangeBoltGauge * LocalUnitY - i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(BS);
                        }
                        if (i % 2 == 1)
                        {
                            Point3d TL = new Point3d(flangeTopLargePoint - 1 * flangeBoltGauge * LocalUnitY + i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(TL);
                            Point3d TS = new Point3d(flangeTopSmallPoint + 1 * flangeBoltGauge * LocalUnitY + i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(TS);
                            Point3d BL = new Point3d(flangeBotLargePoint - 1 * flangeBoltGauge * LocalUnitY - i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(BL);
                            Point3d BS = new Point3d(flangeBotSmallPoint + 1 * flangeBoltGauge * LocalUnitY - i * flangeBoltPitch * LocalUnitX);
                            pointList5.Add(BS);
                        }
                    }
                }

                for (int i = 0; i < pointList5.Count; i++)
                {
                    // Bolts start tf + flangeInnerThick + 0.025 inside the flange face and are
                    // extruded 0.05 + outer + inner + tf. They pass through both plates and the
                    // flange and protrude 0.025 at each end.
                    Plane referencePlane = new Plane(pointList5[i] - (tf + flangeInnerThick + 0.025) * Zdirection * LocalUnitZ, LocalUnitX, LocalUnitY);
                    Curve circle = new ArcCurve(new Circle(referencePlane, flangeBoltD / 2));
                    Bolt_curve.Add(circle);

                    Surface surf3 = Surface.CreateExtrusion(circle, (0.05 + flangeOuterThick + flangeInnerThick + tf) * Zdirection * LocalUnitZ);
                    Brep surf_brep3 = surf3.ToBrep().CapPlanarHoles(0.001);
                    brep.Add(surf_brep3);
                }
            }
            else
            {
                // Non-staggered bolts use the across-width edge distance from each flange edge. M / 2
                // lines are placed on each side of the web.
                Point3d flangeTopLargePoint = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX + (z / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d flangeTopSmallPoint = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX - (z / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d flangeBotLargePoint = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX + (z / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d flangeBotSmallPoint = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX - (z / 2 - flangeBoltEdge2) * LocalUnitY;

                List<Point3d> pointList5 = new List<Point3d>();

                // Every row uses the same j lines, giving 4 × N × (M / 2) bolts, 16 for N = 2 and
                // M = 4.
                for (int i = 0; i < flangeBoltN; i++)
                {
                    for (int j = 0; j < flangeBoltM / 2; j++)
                    {
                        Point3d TL = new Point3d(flangeTopLargePoint - j * flangeBoltGauge * LocalUnitY + i * flangeBoltPitch * LocalUnitX);
                        pointList5.Add(TL);
                        Point3d TS = new Point3d(flangeTopSmallPoint + j * flangeBoltGauge * LocalUnitY + i * flangeBoltPitch * LocalUnitX);
                        pointList5.Add(TS);
                        Point3d BL = new Point3d(flangeBotLargePoint - j * flangeBoltGauge * LocalUnitY - i * flangeBoltPitch * LocalUnitX);
                        pointList5.Add(BL);
                        Point3d BS = new Point3d(flangeBotSmallPoint + j * flangeBoltGauge * LocalUnitY - i * flangeBoltPitch * LocalUnitX);
                        pointList5.Add(BS);
                    }
                }

                for (int i = 0; i < pointList5.Count; i++)
                {
                    Plane referencePlane = new Plane(pointList5[i] - (tf + flangeInnerThick + 0.025) * Zdirection * LocalUnitZ, LocalUnitX, LocalUnitY);
                    Curve circle = new ArcCurve(new Circle(referencePlane, flangeBoltD / 2));
                    Bolt_curve.Add(circle);

                    Surface surf3 = Surface.CreateExtrusion(circle, (0.05 + flangeOuterThick + flangeInnerThick + tf) * Zdirection * LocalUnitZ);
                    Brep surf_brep3 = surf3.ToBrep().CapPlanarHoles(0.001);
                    brep.Add(surf_brep3);
                }

            }


            return brep;
        }

        /// <summary>
        /// Builds a single-sided web plate for the JointIJ end plates. It starts at PointJoint and
        /// runs y along direction (1 from the start, −1 back from the end), with N × M bolts and no
        /// dimension lines.
        /// </summary>
        private List<Brep> CreateIWebJoint(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double tw, double tf, int webBoltN, int webBoltM, double webBoltGauge, double webBoltEdge, double webBoltPitch, double webThick, double webBoltD, double direction, GH_Path pth)
        {
            List<Brep> brep = new List<Brep>();

            Vector3d half_tw = tw / 2 * LocalUnitY;
            Vector3d double_tf = tf * LocalUnitZ;

            // The length covers one bolt group only, 2 × edge + (N − 1) × pitch, with no gap
            // added.
            double y = 2 * webBoltEdge + (webBoltN - 1) * webBoltPitch;
            double z = 2 * webBoltEdge + (webBoltM - 1) * webBoltGauge;

            Vector3d xVal = y * LocalUnitX;
            Vector3d zVal = z / 2 * LocalUnitZ;

            List<Point3d> pointList = new List<Point3d>();
            // Plate outline on the − tw / 2 face, from the joint point to y along the member and
            // centred in depth.
            pointList.Add(new Point3d(PointJoint + zVal - half_tw));
            pointList.Add(new Point3d(PointJoint + zVal - half_tw + xVal * direction));            //起点側
            pointList.Add(new Point3d(PointJoint - zVal - half_tw + xVal * direction));
            pointList.Add(new Point3d(PointJoint - zVal - half_tw));
            pointList.Add(new Point3d(PointJoint + zVal - half_tw));            //起点側

            Curve curve = new PolylineCurve(pointList);
            Surface surf = Surface.CreateExtrusion(curve, -webThick * LocalUnitY);
            Brep surf_brep = surf.ToBrep().CapPlanarHoles(0.001);
            brep.Add(surf_brep);

            // webの半分だけHTBは求心して配置しているため原点から反対側の端部までのボルトを作る

            Point3d longP = PointJoint + direction * webBoltEdge * LocalUnitX + (z / 2 - webBoltEdge) * LocalUnitZ;

            // Bolts start one edge distance from the joint along direction and one edge distance
            // below the plate top. They then step by pitch along the member and by gauge downward.
            List<Point3d> longPointList = new List<Point3d>();

            for (int i = 0; i < webBoltN; i++)
            {
                for (int j = 0; j < webBoltM; j++)
                {
                    Point3d long_valP = new Point3d(longP - j * webBoltGauge * LocalUnitZ + direction * i * webBoltPitch * LocalUnitX);
                    longPointList.Add(long_valP);
                }
            }

            for (int i = 0; i < longPointList.Count; i++)
            {
                // Bolts start webThick + tw / 2 + 0.025 behind the web centre and are extruded
                // 0.05 + webThick + tw / 2, ending 0.025 past the web centre plane.
                Plane referencePlane = new Plane(longPointList[i] - (webThick + tw / 2 + 0.025) * LocalUnitY, LocalUnitX, LocalUnitZ);
                Curve circle = new ArcCurve(new Circle(referencePlane, webBoltD / 2));
                Bolt_curve.Add(circle);

                Surface surf2 = Surface.CreateExtrusion(circle, (0.05 + webThick + tw / 2) * LocalUnitY);
                Brep surf_brep2 = surf2.ToBrep().CapPlanarHoles(0.001);
                brep.Add(surf_brep2);
            }

            return brep;
        }

        /// <summary>
        /// Builds one flange plate at PointJoint, extending y along Xdirection, centred across
        /// LocalUnitY and extruded flangeThick along Zdirection, with N × M bolts. Both the plate
        /// width and the across-width bolt spacing use flangeBoltPitch, and no dimension lines are
        /// added.
        /// </summary>
        private List<Brep> CreateIFlangeJoint(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double tw, double tf, int flangeBoltN, int flangeBoltM, double flangeBoltEdge, double flangeBoltPitch, double flangeThick, double flangeBoltD, double Xdirection, double Zdirection, GH_Path pth)
        {
            List<Brep> brep = new List<Brep>();

            Vector3d half_tw = tw / 2 * LocalUnitY;
            Vector3d double_tf = tf * LocalUnitZ;

            double y = 2 * flangeBoltEdge + (flangeBoltN - 1) * flangeBoltPitch;
            double z = 2 * flangeBoltEdge + (flangeBoltM - 1) * flangeBoltPitch;

            Vector3d xVal = y * LocalUnitX;
            Vector3d zVal = z / 2 * LocalUnitY;

            List<Point3d> pointList = new List<Point3d>();
            pointList.Add(new Point3d(PointJoint + zVal));
            pointList.Add(new Point3d(PointJoint + zVal + xVal * Xdirection));            //起点側
            pointList.Add(new Point3d(PointJoint - zVal + xVal * Xdirection));
            pointList.Add(new Point3d(PointJoint - zVal));
            pointList.Add(new Point3d(PointJoint + zVal));            //起点側

            Curve curve = new PolylineCurve(pointList);
            Surface surf = Surface.CreateExtrusion(curve, Zdirection * flangeThick * LocalUnitZ);
            Brep surf_brep = surf.ToBrep().CapPlanarHoles(0.001);
            brep.Add(surf_brep);

            // webの半分だけHTBは求心して配置しているため原点から反対側の端部までのボルトを作る

            Point3d longP = PointJoint + Xdirection * flangeBoltEdge * LocalUnitX + (z / 2 - flangeBoltEdge) * LocalUnitY;

            List<Point3d> longPointList = new List<Point3d>();

            for (int i = 0; i < flangeBoltN; i++)
            {
                for (int j = 0; j < flangeBoltM; j++)
                {
                    Point3d long_valP = new Point3d(longP - j * flangeBoltPitch * LocalUnitY + Xdirection * i * flangeBoltPitch * LocalUnitX);
                    longPointList.Add(long_valP);
                }
            }

            for (int i = 0; i < longPointList.Count; i++)
            {
                // Bolts start tf + 0.025 behind PointJoint and are extruded 0.05 + flangeThick +
                // tf along Zdirection, protruding 0.025 past the plate.
                Plane referencePlane = new Plane(longPointList[i] - (tf + 0.025) * Zdirection * LocalUnitZ, LocalUnitX, LocalUnitY);
                Curve circle = new ArcCurve(new Circle(referencePlane, flangeBoltD / 2));
                Bolt_curve.Add(circle);

                Surface surf2 = Surface.CreateExtrusion(circle, (0.05 + flangeThick + tf) * Zdirection * LocalUnitZ);
                Brep surf_brep2 = surf2.ToBrep().CapPlanarHoles(0.001);
                brep.Add(surf_brep2);
            }

            return brep;
        }

        /// <summary>
        /// Shades every Brep of each member branch with one material in the chosen colour; joint
        /// Breps and dimension lines are not drawn here. Branches are addressed as {0} to
        /// {BranchCount − 1}, matching the per-line paths that SolveInstance creates.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Member_brep is null until the first solve runs.
            if (Member_brep == null) return;
            for (int i = 0; i < Member_brep.BranchCount; i++)
            {
                DisplayMaterial shader = new DisplayMaterial(color);
                GH_Path p = new GH_Path(i);

                // Brepを色付きで表示
                for (int j = 0; j < Member_brep.Branch(p).Count; j++)
                {
                    args.Display.DrawBrepShaded(Member_brep[p, j], shader);
                }
            }
        }

        /// <summary>
        /// Primary exposure puts the icon in the first group of the subcategory panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }

        #region ItemSource

        protected override System.Drawing.Bitmap Icon => Properties.Resources.SteelJoint;
        /// <summary>
        /// Grasshopper stores this GUID in saved definitions to find the component, so changing it
        /// breaks existing files.
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            { return new Guid("0B425134-BD5E-4E16-ACC1-A4069038BCE8"); }
        }
        #endregion

    }
}
