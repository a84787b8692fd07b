/*
 * Turns the solved nodal displacements into member end forces, shell stress results and strain
 * energies. Stress reads each freedom from tu through dIndex, where -1 marks a freedom with no
 * solved value that counts as zero. It builds element displacement vectors and multiplies them by
 * the local stiffness matrices for bars and springs. For each triangular or quadrilateral shell it
 * writes membrane and bending results, with their principal values, into one data-tree branch per
 * mesh element. CalStrainEnergy reads the member end forces that Stress stores in data.stress, so
 * it must run after Stress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// Rhino関係
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.UI;

// Grasshopper関係
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        #region stress
        /// <summary>
        /// Fills data.displacement_global, data.displacement_local, data.stress, each element's
        /// Stress object and the two shell trees. The displacement lists are appended to and then
        /// read back by position j (bars) and j + nElement (springs), so they must be empty when
        /// this starts. Bars are handled first and springs second, the same order eke_local uses.
        /// </summary>
        private void Stress()
        {
            int j, jj, n, m;
            MATRIX.Matrix disp_g = new MATRIX.Matrix(12, 1);
            // Member end forces are kept by element index for CalStrainEnergy.
            this.data.stress = new List<MATRIX.Matrix>();

            ////----梁要素の直ひずみを計算------

            for (j = 0; j < this.data.nElement; j++)
            {
                DATA.Element eel = this.data.elements[j];
                n = eel.I;
                m = eel.J;
                disp_g = new MATRIX.Matrix(12, 1);

                for (jj = 0; jj < 6; jj++)//最初の6自由度
                {
                    if (this.data.dIndex[6 * n + jj] != -1)
                    {
                        disp_g[jj, 0] = this.data.tu[this.data.dIndex[6 * n + jj]];
                    }
                    else
                    {
                        disp_g[jj, 0] = 0;
                    }

                    if (this.data.dIndex[6 * m + jj] != -1)
                    {
                        disp_g[jj + 6, 0] = this.data.tu[this.data.dIndex[6 * m + jj]]; //6+jj
                    }
                    else
                    {
                        disp_g[jj + 6, 0] = 0;
                    }
                }
                this.data.displacement_global.Add(disp_g);
                // T[j] turns the global end displacements into member axes. Reading
                // displacement_global[j] back gives the vector just added only while the list grew
                // from empty in step with j.
                this.data.displacement_local.Add(this.data.T[j] * this.data.displacement_global[j]);

                // End forces in member axes are eke_local[j] times the local displacements: a 12x1
                // vector with I-end components in rows 0-5 and J-end components in rows 6-11.
                // CalStrainEnergy later reads rows 0, 4 and 10.
                MATRIX.Matrix stress = this.data.eke_local[j] * this.data.displacement_local[j];
                this.data.stress.Add(stress);

                // Type 0 passes all twelve end forces with CMQ to BeamStress. Any other type keeps
                // only rows 0 and 6, the axial component at each end, for TrussStress.
                if (eel.type == 0)
                {
                    // 梁要素の場合
                    eel.Stress = new Analysis.BeamStress(new double[12].Select((x, d) => stress[d, 0]).ToArray(), eel.CMQ);
                }
                else
                {
                    // トラス要素の場合
                    eel.Stress = new Analysis.TrussStress(new double[2] { stress[0, 0], stress[6, 0] }, eel.CMQ);
                }
            }

            // Springs repeat the bar procedure with Tspring. Their entries sit after the bar
            // entries in eke_local and in the displacement lists, hence the offset nElement. Their
            // end forces go only to spel.Stress and are not added to data.stress.
            for (j = 0; j < this.data.nSpring; j++)
            {
                DATA.SpringElement spel = this.data.springelements[j];
                n = spel.I;
                m = spel.J;
                disp_g = new MATRIX.Matrix(12, 1);

                for (jj = 0; jj < 6; jj++)//最初の6自由度
                {
                    if (this.data.dIndex[6 * n + jj] != -1)
                    {
                        disp_g[jj, 0] = this.data.tu[this.data.dIndex[6 * n + jj]];
                    }
                    else
                    {
                        disp_g[jj, 0] = 0;
                    }

                    if (this.data.dIndex[6 * m + jj] != -1)
                    {
                        disp_g[jj + 6, 0] = this.data.tu[this.data.dIndex[6 * m + jj]]; //6+jj
                    }
                    else
                    {
                        disp_g[jj + 6, 0] = 0;
                    }
                }
                this.data.displacement_global.Add(disp_g);
                this.data.displacement_local.Add(this.data.Tspring[j] * this.data.displacement_global[j + this.data.nElement]);

                MATRIX.Matrix stress = this.data.eke_local[j + this.data.nElement] * this.data.displacement_local[j + this.data.nElement];

                spel.Stress = new Analysis.SpringStress(new double[12].Select((x, d) => stress[d, 0]).ToArray());
            }
            
            // ■シェル要素の合成応力度
            MembraneStress.Clear();
            // The trees are emptied so each run rebuilds them from scratch; NodeMoment and
            // NodalMoment are only cleared here.
            FiberStress.Clear();
            NodeMoment.Clear();
            NodalMoment.Clear();
            for (int i = 0; i < this.data.meshelements.Count; i++)
            {
                // The element type is decided by its first face: triangle, quad, or neither. For
                // neither, both lists keep only the three entries Create1DList made and get no
                // principal values.
                DATA.MeshElement meel = this.data.meshelements[i];

                // 戻り値用のリスト
                List<double> tempMebU = Create1DList(3);            // 膜応力
                List<double> tempBenU = Create1DList(3);            // 曲げ応力

                GH_Path path;  // ツリー

                // ==== ここから三角形要素のとき ===================================
                if (meel.ms.Faces[0].IsTriangle)
                {
                    int leftTop = meel.indexA;
                    int rightdown = meel.indexB;
                    int rightTop = meel.indexC;

                    // Node coordinates are multiplied by dimension before any geometry is built
                    // from them; the bending results are later divided by dimension once.
                    double[] node1 = { data.nodes[leftTop].X * dimension, data.nodes[leftTop].Y * dimension, data.nodes[leftTop].Z * dimension };
                    double[] node2 = { data.nodes[rightdown].X * dimension, data.nodes[rightdown].Y * dimension, data.nodes[rightdown].Z * dimension };
                    double[] node3 = { data.nodes[rightTop].X * dimension, data.nodes[rightTop].Y * dimension, data.nodes[rightTop].Z * dimension };

                    // The first material whose Name equals meel.Mat is used; with no match,
                    // ToList()[0] throws ArgumentOutOfRangeException. The thickness lookup by
                    // thick_no works the same way and gives the bending thickness tt and the
                    // membrane thickness tm.
                    double youngbending = data.materials.Where(x => x.Name == meel.Mat).ToList()[0].YoungRatio;
                    double poissonbending = data.materials.Where(x => x.Name == meel.Mat).ToList()[0].Poisson;

                    double tt = data.ThickList.Where(x => x.thickNo == meel.thick_no).ToList()[0].thickB;
                    double tm = data.ThickList.Where(x => x.thickNo == meel.thick_no).ToList()[0].thickM;

                    (List<List<double>> tr, double hensu) = TransformMatrix(node1, node2, node3);
                    List<List<double>> position = Position(node1, node2, node3, tr);

                    // 部材座標系から見たb,c
                    double[] b = new double[3];
                    double[] c = new double[3];
                    double[] A = new double[3];
                    // For node i1, c is the difference of local y and A the difference of local x
                    // between the two nodes Isift picks for i1+1 and i1+2. b holds the matching
                    // cross term of their x and y.
                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        b[i1] = position[Isift(2, i1 + 1)][0] * position[Isift(2, i1 + 2)][1] - position[Isift(2, i1 + 2)][0] * position[Isift(2, i1 + 1)][1];
                        c[i1] = position[Isift(2, i1 + 1)][1] - position[Isift(2, i1 + 2)][1];
                        A[i1] = position[Isift(2, i1 + 2)][0] - position[Isift(2, i1 + 1)][0];
                    }


                    (List<List<double>> disp, List<List<double>> dispLocal) = LocalDisp(tr, leftTop, rightdown, rightTop);

                    //部材座標系の変位ベクトル
                    List<double> displacement = Create1DList(6);
                    List<List<double>> B = Create2DList(3, 6);
                    // Since (1+ν)(1-ν) = 1-ν², temp2 is E/(1-ν²) divided by 2·hensu. Each row of B
                    // is therefore the plane-stress elasticity matrix already multiplied into the
                    // strain terms, giving σx, σy and τxy directly from the in-plane displacements
                    // u, v. For example, ν = 0.2 gives the shear factor temp = 0.4.
                    double temp2 = youngbending / (2 * (1 + poissonbending) * (1 - poissonbending) * hensu);
                    double temp = (1 - poissonbending) / 2;
                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        B[0][2 * i1] = temp2 * c[i1];
                        B[0][2 * i1 + 1] = temp2 * poissonbending * A[i1];
                        B[1][2 * i1] = temp2 * poissonbending * c[i1];
                        B[1][2 * i1 + 1] = temp2 * A[i1];
                        B[2][2 * i1] = temp2 * temp * A[i1];
                        B[2][2 * i1 + 1] = temp2 * temp * c[i1];
                        displacement[2 * i1] = dispLocal[i1][0];
                        displacement[2 * i1 + 1] = dispLocal[i1][1];
                    }


                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        double temp3 = 0;
                        for (int j1 = 0; j1 < 6; j1++)
                        {
                            temp3 += B[i1][j1] * displacement[j1];
                        }
                        // Membrane stress is constant over the triangle. It is multiplied by the
                        // membrane thickness tm, so this value is a force per unit length, not a stress.
                        tempMebU[i1] = temp3 * tm;
                    }

                    // These area coordinates mark the centroid, so the bending curvature is
                    // evaluated once, at the triangle's centre.
                    double[] shape = new double[] { 1.0 / 3, 1.0 / 3, 1.0 / 3 };
                    // Shpdd builds the 3x3 bending relation from E, ν and tt, and Shpbb builds the
                    // 3x9 curvature terms from c, A and hensu. Their product Cishiki maps the nine
                    // out-of-plane freedoms to the three bending results.
                    List<List<double>> LPbending = Shpdd(youngbending, poissonbending, shape, tt);
                    List<List<double>> b_bending = Shpbb(c, A, shape, hensu);
                    List<List<double>> Cishiki = Create2DList(3, 9);

                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        for (int j1 = 0; j1 < 9; j1++)
                        {
                            Cishiki[i1][j1] = 0;
                            for (int k1 = 0; k1 < 3; k1++)
                            {
                                Cishiki[i1][j1] += LPbending[i1][k1] * b_bending[k1][j1];
                            }
                        }
                    }
                    List<double> zdisp = Create1DList(9);
                    int id_Z;
                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        // Each node contributes w, -θy and θx, taken from local freedoms 2, 4 and
                        // 3, in the column order of Cishiki. The quad branch orders them w, θx, θy
                        // instead.
                        id_Z = 3 * i1;
                        zdisp[id_Z] = dispLocal[i1][2];
                        zdisp[id_Z + 1] = -dispLocal[i1][4];
                        zdisp[id_Z + 2] = dispLocal[i1][3];
                    }

            
                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        double temp3 = 0;
                        for (int j1 = 0; j1 < 9; j1++)
                        {
                            temp3 += Cishiki[i1][j1] * zdisp[j1];
                        }
                        // The sum is negated and divided by dimension once, so tempBenU holds
                        // three bending results for the element.
                        tempBenU[i1] = -temp3 / dimension;
                    }

               


                    // ■戻り値用にリストを追加
                    tempMebU.AddRange(PrincipalStress3pt(tempMebU[0], tempMebU[1], tempMebU[2]));
                    // After these calls each list holds six values: the three components, then the
                    // larger principal value, the smaller one and the angle in degrees.
                    tempBenU.AddRange(PrincipalStress3pt(tempBenU[0], tempBenU[1], tempBenU[2]));

                }
                // ==== ここから四角形要素のとき ===================================
                else if (meel.ms.Faces[0].IsQuad)
                {
                    int leftTop = meel.indexA;
                    int rightdown = meel.indexB;
                    int rightTop = meel.indexC;
                    int leftdown = meel.indexD;

                    double[] node1 = { data.nodes[leftTop].X * dimension, data.nodes[leftTop].Y * dimension, data.nodes[leftTop].Z * dimension };
                    double[] node2 = { data.nodes[rightdown].X * dimension, data.nodes[rightdown].Y * dimension, data.nodes[rightdown].Z * dimension };
                    double[] node3 = { data.nodes[rightTop].X * dimension, data.nodes[rightTop].Y * dimension, data.nodes[rightTop].Z * dimension };
                    double[] node4 = { data.nodes[leftdown].X * dimension, data.nodes[leftdown].Y * dimension, data.nodes[leftdown].Z * dimension };


                    double youngbending = data.materials.Where(x => x.Name == meel.Mat).ToList()[0].YoungRatio;
                    double poissonbending = data.materials.Where(x => x.Name == meel.Mat).ToList()[0].Poisson;

                    double tm = data.ThickList.Where(x => x.thickNo == meel.thick_no).ToList()[0].thickM;
                    double tb = data.ThickList.Where(x => x.thickNo == meel.thick_no).ToList()[0].thickB;

                    // Selects x, y and z when forming the edge vectors below.
                    int[] index = new int[] { 0, 1, 2 };

                    List<List<double>> tr = TransformMatrix(node1, node2, node3, node4);
                    List<List<double>> position = Position(node1, node2, node3, node4, tr);

                    List<List<double>> E = Create2DList(3, 3);
                    // This is the plane-stress matrix E/(1-ν²)·[[1,ν,0],[ν,1,0],[0,0,(1-ν)/2]];
                    // the other four entries stay as Create2DList made them. For example, E = 1
                    // and ν = 0.5 give E00 ≈ 1.333, E01 ≈ 0.667 and E22 ≈ 0.333.
                    E[0][0] = youngbending / (1 - poissonbending * poissonbending);
                    E[0][1] = youngbending / (1 - poissonbending * poissonbending) * poissonbending;
                    E[1][0] = youngbending / (1 - poissonbending * poissonbending) * poissonbending;
                    E[1][1] = youngbending / (1 - poissonbending * poissonbending);
                    E[2][2] = youngbending / (1 - poissonbending * poissonbending) * (1 - poissonbending) / 2;

                    List<double> r12 = index.Select(ii => node2[ii] - node1[ii]).ToList();
                    List<double> r23 = index.Select(ii => node3[ii] - node2[ii]).ToList();
                    List<double> r34 = index.Select(ii => node4[ii] - node3[ii]).ToList();
                    List<double> r41 = index.Select(ii => node1[ii] - node4[ii]).ToList();

                    // men123 and men341 are half the lengths of the cross products r12×r23 and
                    // r34×r41, the areas of the triangles 1-2-3 and 3-4-1 on either side of
                    // diagonal 1-3. For the unit square (0,0),(1,0),(1,1),(0,1), each is 0.5 and
                    // men = 1.
                    double men123 = Math.Sqrt(Math.Pow(r12[1] * r23[2] - r12[2] * r23[1], 2) + Math.Pow(r12[2] * r23[0] - r12[0] * r23[2], 2) + Math.Pow(r12[0] * r23[1] - r12[1] * r23[0], 2)) / 2;
                    double men341 = Math.Sqrt(Math.Pow(r34[1] * r41[2] - r34[2] * r41[1], 2) + Math.Pow(r34[2] * r41[0] - r34[0] * r41[2], 2) + Math.Pow(r34[0] * r41[1] - r34[1] * r41[0], 2)) / 2;
                    double men = men123 + men341;

                    (List<List<double>> disp, List<List<double>> dispLocal) = LocalDisp(tr, leftTop, rightdown, rightTop, leftdown);

                    // displacement1 holds u and v for each of the four nodes (8 entries).
                    // displacement2 holds w, θx and θy per node (12 entries), matching the columns
                    // of Cm and Cb.
                    List<double> displacement1 = Create1DList(8);
                    for (int i1 = 0; i1 < 4; i1++)
                    {
                        displacement1[i1 * 2] = dispLocal[i1][0];
                        displacement1[i1 * 2 + 1] = dispLocal[i1][1];
                    }
                    List<double> displacement2 = Create1DList(12);
                    for (int i1 = 0; i1 < 4; i1++)
                    {
                        displacement2[i1 * 3] = dispLocal[i1][2];
                        displacement2[i1 * 3 + 1] = dispLocal[i1][3];
                        displacement2[i1 * 3 + 2] = dispLocal[i1][4];
                    }

                    List<List<double>> Cm = Create2DList(3, 8);   // 膜剛性マトリックス
                    List<List<double>> Cb = Create2DList(3, 12);  // 曲げ剛性マトリックス

                    //応力度をとる重心位置 = (0.0, 0.0）
                    double r1 = 0;
                    // The calls below feed each other in order. Jacobi gives q2 and p2 at (r1,
                    // s1); partial4p uses p2; GetT1T2 uses Np1, Np2 and p2; bpartial4p combines q2
                    // with T1 and T2. The quad therefore yields a single value per component,
                    // taken at its centre.
                    double s1 = 0;

                    (List<List<double>> q2, List<List<double>> p2, double det) = Jacobi(position, r1, s1);
                    (List<double> Np1, List<double> Np2, List<double> Np3, List<double> Np4) = partial4p(p2, r1, s1);
                    (List<List<double>> T1, List<List<double>> T2) = GetT1T2(position, Np1, Np2, p2);
                    (List<double> Np21, List<double> Np22, List<double> Np2m) = bpartial4p(q2, r1, s1, T1, T2);

                    // Column 2i of Cm takes Np3[i] for u and column 2i+1 takes Np4[i] for v. The
                    // shear row swaps them, pairing u with Np4 and v with Np3, so each row is E
                    // times the membrane strain terms.
                    for (int i1 = 0; i1 < 4; i1++)
                    {
                        Cm[0][i1 * 2] = Cm[0][i1 * 2] + E[0][0] * Np3[i1];
                        Cm[0][i1 * 2 + 1] = Cm[0][i1 * 2 + 1] + E[0][1] * Np4[i1];
                        Cm[1][i1 * 2] = Cm[1][i1 * 2] + E[1][0] * Np3[i1];
                        Cm[1][i1 * 2 + 1] = Cm[1][i1 * 2 + 1] + E[1][1] * Np4[i1];
                        Cm[2][i1 * 2] = Cm[2][i1 * 2] + E[2][2] * Np4[i1];
                        Cm[2][i1 * 2 + 1] = Cm[2][i1 * 2 + 1] + E[2][2] * Np3[i1];
                    }

                    // tb³/12 is the bending stiffness factor per unit width, and the rows are
                    // negated. The twist row uses 2·E22·Np2m. For example, tb = 0.2 gives a factor
                    // of 0.008/12 ≈ 0.000667.
                    for (int i1 = 0; i1 < 12; i1++)
                    {
                        Cb[0][i1] = Cb[0][i1] - (tb * tb * tb / 12) * (E[0][0] * Np21[i1] + E[0][1] * Np22[i1]);
                        Cb[1][i1] = Cb[1][i1] - (tb * tb * tb / 12) * (E[1][0] * Np21[i1] + E[1][1] * Np22[i1]);
                        Cb[2][i1] = Cb[2][i1] - 2 * (tb * tb * tb / 12) * E[2][2] * Np2m[i1];
                    }

                    // ■膜に生じる箇所
                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        double temp = 0;
                        for (int j2 = 0; j2 < 8; j2++)
                        {
                            temp = temp + Cm[i1][j2] * displacement1[j2];
                        }
                        tempMebU[i1] = temp * tm;
                    }
                    // ■曲げに生じる箇所
                    for (int i1 = 0; i1 < 3; i1++)
                    {
                        double temp = 0;
                        for (int j1 = 0; j1 < 12; j1++)
                        {
                            temp = temp + Cb[i1][j1] * displacement2[j1];
                        }
                        // As in the triangle branch, the sum is negated and divided by dimension
                        // once.
                        tempBenU[i1] = -temp / dimension;
                    }

                    // ■戻り値用にリストを追加
                    tempMebU.AddRange(this.PrincipalStress4pt(tempMebU[0], tempMebU[1], tempMebU[2]));
                    tempBenU.AddRange(this.PrincipalStress4pt(tempBenU[0], tempBenU[1], tempBenU[2]));
                }

                // リストを戻り値に代入
                path = new GH_Path(i);
                // Mesh element i gets branch {i}, holding six values in each tree, or three when
                // its face is neither triangle nor quad.
                this.MembraneStress.AddRange(tempMebU, path);
                this.FiberStress.AddRange(tempBenU, path);
            }
            // The same two trees are also put on data as membranestress and bendingstress.
            data.membranestress = MembraneStress;
            data.bendingstress = FiberStress;
        }
        #endregion

        #region 局所変位
        /// <summary>
        /// 部材座標系の変位ベクトルを求める(3角形要素)
        /// </summary>
        /// <param name="tr">座標変換行列</param>
        /// <returns>Vector</returns>
        public (List<List<double>>, List<List<double>>) LocalDisp(List<List<double>> tr, int i1, int i2, int i3)
        {
            
            // dIndex is indexed by the node's No, not by the list position passed in. Node No k
            // owns dIndex entries 6k to 6k+5.
            int element1 = this.data.nodes[i1].No;//節点1
            int element2 = this.data.nodes[i2].No;//節点2
            int element3 = this.data.nodes[i3].No;//節点3

            // ug has four rows, but only three are filled. The fourth row, and any freedom whose
            // dIndex is -1, keep the values Create2DList gave them.
            var ug = Create2DList(4, 6);

            for (int j = 0; j < 6; j++)
            {

                if (this.data.dIndex[6 * element1 + j] != -1)
                {
                    ug[0][j] = this.data.tu[this.data.dIndex[6 * element1 + j]];
                }
                if (this.data.dIndex[6 * element2 + j] != -1)
                {
                    ug[1][j] = this.data.tu[this.data.dIndex[6 * element2 + j]];
                }
                if (this.data.dIndex[6 * element3 + j] != -1)
                {
                    ug[2][j] = this.data.tu[this.data.dIndex[6 * element3 + j]];
                }
            }

            // ■各節点の前半3自由度、後半3自由度それぞれに座標変換行列を乗ずる、節点数は3
            var ul = Create2DList(3, 6);
            // For each node, row j of tr multiplies the translation triple (freedoms 0-2) and,
            // separately, the rotation triple (3-5). ul[i] is then u, v, w, θx, θy, θz in element
            // axes.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double temp1 = 0;
                    double temp2 = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        temp1 += tr[j][k] * ug[i][k];
                        temp2 += tr[j][k] * ug[i][k + 3];
                    }
                    ul[i][j] = temp1;
                    ul[i][j + 3] = temp2;
                }
            }

            // Global values come first and local second, as Stress unpacks them.
            return (ug, ul);
        }


        /// <summary>
        /// 部材座標系の変位ベクトルを求める(4角形要素)
        /// </summary>
        /// <param name="tr">座標変換行列</param>
        /// <returns>Vector</returns>
        public (List<List<double>>, List<List<double>>) LocalDisp(List<List<double>> tr, int i1, int i2, int i3, int i4)
        {
            
            // Same as the triangle version, with a fourth node filling the fourth row of ug.
            int element1 = this.data.nodes[i1].No;
            int element2 = this.data.nodes[i2].No;
            int element3 = this.data.nodes[i3].No;
            int element4 = this.data.nodes[i4].No;

            List<List<double>> ug = Create2DList(4, 6);

            for (int j = 0; j < 6; j++)
            {

                if (this.data.dIndex[6 * element1 + j] != -1)
                {
                    ug[0][j] = this.data.tu[this.data.dIndex[6 * element1 + j]];
                }
                if (this.data.dIndex[6 * element2 + j] != -1)
                {
                    ug[1][j] = this.data.tu[this.data.dIndex[6 * element2 + j]];
                }
                if (this.data.dIndex[6 * element3 + j] != -1)
                {
                    ug[2][j] = this.data.tu[this.data.dIndex[6 * element3 + j]];
                }
                if (this.data.dIndex[6 * element4 + j] != -1)
                {
                    ug[3][j] = this.data.tu[this.data.dIndex[6 * element4 + j]];
                }
            }

            // ■各節点の前半3自由度、後半3自由度それぞれに座標変換行列を乗ずる、節点数は4
            List<List<double>> ul = Create2DList(4, 6);

            // All four rows are transformed, so ul is 4x6 and gives the quad's eight membrane and
            // twelve bending freedoms.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double temp1 = 0;
                    double temp2 = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        temp1 += tr[j][k] * ug[i][k];
                        temp2 += tr[j][k] * ug[i][k + 3];
                    }
                    ul[i][j] = temp1;
                    ul[i][j + 3] = temp2;
                }
            }


            return (ug, ul);
        }
        #endregion

        /// <summary>
        ///（１）３角形要素のとき
        ///※　主応力度の計算は、σx , σy, τxy　の力を作用させたときの力の
        ///　　　つりあい式で導けます、20190531
        ///   主応力度の計算
        /// </summary>
        public List<double> PrincipalStress3pt(double s1, double s2, double s3)
        {
            double SX = s1;
            double SY = s2;
            double TXY = s3;
            // S0 is the centre of Mohr's circle, and S1 becomes its radius √(((SX-SY)/2)² + TXY²).
            // S3 = S0 + S1 is the larger principal value and S4 the smaller.
            double S0 = (SX + SY) * 0.5;
            double S1 = (SX - SY) * 0.5;

            S1 = Math.Sqrt(S1 * S1 + TXY * TXY);


            double S3 = S0 + S1;
            double S4 = S0 - S1;
            // Atan(x)/2·360/π/2 is half of Atan(x) expressed in degrees, so S2 starts between -45
            // and 45. Example: SX = 10, SY = 0, TXY = 5 gives S0 = 5, a radius of about 7.07, S3 ≈
            // 12.07 and S4 ≈ -2.07. The arctangent of 10/-10 is -45°, halved to -22.5.
            double S2 = Math.Atan(2 * TXY / (SY - SX)) / 2 * 360 / Math.PI / 2;

            // When SX > SY the angle is negated; in the example above, -22.5 becomes 22.5.
            // Otherwise a positive S2 becomes 90 - S2 and any other becomes -90 - S2. With SX
            // equal to SY the quotient is ±infinity, giving ±45. If TXY is also zero the quotient
            // is 0/0, and the angle is NaN.
            if ( SX > SY )
            {
                S2 = -S2;
            }
            else
            {
                if (S2 > 0)
                {
                    S2 = 90 - S2;
                }
                else
                {
                    S2 = -90 - S2;
                }
            }

            //戻り値用のリスト
            List<double> tempRetU = new List<double>()
            {
                S3,
                S4,
                S2,
            };

            // Returns the larger principal value, the smaller one and the angle in degrees, in
            // that order.
            return tempRetU;
        }

        /// <summary>
        /// (２)４角形要素のとき
        /// ※　主応力度の計算は、σx , σy, τxy　の力を作用させたときの力の
        ///　　　つりあい式で導けます、20190531
        ///   主応力度の計算
        /// </summary>
        /// <returns></returns>
        public List<double> PrincipalStress4pt(double s1, double s2, double s3)
        {
            double SX = s1;
            double SY = s2;
            double TXY = s3;

            double S0 = (SX + SY) * 0.5;
            double S1 = (SX - SY) * 0.5;

            S1 = Math.Sqrt(S1 * S1 + TXY * TXY);

            double S3 = S0 + S1;
            double S4 = S0 - S1;
            double S2 = Math.Atan(2 * TXY / (SY - SX)) / 2 * 360 / Math.PI / 2;//(単位;度)


            //応力度の方向を考慮しなければならない　20120102

            bool SXm = (SX < 0) ? true : false;
            bool SYm = (SY < 0) ? true : false;
            bool SABS = Math.Abs(SX) > Math.Abs(SY) ? true : false;

            if ((SXm && SABS) || (!SYm && !SABS))
            {
                if (S2 > 0)
                {
                    S2 = 90 - S2;
                }
                else
                {
                    S2 = -90 - S2;
                }
            }
            else
            {
                S2 = -S2;
            }

            //戻り値用のリスト
            List<double> tempRetU = new List<double>()
            {
                S3,
                S4,
                S2,
            };

            return tempRetU;
        }

        /// <summary>
        /// Sums, over each solved freedom j whose axis j % 6 is 0, 1 or 2, the node's displacement
        /// times the load tf at that freedom divided by dimension. The displacement is
        /// result_points divided by dimension minus points, at node j / 6. The three branches below
        /// compute the same expression for x, y and z, and the rotations 3-5 add nothing.
        /// </summary>
        public void CalStrainEnergy()
        {
            double StrainEnergy = 0.0;
            List<string> dispOut = this.result_displacement;
            int freedom;
            MATRIX.Vector P = this.data.tf;
            for (int j = 0; j < this.data.nFreedom; j++)
            {
                if (this.data.dIndex[j] != -1)
                {
                    freedom = j % 6;
                    if (j % 6 == 0)
                    {
                        StrainEnergy += (result_points[j / 6][freedom] / dimension - points[j / 6][freedom]) * this.data.tf[this.data.dIndex[j]] / dimension;
                    }
                    if (j % 6 == 1)
                    {
                        StrainEnergy += (result_points[j / 6][freedom] / dimension - points[j / 6][freedom]) * this.data.tf[this.data.dIndex[j]] / dimension;
                    }
                    if (j % 6 == 2)
                    {
                        StrainEnergy += (result_points[j / 6][freedom] / dimension - points[j / 6][freedom]) * this.data.tf[this.data.dIndex[j]] / dimension;
                    }
                }
            }

            #region 棒に関するひずみエネルギー
            // Per-element energies, indexed like data.elements. This needs data.stress filled by
            // Stress for each element.
            List<double> AxialEnergy = new List<double>();
            List<double> BendingEnergy = new List<double>();
            for (int j = 0; j < this.data.elements.Count; j++)
            {
                double AxialForce = this.data.stress[j][0, 0] / dimension;
                double memberlength = this.data.elements[j].Length;
                // mat_no and sec_no are one-based, hence -1. Units are rescaled by dimension: E is
                // multiplied by it, A is divided by its square and Ix by its fourth power. Axial
                // force is divided once and moments twice.
                double youngModulus = this.data.materials[this.data.elements[j].mat_no - 1].YoungRatio * dimension;
                double Area = this.data.sections[this.data.elements[j].sec_no - 1].A / dimension / dimension;
                double Ix = this.data.sections[this.data.elements[j].sec_no - 1].Ix / dimension / dimension / dimension / dimension;
                // Axial energy is N²L/(2EA). For example, N = 10, L = 2, A = 1 and E = 100 give
                // 100·2/200 = 1.
                double temp1 = AxialForce * AxialForce * memberlength / (2 * Area * youngModulus);
                AxialEnergy.Add(temp1);

                double moment_i = this.data.stress[j][4, 0] / dimension / dimension;
                // The J-end component is negated so both end moments share one sign. d1, d2 and d3
                // fit M(x) = d1x² + d2x + d3 through M(0) = moment_i, M(L/2) = ave_m and M(L) =
                // moment_j. Because ave_m is exactly their mean, d1 works out to zero up to
                // rounding, and M is linear.
                double moment_j = -this.data.stress[j][10, 0] / dimension / dimension;
                double ave_m = (moment_i + moment_j) / 2;
                double d1 = 2 / (memberlength * memberlength) * (moment_i - 2 * ave_m + moment_j);
                double d2 = -1 / memberlength * (3 * moment_i - 4 * ave_m + moment_j);
                double d3 = moment_i;
                // This is the integral over 0..L of M(x)² divided by 2EIx, expanded term by term.
                // Example: moment_i = 2, moment_j = 4, L = 2 give d1 = 0, d2 = 1, d3 = 2, and the
                // integral is 8/3 + 8 + 8 ≈ 18.67 before dividing by 2EIx.
                double temp2 = 1 / (2 * youngModulus * Ix) * (d1 * d1 * Math.Pow(memberlength, 5) / 5 + d1 * d2 * Math.Pow(memberlength, 4) / 2 + (2 * d1 * d3 + d2 * d2) * Math.Pow(memberlength, 3) / 3 + d2 * d3 * Math.Pow(memberlength, 2) + d3 * d3 * memberlength);
                BendingEnergy.Add(temp2);
            }

            // The totals are kept on the component's StrainEnergy, AxialEnergy and BendingEnergy
            // members.
            this.StrainEnergy = StrainEnergy;
            this.AxialEnergy = AxialEnergy;
            this.BendingEnergy = BendingEnergy;
            #endregion

        }
    }
}
