/*
 * Builds preview solids for steel members in Grasshopper: each input line becomes a section
 * outline that is extruded along the line and stored in one output branch per line. SolveInstance
 * reads the inputs and, for each line, gets a rotation matrix from Make_t. It takes the member's
 * local depth axis from that matrix and a width axis from a reference surface. It shifts the axis
 * by the Position rule, trims the ends by the offsets, draws the chosen section and extrudes it.
 * The resulting tree and colour are kept in fields so DrawViewportWires can shade the same breps
 * after the solve.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;

using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Grasshopper;
using Person = System.Tuple<string, int>;
using TupleType = System.Tuple<System.Type, System.Type>;
using ConversionFactory = System.Collections.Generic.KeyValuePair<System.Tuple<System.Type, System.Type>, System.Func<object, object>>;
using System.Linq.Expressions;
using Rhino.UI.Controls;
using Rhino.Runtime.InteropWrappers;
using System.Xml.Linq;
using Rhino.Render;
using static Rhino.RhinoMath;
using Rhino.Display;
using static Rhino.Geometry.AreaMassProperties;

namespace EEL
{
    /// <summary>
    /// Grasshopper component that turns lines plus section sizes into extruded member breps and
    /// also draws them shaded in the viewport.
    /// </summary>
    public class SectionDisplay : GH_Component
    {
        /// <summary>
        /// Display colour from the last solve. SolveInstance resets it to green before reading the
        /// Color input, and DrawViewportWires reads it.
        /// </summary>
        Color color;

        /// <summary>
        /// Output tree shared between SolveInstance, which fills it, and DrawViewportWires, which
        /// draws it; branch {i} holds the brep built from input line i.
        /// </summary>
        DataTree<Brep> Member_brep = new DataTree<Brep>();
        /// <summary>
        /// Recreated empty at the start of every solve together with Member_brep.
        /// </summary>
        DataTree<Brep> Joint_brep = new DataTree<Brep>();
        DataTree<Point3d> Bolt_point = new DataTree<Point3d>();
        DataTree<Curve> Bolt_curve = new DataTree<Curve>();
        DataTree<Brep> Bolt_brep = new DataTree<Brep>();
        DataTree<Line> Dimension_line = new DataTree<Line>();

        double e = 0.01;

        /////////////////////////////////////////////////////////
        /// <summary>
        /// このコンポーネントを使うための設定
        /// </summary>
        public SectionDisplay() : base("EEL Section Display", "Section Display", "鉄骨断面を表示するコンポーネント", "EEL", "Utility")
        {

        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// コンポーネントを右クリックした時に現れるContextual　MenuにURLを追加
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Keeps the default Grasshopper menu items, then adds a separator and three links
            // whose click handlers are in WebsiteController.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSectionDisplayComponentHelpMenu_Onclick);

            // Returning true tells Grasshopper the menu was populated and should be shown.
            return true;
        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// インプットパラメータ登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Lengths are in metres; only these first three inputs (Line, H, B) are required.
            pManager.AddLineParameter("Line", "Line", "断面を表示する線分 [m]", GH_ParamAccess.list);
            pManager.AddNumberParameter("H", "H", "せい [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("B", "B", "幅 [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("tw", "tw", "ウェブ板厚 [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("tf", "tf", "フランジ板厚 [m]", GH_ParamAccess.item);
            // Vertex count for the polygon section; SolveInstance falls back to 3 when it is not
            // supplied.
            pManager.AddIntegerParameter("N", "N", "多角形断面の時の頂点数\nSectionTypeインプットがPolygonの時に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "Offset", "始点と終点からの材軸方向のオフセット距離[m]\nオフセットした位置から断面が生成されます。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("SectionType", "SectionType", "断面タイプ\n〇: パイプ\n□: ボックス\nI:H形(縦)\nH:H形(横)\nL:L型\nT:T型\nC:C型\nPolygon:多角形", GH_ParamAccess.item);
            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置\nCENTER:中心\nTOP:天端\nBOTTOM:下端", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "Color", "モデルの表示色", GH_ParamAccess.item);

            // Indices 3 to 10 (tw through Color) may be left empty; SolveInstance keeps its own
            // defaults for them.
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// アウトプットパラメータ登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Tree access because each input line gets its own branch.
            pManager.AddBrepParameter("SectionBrep", "SectionBrep", "部材断面 [m]", GH_ParamAccess.tree);

        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// インプットパラメータ自動生成
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            // Takes the document on the active canvas so the controller can place parameters next
            // to this component.
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;

            ComponentInputParamController controller = new ComponentInputParamController(doc, Attributes, Params);

            // Input indices 8 and 9 are SectionType and Position, matching RegisterInputParams;
            // the second argument picks which value-list preset the controller attaches.
            controller.AddParam(8, AutoGenerateInputParam.SectionTypeValueListForSectonDefinition);
            controller.AddParam(9, AutoGenerateInputParam.PositionValueListForBeamElement);

        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// ソルブインスタンスを実行する前に
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // Runs before every solve, so the value-list inputs are requested each time the
            // component recomputes.
            AddAutoGenerateInputs();
        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// 実行時の処理
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lineList = new List<Line>();
            DataTree<Plane> Planes = new DataTree<Plane>();
            List<MATRIX.Matrix> T = new List<MATRIX.Matrix>();
            DataTree<Surface> SurfaceTree = new DataTree<Surface>();

            // Reset before the required inputs are read, so an early return leaves an empty
            // preview rather than geometry from the previous solve.
            Member_brep = new DataTree<Brep>();
            Joint_brep = new DataTree<Brep>();
            Bolt_point = new DataTree<Point3d>();
            Bolt_curve = new DataTree<Curve>();
            Bolt_brep = new DataTree<Brep>();
            Dimension_line = new DataTree<Line>();

            Surface surface;

            double H = 0.0;
            double B = 0.0;
            double tw = 0.0;
            double tf = 0.0;
            
            // Defaults used when optional inputs are empty: triangle polygon, no rotation, no
            // offsets, section type 0 (pipe), centred position, green colour.
            int N = 3;

            List<double> offsets = new List<double>();
            double rotation = 0.0;
            int sectionType = 0;
            

            string position = "CENTER";

            color = Color.Green;


            int i;

            // Any missing required input ends the solve without setting the output.
            if (!DA.GetDataList(0, lineList)) { return; }
            if (!DA.GetData(1, ref H)) { return; }
            if (!DA.GetData(2, ref B)) { return; }
            DA.GetData(3, ref tw);
            DA.GetData(4, ref tf);
            DA.GetData(5, ref N);
            DA.GetData(6, ref rotation);
            DA.GetDataList(7, offsets);
            DA.GetData(8, ref sectionType);
            DA.GetData(9, ref position);
            DA.GetData(10, ref color);


            // One member per input line; T grows by one matrix per pass, so T[i] always belongs to
            // line i.
            for (i = 0; i < lineList.Count; i++)
            {
                double dx = 0.0, dy = 0.0, dz = 0.0;

                Point3d P1 = lineList[i].From;
                Point3d P2 = lineList[i].To;

                dx = P2.X - P1.X;
                dy = P2.Y - P1.Y;
                dz = P2.Z - P1.Z;

                Vector3d ex         = new Vector3d();
                Vector3d posVector1 = new Vector3d();
                Vector3d posVector2 = new Vector3d();
                Vector3d nv         = new Vector3d();

                // L is the full length and L1 its horizontal projection; c and s are the cosine
                // and sine of the line's elevation. For (0,0,0) to (3,0,4): L = 5, L1 = 3, c =
                // 0.6, s = 0.8.
                double L = Math.Pow(dx * dx + dy * dy + dz * dz, 0.5);
                Vector3d tanVec = new Vector3d(dx / L, dy / L, dz / L);

                double L1 = Math.Pow(dx * dx + dy * dy, 0.5);
                double c = L1 / L;
                double s = dz / L;

                double a;

                // Appends the rotation matrix for this line (global to local, including the
                // Rotation angle) to T.
                Make_t(dx, dy, dz, L, L1, c, s, i, rotation, ref T);

                MATRIX.Matrix p1 = new MATRIX.Matrix(3, 1);
                MATRIX.Matrix p12;
                MATRIX.Matrix pb12;
                MATRIX.Matrix stiffness1 = new MATRIX.Matrix(3, 3);
                Point3d pd1 = new Point3d();

                p1[0, 0] = P1.X;
                p1[1, 0] = P1.Y;
                p1[2, 0] = P1.Z;

                // Maps P1 into local coordinates, adds one unit along local z, and maps back with
                // the transpose, which inverts T because its rows are orthonormal. So pd1 − P1 is
                // the local z axis in global coordinates, i.e. the third row of T[i].
                p12 = T[i] * p1;

                pb12 = p12;
                pb12[2, 0] = pb12[2, 0] + 1.0;
                stiffness1 = T[i];
                p1 = stiffness1.Trans() * pb12;

                pd1.X = p1[0, 0];
                pd1.Y = p1[1, 0];
                pd1.Z = p1[2, 0];

                // Unit depth direction of the section. For the (3,0,4) example with Rotation 0
                // this is (−0.8, 0, 0.6), perpendicular to the axis and tilted upward.
                posVector1 = new Vector3d(pd1.X - P1.X, pd1.Y - P1.Y, pd1.Z - P1.Z);
                posVector2 = (H / 2.0) * posVector1;

                // Reference surface spanning the line and ±H/2 along the depth axis. Its unit
                // normal nv is perpendicular to both the axis and posVector1, and serves as the
                // width direction for Position and for every section shape.
                surface = NurbsSurface.CreateFromCorners(P1 + posVector2, P2 + posVector2, P2 - posVector2, P1 - posVector2);
                nv = surface.NormalAt(0.5, 0.5);


                if(position == "TOP")
                {
                    ex = -(H / 2.0) * posVector1;
                }
                else if(position == "BOTTOM")
                {
                    ex = (H / 2.0) * posVector1;
                }

                // Final offset ex of the member axis from the input line. TOP moves the axis down
                // by H/2 so the line lies on the top face, BOTTOM moves it up, LEFT/RIGHT add ±B/2
                // along nv. An unmatched string leaves ex as the zero vector. Example: H = 0.4,
                // horizontal line, TOP gives ex = (0, 0, −0.2).
                if (position == "TOP")
                {
                    ex = -(H / 2.0) * posVector1;
                }
                else if (position == "CENTER")
                {
                    ex = new Vector3d(0, 0, 0);
                }
                else if (position == "BOTTOM")
                {
                    ex = (H / 2.0) * posVector1;
                }
                else if (position == "TOP LEFT")
                {
                    ex = -(H / 2.0) * posVector1 + (B / 2.0) * nv;
                }
                else if (position == "CENTER LEFT")
                {
                    ex = (B / 2.0) * nv;
                }
                else if (position == "BOTTOM LEFT")
                {
                    ex = (H / 2.0) * posVector1 + (B / 2.0) * nv;
                }
                else if(position == "TOP RIGHT")
                {
                    ex = -(H / 2.0) * posVector1 - (B / 2.0) * nv;
                }
                else if(position == "CENTER RIGHT")
                {
                    ex = -(B / 2.0) * nv;
                }
                else if(position == "BOTTOM RIGHT")
                {
                    ex = (H / 2.0) * posVector1 - (B / 2.0) * nv;
                }


                // Branch path {i} ties the brep back to input line i; a SectionType outside 0–6
                // adds nothing to this path.
                GH_Path path = new GH_Path(i);

                Point3d startPoint = new Point3d();
                Point3d endPoint = new Point3d();

                // No offsets keeps full length. One value trims both ends equally. Two or more
                // values trim the start by the first and the end by the second, ignoring the rest.
                // For a 5 m line with offsets [0.2] the member runs from 0.2 m to 4.8 m, length
                // 4.6 m.
                if(offsets.Count == 0)
                {
                    startPoint = P1 + ex;
                    endPoint = P2 + ex;
                }
                else if(offsets.Count == 1)
                {
                    startPoint = P1 + offsets[0] * tanVec + ex;
                    endPoint = P2 - offsets[0] * tanVec + ex;
                }
                else
                {
                    startPoint = P1 + offsets[0] * tanVec + ex;
                    endPoint = P2 - offsets[1] * tanVec + ex;
                }

                Line currentLine = new Line(startPoint, endPoint);

                // パイプ
                if (sectionType == 0)
                {
                    // Pipe: the reference surface is rebuilt on the shifted, trimmed axis so nv
                    // matches the placed member.
                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    // Section plane at the start point with x along nv (width) and y along
                    // posVector1 (depth), so the section outline lies across the member axis.
                    Plane Circleplane = new Plane(startPoint, nv, posVector1);

                    Circle circle = new Circle(Circleplane, H / 2.0);

                    Curve c1 = new ArcCurve(circle);

                    Curve curve = c1;

                    // Circle of diameter H extruded along tanVec for the trimmed length; B, tw and
                    // tf are not used for this shape.
                    Member_brep.Add(CreateMember(startPoint, currentLine.Length, tanVec, curve), path);
                }

                // Box形
                else if (sectionType == 1)
                {
                    // Box: a rectangle H deep and B wide centred on the start point, extruded to
                    // the end point.
                    List<Point3d> cornerPoints = new List<Point3d>();

                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    // Half width, so the rectangle spans B in total along nv.
                    Vector3d uVec = B/2.0 * nv;

                    // Four corners, with the first point repeated at the end to close the
                    // polyline.
                    cornerPoints.Add(new Point3d(startPoint + posVector2 - uVec));
                    cornerPoints.Add(new Point3d(startPoint + posVector2 + uVec));
                    cornerPoints.Add(new Point3d(startPoint - posVector2 + uVec));
                    cornerPoints.Add(new Point3d(startPoint - posVector2 - uVec));
                    cornerPoints.Add(new Point3d(startPoint + posVector2 - uVec));

                    Curve Polyline = new PolylineCurve(cornerPoints);

                    // Extrusion by the vector from start to end, so the solid length equals the
                    // trimmed length.
                    Surface QuadSurface = Surface.CreateExtrusion(Polyline, new Vector3d(endPoint - startPoint));

                    Brep QuadBrep = QuadSurface.ToBrep();

                    Member_brep.Add(QuadSurface.ToBrep(), path);
                }

                // I形
                else if(sectionType == 2)
                {
                    List<Point3d> corners = new List<Point3d>();

                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    Vector3d ilVec = (B/2.0) * nv;

                    Vector3d iWHVec = (tw / 2.0) * nv;

                    // Flange thickness measured along the depth axis.
                    Vector3d iFHVec = tf * posVector1;

                    // Walks the outline clockwise from the top-left flange corner: across the top,
                    // down the right flange, in to the web, down to the bottom flange and back. It
                    // ends on the starting point to close the 12-corner outline.
                    corners.Add(new Point3d(startPoint + posVector2 - ilVec));
                    corners.Add(new Point3d(startPoint + posVector2 + ilVec));
                    corners.Add(new Point3d(startPoint + posVector2 + ilVec - iFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 + iWHVec - iFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + iWHVec + iFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + ilVec + iFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + ilVec));
                    corners.Add(new Point3d(startPoint - posVector2 - ilVec));
                    corners.Add(new Point3d(startPoint - posVector2 - ilVec + iFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 - iWHVec + iFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - iWHVec - iFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - ilVec - iFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - ilVec));

                    Curve curve = new PolylineCurve(corners);

                    Surface extrusionSurface = Surface.CreateExtrusion(curve, new Vector3d(endPoint - startPoint));

                    Brep extrusionBrep = extrusionSurface.ToBrep();

                    Member_brep.Add(extrusionSurface.ToBrep(), path);
                }

                // L型
                else if( sectionType == 3)
                {
                    // L shape: one leg along the top face and one down the depth, meeting at the
                    // axis side.
                    List<Point3d> corners = new List<Point3d>();

                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    // The horizontal leg runs the full B along nv from the axis, not B/2 either
                    // side.
                    Vector3d hlVec = B * nv;

                    Vector3d hWHVec = (tw / 2.0) * nv;

                    Vector3d hFHVec = tf * posVector1;

                    // Seven points for six corners. The top leg spans 0 to B along nv with
                    // thickness tf. The vertical leg spans 0 to tw/2 along nv and reaches the
                    // bottom face.
                    corners.Add(new Point3d(startPoint + posVector2));
                    corners.Add(new Point3d(startPoint + posVector2 + hlVec));
                    corners.Add(new Point3d(startPoint + posVector2 + hlVec - hFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 + hWHVec - hFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + hWHVec));
                    corners.Add(new Point3d(startPoint - posVector2));
                    corners.Add(new Point3d(startPoint + posVector2));

                    Curve curve = new PolylineCurve(corners);

                    Surface extrusionSurface = Surface.CreateExtrusion(curve, new Vector3d(endPoint - startPoint));

                    Brep b = extrusionSurface.ToBrep();

                    Member_brep.Add(extrusionSurface.ToBrep(), path);
                }

                // T形
                else if (sectionType == 4)
                {
                    // T shape: a top flange B wide and tf thick over a centred stem tw thick that
                    // runs to the bottom face.
                    List<Point3d> corners = new List<Point3d>();

                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    Vector3d llVec = (B/2.0) * nv;

                    Vector3d lWHVec = (tw / 2.0) * nv;

                    Vector3d lFHVec = tf * posVector1;

                    // Nine points for eight corners: the flange outline, then the stem from its
                    // right face down to the bottom and back up its left face.
                    corners.Add(new Point3d(startPoint + posVector2 - llVec));
                    corners.Add(new Point3d(startPoint + posVector2 + llVec));
                    corners.Add(new Point3d(startPoint + posVector2 + llVec - lFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 + lWHVec - lFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + lWHVec));
                    corners.Add(new Point3d(startPoint - posVector2 - lWHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - lWHVec - lFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - llVec - lFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - llVec));

                    Curve curve = new PolylineCurve(corners);

                    Surface extrusionSurface = Surface.CreateExtrusion(curve, new Vector3d(endPoint - startPoint));

                    Brep extrusionBrep = extrusionSurface.ToBrep();

                    Member_brep.Add(extrusionSurface.ToBrep(), path);
                }

                // C型
                else if (sectionType == 5)
                {
                    // C shape: top and bottom flanges B wide with the web on the −nv side.
                    List<Point3d> corners = new List<Point3d>();

                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    Vector3d tlVec = B/2.0 * nv;

                    Vector3d tWHVec = (tw / 2.0) * nv;

                    Vector3d tFHVec = tf * posVector1;

                    // Nine points for eight corners. The flanges span ±B/2, and the web occupies
                    // −B/2 to −B/2 + tw/2 along nv between the flange inner faces.
                    corners.Add(new Point3d(startPoint + posVector2 - tlVec));
                    corners.Add(new Point3d(startPoint + posVector2 + tlVec));
                    corners.Add(new Point3d(startPoint + posVector2 + tlVec - tFHVec));
                    corners.Add(new Point3d(startPoint + posVector2 - tlVec + tWHVec - tFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 - tlVec + tWHVec + tFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + tlVec + tFHVec));
                    corners.Add(new Point3d(startPoint - posVector2 + tlVec));
                    corners.Add(new Point3d(startPoint - posVector2 - tlVec));
                    corners.Add(new Point3d(startPoint + posVector2 - tlVec));

                    Curve curve = new PolylineCurve(corners);

                    Surface extrusionSurface = Surface.CreateExtrusion(curve, new Vector3d(endPoint - startPoint));

                    Brep extrusionBrep = extrusionSurface.ToBrep();

                    Member_brep.Add(extrusionSurface.ToBrep(), path);
                }

                // 多角形
                else if (sectionType == 6)
                {
                    // Polygon: a regular N-gon inscribed in a circle of diameter H, in the same
                    // section plane as the pipe.
                    surface = NurbsSurface.CreateFromCorners(startPoint + posVector2, endPoint + posVector2, endPoint - posVector2, startPoint - posVector2);

                    nv = surface.NormalAt(0.5, 0.5);

                    Plane Circleplane = new Plane(startPoint, nv, posVector1);

                    // For N = 4 and H = 0.2 this gives a square inscribed in a circle of radius
                    // 0.1, with its first vertex at startPoint + 0.1·nv, where the circle starts
                    // on the plane's x axis.
                    Curve polyCurve = DrawPolygonCurve(N, H / 2.0, Circleplane);

                    // Extruded along the unit axis times the trimmed length, which matches the
                    // other shapes' start-to-end extrusion.
                    Surface extrusionSurface = Surface.CreateExtrusion(polyCurve, tanVec * currentLine.Length);

                    Brep extrusionBrep = extrusionSurface.ToBrep();

                    Member_brep.Add(extrusionBrep, path);
                }
            }

            // Publishes the same tree the viewport preview draws.
            DA.SetDataTree(0, Member_brep);



        }


        // 部材ローカル軸の作成のためにモデルメッシュのTで必要となる座標変換行列
        void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, double r, ref List<MATRIX.Matrix> tt)
        {
            // Builds a 3×3 global-to-local rotation: row 0 is the member axis, row 1 a horizontal
            // perpendicular, row 2 the local z. It then applies the Rotation angle r (degrees)
            // about the member axis and appends the product to tt. In this call l1 is the full
            // length and l2 the horizontal length.
            double angle, pi, hx, hy, hz, hxy, tol;
            MATRIX.Matrix t = new MATRIX.Matrix(3, 3);
            MATRIX.Matrix tr = new MATRIX.Matrix(3, 3);

            pi = Math.Acos(-1.0);

            hx = dx / l1;
            hy = dy / l1;
            hz = dz / l1;
            hxy = Math.Sqrt(hx * hx + hy + hy);
            tol = 0.0001;

            // Near-vertical lines have no horizontal direction to build row 1 from, so a fixed
            // axis permutation is used with 90° subtracted from r. Example, upward unit column, r
            // = 0: the product's rows become (0,0,1), (0,−1,0), (1,0,0), so the depth axis is
            // global +x.
            if (Math.Abs(dx) < tol && Math.Abs(dy) < tol)
            {
                t[0, 0] = 0.0;
                t[0, 1] = 0.0;
                t[0, 2] = hz;
                t[1, 0] = hz;
                t[1, 1] = 0.0;
                t[1, 2] = 0.0;
                t[2, 0] = 0.0;
                t[2, 1] = 1.0;
                t[2, 2] = 0.0;
                angle = (r - 90.0) * pi / 180.0;
            }
            else
            {
                // General case: row 0 is the unit axis (dx/L, dy/L, dz/L), row 1 is (−dy, dx,
                // 0)/L1, and row 2 is (−dx·s/L1, −dy·s/L1, c). Row 2 has unit length because s² +
                // c² = 1.
                t[0, 0] = dx / l1;
                t[0, 1] = dy / l1;
                t[0, 2] = dz / l1;
                t[1, 0] = -dy / l2;
                t[1, 1] = dx / l2;
                t[1, 2] = 0.0;
                t[2, 0] = -dx * s / l2;
                t[2, 1] = -dy * s / l2;
                t[2, 2] = c;

                angle = r * pi / 180.0;
            }

            // Rotation about local x by angle, mixing the local y and z rows; it is applied after
            // t, so the roll turns the section about its own axis.
            tr[0, 0] = 1.0;
            tr[0, 1] = 0.0;
            tr[0, 2] = 0.0;
            tr[1, 0] = 0.0;
            tr[1, 1] = Math.Cos(angle);
            tr[1, 2] = Math.Sin(angle);
            tr[2, 0] = 0.0;
            tr[2, 1] = -Math.Sin(angle);
            tr[2, 2] = Math.Cos(angle);

            // Exactly one matrix is appended per call, which keeps the list index in step with the
            // caller's line index.
            tt.Add(tr * t);
        }

        /// <summary>
        /// Extrudes the section curve along direction scaled by length; the sweep starts wherever
        /// the curve lies, and the single-surface brep is returned.
        /// </summary>
        private Brep CreateMember(Point3d position, double length, Vector3d direction, Curve section)
        {
            Brep memBrep;
            Surface s = Surface.CreateExtrusion(section, length * direction);
            memBrep = s.ToBrep();

            return memBrep;
        }

        /// <summary>
        /// Approximates a regular polygon by splitting a circle of the given radius into
        /// vertexNumber points and joining them.
        /// </summary>
        private Curve DrawPolygonCurve(int vertexNumber, double radius, Plane plane)
        {
            Curve circleCurve = new ArcCurve(new Circle(plane, radius));

            Curve polygonCurve;

            Point3d[] pts;

            // Division by count on a closed circle returns vertexNumber points, the first at the
            // circle's start.
            var d = circleCurve.DivideByCount(vertexNumber, true, out pts);

            // Appends a copy of the first point so the polyline closes; N = 3 ends with 4 points.
            Array.Resize(ref pts, pts.Length + 1);
            pts[pts.Length - 1] = pts[0];

            polygonCurve = new PolylineCurve(pts);

            return polygonCurve;
        }

        /// <summary>
        /// Shades every member brep from the last solve in the stored colour.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            {
                DisplayMaterial d;


                // Branches are looked up by path {i}, the same per-line numbering SolveInstance
                // uses.
                for(int i = 0; i < Member_brep.BranchCount; i++)
                {
                    // A new material is made per branch, always from the single colour of the last
                    // solve.
                    d = new DisplayMaterial(this.color);

                    GH_Path path = new GH_Path(i);

                    for (int j = 0; j < Member_brep.Branch(path).Count; j++)
                    {
                        // DrawBrepShaded draws filled faces, so members appear solid even though
                        // this runs in the wire-drawing pass.
                        args.Display.DrawBrepShaded(Member_brep[path, j], d);
                    }
                }
            }
        }

        /// <summary>
        /// Places the component in the fourth exposure group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// 画像表示
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Toolbar icon taken from the project's embedded resources.
            get { return Properties.Resources.SectionDisplay; }
        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// グローバルIDの生成
        /// </summary>
        public override Guid ComponentGuid
        {
            // Grasshopper identifies this component type in saved documents by this GUID, so it
            // must stay fixed.
            get { return new Guid("{22A57F81-B499-469E-8E79-26325FB56DFC}"); }
        }

    
    }

}
