/*
 * Builds Grasshopper mesh previews of bolted steel splice joints from a model object.
 * SolveInstance reads the model, and RenderJoint walks its joint elements. For each H-type element
 * with both JointYI and JointYJ equal to 1, RenderJoint derives a local frame from the element
 * line and its TcompoJoint matrix, then calls the web and flange mesh builders. Each builder
 * returns plate boxes and hexagonal bolt prisms, which are appended to branch {i} of the shared
 * Joint_mesh tree. Lengths come from JointList entries divided by 1000, and Joint_mesh is cleared
 * at the start of every rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper;
using EEL.Properties;
using Rhino;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace EEL.MeshTest
{
    /// <summary>
    /// Grasshopper component with one generic Model input and one mesh tree output; all geometry is
    /// rebuilt on each solve from the model passed in.
    /// </summary>
    public class SteelJointAssembleComponent : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the SteelJointAssembleComponent class.
        /// </summary>
        public SteelJointAssembleComponent()
          : base("EEL Steel Joint Assemble", "Steel Joint Assemble", "BeamElementコンポーネント及びJointElementコンポーネントで設定した鉄骨接手を表示するコンポーネント", "EEL", "S")
        {
        }
        /// <summary>
        /// Adds a separator and three entries after the default menu items, each handled by a
        /// WebsiteController method; returning true tells Grasshopper the menu was filled.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu); // Maintain the default menu items.
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSteelJointAssembleComponentHelpMenu_Onclick);
            return true;
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Item access: one model object per solve, unwrapped from a GH_ObjectWrapper in
            // SolveInstance.
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Tree access so that each joint element i gets its own branch {i} holding all plate
            // and bolt meshes built for it.
            pManager.AddMeshParameter("JointMesh", "JointMesh", "鉄骨継手のメッシュ [m]", GH_ParamAccess.tree);
        }

        /// <summary>
        /// Model read by RenderJoint; replaced on every SolveInstance call.
        /// </summary>
        private DATA.Data data;
        /// <summary>
        /// Output tree kept as a field between solves and emptied at the start of RenderJoint, so
        /// meshes from the previous solve are not emitted again.
        /// </summary>
        DataTree<Mesh> Joint_mesh = new DataTree<Mesh>();
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A fresh Data object is assigned first, so data does not keep the previous solve's
            // model while the input is read.
            data = new DATA.Data();
            GH_ObjectWrapper model = new GH_ObjectWrapper();
            // Without an input the method returns before RenderJoint, so no output is set for this
            // solve.
            if (!DA.GetData(0, ref model)) { return; }
            // The wrapped value is cast with 'as', so a value that is not DATA.Data yields null.
            if (model != null) { data = model.Value as DATA.Data; }
            // RenderJoint fills the Joint_mesh field, which is then written to output 0.
            RenderJoint();
            DA.SetDataTree(0, Joint_mesh);
        }

        public void RenderJoint()
        {
            // Clears meshes from the previous solve; without this the tree would grow on each
            // recompute.
            Joint_mesh.Clear();
            DataTree<Plane> dataTree = new DataTree<Plane>();
            // One pass per joint element; the index i also selects TcompoJoint[i] and names the
            // output branch.
            for (int i = 0; i < data.jointElements.Count; i++)
            {
                // sec_no is one-based, so subtracting 1 gives the JointList index (sec_no 1 →
                // JointList[0]).
                int sec_no_i = data.jointElements[i].sec_no - 1;
                // Elements whose sec_no is 999 are skipped and add no branch.
                if(data.jointElements[i].sec_no != 999)
                {
                    // Parameters are read from the section's p array by fixed index: lengths are
                    // divided by 1000 (e.g. 300 → 0.3), index 2 feeds PH_R and index 3 feeds PH_D,
                    // and indices 6, 7, 14 and 15 are cast to int as bolt counts with any fraction
                    // dropped.
                    double PH_L = this.data.JointList[sec_no_i].p[0] / 1000.0;
                    double PH_U = this.data.JointList[sec_no_i].p[1] / 1000.0;
                    double PH_D = this.data.JointList[sec_no_i].p[3] / 1000.0;
                    double PH_R = this.data.JointList[sec_no_i].p[2] / 1000.0;
                    double tw_L = this.data.JointList[sec_no_i].p[4] / 1000.0;
                    double tw_U = this.data.JointList[sec_no_i].p[5] / 1000.0;
                    int webBoltN_L = (int)this.data.JointList[sec_no_i].p[6];
                    int webBoltM_L = (int)this.data.JointList[sec_no_i].p[7];
                    double webBoltGauge_L = this.data.JointList[sec_no_i].p[8] / 1000.0;
                    double webBoltEdge_L = this.data.JointList[sec_no_i].p[9] / 1000.0;
                    double webBoltEdge2_L = this.data.JointList[sec_no_i].p[10] / 1000.0;
                    double webBoltPitch_L = this.data.JointList[sec_no_i].p[11] / 1000.0;
                    double webBoltD_L = this.data.JointList[sec_no_i].p[12] / 1000.0;
                    double webBoltD_U = this.data.JointList[sec_no_i].p[13] / 1000.0;
                    int webBoltN_U = (int)this.data.JointList[sec_no_i].p[14];
                    int webBoltM_U = (int)this.data.JointList[sec_no_i].p[15];
                    double webBoltGauge_U = this.data.JointList[sec_no_i].p[16] / 1000.0;
                    double webBoltEdge_U = this.data.JointList[sec_no_i].p[17] / 1000.0;
                    double webBoltEdge2_U = this.data.JointList[sec_no_i].p[18] / 1000.0;
                    double webBoltPitch_U = this.data.JointList[sec_no_i].p[19] / 1000.0;
                    // Selects the staggered bolt layout inside CreateIFlangeRigidJointMesh.
                    bool IsStaggered = this.data.JointList[sec_no_i].IsStaggered;
                    double px, py, pz, ux, uy;
                    uy = 0;
                    Vector3d LocalUnitZ, LocalUnitY;
                    LocalUnitZ = default(Vector3d);LocalUnitY = default(Vector3d);
                    Point3d p1, p2; p1 = data.jointElements[i].ln.From; p2 = data.jointElements[i].ln.To;
                    // Member direction from the line's From point to its To point.
                    px = p2.X - p1.X; py = p2.Y - p1.Y; pz = p2.Z - p1.Z;
                    Vector3d LocalUnitX;
                    double L_algn = Math.Pow(px * px + py * py + pz * pz, 0.5);
                    // Unit axis along the member; e.g. From (0,0,0) to (3,0,4) gives L_algn 5 and
                    // LocalUnitX (0.6, 0, 0.8). A zero-length line makes L_algn 0 and the
                    // components NaN.
                    LocalUnitX = new Vector3d(px / L_algn, py / L_algn, pz / L_algn);
                    double L_xy = Math.Pow(px * px + py * py, 0.5);
                    ux = L_xy / L_algn;
                    uy = pz / L_algn;
                    MATRIX.Matrix p = new MATRIX.Matrix(3, 1), p_temp = new MATRIX.Matrix(3, 1), Tp_temp;
                    Point3d jointNodePoint = new Point3d();
                    // p1 as a 3×1 column vector for the matrix product.
                    p[0, 0] = p1.X; p[1, 0] = p1.Y; p[2, 0] = p1.Z;
                    // Maps p1 into the joint's frame with TcompoJoint[i], adds 1 to the third
                    // component via p_temp_u, then maps back with the transposed matrix. The
                    // resulting point minus p1 becomes LocalUnitY, the direction along which the
                    // section depth PH_L is laid out below.
                    p_temp = data.TcompoJoint[i] * p;
                    MATRIX.Matrix p_temp_u = p_temp;
                    p_temp_u[2, 0] = p_temp_u[2, 0] + 1;
                    Tp_temp = data.TcompoJoint[i];
                    p = Tp_temp.Trans() * p_temp;
                    // jointNodePoint is the back-transformed point.
                    jointNodePoint.X = p[0, 0];
                    jointNodePoint.Y = p[1, 0];
                    jointNodePoint.Z = p[2, 0];
                    LocalUnitY = new Vector3d(jointNodePoint.X - p1.X, jointNodePoint.Y - p1.Y, jointNodePoint.Z - p1.Z);

                    // Half-depth offset along LocalUnitY; the two flange plate sets are centred at
                    // jointCenter ± Offset.
                    Vector3d Offset = PH_L / 2 * LocalUnitY;
                    Vector3d localUnitZ = new Vector3d(); ;
                    // TOP shifts the whole joint by half the depth toward -LocalUnitY and BOTTOM
                    // toward +LocalUnitY. Any other position leaves localUnitZ as the zero vector,
                    // so the joint stays centred on the line.
                    if (data.jointElements[i].position == "TOP") { localUnitZ = -PH_L / 2 * LocalUnitY; }
                    else if (data.jointElements[i].position == "BOTTOM") { localUnitZ = PH_L / 2 * LocalUnitY; }


                    // Joints are placed at the midpoint of the element line; plate extents come
                    // from bolt data, not from p1 or p2.
                    Point3d jointCenter = (p1 + p2) / 2.0;
                    Point3d P1 = p1 + 0.1 * LocalUnitX + localUnitZ;
                    Point3d P2 = p2 - 0.1 * LocalUnitX + localUnitZ;
                    // Only sections of type "H" produce meshes; other types continue to the next
                    // element without adding a branch.
                    if (this.data.JointList[sec_no_i].type == "H")
                    {
                        // The surface spans the plane of the member axis and ±Offset, so its
                        // normal at (0.5, 0.5) is perpendicular to both LocalUnitX and LocalUnitY
                        // and becomes LocalUnitZ.
                        NurbsSurface s = NurbsSurface.CreateFromCorners(p1 + Offset, p2 + Offset, p2 - Offset, p1 - Offset);
                        LocalUnitZ = s.NormalAt(0.5, 0.5);

                        // 完全剛接合（外ダイアとボルトも作成する）
                        if (data.jointElements[i].JointYI == 1 && data.jointElements[i].JointYJ == 1)
                        {
                            // Arguments are bound by position: the callee's LocalUnitY parameter
                            // receives the surface normal LocalUnitZ, and its LocalUnitZ parameter
                            // receives the depth vector LocalUnitY. Inside the builder the web
                            // plates are therefore offset along the normal, and the bolt rows run
                            // along the depth.
                            Joint_mesh.AddRange(CreateIWebRigidJointMesh(jointCenter+localUnitZ, LocalUnitX, LocalUnitZ, LocalUnitY, PH_R, PH_D, webBoltN_L, webBoltM_L, webBoltGauge_L, webBoltEdge2_L, webBoltEdge_L, tw_L, tw_U, 1, new GH_Path(i))
                            , new GH_Path(i));
                            // Top flange set at +Offset with Zdirection 1, so its outer plate is
                            // extruded along +LocalUnitY (the callee's LocalUnitZ); the next call
                            // mirrors it at -Offset with Zdirection -1.
                            Joint_mesh.AddRange(CreateIFlangeRigidJointMesh(jointCenter + Offset + localUnitZ, LocalUnitX, LocalUnitZ, LocalUnitY, PH_U, PH_R, PH_D, webBoltN_U, webBoltM_U, webBoltGauge_U, webBoltEdge2_U, webBoltPitch_U, webBoltEdge_U, webBoltPitch_L, webBoltD_L, webBoltD_U, 1, IsStaggered, new GH_Path(i)), new GH_Path(i));
                            Joint_mesh.AddRange(CreateIFlangeRigidJointMesh(jointCenter - Offset + localUnitZ, LocalUnitX, LocalUnitZ, LocalUnitY, PH_U, PH_R, PH_D, webBoltN_U, webBoltM_U, webBoltGauge_U, webBoltEdge2_U, webBoltPitch_U, webBoltEdge_U, webBoltPitch_L, webBoltD_L, webBoltD_U, -1, IsStaggered, new GH_Path(i)), new GH_Path(i));
                        }

                    }
                    else
                    {
                        continue;
                    }
                }
            }

        }

        /// <summary>
        /// Builds two box-shaped splice plates sandwiching a web of thickness tw, plus one
        /// hexagonal bolt prism per hole, all centred on PointJoint. The plate length covers a bolt
        /// group on each side of the joint plus a 0.01 gap. The list holds the two plates first,
        /// followed by 2 × webBoltN × webBoltM bolt meshes.
        /// </summary>
        private List<Mesh> CreateIWebRigidJointMesh(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double tw, double tf, int webBoltN, int webBoltM, double webBoltGauge, double webBoltEdge, double webBoltPitch, double webThick, double webBoltD, double direction, GH_Path pth)
        {
            List<Mesh> TotalMesh = new List<Mesh>();
            Vector3d TwOffset = tw / 2 * LocalUnitY;
            Vector3d TfOffset = tf * LocalUnitZ;
            // Example: webBoltEdge 0.04, webBoltPitch 0.06 and webBoltN 2 give (0.08 + 0.06) × 2 +
            // 0.01 = 0.29, one bolt group per side plus the 0.01 gap in the middle.
            double L = (2 * webBoltEdge + (webBoltN - 1) * webBoltPitch) * 2 + 0.01;
            // Example: webBoltM 3, webBoltGauge 0.06 and webBoltEdge 0.04 give 0.08 + 0.12 = 0.2.
            double height = 2 * webBoltEdge + (webBoltM - 1) * webBoltGauge;
            Vector3d axisOffset = L * LocalUnitX / 2;
            Vector3d widthOffset = height / 2 * LocalUnitZ;
            // Corners of the face touching the web at -tw/2; each corner combines ±height/2 along
            // LocalUnitZ with ±L/2 along LocalUnitX.
            Point3d LeftUp = new Point3d(PointJoint + widthOffset - TwOffset - axisOffset);
            Point3d RightUp = new Point3d(PointJoint + widthOffset - TwOffset + axisOffset);
            Point3d RightDown = new Point3d(PointJoint - widthOffset - TwOffset + axisOffset);
            Point3d LeftDown = new Point3d(PointJoint - widthOffset - TwOffset - axisOffset);

            // The outer face lies a further webThick toward -LocalUnitY, giving the first plate
            // its thickness.
            Point3d LeftUp_r = LeftUp + (-webThick) * LocalUnitY;
            Point3d RightUp_r = RightUp + (-webThick) * LocalUnitY;
            Point3d RightDown_r = RightDown + (-webThick) * LocalUnitY;
            Point3d LeftDown_r = LeftDown + (-webThick) * LocalUnitY;

            // Vertices 0–3 are the inner face and 4–7 the matching outer face, so the six quads
            // below close a box; the order of this list fixes those face indices.
            List<Point3d> Ver = new List<Point3d>() { LeftUp, RightUp, RightDown, LeftDown, LeftUp_r, RightUp_r, RightDown_r, LeftDown_r };
            Mesh webPlateL = new Mesh();
            webPlateL.Vertices.AddVertices(Ver);
            // 上部フランジ
            webPlateL.Faces.AddFace(0, 1, 2, 3);

            // 下部フランジ
            webPlateL.Faces.AddFace(4, 7, 6, 5);

            // 腹板 L => R
            webPlateL.Faces.AddFace(0, 4, 5, 1);
            webPlateL.Faces.AddFace(1, 5, 6, 2);
            webPlateL.Faces.AddFace(3, 2, 6, 7);

            // 腹板 L=>LU
            webPlateL.Faces.AddFace(0, 3, 7, 4);
            TotalMesh.Add(webPlateL);

            // Second plate mirrored to the +tw/2 side and thickened toward +LocalUnitY.
            Point3d LeftUp_ = new Point3d(PointJoint + widthOffset + TwOffset - axisOffset);
            Point3d RightUp_ = new Point3d(PointJoint + widthOffset + TwOffset + axisOffset);
            Point3d RightDown_ = new Point3d(PointJoint - widthOffset + TwOffset + axisOffset);
            Point3d LeftDown_ = new Point3d(PointJoint - widthOffset + TwOffset - axisOffset);

            Point3d LeftUp__ = LeftUp_ + webThick * LocalUnitY;
            Point3d RightUp__ = RightUp_ + webThick * LocalUnitY;
            Point3d RightDown__ = RightDown_ + webThick * LocalUnitY;
            Point3d LeftDown__ = LeftDown_ + webThick * LocalUnitY;

            List<Point3d> Ver_ = new List<Point3d>() { LeftUp_, RightUp_, RightDown_, LeftDown_, LeftUp__, RightUp__, RightDown__, LeftDown__ };
            // 上部フランジ
            Mesh webPlateR = new Mesh();
            webPlateR.Vertices.AddVertices(Ver_);
            webPlateR.Faces.AddFace(0, 1, 2, 3);

            // 下部フランジ
            webPlateR.Faces.AddFace(4, 7, 6, 5);

            // 腹板 L => R
            webPlateR.Faces.AddFace(0, 4, 5, 1);
            webPlateR.Faces.AddFace(1, 5, 6, 2);
            webPlateR.Faces.AddFace(3, 2, 6, 7);

            // 腹板 L=>LU
            webPlateR.Faces.AddFace(0, 3, 7, 4);
            TotalMesh.Add(webPlateR);



            //ボルトを作成
            Point3d bolt = PointJoint + (webBoltEdge + 0.005) * LocalUnitX + (height / 2 - webBoltEdge) * LocalUnitZ;
            Point3d boltRX = PointJoint - (webBoltEdge + 0.005) * LocalUnitX + (height / 2 - webBoltEdge) * LocalUnitZ;

            List<Point3d> Pts = new List<Point3d>();
            // Each (j, k) adds a bolt on the +X side and its mirror on the -X side, moving down k
            // gauges and away from the gap j pitches; e.g. webBoltN 2 and webBoltM 3 give 12
            // points.
            for (int j = 0; j < webBoltN; j++)
            {
                for (int k = 0; k < webBoltM; k++)
                {
                    Point3d pt = new Point3d(bolt - k * webBoltGauge * LocalUnitZ + j * webBoltPitch * LocalUnitX);
                    Pts.Add(pt);
                    Point3d ptR = new Point3d(boltRX - k * webBoltGauge * LocalUnitZ - j * webBoltPitch * LocalUnitX);
                    Pts.Add(ptR);
                }
            }
            for (int k = 0; k < Pts.Count; k++)
            {
                // The bolt's base circle sits 0.025 beyond the outer face of the -LocalUnitY
                // plate, which lies webThick + tw/2 from the centre plane.
                Plane ptPlane = new Plane(Pts[k] - (webThick + tw / 2 + 0.025) * LocalUnitY, LocalUnitX, LocalUnitZ);
                Curve cutCrve = new ArcCurve(new Circle(ptPlane, webBoltD / 2));

                Point3d[] divPts;
                // Dividing the closed circle by 6 gives the hexagon ring, stored as vertices 1–6
                // around centre 0; the fixed face indices below assume exactly six points.
                cutCrve.DivideByCount(6, true, out divPts);
                Mesh cyl = new Mesh();
                cyl.Vertices.Add(ptPlane.Origin);
                cyl.Vertices.AddVertices(divPts.ToList());
                cyl.Faces.AddFace(0, 1, 2);
                cyl.Faces.AddFace(0, 2, 3);
                cyl.Faces.AddFace(0, 3, 4);
                cyl.Faces.AddFace(0, 4, 5);
                cyl.Faces.AddFace(0, 5, 6);
                cyl.Faces.AddFace(0, 6, 1);

                // The top ring is shifted by the full stack thickness 2·webThick + tw plus 0.05,
                // so the prism projects 0.025 past both outer plate faces; vertex 7 is its centre
                // and 8–13 its ring.
                List<Point3d> divPtsTrans = divPts.Select(x => x + (0.05 + 2 * webThick + tw) * LocalUnitY).ToList();
                cyl.Vertices.Add(ptPlane.Origin + (0.05 + 2 * webThick + tw) * LocalUnitY);
                cyl.Vertices.AddVertices(divPtsTrans);
                // Fan triangles close the top hexagon, mirroring the bottom fan.
                cyl.Faces.AddFace(7, 8, 9);
                cyl.Faces.AddFace(7, 9, 10);
                cyl.Faces.AddFace(7, 10, 11);
                cyl.Faces.AddFace(7, 11, 12);
                cyl.Faces.AddFace(7, 12, 13);
                cyl.Faces.AddFace(7, 13, 8);

                // Six side quads join ring vertex n (1–6) to n + 7 (8–13), closing the prism's
                // sides.
                cyl.Faces.AddFace(1, 2, 9, 8);
                cyl.Faces.AddFace(2, 3, 10, 9);
                cyl.Faces.AddFace(3, 4, 11, 10);
                cyl.Faces.AddFace(4, 5, 12, 11);
                cyl.Faces.AddFace(5, 6, 13, 12);
                cyl.Faces.AddFace(6, 1, 8, 13);
                TotalMesh.Add(cyl);
            }

            return TotalMesh;
        }
        /// <summary>
        /// Builds one flange splice set and its bolts. A full-width outer plate of width B is
        /// placed on the Zdirection side of the flange, with two narrower inner plates at the width
        /// edges on the opposite side. Zdirection (1 or -1 from RenderJoint) flips every thickness
        /// and bolt direction, so the same code serves both flanges. The list holds the three
        /// plates first, then the bolts.
        /// </summary>
        private List<Mesh> CreateIFlangeRigidJointMesh(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double B, double tw, double tf, int flangeBoltN, int flangeBoltM, double flangeBoltGauge, double flangeBoltEdge, double flangeBoltEdge2, double flangeBoltPitch, double flangeOuterThick, double flangeInnerThick, double flangeBoltD, double Zdirection, bool StaggeredFlag, GH_Path pth)
        {
            List<Mesh> TotalMesh = new List<Mesh>();
            Vector3d TwOffset = tw / 2 * LocalUnitY;
            Vector3d TfOffset = tf * LocalUnitZ;
            // Same length rule as the web plates: a bolt group per side, doubled, plus a 0.01 gap.
            double L = (2 * flangeBoltEdge + (flangeBoltN - 1) * flangeBoltPitch) * 2 + 0.01;
            double height = B;
            Vector3d axisOffset = L * LocalUnitX / 2;
            Vector3d widthOffset = height / 2 * LocalUnitY;
            Point3d LeftUp = new Point3d(PointJoint + widthOffset - axisOffset);
            Point3d RightUp = new Point3d(PointJoint + widthOffset + axisOffset);
            Point3d RightDown = new Point3d(PointJoint - widthOffset + axisOffset);
            Point3d LeftDown = new Point3d(PointJoint - widthOffset - axisOffset);



            // The outer plate's thickness is laid toward Zdirection · LocalUnitZ.
            Point3d LeftUp_r = LeftUp + Zdirection * flangeOuterThick * LocalUnitZ;
            Point3d RightUp_r = RightUp + Zdirection * flangeOuterThick * LocalUnitZ;
            Point3d RightDown_r = RightDown + Zdirection * flangeOuterThick * LocalUnitZ;
            Point3d LeftDown_r = LeftDown + Zdirection * flangeOuterThick * LocalUnitZ;

            List<Point3d> Ver = new List<Point3d>() { LeftUp, RightUp, RightDown, LeftDown, LeftUp_r, RightUp_r, RightDown_r, LeftDown_r };
            // 上部フランジ
            Mesh flangePlateU = new Mesh();
            flangePlateU.Vertices.AddVertices(Ver);

            flangePlateU.Faces.AddFace(0, 3, 2, 1);
            flangePlateU.Faces.AddFace(4, 7, 6, 5);


            flangePlateU.Faces.AddFace(0, 4, 5, 1);
            flangePlateU.Faces.AddFace(1, 5, 6, 2);
            flangePlateU.Faces.AddFace(3, 2, 6, 7);
            flangePlateU.Faces.AddFace(0, 3, 7, 4);
            TotalMesh.Add(flangePlateU);
            // _tf is the width of each inner plate along LocalUnitY. flangeBoltM / 2 is integer
            // division, so an odd count is rounded down. E.g. flangeBoltEdge2 0.04,
            // flangeBoltGauge 0.06 and flangeBoltM 4 give 0.08 + 0.06 = 0.14, or 0.08 + 0.12 =
            // 0.20 when staggered.
            double _tf;
            if (StaggeredFlag)
            {
                _tf = flangeBoltEdge2 * 2 + flangeBoltM / 2 * flangeBoltGauge;
            }
            else
            {
                _tf = flangeBoltEdge2 * 2 + (flangeBoltM / 2 - 1) * flangeBoltGauge;
            }
            // First inner plate spans from the +B/2 edge inward by _tf.
            Point3d LeftUp_ = new Point3d(PointJoint + widthOffset - axisOffset);
            Point3d RightUp_ = new Point3d(PointJoint + widthOffset + axisOffset);
            Point3d RightDown_ = new Point3d(PointJoint + (widthOffset - _tf * LocalUnitY) + axisOffset);
            Point3d LeftDown_ = new Point3d(PointJoint + (widthOffset - _tf * LocalUnitY) - axisOffset);

            // Inner plates are thickened toward -Zdirection, opposite the outer plate.
            Point3d LeftUp__ = LeftUp_ + -Zdirection * flangeInnerThick * LocalUnitZ;
            Point3d RightUp__ = RightUp_ + -Zdirection * flangeInnerThick * LocalUnitZ;
            Point3d RightDown__ = RightDown_ + -Zdirection * flangeInnerThick * LocalUnitZ;
            Point3d LeftDown__ = LeftDown_ + -Zdirection * flangeInnerThick * LocalUnitZ;

            List<Point3d> Ver_ = new List<Point3d>() { LeftUp_, RightUp_, RightDown_, LeftDown_, LeftUp__, RightUp__, RightDown__, LeftDown__ };

            // 上部フランジ
            Mesh flangePlate = new Mesh();
            flangePlate.Vertices.AddVertices(Ver_);
            flangePlate.Faces.AddFace(0, 3, 2, 1);
            flangePlate.Faces.AddFace(4, 7, 6, 5);
            flangePlate.Faces.AddFace(0, 4, 5, 1);
            flangePlate.Faces.AddFace(1, 5, 6, 2);
            flangePlate.Faces.AddFace(3, 2, 6, 7);
            flangePlate.Faces.AddFace(0, 3, 7, 4);

            // Moving by tf toward -Zdirection places the inner plate on the far side of the flange
            // thickness, so the flange is sandwiched between the outer and inner plates.
            flangePlate.Transform(Transform.Translation(-Zdirection * tf * LocalUnitZ));
            TotalMesh.Add(flangePlate);

            // 下部フランジ
            Point3d LeftUp_U = new Point3d(PointJoint - widthOffset - axisOffset);
            Point3d RightUp_U = new Point3d(PointJoint - widthOffset + axisOffset);
            Point3d RightDown_U = new Point3d(PointJoint - (widthOffset - _tf * LocalUnitY) + axisOffset);
            Point3d LeftDown_U = new Point3d(PointJoint - (widthOffset - _tf * LocalUnitY) - axisOffset);

            Point3d LeftUp__U = LeftUp_U + -Zdirection * flangeInnerThick * LocalUnitZ;
            Point3d RightUp__U = RightUp_U + -Zdirection * flangeInnerThick * LocalUnitZ;
            Point3d RightDown__U = RightDown_U + -Zdirection * flangeInnerThick * LocalUnitZ;
            Point3d LeftDown__U = LeftDown_U + -Zdirection * flangeInnerThick * LocalUnitZ;

            List<Point3d> Ver_U = new List<Point3d>() { LeftUp_U, RightUp_U, RightDown_U, LeftDown_U, LeftUp__U, RightUp__U, RightDown__U, LeftDown__U };

            // 上部フランジ
            Mesh flangePlate_U = new Mesh();
            flangePlate_U.Vertices.AddVertices(Ver_U);

            flangePlate_U.Faces.AddFace(0, 3, 2, 1);
            flangePlate_U.Faces.AddFace(4, 7, 6, 5);
            flangePlate_U.Faces.AddFace(0, 4, 5, 1);
            flangePlate_U.Faces.AddFace(1, 5, 6, 2);
            flangePlate_U.Faces.AddFace(3, 2, 6, 7);
            flangePlate_U.Faces.AddFace(0, 3, 7, 4);
            flangePlate_U.Transform(Transform.Translation(-Zdirection * tf * LocalUnitZ));
            TotalMesh.Add(flangePlate_U);


            //ボルトを作成
            if (StaggeredFlag)
            {
                // Four corner bolt origins at ±(flangeBoltEdge + 0.005) along LocalUnitX, so each
                // side starts past the 0.01 gap, and flangeBoltEdge2 in from each width edge.
                Point3d boltLU = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX + (height / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d boltLD = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX - (height / 2 - flangeBoltEdge2) * LocalUnitY;

                Point3d boltRU = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX + (height / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d boltRD = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX - (height / 2 - flangeBoltEdge2) * LocalUnitY;

                List<Point3d> Pts = new List<Point3d>();
                // Staggered layout: even columns j place bolts k gauges in from each edge, while
                // odd columns use a fixed one-gauge offset whatever k is. With flangeBoltM 2, the
                // bolts therefore alternate between the edge line and one gauge inward along the
                // splice.
                for (int j = 0; j < flangeBoltN; j++)
                {
                    for (int k = 0; k < flangeBoltM / 2; k++)
                    {
                        if (j % 2 == 0)
                        {
                            Point3d ptLU = new Point3d(boltLU - k * flangeBoltGauge * LocalUnitY + j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptLU);
                            Point3d ptRD = new Point3d(boltLD + k * flangeBoltGauge * LocalUnitY + j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptRD);
                            Point3d ptLD = new Point3d(boltRU - k * flangeBoltGauge * LocalUnitY - j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptLD);
                            Point3d ptRU = new Point3d(boltRD + k * flangeBoltGauge * LocalUnitY - j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptRU);
                        }
                        if (j % 2 == 1)
                        {
                            Point3d ptLU = new Point3d(boltLU - 1 * flangeBoltGauge * LocalUnitY + j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptLU);
                            Point3d ptRD = new Point3d(boltLD + 1 * flangeBoltGauge * LocalUnitY + j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptRD);
                            Point3d ptLD = new Point3d(boltRU - 1 * flangeBoltGauge * LocalUnitY - j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptLD);
                            Point3d ptRU = new Point3d(boltRD + 1 * flangeBoltGauge * LocalUnitY - j * flangeBoltPitch * LocalUnitX);
                            Pts.Add(ptRU);
                        }
                    }
                }
                for (int k = 0; k < Pts.Count; k++)
                {
                    // The bolt base sits 0.025 past the inner plate face, reached by going back
                    // through tf and flangeInnerThick against Zdirection.
                    Plane ptPlane = new Plane(Pts[k] - (tf + flangeInnerThick + 0.025) * Zdirection * LocalUnitZ, LocalUnitX, LocalUnitY);
                    Curve cutCrve = new ArcCurve(new Circle(ptPlane, flangeBoltD / 2));

                    Point3d[] divPts;
                    cutCrve.DivideByCount(6, true, out divPts);
                    Mesh cyl = new Mesh();
                    cyl.Vertices.Add(ptPlane.Origin);
                    cyl.Vertices.AddVertices(divPts.ToList());
                    cyl.Faces.AddFace(0, 1, 2);
                    cyl.Faces.AddFace(0, 2, 3);
                    cyl.Faces.AddFace(0, 3, 4);
                    cyl.Faces.AddFace(0, 4, 5);
                    cyl.Faces.AddFace(0, 5, 6);
                    cyl.Faces.AddFace(0, 6, 1);

                    // Prism length is outer + inner + tf plus 0.05, so it projects 0.025 past each
                    // face of the stack; the faces use the same 0–13 vertex layout as the web
                    // bolts.
                    List<Point3d> divPtsTrans = divPts.Select(x => x + (0.05 + flangeOuterThick + flangeInnerThick + tf) * Zdirection * LocalUnitZ).ToList();
                    cyl.Vertices.Add(ptPlane.Origin + (0.05 + flangeOuterThick + flangeInnerThick + tf) * Zdirection * LocalUnitZ);
                    cyl.Vertices.AddVertices(divPtsTrans);
                    cyl.Faces.AddFace(7, 8, 9);
                    cyl.Faces.AddFace(7, 9, 10);
                    cyl.Faces.AddFace(7, 10, 11);
                    cyl.Faces.AddFace(7, 11, 12);
                    cyl.Faces.AddFace(7, 12, 13);
                    cyl.Faces.AddFace(7, 13, 8);

                    cyl.Faces.AddFace(1, 2, 9, 8);
                    cyl.Faces.AddFace(2, 3, 10, 9);
                    cyl.Faces.AddFace(3, 4, 11, 10);
                    cyl.Faces.AddFace(4, 5, 12, 11);
                    cyl.Faces.AddFace(5, 6, 13, 12);
                    cyl.Faces.AddFace(6, 1, 8, 13);
                    TotalMesh.Add(cyl);
                }
            }
            else
            {
                //千鳥ではない場合
                Point3d boltLU = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX + (height / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d boltLD = PointJoint + (flangeBoltEdge + 0.005) * LocalUnitX - (height / 2 - flangeBoltEdge2) * LocalUnitY;

                Point3d boltRU = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX + (height / 2 - flangeBoltEdge2) * LocalUnitY;
                Point3d boltRD = PointJoint - (flangeBoltEdge + 0.005) * LocalUnitX - (height / 2 - flangeBoltEdge2) * LocalUnitY;

                List<Point3d> Pts = new List<Point3d>();
                // Non-staggered layout: each (j, k) adds four bolts, one per quadrant, moving k
                // gauges in from the edges and j pitches away from the gap; e.g. flangeBoltN 2 and
                // flangeBoltM 4 give 16 bolts.
                for (int j = 0; j < flangeBoltN; j++)
                {
                    for (int k = 0; k < flangeBoltM / 2; k++)
                    {
                        Point3d ptLU = new Point3d(boltLU - k * flangeBoltGauge * LocalUnitY + j * flangeBoltPitch * LocalUnitX);
                        Pts.Add(ptLU);
                        Point3d ptRD = new Point3d(boltLD + k * flangeBoltGauge * LocalUnitY + j * flangeBoltPitch * LocalUnitX);
                        Pts.Add(ptRD);


                        Point3d ptLD = new Point3d(boltRU - k * flangeBoltGauge * LocalUnitY - j * flangeBoltPitch * LocalUnitX);
                        Pts.Add(ptLD);
                        Point3d ptRU = new Point3d(boltRD + k * flangeBoltGauge * LocalUnitY - j * flangeBoltPitch * LocalUnitX);
                        Pts.Add(ptRU);

                    }
                }
                for (int k = 0; k < Pts.Count; k++)
                {
                    // Same bolt placement and hexagonal prism as the staggered branch.
                    Plane ptPlane = new Plane(Pts[k] - (tf + flangeInnerThick + 0.025) * Zdirection * LocalUnitZ, LocalUnitX, LocalUnitY);
                    Curve cutCrve = new ArcCurve(new Circle(ptPlane, flangeBoltD / 2));

                    Point3d[] divPts;
                    cutCrve.DivideByCount(6, true, out divPts);
                    Mesh cyl = new Mesh();
                    cyl.Vertices.Add(ptPlane.Origin);
                    cyl.Vertices.AddVertices(divPts.ToList());
                    cyl.Faces.AddFace(0, 1, 2);
                    cyl.Faces.AddFace(0, 2, 3);
                    cyl.Faces.AddFace(0, 3, 4);
                    cyl.Faces.AddFace(0, 4, 5);
                    cyl.Faces.AddFace(0, 5, 6);
                    cyl.Faces.AddFace(0, 6, 1);

                    List<Point3d> divPtsTrans = divPts.Select(x => x + (0.05 + flangeOuterThick + flangeInnerThick + tf) * Zdirection * LocalUnitZ).ToList();
                    cyl.Vertices.Add(ptPlane.Origin + (0.05 + flangeOuterThick + flangeInnerThick + tf) * Zdirection * LocalUnitZ);
                    cyl.Vertices.AddVertices(divPtsTrans);
                    cyl.Faces.AddFace(7, 8, 9);
                    cyl.Faces.AddFace(7, 9, 10);
                    cyl.Faces.AddFace(7, 10, 11);
                    cyl.Faces.AddFace(7, 11, 12);
                    cyl.Faces.AddFace(7, 12, 13);
                    cyl.Faces.AddFace(7, 13, 8);

                    cyl.Faces.AddFace(1, 2, 9, 8);
                    cyl.Faces.AddFace(2, 3, 10, 9);
                    cyl.Faces.AddFace(3, 4, 11, 10);
                    cyl.Faces.AddFace(4, 5, 12, 11);
                    cyl.Faces.AddFace(5, 6, 13, 12);
                    cyl.Faces.AddFace(6, 1, 8, 13);
                    TotalMesh.Add(cyl);
                }
            }

            return TotalMesh;
        }
        /// <summary>
        /// Brep variant of a single web splice plate on one side of PointJoint. direction (±1)
        /// chooses whether the plate and bolts extend along +LocalUnitX or -LocalUnitX. The list
        /// holds the capped plate first, then one capped hexagonal prism per bolt.
        /// </summary>
        private List<Brep> CreateIWebJoint(Point3d PointJoint, Vector3d LocalUnitX, Vector3d LocalUnitY, Vector3d LocalUnitZ, double tw, double tf, int webBoltN, int webBoltM, double webBoltGauge, double webBoltEdge, double webBoltPitch, double webThick, double webBoltD, double direction, GH_Path pth)
        {
            List<Brep> TotalBrep = new List<Brep>();
            Vector3d TwOffset = tw / 2 * LocalUnitY;
            Vector3d TfOffset = tf * LocalUnitZ;
            // One bolt group only, with no doubling or gap; e.g. edge 0.04, pitch 0.06 and N 2
            // give 0.14.
            double L = 2 * webBoltEdge + (webBoltN - 1) * webBoltPitch;
            double height = 2 * webBoltEdge + (webBoltM - 1) * webBoltGauge;
            Vector3d axisOffset = L * LocalUnitX;
            Vector3d widthOffset = height / 2 * LocalUnitZ;
            List<Point3d> Vertex_pts = new List<Point3d>();
            // Five points with the first repeated form a closed rectangle on the -tw/2 face.
            Vertex_pts.Add(new Point3d(PointJoint + widthOffset - TwOffset));
            Vertex_pts.Add(new Point3d(PointJoint + widthOffset + axisOffset * direction - TwOffset));
            Vertex_pts.Add(new Point3d(PointJoint - widthOffset + axisOffset * direction - TwOffset));
            Vertex_pts.Add(new Point3d(PointJoint - widthOffset - TwOffset));
            Vertex_pts.Add(new Point3d(PointJoint + widthOffset - TwOffset));

            Curve Web1_side1 = new PolylineCurve(Vertex_pts);
            // Extruded by webThick toward -LocalUnitY and capped with tolerance 0.001 to form a
            // closed plate.
            Surface Web1_side2 = Surface.CreateExtrusion(Web1_side1, -webThick * LocalUnitY);
            Brep Web1_side3 = Web1_side2.ToBrep().CapPlanarHoles(0.001);
            TotalBrep.Add(Web1_side3);

            //ボルトを作成
            Point3d bolt = PointJoint + direction * webBoltEdge * LocalUnitX + (height / 2 - webBoltEdge) * LocalUnitZ;

            List<Point3d> Pts = new List<Point3d>();
            for (int j = 0; j < webBoltN; j++)
            {
                for (int k = 0; k < webBoltM; k++)
                {
                    Point3d pt = new Point3d(bolt - k * webBoltGauge * LocalUnitZ + direction * j * webBoltPitch * LocalUnitX);
                    Pts.Add(pt);
                }
            }
            for (int k = 0; k < Pts.Count; k++)
            {
                Plane ptPlane = new Plane(Pts[k] - (webThick + tw / 2 + 0.025) * LocalUnitY, LocalUnitX, LocalUnitZ);
                Curve cutCrve = new ArcCurve(new Circle(ptPlane, webBoltD / 2));
                // The hexagon is extruded by 0.05 + webThick + tw/2 from a base 0.025 beyond the
                // plate's outer face, so the prism ends 0.025 past the plane through PointJoint.
                Curve cutPolygon = DrawPolygonCurve(6, webBoltD / 2, ptPlane);

                Surface cut1 = Surface.CreateExtrusion(cutPolygon, (0.05 + webThick + tw / 2) * LocalUnitY);
                Brep cut2 = cut1.ToBrep().CapPlanarHoles(0.001);

                TotalBrep.Add(cut2);
            }

            return TotalBrep;
        }
        /// <summary>
        /// Builds a closed polyline whose vertexNumber corners lie on the circle. The first vertex
        /// is appended again at the end to close the shape, e.g. 6 corners give 7 points forming a
        /// hexagon.
        /// </summary>
        private Curve DrawPolygonCurve(int vertexNumber, double radius, Plane plane)
        {
            Curve curve = new ArcCurve(new Circle(plane, radius));
            curve.DivideByCount(vertexNumber, true, out Point3d[] vertices);
            Array.Resize(ref vertices, vertices.Length + 1);
            vertices[vertices.Length - 1] = vertices[0];
            Curve PolygonCurve = new PolylineCurve(vertices);
            return PolygonCurve;
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.SAssemble;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("287da9f2-64c9-427f-8965-f7cbda31923a"); }
        }
    }

}
