/*
 * Builds the frame model and its viewport labels from Grasshopper inputs, all through the shared
 * `data` object. SetJointNodes removes duplicate input points, sorts them and turns them into
 * joint nodes with floor numbers. SetElements, SetBoundaries and SetFloorLoadNumber match beam
 * ends, supports and floor-load points to `data.nodes` by coordinate tolerance, and they find
 * nothing until that list is filled. SetGroup collects node and element identifiers into grid,
 * floor, structure and boundary groups. SetDisplay rebuilds parallel text and point lists for
 * every label kind and hands them to `data` for drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Windows;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Geometry.Collections;
using System.Drawing;
using RCBeam;
using RCColumn;

namespace EEL
{
    /// <summary>
    /// If EEL saved data, It created Assemble component automatically.
    /// Assemble component can be used visualization and analysis.
    /// </summary>
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Matches each support to a node by a per-axis box test (|dx|, |dy| and |dz| each under
        /// EPS). For example, a support at (1.0005, 2, 0) matches a node at (1, 2, 0), because
        /// 0.0005 &lt; 0.001. Matched supports are appended to data.boundaries, which is not
        /// cleared first, with their six restraint flags converted to int. The points parameter is
        /// not read.
        /// </summary>
        public void SetBoundaries(List<BoundaryComponent.EEL_Boundary> boundary_input, List<Point3d> points)
        {
            //境界条件の取り込み
            int kk, ii;
            Point3d p;
            int nodeno = 0;
            double EPS = 0.001;
            // nodeno is reset for each support. A support that matches no node is skipped.
            for (kk = 0; kk < boundary_input.Count; kk++)
            {
                p = boundary_input[kk].pt;
                nodeno = -1;

                //境界条件の座標は節点と一致するようにせよ
                for (ii = 0; ii < data.nNode; ii++)
                {
                    // There is no break here, so if several nodes fall within tolerance, the last
                    // one in node order wins.
                    if (Math.Abs(p.X - data.nodes[ii].X) < EPS
                        && Math.Abs(p.Y - data.nodes[ii].Y) < EPS
                        && Math.Abs(p.Z - data.nodes[ii].Z) < EPS)
                    {
                        nodeno = ii;
                    }

                }
                // An unmatched support produces no boundary and no message, so the count of
                // boundaries can be smaller than boundary_input.Count.
                if (nodeno == -1) continue;
                data.boundaries.Add(new DATA.Boundary
                    (nodeno,
                    Convert.ToInt32(boundary_input[kk].dx),
                    Convert.ToInt32(boundary_input[kk].dy),
                    Convert.ToInt32(boundary_input[kk].dz),
                    Convert.ToInt32(boundary_input[kk].rx),
                    Convert.ToInt32(boundary_input[kk].ry),
                    Convert.ToInt32(boundary_input[kk].rz)));
            }
            // Sorts by node index so later loops over boundaries run in node order; OrderBy is
            // stable, so two supports on the same node keep their input order.
            data.boundaries = data.boundaries.OrderBy(x => x.No).ToList();
        }

        /// <summary>
        /// Rebuilds every label list from scratch. Each text list and its point list grow together,
        /// one Add each, so index k of a text list labels index k of its point list; any new label
        /// must be added to both. Node, beam and mesh labels are shown 1-based (No + 1), while wall
        /// and spring labels show No as stored.
        /// </summary>
        public void SetDisplay()
        {
            points.Clear();
            lines.Clear();
            walls.Clear();

            int i;

            //点情報の取得
            for (i = 0; i < data.nNode; i++)
            {
                // points is refilled in data.nodes order, because node_point and boundary_point
                // below pick entries by node index.
                points.Add(new Point3d(data.nodes[i].X, data.nodes[i].Y, data.nodes[i].Z));
            }

            //線の取得(梁要素)
            for (i = 0; i < data.nElement; i++)
            {
                var p = new Point3d(data.nodes[data.elements[i].I].X, data.nodes[data.elements[i].I].Y, data.nodes[data.elements[i].I].Z);
                var q = new Point3d(data.nodes[data.elements[i].J].X, data.nodes[data.elements[i].J].Y, data.nodes[data.elements[i].J].Z);
                lines.Add(new Line(p, q));
            }

            //面の取得(要素)
            for (i = 0; i < data.wallelements.Count; i++)
            {
                // Adds the wall's srf object itself to walls; nothing is copied or rebuilt here.
                walls.Add(data.wallelements[i].srf);
            }

            // 節点情報のテキスト
            node_point.Clear();
            node_text.Clear();
            for (i = 0; i < data.nNode; i++)
            {
                // The 1-based label means node 0 is shown as "1".
                node_text.Add((data.nodes[i].No + 1).ToString());
                node_point.Add(points[i]);
            }

            //要素情報のテキスト
            element_point.Clear();
            element_text.Clear();

            // x, y and z are scratch values reused by every midpoint loop below.
            double x, y, z;
            //梁要素
            for (i = 0; i < data.nElement; i++)
            {
                x = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                y = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                z = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;

                element_text.Add((data.elements[i].No + 1).ToString());
                element_point.Add(new Point3d(x, y, z));
            }
            //meshテキストデータ
            for (i = 0; i < data.nMesh; i++)
            {
                // Mesh labels have no I/J nodes, so they are placed at the point returned by
                // CentrePointMesh for the element's mesh.
                element_text.Add((data.meshelements[i].No + 1).ToString());
                element_point.Add(CentrePointMesh(data.meshelements[i].ms));
            }

            //壁要素
            for (i = 0; i < data.wallelements.Count; i++)
            {
                x = (data.nodes[data.wallelements[i].I].X + data.nodes[data.wallelements[i].J].X) / 2;
                y = (data.nodes[data.wallelements[i].I].Y + data.nodes[data.wallelements[i].J].Y) / 2;
                z = (data.wallelements[i].Z2 + data.wallelements[i].Z1) / 2;

                element_text.Add(data.wallelements[i].No.ToString());
                element_point.Add(new Point3d(x, y, z));
            }

            //バネ要素
            spring_point.Clear();
            spring_text.Clear();
            for (i = 0; i < data.nSpring; i++)
            {
                // Springs are labelled at the midpoint of their two nodes, using the same scheme
                // as beams.
                x = (data.nodes[data.springelements[i].I].X + data.nodes[data.springelements[i].J].X) / 2;
                y = (data.nodes[data.springelements[i].I].Y + data.nodes[data.springelements[i].J].Y) / 2;
                z = (data.nodes[data.springelements[i].I].Z + data.nodes[data.springelements[i].J].Z) / 2;

                spring_text.Add(data.springelements[i].No.ToString());
                spring_point.Add(new Point3d(x, y, z));
            }

            material_point.Clear();
            material_text.Clear();
            //材料情報のテキスト
            for (i = 0; i < data.nElement; i++)
            {
                x = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                y = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                z = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;

                // Material labels follow the same element order as element labels: beams, then
                // meshes, then walls.
                material_text.Add(data.elements[i].Mat.ToString());
                material_point.Add(new Point3d(x, y, z));
            }

            //メッシュ部材の材料情報
            for (i = 0; i < data.nMesh; i++)
            {
                material_text.Add(data.meshelements[i].Mat.ToString());
                material_point.Add(CentrePointMesh(data.meshelements[i].ms));
            }

            for (i = 0; i < data.wallelements.Count; i++)
            {
                x = (data.nodes[data.wallelements[i].I].X + data.nodes[data.wallelements[i].J].X) / 2;
                y = (data.nodes[data.wallelements[i].I].Y + data.nodes[data.wallelements[i].J].Y) / 2;
                z = (data.wallelements[i].Z2 + data.wallelements[i].Z1) / 2;

                material_text.Add(data.wallelements[i].Mat.ToString());
                material_point.Add(new Point3d(x, y, z));
            }

            //断面情報のテキスト
            section_point.Clear();
            section_text.Clear();
            for (i = 0; i < data.nElement; i++)
            {
                x = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                y = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                z = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;
                // Beams show their section name Sec, while meshes below show their thickness
                // instead.
                section_text.Add(data.elements[i].Sec);
                section_point.Add(new Point3d(x, y, z));
            }

            //メッシュの断面情報
            for (i = 0; i < data.nMesh; i++)
            {
                section_text.Add(data.meshelements[i].Thick.ToString());
                section_point.Add(CentrePointMesh(data.meshelements[i].ms));
            }

            for (i = 0; i < data.wallelements.Count; i++)
            {
                x = (data.nodes[data.wallelements[i].I].X + data.nodes[data.wallelements[i].J].X) / 2;
                y = (data.nodes[data.wallelements[i].I].Y + data.nodes[data.wallelements[i].J].Y) / 2;
                z = (data.wallelements[i].Z2 + data.wallelements[i].Z1) / 2;
                section_text.Add(data.wallelements[i].Sec);
                section_point.Add(new Point3d(x, y, z));
            }

            //境界条件のテキスト
            boundary_point.Clear();
            boundary_text.Clear();
            joint_point.Clear();
            joint_text.Clear();
            backlingLength_text.Clear();
            backlingLength_point.Clear();

            bool isXYZfixed;
            bool isRXRYRZfixed;
            for (i = 0; i < data.nBound; i++)
            {
                // Only a flag value of exactly 1 counts as fixed. Flags 1,1,1,1,1,1 give "■";
                // 1,1,1,0,0,0 give "△"; anything with a free translation, such as 1,1,0,1,1,1,
                // gives "△＿".
                isXYZfixed = (data.boundaries[i].X == 1 && data.boundaries[i].Y == 1 && data.boundaries[i].Z == 1);
                isRXRYRZfixed = (data.boundaries[i].RX == 1 && data.boundaries[i].RY == 1 && data.boundaries[i].RZ == 1);

                if (isXYZfixed && isRXRYRZfixed) boundary_text.Add("■");
                else if (isXYZfixed & !isRXRYRZfixed) boundary_text.Add("△");
                else boundary_text.Add("△＿");

                // Indexes points by the boundary's node number, so points must still be in
                // data.nodes order at this step.
                boundary_point.Add(points[data.boundaries[i].No]);
            }

            //jointの取り込み
            Func<double, string> Judgment = value =>
            {
                // Classifies a joint stiffness factor: exactly 0 is Pin, exactly 1 is Rigid, and
                // any other number, such as 0.5, 2 or -1, is SemiRigid. For NaN all three tests
                // are false, so it falls through to Rigid.
                if (value == 0) return "Pin";
                else if (value < 1 || value > 1) return "SemiRigid";
                else return "Rigid";
            };
            // Walks data.elements.Count rather than nElement and builds joint markers and buckling
            // labels in the same pass.
            for (i = 0; i < data.elements.Count; i++)
            {
                // Markers are set 0.2 along the member from each end: for ln from (0,0,0) to
                // (5,0,0), the markers go at (0.2,0,0) and (4.8,0,0).
                var cubeSize = 0.2;//四角の大きさ
                var start = data.elements[i].ln.From;
                var end = data.elements[i].ln.To;

                var vx = end.X - start.X;
                var vy = end.Y - start.Y;
                var vz = end.Z - start.Z;

                Vector3d ijVec;
                // For a zero-length ln, magV is 0, so the unit vector, and with it both marker
                // points, become NaN.
                var magV = Math.Pow(vx * vx + vy * vy + vz * vz, 0.5);
                ijVec = new Vector3d(vx / magV, vy / magV, vz / magV);

                var center_i = start + cubeSize * ijVec;
                var center_j = end - cubeSize * ijVec;

                double y_i = data.elements[i].JointYI, y_j = data.elements[i].JointYJ,
                    z_i = data.elements[i].JointZI, z_j = data.elements[i].JointZJ;
                var yjoint_i = Judgment(y_i); var zjoint_i = Judgment(z_i);
                var yjoint_j = Judgment(y_j); var zjoint_j = Judgment(z_j);

                // At each end, SemiRigid in either local axis wins over Pin, and a fully rigid end
                // gets no marker. An element can therefore add zero, one or two joint labels, and
                // joint_text does not line up with element indices.
                if (yjoint_i == "SemiRigid" || zjoint_i == "SemiRigid")
                {
                    joint_text.Add("◎");
                    joint_point.Add(center_i);
                }
                else if (yjoint_i == "Pin" || zjoint_i == "Pin")
                {
                    joint_text.Add("〇");
                    joint_point.Add(center_i);
                }
                if (yjoint_j == "SemiRigid" || zjoint_j == "SemiRigid")
                {
                    joint_text.Add("◎");
                    joint_point.Add(center_j);
                }
                else if (yjoint_j == "Pin" || zjoint_j == "Pin")
                {
                    joint_text.Add("〇");
                    joint_point.Add(center_j);
                }

                //backlingLength
                x = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                y = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                z = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;

                // Builds one line of length and buckling-length text with two decimals in the
                // current culture. For example, Length 3.5 with parameters 3.5 and 1.75 gives
                // "L:3.50m Lbx:3.50m Lby:1.75m".
                var dataBackling =
                    "L:" + String.Format("{0:F2}", data.elements[i].Length) + "m " +
                    "Lbx:" + String.Format("{0:F2}", data.elements[i].bucklingParamter[0]) + "m " +
                    "Lby:" + String.Format("{0:F2}", data.elements[i].bucklingParamter[1]) + "m";

                backlingLength_text.Add(dataBackling);
                backlingLength_point.Add(new Point3d(x, y, z));
            }

            //床番号のテキスト
            floor_point.Clear();
            floor_text.Clear();
            for (i = 0; i < data.nElement; i++)
            {
                x = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                y = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                z = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;

                // Beam floor numbers come from SetElements, which takes the higher floor of the
                // two end nodes.
                floor_text.Add(data.elements[i].floorNo.ToString());
                floor_point.Add(new Point3d(x, y, z));
            }
            for (i = 0; i < data.wallelements.Count; i++)
            {
                x = (data.nodes[data.wallelements[i].I].X + data.nodes[data.wallelements[i].J].X) / 2;
                y = (data.nodes[data.wallelements[i].I].Y + data.nodes[data.wallelements[i].J].Y) / 2;
                z = (data.wallelements[i].Z2 + data.wallelements[i].Z1) / 2;

                floor_text.Add(data.wallelements[i].floorNo.ToString());
                floor_point.Add(new Point3d(x, y, z));
            }


            // These assignments share the list objects rather than copying them, so the Clear
            // calls at the start of the next SetDisplay also empty the lists held by data.
            data.node_text = node_text;//節点情報
            data.node_point = node_point;//節点情報
            data.node_size = fontSize;//節点情報

            data.element_text = element_text;//要素情報
            data.element_point = element_point;//要素情報
            data.element_size = fontSize;//要素情報

            data.spring_text = spring_text;//バネ要素情報
            data.spring_point = spring_point;//バネ要素情報
            data.spring_size = fontSize;//バネ要素情報

            data.material_text = material_text;//材料情報
            data.material_point = material_point;//材料情報
            data.material_size = fontSize;//材料情報

            data.section_text = section_text;//断面情報
            data.section_point = section_point;//断面情報
            data.section_size = fontSize;//断面情報

            data.boundary_text = boundary_text;//境界条件
            data.boundary_point = boundary_point;//境界条件
            // Boundary labels use boundary_size, while every other label kind here uses fontSize.
            data.boundary_size = boundary_size;//境界条件

            data.joint_text = joint_text;//接合部情報
            data.joint_point = joint_point;//接合部情報
            data.joint_size = fontSize;//接合部情報

            data.floor_text = floor_text;//床情報
            data.floor_point = floor_point;//床情報
            data.floorNo_size = fontSize;//床情報

            //描画メッシュ
            data.walls = walls;//メッシュ情報
            // Publishes the wall surfaces and wallsColor together, so data.walls and
            // data.wallsColor are updated in the same call.
            data.wallsColor = wallsColor;

        }// SetDisplay処理 end

        /// <summary>
        /// Resolves each input beam to its start node, end node, section number, material number
        /// and floor in a Parallel.For. Each worker appends six-int records to its own list, and
        /// the merge step turns the records into DATA.Element objects under a lock. Each element is
        /// written to Lines at its input index, so the final order follows line_input however the
        /// threads run. Beams whose ends do not both match a node stay null and are dropped. The
        /// method returns the collected warnings and sets ecount to the new total of data.elements.
        /// </summary>
        public List<string> SetElements(List<Assemble_BeamModel> line_input, string name, ref int ecount)
        {
            //GH上の梁要素の取得
            //Lineはクラス変数-GHのインプットデータ

            double EPS = 0.0010000001; // 表示より約100分の1の精度で判定するつもりとする if (EPS < dL)
            List<string> messages = new List<string>();

            // Presized with nulls, so each iteration owns exactly one slot ii and no two
            // iterations write the same index.
            List<DATA.Element> Lines = new List<DATA.Element>(new DATA.Element[line_input.Count]);
            // Guards both messages and the merge step, because List is written from several worker
            // threads.
            object lockobj = new object();
            System.Threading.Tasks.Parallel.For
                (0, line_input.Count,
                () => new List<int>(),
                (ii, loopstate, temp) =>
                {
                    var line_temp = line_input[ii].ln;
                    Point3d p1 = line_temp.From;
                    Point3d p2 = line_temp.To;

                    // 節点番号の取得，一致している節点が無い場合にはエラー
                    int no1 = -1;
                    int no2 = -1;
                    // Both ends are searched in one scan that stops at the first k where both have
                    // matched. If both ends fall on the same node, no1 and no2 are equal.
                    for (int k = 0; k < data.nodes.Count; k++)
                    {
                        DATA.Node aNode = data.nodes[k];
                        if (Math.Abs(aNode.X - p1.X) < EPS && Math.Abs(aNode.Y - p1.Y) < EPS && Math.Abs(aNode.Z - p1.Z) < EPS)
                        {
                            no1 = k;
                        }

                        if (Math.Abs(aNode.X - p2.X) < EPS && Math.Abs(aNode.Y - p2.Y) < EPS && Math.Abs(aNode.Z - p2.Z) < EPS)
                        {
                            no2 = k;
                        }

                        // A record is appended only when both ends are found; if the scan ends
                        // first, nothing is recorded for ii and Lines[ii] stays null.
                        if (no1 != -1 && no2 != -1)
                        {
                            temp.Add(ii);
                            temp.Add(no1);
                            temp.Add(no2);

                            int k_no = -1;
                            // Takes the first section whose name matches and stores that section's
                            // no field, not its position in SectionList.
                            for (int l_no = 0; l_no < SectionList.Count; l_no++)
                            {
                                if (line_input[ii].name == SectionList[l_no].name)
                                {
                                    k_no = SectionList[l_no].no;
                                    break;
                                }
                            }
                            // One warning is added per unmatched beam, so the same text can appear
                            // many times in the result.
                            if (k_no == -1) //モデルにない材料名が指定された場合
                            {
                                lock (lockobj)
                                {
                                    messages.Add(EelWarningMessage.NotAssignedSectionNameInBeamElement);
                                }
                            }
                            // The record order is ii, no1, no2, k_no, i, flrNo; the merge step
                            // reads the fields back by these same offsets.
                            temp.Add(k_no);

                            int i = -1;
                            for (int j = 0; j < MaterialList.Count; j++)
                            {
                                if (line_input[ii].mat == MaterialList[j].name)
                                {
                                    i = MaterialList[j].no;
                                    break;
                                }
                            }
                            if (i == -1) //モデルにない名前が指定された場合
                            {
                                lock (lockobj)
                                {
                                    messages.Add(EelWarningMessage.NotAssignedMaterialNameInBeamElement);
                                }
                            }
                            temp.Add(i);

                            //部材番号の階を判定
                            int flrNo = Math.Max(data.nodes[no1].floorNo, data.nodes[no2].floorNo);
                            temp.Add(flrNo);

                            break;
                        }
                    }

                    return temp;
                },
                (temp) =>
                {
                    lock (lockobj)
                    {
                        // Runs once per worker, with temp holding whole six-int records, so
                        // temp.Count / 6 is the number of beams that worker matched.
                        for (int iGHLine = 0; iGHLine < temp.Count / 6; iGHLine++)
                        {
                            var arr_num = 6 * iGHLine;
                            int ii = temp[arr_num + 0];
                            int no1 = temp[arr_num + 1];
                            int no2 = temp[arr_num + 2];
                            int k_no = temp[arr_num + 3];
                            int i = temp[arr_num + 4];
                            int flrNo = temp[arr_num + 5];

                            double jtyS = 0.0;
                            double jtzS = 0.0;
                            double jtyE = 0.0;
                            double jtzE = 0.0;

                            // Maps the joint code to stiffness factors for the y and z axes at the
                            // start (S) and end (E): 1.0 is shown as Rigid and 0.0 as Pin by
                            // SetDisplay. Code 0 is rigid both ways; 1 pins y; 2 pins z; 3 pins
                            // both; 4 takes all four values from jointStiffness in the order yS,
                            // zS, yE, zE; 5 and 6 take only the y or only the z values. Any other
                            // code keeps the 0.0 defaults, the same as 3.
                            if (line_input[ii].joint == 0)
                            {
                                jtyS = 1.0;
                                jtzS = 1.0;
                                jtyE = 1.0;
                                jtzE = 1.0;
                            }
                            else if (line_input[ii].joint == 1)
                            {
                                jtyS = 0.0;
                                jtzS = 1.0;
                                jtyE = 0.0;
                                jtzE = 1.0;
                            }
                            else if (line_input[ii].joint == 2)
                            {
                                jtyS = 1.0;
                                jtzS = 0.0;
                                jtyE = 1.0;
                                jtzE = 0.0;
                            }
                            else if (line_input[ii].joint == 3)
                            {
                                jtyS = 0.0;
                                jtzS = 0.0;
                                jtyE = 0.0;
                                jtzE = 0.0;
                            }
                            else if (line_input[ii].joint == 4)
                            {
                                jtyS = line_input[ii].jointStiffness[0];
                                jtzS = line_input[ii].jointStiffness[1];
                                jtyE = line_input[ii].jointStiffness[2];
                                jtzE = line_input[ii].jointStiffness[3];
                            }
                            else if (line_input[ii].joint == 5)
                            {
                                jtyS = line_input[ii].jointStiffness[0];
                                jtzS = 1.0;
                                jtyE = line_input[ii].jointStiffness[2];
                                jtzE = 1.0;
                            }
                            else if (line_input[ii].joint == 6)
                            {
                                jtyS = 1.0;
                                jtzS = line_input[ii].jointStiffness[1];
                                jtyE = 1.0;
                                jtzE = line_input[ii].jointStiffness[3];
                            }

                            // The element line is rebuilt from the matched node coordinates, so it
                            // snaps to the nodes instead of keeping the input line's endpoints.
                            Point3d p1 = new Point3d(data.nodes[no1].X, data.nodes[no1].Y, data.nodes[no1].Z);
                            Point3d p2 = new Point3d(data.nodes[no2].X, data.nodes[no2].Y, data.nodes[no2].Z);
                            Line line = new Line(p1, p2);
                            double L = line.Length;

                            double Rad = 0.0;//断面芯ズレ

                            // Fbに登録がない場合はスルー
                            if (k_no != -1)
                            {
                                // Reads entry k_no - 1, so this relies on a section's no being its
                                // 1-based position in SectionList. Rad is that section's p[10]
                                // plus the beam's own rad input.
                                Rad = SectionList[k_no - 1].p[10] + line_input[ii].rad;
                            }

                            //z軸方向ベクトルのセットと軸芯シフト距離の取得
                            double[] offsetStart = new double[3];
                            offsetStart[0] = line_input[ii].Offset[0].X;
                            offsetStart[1] = line_input[ii].Offset[0].Y;
                            offsetStart[2] = line_input[ii].Offset[0].Z;
                            double[] offsetEnd = new double[3];
                            offsetEnd[0] = line_input[ii].Offset[1].X;
                            offsetEnd[1] = line_input[ii].Offset[1].Y;
                            offsetEnd[2] = line_input[ii].Offset[1].Z;

                            //仕上げ厚さの取得
                            double[] finishing = new double[4];
                            finishing[0] = line_input[ii].Finishing[0];
                            finishing[1] = line_input[ii].Finishing[1];
                            finishing[2] = line_input[ii].Finishing[2];
                            finishing[3] = line_input[ii].Finishing[3];

                            //座屈長さパラメータの取得
                            double[] bucklingParameter = new double[2];
                            bucklingParameter[0] = line_input[ii].BucklingParameter[0];
                            bucklingParameter[1] = line_input[ii].BucklingParameter[1];

                            // The element number is the input index ii, not the element's final
                            // position in data.elements. These match only when data.elements was
                            // empty before the AddRange below and no beam was left unmatched.
                            Lines[ii] = new DATA.Element(ii, no1, no2, L, line_input[ii].mat, line_input[ii].name, Rad, jtyS, jtzS, jtyE, jtzE,
                                                            line_input[ii].type, line_input[ii].structure_type, line, line_input[ii].position, line_input[ii].group, flrNo, line_input[ii].userText,
                                                            line_input[ii].ID);
                            // Both numbers stay -1 when the name was not found, which the colour
                            // step below checks for sections.
                            Lines[ii].sec_no = k_no;
                            Lines[ii].mat_no = i;
                            Lines[ii].offsetStart = offsetStart;
                            Lines[ii].offsetEnd = offsetEnd;
                            Lines[ii].finishing = finishing;
                            Lines[ii].bucklingParamter = bucklingParameter;



                            // Only beams left at White are recoloured; any other input colour
                            // leaves linesColor[ii] as it was. Yellow marks an unknown section,
                            // and otherwise the colour comes from the section's elementType. Types
                            // outside 0–16 leave the entry unchanged, and some types share a
                            // colour: 4 and 9 are both Orange, 11 and 12 are both Aqua, and 8 is
                            // Yellow, the same as an unknown section.
                            if (line_input[ii].color == System.Drawing.Color.White)
                            {
                                if (Lines[ii].sec_no == -1)
                                {
                                    linesColor[ii] = Color.Yellow;
                                }
                                else
                                {
                                    switch (SectionList[Lines[ii].sec_no - 1].elementType)
                                    {
                                        case 0:
                                            linesColor[ii] = Color.Red; break;
                                        case 1:
                                            linesColor[ii] = Color.Blue; break;
                                        case 2:
                                            linesColor[ii] = Color.GreenYellow; break;
                                        case 3:
                                            linesColor[ii] = Color.SkyBlue; break;
                                        case 4:
                                            linesColor[ii] = Color.Orange; break;
                                        case 5:
                                            linesColor[ii] = Color.Pink; break;
                                        case 6:
                                            linesColor[ii] = Color.Green; break;
                                        case 7:
                                            linesColor[ii] = Color.Purple; break;
                                        case 8:
                                            linesColor[ii] = Color.Yellow; break;
                                        case 9:
                                            linesColor[ii] = Color.Orange; break;
                                        case 10:
                                            linesColor[ii] = Color.Gray; break;
                                        case 11:
                                            linesColor[ii] = Color.Aqua; break;
                                        case 12:
                                            linesColor[ii] = Color.Aqua; break;
                                        case 13:
                                            linesColor[ii] = Color.Chocolate; break;
                                        case 14:
                                            linesColor[ii] = Color.BlanchedAlmond; break;
                                        case 15:
                                            linesColor[ii] = Color.Brown; break;
                                        case 16:
                                            linesColor[ii] = Color.DimGray; break;

                                    }
                                }
                            }
                        }
                    }
                });

            //elementsリストへの追加
            if (Lines.Contains(null))
            {
                // A single message is added however many beams were left unmatched.
                messages.Add("Beam end point does not coincide with any node.");
            }
            // Appends to any elements already in data; Where keeps the input order of the matched
            // beams.
            data.elements.AddRange(Lines.Where(e => e != null));
            // ecount is the total size of data.elements, including elements present before this
            // call.
            ecount = data.elements.Count;
            return messages;


        }
        /// <summary>
        /// For each floor load, looks up LoadIndex as the 0-based position in data.LoadList of the
        /// load with the same name; if none matches, LoadIndex keeps its old value. Each floor
        /// point is then matched to a node within 0.001 on every axis and stored as a 1-based node
        /// number. The loop runs over PointNumber.Count but reads FloorPoints[kk], so FloorPoints
        /// needs at least as many entries.
        /// </summary>
        public void SetFloorLoadNumber()
        {
            var esp = 0.001;
            for (int i = 0; i < Fload.Count; i++)
            {
                var index = data.LoadList.FindIndex(n => n.name == Fload[i].LoadName);//ロード番号を検索
                if (index != -1)
                {
                    // A name found at LoadList position 2 stores LoadIndex 2; this index is
                    // 0-based, unlike the 1-based node numbers below.
                    Fload[i].LoadIndex = index;
                }

                // ノードを指定してる場合 番号読み替えていく処理
                for (int kk = 0; kk < Fload[i].PointNumber.Count; kk++)
                {
                    for (int j = 0; j < data.nodes.Count; j++)
                    {
                        if (Math.Abs(Fload[i].FloorPoints[kk].X - data.nodes[j].X) < esp)
                        {
                            if (Math.Abs(Fload[i].FloorPoints[kk].Y - data.nodes[j].Y) < esp)
                            {
                                if (Math.Abs(Fload[i].FloorPoints[kk].Z - data.nodes[j].Z) < esp)
                                {
                                    //床荷重を指定した節点番号リスト参照
                                    Fload[i].PointNumber[kk] = j + 1;
                                    // Stops at the first node within tolerance, so here the
                                    // earliest node wins, whereas SetBoundaries keeps the last
                                    // match.
                                    break;

                                }
                            }
                        }
                    }
                }
            }//i             
        }// SetFloorLoadNumber end

        // グループ生成
        public void SetGroup()
        {
            // Grid values must match node coordinates within 1e-6, a much tighter tolerance than
            // the 0.001 used for node matching elsewhere.
            var dE = 1e-6;

            int count = 0;

            // Gridで指定したグループを生成
            // X方向の通り心
            for (int ii = 0; ii < data.GridX.Count; ii++)
            {
                // The new group is read back as GridXGroup[ii], so this relies on GridXGroup being
                // empty when the loop starts.
                data.GridXGroup.Add(new AssembleComponent.Group(data.GridX[ii].Name));
                // 節点
                for (int jj = 0; jj < data.nodes.Count; jj++)
                {
                    if ((Math.Abs(data.nodes[jj].X - data.GridX[ii].Value)) < dE)
                    {
                        // Node identifiers in every group are 1-based (No + 1).
                        data.GridXGroup[ii].NodeGroup.Add(data.nodes[jj].No + 1);
                    }
                }

                // 部材
                for (int jj = 0; jj < data.elements.Count; jj++)
                {
                    int start = data.elements[jj].I;
                    int end = data.elements[jj].J;
                    // A member joins a grid group only if both ends lie on the grid line. With
                    // grid X = 6, a beam from (6,0,3) to (6,8,3) is included, but a beam from
                    // (0,0,3) to (6,0,3) is not.
                    if ((Math.Abs(data.nodes[start].X - data.GridX[ii].Value)) < dE && (Math.Abs(data.nodes[end].X - data.GridX[ii].Value)) < dE)
                    {
                        // An element is identified by its user ID when that is not -1, and
                        // otherwise by its 1-based number No + 1; every group below uses the same
                        // rule.
                        if(data.elements[jj].ID == -1)
                        {
                            count = data.elements[jj].No + 1;
                        }
                        else
                        {
                            count = data.elements[jj].ID;
                        }
                        data.GridXGroup[ii].ElementGroup.Add(count);
                    }
                }
            }

            // Y方向の通り心
            for (int ii = 0; ii < data.GridY.Count; ii++)
            {
                // As with X, GridYGroup[ii] only refers to the group just added when GridYGroup
                // was empty at the start.
                data.GridYGroup.Add(new AssembleComponent.Group(data.GridY[ii].Name));
                // 節点
                for (int jj = 0; jj < data.nodes.Count; jj++)
                {
                    if ((Math.Abs(data.nodes[jj].Y - data.GridY[ii].Value)) < dE)
                    {
                        data.GridYGroup[ii].NodeGroup.Add(data.nodes[jj].No + 1);
                    }
                }

                // 部材
                for (int jj = 0; jj < data.elements.Count; jj++)
                {
                    int start = data.elements[jj].I;
                    int end = data.elements[jj].J;
                    if ((Math.Abs(data.nodes[start].Y - data.GridY[ii].Value)) < dE && (Math.Abs(data.nodes[end].Y - data.GridY[ii].Value)) < dE)
                    {
                        if (data.elements[jj].ID == -1)
                        {
                            count = data.elements[jj].No + 1;
                        }
                        else
                        {
                            count = data.elements[jj].ID;
                        }
                        data.GridYGroup[ii].ElementGroup.Add(count);
                    }
                }
            }

            // 床のグループを生成
            for (int ii = 0; ii < data.floors.Count; ii++)
            {
                // Floor groups are named by their index, "0", "1" and so on, in data.floors order.
                data.FloorGroup.Add(new AssembleComponent.Group(ii.ToString()));
            }

            // 床ごとに節点番号と部材番号を格納
            if(data.FloorGroup.Count != 0)
            {
                for (int ii = 0; ii < data.nodes.Count; ii++)
                {
                    // Uses floorNo directly as the list index, so every node's floorNo must lie
                    // between 0 and floors.Count - 1.
                    data.FloorGroup[data.nodes[ii].floorNo].NodeGroup.Add(data.nodes[ii].No + 1);
                }

                for (int ii = 0; ii < data.elements.Count; ii++)
                {
                    if (data.elements[ii].ID == -1)
                    {
                        count = data.elements[ii].No + 1;
                    }
                    else
                    {
                        count = data.elements[ii].ID;
                    }
                    // An element's floorNo, the higher floor of its two nodes, selects its floor
                    // group directly.
                    data.FloorGroup[data.elements[ii].floorNo].ElementGroup.Add(count);
                }
            }


            // 要素入力でグループ指定したものは構造的に分けられているとする
            for (int i = 0; i < data.elements.Count; i++)
            {
                // The first pass creates one group per distinct non-empty group name, in order of
                // first appearance; the second pass fills the groups.
                if (data.elements[i].group == "") continue;
                if (data.StructureGroup.Count == 0)
                {
                    data.StructureGroup.Add(new AssembleComponent.Group(data.elements[i].group));
                }
                else
                {
                    var geoNoGroup = data.StructureGroup.FindIndex(n => n.Name == data.elements[i].group);
                    if (geoNoGroup == -1)
                    {
                        data.StructureGroup.Add(new AssembleComponent.Group(data.elements[i].group));
                    }
                }
            }

            for (int i = 0; i < data.elements.Count; i++)
            {
                if (data.elements[i].group == "") continue;
                var geoNoGroup = data.StructureGroup.FindIndex(n => n.Name == data.elements[i].group);
                
                if (geoNoGroup != -1)
                {
                    if (data.elements[i].ID == -1)
                    {
                        count = data.elements[i].No + 1;
                    }
                    else
                    {
                        count = data.elements[i].ID;
                    }
                    data.StructureGroup[geoNoGroup].ElementGroup.Add(count);
                }
            }

            //メッシュ部材の追加
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                // A null mesh group is treated as empty and skipped. Mesh numbers (No + 1) go into
                // the same StructureGroup lists as beam identifiers, and any group name not yet
                // seen gets a new group.
                string tmpElementGroup = data.meshelements[i].group ?? "";
                if (tmpElementGroup == "") continue;

                var geoNoGroup = data.StructureGroup.FindIndex(f => f.Name == tmpElementGroup);
                if (geoNoGroup != -1)
                {
                    data.StructureGroup[geoNoGroup].ElementGroup.Add(data.meshelements[i].No + 1);
                }
                else
                {
                    data.StructureGroup.Add(new AssembleComponent.Group(tmpElementGroup));
                    data.StructureGroup.Last().ElementGroup.Add(data.meshelements[i].No + 1);
                }
            }


            for (int i = 0; i < data.springelements.Count; i++)
            {
                //バネ要素の追加
                string tmpElementGroup = data.springelements[i].group ?? "";
                if (tmpElementGroup == "") continue;

                // Spring groups go into the BoundaryGroup dictionary keyed by group name, so
                // springs sharing a name end up in one group.
                if (!data.BoundaryGroup.ContainsKey(tmpElementGroup))
                {
                    data.BoundaryGroup[tmpElementGroup] = new AssembleComponent.Group(tmpElementGroup);
                }
                data.BoundaryGroup[tmpElementGroup].ElementGroup.Add(data.springelements[i].No + 1);

            }
        }// SetGroup end   

        /// <summary>
        /// Removes duplicate points from the caller's list in place, which is why the list is
        /// passed by ref. It then sorts the remaining points by Z, then Y, then X, and creates one
        /// joint node per point, numbered in that sorted order. The pair loop also tracks the
        /// smallest distance between two remaining points, starting from a cap of 10000, in
        /// maxDistance.
        /// </summary>
        public void SetJointNodes(ref List<Point3d> pointAll)
        {
            int i, j;
            int np = pointAll.Count;

            double L;
            double maxDistance = 10000;

            for (i = 0; i < np; i++)
            {
                for (j = i + 1; j < np; j++)
                {
                    if (i != j)
                    {
                        // After RemoveAt, np and j are both decremented, so the point that slid
                        // into slot j is compared on the next pass and np stays equal to
                        // pointAll.Count.
                        if (CheckDuplicatePoint(pointAll[i], pointAll[j]))
                        {
                            pointAll.RemoveAt(j);
                            np--; j--; continue;
                        }
                        else
                        {
                            L = new Line(pointAll[i], pointAll[j]).Length;
                            if (L < maxDistance) //2点間の最短距離を取得
                            {
                                // Despite its name, maxDistance ends up holding the smallest gap
                                // between any two kept points.
                                maxDistance = L;
                            }
                        }
                    }
                }
            }
            //pointAllをZ,Y,Xで昇順にソート
            var pointAllSorted =
                pointAll.OrderBy(p => p.Z)
                .ThenBy(p => p.Y)
                .ThenBy(p => p.X)
                .ToList();
            // points is replaced by the sorted list, so node index i here matches points[i].
            points = pointAllSorted;

            var center = 50 / dimension;
            for (i = 0; i < pointAllSorted.Count; i++)
            {
                int floorNo = 0;
                for (j = 0; j < data.floors.Count; j++)
                {
                    // A point takes the first floor whose Z is at or above it. With floors at Z 0,
                    // 3 and 6, a point at 2.5 or at 3 gets floor 1, while a point at 7 matches
                    // none and keeps the default floor 0.
                    if (pointAllSorted[i].Z <= data.floors[j].Z)
                    {
                        floorNo = j;
                        break;
                    }
                }
                // The flag depends only on the model-wide smallest gap, so every node gets the
                // same isSurfaceNode value.
                var isSurfaceNode = (maxDistance < center) ? true : false;
                data.jointNodes.Add(new DATA.Node(i, pointAllSorted[i].X, pointAllSorted[i].Y, pointAllSorted[i].Z, 0, floorNo, isSurfaceNode));
            }

            // Set after the loop, so nJointNode counts every entry in jointNodes, including any
            // present before this call.
            data.nJointNode = data.jointNodes.Count;
        }
    }


}//namespace end
