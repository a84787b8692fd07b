using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Removes duplicate points in place, sorts the survivors by Z, then Y, then X, and numbers
        /// them in that order as the model nodes. Nodes closer than co_length to another node get
        /// the distance flag, and each such pair is written to DistanceLog.
        /// </summary>
        public void SetNodes(ref List<Point3d> pointAll)
        {
            int i, j;
            int np = pointAll.Count;
            for (i = 0; i < np; i++)
            {
                for (j = i + 1; j < np; j++)
                {
                    if (CheckDuplicatePoint(pointAll[i], pointAll[j]))
                    {
                        pointAll.RemoveAt(j);
                        np--; j--;
                    }
                }
            }
            //pointAllをZ,Y,Xで昇順にソート
            var pointAllSorted = pointAll.OrderBy(p => p.Z).ThenBy(p => p.Y).ThenBy(p => p.X).ToList();
            points = pointAllSorted;

            //節点間距離の確認
            DistanceLog.Clear();
            var isNear = new bool[pointAllSorted.Count];
            for (i = 0; i < pointAllSorted.Count; i++)
            {
                // The list is sorted by Z, so no later point can be nearer once Z alone is too far.
                for (j = i + 1; j < pointAllSorted.Count && pointAllSorted[j].Z - pointAllSorted[i].Z < co_length; j++)
                {
                    double L = pointAllSorted[i].DistanceTo(pointAllSorted[j]);
                    if (L < co_length)
                    {
                        isNear[i] = isNear[j] = true;
                        DistanceLog.Add("節点" + (i + 1) + "と節点" + (j + 1) + "の距離が" + Math.Round(L, 4) + "mです。");
                    }
                }
            }

            for (i = 0; i < pointAllSorted.Count; i++)
            {
                // The floor is the first level at or above the node, as for the joint nodes.
                int floorNo = 0;
                for (j = 0; j < data.floors.Count; j++)
                {
                    if (pointAllSorted[i].Z <= data.floors[j].Z)
                    {
                        floorNo = j;
                        break;
                    }
                }
                data.nodes.Add(new DATA.Node(i, pointAllSorted[i].X, pointAllSorted[i].Y, pointAllSorted[i].Z, 0, floorNo, isNear[i]));
            }
            data.nNode = data.nodes.Count;
        }

        /// <summary>
        /// Index of the first node within 0.001 of p on every axis, or -1.
        /// </summary>
        private static int FindNode(List<DATA.Node> nodes, Point3d p)
        {
            const double e = 0.001;
            return nodes.FindIndex(n => Math.Abs(n.X - p.X) < e && Math.Abs(n.Y - p.Y) < e && Math.Abs(n.Z - p.Z) < e);
        }

        /// <summary>
        /// Converts the shell meshes into DATA.MeshElement entries numbered from ecount on, after
        /// the beams. meshes[i] is the one-face copy InputMeshes made of mesh_input[i]. An unknown
        /// thickness number or material name is stored as 999 and reported.
        /// </summary>
        public List<string> SetMeshes(List<Assemble_MeshModel> mesh_input, string name, ref int ecount)
        {
            List<string> messages = new List<string>();
            for (int i = 0; i < mesh_input.Count; i++)
            {
                Mesh ms = meshes[i];
                var f = ms.Faces[0];
                int a = FindNode(data.nodes, (Point3d)ms.Vertices[f.A]);
                int b = FindNode(data.nodes, (Point3d)ms.Vertices[f.B]);
                int c = FindNode(data.nodes, (Point3d)ms.Vertices[f.C]);
                // indexD -1 marks a triangle.
                int d = f.IsQuad ? FindNode(data.nodes, (Point3d)ms.Vertices[f.D]) : -1;

                int thickNo = mesh_input[i].no;
                if (!ThickList.Any(t => t.thickNo == thickNo))
                {
                    thickNo = 999;
                    messages.Add(EelWarningMessage.NotAssignedSectionNameInMeshElement);
                }
                int m = MaterialList.FindIndex(x => x.name == mesh_input[i].mat);
                if (m == -1)
                {
                    messages.Add(EelWarningMessage.NotAssignedMaterialNameInMeshElement);
                }

                var element = new DATA.MeshElement(ecount, a, b, c, d, mesh_input[i].mat, thickNo, mesh_input[i].rad, mesh_input[i].type, ms,
                    mesh_input[i].group, mesh_input[i].userText, mesh_input[i].color, mesh_input[i].IsColorSpecified);
                element.mat_no = m == -1 ? 999 : MaterialList[m].no;
                data.meshelements.Add(element);
                ecount++;
            }
            return messages;
        }

        /// <summary>
        /// Converts the springs into DATA.SpringElement entries between the nodes at their ends,
        /// numbered from scount on.
        /// </summary>
        public void SetSprings(List<Assemble_SpringModel> spring_input, string name, ref int scount)
        {
            for (int i = 0; i < spring_input.Count; i++)
            {
                int no1 = FindNode(data.nodes, spring_input[i].ln.From);
                int no2 = FindNode(data.nodes, spring_input[i].ln.To);
                Line line = new Line(new Point3d(data.nodes[no1].X, data.nodes[no1].Y, data.nodes[no1].Z), new Point3d(data.nodes[no2].X, data.nodes[no2].Y, data.nodes[no2].Z));
                data.springelements.Add(new DATA.SpringElement(scount, no1, no2, spring_input[i].type, spring_input[i].rad, spring_input[i].stiffness, line,
                    spring_input[i].group, spring_input[i].userText));
                scount++;
            }
        }

        /// <summary>
        /// Converts the joint lines into data.jointElements on the joint nodes. The name is looked
        /// up in JointList and the material in MaterialList; an unknown one is stored as 999. The
        /// joint code sets the end fixities as for beams: 0 fixed-fixed, 1 pin-fixed, 2 fixed-pin,
        /// 3 pin-pin (JointYI/ZI at the start, JointYJ/ZJ at the end).
        /// </summary>
        public void SetJoints(List<Assemble_JointModel> joint_input, string name, ref int jcount)
        {
            for (int i = 0; i < joint_input.Count; i++)
            {
                var joint = joint_input[i];
                int no1 = FindNode(data.jointNodes, joint.ln.From);
                int no2 = FindNode(data.jointNodes, joint.ln.To);
                Line line = new Line(new Point3d(data.jointNodes[no1].X, data.jointNodes[no1].Y, data.jointNodes[no1].Z),
                    new Point3d(data.jointNodes[no2].X, data.jointNodes[no2].Y, data.jointNodes[no2].Z));
                double ji = (joint.joint == 1 || joint.joint == 3) ? 0.0 : 1.0;
                double jj = (joint.joint == 2 || joint.joint == 3) ? 0.0 : 1.0;
                int flrNo = Math.Max(data.jointNodes[no1].floorNo, data.jointNodes[no2].floorNo);

                var element = new DATA.Element(jcount, no1, no2, line.Length, joint.mat, joint.name, joint.rad, ji, jj, ji, jj,
                    joint.type, joint.structure_type, line, joint.position, joint.group, flrNo, joint.userText, -1);
                int s = JointList.FindIndex(x => x.name == joint.name);
                int m = MaterialList.FindIndex(x => x.name == joint.mat);
                element.sec_no = s == -1 ? 999 : JointList[s].no;
                element.mat_no = m == -1 ? 999 : MaterialList[m].no;
                element.offsetStart = new double[3];
                element.offsetEnd = new double[3];
                data.jointElements.Add(element);
                jcount++;
            }
        }
    }
}
