/*
 * Builds display meshes of reinforced-concrete columns for Grasshopper. For each input member line
 * it lays out a rotated and offset rectangular section, closes it into six faces, places main bars
 * and closed hoops inside the cover, and turns every bar into a pipe mesh. SolveInstance reads
 * every input first, then loops over the lines, reusing working lists that are cleared for each
 * line. Each line's results go to branch {i} of two data trees: concrete faces in the first
 * output, bar and hoop pipes in the second.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EEL.Properties;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using Rhino.Geometry;
using Rhino.DocObjects;

using RCBeam;
using RCColumn;
using System.Linq.Expressions;

namespace EEL
{
    /// <summary>
    /// RC造の鉄筋コンクリート柱断面を表示するコンポーネント
    /// </summary>
    public class RCColumnSectionComponent : GH_Component
    {
        /// <summary>
        /// RC: 鉄筋コンクリート柱の断面
        /// </summary>
        public RCColumnSectionComponent()
          : base("EEL RC Column Section", "RC Column Section",
              "RC柱の配筋を表示するコンポーネント",
              "EEL", "RC")
        {
        }
        /// <summary>
        /// Keeps the base menu entries, then adds a separator and three links whose click handlers
        /// live in WebsiteController; returning true reports that the menu was filled.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenRCColumnSectionComponentHelpMenu_Onclick);
            return true;
        }
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access lets one solve handle many lines; all other inputs are single items, so
            // every column gets the same section and reinforcement.
            pManager.AddLineParameter("Line", "Line", "部材線分 [m]\n※全体座標系Z軸方向の線分としてください。", GH_ParamAccess.list);
            pManager.AddNumberParameter("Xsize", "Xsize", "柱幅(全体座標系X方向) [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Ysize", "Ysize", "柱せい(全体座標系Y方向) [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("CoverThickness", "c", "かぶり厚さ [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            pManager.AddNumberParameter("XCenter", "OffsetX", "全体座標系X軸方向の中心位置のオフセット [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("YCenter", "OffsetY", "全体座標系Y軸方向の中心位置のオフセット [m]", GH_ParamAccess.item);
            // The counts include the corner bars: n ≥ 2 puts n bars along each face in that
            // direction, and values of 2 or less give the four corner bars only.
            pManager.AddIntegerParameter("XmainCount", "XSteel","全体座標系X軸方向主筋本数", GH_ParamAccess.item);
            pManager.AddIntegerParameter("YmainCount", "YSteel", "全体座標系Y軸方向主筋本数", GH_ParamAccess.item);
            pManager.AddNumberParameter("MainSteelDiameter", "MainD", "主筋径 [m]", GH_ParamAccess.item);
            pManager.AddNumberParameter("BandPitch", "BandPicth", "帯筋ピッチ [m]", GH_ParamAccess.item);
            // This offset is applied only at the start end of each line; hoops run from there to
            // the far end.
            pManager.AddNumberParameter("BandStart", "BandStart", "始点からの帯筋の開始位置 [m]" ,GH_ParamAccess.item);
            pManager.AddNumberParameter("BandDiameter", "BandD", "帯筋径 [m]", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Tree access lets each input line get its own branch, so outputs stay matched to
            // input order.
            pManager.AddMeshParameter("SectionBrep", "SectionBrep", "部材断面 [m]", GH_ParamAccess.tree);
            pManager.AddMeshParameter("SteelBarBrep", "SteelBarBrep", "鉄筋モデル(Brep)", GH_ParamAccess.tree);
        }
        protected override Bitmap Icon
        {
            get
            {
                return Resources.RCColumn;
            }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// orphans existing instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2DE92AB1-5857-43B0-898D-7B6D8419DB9E}");
        /// <summary>
        /// 計算するメソッド
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> linelist = new();

            // These zero values only satisfy definite assignment; GetData overwrites each one
            // before use.
            double sx = 0;
            double sy = 0;
            double c = 0;
            double r0 = 0;
            double xc = 0;
            double yc = 0;
            int x_count = 0;
            int y_count = 0;
            double d = 0;
            double b = 0;
            double s = 0;
            double dah = 0;

            // ColumnmeshTree collects the concrete faces, and RCSectionTree collects the bar and
            // hoop pipes, one branch per line.
            DataTree<Mesh> ColumnmeshTree = new DataTree<Mesh>();
            DataTree<Mesh> RCSectionTree = new DataTree<Mesh>();

            // These working lists are allocated once and cleared at the top of each line's
            // iteration.
            List<Line> steellist = new();
            List<Curve> bandlist = new();
            List<Brep> surfaces = new();
            List<Mesh> mesh = new();
            List<Surface> KeikakoSurfaces = new();
            List<Brep> geo = new();
            List<Brep> geo2 = new();
            List<Mesh> steelmesh = new();
            List<Mesh> bandmesh = new();

            // Any missing or unconvertible input stops the solve before any output is set.
            if (!DA.GetDataList(0, linelist)) return;
            if (!DA.GetData(1, ref sx)) return;
            if (!DA.GetData(2, ref sy)) return;
            if (!DA.GetData(3, ref c)) return;
            if (!DA.GetData(4, ref r0)) return;
            if (!DA.GetData(5, ref xc)) return;
            if (!DA.GetData(6, ref yc)) return;
            if (!DA.GetData(7, ref x_count)) return;
            if (!DA.GetData(8, ref y_count)) return;
            if (!DA.GetData(9, ref d)) return;
            if (!DA.GetData(10, ref b)) return;
            if (!DA.GetData(11, ref s)) return;
            if (!DA.GetData(12, ref dah)) return;

            for (int i = 0; i < linelist.Count; i++)
            {
                GH_Path path = new GH_Path(i);
                // Clearing is required because the lists outlive one iteration; without it,
                // earlier lines' geometry would be added again under each later path.
                steellist.Clear();
                bandlist.Clear();
                surfaces.Clear();
                mesh.Clear();
                KeikakoSurfaces.Clear();
                geo.Clear();
                geo2.Clear();
                steelmesh.Clear();
                bandmesh.Clear();
                Point3d startPoint = linelist[i].From;
                Point3d endPoint = linelist[i].To;
                Vector3d zhuzhou = linelist[i].UnitTangent;
                // The plane takes the member's unit tangent as its normal, and Rhino derives its
                // in-plane X and Y axes, which serve as the width and depth directions before
                // rotation.
                Plane XZ_Plane = new(startPoint, zhuzhou);
                Vector3d x_axis = XZ_Plane.XAxis;
                Vector3d y_axis = XZ_Plane.YAxis;
                // The offset uses the unrotated axes; with xc=0.1 and yc=0, both ends shift 0.1 m
                // along x_axis.
                Point3d pA = new(startPoint + x_axis * xc + y_axis * yc);
                Point3d pB = new(endPoint + x_axis * xc + y_axis * yc);
                // Converts degrees to radians, so 90° becomes π/2.
                double rad = (Math.PI / 180) * r0;
                var temp = new Line(pA, pB);
                // Rotating about the member direction changes only the in-plane axes; the corners
                // below are laid out from pA and pB along the rotated axes.
                XZ_Plane.Rotate(rad, temp.UnitTangent);
                Vector3d x_axis2 = XZ_Plane.XAxis;
                Vector3d y_axis2 = XZ_Plane.YAxis;
                // These are the corners of the sx-by-sy rectangle centred on pA, in the order
                // −x−y, +x−y, +x+y, −x+y; EFGH to HEFG repeat them at pB.
                Point3d ABCD = new(pA - x_axis2 * sx / 2 - y_axis2 * sy / 2);
                Point3d BCDA = new(pA + x_axis2 * sx / 2 - y_axis2 * sy / 2);
                Point3d CDAB = new(pA + x_axis2 * sx / 2 + y_axis2 * sy / 2);
                Point3d DABC = new(pA - x_axis2 * sx / 2 + y_axis2 * sy / 2);
                Point3d EFGH = new(pB - x_axis2 * sx / 2 - y_axis2 * sy / 2);
                Point3d FGHE = new(pB + x_axis2 * sx / 2 - y_axis2 * sy / 2);
                Point3d GHEF = new(pB + x_axis2 * sx / 2 + y_axis2 * sy / 2);
                Point3d HEFG = new(pB - x_axis2 * sx / 2 + y_axis2 * sy / 2);
                // Six four-corner surfaces: the two end caps, then four side faces, each joining
                // an edge at pA to the matching edge at pB.
                KeikakoSurfaces.Add(NurbsSurface.CreateFromCorners(ABCD, BCDA, CDAB, DABC));
                KeikakoSurfaces.Add(NurbsSurface.CreateFromCorners(EFGH, FGHE, GHEF, HEFG));
                KeikakoSurfaces.Add(NurbsSurface.CreateFromCorners(ABCD, BCDA, FGHE, EFGH));
                KeikakoSurfaces.Add(NurbsSurface.CreateFromCorners(BCDA, CDAB, GHEF, FGHE));
                KeikakoSurfaces.Add(NurbsSurface.CreateFromCorners(CDAB, DABC, HEFG, GHEF));
                KeikakoSurfaces.Add(NurbsSurface.CreateFromCorners(DABC, ABCD, EFGH, HEFG));

                // Main bar centres sit inside each corner by cover plus full hoop diameter plus
                // half the bar diameter; with c=0.04, dah=0.01 and d=0.025, the inset is 0.0625 m.
                Point3d A = ABCD + x_axis2 * (c + d / 2 + dah) + y_axis2 * (c + d / 2 + dah);
                Point3d B = BCDA - x_axis2 * (c + d / 2 + dah) + y_axis2 * (c + d / 2 + dah);
                Point3d C = CDAB - x_axis2 * (c + d / 2 + dah) - y_axis2 * (c + d / 2 + dah);
                Point3d D = DABC + x_axis2 * (c + d / 2 + dah) - y_axis2 * (c + d / 2 + dah);
                Point3d E = EFGH + x_axis2 * (c + d / 2 + dah) + y_axis2 * (c + d / 2 + dah);
                Point3d F = FGHE - x_axis2 * (c + d / 2 + dah) + y_axis2 * (c + d / 2 + dah);
                Point3d G = GHEF - x_axis2 * (c + d / 2 + dah) - y_axis2 * (c + d / 2 + dah);
                Point3d H = HEFG + x_axis2 * (c + d / 2 + dah) - y_axis2 * (c + d / 2 + dah);

                steellist.Add(new(A, E));
                steellist.Add(new(B, F));
                steellist.Add(new(C, G));
                steellist.Add(new(D, H));
                // Intermediate bars go on the A–B and C–D faces at parameters k/(x_count−1);
                // x_count=4 adds bars at 1/3 and 2/3, giving four per face with the corners.
                for (int k = 1; k < x_count - 1; k++)
                {
                    steellist.Add(new(new Line(A, B).PointAt(k * (1D / (x_count - 1))),
                        new Line(E, F).PointAt(k * (1D / (x_count - 1)))));
                    steellist.Add(new(new Line(C, D).PointAt(k * 1D / (x_count - 1)),
                        new Line(G, H).PointAt(k * 1D / (x_count - 1)))); ;
                }
                // The same spacing rule places y_count bars on the B–C and D–A faces.
                for (int k = 1; k < y_count - 1; k++)
                {
                    steellist.Add(new(new Line(B, C).PointAt(k * 1D / (y_count - 1)),
                        new Line(F, G).PointAt(k * 1D / (y_count - 1))));
                    steellist.Add(new(new Line(D, A).PointAt(k * 1D / (y_count - 1)),
                        new Line(H, E).PointAt(k * 1D / (y_count - 1))));
                }
                // These are the hoop centreline corner lines, inset by cover plus half the hoop
                // diameter; only their start is shifted by s along the member.
                Line ahsline1 = new Line(ABCD + x_axis2 * (c + (dah / 2)) + y_axis2 * (c + (dah / 2)) + zhuzhou * s,
                    EFGH + x_axis2 * (c + (dah / 2)) + y_axis2 * (c + (dah / 2)));
                Line ahsline2 = new Line(BCDA - x_axis2 * (c + (dah / 2)) + y_axis2 * (c + (dah / 2)) + zhuzhou * s,
                    FGHE - x_axis2 * (c + (dah / 2)) + y_axis2 * (c + (dah / 2)));
                Line ahsline3 = new Line(CDAB - x_axis2 * (c + (dah / 2)) - y_axis2 * (c + (dah / 2)) + zhuzhou * s,
                    GHEF - x_axis2 * (c + (dah / 2)) - y_axis2 * (c + (dah / 2)));
                Line ahsline4 = new Line(DABC + x_axis2 * (c + (dah / 2)) - y_axis2 * (c + (dah / 2)) + zhuzhou * s,
                    HEFG + x_axis2 * (c + (dah / 2)) - y_axis2 * (c + (dah / 2)));
                // The loop runs while k < L/b − 1, with parameter k/(L/b − 1). With L=2.9 and
                // b=0.1, k runs 0..27, giving 28 hoops spaced 2.9/28 ≈ 0.104 m, the last at 27/28
                // of L. If L/b ≤ 1, no hoops are made.
                for (int k = 0; k < ahsline1.Length / b - 1; k++)
                {
                    // Each straight leg is pulled back from both hoop corners by d/2 + dah/2,
                    // leaving room for the corner arcs.
                    Point3d h1 = ahsline1.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) + x_axis2 * (d / 2 + (dah / 2));
                    Line line1 = new(h1, ahsline2.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) - x_axis2 * (d / 2 + (dah / 2)));
                    Point3d h2 = ahsline2.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) + y_axis2 * (d / 2 + (dah / 2));
                    Line line2 = new(h2, ahsline3.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) - y_axis2 * (d / 2 + (dah / 2)));
                    Point3d h3 = ahsline3.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) - x_axis2 * (d / 2 + (dah / 2));
                    Line line3 = new(h3, ahsline4.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) + x_axis2 * (d / 2 + (dah / 2)));
                    Point3d h4 = ahsline4.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) - y_axis2 * (d / 2 + (dah / 2));
                    Line line4 = new(h4, ahsline1.PointAt(k * 1D / ((ahsline1.Length / b) - 1)) + y_axis2 * (d / 2 + (dah / 2)));
                    bandlist.Add(line1.ToNurbsCurve());
                    bandlist.Add(line2.ToNurbsCurve());
                    bandlist.Add(line3.ToNurbsCurve());
                    bandlist.Add(line4.ToNurbsCurve());
                    // The fillet radius equals that pull-back, so each arc's centre lies at inset
                    // c + dah + d/2, on the corner main bar's axis, and the hoop wraps that bar.
                    Arc ahsarc1 = Curve.CreateFillet(line1.ToNurbsCurve(), line2.ToNurbsCurve(), ((d / 2) + (dah / 2)), 1, 1);
                    Arc ahsarc2 = Curve.CreateFillet(line2.ToNurbsCurve(), line3.ToNurbsCurve(), ((d / 2) + (dah / 2)), 1, 1);
                    Arc ahsarc3 = Curve.CreateFillet(line3.ToNurbsCurve(), line4.ToNurbsCurve(), ((d / 2) + (dah / 2)), 1, 1);
                    Arc ahsarc4 = Curve.CreateFillet(line4.ToNurbsCurve(), line1.ToNurbsCurve(), ((d / 2) + (dah / 2)), 1, 1);
                    bandlist.Add(ahsarc1.ToNurbsCurve());
                    bandlist.Add(ahsarc2.ToNurbsCurve());
                    bandlist.Add(ahsarc3.ToNurbsCurve());
                    bandlist.Add(ahsarc4.ToNurbsCurve());
                }
               
                // Each face is converted to a Brep so Mesh.CreateFromBrep can mesh it; the meshes
                // it returns are all added.
                for (int j = 0; j < KeikakoSurfaces.Count; j++)
                {
                    Brep z = KeikakoSurfaces[j].ToBrep();
                    mesh.AddRange(Mesh.CreateFromBrep(z));
                }
                for (int j = 0; j < steellist.Count; j++)
                {
                    // Rebuilds each bar from its end points as a NURBS curve for the pipe mesher.
                    NurbsCurve curvesteel = new NurbsCurve(new Line(steellist[j].PointAt(0), steellist[j].PointAt(1)).ToNurbsCurve());
                    // Main bars become open pipes of radius d/2 with 12 segments around.
                    steelmesh.Add(Mesh.CreateFromCurvePipe(curvesteel, (d / 2), 12, 1, MeshPipeCapStyle.None));
                }
                for (int j = 0; j < bandlist.Count; j++)
                {
                    NurbsCurve curveband = new NurbsCurve(bandlist[j].ToNurbsCurve());
                    // Hoop legs and arcs get pipes of radius dah/2, so they meet the main bars
                    // surface to surface.
                    bandmesh.Add(Mesh.CreateFromCurvePipe(curveband, (dah / 2), 12, 1, MeshPipeCapStyle.None));
                }
                ColumnmeshTree.AddRange(mesh, path);
                // Main bars are added before hoops in the same branch, so output 1 lists bars
                // first, then hoop pieces.
                RCSectionTree.AddRange(steelmesh, path);
                RCSectionTree.AddRange(bandmesh, path);
            }
            // Both trees are set only after all lines are processed.
            DA.SetDataTree(0, ColumnmeshTree);
            DA.SetDataTree(1, RCSectionTree);
        }
    }
}
