/*
 * Turns the model's load inputs into a flat list of nodal forces, then builds each line and spring
 * element's transformation and stiffness matrices for the solver. SetLoad fills data.forces from
 * four sources: gravity self-weight on mesh faces, point loads snapped to nearby nodes, member end
 * forces in CMQload, and face pressures. Every load-case-filtered source is scaled by the
 * LoadCaseParamterList entry at the same index as its case in LoadCaseList. The two GetEquivalent
 * overloads spread a face pressure over a triangle's or quad's corner nodes. Make_tke walks line
 * elements and then springs, calling Make_t or Make_t_Spring, then Make_ekeR3 or Make_eke_Spring,
 * then Add_tk2, in that order for each element.
 */
using Eigen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System.Windows.Forms;

namespace EEL
{
    public partial class EigenSolverComponent : GH_Component
    {
        /// <summary>
        /// Appends to data.forces and never clears it, so whatever the list already holds is kept.
        /// Only gravity, point and pressure loads whose LoadCase appears in LoadCaseList are used.
        /// CMQ loads are always added.
        /// </summary>
        public void SetLoad()
        {
            double length_error_tol = 0.1;  // The difference allowed to determine that the load input location is the same as the node location

            // Each pair of a gravity load and a matching load case adds self-weight for every mesh
            // element. If a case name appears twice in LoadCaseList, the self-weight is added
            // twice.
            for (int i = 0; i < data.Gload.Count; i++)
            {
                for (int j = 0; j < this.LoadCaseList.Count; j++)
                {
                    if (data.Gload[i].LoadCase == LoadCaseList[j])
                    {
                        for (int k = 0; k < data.meshelements.Count; k++)
                        {
                            // Takes the first ThickList entry whose thickNo matches the element's
                            // thick_no. If no entry matches, indexing the empty list throws.
                            double thick = data.ThickList.Where(x => x.thickNo == data.meshelements[k].thick_no).ToList()[0].thickM;
                            // mat_no is 1-based, so material 1 is materials[0].
                            double Rho = data.materials[data.meshelements[k].mat_no - 1].Rho;

                            //CALCULATE SELF-WEIGHT
                            DATA.MeshElement basef1 = data.meshelements[k];
                            // Only the first face of the element's mesh is tested. A face that is
                            // neither triangle nor quad gets no self-weight.
                            if (basef1.ms.Faces[0].IsTriangle == true)
                            {
                                double[] CooA = { data.nodes[basef1.indexA].X, data.nodes[basef1.indexA].Y, data.nodes[basef1.indexA].Z };
                                double[] CooB = { data.nodes[basef1.indexB].X, data.nodes[basef1.indexB].Y, data.nodes[basef1.indexB].Z };
                                double[] CooC = { data.nodes[basef1.indexC].X, data.nodes[basef1.indexC].Y, data.nodes[basef1.indexC].Z };

                                double[] r1 = new double[3];
                                double[] r2 = new double[3];
                                double[] r3 = new double[3];
                                for (int jj = 0; jj < 3; jj++)
                                {
                                    r1[jj] = CooC[jj] - CooB[jj];
                                    r2[jj] = CooA[jj] - CooC[jj];
                                    r3[jj] = CooB[jj] - CooA[jj];
                                }

                                double r21_norm = Math.Sqrt(r3[0] * r3[0] + r3[1] * r3[1] + r3[2] * r3[2]);
                                double[] r21_unit = r3.Select(x => x / r21_norm).ToArray();

                                double[] CrossArea_vec = new double[3];
                                // This is the cross product (A−C)×(B−A), whose length is twice the
                                // triangle's area. For A(0,0,0), B(2,0,0), C(0,2,0):
                                // r2=(0,0,0)−(0,2,0)=(0,−2,0), r3=(2,0,0), the vector is (0,0,4),
                                // and crossArea is 2.
                                CrossArea_vec[0] = -r3[1] * r2[2] + r2[1] * r3[2];
                                CrossArea_vec[1] = -r3[2] * r2[0] + r2[2] * r3[0];
                                CrossArea_vec[2] = -r3[0] * r2[1] + r2[0] * r3[1];

                                double crossArea = Math.Sqrt(CrossArea_vec[0] * CrossArea_vec[0] + CrossArea_vec[1] * CrossArea_vec[1] +
                                    CrossArea_vec[2] * CrossArea_vec[2]) * 0.5;  //for mesh

                                // The face weight is split equally over the three corners. With
                                // gravity Z −1, thick 0.2, Rho 25, area 2 and factor 1, each
                                // corner gets fz = −1·0.2·25·2/3 ≈ −3.33. Moments are zero.
                                double fx_1 = data.Gload[i].GravityVector.X * thick * Rho * crossArea * LoadCaseParamterList[j] / 3;
                                double fy_1 = data.Gload[i].GravityVector.Y * thick * Rho * crossArea * LoadCaseParamterList[j] / 3;
                                double fz_1 = data.Gload[i].GravityVector.Z * thick * Rho * crossArea * LoadCaseParamterList[j] / 3;

                                data.forces.Add(new DATA.Force(basef1.indexA, fx_1, fy_1, fz_1, 0, 0, 0));
                                data.forces.Add(new DATA.Force(basef1.indexB, fx_1, fy_1, fz_1, 0, 0, 0));
                                data.forces.Add(new DATA.Force(basef1.indexC, fx_1, fy_1, fz_1, 0, 0, 0));
                            }


                            if (basef1.ms.Faces[0].IsQuad == true)
                            {
                                int[] J3 = { 0, 1, 2 };
                                double[] coorA = { data.nodes[basef1.indexA].X, data.nodes[basef1.indexA].Y, data.nodes[basef1.indexA].Z };
                                double[] coorB = { data.nodes[basef1.indexB].X, data.nodes[basef1.indexB].Y, data.nodes[basef1.indexB].Z };
                                double[] coorC = { data.nodes[basef1.indexC].X, data.nodes[basef1.indexC].Y, data.nodes[basef1.indexC].Z };
                                double[] coorD = { data.nodes[basef1.indexD].X, data.nodes[basef1.indexD].Y, data.nodes[basef1.indexD].Z };

                                // Walks the edge vectors around the quad in the order A→B→C→D→A.
                                List<double> aa = J3.Select(ii => coorB[ii] - coorA[ii]).ToList();
                                List<double> bb = J3.Select(ii => coorC[ii] - coorB[ii]).ToList();
                                List<double> cc = J3.Select(ii => coorD[ii] - coorC[ii]).ToList();
                                List<double> dd = J3.Select(ii => coorA[ii] - coorD[ii]).ToList();

                                // Splits the quad along diagonal A–C into triangles ABC (from
                                // AB×BC) and CDA (from CD×DA). For the unit square A(0,0,0),
                                // B(1,0,0), C(1,1,0), D(0,1,0), both halves give 0.5, so f is 1.
                                double fa = (Math.Sqrt(Math.Pow(aa[1] * bb[2] - aa[2] * bb[1], 2) + Math.Pow(aa[2] * bb[0] - aa[0] * bb[2], 2) +
                                    Math.Pow(aa[0] * bb[1] - aa[1] * bb[0], 2))) / 2;
                                double fc = (Math.Sqrt(Math.Pow(cc[1] * dd[2] - cc[2] * dd[1], 2) + Math.Pow(cc[2] * dd[0] - cc[0] * dd[2], 2) +
                                    Math.Pow(cc[0] * dd[1] - cc[1] * dd[0], 2))) / 2;
                                double f = fa + fc;

                                // A quad's weight is shared as a quarter to each of its four
                                // corners.
                                double f1 = data.Gload[i].GravityVector.X * thick * Rho * f * LoadCaseParamterList[j] / 4;
                                double f2 = data.Gload[i].GravityVector.Y * thick * Rho * f * LoadCaseParamterList[j] / 4;
                                double f3 = data.Gload[i].GravityVector.Z * thick * Rho * f * LoadCaseParamterList[j] / 4;

                                data.forces.Add(new DATA.Force(basef1.indexA, f1, f2, f3, 0, 0, 0));
                                data.forces.Add(new DATA.Force(basef1.indexB, f1, f2, f3, 0, 0, 0));
                                data.forces.Add(new DATA.Force(basef1.indexC, f1, f2, f3, 0, 0, 0));
                                data.forces.Add(new DATA.Force(basef1.indexD, f1, f2, f3, 0, 0, 0));
                            }
                        }
                    }
                }
            }

            // Point loads: the load position and each node are both scaled by dimension before
            // comparison, so the tolerance is in scaled units.
            int Pnum = data.Pload.Count;
            for (int i = 0; i < Pnum; i++)
            {
                for (int j = 0; j < this.LoadCaseList.Count; j++)
                {
                    if (this.data.Pload[i].LoadCase == LoadCaseList[j])
                    {
                        Rhino.Geometry.Point3d p = new Rhino.Geometry.Point3d();
                        p.X = data.Pload[i].Points.X * dimension;
                        p.Y = data.Pload[i].Points.Y * dimension;
                        p.Z = data.Pload[i].Points.Z * dimension;
                        for (int k = 0; k < data.nodes.Count; k++)
                        {
                            // A node matches only if it lies within tolerance on each of the three
                            // axes separately. Every matching node receives the full load. If no
                            // node matches, the load adds nothing.
                            if (Math.Abs(p.X - (data.nodes[k].X * dimension)) < length_error_tol &&
                                Math.Abs(p.Y - (data.nodes[k].Y * dimension)) < length_error_tol &&
                                Math.Abs(p.Z - (data.nodes[k].Z * dimension)) < length_error_tol)
                            {
                                // PointNumber is stored 1-based, and it ends up as the last
                                // matching node.
                                data.Pload[i].PointNumber = k + 1;
                                // The Force node index is the 0-based k. Forces are multiplied by
                                // dimension once and moments by dimension squared, each also
                                // scaled by the case factor.
                                data.forces.Add(new DATA.Force(k, data.Pload[i].X * dimension * LoadCaseParamterList[j], data.Pload[i].Y *
                                    dimension * LoadCaseParamterList[j], data.Pload[i].Z * dimension * LoadCaseParamterList[j],
                                    data.Pload[i].MX * LoadCaseParamterList[j] * dimension * dimension,
                                    data.Pload[i].MY * LoadCaseParamterList[j] * dimension * dimension,
                                    data.Pload[i].MZ * LoadCaseParamterList[j] * dimension * dimension));
                            }
                        }
                    }
                }
            }

            // CMQ end forces take no load-case filter and no case factor. ElementNo is 1-based
            // into data.elements.
            for (int i = 0; i < CMQload.Count; i++)
            {
                int I = data.elements[CMQload[i].ElementNo - 1].I;
                int J = data.elements[CMQload[i].ElementNo - 1].J;

                data.forces.Add(new DATA.Force(I, CMQload[i].X, CMQload[i].Y, CMQload[i].Z, CMQload[i].MX, CMQload[i].MY, CMQload[i].MZ));
                // The J-end moments are negated before being added, while the J-end forces keep
                // their sign.
                data.forces.Add(new DATA.Force(J, CMQload[i].X2, CMQload[i].Y2, CMQload[i].Z2, -CMQload[i].MX2, -CMQload[i].MY2, -CMQload[i].MZ2));
            }

            int presloadnum = data.Presload.Count;
            int LCcount = LoadCaseList.Count;
            // Reserves four slots per pressure load so parallel iterations never write to the same
            // index. A triangle leaves its fourth slot null.
            List<DATA.Force> ForceList = new DATA.Force[4 * presloadnum].ToList();
            // Each iteration reads shared data but writes only ForceList[4*ii] to
            // ForceList[4*ii+3].
            Parallel.For(0, presloadnum, ii =>
            {
                for (int j = 0; j < LCcount; j++)
                {
                    if (this.data.Presload[ii].LoadCase == LoadCaseList[j])
                    {
                        // Pressure loads number mesh faces after the line elements. With 10 line
                        // elements, MeshNumber 11 maps to meshelements[0].
                        DATA.MeshElement meshfacetmp = data.meshelements[data.Presload[ii].MeshNumber - data.elements.Count - 1];
                        int localflag = 0;
                        // dir 0–2 give a pressure along a local axis, and dir 3–5 give global X, Y
                        // or Z with localflag 1. Any other dir leaves both vectors as created.
                        if (data.Presload[ii].dir == 3 || data.Presload[ii].dir == 4 || data.Presload[ii].dir == 5) { localflag = 1; }
                        List<double> qlocal = Create1DList(3);
                        List<double> qglobal = Create1DList(3);
                        if (data.Presload[ii].dir == 0) { qlocal[0] = data.Presload[ii].Value; }
                        else if (data.Presload[ii].dir == 1) { qlocal[1] = data.Presload[ii].Value; }
                        else if (data.Presload[ii].dir == 2) { qlocal[2] = data.Presload[ii].Value; }
                        else if (data.Presload[ii].dir == 3) { qglobal[0] = data.Presload[ii].Value; }
                        else if (data.Presload[ii].dir == 4) { qglobal[1] = data.Presload[ii].Value; }
                        else if (data.Presload[ii].dir == 5) { qglobal[2] = data.Presload[ii].Value; }

                        if (meshfacetmp.ms.Faces[0].IsTriangle == true)
                        {
                            int I = meshfacetmp.indexA;
                            int J = meshfacetmp.indexB;
                            int K = meshfacetmp.indexC;

                            double[] coorA = { data.nodes[I].X * dimension, data.nodes[I].Y * dimension, data.nodes[I].Z * dimension };
                            double[] coorB = { data.nodes[J].X * dimension, data.nodes[J].Y * dimension, data.nodes[J].Z * dimension };
                            double[] coorC = { data.nodes[K].X * dimension, data.nodes[K].Y * dimension, data.nodes[K].Z * dimension };

                            // Returns 18 values, six per corner in node order I, J, K. The first
                            // three of each six are forces and the last three are moments.
                            List<double> f = GetEquivalent(localflag, qlocal.ToArray(), qglobal.ToArray(), coorA, coorB, coorC);
                            double factor = LoadCaseParamterList[j];

                            ForceList[4 * ii] = new DATA.Force(I, f[0] * factor, f[1] * factor, f[2] * factor, f[3] * factor, f[4] * factor, f[5] * factor);
                            ForceList[4 * ii + 1] = new DATA.Force(J, f[6] * factor, f[7] * factor, f[8] * factor, f[9] * factor, f[10] * factor, f[11] * factor);
                            ForceList[4 * ii + 2] = new DATA.Force(K, f[12] * factor, f[13] * factor, f[14] * factor, f[15] * factor, f[16] * factor, f[17] * factor);
                        }

                        if (meshfacetmp.ms.Faces[0].IsQuad == true)
                        {
                            int I = meshfacetmp.indexA;
                            int J = meshfacetmp.indexB;
                            int K = meshfacetmp.indexC;
                            int L = meshfacetmp.indexD;

                            double[] coorA = { data.nodes[I].X * dimension, data.nodes[I].Y * dimension, data.nodes[I].Z * dimension };
                            double[] coorB = { data.nodes[J].X * dimension, data.nodes[J].Y * dimension, data.nodes[J].Z * dimension };
                            double[] coorC = { data.nodes[K].X * dimension, data.nodes[K].Y * dimension, data.nodes[K].Z * dimension };
                            double[] coorD = { data.nodes[L].X * dimension, data.nodes[L].Y * dimension, data.nodes[L].Z * dimension };

                            // Returns 24 values, six per corner for I, J, K, L.
                            List<double> f = GetEquivalent(localflag, qlocal.ToArray(), qglobal.ToArray(), coorA, coorB, coorC, coorD);
                            double factor = LoadCaseParamterList[j];

                            ForceList[4 * ii] = new DATA.Force(I, f[0] * factor, f[1] * factor, f[2] * factor, f[3] * factor, f[4] * factor, f[5] * factor);
                            ForceList[4 * ii + 1] = new DATA.Force(J, f[6] * factor, f[7] * factor, f[8] * factor, f[9] * factor, f[10] * factor, f[11] * factor);
                            ForceList[4 * ii + 2] = new DATA.Force(K, f[12] * factor, f[13] * factor, f[14] * factor, f[15] * factor, f[16] * factor, f[17] * factor);
                            ForceList[4 * ii + 3] = new DATA.Force(L, f[18] * factor, f[19] * factor, f[20] * factor, f[21] * factor, f[22] * factor, f[23] * factor);
                        }

                    }
                }
            });

            // Appending in slot order keeps data.forces in pressure-load order whatever the thread
            // scheduling was. Null slots (unmatched loads and triangles' fourth slot) are skipped.
            for (int ii=0;ii<ForceList.Count;ii++)
            {
                if (ForceList[ii]!=null)
                {
                    data.forces.Add(ForceList[ii]);
                }
            }

            // nForce counts every entry in data.forces, including any that were present before
            // this call.
            data.nForce = data.forces.Count;
        }

        /// <summary>
        /// TransformMatrix returns the rotation matrix together with coeff, which this method
        /// treats as the face area. The total pressure becomes three equal corner shares in local
        /// axes, which are then rotated back to global axes.
        /// </summary>
        public List<double> GetEquivalent(int lorg, double[] qlocal, double[] qglobal, double[] node1, double[] node2, double[] node3)
        {
            var output = TransformMatrix(node1, node2, node3);
            List<List<double>> rmatrix = output.Item1;
            double coeff = output.Item2;

            List<double> qtemp = Create1DList(18);
            // For a global pressure, qlocal is overwritten with the first three rows of rmatrix
            // applied to qglobal. SetLoad passes copies made by ToArray, so its own lists are
            // untouched.
            if (lorg == 1) //global
            {
                for (int i = 0; i < 3; i++)
                {
                    double sum = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        sum += rmatrix[i][j] * qglobal[j];
                    }
                    qlocal[i] = sum;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Only the three translational slots of each corner's six are written here.
                    // The rotational slots keep the values Create1DList gave them.
                    qtemp[i * 6 + j] = qlocal[j] * coeff / 3 / this.dimension;
                }
            }

            List<double> qequivalent = Create1DList(18);
            // Multiplies by the transpose of rmatrix (rmatrix[j][i]) to take the local nodal loads
            // back to global axes.
            for (int i = 0; i < 18; i++)
            {
                double sum = 0;
                for (int j = 0; j < 18; j++)
                {
                    sum += rmatrix[j][i] * qtemp[j];
                }
                qequivalent[i] = sum;
            }
            return qequivalent;
        }

        /// <summary>
        /// Quad version: same steps as the triangle overload, but with a 24×24 rmatrix and the area
        /// computed here from the two diagonal halves.
        /// </summary>
        public List<double> GetEquivalent(int lorg, double[] qlocal, double[] qglobal, double[] node1, double[] node2, double[] node3, double[] node4)
        {
            int[] J3 = { 0, 1, 2 };
            List<List<double>> rmatrix = TransformMatrix(node1, node2, node3, node4);
            List<List<double>> activepos = Position(node1, node2, node3, node4, rmatrix);

            if (lorg == 1) //global
            {
                for (int i = 0; i < 3; i++)
                {
                    double sum = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        sum += rmatrix[i][j] * qglobal[j];
                    }
                    qlocal[i] = sum;
                }
            }

            // Same two-triangle area split as the quad self-weight in SetLoad, but applied to the
            // coordinates already scaled by dimension.
            List<double> aa = J3.Select(i => node2[i] - node1[i]).ToList();
            List<double> bb = J3.Select(i => node3[i] - node2[i]).ToList();
            List<double> cc = J3.Select(i => node4[i] - node3[i]).ToList();
            List<double> dd = J3.Select(i => node1[i] - node4[i]).ToList();

            double fa = ((Math.Sqrt(Math.Pow(aa[1] * bb[2] - aa[2] * bb[1], 2) + Math.Pow(aa[2] * bb[0] - aa[0] * bb[2], 2) +
                Math.Pow(aa[0] * bb[1] - aa[1] * bb[0], 2))) / 2);
            double fc = ((Math.Sqrt(Math.Pow(cc[1] * dd[2] - cc[2] * dd[1], 2) + Math.Pow(cc[2] * dd[0] - cc[0] * dd[2], 2) +
                Math.Pow(cc[0] * dd[1] - cc[1] * dd[0], 2))) / 2);
            double f = fa + fc;

            List<double> qtemp = Create1DList(24);
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Each of the four corners gets a quarter of pressure × area, divided once by
                    // dimension.
                    qtemp[i * 6 + j] = qlocal[j] * f / 4 / this.dimension;
                }
            }

            List<double> qequivalent = Create1DList(24);
            // Rotates the 24 local values back to global with the transpose of rmatrix.
            for (int i = 0; i < 24; i++)
            {
                double sum = 0;
                for (int j = 0; j < 24; j++)
                {
                    sum += rmatrix[j][i] * qtemp[j];
                }
                qequivalent[i] = sum;
            }
            return qequivalent;
        }

        /// <summary>
        /// Line elements are handled first and springs after them. Springs are passed to Add_tk2
        /// with index l + nElement, so their indices follow the line elements'.
        /// </summary>
        public void Make_tke()
        {
            int I, J;
            for (int l = 0; l < data.nElement; l++)
            {
                I = data.elements[l].I;
                J = data.elements[l].J;

                double dx, dy, dz, l2, l1;
                dx = (data.nodes[J].X - data.nodes[I].X) * this.dimension;
                dy = (data.nodes[J].Y - data.nodes[I].Y) * this.dimension;
                dz = (data.nodes[J].Z - data.nodes[I].Z) * this.dimension;
                l2 = dx * dx + dy * dy + dz * dz;
                // nctmp_13 is the scaled member length and nctmp_12 its length projected on the XY
                // plane. A vertical member gives ss = 0, and zero length gives NaN through 0/0.
                double nctmp_13 = Math.Sqrt(l2);
                l1 = dx * dx + dy * dy;
                double nctmp_12 = Math.Sqrt(l1);
                double young, EIy, EIz, sect_A;
                double EID;
                double cs = 0, ss = 0;
                double GID = 0;
                // mat_no −1 means no material: Young's modulus and the shear modulus both fall
                // back to 1.
                if (data.elements[l].mat_no != -1)
                {
                    young = data.materials[data.elements[l].mat_no - 1].YoungRatio;
                    // Shear modulus G = E/(2(1+ν)). For example, E = 205000 and ν = 0.3 give about
                    // 78846.
                    GID = young / (2 * (1 + data.materials[data.elements[l].mat_no - 1].Poisson));
                }
                else
                {
                    young = 1.0;
                    GID = 1;
                }
                // sec_no −1 gives unit area, unit bending stiffnesses and unit torsion constant.
                // Otherwise EIy uses the section's Ix and EIz its Iy, as written.
                if (data.elements[l].sec_no != -1)
                {
                    sect_A = data.sections[data.elements[l].sec_no - 1].A;
                    EIy = young * data.sections[data.elements[l].sec_no - 1].Ix;
                    EIz = young * data.sections[data.elements[l].sec_no - 1].Iy;
                    EID = data.sections[data.elements[l].sec_no - 1].K;
                }
                else
                {
                    sect_A = 1.0;
                    EIy = 1.0;
                    EIz = 1.0;
                    EID = 1;
                }
                data.elements[l].EIy = EIy;
                data.elements[l].EIz = EIz;
                double a = young * sect_A;
                ss = nctmp_12 / nctmp_13;
                cs = dz / nctmp_13;
                double gk = GID * EID;
                double ga = GID * sect_A;
                double KYR, KYcoeff, KZR, KZcoeff;
                // Joint code 1 is rigid: factor 1 and end stiffness 4EI/L. A code above 1 is taken
                // as a rotational spring stiffness scaled by dimension squared. Any other code r
                // is a fixity ratio with stiffness r/(1−r)·4EI/L, so r = 0.5 gives 4EI/L and r = 0
                // gives 0.
                if (data.elements[l].JointYI == 1)
                {
                    KYR = 1.0;
                    data.elements[l].kyi = 4 * EIy / nctmp_13;
                }
                else if (data.elements[l].JointYI > 1) { KYR = data.elements[l].JointYI * dimension * dimension; data.elements[l].kyi = KYR; }
                else { KYR = data.elements[l].JointYI; data.elements[l].kyi = data.elements[l].JointYI / (1 - data.elements[l].JointYI) * 4 * EIy / nctmp_13; }
                if (data.elements[l].JointYJ == 1)
                {
                    KYcoeff = 1.0;
                    data.elements[l].kyj = 4 * EIy / nctmp_13;
                }
                else if (data.elements[l].JointYJ > 1) { KYcoeff = data.elements[l].JointYJ * dimension * dimension; data.elements[l].kyj = KYcoeff; }
                else { KYcoeff = data.elements[l].JointYJ; data.elements[l].kyj = data.elements[l].JointYJ / (1 - data.elements[l].JointYJ) * 4 * EIy / nctmp_13; }
                if (data.elements[l].JointZI == 1)
                {
                    KZR = 1.0;
                    data.elements[l].kzi = 4 * EIz / nctmp_13;
                }
                else if (data.elements[l].JointZI > 1) { KZR = data.elements[l].JointZI * dimension * dimension; data.elements[l].kzi = KZR; }
                else { KZR = data.elements[l].JointZI; data.elements[l].kzi = data.elements[l].JointZI / (1 - data.elements[l].JointZI) * 4 * EIz / nctmp_13; }
                if (data.elements[l].JointZJ == 1)
                {
                    KZcoeff = 1.0;
                    data.elements[l].kzj = 4 * EIz / nctmp_13;
                }
                else if (data.elements[l].JointZJ > 1) { KZcoeff = data.elements[l].JointZJ * dimension * dimension; data.elements[l].kzj = KZcoeff; }
                else { KZcoeff = data.elements[l].JointZJ; data.elements[l].kzj = data.elements[l].JointZJ / (1 - data.elements[l].JointZJ) * 4 * EIz / nctmp_13; }

                // Make_t appends this element's matrix to data.T, and Make_ekeR3 then reads
                // data.T[l]. The order of these two calls matters.
                Make_t(dx, dy, dz, nctmp_13, nctmp_12, ss, cs, l);
                // Only type-0 elements get a stiffness matrix here, but Add_tk2 is called for
                // every element.
                if (data.elements[l].type == 0)
                {
                    Make_ekeR3(a, EIy, EIz, ga, gk, KYR, KYcoeff, KZR,
                        KZcoeff, l, nctmp_13);
                }
                Add_tk2(I, J, l);
            }

            // Springs use their own orientation table, TcompoSpring, and append to Tspring.
            for (int l = 0; l < data.springelements.Count; l++)
            {
                I = data.springelements[l].I;
                J = data.springelements[l].J;

                double dx, dy, dz, l2, l1, ss, cs;
                dx = (data.nodes[J].X - data.nodes[I].X) * this.dimension;
                dy = (data.nodes[J].Y - data.nodes[I].Y) * this.dimension;
                dz = (data.nodes[J].Z - data.nodes[I].Z) * this.dimension;
                l2 = dx * dx + dy * dy + dz * dz;
                double nctmp_13 = Math.Sqrt(l2);
                l1 = dx * dx + dy * dy;
                double nctmp_12 = Math.Sqrt(l1);
                ss = nctmp_12 / nctmp_13;
                cs = dz / nctmp_13;
                double[] stiffness = data.springelements[l].Stiffness;
                // The last three spring stiffnesses are rotational and are scaled by dimension
                // squared. The first three are used as given.
                double[] stiff_k = { stiffness[0], stiffness[1], stiffness[2], stiffness[3]
                    * dimension * dimension, stiffness[4] * dimension * dimension, stiffness[5] * dimension * dimension };

                Make_t_Spring(dx, dy, dz, nctmp_13, nctmp_12, ss, cs, l);
                if (data.springelements[l].type == 0)
                {
                    Make_eke_Spring(l, stiff_k);
                }
                // Springs share the element index space with line elements, offset by nElement.
                Add_tk2(I, J, l + data.nElement);
            }
        }

        /// <summary>
        /// Builds the element's 12×12 transformation by repeating its 3×3 rotation, data.Tcompo[l],
        /// along the diagonal. Of the parameters, only l is read.
        /// </summary>
        private void Make_t(double dx, double dy, double dz, double l1,
            double l2, double c, double s, int l)
        {
            double angle;
            double Kappa = data.elements[l].RotateAxis;
            MATRIX.Matrix xl = new MATRIX.Matrix(3, 3);
            MATRIX.Matrix tb = new MATRIX.Matrix(3, 3);
            MATRIX.Matrix t = new MATRIX.Matrix(12, 12);

            angle = 3.141592653589793;
            // The four diagonal blocks rotate translation at I, rotation at I, translation at J
            // and rotation at J, which are DOFs 0–2, 3–5, 6–8 and 9–11.
            t[0, 0] = data.Tcompo[l][0, 0]; t[0, 1] = data.Tcompo[l][0, 1]; t[0, 2] = data.Tcompo[l][0, 2];
            t[1, 0] = data.Tcompo[l][1, 0]; t[1, 1] = data.Tcompo[l][1, 1]; t[1, 2] = data.Tcompo[l][1, 2];
            t[2, 0] = data.Tcompo[l][2, 0]; t[2, 1] = data.Tcompo[l][2, 1]; t[2, 2] = data.Tcompo[l][2, 2];
            t[3, 3] = data.Tcompo[l][0, 0]; t[3, 4] = data.Tcompo[l][0, 1]; t[3, 5] = data.Tcompo[l][0, 2];
            t[4, 3] = data.Tcompo[l][1, 0]; t[4, 4] = data.Tcompo[l][1, 1]; t[4, 5] = data.Tcompo[l][1, 2];
            t[5, 3] = data.Tcompo[l][2, 0]; t[5, 4] = data.Tcompo[l][2, 1]; t[5, 5] = data.Tcompo[l][2, 2];
            t[6, 6] = data.Tcompo[l][0, 0]; t[6, 7] = data.Tcompo[l][0, 1]; t[6, 8] = data.Tcompo[l][0, 2];
            t[7, 6] = data.Tcompo[l][1, 0]; t[7, 7] = data.Tcompo[l][1, 1]; t[7, 8] = data.Tcompo[l][1, 2];
            t[8, 6] = data.Tcompo[l][2, 0]; t[8, 7] = data.Tcompo[l][2, 1]; t[8, 8] = data.Tcompo[l][2, 2];
            t[9, 9] = data.Tcompo[l][0, 0]; t[9, 10] = data.Tcompo[l][0, 1]; t[9, 11] = data.Tcompo[l][0, 2];
            t[10, 9] = data.Tcompo[l][1, 0]; t[10, 10] = data.Tcompo[l][1, 1]; t[10, 11] = data.Tcompo[l][1, 2];
            t[11, 9] = data.Tcompo[l][2, 0]; t[11, 10] = data.Tcompo[l][2, 1]; t[11, 11] = data.Tcompo[l][2, 2];

            // Appended, not inserted, so the matrix sits at index l only if data.T already held
            // exactly l matrices.
            data.T.Add(t);
        }

        /// <summary>
        /// Same block-diagonal construction as Make_t, taken from TcompoSpring[l] and appended to
        /// Tspring.
        /// </summary>
        private void Make_t_Spring(double dx, double dy, double dz, double l1,
            double l2, double c, double s, int l)
        {
            MATRIX.Matrix t_spring = new MATRIX.Matrix(12, 12);

            t_spring[0, 0] = data.TcompoSpring[l][0, 0]; t_spring[0, 1] = data.TcompoSpring[l][0, 1]; t_spring[0, 2] = data.TcompoSpring[l][0, 2];
            t_spring[1, 0] = data.TcompoSpring[l][1, 0]; t_spring[1, 1] = data.TcompoSpring[l][1, 1]; t_spring[1, 2] = data.TcompoSpring[l][1, 2];
            t_spring[2, 0] = data.TcompoSpring[l][2, 0]; t_spring[2, 1] = data.TcompoSpring[l][2, 1]; t_spring[2, 2] = data.TcompoSpring[l][2, 2];
            t_spring[3, 3] = data.TcompoSpring[l][0, 0]; t_spring[3, 4] = data.TcompoSpring[l][0, 1]; t_spring[3, 5] = data.TcompoSpring[l][0, 2];
            t_spring[4, 3] = data.TcompoSpring[l][1, 0]; t_spring[4, 4] = data.TcompoSpring[l][1, 1]; t_spring[4, 5] = data.TcompoSpring[l][1, 2];
            t_spring[5, 3] = data.TcompoSpring[l][2, 0]; t_spring[5, 4] = data.TcompoSpring[l][2, 1]; t_spring[5, 5] = data.TcompoSpring[l][2, 2];
            t_spring[6, 6] = data.TcompoSpring[l][0, 0]; t_spring[6, 7] = data.TcompoSpring[l][0, 1]; t_spring[6, 8] = data.TcompoSpring[l][0, 2];
            t_spring[7, 6] = data.TcompoSpring[l][1, 0]; t_spring[7, 7] = data.TcompoSpring[l][1, 1]; t_spring[7, 8] = data.TcompoSpring[l][1, 2];
            t_spring[8, 6] = data.TcompoSpring[l][2, 0]; t_spring[8, 7] = data.TcompoSpring[l][2, 1]; t_spring[8, 8] = data.TcompoSpring[l][2, 2];
            t_spring[9, 9] = data.TcompoSpring[l][0, 0]; t_spring[9, 10] = data.TcompoSpring[l][0, 1]; t_spring[9, 11] = data.TcompoSpring[l][0, 2];
            t_spring[10, 9] = data.TcompoSpring[l][1, 0]; t_spring[10, 10] = data.TcompoSpring[l][1, 1]; t_spring[10, 11] = data.TcompoSpring[l][1, 2];
            t_spring[11, 9] = data.TcompoSpring[l][2, 0]; t_spring[11, 10] = data.TcompoSpring[l][2, 1]; t_spring[11, 11] = data.TcompoSpring[l][2, 2];

            data.Tspring.Add(t_spring);
        }

        /// <summary>
        /// Builds the 12×12 local stiffness of a 3D beam whose end rotational restraint is reduced
        /// by fixity factors, then rotates it to global axes with data.T[l].
        /// </summary>
        private void Make_ekeR3(double ea, double eiy, double eiz, double ga, double gk,
            double kyri, double kyrj, double kzri, double kzrj, int l, double length)
        {
            double ael, gkl, eiyl, eizl;
            MATRIX.Matrix kpvk = new MATRIX.Matrix(5, 5);
            MATRIX.Matrix ke5 = new MATRIX.Matrix(5, 10);
            MATRIX.Matrix ke10 = new MATRIX.Matrix(10, 10);
            MATRIX.Matrix ekel = new MATRIX.Matrix(12, 12);
            MATRIX.Matrix eke = new MATRIX.Matrix(12, 12);

            // Axial EA/L, torsional GK/L, and the bending EI/L terms used by the spring-to-fixity
            // conversion.
            ael = ea / length;
            gkl = gk / length;
            eiyl = eiy / length;
            eizl = eiz / length;

            double KY1tempI;
            double KY0tempJ;
            double KZ1tempI;
            double KZ0tempJ;

            // Converts an end spring k to a fixity factor kt/(1+kt), where kt = k/(4EI/L). A
            // spring of exactly 4EI/L gives kt = 1 and fixity 0.5, which matches the r/(1−r) rule
            // in Make_tke.
            double kY1tI = kyri / (4 * eiyl);
            double kY0tJ = kyrj / (4 * eiyl);

            double kZ1tI = kzri / (4 * eizl);
            double kZ0tJ = kzrj / (4 * eizl);

            // A value from 0 to 1 is already a fixity ratio and is used directly. That includes
            // 1.0, which Make_tke passes for a rigid joint.
            if (kyri >= 0 && kyri <= 1) { KY1tempI = kyri; }
            else { KY1tempI = kY1tI / (1 + kY1tI); }

            if (kyrj >= 0 && kyrj <= 1) { KY0tempJ = kyrj; }
            else { KY0tempJ = kY0tJ / (1 + kY0tJ); }

            if (kzri >= 0 && kzri <= 1) { KZ1tempI = kzri; }
            else { KZ1tempI = kZ1tI / (1 + kZ1tI); }

            if (kzrj >= 0 && kzrj <= 1) { KZ0tempJ = kzrj; }
            else { KZ0tempJ = kZ0tJ / (1 + kZ0tJ); }

            //ky
            double temp1 = 3 + KZ1tempI + KZ0tempJ - (KZ1tempI * KZ0tempJ);
            double K1ZIJ = 12 * eiz / Math.Pow(length, 3) * (KZ1tempI + KZ0tempJ + 2 * KZ1tempI * KZ0tempJ) / temp1;
            double K2ZIJ = 6 * eiz / Math.Pow(length, 2) * (2 * KZ1tempI * (KZ0tempJ + 1) / temp1);
            double K3ZIJ = 4 * eiz / length * KZ1tempI * (KZ0tempJ + 3) / temp1;
            double K4ZIJ = -K1ZIJ;
            double K5ZIJ = -K2ZIJ;
            double K6ZIJ = K1ZIJ;
            double K7ZIJ = 6 * eiz / Math.Pow(length, 2) * (2 * KZ0tempJ * (KZ1tempI + 1) / temp1);
            double K8ZIJ = 2 * eiz / length * (4 * KZ1tempI * KZ0tempJ / temp1);
            double K9ZIJ = -K7ZIJ;
            double K10ZIJ = 4 * eiz / length * (KZ0tempJ * (KZ1tempI + 3) / temp1);

            //kz
            double temp2 = 3 + KY1tempI + KY0tempJ - (KY1tempI * KY0tempJ);
            double K1YIJ = 12 * eiy / Math.Pow(length, 3) * (KY1tempI + KY0tempJ + 2 * KY1tempI * KY0tempJ) / temp2;
            // The coupling terms carry the opposite sign to the y-plane set, because z translation
            // pairs with rotation about y.
            double K2YIJ = -6 * eiy / Math.Pow(length, 2) * (2 * KY1tempI * (KY0tempJ + 1) / temp2);
            double K3YIJ = 4 * eiy / length * KY1tempI * (KY0tempJ + 3) / temp2;
            double K4YIJ = -K1YIJ;
            double K5YIJ = -K2YIJ;
            double K6YIJ = K1YIJ;
            double K7YIJ = -6 * eiy / Math.Pow(length, 2) * (2 * KY0tempJ * (KY1tempI + 1) / temp2);
            double K8YIJ = 2 * eiy / length * (4 * KY1tempI * KY0tempJ / temp2);
            double K9YIJ = -K7YIJ;
            double K10YIJ = 4 * eiy / length * (KY0tempJ * (KY1tempI + 3) / temp2);

            //ax,tz
            ekel[0, 0] = ael; ekel[0, 6] = -ael; ekel[6, 0] = -ael; ekel[6, 6] = ael;
            // Axial terms sit on DOFs 0 and 6 (set just above), and torsion on the x-rotations at
            // DOFs 3 and 9.
            ekel[3, 3] = gkl; ekel[3, 9] = -gkl; ekel[9, 3] = -gkl; ekel[9, 9] = gkl;

            //y
            ekel[1, 1] = K1ZIJ; ekel[1, 5] = K2ZIJ; ekel[1, 7] = -K1ZIJ; ekel[1, 11] = K7ZIJ;
            // Bending in the local x–y plane couples y translations (1, 7) with z rotations (5,
            // 11), using the EIz and Z-fixity terms.
            ekel[5, 1] = K2ZIJ; ekel[5, 5] = K3ZIJ; ekel[5, 7] = -K2ZIJ; ekel[5, 11] = K8ZIJ;
            ekel[7, 1] = -K1ZIJ; ekel[7, 5] = -K2ZIJ; ekel[7, 7] = K1ZIJ; ekel[7, 11] = -K7ZIJ;
            ekel[11, 1] = K7ZIJ; ekel[11, 5] = K8ZIJ; ekel[11, 7] = -K7ZIJ; ekel[11, 11] = K10ZIJ;

            //z
            ekel[2, 2] = K1YIJ; ekel[2, 4] = K2YIJ; ekel[2, 8] = -K1YIJ; ekel[2, 10] = K7YIJ;
            // Bending in the local x–z plane couples z translations (2, 8) with y rotations (4,
            // 10), using the EIy and Y-fixity terms.
            ekel[4, 2] = K2YIJ; ekel[4, 4] = K3YIJ; ekel[4, 8] = -K2YIJ; ekel[4, 10] = K8YIJ;
            ekel[8, 2] = -K1YIJ; ekel[8, 4] = -K2YIJ; ekel[8, 8] = K1YIJ; ekel[8, 10] = -K7YIJ;
            ekel[10, 2] = K7YIJ; ekel[10, 4] = K8YIJ; ekel[10, 8] = -K7YIJ; ekel[10, 10] = K10YIJ;

            // Global stiffness is Tᵀ·k·T, with T from the Make_t call just made for this element.
            eke = data.T[l].Trans() * ekel * data.T[l];

            // Both lists grow only for type-0 elements. Their positions match element index l only
            // while every earlier element was type 0.
            data.eke_local.Add(ekel);
            data.eke.Add(eke);
        }
    }
}
