/*
 * Builds the preview geometry for a frame-and-wall model in three passes over data. Each node
 * becomes a small cube brep in Member_3dpoint. Each wall element with a section becomes a solid of
 * the section's thickness, stored as a joined brep in Member_wall and a mesh in Member_wall_mesh.
 * Each frame element with a section becomes an extruded cross-section chosen by its section type
 * string, with breps in Member_brep, meshes in Member_mesh and a thin extrusion along the original
 * line in Member_modelpipe. Wall and element outputs are keyed by GH_Path(index), so branch
 * numbers follow positions in data.wallelements and data.elements. Render only adds to these
 * collections and never clears them, and it ends by handing Member_brep and Member_mesh to data.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Commands;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Needs data, WallList, SectionList and T filled before it runs. Sections are looked up as
        /// WallList[sec_no - 1] and SectionList[sec_no - 1], so sec_no is one-based and -1 marks an
        /// item to skip. T must hold an entry at every element index that is rendered. p[0] to p[3]
        /// are read for every rendered element, so each section's p needs at least four entries,
        /// even for type D1.
        /// </summary>
        public void Render()
        {
            Grasshopper.DataTree<Plane> modelPlanes = new Grasshopper.DataTree<Plane>();
            Grasshopper.DataTree<Rhino.Geometry.Surface> mindsets = new Grasshopper.DataTree<Rhino.Geometry.Surface>();
            List<Rhino.Geometry.Mesh> Meshs = new List<Rhino.Geometry.Mesh>();
            List<Rhino.Geometry.Mesh> FinishMeshs = new List<Rhino.Geometry.Mesh>();
            // Reassigned for each element and again in each profile branch; only its normal at
            // parameter (0.5, 0.5) is ever used.
            Rhino.Geometry.Surface nurbsSurface;
            List<Rhino.Geometry.Line> lineM = new List<Rhino.Geometry.Line>();
            List<Curve> curve = new List<Curve>();
            List<Rhino.Geometry.Surface> surfaceCurve = new List<Rhino.Geometry.Surface>();
            List<Brep> surfaceM = new List<Brep>();
            List<Brep> surfaceMw = new List<Brep>();
            List<Brep> surfaceMopen = new List<Brep>();

            int index;
            int k;
            double h1 = 0;
            double h2 = 0;
            double tw = 0;
            double tf = 0;
            double dy = NodeNumberOffsetDistance;
            double dz = 0, ea = 0;
            int fb;
            string fc = "";
            // Tolerance passed to CapPlanarHoles when closing the ends of round members.
            double fd = 0.0001;
            // Edge length of each node cube; it is set again for every node in the loop below.
            double dd = 0.04;
            for (index = 0; index < data.nodes.Count; index++)
            {
                // A node with its distance flag set gets a cube of edge 0.1, and any other node
                // gets 0.04.
                if (data.nodes[index].distance)
                {
                    dd = 0.1;
                }
                else
                {
                    dd = 0.04;
                }
                Rhino.Geometry.Point3d n_ths = new Rhino.Geometry.Point3d(data.nodes[index].X, data.nodes[index].Y, data.nodes[index].Z);
                // The plane's axes are world Y and world Z, so its normal is world X; the box is a
                // cube centred on the node, so this orientation does not change its shape.
                Rhino.Geometry.Plane pp_3dnode = new Rhino.Geometry.Plane(n_ths, new Rhino.Geometry.Vector3d(0, 1, 0), new Rhino.Geometry.Vector3d(0, 0, 1));
                // Symmetric interval around zero: with dd = 0.04 it is [-0.02, 0.02], which
                // centres the cube on the node along all three plane axes.
                Interval intdd = new Interval(-dd / 2.0, dd / 2.0);

                Rhino.Geometry.Box box = new Rhino.Geometry.Box(pp_3dnode, intdd, intdd, intdd);
                // One brep per node, in node order, appended to Member_3dpoint.
                Member_3dpoint.Add(box.ToBrep());
            }

            // Each wall is built from its reference surface srf. Two copies are shifted apart by
            // the wall thickness to form the two faces, and a band extruded around the outline
            // closes the sides.
            for (index = 0; index < data.wallelements.Count; index++)
            {
                Rhino.Geometry.Mesh msurf = new Rhino.Geometry.Mesh();
                // Meshs is a scratch list shared by every wall and element; clearing it here keeps
                // quads from the previous wall out of this wall's mesh.
                Meshs.Clear();
                Rhino.Geometry.Vector3d v;
                // A wall with sec_no -1 gets no geometry, so no branch for its index is added to
                // Member_wall or Member_wall_mesh.
                if (data.wallelements[index].sec_no != -1)
                {
                    // The branch number is the wall's index in data.wallelements, not a running
                    // count of rendered walls.
                    Grasshopper.Kernel.Data.GH_Path path = new Grasshopper.Kernel.Data.GH_Path(index);
                    // A single normal, taken at parameter (0.5, 0.5), drives every thickness
                    // offset, so the two faces are parallel copies of the reference moved along
                    // this one vector.
                    v = data.wallelements[index].srf.NormalAt(0.5, 0.5);
                    // srf becomes the face moved by vec and srf2 the face moved by vec2; both
                    // start as copies of the reference surface.
                    Rhino.Geometry.NurbsSurface srf = new Rhino.Geometry.NurbsSurface(data.wallelements[index].srf.ToNurbsSurface());
                    Rhino.Geometry.NurbsSurface srf2 = new Rhino.Geometry.NurbsSurface(data.wallelements[index].srf.ToNurbsSurface());
                    Rhino.Geometry.Vector3d vec = new Vector3d(0, 0, 0);
                    Rhino.Geometry.Vector3d vec2 = new Vector3d(0, 0, 0);
                    // Thickness is WallList[sec_no - 1].thick divided by dimension; thick 200 with
                    // dimension 1000 gives 0.2. CENTER moves srf by -0.1 and srf2 by +0.1 along v,
                    // LEFT keeps srf on the reference and moves srf2 by +0.2, and RIGHT moves srf
                    // by -0.2 and keeps srf2. In each case vec2 - vec equals v times the full
                    // thickness. Any other position string leaves both offsets zero and both faces
                    // on the reference.
                    if (data.wallelements[index].position == "CENTER")
                    {
                        srf.Transform(Rhino.Geometry.Transform.Translation(v * (-(WallList[data.wallelements[index].sec_no - 1].thick / 2.0) / dimension)));
                        srf2.Transform(Rhino.Geometry.Transform.Translation(v * ((WallList[data.wallelements[index].sec_no - 1].thick / 2.0) / dimension)));
                        vec = -v * ((WallList[data.wallelements[index].sec_no - 1].thick / 2.0) / dimension);
                        vec2 = v * ((WallList[data.wallelements[index].sec_no - 1].thick / 2.0) / dimension);
                    }
                    else if (data.wallelements[index].position == "LEFT")
                    {
                        srf2.Transform(Rhino.Geometry.Transform.Translation(v * WallList[data.wallelements[index].sec_no - 1].thick / dimension));
                        // For LEFT, vec stays zero because the reference surface itself is not
                        // moved, and vec2 holds the full thickness. The outline loop stays on the
                        // reference face, and the extrusion below is based on it.
                        vec2 = v * ((WallList[data.wallelements[index].sec_no - 1].thick / dimension));
                    }
                    else if (data.wallelements[index].position == "RIGHT")
                    {
                        // RIGHT mirrors LEFT: srf and vec move back by the full thickness while
                        // srf2 and vec2 stay on the reference.
                        srf.Transform(Rhino.Geometry.Transform.Translation(v * -WallList[data.wallelements[index].sec_no - 1].thick / dimension));
                        vec = -v * ((WallList[data.wallelements[index].sec_no - 1].thick / dimension));
                    }

                    // RList becomes the closed outline of the srf face: the four domain corners
                    // shifted by vec, with the first point repeated at the end.
                    List<Point3d> RList = new List<Point3d>();

                    Interval iv1 = data.wallelements[index].srf.Domain(0);
                    Interval iv2 = data.wallelements[index].srf.Domain(1);

                    // Corners are taken at the ends of both parameter domains. p1 and p4 are
                    // diagonal, which is why the outline adds them as p1, p2, p4, p3, walking
                    // round the edge instead of crossing the surface.
                    Rhino.Geometry.Point3d p1 = data.wallelements[index].srf.PointAt(iv1[0], iv2[0]);
                    Rhino.Geometry.Point3d p2 = data.wallelements[index].srf.PointAt(iv1[1], iv2[0]);
                    Rhino.Geometry.Point3d p3 = data.wallelements[index].srf.PointAt(iv1[0], iv2[1]);
                    Rhino.Geometry.Point3d p4 = data.wallelements[index].srf.PointAt(iv1[1], iv2[1]);

                    RList.Add(new Point3d(p1 + vec));
                    RList.Add(new Point3d(p2 + vec));
                    RList.Add(new Point3d(p4 + vec));
                    RList.Add(new Point3d(p3 + vec));
                    RList.Add(new Point3d(p1 + vec));

                    // The polyline is closed because RList starts and ends at p1 + vec.
                    Rhino.Geometry.Curve cCurve = new PolylineCurve(RList);

                    // Extruding the outline by v times the thickness carries it from the srf face
                    // to the srf2 face, since vec2 - vec is that same vector; the result is the
                    // side band of the wall.
                    Rhino.Geometry.Surface srf3 = Rhino.Geometry.Surface.CreateExtrusion(cCurve, v * (WallList[data.wallelements[index].sec_no - 1].thick / dimension));

                    List<Brep> bcList = new List<Brep>();
                    bcList.Add(srf.ToBrep());
                    bcList.Add(srf2.ToBrep());
                    bcList.Add(srf3.ToBrep());

                    // The two faces and the side band are joined with tolerance 0.001, and only
                    // the first joined piece is stored, so the three parts must meet to give a
                    // single closed wall brep.
                    Rhino.Geometry.Brep[] brList = Rhino.Geometry.Brep.JoinBreps(bcList, 0.001);
                    Member_wall.Add(brList[0], path);

                    // RList[ii] - vec + vec2 moves a corner from the srf face to the srf2 face, so
                    // each of the four quads is the side face between outline corners ii and ii +
                    // 1.
                    for (int ii = 0; ii < 4; ii++)
                    {
                        Meshs.Add(CreateMeshFromPoints(RList[ii] - vec + vec2, RList[ii + 1] - vec + vec2, RList[ii + 1], RList[ii]));
                    }
                    // Cap on the srf2 face with corners in the reverse order 0, 3, 2, 1, so it
                    // winds opposite to the srf cap added next.
                    Meshs.Add(
                        CreateMeshFromPoints(RList[0] - vec + vec2, RList[3] - vec + vec2, RList[2] - vec + vec2, RList[1] - vec + vec2));
                    // Cap on the srf face in outline order; RList[4] only repeats RList[0] and is
                    // not needed for a quad.
                    Meshs.Add(CreateMeshFromPoints(RList[0], RList[1], RList[2], RList[3]));
                    msurf.Append(Meshs);
                    // Normals are computed on the combined mesh and Compact drops unused items.
                    // Flip then reverses vertex normals, face normals and face orientation
                    // together, so the three stay consistent with each other.
                    msurf.Normals.ComputeNormals();
                    msurf.FaceNormals.ComputeFaceNormals();
                    msurf.Compact();
                    msurf.Flip(true, true, true);
                    // The wall mesh goes to the same GH_Path(index) branch as its brep, keeping
                    // both trees aligned by wall index.
                    Member_wall_mesh.Add(msurf, path);
                }
            }

            // Each frame element with a section gets an extruded cross-section. Its shape is
            // picked by the section type string fc, it is placed by the position and offset
            // values, and it is trimmed at both ends by offsetStart[0] and offsetEnd[0].
            for (index = 0; index < data.elements.Count; index++)
            {
                if (data.elements[index].sec_no != -1)
                {
                    // A fresh mesh for each element. The finishing branches below replace me with
                    // new meshes, so each layer becomes a separate item in the branch.
                    Rhino.Geometry.Mesh me = new Rhino.Geometry.Mesh();
                    Meshs.Clear();
                    k = data.elements[index].sec_no - 1;
                    if (data.elements[index].sec_no != -1)
                    {
                        // fc decides both how h1 and h2 are read and which profile branch runs
                        // below. A type string that matches no branch adds nothing to Member_brep
                        // or Member_mesh for this element, though its Member_modelpipe extrusion
                        // is still built.
                        fb = SectionList[data.elements[index].sec_no - 1].elementType;
                        fc = SectionList[data.elements[index].sec_no - 1].type;
                        // For these types h1 comes from p[1] and h2 from p[0], the reverse of the
                        // default branch. h1 is the extent along vec2 and h2 the extent along
                        // vec_z. Dividing by 1000 turns p[1] = 600 into h1 = 0.6.
                        if (fc == "SB" || fc == "RC_Column_SB" || fc == "RC_Beam" || fc == "W_SB")
                        {
                            h1 = SectionList[data.elements[index].sec_no - 1].p[1] / 1000.0;
                            h2 = SectionList[data.elements[index].sec_no - 1].p[0] / 1000.0;
                        }
                        else if (fc == "D1")
                        {
                            // D1 takes neither extent from p and uses a fixed 0.2 for both.
                            h1 = 0.2;
                            h2 = 0.2;
                        }
                        else
                        {
                            h1 = SectionList[data.elements[index].sec_no - 1].p[0] / 1000.0;
                            h2 = SectionList[data.elements[index].sec_no - 1].p[1] / 1000.0;
                        }
                        // tf and tw feed only the H, L, 2L, T, C and 2C profiles, as dz2 = tf
                        // along vec2 and dx2 = tw / 2 along vec_z.
                        tf = SectionList[data.elements[index].sec_no - 1].p[3] / 1000.0;
                        tw = SectionList[data.elements[index].sec_no - 1].p[2] / 1000.0;
                        Rhino.Geometry.Point3d p1 = data.elements[index].ln.From;
                        Rhino.Geometry.Point3d p2 = data.elements[index].ln.To;
                        double vx = p2.X - p1.X;
                        double vy = p2.Y - p1.Y;
                        double vz = p2.Z - p1.Z;
                        // l is the member length; a line whose ends coincide gives l = 0 and a
                        // direction vec with NaN components.
                        double l = Math.Pow((vx * vx) + (vy * vy) + (vz * vz), 0.5);
                        // Unit direction from From to To, used to set back the ends and to extrude
                        // the Member_modelpipe outline.
                        Rhino.Geometry.Vector3d vec = new Rhino.Geometry.Vector3d(vx / l, vy / l, vz / l);
                        MATRIX.Matrix w = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix wr = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix wre = new MATRIX.Matrix(3, 3);
                        Rhino.Geometry.Point3d b = new Rhino.Geometry.Point3d();
                        // These steps find vec2, the section's height direction. p1 is multiplied
                        // by T[index], the third entry of that result is raised by 1, and the
                        // result is multiplied by wre.Trans(). vec2 is the offset of that point
                        // from p1. Nothing normalises vec2, so its length scales every h1 offset.
                        w[0, 0] = p1.X;
                        w[1, 0] = p1.Y;
                        w[2, 0] = p1.Z;
                        wr = T[index] * w;
                        // The curve, mesh and brep paths all use the element index, so a member's
                        // extrusion, profile breps and meshes share one branch number.
                        Grasshopper.Kernel.Data.GH_Path pathCurve = new Grasshopper.Kernel.Data.GH_Path(index);

                        Rhino.Geometry.Vector3d vec_z;
                        Grasshopper.Kernel.Data.GH_Path pathMesh = new Grasshopper.Kernel.Data.GH_Path(index);

                        Rhino.Geometry.Vector3d vecDev;
                        wr[2, 0]++;
                        wre = T[index];
                        w = wre.Trans() * wr;
                        b.X = w[0, 0];
                        b.Y = w[1, 0];
                        b.Z = w[2, 0];
                        Rhino.Geometry.Vector3d vec2 = new Rhino.Geometry.Vector3d(b.X - p1.X, b.Y - p1.Y, b.Z - p1.Z);
                        // vecDev is half the height along vec2. With h1 = 0.4 and a unit vec2 it
                        // is 0.2 long, and each profile spans from -vecDev to +vecDev around its
                        // axis point.
                        vecDev = h1 / 2.0 * vec2;
                        Grasshopper.Kernel.Data.GH_Path pathBrep = new Grasshopper.Kernel.Data.GH_Path(index);

                        // A flat strip of width h1 along the original line. Its corners lie in the
                        // directions vec and vec2, so its normal, vec_z, is across both and serves
                        // as the section's width direction.
                        nurbsSurface = NurbsSurface.CreateFromCorners(p1 + vecDev, p2 + vecDev, p2 - vecDev, p1 - vecDev);
                        vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                        // The plane sits at p1 with vec_z and vec2 as its axes, so the
                        // DrawPolygonCurve outline lies across the member.
                        Rhino.Geometry.Plane pp = new Plane(p1, vec_z, vec2);
                        Rhino.Geometry.Curve net = DrawPolygonCurve(4, 0.01, pp);

                        // This extrusion runs the full original length from p1, without the
                        // position offset or the end setbacks. It is capped with tolerance 0.01
                        // before going to Member_modelpipe.
                        Rhino.Geometry.Surface cb = Rhino.Geometry.Surface.CreateExtrusion(net, vec * new Rhino.Geometry.Line(p1, p2).Length);
                        Rhino.Geometry.Brep brr = cb.ToBrep().CapPlanarHoles(0.01);
                        Member_modelpipe.Add(brr, pathCurve);

                        //オフセット
                        Rhino.Geometry.Vector3d vecOffset = new Rhino.Geometry.Vector3d(0, 0, 0);
                        // Position moves the section so that a named edge lies on the original
                        // line. TOP shifts by -h1/2 along vec2, putting the +vecDev face on the
                        // line, and BOTTOM shifts the other way. LEFT adds +h2/2 along vec_z and
                        // RIGHT adds -h2/2. A string matching none of the nine leaves the offset
                        // zero, like CENTER.
                        if (data.elements[index].position == "TOP")
                        {
                            vecOffset = -(h1 / 2.0) * vec2;
                        }
                        if (data.elements[index].position == "CENTER")
                        {
                            vecOffset = new Rhino.Geometry.Vector3d(0, 0, 0);
                        }
                        if (data.elements[index].position == "BOTTOM")
                        {
                            vecOffset = (h1 / 2.0) * vec2;
                        }
                        if (data.elements[index].position == "TOP LEFT")
                        {
                            vecOffset = -(h1 / 2.0) * vec2 + (h2 / 2.0) * vec_z;
                        }
                        if (data.elements[index].position == "CENTER LEFT")
                        {
                            vecOffset = (h2 / 2.0) * vec_z;
                        }
                        if (data.elements[index].position == "BOTTOM LEFT")
                        {
                            vecOffset = +(h1 / 2.0) * vec2 + (h2 / 2.0) * vec_z;
                        }
                        if (data.elements[index].position == "TOP RIGHT")
                        {
                            vecOffset = -(h1 / 2.0) * vec2 - (h2 / 2.0) * vec_z;
                        }
                        if (data.elements[index].position == "CENTER RIGHT")
                        {
                            vecOffset = -(h2 / 2.0) * vec_z;
                        }
                        if (data.elements[index].position == "BOTTOM RIGHT")
                        {
                            vecOffset = (h1 / 2.0) * vec2 - (h2 / 2.0) * vec_z;
                        }
                        if (data.elements[index].JointYI == 1 && data.elements[index].JointYJ == 1)
                        {
                            dy = 0;
                            dz = 0;
                            ea = 0;
                        }
                        else if (data.elements[index].JointYI == 0 && data.elements[index].JointYJ == 1)
                        {
                            dz = 0.1;
                            ea = 0;
                        }
                        else if (data.elements[index].JointYI == 1 && data.elements[index].JointYJ == 0)
                        {
                            dz = 0;
                            ea = 0.1;
                        }
                        else if (data.elements[index].JointYI == 0 && data.elements[index].JointYJ == 0)
                        {
                            dz = 0.1;
                            ea = 0.1;
                        }
                        // The end setbacks used below are offsetStart[0] and offsetEnd[0],
                        // measured along vec from each end. offsetStart[1] and offsetStart[2] add
                        // a further shift along vec_z and vec2.
                        dz = data.elements[index].offsetStart[0];
                        ea = data.elements[index].offsetEnd[0];
                        // One offset vector serves both ends, so the shifted member stays parallel
                        // to the original line.
                        vecOffset += data.elements[index].offsetStart[1] * vec_z + data.elements[index].offsetStart[2] * vec2;
                        Rhino.Geometry.Point3d pstart = p1 + dz * vec + vecOffset;
                        Rhino.Geometry.Point3d pend = p2 - ea * vec + vecOffset;
                        Rhino.Geometry.Line lline = new Rhino.Geometry.Line(pstart, pend);
                        Rhino.Geometry.Vector3d vce = new Rhino.Geometry.Vector3d(pend - pstart);
                        Rhino.Geometry.Vector3d dy2;

                        // hasFinish gets false for any element whose four finishing values are all
                        // zero, whatever its type. true is added only in the rectangular branch,
                        // once for each element there that has a non-zero value.
                        if (data.elements[index].finishing[0] == 0 && data.elements[index].finishing[1] == 0 && data.elements[index].finishing[2] == 0 && data.elements[index].finishing[3] == 0)
                        {
                            hasFinish.Add(false);
                        }
                        // Round profiles: vec_z is recomputed from the shifted strip so the plane
                        // follows the offset member. A circle of radius h1/2 in that plane at
                        // pstart is handed to CreateMember along vec for the shortened length.
                        if (fc == "P" || fc == "SR" || fc == "W_SR" || fc == "RC_Column_SR")
                        {
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            pp = new Plane(pstart, vec_z, vec2);
                            Rhino.Geometry.Curve cc = new ArcCurve(new Circle(pp, h1 / 2.0));
                            Rhino.Geometry.Curve sss = cc;
                            Rhino.Geometry.Brep ccs = CreateMember(pstart, lline.Length, vec, sss);
                            // CapPlanarHoles with tolerance fd closes the ends; it is called a
                            // second time to give the input for the mesh.
                            Member_brep.Add(ccs.CapPlanarHoles(fd), pathBrep);

                            // Minimal meshing parameters give a coarse mesh of the round member;
                            // the resulting meshes are added to Meshs and then merged into me.
                            Meshs.AddRange(Rhino.Geometry.Mesh.CreateFromBrep(ccs.CapPlanarHoles(fd), Rhino.Geometry.MeshingParameters.Minimal));
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                        }
                        else if (fc == "B" || fc == "SB" || fc == "CB" || fc == "W_SB" || fc == "RC_Column_SB" || fc == "RC_Beam")
                        {
                            // Rectangular profiles: a closed five-point outline at pstart with
                            // corners at ±vecDev along vec2 and ±dy2 along vec_z, which is h1 by
                            // h2 when vec2 has unit length.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            Rhino.Geometry.Curve cb2 = new PolylineCurve(rectPoints);
                            // The extruded surface has no end caps, so Member_brep gets an open
                            // tube, while the mesh below adds both ends as separate quads.
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cb2, new Rhino.Geometry.Vector3d(pend - pstart));
                            Member_brep.Add(srf.ToBrep(), pathBrep);

                            // Side quads run from each outline edge at pstart to the same edge
                            // moved by vce; one cap at pstart and one at pend then close the mesh.
                            for (int iii = 0; iii < 4; iii++)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                            }
                            Meshs.Add(CreateMeshFromPoints(rectPoints[0], rectPoints[1], rectPoints[2], rectPoints[3]));
                            Meshs.Add(CreateMeshFromPoints(rectPoints[0] + vce, rectPoints[1] + vce, rectPoints[2] + vce, rectPoints[3] + vce));
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                            // finishing[0] and [1] thicken the +vec2 and -vec2 faces, and
                            // finishing[2] and [3] thicken the -vec_z and +vec_z faces. If only
                            // the vec2 pair or only the vec_z pair is used, each non-zero value
                            // becomes its own slab on that face. If both pairs are used, one
                            // enlarged outline wraps the member and all four layers.
                            if (data.elements[index].finishing[0] != 0 || data.elements[index].finishing[1] != 0 || data.elements[index].finishing[2] != 0 || data.elements[index].finishing[3] != 0)
                            {
                                if (data.elements[index].finishing[2] == 0 && data.elements[index].finishing[3] == 0)
                                {
                                    hasFinish.Add(true);
                                    if (data.elements[index].finishing[0] != 0)
                                    {
                                        // Slab on the +vecDev face, from that face outward by
                                        // finishing[0] along vec2 and across the full width ±dy2;
                                        // finishing[0] = 0.02 with a unit vec2 gives a slab 0.02
                                        // thick and h2 wide.
                                        List<Point3d> rectPoints2 = new List<Point3d>();
                                        Vector3d dy3 = data.elements[index].finishing[0] * vec2;
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy3 - dy2));
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy3 + dy2));
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy2));
                                        rectPoints2.Add(new Point3d(pstart + vecDev - dy2));
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy3 - dy2));
                                        Rhino.Geometry.Curve cb3 = new PolylineCurve(rectPoints2);
                                        Rhino.Geometry.Surface srf2 = Rhino.Geometry.Surface.CreateExtrusion(cb3, new Rhino.Geometry.Vector3d(pend - pstart));
                                        Member_brep.Add(srf2.ToBrep(), pathBrep);
                                        // Meshs is cleared so the slab mesh holds only its own
                                        // quads, and me is replaced, so the member mesh already in
                                        // Member_mesh keeps its faces.
                                        Meshs.Clear();
                                        for (int iii = 0; iii < 4; iii++)
                                        {
                                            Meshs.Add(CreateMeshFromPoints(rectPoints2[iii], rectPoints2[iii + 1], rectPoints2[iii + 1] + vce, rectPoints2[iii] + vce));
                                        }
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0], rectPoints2[1], rectPoints2[2], rectPoints2[3]));
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0] + vce, rectPoints2[1] + vce, rectPoints2[2] + vce, rectPoints2[3] + vce));
                                        me = new Rhino.Geometry.Mesh();
                                        me.Append(Meshs);
                                        me.Normals.ComputeNormals();
                                        me.FaceNormals.ComputeFaceNormals();
                                        me.Compact();

                                        me.Flip(true, true, true);
                                        Member_mesh.Add(me, pathMesh);

                                    }
                                    if (data.elements[index].finishing[1] != 0)
                                    {
                                        // Slab on the -vecDev face, growing outward by
                                        // finishing[1] along -vec2 across the full width.
                                        List<Point3d> rectPoints2 = new List<Point3d>();
                                        Vector3d dy3 = data.elements[index].finishing[1] * vec2;
                                        rectPoints2.Add(new Point3d(pstart - vecDev - dy2));
                                        rectPoints2.Add(new Point3d(pstart - vecDev + dy2));
                                        rectPoints2.Add(new Point3d(pstart - vecDev - dy3 + dy2));
                                        rectPoints2.Add(new Point3d(pstart - vecDev - dy3 - dy2));
                                        rectPoints2.Add(new Point3d(pstart - vecDev - dy2));
                                        Rhino.Geometry.Curve cb3 = new PolylineCurve(rectPoints2);
                                        Rhino.Geometry.Surface srf2 = Rhino.Geometry.Surface.CreateExtrusion(cb3, new Rhino.Geometry.Vector3d(pend - pstart));
                                        Member_brep.Add(srf2.ToBrep(), pathBrep);
                                        Meshs.Clear();
                                        for (int iii = 0; iii < 4; iii++)
                                        {
                                            Meshs.Add(CreateMeshFromPoints(rectPoints2[iii], rectPoints2[iii + 1], rectPoints2[iii + 1] + vce, rectPoints2[iii] + vce));
                                        }
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0], rectPoints2[1], rectPoints2[2], rectPoints2[3]));
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0] + vce, rectPoints2[1] + vce, rectPoints2[2] + vce, rectPoints2[3] + vce));
                                        me = new Rhino.Geometry.Mesh();
                                        me.Append(Meshs);
                                        me.Normals.ComputeNormals();
                                        me.FaceNormals.ComputeFaceNormals();
                                        me.Compact();

                                        me.Flip(true, true, true);
                                        Member_mesh.Add(me, pathMesh);

                                    }
                                }
                                else if (data.elements[index].finishing[0] == 0 && data.elements[index].finishing[1] == 0)
                                {
                                    // Reached when finishing[2] or [3] is non-zero and both vec2
                                    // values are zero; each non-zero side value gets its own slab.
                                    hasFinish.Add(true);
                                    if (data.elements[index].finishing[2] != 0)
                                    {
                                        // Slab on the -dy2 side, growing outward by finishing[2]
                                        // along -vec_z and spanning the full height ±vecDev.
                                        List<Point3d> rectPoints2 = new List<Point3d>();
                                        Vector3d dy3 = data.elements[index].finishing[2] * vec_z;
                                        rectPoints2.Add(new Point3d(pstart + vecDev - dy2 - dy3));
                                        rectPoints2.Add(new Point3d(pstart + vecDev - dy2));
                                        rectPoints2.Add(new Point3d(pstart - vecDev - dy2));
                                        rectPoints2.Add(new Point3d(pstart - vecDev - dy2 - dy3));
                                        rectPoints2.Add(new Point3d(pstart + vecDev - dy2 - dy3));
                                        Rhino.Geometry.Curve cb3 = new PolylineCurve(rectPoints2);
                                        Rhino.Geometry.Surface srf2 = Rhino.Geometry.Surface.CreateExtrusion(cb3, new Rhino.Geometry.Vector3d(pend - pstart));
                                        Member_brep.Add(srf2.ToBrep(), pathBrep);
                                        Meshs.Clear();
                                        for (int iii = 0; iii < 4; iii++)
                                        {
                                            Meshs.Add(CreateMeshFromPoints(rectPoints2[iii], rectPoints2[iii + 1], rectPoints2[iii + 1] + vce, rectPoints2[iii] + vce));
                                        }
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0], rectPoints2[1], rectPoints2[2], rectPoints2[3]));
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0] + vce, rectPoints2[1] + vce, rectPoints2[2] + vce, rectPoints2[3] + vce));
                                        me = new Rhino.Geometry.Mesh();
                                        me.Append(Meshs);
                                        me.Normals.ComputeNormals();
                                        me.FaceNormals.ComputeFaceNormals();
                                        me.Compact();

                                        me.Flip(true, true, true);
                                        Member_mesh.Add(me, pathMesh);

                                    }
                                    if (data.elements[index].finishing[3] != 0)
                                    {
                                        // Slab on the +dy2 side, growing outward by finishing[3]
                                        // along +vec_z and spanning the full height.
                                        List<Point3d> rectPoints2 = new List<Point3d>();
                                        Vector3d dy3 = data.elements[index].finishing[3] * vec_z;
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy2));
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy2 + dy3));
                                        rectPoints2.Add(new Point3d(pstart - vecDev + dy2 + dy3));
                                        rectPoints2.Add(new Point3d(pstart - vecDev + dy2));
                                        rectPoints2.Add(new Point3d(pstart + vecDev + dy2));
                                        Rhino.Geometry.Curve cb3 = new PolylineCurve(rectPoints2);
                                        Rhino.Geometry.Surface srf2 = Rhino.Geometry.Surface.CreateExtrusion(cb3, new Rhino.Geometry.Vector3d(pend - pstart));
                                        Member_brep.Add(srf2.ToBrep(), pathBrep);
                                        Meshs.Clear();
                                        for (int iii = 0; iii < 4; iii++)
                                        {
                                            Meshs.Add(CreateMeshFromPoints(rectPoints2[iii], rectPoints2[iii + 1], rectPoints2[iii + 1] + vce, rectPoints2[iii] + vce));
                                        }
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0], rectPoints2[1], rectPoints2[2], rectPoints2[3]));
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[0] + vce, rectPoints2[1] + vce, rectPoints2[2] + vce, rectPoints2[3] + vce));
                                        me = new Rhino.Geometry.Mesh();
                                        me.Append(Meshs);
                                        me.Normals.ComputeNormals();
                                        me.FaceNormals.ComputeFaceNormals();
                                        me.Compact();

                                        me.Flip(true, true, true);
                                        Member_mesh.Add(me, pathMesh);

                                    }
                                }
                                else
                                {
                                    // Mixed case: one outline enlarged on each side. With unit
                                    // axes, h1 = 0.3, h2 = 0.2, finishing[0] = 0.02 and
                                    // finishing[2] = 0.01, it spans -0.15 to 0.17 along vec2 and
                                    // -0.11 to 0.10 along vec_z. It encloses the member itself and
                                    // is stored after the member mesh on the same branch.
                                    hasFinish.Add(true);
                                    List<Point3d> rectPoints2 = new List<Point3d>();
                                    Vector3d dy3 = data.elements[index].finishing[0] * vec2;
                                    Vector3d dy4 = data.elements[index].finishing[1] * vec2;
                                    Vector3d dz3 = data.elements[index].finishing[2] * vec_z;
                                    Vector3d dz4 = data.elements[index].finishing[3] * vec_z;
                                    rectPoints2.Add(new Point3d(pstart + vecDev + dy3 - dy2 - dz3));
                                    rectPoints2.Add(new Point3d(pstart + vecDev + dy3 + dy2 + dz4));
                                    rectPoints2.Add(new Point3d(pstart - vecDev - dy4 + dy2 + dz4));
                                    rectPoints2.Add(new Point3d(pstart - vecDev - dy4 - dy2 - dz3));
                                    rectPoints2.Add(new Point3d(pstart + vecDev + dy3 - dy2 - dz3));
                                    Rhino.Geometry.Curve cb3 = new PolylineCurve(rectPoints2);
                                    Rhino.Geometry.Surface srf2 = Rhino.Geometry.Surface.CreateExtrusion(cb3, new Rhino.Geometry.Vector3d(pend - pstart));
                                    Member_brep.Add(srf2.ToBrep(), pathBrep);
                                    Meshs.Clear();
                                    for (int iii = 0; iii < 4; iii++)
                                    {
                                        Meshs.Add(CreateMeshFromPoints(rectPoints2[iii], rectPoints2[iii + 1], rectPoints2[iii + 1] + vce, rectPoints2[iii] + vce));
                                    }
                                    Meshs.Add(CreateMeshFromPoints(rectPoints2[0], rectPoints2[1], rectPoints2[2], rectPoints2[3]));
                                    Meshs.Add(CreateMeshFromPoints(rectPoints2[0] + vce, rectPoints2[1] + vce, rectPoints2[2] + vce, rectPoints2[3] + vce));
                                    me = new Rhino.Geometry.Mesh();
                                    me.Append(Meshs);
                                    me.Normals.ComputeNormals();
                                    me.FaceNormals.ComputeFaceNormals();
                                    me.Compact();

                                    me.Flip(true, true, true);
                                    Member_mesh.Add(me, pathMesh);
                                }
                            }
                        }
                        else if (fc == "H")
                        {
                            // H profile: flanges h2 wide (±dy2) and tf thick (dz2) at the ±vecDev
                            // faces, joined by a web tw thick (±dx2). The 13 points close back on
                            // the first one.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dx2 = (tw / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dz2 = tf * vec2;
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dx2 - dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dx2 + dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dy2 + dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dy2 + dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dx2 + dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dx2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            Rhino.Geometry.Curve cc = new PolylineCurve(rectPoints);
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cc, new Rhino.Geometry.Vector3d(pend - pstart));

                            Member_brep.Add(srf.ToBrep(), pathBrep);
                            // One side quad per outline edge, 12 in all; this mesh has no end
                            // caps.
                            for (int iii = 0; iii < 12; iii++)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                            }
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                        }
                        else if (fc == "L")
                        {
                            // L profile: one leg along vec_z at the +vecDev face, h2 wide and tf
                            // thick, and one leg along vec2 at the -dy2 side whose thickness is
                            // dx2, half of tw. Seven points, closed.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dx2 = (tw / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dz2 = tf * vec2;
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dx2 - dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dy2 + dx2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            Rhino.Geometry.Curve cc = new PolylineCurve(rectPoints);
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cc, new Rhino.Geometry.Vector3d(pend - pstart));

                            Member_brep.Add(srf.ToBrep(), pathBrep);
                            // Six side quads, one per outline edge; no end caps are added.
                            for (int iii = 0; iii < 6; iii++)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                            }
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                        }
                        else if (fc == "2L")
                        {
                            // 2L profile: two angles back to back, mirrored across vec_z. Each
                            // horizontal leg is 2 * dy2 = h2 long, and each back face sits 0.01
                            // from the axis (vec_zm), leaving a 0.02 gap. Points 0 to 6 trace the
                            // +vec_z angle and 7 to 13 the -vec_z one.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dx2 = (tw / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dz2 = tf * vec2;
                            Vector3d vec_zm = 0.01 * vec_z;
                            rectPoints.Add(new Point3d(pstart + vecDev + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + 2 * dy2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + 2 * dy2 - dz2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + dx2 - dz2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev + dx2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + vec_zm));

                            rectPoints.Add(new Point3d(pstart + vecDev - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - 2 * dy2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - 2 * dy2 - dz2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - dx2 - dz2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev - dx2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - vec_zm));
                            // Both outlines go into one polyline, so the extruded brep also
                            // carries the short step from point 6 to point 7 across the gap. The
                            // mesh below meshes the two outlines separately and leaves that step
                            // out.
                            Rhino.Geometry.Curve cc = new PolylineCurve(rectPoints);
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cc, new Rhino.Geometry.Vector3d(pend - pstart));

                            Member_brep.Add(srf.ToBrep(), pathBrep);
                            // Each pass adds the matching edge of both angles, at index iii and
                            // iii + 7, giving 12 side quads and no end caps.
                            for (int iii = 0; iii < 6; iii += 1)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii + 0 + 7], rectPoints[iii + 1 + 7], rectPoints[iii + 1 + 7] + vce, rectPoints[iii + 0 + 7] + vce));

                            }

                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                        }
                        else if (fc == "T")
                        {
                            // T profile: a flange h2 wide and tf thick at the +vecDev face, with a
                            // stem tw wide (±dx2) running down to the -vecDev face. Nine points,
                            // closed.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dx2 = (tw / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dz2 = tf * vec2;
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dx2 - dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dx2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dx2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dx2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            Rhino.Geometry.Curve cc = new PolylineCurve(rectPoints);
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cc, new Rhino.Geometry.Vector3d(pend - pstart));

                            Member_brep.Add(srf.ToBrep(), pathBrep);
                            // Eight side quads, one per outline edge; no end caps are added.
                            for (int iii = 0; iii < 8; iii += 1)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                            }
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);

                        }
                        else if (fc == "C")
                        {
                            // C profile: flanges h2 wide and tf thick at both ±vecDev faces,
                            // joined by a web dx2 thick (half of tw) on the -dy2 side, so the
                            // channel opens toward +vec_z. Nine points, closed.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dx2 = (tw / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dz2 = tf * vec2;
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart + vecDev + dx2 - dy2 - dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dx2 - dy2 + dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dy2 + dz2));
                            rectPoints.Add(new Point3d(pstart - vecDev + dy2));
                            rectPoints.Add(new Point3d(pstart - vecDev - dy2));
                            rectPoints.Add(new Point3d(pstart + vecDev - dy2));
                            Rhino.Geometry.Curve cc = new PolylineCurve(rectPoints);
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cc, new Rhino.Geometry.Vector3d(pend - pstart));

                            Member_brep.Add(srf.ToBrep(), pathBrep);
                            // Eight side quads, one per outline edge, with no end caps.
                            for (int iii = 0; iii < 8; iii += 1)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                            }
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                        }
                        else if (fc == "2C")
                        {
                            // 2C profile: two channels back to back across vec_z, each 2 * dy2 =
                            // h2 deep along vec_z, with its web on the inner side starting 0.01
                            // (vec_zm) from the axis. Points 0 to 8 trace the +vec_z channel and 9
                            // to 17 the -vec_z one.
                            List<Point3d> rectPoints = new List<Point3d>();
                            nurbsSurface = NurbsSurface.CreateFromCorners(pstart + vecDev, pend + vecDev, pend - vecDev, pstart - vecDev);
                            vec_z = nurbsSurface.NormalAt(0.5, 0.5);
                            dy2 = (h2 / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dx2 = (tw / 2.0) * vec_z;
                            Rhino.Geometry.Vector3d dz2 = tf * vec2;
                            Vector3d vec_zm = 0.01 * vec_z;
                            rectPoints.Add(new Point3d(pstart + vecDev + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + 2 * dy2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + 2 * dy2 - dz2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + dx2 - dz2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev + dx2 + dz2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev + 2 * dy2 + dz2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev + 2 * dy2 + vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev + vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev + vec_zm));

                            rectPoints.Add(new Point3d(pstart + vecDev - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - 2 * dy2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - 2 * dy2 - dz2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - dx2 - dz2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev - dx2 + dz2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev - 2 * dy2 + dz2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev - 2 * dy2 - vec_zm));
                            rectPoints.Add(new Point3d(pstart - vecDev - vec_zm));
                            rectPoints.Add(new Point3d(pstart + vecDev - vec_zm));

                            // As with 2L, one polyline links both outlines, so the brep includes
                            // the step from point 8 to point 9.
                            Rhino.Geometry.Curve cc = new PolylineCurve(rectPoints);
                            Rhino.Geometry.Surface srf = Rhino.Geometry.Surface.CreateExtrusion(cc, new Rhino.Geometry.Vector3d(pend - pstart));

                            Member_brep.Add(srf.ToBrep(), pathBrep);
                            // Edges iii and iii + 9 cover matching sides of both channels, giving
                            // 16 side quads and no end caps.
                            for (int iii = 0; iii < 8; iii += 1)
                            {
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii], rectPoints[iii + 1], rectPoints[iii + 1] + vce, rectPoints[iii] + vce));
                                Meshs.Add(CreateMeshFromPoints(rectPoints[iii + 9], rectPoints[iii + 10], rectPoints[iii + 10] + vce, rectPoints[iii + 9] + vce));
                            }
                            me.Append(Meshs);
                            me.Normals.ComputeNormals();
                            me.FaceNormals.ComputeFaceNormals();
                            me.Compact();

                            me.Flip(true, true, true);
                            Member_mesh.Add(me, pathMesh);
                        }
                    }

                }

            }

            // Only the brep and mesh trees are handed to data; node cubes, walls and
            // Member_modelpipe extrusions stay on this component's fields.
            data.Member_brep = Member_brep;
            data.Member_mesh = Member_mesh;
        }
    }
}
