/*
 * Turns assembled structural model data into Rhino document objects, and gives the assembly step
 * helpers for duplicate checks, joint detection and simple meshes. BakeModel walks nodes, wall
 * elements and frame elements in data. For each it attaches user strings such as numbering,
 * coordinates scaled by dimension, material, section, floor and a timestamp. It then adds
 * precomputed geometry from trees whose branch path equals the item's list index, onto child
 * layers named after the section and placed under type-specific parent layers. CheckJoint fills
 * PointJoint and LineJoint per node path, and CollectAssignedLoadCaseNames gathers the load case
 * names in use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using System.Linq.Expressions;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        #region フィールド変数
        //変数定義
        GHtoMIDASCondition condition;

        //共通変数
        private Double co_length;//部材間の認識許容距離
        private Boolean outputFlag = false;
        private Boolean node_view = false;
        private Boolean element_view = false;
        private Boolean spring_view = false;
        private Boolean material_view = false;
        private Boolean section_view = false;
        private Boolean boundary_view = false;
        private Boolean bucklingLength_view = false;
        private Boolean floor_view = false;
        private Boolean cordinate_view = false;
        private Boolean render_view = false;
        private Boolean load_view = false;
        private Int32 SectionCount = 0;
        private Int32 ThickCount = 0;
        private Int32 JointListCount = 0;
        private Boolean assemble_lock = false;
        private Boolean render_lock = false;
        private Int32 LoadCount = 0;
        private Int32 MaterialCount = 0;

        private System.Windows.Forms.Form canvasOwner;
        private ProgressBarForm progressBar;
        #endregion
        #region メソッド
        /// <summary>
        /// Writes into Rhino.RhinoDoc.ActiveDoc. The geometry trees (Member_wall, Member_line,
        /// Member_modelpipe, Member_brep, Member_color) are read by GH_Path(index), so they must be
        /// filled in the same order as data.wallelements and data.elements. Member_3dpoint and
        /// hasFinish are read by the same index as data.nodes and data.elements.
        /// </summary>
        public void BakeModel()
        {
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            // Taken once so every object baked in this call carries the same History text; parts
            // are not zero-padded, so minute 5 prints as 5, not 05.
            DateTime curdate = System.DateTime.Now;
            // Parent layer indices for the 2D line and point layers are resolved once, before any
            // loop.
            int model_layer = GetParentLayerNumber(doc, "Line");
            int point_layer = GetParentLayerNumber(doc, "Point3d");
            int n = 0;//節点I
            int m = 0;//節点J
            string MemberType = "";//部材タイプ
            string MaterialType = "";//材料名
            string Profile = "";//断面形状

            // Nodes bake only when Bake3DPoint is set; the object colour is always yellow, but the
            // distance flag picks the render material, 3DPoint1 in yellow or 3DPoint2 in green.
            if (condition.Bake3DPoint == true)//3Dポイント
            {
                for (int i = 0; i < data.nodes.Count; i++)
                {
                    ObjectAttributes pointatrribute = new Rhino.DocObjects.ObjectAttributes();
                    pointatrribute.ColorSource = ObjectColorSource.ColorFromObject;
                    pointatrribute.ObjectColor = System.Drawing.Color.Yellow;
                    if (data.nodes[i].distance == true)
                    {
                        pointatrribute.MaterialIndex = GetMaterialNumber(doc, "3DPoint1", System.Drawing.Color.Yellow);
                    }
                    else
                    {
                        pointatrribute.MaterialIndex = GetMaterialNumber(doc, "3DPoint2", System.Drawing.Color.Green);
                    }
                    pointatrribute.MaterialSource = Rhino.DocObjects.ObjectMaterialSource.MaterialFromObject;
                    // Node numbers are stored 1-based; coordinates are multiplied by dimension and
                    // rounded to one decimal away from zero, e.g. X 1.23456 with dimension 1000
                    // gives 1234.56, stored as 1234.6.
                    pointatrribute.SetUserString("Node No", (data.nodes[i].No + 1).ToString());
                    pointatrribute.SetUserString("iX[mm]", Math.Round(data.nodes[i].X * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    pointatrribute.SetUserString("iY[mm]", Math.Round(data.nodes[i].Y * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    pointatrribute.SetUserString("iZ[mm]", Math.Round(data.nodes[i].Z * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    pointatrribute.SetUserString("FloorNo", data.nodes[i].floorNo.ToString());//階
                    pointatrribute.SetUserString("History", curdate.Year.ToString() + "/" + curdate.Month.ToString() + "/" + curdate.Day.ToString() + " " + curdate.Hour.ToString() + ":" + curdate.Minute.ToString());//履歴
                    pointatrribute.LayerIndex = point_layer;
                    pointatrribute.SetUserString("DataType", "3DPoint");//属性データタイプ
                    pointatrribute.SetUserString("Plugin", "GHEEL");
                    doc.Objects.AddBrep(Member_3dpoint[i], pointatrribute);
                }
            }
            // Walls bake only with Bake3DSurface; sec_no -1 marks a wall with no section and skips
            // it, otherwise sec_no is 1-based, so sec_no 1 reads WallList[0].
            if (condition.Bake3DSurface == true)
            {
                for (int w = 0; w < data.wallelements.Count; w++)
                {
                    if (data.wallelements[w].sec_no != -1)//壁情報
                    {
                        GH_Path p = new GH_Path(w);
                        MaterialType = WallList[data.wallelements[w].sec_no - 1].materialType;//材料名
                        ObjectAttributes wallatrribute = new Rhino.DocObjects.ObjectAttributes();
                        wallatrribute.ColorSource = ObjectColorSource.ColorFromObject;
                        wallatrribute.ObjectColor = wallsColor[w];
                        wallatrribute.MaterialIndex = GetMaterialNumber(doc, data.wallelements[w].Sec, wallsColor[w]);
                        wallatrribute.MaterialSource = Rhino.DocObjects.ObjectMaterialSource.MaterialFromObject;
                        wallatrribute.SetUserString("Wall No", (data.wallelements[w].No + 1).ToString());
                        wallatrribute.SetUserString("Name", data.wallelements[w].Sec);
                        wallatrribute.SetUserString("Material", MaterialType);
                        wallatrribute.SetUserString("Member Type", "壁");
                        wallatrribute.SetUserString("Group", data.wallelements[w].group);
                        wallatrribute.SetUserString("FloorNo", data.wallelements[w].floorNo.ToString());
                        wallatrribute.SetUserString("Position", data.wallelements[w].position.ToString());
                        wallatrribute.SetUserString("UserText", data.wallelements[w].userText);
                        wallatrribute.SetUserString("Color", wallsColor[w].R.ToString() + "," + wallsColor[w].G.ToString() + "," + wallsColor[w].B.ToString());
                        wallatrribute.SetUserString("History", curdate.Year.ToString() + "/" + curdate.Month.ToString() + "/" + curdate.Day.ToString() + " " + curdate.Hour.ToString() + ":" + curdate.Minute.ToString());
                        // The section-named child layer is found or made by GetLayerNumber and
                        // then re-parented under the 3DWall parent on every wall, so it ends under
                        // that parent even if it already existed elsewhere.
                        int h_layer = GetParentLayerNumber(doc, "3DWall");
                        wallatrribute.LayerIndex = GetLayerNumber(ref doc, "3DWall", data.wallelements[w].Sec);
                        doc.Layers[wallatrribute.LayerIndex].ParentLayerId = doc.Layers[h_layer].Id;
                        wallatrribute.SetUserString("DataType", "3DWall");//属性データタイプ
                        wallatrribute.SetUserString("Plugin", "GHEEL");
                        // Every Brep in the wall's branch shares one attribute set, so all pieces
                        // of a wall carry the same wall number and name.
                        for (int k = 0; k < Member_wall.Branch(p).Count; k++)
                        {
                            doc.Objects.AddBrep(Member_wall.Branch(p)[k], wallatrribute);
                        }
                    }

                }
            }
            // Frame members: each element with a section can yield a 2D line, a 3D pipe, a 3D
            // surface and finish pieces, each gated by its own condition flag.
            for (int i = 0; i < data.elements.Count; i++)//2Dフレーム、3Dフレーム、面材
            {
                int h_layer1 = GetParentLayerNumber(doc, "3DSurface");
                int h_layer2 = GetParentLayerNumber(doc, "3DLine");
                n = data.elements[i].I;//節点I
                m = data.elements[i].J;//節点J
                MemberType = "";//部材タイプ
                MaterialType = "";//材料名
                Profile = "";//断面形状
                // sec_no -1 skips the element for every bake kind; otherwise sec_no - 1 indexes
                // SectionList.
                if (data.elements[i].sec_no != -1)
                {
                    // Codes 0 to 10 map to the Japanese member type labels; any other code leaves
                    // MemberType empty, and that empty text is still written to the Member Type
                    // user string.
                    switch (SectionList[data.elements[i].sec_no - 1].elementType)
                    {
                        case 0:
                            MemberType = "柱";
                            break;
                        case 1:
                            MemberType = "大梁";
                            break;
                        case 2:
                            MemberType = "垂直ブレース";
                            break;
                        case 3:
                            MemberType = "小梁";
                            break;
                        case 4:
                            MemberType = "水平ブレース";
                            break;
                        case 5:
                            MemberType = "間柱";
                            break;
                        case 6:
                            MemberType = "胴縁";
                            break;
                        case 7:
                            MemberType = "母屋";
                            break;
                        case 8:
                            MemberType = "杭";
                            break;
                        case 9:
                            MemberType = "基礎";
                            break;
                        case 10:
                            MemberType = "RC増し打ち";
                            break;
                    }
                    MaterialType = SectionList[data.elements[i].sec_no - 1].materialType;//材料名
                    Profile = SectionList[data.elements[i].sec_no - 1].profile;//断面形状

                    // The section's p array is stored as one ';'-joined string under the key P.
                    double[] p_coords = SectionList[data.elements[i].sec_no - 1].p;

                    GH_Path p = new GH_Path(i);
                    ObjectAttributes brepatrribute = new Rhino.DocObjects.ObjectAttributes();
                    ObjectAttributes brepatrribute_3dline = new Rhino.DocObjects.ObjectAttributes();
                    ObjectAttributes brepatrribute_3dsurface = new Rhino.DocObjects.ObjectAttributes();
                    ObjectAttributes brepatrribute_3dfinish = new Rhino.DocObjects.ObjectAttributes();
                    brepatrribute.ColorSource = ObjectColorSource.ColorFromObject;
                    // The first colour in the element's Member_color branch drives the object
                    // colour, the render material and the Color user string.
                    brepatrribute.ObjectColor = Member_color[p, 0];
                    brepatrribute.MaterialIndex = GetMaterialNumber(doc, data.elements[i].Sec, Member_color[p, 0]);
                    brepatrribute.MaterialSource = Rhino.DocObjects.ObjectMaterialSource.MaterialFromObject;
                    brepatrribute.SetUserString("Name", data.elements[i].Sec);
                    brepatrribute.SetUserString("Element No", (data.elements[i].No + 1).ToString());
                    brepatrribute.SetUserString("Node No I", (data.elements[i].I + 1).ToString());
                    brepatrribute.SetUserString("Node No J", (data.elements[i].J + 1).ToString());
                    brepatrribute.SetUserString("iX[mm]", Math.Round(data.nodes[n].X * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("iY[mm]", Math.Round(data.nodes[n].Y * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("iZ[mm]", Math.Round(data.nodes[n].Z * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("jX[mm]", Math.Round(data.nodes[m].X * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("jY[mm]", Math.Round(data.nodes[m].Y * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("jZ[mm]", Math.Round(data.nodes[m].Z * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("Length[mm]", Math.Round(data.elements[i].Length * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("Material", MaterialType);
                    brepatrribute.SetUserString("Profile", Profile);//形鋼種類を追加
                    brepatrribute.SetUserString("Member Type", MemberType);
                    brepatrribute.SetUserString("Section Type", SectionList[data.elements[i].sec_no - 1].type);
                    brepatrribute.SetUserString("Group", data.elements[i].group);
                    brepatrribute.SetUserString("FloorNo", data.elements[i].floorNo.ToString());
                    brepatrribute.SetUserString("Position", data.elements[i].position.ToString());//通り名
                    brepatrribute.SetUserString("Rotation", Math.Round(data.elements[i].RotateAxis, 1, MidpointRounding.AwayFromZero).ToString());
                    brepatrribute.SetUserString("UserText", data.elements[i].userText);
                    brepatrribute.SetUserString("Color", Member_color[p, 0].R.ToString() + "," + Member_color[p, 0].G.ToString() + "," + Member_color[p, 0].B.ToString());
                    brepatrribute.SetUserString("History", curdate.Year.ToString() + "/" + curdate.Month.ToString() + "/" + curdate.Day.ToString() + " " + curdate.Hour.ToString() + ":" + curdate.Minute.ToString());
                    brepatrribute.SetUserString("P", string.Join(";", p_coords));
                    brepatrribute.SetUserString("Plugin", "GHEEL");
                    // The four joint values are written with their default string form under the
                    // keys kRyi, kRyj, kRzi and kRzj.
                    brepatrribute.SetUserString("kRyi", string.Format("{0}", data.elements[i].JointYI));
                    brepatrribute.SetUserString("kRyj", string.Format("{0}", data.elements[i].JointYJ));
                    brepatrribute.SetUserString("kRzi", string.Format("{0}", data.elements[i].JointZI));
                    brepatrribute.SetUserString("kRzj", string.Format("{0}", data.elements[i].JointZJ));
                    
                    // The copies are made only after all shared user strings are set, so each bake
                    // variant inherits them and differs only in layer, DataType and, for finish,
                    // colour; a string set on brepatrribute after this point would not reach the
                    // copies.
                    brepatrribute_3dline = brepatrribute.Duplicate();
                    brepatrribute_3dsurface = brepatrribute.Duplicate();
                    brepatrribute_3dfinish = brepatrribute.Duplicate();

                    // The 2D line uses the original attributes on a section-named child of the
                    // Line layer and bakes only the first line of the element's branch.
                    if (condition.BakeLine == true)//2DLine
                    {
                        brepatrribute.LayerIndex = GetLayerNumber(ref doc, "Line", data.elements[i].Sec);
                        doc.Layers[brepatrribute.LayerIndex].ParentLayerId = doc.Layers[model_layer].Id;
                        brepatrribute.SetUserString("DataType", "Line");
                        doc.Objects.AddLine(Member_line.Branch(p)[0], brepatrribute);
                    }
                    // The 3D line bake adds the first Brep of the Member_modelpipe branch, on a
                    // section child layer under the 3DLine parent.
                    if (condition.Bake3DLine == true)//3DLine
                    {
                        brepatrribute_3dline.LayerIndex = GetLayerNumber(ref doc, "3DLine", data.elements[i].Sec);
                        doc.Layers[brepatrribute_3dline.LayerIndex].ParentLayerId = doc.Layers[h_layer2].Id;
                        brepatrribute_3dline.SetUserString("DataType", "3DLine");
                        doc.Objects.AddBrep(Member_modelpipe.Branch(p)[0], brepatrribute_3dline);
                    }
                    // Item 0 of the element's Member_brep branch is the member surface; any
                    // further items are finish geometry, baked only when hasFinish[i] is true.
                    if (condition.Bake3DSurface == true)
                    {
                        brepatrribute_3dsurface.LayerIndex = GetLayerNumber(ref doc, "3DSurface", data.elements[i].Sec);
                        doc.Layers[brepatrribute_3dsurface.LayerIndex].ParentLayerId = doc.Layers[h_layer1].Id;
                        brepatrribute_3dsurface.SetUserString("DataType", "3DSurface");
                        doc.Objects.AddBrep(Member_brep.Branch(p)[0], brepatrribute_3dsurface);

                        //仕上げ
                        if (hasFinish[i] == true)
                        {
                            // Finish pieces share the surface's layer and DataType but are marked
                            // 仕上げ, coloured gray and given the Finishing material.
                            brepatrribute_3dfinish.LayerIndex = brepatrribute_3dsurface.LayerIndex;
                            doc.Layers[brepatrribute_3dfinish.LayerIndex].ParentLayerId = doc.Layers[h_layer1].Id;
                            brepatrribute_3dfinish.SetUserString("DataType", "3DSurface");
                            brepatrribute_3dfinish.SetUserString("Member Type", "仕上げ");
                            brepatrribute_3dfinish.SetUserString("Color", Color.Gray.R.ToString() + "," + Color.Gray.G.ToString() + "," + Color.Gray.B.ToString());
                            brepatrribute_3dfinish.ColorSource = ObjectColorSource.ColorFromObject;
                            brepatrribute_3dfinish.ObjectColor = Color.Gray;
                            brepatrribute_3dfinish.MaterialIndex = GetMaterialNumber(doc, "Finishing", Color.Gray);
                            brepatrribute_3dfinish.MaterialSource = Rhino.DocObjects.ObjectMaterialSource.MaterialFromObject;
                            // Runs h from 0 to Count - 2 to add items 1 through Count - 1; a
                            // branch of 3 Breps bakes items 1 and 2 as finish.
                            for (int h = 0; h < Member_brep.Branch(p).Count - 1; h++)
                            {
                                doc.Objects.AddBrep(Member_brep.Branch(p)[1 + h], brepatrribute_3dfinish);
                            }
                        }
                    }
                }
            }

        }
        //ポイント間のCentreポイントを取得します
        private Point3d CentrePointMesh(Mesh m)
        {
            // Averages the vertices of the first face only; the other faces are ignored. Triangle
            // (0,0,0), (3,0,0), (0,3,0) gives (1,1,0).
            Point3d centrePoint = new Point3d(0, 0, 0);
            centrePoint.X += m.Vertices[m.Faces[0].A].X;
            centrePoint.Y += m.Vertices[m.Faces[0].A].Y;
            centrePoint.Z += m.Vertices[m.Faces[0].A].Z;

            centrePoint.X += m.Vertices[m.Faces[0].B].X;
            centrePoint.Y += m.Vertices[m.Faces[0].B].Y;
            centrePoint.Z += m.Vertices[m.Faces[0].B].Z;

            centrePoint.X += m.Vertices[m.Faces[0].C].X;
            centrePoint.Y += m.Vertices[m.Faces[0].C].Y;
            centrePoint.Z += m.Vertices[m.Faces[0].C].Z;

            // RhinoCommon treats a face as a quad only when C differs from D, so faces from
            // CreateMeshFrom3Points, where D equals C, take the divide-by-3 branch.
            if (m.Faces[0].IsQuad)
            {
                centrePoint.X += m.Vertices[m.Faces[0].D].X;
                centrePoint.Y += m.Vertices[m.Faces[0].D].Y;
                centrePoint.Z += m.Vertices[m.Faces[0].D].Z;

                centrePoint.X /= 4;
                centrePoint.Y /= 4;
                centrePoint.Z /= 4;
            }
            else
            {
                centrePoint.X /= 3;
                centrePoint.Y /= 3;
                centrePoint.Z /= 3;
            }
            return centrePoint;
        }
        //重複節点を検査します
        public Boolean CheckDuplicatePoint(Point3d pti, Point3d ptj)
        {
            // Each axis is tested on its own with a strict 0.001 limit, so the test is a box, not
            // a sphere: a gap of 0.0009 on every axis counts as a duplicate, a gap of exactly
            // 0.001 on one axis does not.
            Boolean flag = false;
            double allow = 0.001;
            if ((Math.Abs(pti.X - ptj.X) < allow) && (Math.Abs(pti.Y - ptj.Y) < allow) && (Math.Abs(pti.Z - ptj.Z) < allow))
            {
                flag = true;
            }
            return flag;
        }
        //重複線を検査します
        public Boolean CheckElementInput(int tmp_i, int tmp_j)
        {
            int i = 0;
            bool flag = true;
            for (i = 0; i < data.elements.Count; i++)
            {
                if (tmp_i == data.elements[i].I && tmp_j == data.elements[i].J)
                {
                    flag = false;
                }
            }
            return flag;
        }
        //重複線を削除
        public void DeleteDuplicateLines()
        {
            // Removes every other element with the same node pair as element i, in either
            // direction. The outer pass starts at index 0, so the earliest occurrence survives:
            // for (1,2), (3,4), (2,1) the third is removed while i is 0. Element No values are not
            // renumbered afterwards.
            int i, j;
            for (i = 0; i < data.elements.Count; i++)
            {
                for (j = 0; j < data.elements.Count; j++)
                {
                    int n1 = data.elements[j].I;//節点I
                    int n2 = data.elements[j].J;//節点J
                    if (i != j)
                    {
                        if (n1 == data.elements[i].I && n2 == data.elements[i].J)
                        {
                            // After RemoveAt the next element moves into slot j, so j is
                            // decremented to test it; if i sits above j, its index shifts down
                            // too, but such an earlier twin would already have removed element i.
                            data.elements.RemoveAt(j);
                            j--;
                        }
                        else if (n1 == data.elements[i].J && n2 == data.elements[i].I)
                        {
                            data.elements.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check部材と線分ジョイントの認識
        /// </summary>
        private void CheckJoint()
        {
            // For each node, finds where its members pass through a small sphere around it and
            // links those points pairwise. PointJoint and LineJoint are only appended to here, not
            // cleared, and their branch path is the node index.
            int i, j, k, l;
            double allow = 0.001;

            for (i = 0; i < data.nodes.Count; i++)
            {
                Point3d pt = new Point3d(data.nodes[i].X, data.nodes[i].Y, data.nodes[i].Z);
                // The sphere radius is 0.1 plus the Offset in attributes.Condition, e.g. an offset
                // of 0.2 gives 0.3.
                Sphere sphere = new Rhino.Geometry.Sphere(pt, 0.1 + attributes.Condition.Offset);
                GH_Path p = new GH_Path(i);

                for (j = 0; j < data.elements.Count; j++)
                {
                    Point3d tpt1, tpt2;
                    var flag = Rhino.Geometry.Intersect.Intersection.LineSphere(data.elements[j].ln, sphere, out tpt1, out tpt2);

                    if (flag != Rhino.Geometry.Intersect.LineSphereIntersection.None)
                    {
                        // Endpoints are matched to the node by exact Point3d equality, without the
                        // 0.001 tolerance, so a member whose end differs even slightly from the
                        // node is not counted.
                        if (data.elements[j].ln.From == pt)
                        {
                            // The two intersection points lie on opposite sides of the node; the
                            // one whose unit direction from the node matches the member's
                            // direction, within 0.001 per component, is the point on the member
                            // itself and is the one kept.
                            Vector3d t = new Vector3d(data.elements[j].ln.To - data.elements[j].ln.From);
                            Vector3d t1 = new Vector3d(tpt1 - data.elements[j].ln.From);
                            Vector3d t2 = new Vector3d(tpt2 - data.elements[j].ln.From);
                            t.Unitize();
                            t1.Unitize();
                            t2.Unitize();
                            if ((Math.Abs(t.X - t1.X) < allow) && (Math.Abs(t.Y - t1.Y) < allow) && (Math.Abs(t.Z - t1.Z) < allow))
                            {
                                PointJoint.Add(tpt1, p);
                            }
                            else if ((Math.Abs(t.X - t2.X) < allow) && (Math.Abs(t.Y - t2.Y) < allow) && (Math.Abs(t.Z - t2.Z) < allow))
                            {
                                PointJoint.Add(tpt2, p);
                            }
                        }
                        // The same test from the J end, with the direction reversed to point back
                        // along the member.
                        if (data.elements[j].ln.To == pt)
                        {
                            Vector3d t = new Vector3d(data.elements[j].ln.From - data.elements[j].ln.To);
                            Vector3d t1 = new Vector3d(tpt1 - data.elements[j].ln.To);
                            Vector3d t2 = new Vector3d(tpt2 - data.elements[j].ln.To);
                            t.Unitize();
                            t1.Unitize();
                            t2.Unitize();
                            if ((Math.Abs(t.X - t1.X) < allow) && (Math.Abs(t.Y - t1.Y) < allow) && (Math.Abs(t.Z - t1.Z) < allow))
                            {
                                PointJoint.Add(tpt1, p);
                            }
                            else if ((Math.Abs(t.X - t2.X) < allow) && (Math.Abs(t.Y - t2.Y) < allow) && (Math.Abs(t.Z - t2.Z) < allow))
                            {
                                PointJoint.Add(tpt2, p);
                            }
                        }
                    }

                }
                // With two or more points, a line is added for every ordered pair k ≠ l, so each
                // pair appears in both directions: 3 members meeting at a node give 6 lines, and a
                // single member gives none.
                if (PointJoint.Branch(p).Count > 1)
                {
                    for (k = 0; k < PointJoint.Branch(p).Count; k++)
                    {
                        for (l = 0; l < PointJoint.Branch(p).Count; l++)
                        {
                            if (k != l)
                            {
                                LineJoint.Add(new Line(PointJoint[p, k], PointJoint[p, l]), p);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region オーバーライド変数（引数も）
        /// <summary>
        /// Gathers every load case name used by point, distributed, pressure and in-plane loads,
        /// then returns them de-duplicated and sorted with the default string comparison; with no
        /// loads it returns an empty list.
        /// </summary>
        private List<string> CollectAssignedLoadCaseNames()
        {
            List<string> tmp = new List<string>();

            //集中線荷重
            foreach (var element in data.Pload)
            {
                tmp.Add(element.LoadCase);
            }

            //等分布線荷重
            foreach (var element in data.Uload)
            {
                tmp.Add(element.LoadCase);
            }

            //面荷重
            foreach (var element in data.Presload)
            {
                tmp.Add(element.LoadCase);
            }

            //面内配置荷重
            foreach (var element in data.Fload)
            {
                // In-plane loads hold no case name directly; each matching LoadList entry by name
                // contributes the items of p at indices 0, 3, 6 and so on. For p = [A, x, y, B, x,
                // y], A and B are added.
                foreach (var item in data.LoadList)
                {
                    if (item.name == element.LoadName)
                    {
                        for (var i = 0; i < item.p.Count; i++)
                        {
                            if (i % 3 == 0)
                            {
                                tmp.Add(item.p[i]);
                            }

                        }
                    }
                }
            }
            // Distinct runs before Sort, so a case used by several load kinds appears once.
            var returnValue = tmp.Distinct().ToList();
            returnValue.Sort();

            return returnValue;
        }

        /// <summary>
        /// 4点からメッシュを生成する
        /// </summary>
        Mesh CreateMeshFromPoints(Point3d point1, Point3d point2, Point3d point3, Point3d point4)
        {
            // Builds a single quad face over the four points in the order given; that order sets
            // the face winding and so the side its normal faces.
            Mesh mesh = new Mesh();
            MeshFace face = new MeshFace();
            face.A = 0; face.B = 1; face.C = 2; face.D = 3;
            mesh.Vertices.Add(point1);
            mesh.Vertices.Add(point2);
            mesh.Vertices.Add(point3);
            mesh.Vertices.Add(point4);
            mesh.Faces.AddFace(face);

            return mesh;
        }
        /// <summary>
        /// 3点からメッシュを生成する
        /// </summary>
        Mesh CreateMeshFrom3Points(Point3d point1, Point3d point2, Point3d point3)
        {
            Mesh mesh = new Mesh();
            MeshFace face = new MeshFace();
            // Setting D equal to C marks the face as a triangle in RhinoCommon, so only three
            // vertices are added and the face is not read as a quad.
            face.A = 0; face.B = 1; face.C = 2; face.D = 2;
            mesh.Vertices.Add(point1);
            mesh.Vertices.Add(point2);
            mesh.Vertices.Add(point3);
            mesh.Faces.AddFace(face);

            return mesh;
        }
        #endregion
    }
}
