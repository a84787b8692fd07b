/*
 * Builds display meshes for the deformed shape of frame members and bakes them into the active
 * Rhino document. Render walks every element that has a section and reads each of its ten deformed
 * segments from result_lines_contaTree. It orients a cross-section on each segment with the matrix
 * from Make_t_Disp, then extrudes the section outline into one mesh, stored in Member_mesh_disp
 * under that segment's path. BakeModel later reads the same segment paths from Member_mesh_disp
 * and result_displacement_colorRGBTree, so Render has to run first on the same element list. The
 * two layer helpers find or create the "3DSurface" parent layer and one child layer per section
 * name for the baked meshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using MATRIX;
using System.Drawing;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Rebuilds Member_mesh_disp from scratch. Both display trees are cleared first, so
        /// repeated calls never pile up meshes from earlier runs. Each segment yields at most one
        /// mesh, and a section type matched by none of the branches below yields no mesh for that
        /// segment.
        /// </summary>
        public void Render()
        {
            // Replaced on every segment by the matrix from Make_t_Disp. The 3x3 size lets it
            // multiply the 3x1 point vector built further down.
            MATRIX.Matrix T = new MATRIX.Matrix(3, 3);
            Member_brep_disp.Clear();
            Member_mesh_disp.Clear();
            // Per-segment scratch lists, cleared at the top of every segment so faces from one
            // segment never leak into the next segment's mesh.
            List<Mesh> brep_meshList0 = new List<Mesh>();
            List<Mesh> mesh_list = new List<Mesh>();
            // Number of segments per member: element k1 owns paths k1*10 through k1*10+9. For
            // example, element 2 uses paths 20 to 29, and BakeModel walks the same ten paths per
            // element.
            int division = 10;

            // Holds a planar patch that is only used to obtain a width direction. Each section
            // branch builds a new one before reading it.
            Surface n;
            double d = 0;
            double b = 0;
            double t2 = 0;
            double t1 = 0;

            double JY1 = offset;      //梁端部のパネルゾーン
            double JY1d2 = 0;
            double JY2 = 0;
            double cm;
            double cn;

            // The frame vectors and shape values declared here are assigned again on every segment
            // before they are read, so no geometry carries over from the previous segment.
            Plane plane;//平面変数
            Vector3d vectdx;
            Vector3d vectdz;
            Vector3d vectdx1;
            double i;
            double j;
            double k;
            double ip;
            double jp;
            double kp;
            double l;
            double LengthXY;
            double LengthXYD;
            double RZ;

            for (int k1 = 0; k1 < data.elements.Count; k1++)
            {
                // sec_no is 1-based; -1 marks a member with no section, which is skipped entirely.
                if (data.elements[k1].sec_no != -1)
                {
                    // These are the undeformed end points. Their X and Y differences feed only the
                    // vertical test below; all the drawn geometry comes from the deformed segment
                    // instead.
                    Point3d pt1 = data.elements[k1].ln.From;
                    Point3d pt2 = data.elements[k1].ln.To;
                    ip = pt2.X - pt1.X;
                    jp = pt2.Y - pt1.Y;
                    kp = pt2.Z - pt1.Z;

                    Line line1;
                    // Each pass handles one deformed segment of member k1, in order from its start
                    // to its end.
                    for (int k2 = 0; k2 < division; k2++)
                    {
                        Mesh mesh2;
                        mesh2 = new Mesh();
                        brep_meshList0.Clear();
                        mesh_list.Clear();
                        // Segment meshes are keyed by k1*division + k2, the same layout that
                        // result_lines_contaTree uses for the deformed segments; BakeModel
                        // rebuilds these paths with a fixed 10, so division must stay 10 or both
                        // places must change together.
                        GH_Path ghp1 = new GH_Path(k1*division + k2);
                        // The first item in the segment's branch is the deformed segment, read as
                        // a line from its start point to its end point.
                        Point3d iPoint = result_lines_contaTree[ghp1,0].From;
                        Point3d jPoint = result_lines_contaTree[ghp1,0].To;
                        i = jPoint.X - iPoint.X;
                        j = jPoint.Y - iPoint.Y;
                        k = jPoint.Z - iPoint.Z;
                        // Squared length of the deformed segment. l is its length and RZ the
                        // length of its horizontal projection. For a segment of (3, 0, 4), l = 5
                        // and RZ = 3, so cm = 0.6 and cn = 0.8.
                        LengthXY = i * i + j * j + k * k;
                        l = Math.Sqrt(LengthXY);
                        LengthXYD = i * i + j * j;
                        RZ = Math.Sqrt(LengthXYD);
                        // If the deformed segment has zero length, l is zero and these double
                        // divisions give NaN or infinity instead of throwing. That value then
                        // reaches Make_t_Disp.
                        cm = RZ / l;
                        cn = k / l;

                        //局所座標系で作る
                        var tollerance2 = 0.0001;

                        // This applies when the undeformed member is vertical (no X or Y extent).
                        // If the deformed segment then leans off vertical, the rotation angle is
                        // shifted by -90 so the section keeps the orientation it has when the
                        // segment is exactly vertical.
                        if (Math.Abs(ip) < tollerance2 && Math.Abs(jp) < tollerance2)
                        {
                            if (Math.Abs(i) < tollerance2 && Math.Abs(j) < tollerance2)
                            {
                                // Make_t_Disp receives the segment's direction components, its
                                // length and horizontal length, the two ratios, the element index
                                // and the rotation to apply.
                                T = Make_t_Disp(i, j, k, l, RZ, cm, cn, k1, data.elements[k1].RotateAxis);
                            }
                            else
                            {
                                T = Make_t_Disp(i, j, k, l, RZ, cm, cn, k1, data.elements[k1].RotateAxis - 90);
                            }
                        }

                        else
                        {
                            // A member that is not vertical before deformation always passes its
                            // stored RotateAxis, however far the deformed segment leans.
                            T = Make_t_Disp(i, j, k, l, RZ, cm, cn, k1, data.elements[k1].RotateAxis);
                        }

                        // For these box and rectangular types, depth comes from p[1] and width
                        // from p[0]. Other types use the reverse order. Values are divided by
                        // 1000, so for example 300 becomes 0.3.
                        if (data.SectionList[data.elements[k1].sec_no - 1].type == "SB" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "RC_Column_SB" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "RC_Beam" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "W_SB")
                        {
                            // For example, an SB section with p[0] = 200 and p[1] = 400 gives d =
                            // 0.4 and b = 0.2.
                            d = data.SectionList[data.elements[k1].sec_no - 1].p[1] / 1000.0;
                            b = data.SectionList[data.elements[k1].sec_no - 1].p[0] / 1000.0;
                        }
                        else
                        {
                            // H, L, T, C and the round types come here. For example, an H with
                            // p[0] = 300 and p[1] = 150 gives d = 0.3 and b = 0.15.
                            d = data.SectionList[data.elements[k1].sec_no - 1].p[0] / 1000.0;
                            b = data.SectionList[data.elements[k1].sec_no - 1].p[1] / 1000.0;
                        }

                        // t1 (p[2]) is measured across the width direction and t2 (p[3]) along the
                        // depth direction, for example web and flange thickness on H.
                        t2 = data.SectionList[data.elements[k1].sec_no - 1].p[3] / 1000.0;
                        // Every type reads p[2] and p[3] at this point, even round and box
                        // sections that never use t1 or t2. Each section's p array therefore needs
                        // at least four entries, or the indexer throws.
                        t1 = data.SectionList[data.elements[k1].sec_no - 1].p[2] / 1000.0;

                        Point3d iip;
                        Point3d jjp;
                        Vector3d vect2;
                        Vector3d vect3;
                        Vector3d vect4;
                        vect4 = new Vector3d();
                        Vector3d vectal;
                        Vector3d vectal2;
                        vectal2 = new Vector3d();
                        // The deformed end points are read again here. i, j, k and l are
                        // recomputed from the same points, so they equal the values computed
                        // above.
                        iip = iPoint;
                        jjp = jPoint;
                        i = jjp.X - iip.X;
                        j = jjp.Y - iip.Y;
                        k = jjp.Z - iip.Z;
                        l = Math.Pow(i * i + j * j + k * k, 0.5);
                        // Unit direction of the deformed segment. The outlines below are swept
                        // along the full segment vector vectax, not along this unit vector.
                        vect2 = new Vector3d(i / l, j / l, k / l);
                        MATRIX.Matrix T2 = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix xi = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix T3 = new MATRIX.Matrix(3, 3);
                        Point3d iOutPut;
                        iOutPut = new Point3d();

                        //始点の座標を始点の平面での座標に変換

                        T2[0, 0] = iip.X;
                        T2[1, 0] = iip.Y;
                        T2[2, 0] = iip.Z;

                        // This maps the start point into the local frame and moves it one unit
                        // along local z. Line 160 maps it back with the transpose, which undoes T
                        // when T is an orthonormal rotation. The difference from iip is then the
                        // local z axis in world coordinates, with unit length.
                        xi = T * T2;

                        xi[2, 0] = xi[2, 0] + 1;

                        // T3 refers to the same matrix object as T, not a copy.
                        T3 = T;

                        // T3 is T itself, so T3.Trans() is taken from the same matrix that
                        // produced xi.
                        T2 = T3.Trans() * xi;

                        iOutPut.X = T2[0, 0];
                        iOutPut.Y = T2[1, 0];
                        iOutPut.Z = T2[2, 0];

                        // Worked example: if T and T3.Trans() both leave points unchanged and iip
                        // = (2, 3, 5), then xi becomes (2, 3, 6), T2 maps back to (2, 3, 6), and
                        // vect4 = (0, 0, 1).
                        vect4 = new Vector3d(
                                            iOutPut.X - iip.X,
                                            iOutPut.Y - iip.Y,
                                            iOutPut.Z - iip.Z
                                            );//Z軸の比率を求めた

                        // Half the section depth along local z. For example, d = 0.3 gives a 0.15
                        // offset on each side of the axis.
                        vectal = d / 2.0 * vect4;//始点の平面のZ軸

                        // The position setting moves the axis by half the depth, so the section
                        // hangs below (TOP) or sits above (BOTTOM) the member line. CENTER leaves
                        // vectal2 at zero.
                        if (data.elements[k1].position == "TOP")
                        {
                            // For d = 0.3, TOP shifts the section by -0.15 along local z. Its +z
                            // face then lies on the deformed segment line, and its -z face lies
                            // 0.3 below it.
                            vectal2 = -(d / 2.0) * vect4;
                        }
                        else if (data.elements[k1].position == "CENTER")
                        {
                        }
                        else if (data.elements[k1].position == "BOTTOM")
                        {
                            // BOTTOM mirrors TOP: the -z face lies on the line, and the section
                            // reaches 0.3 above it for d = 0.3. Any other position string leaves
                            // vectal2 at the zero vector it was created with on this segment.
                            vectal2 = (d / 2.0) * vect4;
                        }

                        // 梁端部パネルゾーンの挿入

                        if (data.elements[k1].JointYI == 1 && data.elements[k1].JointYJ == 1)
                        {
                            JY1 = 0;
                            JY1d2 = 0;
                            JY2 = 0;
                        }
                        else if (data.elements[k1].JointYI == 0 && data.elements[k1].JointYJ == 1)
                        {
                            JY1d2 = 0;
                            JY2 = 0;
                        }
                        else if (data.elements[k1].JointYI == 1 && data.elements[k1].JointYJ == 0)
                        {
                            JY1d2 = 0;
                            JY2 = 0;
                        }
                        else if (data.elements[k1].JointYI == 0 && data.elements[k1].JointYJ == 0)
                        {
                            JY1d2 = 0;
                            JY2 = 0;
                        }

                        // p1 and p2 can differ from the deformed segment ends only by the position
                        // offset.
                        Point3d p1 = iip + JY1d2 * vect2 + vectal2;
                        Point3d p2 = jjp - JY2 * vect2 + vectal2;

                        // line1 is read only for its Length, which the round-section branch passes
                        // to CreateMember.
                        line1 = new Line(p1, p2);

                        // Extrusion vector: every outline point below is swept along it from the
                        // start section to the end section.
                        Vector3d vectax = new Vector3d(p2 - p1);

                        // Round types become a capped brep around a circle and are then meshed.
                        // Every other listed type below is built directly from quads between
                        // outline points.
                        if (
                            data.SectionList[data.elements[k1].sec_no - 1].type == "P" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "SR" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "W_SR" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "RC_Column_SR"
                            )
                        {
                            // A planar patch spanned by the member axis and local z. Its mid
                            // normal is perpendicular to both, so it serves as the section's width
                            // direction.
                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal);

                            // The Plane constructor below takes this normal as its x direction. In
                            // the other branches it is scaled by half widths, so there its length
                            // also sets the section size.
                            vect3 = n.NormalAt(0.5, 0.5);

                            // The x axis is the width direction and the y axis is local z, so the
                            // plane normal runs along the member and the circle lies across it.
                            plane = new Plane(p1, vect3, vect4);

                           
                            // The circle radius is d/2, so for round sections p[0] (or p[1] for
                            // the SB types) is the diameter.
                            Curve curve1 = new ArcCurve(new Circle(plane, d / 2.0));

                            Curve curve2 = curve1;


                            // CreateMember receives the start point, the segment length, the unit
                            // direction and the circle. Its brep is capped and meshed below.
                            Brep brep1 = CreateMember(p1, line1.Length, vect2, curve2);       // 描画される形状


                            // Planar caps are closed with a 0.001 tolerance before meshing, so the
                            // tube gets end faces.
                            brep_meshList0.AddRange(Mesh.CreateFromBrep(

                                                                         brep1.CapPlanarHoles(0.001),
                                                                         MeshingParameters.Minimal

                                                                          ));
                            // mesh2 is stored in mesh_list, which is cleared on the next segment.
                            // A fresh mesh with the same faces is then built for output.
                            mesh2.Append(brep_meshList0);
                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            // Vertex and face normals are computed on the combined mesh after
                            // Append. Compact then shrinks the arrays before the flip.
                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            // Reverses vertex order, vertex normals and face normals together, so
                            // the shading normals stay consistent with the winding.
                            mesh2.Flip(true, true, true);

                            // One mesh is stored per branch, so each branch holds the geometry of
                            // a single segment.
                            Member_mesh_disp.Add(mesh2, ghp1);
                        }

                        else if (
                            
                            data.SectionList[data.elements[k1].sec_no - 1].type == "B" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "SB" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "CB" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "W_SB" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "RC_Column_SB" ||
                            data.SectionList[data.elements[k1].sec_no - 1].type == "RC_Beam")
                        {
                            // Five points: the four corners in the order (+z, -width), (+z,
                            // +width), (-z, +width), (-z, -width), then the first corner again.
                            // The repeat lets the pair k3, k3+1 close the loop at k3 = 3.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal);

                            vect3 = n.NormalAt(0.5, 0.5);

                            // Half the width along vect3. For b = 0.2, the side faces sit 0.1 on
                            // either side of the axis.
                            vectdx = (b / 2) * vect3;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal - vectdx)); //始点断面下側

                            List1.Add(new Point3d(p1 + vectal + vectdx)); //始点断面上側

                            List1.Add(new Point3d(p1 - vectal + vectdx)); //始点断面上側

                            List1.Add(new Point3d(p1 - vectal - vectdx)); //始点断面下側

                            List1.Add(new Point3d(p1 + vectal - vectdx)); //始点断面下側

                            for (int k3 = 0; k3 < 4; k3++)
                            {

                                // Each quad joins one outline edge at the start to the same edge
                                // moved by vectax, which forms one side face of the prism. Four
                                // edges give four sides.
                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));

                            }

                            // These are the end faces at the start and at the start plus vectax.
                            brep_meshList0.Add(CreateMeshFromPoints(List1[0], List1[1], List1[2], List1[3]));
                            // The caps use only the first four points and leave out the closing
                            // repeat.
                            brep_meshList0.Add(CreateMeshFromPoints(List1[0] + vectax, List1[1] + vectax, List1[2] + vectax, List1[3] + vectax));

                            // mesh2 gathers the four sides and the two caps into one mesh.
                            mesh2.Append(brep_meshList0);
                            mesh2.Flip(true, true, true);
                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);
                        }

                        else if (data.SectionList[data.elements[k1].sec_no - 1].type == "H")
                        {
                            // Thirteen points trace the H shape. The path runs across the +z
                            // flange face and down the flange tip by t2. It then goes in to the
                            // web face at +t1/2, down to the inner face of the -z flange, and out
                            // around that flange. It comes back up the other side through the web
                            // face at -t1/2 and ends at the start point.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal);

                            vect3 = n.NormalAt(0.5, 0.5);

                            vectdx = (b / 2) * vect3;
                            // For d = 0.3, b = 0.15, t1 = 0.0065 and t2 = 0.009, the web faces sit
                            // 0.00325 on either side of the axis. Each flange is 0.009 deep,
                            // measured inward from a face at 0.15.
                            vectdz = (t1 / 2) * vect3;
                            vectdx1 = t2 * vect4;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx - vectdx1));

                            List1.Add(new Point3d(p1 + vectal + vectdz - vectdx1));

                            List1.Add(new Point3d(p1 - vectal + vectdz + vectdx1));

                            List1.Add(new Point3d(p1 - vectal + vectdx + vectdx1));

                            List1.Add(new Point3d(p1 - vectal + vectdx));

                            List1.Add(new Point3d(p1 - vectal - vectdx));

                            List1.Add(new Point3d(p1 - vectal - vectdx + vectdx1));

                            List1.Add(new Point3d(p1 - vectal - vectdz + vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdz - vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdx - vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            // Twelve side quads cover the closed outline. No end faces are added
                            // for this type, or for L, 2L, T, C and 2C, so those segment meshes
                            // are open at both ends.
                            for (int k3 = 0; k3 < 12; k3++)
                            {

                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));
                                
                            }



                            mesh2.Append(brep_meshList0);

                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);

                        }

                        else if (data.SectionList[data.elements[k1].sec_no - 1].type == "L")
                        {
                            // Seven points trace the angle. A full-width leg t2 deep lies on the
                            // +z side, and a second leg runs down the -width edge with thickness
                            // vectdz, that is t1/2. For example, t1 = 0.012 gives 0.006.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal
                                                            );

                            vect3 = n.NormalAt(0.5, 0.5);

                            vectdx = (b / 2) * vect3;
                            vectdz = (t1 / 2) * vect3;
                            vectdx1 = t2 * vect4;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx - vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdx + vectdz - vectdx1));

                            List1.Add(new Point3d(p1 - vectal - vectdx + vectdz));

                            List1.Add(new Point3d(p1 - vectal - vectdx));

                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            // The closed seven-point outline has six edges, so six side quads are
                            // added.
                            for (int k3 = 0; k3 < 6; k3++)
                            {

                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));
                                

                            }

                            mesh2.Append(brep_meshList0);

                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);
                        }

                        else if (data.SectionList[data.elements[k1].sec_no - 1].type == "2L")
                        {
                            // Two seven-point outlines share one list. Indices 0 to 6 hold the
                            // angle on the +vect3 side and 7 to 13 its mirror on the -vect3 side.
                            // Each angle's long leg spans 2*vectdx, the full width b. For b = 0.1,
                            // the first angle reaches from 0.01 to 0.11 off the axis.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal
                                                            );

                            vect3 = n.NormalAt(0.5, 0.5);

                            vectdx = (b / 2) * vect3;
                            vectdz = (t1 / 2) * vect3;
                            vectdx1 = t2 * vect4;
                            // The two angles are pushed apart by 0.01 each along the width
                            // direction, which leaves a 0.02 gap between the backs.
                            Vector3d vect5 = 0.01 * vect3;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal + vect5));

                            List1.Add(new Point3d(p1 + vectal + 2 * vectdx + vect5));

                            List1.Add(new Point3d(p1 + vectal + 2 * vectdx - vectdx1 + vect5));

                            List1.Add(new Point3d(p1 + vectal + vectdz - vectdx1 + vect5));

                            List1.Add(new Point3d(p1 - vectal + vectdz + vect5));

                            List1.Add(new Point3d(p1 - vectal + vect5));

                            List1.Add(new Point3d(p1 + vectal + vect5));


                            List1.Add(new Point3d(p1 + vectal - vect5));

                            List1.Add(new Point3d(p1 + vectal - 2 * vectdx - vect5));

                            List1.Add(new Point3d(p1 + vectal - 2 * vectdx - vectdx1 - vect5));

                            List1.Add(new Point3d(p1 + vectal - vectdz - vectdx1 - vect5));

                            List1.Add(new Point3d(p1 - vectal - vectdz - vect5));

                            List1.Add(new Point3d(p1 - vectal - vect5));

                            List1.Add(new Point3d(p1 + vectal - vect5));

                            for (int k3 = 0; k3 < 6; k3++)
                            {

                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));
                                // The offset of 7 pairs each edge of the second angle with the
                                // same edge index of the first, so one loop of six builds the
                                // sides of both angles.
                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3 + 7], List1[k3 + 8], List1[k3 + 8] + vectax, List1[k3 + 7] + vectax));

                            }

                            mesh2.Append(brep_meshList0);

                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);
                        }

                        else if (data.SectionList[data.elements[k1].sec_no - 1].type == "T")
                        {
                            // Nine points trace the T shape. A full-width flange t2 deep lies on
                            // the +z side, and a stem t1 wide is centred on the axis and runs down
                            // to the -z face.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal
                                                            );

                            vect3 = n.NormalAt(0.5, 0.5);

                            vectdx = (b / 2) * vect3;
                            vectdz = (t1 / 2) * vect3;
                            vectdx1 = t2 * vect4;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx - vectdx1));

                            List1.Add(new Point3d(p1 + vectal + vectdz - vectdx1));

                            List1.Add(new Point3d(p1 - vectal + vectdz));

                            List1.Add(new Point3d(p1 - vectal - vectdz));

                            List1.Add(new Point3d(p1 + vectal - vectdz - vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdx - vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            // The closed nine-point outline has eight edges, so eight side quads
                            // are added.
                            for (int k3 = 0; k3 < 8; k3++)
                            {
                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));

                            }

                            mesh2.Append(brep_meshList0);

                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);
                        }

                        else if (data.SectionList[data.elements[k1].sec_no - 1].type == "C")
                        {
                            // Nine points trace the channel. The web runs along the -width edge
                            // with thickness t1/2, and flanges t2 deep sit at both faces. The
                            // channel therefore opens toward +vect3.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal
                                                            );

                            vect3 = n.NormalAt(0.5, 0.5);

                            vectdx = (b / 2) * vect3;
                            vectdz = (t1 / 2) * vect3;
                            vectdx1 = t2 * vect4;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx));

                            List1.Add(new Point3d(p1 + vectal + vectdx - vectdx1));

                            List1.Add(new Point3d(p1 + vectal - vectdx + vectdz - vectdx1));

                            List1.Add(new Point3d(p1 - vectal - vectdx + vectdz + vectdx1));

                            List1.Add(new Point3d(p1 - vectal + vectdx + vectdx1));

                            List1.Add(new Point3d(p1 - vectal + vectdx));

                            List1.Add(new Point3d(p1 - vectal - vectdx));

                            List1.Add(new Point3d(p1 + vectal - vectdx));

                            for (int k3 = 0; k3 < 8; k3++)
                            {

                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));

                            }

                            mesh2.Append(brep_meshList0);

                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);
                        }

                        else if (data.SectionList[data.elements[k1].sec_no - 1].type == "2C")
                        {
                            // Two nine-point outlines share one list, indices 0 to 8 and 9 to 17.
                            // Each channel is b wide, measured outward from the 0.01 gap. Its web
                            // sits at the gap side and its flanges open away from the axis.
                            List<Point3d> List1 = new List<Point3d>();

                            n = NurbsSurface.CreateFromCorners(
                                                            p1 + vectal,
                                                            p2 + vectal,
                                                            p2 - vectal,
                                                            p1 - vectal
                                                            );

                            vect3 = n.NormalAt(0.5, 0.5);

                            vectdx = (b / 2) * vect3;
                            vectdz = (t1 / 2) * vect3;
                            vectdx1 = t2 * vect4;
                            // Two channels are placed back to back, with a 0.01 offset each along
                            // the width direction.
                            Vector3d vect5 = 0.01 * vect3;

                            //始点座標
                            List1.Add(new Point3d(p1 + vectal + vect5));

                            List1.Add(new Point3d(p1 + vectal + 2 * vectdx + vect5));

                            List1.Add(new Point3d(p1 + vectal + 2 * vectdx - vectdx1 + vect5));

                            List1.Add(new Point3d(p1 + vectal + vectdz - vectdx1 + vect5));

                            List1.Add(new Point3d(p1 - vectal + vectdz + vectdx1 + vect5));

                            List1.Add(new Point3d(p1 - vectal + 2 * vectdx + vectdx1 + vect5));

                            List1.Add(new Point3d(p1 - vectal + 2 * vectdx + vect5));

                            List1.Add(new Point3d(p1 - vectal + vect5));

                            List1.Add(new Point3d(p1 + vectal + vect5));

                            List1.Add(new Point3d(p1 + vectal - vect5));

                            List1.Add(new Point3d(p1 + vectal - 2 * vectdx - vect5));

                            List1.Add(new Point3d(p1 + vectal - 2 * vectdx - vectdx1 - vect5));

                            List1.Add(new Point3d(p1 + vectal - vectdz - vectdx1 - vect5));

                            List1.Add(new Point3d(p1 - vectal - vectdz + vectdx1 - vect5));

                            List1.Add(new Point3d(p1 - vectal - 2 * vectdx + vectdx1 - vect5));

                            List1.Add(new Point3d(p1 - vectal - 2 * vectdx - vect5));

                            List1.Add(new Point3d(p1 - vectal - vect5));

                            List1.Add(new Point3d(p1 + vectal - vect5));

                            for (int k3 = 0; k3 < 8; k3++)
                            {

                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3], List1[k3 + 1], List1[k3 + 1] + vectax, List1[k3] + vectax));
                                // The offset of 9 matches each edge of the first channel with the
                                // same edge of the second, so one loop of eight covers both.
                                brep_meshList0.Add(CreateMeshFromPoints(List1[k3 + 9], List1[k3 + 10], List1[k3 + 10] + vectax, List1[k3 + 9] + vectax));

                            }

                            mesh2.Append(brep_meshList0);

                            mesh_list.Add(mesh2);

                            mesh2 = new Mesh();
                            mesh2.Append(brep_meshList0);

                            mesh2.Normals.ComputeNormals();
                            mesh2.FaceNormals.ComputeFaceNormals();
                            mesh2.Compact();
                            mesh2.Flip(true, true, true);

                            Member_mesh_disp.Add(mesh2, ghp1);
                        }



                    }


                }
            }
            // The finished tree is published on the shared data object for other consumers.
            data.Member_mesh_disp = Member_mesh_disp;
            //梁のたわみ図メッシュ作成のコンポーネント終了
        }

        /// <summary>
        /// Adds each segment mesh of every member with a section to the active document. Each mesh
        /// is coloured by its displacement colour and carries the member attributes as user
        /// strings.
        /// </summary>
        public void BakeModel()
        {
            // All layers, materials and mesh objects go into whichever document is active when
            // this runs.
            RhinoDoc activeDoc = RhinoDoc.ActiveDoc;
            // The time is captured once, so every object from a single bake carries the same
            // History stamp.
            DateTime t = DateTime.Now;
            int No_I = 0;
            int No_J = 0;
            string memberName = "";
            string _materialType = "";
            string _profile = "";


            // The list index i also forms the segment paths below, so the element order has to
            // match the order Render used.
            for (int i = 0; i < data.elements.Count; i++)
            {

                // The top-level "3DSurface" layer is found or created before per-section layers
                // are attached beneath it.
                int _3Dsurface_num = GetParentLayerNumber(activeDoc, "3DSurface");

                No_I = data.elements[i].I;
                No_J = data.elements[i].J;
                memberName = "";
                _materialType = "";
                _profile = "";

                //メンバー名をセット
                if (data.elements[i].sec_no != -1)
                {
                    // sec_no is 1-based into SectionList, the same as in Render.
                    switch (data.SectionList[data.elements[i].sec_no - 1].elementType)
                    {
                        case 0:
                            // elementType is mapped to a member-kind label, 0 to 7. Any other
                            // value leaves memberName empty.
                            memberName = "柱";
                            break;
                        case 1:
                            memberName = "大梁";
                            break;
                        case 2:
                            memberName = "垂直ブレース";
                            break;
                        case 3:
                            memberName = "小梁";
                            break;
                        case 4:
                            memberName = "水平ブレース";
                            break;
                        case 5:
                            memberName = "間柱";
                            break;
                        case 6:
                            memberName = "胴縁";
                            break;
                        case 7:
                            memberName = "母屋";
                            break;
                    }

                    _materialType = data.SectionList[data.elements[i].sec_no - 1].materialType;

                    _profile = data.SectionList[data.elements[i].sec_no - 1].profile;

                
                    // This path is replaced by a segment path inside the loop below before it is
                    // ever read.
                    GH_Path ghp1 = new GH_Path(i);
                    ObjectAttributes att = new ObjectAttributes();
                    ObjectAttributes att2 = new ObjectAttributes();

                    // Numbers are turned into strings with ToString, which follows the current
                    // culture's number format.
                    att.SetUserString("Name", data.elements[i].Sec);
                    // Element and node numbers are stored 0-based and shown 1-based.
                    att.SetUserString("Element No", (data.elements[i].No + 1).ToString());
                    att.SetUserString("Node No I", (data.elements[i].I + 1).ToString());
                    att.SetUserString("Node No J", (data.elements[i].J + 1).ToString());
                    // Coordinates are scaled by dimension and rounded to one decimal, with halves
                    // going away from zero. For example, 1234.25 becomes 1234.3.
                    att.SetUserString("iX[mm]", Math.Round((double)(data.nodes[No_I].X*dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("iY[mm]", Math.Round((double)(data.nodes[No_I].Y * dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("iZ[mm]", Math.Round((double)(data.nodes[No_I].Z * dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("jX[mm]", Math.Round((double)(data.nodes[No_J].X * dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("jY[mm]", Math.Round((double)(data.nodes[No_J].Y * dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("jZ[mm]", Math.Round((double)(data.nodes[No_J].Z * dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("Length[mm]", Math.Round((double)(data.elements[i].Length * dimension), 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("Material", _materialType);
                    att.SetUserString("Profile", _profile);
                    att.SetUserString("Member Type", memberName);
                    att.SetUserString("Section Type", data.SectionList[data.elements[i].sec_no - 1].type);
                    att.SetUserString("Group", data.elements[i].group.ToString());
                    att.SetUserString("FloorNo", data.elements[i].floorNo.ToString());
                    att.SetUserString("Position", data.elements[i].position.ToString());
                    // RotateAxis is rounded the same way as the coordinates, so 12.25 becomes
                    // 12.3.
                    att.SetUserString("Rotation", Math.Round(data.elements[i].RotateAxis, 1, MidpointRounding.AwayFromZero).ToString());
                    att.SetUserString("UserText", data.elements[i].userText);
                    // The fields are not zero-padded, so a minute value of 5 is written as 5, not
                    // 05.
                    att.SetUserString("History", t.Year.ToString() + "/" + t.Month.ToString() + "/" + t.Day.ToString() + " " +
                                                            t.Hour.ToString() + ":" + t.Minute.ToString());

                    // One copy is reused for all ten segments. Colour, material, layer and
                    // DataType are overwritten on each pass, and everything else is shared.
                    att2 = att.Duplicate();


                    // One pass per segment of the member. Each pass bakes that segment's meshes
                    // with its own colour.
                    for (int k2 = 0; k2 < 10; k2++) //division
                    {

                        // Must match the k1*division + k2 paths written by Render.
                        ghp1 = new GH_Path(i * 10 + k2);

                        // With ColorFromObject, the display uses ObjectColor instead of the layer
                        // colour.
                        att2.ColorSource = ObjectColorSource.ColorFromObject;              //各部材色

                        // Taken from the first item in the segment's colour branch.
                        att2.ObjectColor = result_displacement_colorRGBTree[ghp1, 0];

                        // The material is looked up by the colour's string form, so segments with
                        // equal colours share one material.
                        att2.MaterialIndex = GetMaterialNumber(activeDoc, result_displacement_colorRGBTree[ghp1, 0].ToString()
                                                                                , result_displacement_colorRGBTree[ghp1, 0]);

                        // With MaterialFromObject, the render material comes from MaterialIndex
                        // instead of from the layer.
                        att2.MaterialSource = ObjectMaterialSource.MaterialFromObject;
                        // Members with the same Sec value resolve to the same layer. The first of
                        // them creates it.
                        att2.LayerIndex = GetLayerNumber(ref activeDoc, "3DSurface", data.elements[i].Sec);
                       

                        // The section layer is created without a parent and is attached to
                        // "3DSurface" here. That gives it the full path
                        // "3DSurface::3DSurface_<Sec>" that GetLayerNumber searches for on later
                        // calls.
                        activeDoc.Layers[att2.LayerIndex].ParentLayerId = activeDoc.Layers[_3Dsurface_num].Id;
                       
                        // Set on the shared copy, so the value also stays in place for the later
                        // segments of this member.
                        att2.SetUserString("DataType", "3DSurface");

                        // An empty or missing branch adds nothing for that segment.
                        for (int k4 = 0; k4 < Member_mesh_disp.Branch(ghp1).Count; k4++)
                        {
                            // Each mesh in the branch becomes its own document object, all with
                            // the same attributes.
                            activeDoc.Objects.AddMesh(Member_mesh_disp.Branch(ghp1)[k4], att2);
                        }



                    }
                }
            }
        }
	
        /// <summary>
        /// Returns the index of the layer with this full path, creating a black top-level layer
        /// when none exists.
        /// </summary>
        public int GetParentLayerNumber(RhinoDoc rd, string parentName)
        {
            //レイヤーが存在したら、そのレイヤーのインデックスを返し、無ければ新規作成してインデックスを返す 
            int nFind = rd.Layers.FindByFullPath(parentName, true);

            // -1 means no layer has this full path. The true argument leaves deleted layers out of
            // the search.
            if (nFind == -1)
            {
                // The new layer is added at top level. The returned index is what the caller uses
                // to attach child layers.
                nFind = rd.Layers.Add(parentName, Color.Black);
            }

            return nFind;

        }

        /// <summary>
        /// Looks up the child layer "parent::parent_name" by full path. If it is absent, it adds a
        /// black layer named "parent_name" at top level, and the caller must then set its parent.
        /// </summary>
        public int GetLayerNumber(ref RhinoDoc rd, string parentName, string layerName)
        {
            // For example, parentName "3DSurface" and layerName "H-300" give the search path
            // "3DSurface::3DSurface_H-300".
            string lString = parentName + "::" + parentName + "_" + layerName;

            //レイヤーが存在したら、そのレイヤーのインデックスを返し、無ければ新規作成してインデックスを返す 
            int nFind = rd.Layers.FindByFullPath(lString, true);//レイヤー名をフルパスで検索 

            if (nFind == -1)
            {
                // The new layer has only the short name, such as "3DSurface_H-300". It matches the
                // full path above only after the caller sets its parent, as BakeModel does on
                // every segment.
                nFind = rd.Layers.Add(parentName + "_" + layerName, Color.Black);
            }

            return nFind;

        }
    }

}
