/*
 * Turns the model's load definitions into nodal forces and sums them into the global load vector.
 * SetLoad handles gravity loads, point loads, member end forces and pressure loads in that order.
 * For each of these, a load applies only when its LoadCase appears in LoadCaseList, and it is
 * scaled by that case's entry in LoadCaseParameterList; it adds one Force per loaded node to
 * data.forces. Pressure loads are computed in parallel into a pre-sized buffer and merged
 * afterwards. The GetEquivalent overloads turn a uniform surface load on a triangle or quad into
 * 18 or 24 nodal components. The last loop maps each force's six components through data.dIndex
 * into data.tf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATA;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Only appends to data.forces and adds into data.tf, clearing neither. Any forces already
        /// in data.forces are assembled into tf again, and tf accumulates on top of its current
        /// values.
        /// </summary>
        public void SetLoad()
        {
            // Half-width of the per-axis box within which a point load snaps to a node, measured
            // in units already multiplied by dimension.
            const double tolerance = 0.1;

            // 自重
            for (var i = 0; i < data.Gload.Count; i++)
            {
                for (int c = 0; c < LoadCaseList.Count; c++)
                {
                    // A load whose LoadCase matches several entries in LoadCaseList is applied
                    // once per match, each time with that entry's factor. A load matching no entry
                    // contributes nothing.
                    if (data.Gload[i].LoadCase != LoadCaseList[c]) continue;

                    for (int j = 0; j < data.meshelements.Count; j++)
                    {
                        // Takes the first ThickList entry whose thickNo equals the element's
                        // thick_no. If none matches, indexing the empty list throws.
                        var thick = data.ThickList.Where(x => x.thickNo == data.meshelements[j].thick_no).ToList()[0].thickM;
                        // mat_no is 1-based, so material 1 is materials[0].
                        var rho = data.materials[data.meshelements[j].mat_no - 1].Rho;
                        var meshele = data.meshelements[j];

                        //triangle
                        if (meshele.ms.Faces[0].IsTriangle)
                        {
                            double[] node1 = new double[3] { data.nodes[meshele.indexA].X, data.nodes[meshele.indexA].Y, data.nodes[meshele.indexA].Z };
                            double[] node2 = new double[3] { data.nodes[meshele.indexB].X, data.nodes[meshele.indexB].Y, data.nodes[meshele.indexB].Z };
                            double[] node3 = new double[3] { data.nodes[meshele.indexC].X, data.nodes[meshele.indexC].Y, data.nodes[meshele.indexC].Z };

                            // t and v are two edges of the triangle sharing node1; the length of
                            // their cross product is twice the triangle's area.
                            var t = new double[3];
                            var v = new double[3];
                            for (int k = 0; k < 3; k++)
                            {
                                t[k] = node1[k] - node3[k];
                                v[k] = node2[k] - node1[k];
                            }

                            var normal = new double[3];
                            normal[0] = -v[1] * t[2] + t[1] * v[2];
                            normal[1] = -v[2] * t[0] + t[2] * v[0];
                            normal[2] = -v[0] * t[1] + t[0] * v[1];
                            // Example: nodes (0,0,0), (2,0,0), (0,2,0) give t=(0,-2,0), v=(2,0,0),
                            // normal=(0,0,4) and area 2.
                            var area = Math.Sqrt(normal[0] * normal[0] + normal[1] * normal[1] + normal[2] * normal[2]) * 0.5;

                            // The element weight thick*rho*area is multiplied by the gravity
                            // component and the case factor, then split equally over the three
                            // corners. For example, area 2, thick 0.2, rho 24, GravityVector.Z -1
                            // and factor 1 give gz=-3.2 per node. Coordinates here are not
                            // multiplied by dimension.
                            var gx = data.Gload[i].GravityVector.X * thick * rho * area * LoadCaseParameterList[c] / 3;
                            var gy = data.Gload[i].GravityVector.Y * thick * rho * area * LoadCaseParameterList[c] / 3;
                            var gz = data.Gload[i].GravityVector.Z * thick * rho * area * LoadCaseParameterList[c] / 3;

                            data.forces.Add(new Force(meshele.indexA, gx, gy, gz, 0, 0, 0));
                            data.forces.Add(new Force(meshele.indexB, gx, gy, gz, 0, 0, 0));
                            data.forces.Add(new Force(meshele.indexC, gx, gy, gz, 0, 0, 0));
                        }
                        //rectangle
                        if (meshele.ms.Faces[0].IsQuad)
                        {
                            var indexes = new int[] { 0, 1, 2 };
                            double[] node1 = new double[3] { data.nodes[meshele.indexA].X, data.nodes[meshele.indexA].Y, data.nodes[meshele.indexA].Z };
                            double[] node2 = new double[3] { data.nodes[meshele.indexB].X, data.nodes[meshele.indexB].Y, data.nodes[meshele.indexB].Z };
                            double[] node3 = new double[3] { data.nodes[meshele.indexC].X, data.nodes[meshele.indexC].Y, data.nodes[meshele.indexC].Z };
                            double[] node4 = new double[3] { data.nodes[meshele.indexD].X, data.nodes[meshele.indexD].Y, data.nodes[meshele.indexD].Z };

                            // The quad is split along the node1-node3 diagonal. S1 comes from
                            // edges node1→node2 and node2→node3, and S2 from node3→node4 and
                            // node4→node1. A unit square gives 0.5+0.5=1.
                            var dx1 = indexes.Select(k => node2[k] - node1[k]).ToList();
                            var dy1 = indexes.Select(k => node3[k] - node2[k]).ToList();
                            var dz1 = indexes.Select(k => node4[k] - node3[k]).ToList();
                            var ea1 = indexes.Select(k => node1[k] - node4[k]).ToList();
                            double S1 = Math.Sqrt(Math.Pow(dx1[1] * dy1[2] - dx1[2] * dy1[1], 2) + Math.Pow(dx1[2] * dy1[0] - dx1[0] * dy1[2], 2) + Math.Pow(dx1[0] * dy1[1] - dx1[1] * dy1[0], 2)) / 2;
                            double S2 = Math.Sqrt(Math.Pow(dz1[1] * ea1[2] - dz1[2] * ea1[1], 2) + Math.Pow(dz1[2] * ea1[0] - dz1[0] * ea1[2], 2) + Math.Pow(dz1[0] * ea1[1] - dz1[1] * ea1[0], 2)) / 2;
                            double S = S1 + S2;

                            // Weight is spread as a quarter per corner, whatever the quad's shape.
                            var gx = data.Gload[i].GravityVector.X * thick * rho * S * LoadCaseParameterList[c] / 4;
                            var gy = data.Gload[i].GravityVector.Y * thick * rho * S * LoadCaseParameterList[c] / 4;
                            var gz = data.Gload[i].GravityVector.Z * thick * rho * S * LoadCaseParameterList[c] / 4;

                            data.forces.Add(new Force(meshele.indexA, gx, gy, gz, 0, 0, 0));
                            data.forces.Add(new Force(meshele.indexB, gx, gy, gz, 0, 0, 0));
                            data.forces.Add(new Force(meshele.indexC, gx, gy, gz, 0, 0, 0));
                            data.forces.Add(new Force(meshele.indexD, gx, gy, gz, 0, 0, 0));
                        }
                    }
                }
            }

            for (var i = 0; i < data.Pload.Count; i++)
            {
                for (int c = 0; c < LoadCaseList.Count; c++)
                {
                    if (data.Pload[i].LoadCase != LoadCaseList[c]) continue;

                    var point = new Point3d
                    {
                        X = data.Pload[i].Points.X * dimension,
                        Y = data.Pload[i].Points.Y * dimension,
                        Z = data.Pload[i].Points.Z * dimension
                    };

                    // Each matching node gets forces scaled by dimension and moments scaled by
                    // dimension squared, both multiplied by the case factor.
                    for (var j = 0; j < data.nodes.Count; j++)
                    {
                        // Both the load point and the node are multiplied by dimension before the
                        // per-axis test. With dimension 1000, an X gap of 0.00005 becomes 0.05 and
                        // still matches. A point near no node adds nothing. A point near several
                        // nodes adds a full copy to each, and PointNumber is left at the last
                        // match.
                        if (Math.Abs(point.X - data.nodes[j].X * dimension) < tolerance &&
                            Math.Abs(point.Y - data.nodes[j].Y * dimension) < tolerance &&
                            Math.Abs(point.Z - data.nodes[j].Z * dimension) < tolerance)
                        {
                            //節点P荷重情報 : data.Pload[i].PointNumber  (1 ベース)
                            //点荷重をどこに入力しても、近くのノードへ入力する
                            data.Pload[i].PointNumber = j + 1;

                            //節点荷重情報 : data.forces　(0 ベース)
                            //Sign : 節点_No  は data.nodes参照
                            data.forces.Add(new Force(j,
                                data.Pload[i].X * dimension * LoadCaseParameterList[c],
                                data.Pload[i].Y * dimension * LoadCaseParameterList[c],
                                data.Pload[i].Z * dimension * LoadCaseParameterList[c],
                                data.Pload[i].MX * LoadCaseParameterList[c] * dimension * dimension,
                                data.Pload[i].MY * LoadCaseParameterList[c] * dimension * dimension,
                                data.Pload[i].MZ * LoadCaseParameterList[c] * dimension * dimension));
                        }
                    }
                }
            }

            // 部材両端の材端力
            for (int i = 0; i < data.elements.Count; i++)
            {
                var element = data.elements[i];

                // T is read from Tcompo at the same index i, so Tcompo must line up one-to-one
                // with elements.
                var T = data.Tcompo[i].Trans();

                var num1 = element.I;
                var num2 = element.J;

                //Cmq : 各荷重ケースの材端力
                for (int j = 0; j < element.CMQ.Count; j++)
                {
                    var ijGlobal = element.CMQ[j].TransformToGlobal(T);

                    data.forces.Add(new Force(num1, ijGlobal[0][0], ijGlobal[0][1], ijGlobal[0][2], ijGlobal[0][3], ijGlobal[0][4], ijGlobal[0][5]));
                    // The J-end moments are negated before being applied; its forces are used as
                    // returned.
                    data.forces.Add(new Force(num2, ijGlobal[1][0], ijGlobal[1][1], ijGlobal[1][2], -ijGlobal[1][3], -ijGlobal[1][4], -ijGlobal[1][5]));

                }
            }

            int total = data.Presload.Count;
            int LCcount = LoadCaseList.Count;

            // Four slots are reserved per pressure load and load case so that each parallel
            // iteration writes only to its own blocks 4*(ii*LCcount+lc)..+3. No locking is needed
            // and no shared list is touched inside the loop.
            var ForceList = new List<Force>(new Force[4 * total * LCcount]);

            // Each iteration reads shared data but writes only its own ForceList slots. These
            // slots stay null when the pressure load's case does not match; slot 3 also stays null
            // for triangles. The merge below drops these nulls.
            System.Threading.Tasks.Parallel.For(0, total, ii =>
            {
                for (int lc = 0; lc < LCcount; lc++)
                {
                    if (data.Presload[ii].LoadCase != LoadCaseList[lc]) continue;

                    // MeshNumber is 1-based and counts line elements first: with 10 elements,
                    // MeshNumber 11 selects meshelements[0].
                    var meshele = data.meshelements[data.Presload[ii].MeshNumber - data.elements.Count - 1];
                    // dir : X = 0, Y = 1, Z = 2, RX = 3, RY = 4, RZ = 5
                    int ic = 0;  //Surface force =0, moment = 1
                    // dir 3 to 5 sets ic to 1, so GetEquivalent rotates M from global into local
                    // axes. dir 0 to 2 puts the value in Q, which GetEquivalent uses as local
                    // components. Any other dir leaves both vectors zero, which gives zero nodal
                    // forces.
                    if (data.Presload[ii].dir == 3 || data.Presload[ii].dir == 4 || data.Presload[ii].dir == 5) ic = 1;
                    var Q = new double[3] { 0, 0, 0 }.ToList();
                    var M = new double[3] { 0, 0, 0 }.ToList();

                    if (data.Presload[ii].dir == 0) Q[0] = data.Presload[ii].Value;
                    else if (data.Presload[ii].dir == 1) Q[1] = data.Presload[ii].Value;
                    else if (data.Presload[ii].dir == 2) Q[2] = data.Presload[ii].Value;

                    else if (data.Presload[ii].dir == 3) M[0] = data.Presload[ii].Value;
                    else if (data.Presload[ii].dir == 4) M[1] = data.Presload[ii].Value;
                    else if (data.Presload[ii].dir == 5) M[2] = data.Presload[ii].Value;

                    //Mesh element configuration : Sign, not number
                    //triangle
                    if (meshele.ms.Faces[0].IsTriangle)
                    {
                        int inode = meshele.indexA;
                        int jnode = meshele.indexB;
                        int knode = meshele.indexC;

                        // Unlike the gravity loop, coordinates are multiplied by dimension here.
                        // GetEquivalent divides the area-weighted load by dimension once.
                        double[] node1 = new double[3] { data.nodes[inode].X * dimension, data.nodes[inode].Y * dimension, data.nodes[inode].Z * dimension };
                        double[] node2 = new double[3] { data.nodes[jnode].X * dimension, data.nodes[jnode].Y * dimension, data.nodes[jnode].Z * dimension };
                        double[] node3 = new double[3] { data.nodes[knode].X * dimension, data.nodes[knode].Y * dimension, data.nodes[knode].Z * dimension };

                        //密度、板厚、外力情報の整理
                        var answer = GetEquivalent(ic, Q.ToArray(), M.ToArray(), node1, node2, node3);

                        var LLC = LoadCaseParameterList[lc];

                        // answer holds six components per node in the order A, B, C. Each block of
                        // six becomes one Force multiplied by the case factor.
                        ForceList[4 * (ii * LCcount + lc) + 0] = new Force(inode, answer[0] * LLC, answer[1] * LLC, answer[2] * LLC, answer[3] * LLC, answer[4] * LLC, answer[5] * LLC);
                        ForceList[4 * (ii * LCcount + lc) + 1] = new Force(jnode, answer[6] * LLC, answer[7] * LLC, answer[8] * LLC, answer[9] * LLC, answer[10] * LLC, answer[11] * LLC);
                        ForceList[4 * (ii * LCcount + lc) + 2] = new Force(knode, answer[12] * LLC, answer[13] * LLC, answer[14] * LLC, answer[15] * LLC, answer[16] * LLC, answer[17] * LLC);

                    }
                    //rectangle
                    if (meshele.ms.Faces[0].IsQuad)
                    {
                        int inode = meshele.indexA;
                        int jnode = meshele.indexB;
                        int knode = meshele.indexC;
                        int lnode = meshele.indexD;

                        double[] node1 = new double[3] { data.nodes[inode].X * dimension, data.nodes[inode].Y * dimension, data.nodes[inode].Z * dimension };
                        double[] node2 = new double[3] { data.nodes[jnode].X * dimension, data.nodes[jnode].Y * dimension, data.nodes[jnode].Z * dimension };
                        double[] node3 = new double[3] { data.nodes[knode].X * dimension, data.nodes[knode].Y * dimension, data.nodes[knode].Z * dimension };
                        double[] node4 = new double[3] { data.nodes[lnode].X * dimension, data.nodes[lnode].Y * dimension, data.nodes[lnode].Z * dimension };

                        //密度、板厚、外力情報の整理
                        var answer = GetEquivalent(ic, Q.ToArray(), M.ToArray(), node1, node2, node3, node4);

                        var LLC = LoadCaseParameterList[lc];
                        // Same layout as the triangle branch, with node D in the fourth slot and
                        // components 18 to 23.
                        ForceList[4 * (ii * LCcount + lc) + 0] = new Force(inode, answer[0] * LLC, answer[1] * LLC, answer[2] * LLC, answer[3] * LLC, answer[4] * LLC, answer[5] * LLC);
                        ForceList[4 * (ii * LCcount + lc) + 1] = new Force(jnode, answer[6] * LLC, answer[7] * LLC, answer[8] * LLC, answer[9] * LLC, answer[10] * LLC, answer[11] * LLC);
                        ForceList[4 * (ii * LCcount + lc) + 2] = new Force(knode, answer[12] * LLC, answer[13] * LLC, answer[14] * LLC, answer[15] * LLC, answer[16] * LLC, answer[17] * LLC);
                        ForceList[4 * (ii * LCcount + lc) + 3] = new Force(lnode, answer[18] * LLC, answer[19] * LLC, answer[20] * LLC, answer[21] * LLC, answer[22] * LLC, answer[23] * LLC);

                    }
                }
            });

            // Merging in index order keeps the order of data.forces the same regardless of how
            // threads were scheduled.
            for(int i = 0;i < ForceList.Count; i++)
            {
                if (ForceList[i] != null) data.forces.Add(ForceList[i]);
            }

            data.nForce = data.forces.Count;
            for (int i = 0; i < data.nForce; i++)
            {
                // A node number times six gives its first degree of freedom. dIndex maps each
                // degree of freedom to a row of tf, or to -1, in which case that component is
                // dropped. Several forces on one node sum into the same rows.
                var nt = data.forces[i].No * 6;
                if (data.dIndex[nt + 0] != -1) data.tf[data.dIndex[nt + 0]] += data.forces[i].X;
                if (data.dIndex[nt + 1] != -1) data.tf[data.dIndex[nt + 1]] += data.forces[i].Y;
                if (data.dIndex[nt + 2] != -1) data.tf[data.dIndex[nt + 2]] += data.forces[i].Z;
                if (data.dIndex[nt + 3] != -1) data.tf[data.dIndex[nt + 3]] += data.forces[i].RX;
                if (data.dIndex[nt + 4] != -1) data.tf[data.dIndex[nt + 4]] += data.forces[i].RY;
                if (data.dIndex[nt + 5] != -1) data.tf[data.dIndex[nt + 5]] += data.forces[i].RZ;
            }


        }

        /// <summary>
        /// Converts a uniform load on a triangle into 18 global nodal components, six per node.
        /// With lorg 1, qglobal is rotated by the top-left 3x3 block of localMatrix and written
        /// into qlocal, overwriting the caller's array; otherwise qlocal is used as given. Each
        /// node gets a third of qlocal times area, divided by dimension, in its three translational
        /// slots. The result is the transpose of localMatrix applied to that vector.
        /// </summary>
        public List<double> GetEquivalent(int lorg, double[] qlocal, double[] qglobal, double[] node1, double[] node2, double[] node3)
        {
            (List<List<double>> localMatrix, double area) = TransformMatrix(node1, node2, node3);
            // nq is the local load vector; its rotational slots 3-5, 9-11 and 15-17 stay zero.
            var nq = new List<double>(new double[18]);

            //メンブレン力の基底
            if (lorg == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    double sum = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        sum += localMatrix[i][j] * qglobal[j];
                    }
                    qlocal[i] = sum;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // 3*(i*2) equals 6*i, so node i's slots start at 0, 6 and 12. Example: area
                    // 1.5, dimension 1 and qlocal[2]=2 put 1.0 in slots 2, 8 and 14.
                    nq[3 * (i * 2) + j] = qlocal[j] * area / 3 / dimension;
                }
            }

            var equivalentForce = new List<double>(new double[18]);
            for (int J = 0; J < 3 * 6; J++)
            {
                double sum = 0.0;
                for (int I = 0; I < 3 * 6; I++)
                {
                    // Indexing [I][J] multiplies by the transpose of localMatrix, mapping local
                    // components to global. localMatrix must therefore be at least 18 by 18.
                    sum += localMatrix[I][J] * nq[I];
                }
                equivalentForce[J] = sum;
            }

            return equivalentForce;
        }
        /// <summary>
        /// Quad counterpart of the triangle overload. Area S is the sum of the two triangles on
        /// either side of the node1-node3 diagonal. Each node gets a quarter of qlocal times S,
        /// divided by dimension, and applying the transpose of mmm yields 24 global components.
        /// </summary>
        public List<double> GetEquivalent(int lorg, double[] qlocal, double[] qglobal, double[] node1, double[] node2, double[] node3, double[] node4)
        {
            var indexes = new int[] { 0, 1, 2 };

            List<List<double>> mmm = TransformMatrix(node1, node2, node3, node4);
            List<List<double>> lll = Position(node1, node2, node3, node4, mmm);

            var dx1 = indexes.Select(i => node2[i] - node1[i]).ToList();
            var dy1 = indexes.Select(i => node3[i] - node2[i]).ToList();
            var dz1 = indexes.Select(i => node4[i] - node3[i]).ToList();
            var ea1 = indexes.Select(i => node1[i] - node4[i]).ToList();
            double S1 = 0.5 * Math.Sqrt(Math.Pow(dx1[1] * dy1[2] - dx1[2] * dy1[1], 2) + Math.Pow(dx1[2] * dy1[0] - dx1[0] * dy1[2], 2) + Math.Pow(dx1[0] * dy1[1] - dx1[1] * dy1[0], 2));
            double S2 = 0.5 * Math.Sqrt(Math.Pow(dz1[1] * ea1[2] - dz1[2] * ea1[1], 2) + Math.Pow(dz1[2] * ea1[0] - dz1[0] * ea1[2], 2) + Math.Pow(dz1[0] * ea1[1] - dz1[1] * ea1[0], 2));
            double S = S1 + S2;

            var nq = new List<double>(new double[24]);
            // As in the triangle overload, lorg 1 overwrites the caller's qlocal with the top-left
            // 3x3 block of mmm times qglobal.
            if (lorg == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    double sum = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        sum += mmm[i][j] * qglobal[j];
                    }
                    qlocal[i] = sum;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Example: S 2, dimension 1 and qlocal[0]=4 put 2 in slots 0, 6, 12 and 18.
                    nq[6 * i + j] = qlocal[j] * S / 4 / dimension;
                }
            }
            var equivalentForce = new List<double>(new double[24]);
            for (int i = 0; i < 24; i++)
            {
                double ii = 0.0;
                for (int j = 0; j < 24; j++)
                {
                    // mmm[j][i] applies the transpose of mmm, so mmm must be at least 24 by 24.
                    ii += mmm[j][i] * nq[j];
                }
                equivalentForce[i] = ii;
            }

            return equivalentForce;
        }
    }
}
