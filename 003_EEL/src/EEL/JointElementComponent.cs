/*
 * Grasshopper component that turns a list of lines into steel joint models and outputs them
 * wrapped in a single Assemble_JointInput. Before each solve it adds preset input widgets.
 * SolveInstance then reads the inputs and rounds each line's endpoints. For each line it sets a
 * rotation about the member axis: either the user angle alone or, with Co-Flag on, the angle of a
 * reference direction expressed in the element's local frame plus the user angle. Make_t appends
 * one frame matrix per call to Ts, which SolveInstance indexes with its line counter i. Models
 * whose ln has zero length are removed before output.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using EEL.Properties;
using System.Windows;
using SectionProperty;
using static EEL.AssembleComponent;
using MATRIX;
using Matrix = MATRIX.Matrix;

namespace EEL
{
    /// <summary>
    /// Registered under category "EEL", subcategory "Model", and shown in the secondary exposure
    /// band.
    /// </summary>
    public class JointElementComponent : GH_Component
    {
        public JointElementComponent()
          : base("EEL Joint Element", "Joint Element",
              "構造モデルの鉄骨継手を線データから作成するコンポーネント" + "\n" + "表示はSteel Joint Assembleコンポーネントで行います。",
              "EEL", "Model")
        {
        }
        // コンポーネント表示時のメニューの追加
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // Keeps Grasshopper's default menu entries, then adds a separator and the EEL help
            // links after them.
            base.AppendMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenJointElementComponentHelpMenu_Onclick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Material List Page", WebsiteController.OpenMaterialListPageMenu_Onclick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Joint List Page", WebsiteController.OpenJointListPageMenu_Onclick);
            return true;
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The only required input; it is read as a list, so one component builds one joint per
            // line.
            pManager.AddLineParameter("Line", "Line", "部材線分 [m]"+"\n"+ "※曲線(Curve)データは入力できません。", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementName", "ElementName", "JoinstListと対応させる断面名称", GH_ParamAccess.item);
            pManager.AddTextParameter("MaterialName", "MaterialName", "MaterialListと対応させる材料名称", GH_ParamAccess.item);
            // ElementType, StructureType and JointType are described as unused, yet SolveInstance
            // still reads them and passes them into each model.
            pManager.AddIntegerParameter("ElementType", "ElementType", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("StructureType", "StructureType", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            pManager.AddIntegerParameter("JointType", "JointType", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Co-Flag", "Co-Flag", "要素座標軸の自動整列機能を有効にするか"+"\n"+" True:有効にする"+"\n"+" False:有効にしない", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Ref-Type", "Ref-Type", "要素座標軸の自動整列に使用する参照タイプ" + "\n"
                + "ベクトル指定, 原点指定, カーブ指定, 曲面指定から選択してください。" + "\n"
                + "対応するRef-〇インプットを必ず入力してください。", 
                GH_ParamAccess.item);
            pManager.AddVectorParameter("Ref-Vector", "Ref-Vector", "要素座標軸の自動整列機能で利用する参照ベクトル"+"\n"+ " Ref-Typeがベクトル指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddPointParameter("Ref-Point", "Ref-Point", "要素座標軸の自動整列機能で利用する参照点"+"\n"+ " Ref-Typeが原点指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddCurveParameter("Ref-Curve", "Ref-Curve", "要素座標軸の自動整列機能で利用する参照曲線"+"\n"+ " Ref-Typeがカーブ指定の時に入力してください。", GH_ParamAccess.item);
            // Ref-Vector, Ref-Point, Ref-Curve and Ref-Surface are only consulted when Co-Flag is
            // true, and then only the one matching Ref-Type (0 to 3).
            pManager.AddSurfaceParameter("Ref-Surface", "Ref-Surface", "要素座標軸の自動整列機能で利用する参照曲面"+"\n"+ " Ref-Typeが参照曲面指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "Color", "モデルの表示色", GH_ParamAccess.item);
            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置"+"\n"+ "CENTER:中心"+"\n"+ "TOP:天端"+"\n"+ "BOTTOM:下端", GH_ParamAccess.item);
            pManager.AddTextParameter("Group", "Group", "グループ番号", GH_ParamAccess.item);
            pManager.AddTextParameter("UserText", "UserText","ユーザーテキスト ( 任意のテキストを入力することができます。 )", GH_ParamAccess.item);
            // Every input except Line at index 0 is optional, so the defaults set in SolveInstance
            // stay in force when a wire is absent.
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
            pManager[11].Optional = true;
            pManager[12].Optional = true;
            pManager[13].Optional = true;
            pManager[14].Optional = true;
            pManager[15].Optional = true;
            pManager[16].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Joint Element", "Joint", "鉄骨継手モデル情報"+"\n"+ "AssembleコンポーネントのJointインプットに接続してください。"+"\n"+ "Steel Joint Assembleコンポーネントで鉄骨継手を表示したい場合に接続してください。", GH_ParamAccess.item);
        }
        #region AutoGenerateComponent

        private void AddAutoGenerateInputs()
        {
            // Uses the document on the active canvas, so this runs only with a canvas open.
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;
            var controller = new ComponentInputParamController(doc, this.Attributes, this.Params);

            // Each index passed here must match the position registered in RegisterInputParams: 3
            // ElementType, 4 StructureType, 6 JointType, 7 Co-Flag, 8 Ref-Type, 14 Position.
            // Reordering the inputs requires updating these numbers.
            controller.AddParam(3, AutoGenerateInputParam.ElementTypeValueList);
            controller.AddParam(4, AutoGenerateInputParam.StructureTypeValueList);
            controller.AddParam(6, AutoGenerateInputParam.JointTypeValueList);
            controller.AddParam(7, AutoGenerateInputParam.CoFlagBooleanToggle);
            controller.AddParam(8, AutoGenerateInputParam.RefTypeValueList);
            controller.AddParam(14, AutoGenerateInputParam.PositionValueListForJointElement);
        }

        #endregion

        protected override void BeforeSolveInstance()
        {
            // Runs before every solve, not once, so AddAutoGenerateInputs is reached on each
            // recomputation.
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //インデックスの作成
            int i = 0;
            //立式を作成
            List<Assemble_JointModel> JointData = new List<Assemble_JointModel>();
            // If the Line input yields nothing, SolveInstance returns before setting any output.
            List<Line> lines = new List<Line>();
            // White is the colour used when the Color input is not connected.
            Color c_color = new Color(); c_color = Color.White;
            double Rotation = 0;
            // Ts collects one local-frame matrix per line, and only when Co-Flag is true.
            List<Matrix> Ts = new List<Matrix>();
            // ReferenceV is declared outside the loop, so a value written for one line stays in
            // place for the next line unless it is overwritten.
            Matrix ReferenceV = new Matrix(3, 1);
            Matrix ln = new Matrix(3, 1);
            Matrix belln = new Matrix(3, 1);
            Matrix rin = new Matrix(3, 1);
            Matrix rjn = new Matrix(3, 1);
            Vector3d zzvector;
            string ElementName = "";
            string MaterialName = "";
            int ElementType = 0;
            double Rotation_deg = 0;
            int StructureType = 0;
            int Jointtype = 0;
            bool CoFlag = false;
            int RefType = 0;
            Vector3d Ref_Vector = new Vector3d();
            Point3d Ref_Point = new Point3d();
            // Placeholder curve and surface so Ref_Curve and Ref_Surface hold objects even when
            // their optional inputs are empty.
            Curve Ref_Curve = new ArcCurve();
            Surface Ref_Surface = Surface.CreateExtrusion(Ref_Curve, Ref_Vector);
            string Position = "CENTER";
            var group = string.Empty;
            string usertext = "";
            Vector3d ref_dir = new Vector3d();

            //インプットの取得
            if (!DA.GetDataList(0, lines)) return;
            // Optional reads leave the variables at the defaults above when no data arrives.
            DA.GetData(1, ref ElementName);
            DA.GetData(2, ref MaterialName);
            DA.GetData(3, ref ElementType);
            DA.GetData(4, ref StructureType);
            DA.GetData(5, ref Rotation_deg);
            DA.GetData(6, ref Jointtype);
            DA.GetData(7, ref CoFlag);
            DA.GetData(8, ref RefType);
            DA.GetData(9, ref Ref_Vector);
            DA.GetData(10, ref Ref_Point);
            DA.GetData(11, ref Ref_Curve);
            DA.GetData(12, ref Ref_Surface);
            DA.GetData(13, ref c_color);
            DA.GetData(14, ref Position);
            DA.GetData(15, ref group);
            DA.GetData(16, ref usertext);

            //要素の数分だけ、鉄骨部材情報を作成
            foreach (Line lined in lines)
            {
                //節点
                List<Point3d> l_nodes = new List<Point3d>();
                var sp_node = lined.From;
                var ep_node = lined.To;
                // u, v and w only receive closest-point parameters for the curve and surface
                // reference types.
                double u = 0;
                double v = 0;
                double w = 0;
                //配置節点情報を取得
                Point3d cp_node = (sp_node + ep_node) / 2;
                // Endpoints are rounded to 5 decimals, so 1.234567 becomes 1.23457. The frame
                // computations below use this rounded line.
                l_nodes.Add(new Point3d(Math.Round(sp_node.X, 5), Math.Round(sp_node.Y, 5), Math.Round(sp_node.Z, 5)));
                l_nodes.Add(new Point3d(Math.Round(ep_node.X, 5), Math.Round(ep_node.Y, 5), Math.Round(ep_node.Z, 5)));
                //共通情報を作成
                bool judge;
                // Global Z; it is passed into each model and also serves as the local z axis
                // against which the rotation angle is measured.
                Vector3d v_ref = new Vector3d(0, 0, 1);
                Line line = new Line(l_nodes[0], l_nodes[1]);
                //grasshopperから傾き角度情報を取得してComponentInformationを作成
                if (CoFlag)
                {
                    //xy平面投影での線要素の長さを計算
                    double dx = line.ToX - line.FromX;
                    // For a line from (0,0,0) to (3,0,4): length = 5, L1 = 3 (horizontal
                    // projection), c = 0.6 and s = 0.8, the cosine and sine of the slope.
                    double dy = line.ToY - line.FromY;
                    double dz = line.ToZ - line.FromZ;
                    double at = dx * dx + dy * dy + dz * dz;
                    double length = Math.Sqrt(at);
                    double cc = dx * dx + dy * dy;
                    double L1 = Math.Sqrt(cc);
                    double c = L1 / length;
                    double s = dz / length;
                    //要素座標系の変換行列の作成
                    Make_t(dx, dy, dz, length, L1, c, s, i, ref Ts);
                    //座標系を決定するために参照する軸情報を作成
                    if (RefType == 0)
                    {
                        // The reference vector is used as given, without unitizing; only its
                        // direction affects the angle below.
                        ReferenceV[0, 0] = Ref_Vector.X;
                        ReferenceV[1, 0] = Ref_Vector.Y;
                        ReferenceV[2, 0] = Ref_Vector.Z;
                    }
                    else if (RefType == 1)
                    {
                        // For Ref-Type 1, the reference is the unit direction from the line's
                        // midpoint toward Ref-Point.
                        ref_dir = new Vector3d(Ref_Point - cp_node);
                        ref_dir.Unitize();
                        ReferenceV[0, 0] = ref_dir.X;
                        ReferenceV[1, 0] = ref_dir.Y;
                        ReferenceV[2, 0] = ref_dir.Z;
                    }
                    else if (RefType == 2)
                    {
                        // If ClosestPoint fails, ReferenceV is left as the previous line's value,
                        // or zeros for the first line. The same holds for the surface case.
                        judge = Ref_Curve.ClosestPoint(cp_node, out u);
                        if (judge == true)
                        {
                            // For Ref-Type 2, the reference is the curve tangent at the point
                            // nearest the midpoint.
                            ref_dir = Ref_Curve.TangentAt(u);
                            ref_dir.Unitize();
                            ReferenceV[0, 0] = ref_dir.X;
                            ReferenceV[1, 0] = ref_dir.Y;
                            ReferenceV[2, 0] = ref_dir.Z;
                        }
                    }
                    else if (RefType == 3)
                    {
                        judge = Ref_Surface.ClosestPoint(cp_node, out v, out w);
                        if (judge == true)
                        {
                            // For Ref-Type 3, the reference is the surface normal at the point
                            // nearest the midpoint.
                            ref_dir = Ref_Surface.NormalAt(v, w);
                            ref_dir.Unitize();
                            ReferenceV[0, 0] = ref_dir.X;
                            ReferenceV[1, 0] = ref_dir.Y;
                            ReferenceV[2, 0] = ref_dir.Z;
                        }
                    }
                    //要素座標系の基準ベクトルを作成
                    ln = Ts[i] * ReferenceV;
                    // Drops the along-member component, keeping the reference's projection onto
                    // the cross-section plane.
                    zzvector = new Vector3d(0, ln[1, 0], ln[2, 0]);
                    // A zero projection, such as a reference parallel to the member or an
                    // unhandled Ref-Type leaving zeros, gives 0 degrees. Otherwise the angle to
                    // local z lies between 0 and 180 degrees.
                    double aerad = zzvector.IsTiny() ? 0 : Vector3d.VectorAngle(v_ref, zzvector) * 180 / Math.PI;
                    Rotation = aerad;
                    if (Rotation > 180)
                    {
                        Rotation = 180 - aerad;
                    }
                    // Whichever sign dx has, a non-negative local y component makes the angle
                    // negative. A projection of (0,1,0) gives 90, which becomes -90; (0,-1,0)
                    // stays +90.
                    if (dx >= 0)
                    {
                        if (ln[1, 0] >= 0)
                        {
                            Rotation *= -1;
                        }
                        else if (ln[1, 0] < 0)
                        {
                            Rotation *= 1;
                        }
                    }
                    else
                    {
                        if (ln[1, 0] >= 0)
                        {
                            Rotation *= -1;
                        }
                        else if (ln[1, 0] < 0)
                        {
                            Rotation *= 1;
                        }
                    }
                    // The user's Rotation input is added on top of the aligned angle.
                    Rotation += Rotation_deg;
                    double beta = 0.001;
                    // Vertical lines use the special frame in Make_t and get an extra 90 degrees.
                    // For an upward vertical line with reference (1,0,0): ln = (0,1,0), giving 90,
                    // then -90, then +90, for a total of 0 plus Rotation_deg.
                    if (Math.Abs(dx) < beta && Math.Abs(dy) < beta)
                    {
                        Rotation += 90;
                    }
                }
                else
                {
                    // Without Co-Flag the rotation is the user angle alone, and no matrix is added
                    // to Ts.
                    Rotation = Rotation_deg;
                }
                // The model stores the original unrounded input line and its length, not the
                // rounded line used for the frame.
                JointData.Add(new Assemble_JointModel(lines[i], v_ref, lines[i].Length, Rotation, ElementType, StructureType, MaterialName, Jointtype, ElementName, c_color, Position,group,usertext));
                i++;
            }
            for (i = 0; i < JointData.Count; i++)
            {
                // Removes entries whose ln length is 0. Decrementing i after RemoveAt makes the
                // loop re-check the element that shifted into this slot.
                if (JointData[i].ln.Length == 0)
                {
                    JointData.RemoveAt(i);
                    i--;
                }
            }
            // All joints are output together as one item, matching the item-access output.
            Assemble_JointInput elesin = new Assemble_JointInput();
            elesin.Joints = JointData;
            DA.SetData(0, elesin);
        }
        //要素座標変換行列を作成
        private void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, ref List<Matrix> T)
        {
            double lx, my, nz, Axy;
            // Builds a 3×3 matrix whose rows are the local x, y and z axes in global coordinates,
            // then appends it to T. Here l1 receives the full length and l2 the horizontal length.
            Matrix t = new Matrix(3, 3);
            Matrix tt = new Matrix(3, 3);
            lx = dx / l1;
            my = dy / l1;
            nz = dz / l1;
            Axy = Math.Sqrt(lx * lx + my + my);
            double betaxy = 0.001;
            // Near-vertical lines take this branch, which avoids dividing by the near-zero
            // horizontal length l2.
            if (Math.Abs(dx) < betaxy && Math.Abs(dy) < betaxy)
            {
                // For an upward line (nz = 1), local x is global Z, local y is global X and local
                // z is global Y.
                t[0, 0] = 0;
                t[0, 1] = 0;
                t[0, 2] = nz;
                t[1, 0] = nz;
                t[1, 1] = 0;
                t[1, 2] = 0;
                t[2, 0] = 0;
                t[2, 1] = 1;
                t[2, 2] = 0;
            }
            else
            {
                // For (3,0,4), with l1 = 5 and l2 = 3, the rows are (0.6,0,0.8), (0,1,0) and
                // (-0.8,0,0.6). Local y is horizontal and perpendicular to the member, and local z
                // tilts up from it.
                t[0, 0] = dx / l1;
                t[0, 1] = dy / l1;
                t[0, 2] = dz / l1;
                t[1, 0] = -dy / l2;
                t[1, 1] = dx / l2;
                t[1, 2] = 0;
                t[2, 0] = -dx * s / l2;
                t[2, 1] = -dy * s / l2;
                t[2, 2] = c;
            }
            T.Add(t);
        }
        /// <summary>
        /// Exposure overridden to secondary
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return EEL.Properties.Resources.JointElement;
            }
        }
        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component in saved documents by this GUID, so it must
            // stay constant.
            get { return new Guid("{7C0B03D3-8362-4442-B4A8-A22EAA9B6AC2}"); }
        }
    }
}
