/*
 * Builds display meshes of a reinforced concrete beam for each input member line: the four long
 * faces of the concrete section, and piped meshes of the longitudinal bars and the closed
 * stirrups. SolveInstance reads the section and bar inputs once, then handles each line in turn.
 * For each line it calls Make_t to build a rotation matrix and recovers the section's up direction
 * from that matrix. From the up direction it lays out the section corners, the bar lines and the
 * stirrup outlines. Make_t appends to a list shared across the loop, so the matrix for member l
 * sits at index l only because lines are handled in order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;

using MATRIX;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;

using Rhino;
using Rhino.Geometry;
using System.CodeDom;


namespace EEL
{
    /// <summary>
    /// Grasshopper component that turns member lines plus section and reinforcement sizes into two
    /// mesh trees, one branch per member line.
    /// </summary>
    public class RCBeamSectionComponent : GH_Component
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// RCBeamSectionComponent.cs
        ///
        /// RC梁のメッシュモデルを作成するComponent
        ///
        /// input line : Line : 部材線分(Line) [m]
        /// input double : B : 梁幅 [m]
        /// input double : D : 梁せい [m]
        /// input double : CoverThickness : かぶり厚さ [m]
        /// input double : Rotation : 断面の材軸回りの回転角度 [度]
        /// input double : XCenter : 使用しないインプットです。入力は不要です。
        /// input double : YCenter : 使用しないインプットです。入力は不要です。
        /// input int : UpperMainCount : 上端1段目の主筋本数
        /// input int : LowerMainCount : 下端1段目の主筋本数
        /// input int : DoubleUpperMainCount : 上端2段目の主筋本数
        /// input int : DoubleLowerMainCount : 下端2段目の主筋本数
        /// input double : UpperDistance : 使用しないインプットです。入力は不要です。
        /// input double : LowerDistance : 使用しないインプットです。入力は不要です。
        /// input double : MainSteelDiameter : 主筋径 [m]
        /// input double : BandPitch : あばら筋ピッチ [m]
        /// input double : BandStart : 梁端部からのあばら筋の開始位置 [m]
        /// input double : BandDiameter : あばら筋径[m]
        /// output mesh : SectionBrep : 部材断面[m]
        /// output mesh : SteelBarBrep : 鉄筋モデル(mesh)
        /// </summary>
        //---------------------------------------------------------------------
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.RCGirder;
            }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component by this GUID in saved definitions, so it must
            // stay fixed.
            get { return new Guid("{ACE8507A-861F-4158-9074-52D551E4F5FC}"); }
        }
        /// <summary>
        /// Adds a separator and three menu entries after the standard items; each click handler
        /// lives in WebsiteController.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(
                menu,
                "Open EEL Official Document",
                WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(
                menu,
                "Open EEL Component Index",
                WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(
                menu,
                "Open EEL Component Help",
                WebsiteController.OpenRCBeamSectionComponentHelpMenu_Onclick);

            return true;
        }

        public RCBeamSectionComponent()
            : base(
                "EEL RC Beam Section",
                "RC Beam Section",
                "RC梁の配筋を表示するコンポーネント",
                "EEL",
                "RC"
        )
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads these inputs by position 0 to 16, so any reordering here must be
            // matched there. Lengths are in metres and Rotation is in degrees.
            pManager.AddLineParameter("Line", "Line", "部材線分(Line) [m]", GH_ParamAccess.list);
            pManager.AddNumberParameter("B", "B", "梁幅 [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("D", "D", "梁せい [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("CoverThickness", "c", "かぶり厚さ [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            pManager.AddNumberParameter("XCenter", "OffsetX", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddNumberParameter("YCenter", "OffsetY", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("UpperMainCount", "UpeerSteel1", "上端1段目の主筋本数", GH_ParamAccess.item);
            pManager.AddIntegerParameter("LowerMainCount", "LowerSteel1", "下端1段目の主筋本数", GH_ParamAccess.item);
            pManager.AddIntegerParameter("DoubleUpperMainCount", "UpeerSteel2", "上端2段目の主筋本数", GH_ParamAccess.item);
            pManager.AddIntegerParameter("DoubleLowerMainCount", "LowerSteel2", "下端2段目の主筋本数", GH_ParamAccess.item);
            pManager.AddNumberParameter("UpperDistance", "dt2Upper", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddNumberParameter("LowerDistance", "dt2Lower", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item);
            pManager.AddNumberParameter("MainSteelDiameter", "MainD", "主筋径 [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("BandPitch", "BandPitch", "あばら筋ピッチ [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("BandStart", "BandStart", "梁端部からのあばら筋の開始位置 [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("BandDiameter", "BandD", "あばら筋径[m]", GH_ParamAccess.item);
            // Indices 5, 6, 11 and 12 are optional, and SolveInstance reads them without checking
            // the result.
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[11].Optional = true;
            pManager[12].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Both outputs are trees whose branch {l} holds the meshes built from member line l.
            pManager.AddMeshParameter("SectionBrep", "SectionBrep", "部材断面 [m]", GH_ParamAccess.tree);
            pManager.AddMeshParameter("SteelBarBrep", "SteelBarBrep", "鉄筋モデル(Brep)", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DataTree<Plane> rotPlaneTree = new DataTree<Plane>();

            // Collects one transformation matrix per member line; Make_t appends to it and the
            // loop reads it back by the line index.
            List<MATRIX.Matrix> T = new List<MATRIX.Matrix>();
            DataTree<Mesh> MeshTree = new DataTree<Mesh>();
            DataTree<Mesh> SectionMeshTree = new DataTree<Mesh>();

            Surface srf, s2, s3, s4;

            List<Line> member_line = new List<Line>();

            double B = 0;
            double D = 0;
            double cover = 0;
            double rotation = 0;
            double center_x = 0;
            double center_y = 0;

            int upper_steel_num = 0;
            int lower_steel_num = 0;
            int double_upper_steel_num = 0;
            int double_lower_steel_num = 0;

            double dt2_upper = 0;
            double dt2_lower = 0;
            double steel_diameter = 0;
            double band_pitch = 0;
            double band_start = 0;
            double band_diameter = 0;

            //initialize

            List<Line> steel_lines = new List<Line>();

            List<Curve> steel_curves = new List<Curve>();
            List<Brep> steels = new List<Brep>();

            List<Surface> surfaces = new List<Surface>();
            List<Brep> breps = new List<Brep>();

            List<Brep> brep_list = new List<Brep>();

            List<Mesh> meshes = new List<Mesh>();

            List<Mesh> steel_mesh_list = new List<Mesh>();
            List<Mesh> stirrup_mesh_list = new List<Mesh>();

            //参照する数値
            if (!DA.GetDataList(0, member_line)) return;
            // If any required input has no value, the solve ends before either output is set.
            if (!DA.GetData(1, ref B)) return;
            if (!DA.GetData(2, ref D)) return;
            if (!DA.GetData(3, ref cover)) return;
            if (!DA.GetData(4, ref rotation)) return;
            DA.GetData(5, ref center_x);
            DA.GetData(6, ref center_y);
            if (!DA.GetData(7, ref upper_steel_num)) return;
            if (!DA.GetData(8, ref lower_steel_num)) return;
            if (!DA.GetData(9, ref double_upper_steel_num)) return;
            if (!DA.GetData(10, ref double_lower_steel_num)) return;
            DA.GetData(11, ref dt2_upper);
            DA.GetData(12, ref dt2_lower);
            if (!DA.GetData(13, ref steel_diameter)) return;
            if (!DA.GetData(14, ref band_pitch)) return;
            if (!DA.GetData(15, ref band_start)) return;
            if (!DA.GetData(16, ref band_diameter)) return;


            // Each pass rebuilds every working list, so nothing from the previous member leaks
            // into the current branch.
            for (int l = 0; l < member_line.Count; l++)
            {
                steel_lines.Clear();
                steel_curves.Clear();
                steels.Clear();

                surfaces.Clear();
                breps.Clear();

                meshes.Clear();
                brep_list.Clear();

                steel_mesh_list.Clear();
                stirrup_mesh_list.Clear();

                double width = B;
                double height = D;

                Vector3d normal = new Vector3d(0, 0, 0);
                Vector3d dummy = new Vector3d(0, 0, 0);

                Point3d start = member_line[l].From;
                Point3d end = member_line[l].To;

                double dx = end.X - start.X;
                double dy = end.Y - start.Y;
                double dz = end.Z - start.Z;

                //座標変換行列作成

                double l1 = Math.Pow(dx * dx + dy * dy + dz * dz, 0.5);
                Vector3d x_loc_unit = new Vector3d(dx / l1, dy / l1, dz / l1);

                double l2 = Math.Pow(dx * dx + dy * dy, 0.5);
                // c and s are the cosine and sine of the member's inclination. For a line from
                // (0,0,0) to (3,0,4): l1 = 5, l2 = 3, c = 0.6, s = 0.8.
                double c = l2 / l1;
                double s = dz / l1;

                // Must run before T[l] is read below; it appends this member's matrix, which lands
                // at index l.
                Make_t(dx, dy, dz, l1, l2, c, s, l, rotation, ref T); //Tを更新

                //断面の上方向ベクトルを求める
                MATRIX.Matrix m_start = new MATRIX.Matrix(3, 1);
                MATRIX.Matrix m_end = new MATRIX.Matrix(3, 1);
                MATRIX.Matrix m_trans = new MATRIX.Matrix(3, 3);
                Point3d d_end = new Point3d();

                m_start[0, 0] = start.X;
                m_start[1, 0] = start.Y;
                m_start[2, 0] = start.Z;

                m_end = T[l] * m_start;

                m_end[2, 0] = m_end[2, 0] + 1;
                m_trans = T[l];
                // The transpose serves as the inverse because T is a product of two orthonormal
                // matrices, so normal comes out with unit length.
                MATRIX.Matrix trans_t = m_trans.Trans();
                m_end = trans_t * m_end;
                d_end.X = m_end[0, 0];
                d_end.Y = m_end[1, 0];
                d_end.Z = m_end[2, 0];

                normal = new Vector3d(d_end.X - start.X, d_end.Y - start.Y, d_end.Z - start.Z);
                // Half the beam depth along the up direction; adding it to or subtracting it from
                // the line ends gives the top and bottom edges.
                Vector3d half_height = height / 2 * normal;

                Point3d rs = start;
                Point3d re = end;

                Line lin = new Line(rs, re);

                // Branch path shared by both output trees for this member.
                GH_Path rot_path = new GH_Path(l);

                // The second-layer bars sit two main-bar diameters inside the first layer,
                // measured along the section's up direction.
                dt2_upper = 2 * steel_diameter;
                dt2_lower = 2 * steel_diameter;

                // Lower bounds: cover at least 0.04, at least two bars in each first layer (the
                // corner bars), and stirrup pitch at least 0.05. The clamped cover persists for
                // later members.
                if (cover < 0.04) cover = 0.04;
                if (upper_steel_num < 2) upper_steel_num = 2;
                if (lower_steel_num < 2) lower_steel_num = 2;
                if (band_pitch < 0.05) band_pitch = 0.05;

                // This flat surface spans the member line and the up direction. Its normal gives
                // the width direction, which becomes the plane's X axis, with the up direction as
                // the Y axis.
                srf = NurbsSurface.CreateFromCorners(rs + half_height, re + half_height, re - half_height, rs - half_height);
                dummy = srf.NormalAt(0.5, 0.5);
                Plane now_plane = new Plane(rs, dummy, normal);

                steel_lines.Clear();
                steel_curves.Clear();
                surfaces.Clear();
                steels.Clear();
                breps.Clear();
                brep_list.Clear();

                /***** geometry *****/
                Vector3d intervals;
                Vector3d side_face_dummy = now_plane.XAxis;
                Vector3d top_face_dummy = now_plane.YAxis;
                // ZAxis is the cross product of the width and up directions, so it lies along the
                // member line; the stirrup start offset is measured along it.
                Vector3d axis_dummy = now_plane.ZAxis;

                //断面の角の点（1:始端、2:終端）
                Point3d a1 = rs - side_face_dummy * B / 2 - top_face_dummy * D / 2;
                Point3d b1 = rs + side_face_dummy * B / 2 - top_face_dummy * D / 2;
                Point3d c1 = rs + side_face_dummy * B / 2 + top_face_dummy * D / 2;
                Point3d d1 = rs - side_face_dummy * B / 2 + top_face_dummy * D / 2;
                Point3d a2 = re - side_face_dummy * B / 2 - top_face_dummy * D / 2;
                Point3d b2 = re + side_face_dummy * B / 2 - top_face_dummy * D / 2;
                Point3d c2 = re + side_face_dummy * B / 2 + top_face_dummy * D / 2;
                Point3d d2 = re - side_face_dummy * B / 2 + top_face_dummy * D / 2;

                //boundary
                srf = NurbsSurface.CreateFromCorners(rs + half_height, re + half_height, re - half_height, rs - half_height);
                dummy = srf.NormalAt(0.5, 0.5);
                intervals = width / 2 * dummy;

                srf = NurbsSurface.CreateFromCorners(rs + half_height + intervals, re + half_height + intervals, re - half_height + intervals, rs - half_height + intervals);
                s2 = NurbsSurface.CreateFromCorners(rs + half_height - intervals, re + half_height - intervals, re - half_height - intervals, rs - half_height - intervals);

                dummy = srf.NormalAt(0.5, 0.5);
                intervals = width / 2 * dummy;
                // The top face s3 and bottom face s4 span the width at plus and minus half the
                // depth. Together with srf and s2 they form four long faces with no end caps.
                s3 = NurbsSurface.CreateFromCorners(rs + half_height + intervals, re + half_height + intervals, re + half_height - intervals, rs + half_height - intervals);
                s4 = NurbsSurface.CreateFromCorners(rs - half_height + intervals, re - half_height + intervals, re - half_height - intervals, rs - half_height - intervals);

                surfaces.Add(srf);
                surfaces.Add(s2);
                surfaces.Add(s3);
                surfaces.Add(s4);

                //主筋の位置
                double main_offset = cover + steel_diameter / 2 + band_diameter;

                // p1 and p2 are the bottom corner bars and p3 and p4 the top corner bars at the
                // start; p5 to p8 repeat them at the end. The lines between them are the four
                // corner bars.
                Point3d p1 = a1 + side_face_dummy * main_offset + top_face_dummy * main_offset;
                Point3d p2 = b1 - side_face_dummy * main_offset + top_face_dummy * main_offset;
                Point3d p3 = c1 - side_face_dummy * main_offset - top_face_dummy * main_offset;
                Point3d p4 = d1 + side_face_dummy * main_offset - top_face_dummy * main_offset;

                Point3d p5 = a2 + side_face_dummy * main_offset + top_face_dummy * main_offset;
                Point3d p6 = b2 - side_face_dummy * main_offset + top_face_dummy * main_offset;
                Point3d p7 = c2 - side_face_dummy * main_offset - top_face_dummy * main_offset;
                Point3d p8 = d2 + side_face_dummy * main_offset - top_face_dummy * main_offset;

                steel_lines.Add(new Line(p1, p5));
                steel_lines.Add(new Line(p2, p6));
                steel_lines.Add(new Line(p3, p7));
                steel_lines.Add(new Line(p4, p8));

                //上端1段目の中間の主筋
                for (int i = 1; i < upper_steel_num - 1; i++) steel_lines.Add(new Line(new Line(p3, p4).PointAt(i * (1D) / (upper_steel_num - 1)), new Line(p7, p8).PointAt(i * (1D) / (upper_steel_num - 1))));

                //下端1段目の中間の主筋
                for (int i = 1; i < lower_steel_num - 1; i++) steel_lines.Add(new Line(new Line(p1, p2).PointAt(i * (1D) / (lower_steel_num - 1)), new Line(p5, p6).PointAt(i * (1D) / (lower_steel_num - 1))));

                //上端2段目の主筋
                {
                    // Places second-layer top bars at the first-layer spacing, working inward from
                    // both corners. The p3 end takes the extra bar when the count is odd. Example
                    // with 3 bars and upper_steel_num = 4: k = 1, i = 1, giving parameters 0 and
                    // 1/3 from the first loop and 1 from the second.
                    int k = double_upper_steel_num / 2;
                    int i = double_upper_steel_num % 2;
                    for (int j = 0; j < k + i; j++) { steel_lines.Add(new Line(new Line(p3 - dt2_upper * top_face_dummy, p4 - dt2_upper * top_face_dummy).PointAt(j * (1D) / (upper_steel_num - 1)), new Line(p7 - dt2_upper * top_face_dummy, p8 - dt2_upper * top_face_dummy).PointAt(j * (1D) / (upper_steel_num - 1)))); }
                    for (int j = 0; j < k; j++) { steel_lines.Add(new Line(new Line(p3 - dt2_upper * top_face_dummy, p4 - dt2_upper * top_face_dummy).PointAt(1 - j * (1D) / (upper_steel_num - 1)), new Line(p7 - dt2_upper * top_face_dummy, p8 - dt2_upper * top_face_dummy).PointAt(1 - j * (1D) / (upper_steel_num - 1)))); }
                }

                // Second-layer bottom bars mirror the top layer, except the p2 end takes the extra
                // bar when the count is odd. Example with 3 bars and lower_steel_num = 4: u = 1, v
                // = 1, giving parameter 0 from the first loop and 1 and 2/3 from the second.
                int u = double_lower_steel_num / 2;
                int v = double_lower_steel_num % 2;

                //下端2段目の主筋
                for (int i = 0; i < u; i++) { steel_lines.Add(new Line(new Line(p1 + dt2_lower * top_face_dummy, p2 + dt2_lower * top_face_dummy).PointAt(i * (1D) / (lower_steel_num - 1)), new Line(p5 + dt2_lower * top_face_dummy, p6 + dt2_lower * top_face_dummy).PointAt(i * (1D) / (lower_steel_num - 1)))); }
                for (int i = 0; i < u + v; i++) { steel_lines.Add(new Line(new Line(p1 + dt2_lower * top_face_dummy, p2 + dt2_lower * top_face_dummy).PointAt(1 - i * (1D) / (lower_steel_num - 1)), new Line(p5 + dt2_lower * top_face_dummy, p6 + dt2_lower * top_face_dummy).PointAt(1 - i * (1D) / (lower_steel_num - 1)))); }

                //スターラップの基準線
                Line steel_CUL = new Line(a1 + side_face_dummy * (cover + band_diameter / 2) + top_face_dummy * (cover + band_diameter / 2) + axis_dummy * band_start, a2 + side_face_dummy * (cover + band_diameter / 2) + top_face_dummy * (cover + band_diameter / 2));
                Line steel_CUR = new Line(b1 - side_face_dummy * (cover + band_diameter / 2) + top_face_dummy * (cover + band_diameter / 2) + axis_dummy * band_start, b2 - side_face_dummy * (cover + band_diameter / 2) + top_face_dummy * (cover + band_diameter / 2));
                Line steel_CDR = new Line(c1 - side_face_dummy * (cover + band_diameter / 2) - top_face_dummy * (cover + band_diameter / 2) + axis_dummy * band_start, c2 - side_face_dummy * (cover + band_diameter / 2) - top_face_dummy * (cover + band_diameter / 2));
                Line steel_CDL = new Line(d1 + side_face_dummy * (cover + band_diameter / 2) - top_face_dummy * (cover + band_diameter / 2) + axis_dummy * band_start, d2 + side_face_dummy * (cover + band_diameter / 2) - top_face_dummy * (cover + band_diameter / 2));

                //スターラップの本数

                for (int i = 0; i < (int)(member_line[l].Length / band_pitch) - 1; i++)
                {
                    //スターラップ4辺
                    Line dividedcul = new Line(steel_CUL.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) + side_face_dummy * (steel_diameter / 2 + band_diameter / 2), steel_CUR.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) - side_face_dummy * (steel_diameter / 2 + band_diameter / 2));
                    Line dividedcur = new Line(steel_CUR.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) + top_face_dummy * (steel_diameter / 2 + band_diameter / 2), steel_CDR.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) - top_face_dummy * (steel_diameter / 2 + band_diameter / 2));
                    Line dividedcdr = new Line(steel_CDR.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) - side_face_dummy * (steel_diameter / 2 + band_diameter / 2), steel_CDL.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) + side_face_dummy * (steel_diameter / 2 + band_diameter / 2));
                    Line dividedcdl = new Line(steel_CDL.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) - top_face_dummy * (steel_diameter / 2 + band_diameter / 2), steel_CUL.PointAt(i * (1D) / ((int)(member_line[l].Length / band_pitch) - 1)) + top_face_dummy * (steel_diameter / 2 + band_diameter / 2));

                    steel_curves.Add(dividedcul.ToNurbsCurve());
                    steel_curves.Add(dividedcur.ToNurbsCurve());
                    steel_curves.Add(dividedcdr.ToNurbsCurve());
                    steel_curves.Add(dividedcdl.ToNurbsCurve());

                    //角丸四角
                    Arc arc_cul = Curve.CreateFillet(dividedcul.ToNurbsCurve(), dividedcur.ToNurbsCurve(), steel_diameter / 2 + band_diameter / 2, 1, 1);
                    Arc arc_cur = Curve.CreateFillet(dividedcur.ToNurbsCurve(), dividedcdr.ToNurbsCurve(), steel_diameter / 2 + band_diameter / 2, 1, 1);
                    Arc arc_cdl = Curve.CreateFillet(dividedcdr.ToNurbsCurve(), dividedcdl.ToNurbsCurve(), steel_diameter / 2 + band_diameter / 2, 1, 1);
                    Arc arc_cdr = Curve.CreateFillet(dividedcdl.ToNurbsCurve(), dividedcul.ToNurbsCurve(), steel_diameter / 2 + band_diameter / 2, 1, 1);
                    steel_curves.Add(arc_cul.ToNurbsCurve());
                    steel_curves.Add(arc_cur.ToNurbsCurve());
                    steel_curves.Add(arc_cdl.ToNurbsCurve());
                    steel_curves.Add(arc_cdr.ToNurbsCurve());
                }

                //メッシュ化
                for (int i = 0; i < surfaces.Count; i++)
                {
                    Brep bp = surfaces[i].ToBrep();
                    meshes.AddRange(Mesh.CreateFromBrep(bp));
                }
                // Pipes each longitudinal bar at the main-bar radius, with 12 segments around the
                // pipe and open ends.
                for (int i = 0; i < steel_lines.Count; i++)
                {
                    NurbsCurve nc = new NurbsCurve(steel_lines[i].ToNurbsCurve());
                    steel_mesh_list.Add(Mesh.CreateFromCurvePipe(nc, (steel_diameter / 2), 12, 1, MeshPipeCapStyle.None, false, null));
                }
                // スターラップ配管
                for (int i = 0; i < steel_curves.Count; i++)
                {
                    NurbsCurve nc = new NurbsCurve(steel_curves[i].ToNurbsCurve());
                    stirrup_mesh_list.Add(Mesh.CreateFromCurvePipe(nc, (band_diameter / 2), 12, 1, MeshPipeCapStyle.None, false, null));
                }

                // Main bars come first in each steel branch, followed by the stirrup pieces.
                SectionMeshTree.AddRange(meshes, rot_path);
                MeshTree.AddRange(steel_mesh_list, rot_path);
                MeshTree.AddRange(stirrup_mesh_list, rot_path);
            }
            // Trees are set once after all members are built; an empty Line list gives empty
            // trees.
            DA.SetDataTree(0, SectionMeshTree);
            DA.SetDataTree(1, MeshTree);
        }

        /// <summary>
        /// 座標変換Tを更新
        /// </summary>
        private void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, double r, ref List<MATRIX.Matrix> T)
        {
            // Builds the member's global-to-local matrix and appends it to T. The matrix is a roll
            // by r degrees about the local x axis applied after the direction-cosine matrix. Only
            // l_x, l_y, l_z, c, s and the dx, dy, dz, l1, l2 arguments feed the stored matrix; l
            // is not used here.
            double angle, pi;
            double l_x, l_y, l_z, ll;
            MATRIX.Matrix mainmatrix = new MATRIX.Matrix(3, 3);
            MATRIX.Matrix subtmatrix = new MATRIX.Matrix(3, 3);

            // acos(−1) yields pi for the degree-to-radian conversion.
            pi = System.Math.Acos(-1);
            l_x = dx / l1;
            l_y = dy / l1;
            l_z = dz / l1;
            ll = System.Math.Sqrt(l_x * l_x + l_y + l_y);

            double a = 0.0001;
            // A member is treated as vertical when dx and dy are both under 0.0001. In that case
            // l2 is near zero and cannot be used as a divisor, so fixed rows are used instead. In
            // those rows, local x follows the member's sign along z (l_z is ±1) and local z is the
            // global Y axis.
            if (Math.Abs(dx) < a && Math.Abs(dy) < a)
            {
                mainmatrix[0, 0] = 0;
                mainmatrix[0, 1] = 0;
                mainmatrix[0, 2] = l_z;
                mainmatrix[1, 0] = l_z;
                mainmatrix[1, 1] = 0;
                mainmatrix[1, 2] = 0;
                mainmatrix[2, 0] = 0;
                mainmatrix[2, 1] = 1;
                mainmatrix[2, 2] = 0;
                // The vertical case subtracts 90 degrees from the requested rotation, so a given
                // Rotation input turns the section differently from how it would on a non-vertical
                // member.
                angle = (r - 90) * pi / 180;
            }
            else
            {
                // The rows are the local x (member direction), the horizontal local y
                // perpendicular to it, and the local z tilted by the inclination. Example for
                // (3,0,4): rows (0.6, 0, 0.8), (0, 1, 0), (−0.8, 0, 0.6).
                mainmatrix[0, 0] = dx / l1;
                mainmatrix[0, 1] = dy / l1;
                mainmatrix[0, 2] = dz / l1;
                mainmatrix[1, 0] = -dy / l2;
                mainmatrix[1, 1] = dx / l2;
                mainmatrix[1, 2] = 0;
                mainmatrix[2, 0] = -dx * (s) / l2;
                mainmatrix[2, 1] = -dy * (s) / l2;
                mainmatrix[2, 2] = c;
                angle = r * pi / 180;
            }

            // Rotation about the local x axis by angle; with r = 0 it is the identity and leaves
            // the direction-cosine matrix unchanged.
            subtmatrix[0, 0] = 1;
            subtmatrix[0, 1] = 0;
            subtmatrix[0, 2] = 0;
            subtmatrix[1, 0] = 0;
            subtmatrix[1, 1] = System.Math.Cos(angle);
            subtmatrix[1, 2] = System.Math.Sin(angle);
            subtmatrix[2, 0] = 0;
            subtmatrix[2, 1] = -System.Math.Sin(angle);
            subtmatrix[2, 2] = System.Math.Cos(angle);

            // The roll is applied after the direction cosines, so it turns the section about the
            // member axis.
            T.Add(subtmatrix * mainmatrix);
        }
    }
}
