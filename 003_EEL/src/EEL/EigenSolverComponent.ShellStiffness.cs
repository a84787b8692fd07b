using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;
using MATRIX;
using Matrix = MATRIX.Matrix;

namespace EEL
{
    public partial class EigenSolverComponent : GH_Component
    {

        /// <summary>
        /// (ばね要素用)要素剛性行列を作成する
        /// </summary>
        /// <param name="l">要素番号</param>
        /// <param name="stiffness"></param>
        private void Make_eke_Spring(int l, double[] stiffness)
        {
            // Local 12×12 matrix: rows and columns 0–5 are the six DOFs of the first end and 6–11
            // those of the second, and DOF i couples only to its partner i+6.
            var egk_local = new Matrix(12, 12);
            var eke_global = new Matrix(12, 12);

            for (var i = 0; i < 6; i++)
            {
                // A zero stiffness puts 1 on both diagonal slots with no coupling, so that row and
                // column are not left all zero. A non-zero k gives the two-point block [k −k; −k
                // k]. Example: stiffness[2] = 500 sets [2,2] = [8,8] = 500 and [2,8] = [8,2] =
                // −500.
                if (stiffness[i] == 0.0)
                {
                    egk_local[i, i] = 1;
                    egk_local[i + 6, i + 6] = 1;
                }
                else
                {
                    egk_local[i, i] = stiffness[i];
                    egk_local[i, i + 6] = -stiffness[i];
                    egk_local[i + 6, i] = -stiffness[i];
                    egk_local[i + 6, i + 6] = stiffness[i];
                }
            }

            // Rotates to global axes by the congruence Tᵀ·k·T with this element's data.Tspring[l],
            // which keeps the result symmetric because the local matrix is.
            eke_global = data.Tspring[l].Trans() * (egk_local) * data.Tspring[l];

            // Both lists are appended rather than written at index l. data.eke[l], which Add_tks
            // and Add_tk2 read, therefore belongs to element l only if this runs once per element
            // in increasing l, starting from empty lists.
            data.eke_local.Add(egk_local);
            data.eke.Add(eke_global);
        }

        /// <summary>
        /// Adds spring element l's global matrix data.eke[l], linking nodes ni and nj, into the
        /// skyline array data.tks.
        /// </summary>
        private void Add_tks(int ni, int nj, int l)
        {
            // Maps the 12 element DOFs to equation numbers: slots 0–5 come from node ni's six
            // data.dIndex entries and slots 6–11 from node nj's.
            int[] index = new int[12];
            index[0] = data.dIndex[ni * 6]; index[1] = data.dIndex[ni * 6 + 1]; index[2] = data.dIndex[ni * 6 + 2];
            index[3] = data.dIndex[ni * 6 + 3]; index[4] = data.dIndex[ni * 6 + 4]; index[5] = data.dIndex[ni * 6 + 5];
            index[6] = data.dIndex[nj * 6]; index[7] = data.dIndex[nj * 6 + 1]; index[8] = data.dIndex[nj * 6 + 2];
            index[9] = data.dIndex[nj * 6 + 3]; index[10] = data.dIndex[nj * 6 + 4]; index[11] = data.dIndex[nj * 6 + 5];

            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    int p = index[i];
                    int q = index[j];

                    // Keeps only p ≥ q, the lower triangle with its diagonal, because the skyline
                    // store holds one copy of each symmetric pair. An entry whose row or column
                    // maps to -1 is dropped.
                    if (p >= q && p != -1 && q != -1)
                    {
                        // When q = p, r equals SkylineIndex[p], so that position holds row p's
                        // diagonal and the terms to its left sit just before it. Example:
                        // SkylineIndex[7] = 30, p = 7 and q = 5 give r = 28, two places before the
                        // diagonal. This relies on q lying inside row p's stored band.
                        int r = data.SkylineIndex[p] - p + q;
                        data.tks[r] += data.eke[l][i, j];
                    }
                }
            }
        }



        /// <summary>
        /// Same scatter as Add_tks for spring element l, but into the dense K through FreeIndexes,
        /// filling both triangles. Skipping zero terms leaves K exactly as adding them would.
        /// </summary>
        private void Add_tk2(int ni, int nj, int l)
        {
            int[] index = new int[12];
            index[0] = FreeIndexes[ni * 6]; index[1] = FreeIndexes[ni * 6 + 1]; index[2] = FreeIndexes[ni * 6 + 2];
            index[3] = FreeIndexes[ni * 6 + 3]; index[4] = FreeIndexes[ni * 6 + 4]; index[5] = FreeIndexes[ni * 6 + 5];
            index[6] = FreeIndexes[nj * 6]; index[7] = FreeIndexes[nj * 6 + 1]; index[8] = FreeIndexes[nj * 6 + 2];
            index[9] = FreeIndexes[nj * 6 + 3]; index[10] = FreeIndexes[nj * 6 + 4]; index[11] = FreeIndexes[nj * 6 + 5];

            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    // A term is added only when both its row and its column map to a DOF; a -1 on
                    // either side drops it.
                    if (index[i] != -1 && index[j] != -1)
                    {
                        double u = data.eke[l][i, j];

                        if (u != 0)
                        {
                            K[index[i], index[j]] += data.eke[l][i, j];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 三角要素用   ->3.17
        /// </summary>
        /// <param name="ni"></param>
        /// <param name="nj"></param>
        /// <param name="nk"></param>
        /// <param name="em"></param>
        private void Add_tks_3(int ni, int nj, int nk, List<List<double>> em)
        {

            // Three-node form of Add_tks. em must be 18×18 with six DOFs per node in the order ni,
            // nj, nk, and only its lower triangle reaches data.tks.
            int[] index = new int[18];
            index[0] = data.dIndex[ni * 6]; index[1] = data.dIndex[ni * 6 + 1]; index[2] = data.dIndex[ni * 6 + 2];
            index[3] = data.dIndex[ni * 6 + 3]; index[4] = data.dIndex[ni * 6 + 4]; index[5] = data.dIndex[ni * 6 + 5];
            index[6] = data.dIndex[nj * 6]; index[7] = data.dIndex[nj * 6 + 1]; index[8] = data.dIndex[nj * 6 + 2];
            index[9] = data.dIndex[nj * 6 + 3]; index[10] = data.dIndex[nj * 6 + 4]; index[11] = data.dIndex[nj * 6 + 5];
            index[12] = data.dIndex[nk * 6]; index[13] = data.dIndex[nk * 6 + 1]; index[14] = data.dIndex[nk * 6 + 2];
            index[15] = data.dIndex[nk * 6 + 3]; index[16] = data.dIndex[nk * 6 + 4]; index[17] = data.dIndex[nk * 6 + 5];

            for (int i = 0; i < 18; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    int p = index[i];
                    int q = index[j];

                    if (p >= q && p != -1 && q != -1)
                    {
                        int r = data.SkylineIndex[p] - p + q;
                        data.tks[r] += em[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Dense counterpart of Add_tks_3: both triangles of em go into K through FreeIndexes.
        /// Make_tke_Shell uses this path for triangles.
        /// </summary>
        private void Add_tk3(int ni, int nj, int nk, List<List<double>> em)
        {
            int[] index = new int[18];
            index[0] = FreeIndexes[ni * 6]; index[1] = FreeIndexes[ni * 6 + 1]; index[2] = FreeIndexes[ni * 6 + 2];
            index[3] = FreeIndexes[ni * 6 + 3]; index[4] = FreeIndexes[ni * 6 + 4]; index[5] = FreeIndexes[ni * 6 + 5];
            index[6] = FreeIndexes[nj * 6]; index[7] = FreeIndexes[nj * 6 + 1]; index[8] = FreeIndexes[nj * 6 + 2];
            index[9] = FreeIndexes[nj * 6 + 3]; index[10] = FreeIndexes[nj * 6 + 4]; index[11] = FreeIndexes[nj * 6 + 5];
            index[12] = FreeIndexes[nk * 6]; index[13] = FreeIndexes[nk * 6 + 1]; index[14] = FreeIndexes[nk * 6 + 2];
            index[15] = FreeIndexes[nk * 6 + 3]; index[16] = FreeIndexes[nk * 6 + 4]; index[17] = FreeIndexes[nk * 6 + 5];

            for (int i = 0; i < 18; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    if (index[i] != -1 && index[j] != -1)
                    {
                        double u = em[i][j];

                        if (u != 0)
                        {
                            K[index[i], index[j]] += u;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 四角要素用   ->PicFE.pdf(2019.09.30) 
        /// </summary>
        /// <param name="ni"></param>
        /// <param name="nj"></param>
        /// <param name="nk"></param>
        /// <param name="nl"></param>
        /// <param name="em"></param>
        private void Add_tks_4(int ni, int nj, int nk, int nl, List<List<double>> em)
        {
            // Four-node form of Add_tks. em must be 24×24, in blocks of six per node in the order
            // ni, nj, nk, nl.
            int[] index = new int[24];
            index[0] = data.dIndex[ni * 6]; index[1] = data.dIndex[ni * 6 + 1]; index[2] = data.dIndex[ni * 6 + 2];
            index[3] = data.dIndex[ni * 6 + 3]; index[4] = data.dIndex[ni * 6 + 4]; index[5] = data.dIndex[ni * 6 + 5];
            index[6] = data.dIndex[nj * 6]; index[7] = data.dIndex[nj * 6 + 1]; index[8] = data.dIndex[nj * 6 + 2];
            index[9] = data.dIndex[nj * 6 + 3]; index[10] = data.dIndex[nj * 6 + 4]; index[11] = data.dIndex[nj * 6 + 5];
            index[12] = data.dIndex[nk * 6]; index[13] = data.dIndex[nk * 6 + 1]; index[14] = data.dIndex[nk * 6 + 2];
            index[15] = data.dIndex[nk * 6 + 3]; index[16] = data.dIndex[nk * 6 + 4]; index[17] = data.dIndex[nk * 6 + 5];
            index[18] = data.dIndex[nl * 6]; index[19] = data.dIndex[nl * 6 + 1]; index[20] = data.dIndex[nl * 6 + 2];
            index[21] = data.dIndex[nl * 6 + 3]; index[22] = data.dIndex[nl * 6 + 4]; index[23] = data.dIndex[nl * 6 + 5];

            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 24; j++)
                {
                    int p = index[i];
                    int q = index[j];

                    if (p >= q && p != -1 && q != -1)
                    {
                        int r = data.SkylineIndex[p] - p + q;
                        data.tks[r] += em[i][j];
                    }
                }
            }
        }


        /// <summary>
        /// Dense four-node scatter that Make_tke_Shell uses for quads. Rows and columns of em
        /// follow ni, nj, nk, nl with six DOFs each.
        /// </summary>
        private void Add_tk4(int ni, int nj, int nk, int nl, List<List<double>> em)
        {
            int[] index = new int[24];
            index[0] = FreeIndexes[ni * 6]; index[1] = FreeIndexes[ni * 6 + 1]; index[2] = FreeIndexes[ni * 6 + 2];
            index[3] = FreeIndexes[ni * 6 + 3]; index[4] = FreeIndexes[ni * 6 + 4]; index[5] = FreeIndexes[ni * 6 + 5];
            index[6] = FreeIndexes[nj * 6]; index[7] = FreeIndexes[nj * 6 + 1]; index[8] = FreeIndexes[nj * 6 + 2];
            index[9] = FreeIndexes[nj * 6 + 3]; index[10] = FreeIndexes[nj * 6 + 4]; index[11] = FreeIndexes[nj * 6 + 5];
            index[12] = FreeIndexes[nk * 6]; index[13] = FreeIndexes[nk * 6 + 1]; index[14] = FreeIndexes[nk * 6 + 2];
            index[15] = FreeIndexes[nk * 6 + 3]; index[16] = FreeIndexes[nk * 6 + 4]; index[17] = FreeIndexes[nk * 6 + 5];
            index[18] = FreeIndexes[nl * 6]; index[19] = FreeIndexes[nl * 6 + 1]; index[20] = FreeIndexes[nl * 6 + 2];
            index[21] = FreeIndexes[nl * 6 + 3]; index[22] = FreeIndexes[nl * 6 + 4]; index[23] = FreeIndexes[nl * 6 + 5];


            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 24; j++)
                {
                    if (index[i] != -1 && index[j] != -1)
                    {
                        double u = em[i][j];

                        if (u != 0)
                        {
                            K[index[i], index[j]] += u;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 三角形要素用　（シェル要素の剛性マトリックスを作成する）
        /// </summary>
        public void Make_tke_Shell()
        {
            // Each element's matrix is added onto what K already holds, so running this twice with
            // the same data doubles the shell part of K.
            foreach (var element in data.meshelements)
            {
                // Material and thickness are the first records whose Name matches element.Mat and
                // whose thickNo matches element.thick_no. With no match, ToList()[0] throws
                // ArgumentOutOfRangeException. tckM feeds the membrane and drilling parts and tckB
                // the bending part.
                double eyg = data.materials.Where(x => x.Name == element.Mat).ToList()[0].YoungRatio;
                var poi = data.materials.Where(x => x.Name == element.Mat).ToList()[0].Poisson;
                var tckM = data.ThickList.Where(x => x.thickNo == element.thick_no).ToList()[0].thickM;

                var tckB = data.ThickList.Where(x => x.thickNo == element.thick_no).ToList()[0].thickB;

                // Only three- and four-vertex elements are handled; an element with any other
                // vertex count adds nothing.
                if (element.ms.Vertices.Count == 3)
                {
                    int f_noA, f_noB, f_noC;
                    // indexA to indexC serve both as positions in data.nodes and as node numbers
                    // for the six-slot blocks in FreeIndexes.
                    f_noA = element.indexA;
                    f_noB = element.indexB;
                    f_noC = element.indexC;
                    double[] node1 = { data.nodes[f_noA].X * dimension, data.nodes[f_noA].Y * dimension, data.nodes[f_noA].Z * dimension }; //m単位に変換
                    double[] node2 = { data.nodes[f_noB].X * dimension, data.nodes[f_noB].Y * dimension, data.nodes[f_noB].Z * dimension };
                    double[] node3 = { data.nodes[f_noC].X * dimension, data.nodes[f_noC].Y * dimension, data.nodes[f_noC].Z * dimension };

                    var tke_tri = Make_Shell(f_noA, f_noB, f_noC, node1, node2, node3, eyg, poi, tckM, tckB);
                    Add_tk3(f_noA, f_noB, f_noC, tke_tri);
                }


                else if (element.ms.Vertices.Count == 4)
                {
                    int f_noA, f_noB, f_noC, f_noD;
                    f_noA = element.indexA;
                    f_noB = element.indexB;
                    f_noC = element.indexC;
                    f_noD = element.indexD;
                    // Scaled like the triangle case, so the 1e-4 flatness tolerance in the quad
                    // Make_Shell is measured in these scaled units.
                    double[] node1 = { data.nodes[f_noA].X * dimension, data.nodes[f_noA].Y * dimension, data.nodes[f_noA].Z * dimension };
                    double[] node2 = { data.nodes[f_noB].X * dimension, data.nodes[f_noB].Y * dimension, data.nodes[f_noB].Z * dimension };
                    double[] node3 = { data.nodes[f_noC].X * dimension, data.nodes[f_noC].Y * dimension, data.nodes[f_noC].Z * dimension };
                    double[] node4 = { data.nodes[f_noD].X * dimension, data.nodes[f_noD].Y * dimension, data.nodes[f_noD].Z * dimension };

                    // element.No is passed only to number the non-flat warning.
                    var tke_quad = Make_Shell(f_noA, f_noB, f_noC, f_noD, node1, node2, node3, node4, eyg, poi, tckM, tckB, element.No);

                    Add_tk4(f_noA, f_noB, f_noC, f_noD, tke_quad);

                }
            }
        }

        /// <summary>
        /// シェル要素の剛性テンソルを作成する (三角形要素用)
        /// </summary>
        /// <param name="node1"></param>
        /// <param name="node2"></param>
        /// <param name="node3"></param>
        /// <param name="eyg"></param>
        /// <param name="poi"></param>
        /// <param name="tckM"></param>
        /// <param name="tckB"></param>
        /// <returns></returns>
        public List<List<double>> Make_Shell(int node1id, int node2id, int node3id, double[] node1, double[] node2, double[] node3, double eyg, double poi, double tckM, double tckB)
        {
            // TransformMatrix returns the rotation tmx together with se. cpx holds the vertices in
            // that local system, and only their first two components are read below.
            var (tmx, se) = TransformMatrix(node1, node2, node3);
            var cpx = Position(node1, node2, node3, tmx);

            double[] b = new double[3];
            double[] c = new double[3];
            double[] al = new double[3];

            for (int i = 0; i < 3; i++)
            {
                // For vertex i the other two vertices are i+1 and i+2, which reach 4 on a
                // three-row array, so Isift(2, ·) must bring them back into 0..2. c[i] is the y
                // difference and al[i] the x difference of those two vertices.
                b[i] = cpx[Isift(2, i + 1)][0] * cpx[Isift(2, i + 2)][1] - cpx[Isift(2, i + 2)][0] * cpx[Isift(2, i + 1)][1];
                c[i] = cpx[Isift(2, i + 1)][1] - cpx[Isift(2, i + 2)][1];
                al[i] = cpx[Isift(2, i + 2)][0] - cpx[Isift(2, i + 1)][0];
            }

            // Membrane thickness is taken at the centroid, area coordinates (1/3, 1/3, 1/3), and
            // vol is formed from that thickness and se.
            double[] aa = { 1 / 3.0, 1 / 3.0, 1 / 3.0 };

            double tck;
            tck = f_tck(aa, tckM);

            double vol = mkvol(tck, se);

            // c and al arrive in the parameters named b and c of Make_mkp and Make_mkb, so inside
            // them b is the y-difference array and c the x-difference array.
            var pmx = Make_mkp(eyg, poi, vol, se, c, al);
            var bmx = Make_mkb(eyg, poi, se, c, al, tckB);
            var zmx = Make_mkz(eyg, vol);

            // Gth places the membrane, bending and drilling parts into one 18×18 local matrix, and
            // Trans then rotates it in place to global axes with tmx.
            var tk = Gth(pmx, bmx, zmx);
            tk = Trans(tk, tmx);

            return tk;
        }


        /// <summary>
        /// Constant-strain membrane stiffness, 6×6, where rows 2i and 2i+1 are the in-plane x and y
        /// DOFs of vertex i. The factor pm1 = E·vol/(4(1−ν²)se²) has the form t·A·E/(1−ν²)/(2A)²
        /// when vol is thickness times area and se is the area. Example: ν = 0.3 gives pm2 = 0.35,
        /// so the xx term for i = j is pm1·(b_i² + 0.35·c_i²).
        /// </summary>
        public List<List<double>> Make_mkp(double eyg, double poi, double vol, double se, double[] b, double[] c)
        {
            var pm1 = eyg * vol / (4 * (1 - poi * poi) * se * se);
            var pm2 = (1 - poi) / 2;
            var pm3 = poi;

            var pmx = Create2DList(6, 6);

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    pmx[2 * i][2 * j] = pm1 * (b[i] * b[j] + pm2 * c[i] * c[j]);
                    pmx[2 * i + 1][2 * j + 1] = pm1 * (c[i] * c[j] + pm2 * b[i] * b[j]);
                    // The two off-diagonal blocks are transposes of each other, since swapping i
                    // and j maps one formula onto the other, so pmx is symmetric.
                    pmx[2 * i][2 * j + 1] = pm1 * (pm3 * b[i] * c[j] + pm2 * c[i] * b[j]);
                    pmx[2 * i + 1][2 * j] = pm1 * (pm3 * c[i] * b[j] + pm2 * b[i] * c[j]);
                }
            }
            return pmx;
        }

        /// <summary>
        /// Plate-bending stiffness of the triangle, 9×9 with three DOFs per vertex. It is
        /// integrated as se·Σ a_k·SᵀDS over the seven points from Point, with Shpdd giving D and
        /// Shpbb giving S at each point.
        /// </summary>
        public List<List<double>> Make_mkb(double eyg, double poi, double se, double[] b, double[] c, double tck)
        {
            var bmx = Create2DList(9, 9);

            for (int icount = 0; icount < 7; icount++)
            {
                // Point returns the whole weight array each time; only a[icount] is used, together
                // with this point's area coordinates s.
                var (a, s) = Point(icount);

                var dkx = Shpdd(eyg, poi, s, tck);
                var smx = Shpbb(b, c, s, se);

                // dum0 = D·S (3×9), then dum = Sᵀ·D·S (9×9). Both are rebuilt for every point, so
                // products from one point never leak into the next.
                var dum0 = Create2DList(3, 9);
                var dum = Create2DList(9, 9);

                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            dum0[i][j] = dum0[i][j] + dkx[i][l] * smx[l][j];
                        }
                    }
                }
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            dum[i][j] = dum[i][j] + smx[l][i] * dum0[l][j];
                        }
                    }
                }

                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        bmx[i][j] = bmx[i][j] + a[icount] * dum[i][j];
                    }
                }
            }

            // The weights sum to 1 (9/20 + 3·2/15 + 3·1/20), so multiplying by se turns the
            // weighted average into an integral over the area.
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    bmx[i][j] = se * bmx[i][j];
                }
            }
            // For each vertex the second and third DOFs swap places, and the one moved to the
            // third slot changes sign: new row 3i+1 = old row 3i+2 and new row 3i+2 = −old row
            // 3i+1. The next loop does the same to the columns, which keeps bmx symmetric;
            // applying only one of the two would break that.
            for (int i = 0; i < 3; i++)
            {
                var index1 = 1 + 3 * i;
                var index2 = 2 + 3 * i;
                for (int j = 0; j < 9; j++)
                {
                    var dum1 = -bmx[index1][j];
                    var dum2 = bmx[index2][j];
                    bmx[index2][j] = dum1;
                    bmx[index1][j] = dum2;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                var index1 = 1 + 3 * i;
                var index2 = 2 + 3 * i;
                for (int j = 0; j < 9; j++)
                {
                    var dum1 = -bmx[j][index1];
                    var dum2 = bmx[j][index2];
                    bmx[j][index2] = dum1;
                    bmx[j][index1] = dum2;
                }
            }

            return bmx;
        }

        /// <summary>
        /// Seven-point rule on the triangle: index 0 is the centroid (weight 9/20), 1–3 are the
        /// edge midpoints (2/15 each) and 4–6 the vertices (1/20 each). s holds the area
        /// coordinates of point ic, and any ic outside 0..6 leaves s as zeros.
        /// </summary>
        public (double[], double[]) Point(int ic)
        {
            double[] a = { 9.0 / 20.0, 2.0 / 15.0, 2.0 / 15.0, 2.0 / 15.0, 1.0 / 20.0, 1.0 / 20.0, 1.0 / 20.0 };
            double[] s = new double[3];

            if (ic == 0)
            {
                s[0] = 1.0 / 3;
                s[1] = 1.0 / 3;
                s[2] = 1.0 / 3;
            }
            else if (ic == 1)
            {
                s[0] = 1.0 / 2.0;
                s[1] = 1.0 / 2.0;
                s[2] = 0.0;
            }
            else if (ic == 2)
            {
                s[0] = 0.0;
                s[1] = 1.0 / 2.0;
                s[2] = 1.0 / 2.0;
            }
            else if (ic == 3)
            {
                s[0] = 1.0 / 2.0;
                s[1] = 0.0;
                s[2] = 1.0 / 2.0;
            }
            else if (ic == 4)
            {
                s[0] = 1.0;
                s[1] = 0.0;
                s[2] = 0.0;
            }
            else if (ic == 5)
            {
                s[0] = 0.0;
                s[1] = 1.0;
                s[2] = 0.0;
            }
            else if (ic == 6)
            {
                s[0] = 0.0;
                s[1] = 0.0;
                s[2] = 1.0;
            }
            return (a, s);
        }

        /// <summary>
        /// (三角形要素用)
        /// </summary>
        /// <param name="eyg"></param>
        /// <param name="poi"></param>
        /// <param name="al"></param>
        /// <param name="tck"></param>
        /// <returns>3*3行列</returns>
        public List<List<double>> Shpdd(double eyg, double poi, double[] al, double tck)
        {
            // f_tck is called with this point's area coordinates rather than the centroid values
            // used for the membrane, and the result enters the rigidity cubed.
            var tckx = f_tck(al, tck);

            var dkx = Create2DList(3, 3);
            dkx[0][0] = 1;
            dkx[0][1] = poi;
            dkx[1][0] = poi;
            dkx[1][1] = 1;
            // Plane-stress pattern [[1, ν, 0], [ν, 1, 0], [0, 0, (1−ν)/2]], scaled next by the
            // plate rigidity E·t³/(12(1−ν²)).
            dkx[2][2] = (1 - poi) / 2;

            // Example: E = 2.0e11, t = 0.1 and ν = 0.3 give dd1 = 2.0e11·0.001/(12·0.91) ≈ 1.83e7.
            var dd1 = eyg * (Math.Pow(tckx, 3) / (12 * (1 - poi * poi)));
            dkx = dkx.Select(x => x.Select(y => y * dd1).ToList()).ToList();

            return dkx;
        }

        /// <summary>
        /// (三角形要素用)
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="al"></param>
        /// <param name="se"></param>
        /// <returns></returns>
        public List<List<double>> Shpbb(double[] b, double[] c, double[] al, double se)
        {
            // Builds the 3×9 curvature–displacement matrix S at one point. Column 3k+m is DOF m of
            // vertex k, and row r−1 is what partial_n returns for second index r (1 for b·b
            // products, 2 for c·c, 3 for mixed). Here al holds the point's area coordinates, not
            // Make_Shell's x differences.
            var smx = Create2DList(3, 9);
            for (int k = 0; k < 3; k++)
            {
                int k3 = 3 * k;
                int k31 = 1 + 3 * k;
                int k32 = 2 + 3 * k;
                smx[0][k3] = partial_n(k, 0, 1, b, c, al, se);
                smx[1][k3] = partial_n(k, 0, 2, b, c, al, se);
                smx[2][k3] = partial_n(k, 0, 3, b, c, al, se);

                smx[0][k31] = partial_n(k, 1, 1, b, c, al, se);
                smx[1][k31] = partial_n(k, 1, 2, b, c, al, se);
                smx[2][k31] = partial_n(k, 1, 3, b, c, al, se);

                smx[0][k32] = partial_n(k, 2, 1, b, c, al, se);
                smx[1][k32] = partial_n(k, 2, 2, b, c, al, se);
                smx[2][k32] = partial_n(k, 2, 3, b, c, al, se);

            }
            return smx;
        }
        public double partial_n(int k, int i1, int i2, double[] b, double[] c, double[] al, double se)
        {
            // The result has the form −Σ b_i·b_j·cd_ij/(2se)² (or its c and mixed variants), the
            // chain-rule shape of a second derivative taken through area coordinates whose slopes
            // are b/(2se) and c/(2se).
            var almx = 2 * se;
            var cd1 = Create1DList(6);
            // i1 picks the vertex DOF (0, 1 or 2) and fills the six coefficients cd1 for the pairs
            // (k,k), (k+1,k+1), (k+2,k+2), (k,k+1), (k+1,k+2) and (k+2,k). They depend on the area
            // coordinates al and, for i1 = 1 or 2, on c or b as well. Any other i1 leaves cd1 as
            // created.
            if (i1 == 0) //partial_n1
            {
                cd1[0] = 2 * (al[Isift(2, k + 1)] + al[Isift(2, k + 2)]);
                cd1[1] = -2 * al[Isift(2, k)];
                cd1[2] = -2 * al[Isift(2, k)];
                cd1[3] = 2 * (al[Isift(2, k)] - al[Isift(2, k + 1)]);
                cd1[4] = 0;
                cd1[5] = -2 * (al[Isift(2, k + 2)] - al[Isift(2, k)]);
            }
            else if (i1 == 1) //partial_n2
            {
                cd1[0] = 2 * (c[Isift(2, k + 2)] * al[Isift(2, k + 1)] - c[Isift(2, k + 1)] * al[Isift(2, k + 2)]);
                cd1[1] = 0;
                cd1[2] = 0;
                cd1[3] = 2 * c[Isift(2, k + 2)] * al[Isift(2, k)] + 0.5 * (c[Isift(2, k + 2)] - c[Isift(2, k + 1)]) * al[Isift(2, k + 2)];
                cd1[4] = 0.5 * (c[Isift(2, k + 2)] - c[Isift(2, k + 1)]) * al[Isift(2, k)];
                cd1[5] = -2 * c[Isift(2, k + 1)] * al[Isift(2, k)] + 0.5 * (c[Isift(2, k + 2)] - c[Isift(2, k + 1)]) * al[Isift(2, k + 1)];
            }
            else if (i1 == 2)
            {
                cd1[0] = -2 * (b[Isift(2, k + 2)] * al[Isift(2, k + 1)] - b[Isift(2, k + 1)] * al[Isift(2, k + 2)]);
                cd1[1] = 0;
                cd1[2] = 0;
                cd1[3] = -2 * b[Isift(2, k + 2)] * al[Isift(2, k)] - 0.5 * (b[Isift(2, k + 2)] - b[Isift(2, k + 1)]) * al[Isift(2, k + 2)];
                cd1[4] = -0.5 * (b[Isift(2, k + 2)] - b[Isift(2, k + 1)]) * al[Isift(2, k)];
                cd1[5] = 2 * b[Isift(2, k + 1)] * al[Isift(2, k)] - 0.5 * (b[Isift(2, k + 2)] - b[Isift(2, k + 1)]) * al[Isift(2, k + 1)];
            }
            // For i2 = 1 and 2 the squares count once and the cross pairs twice, because each
            // cross pair stands for both orders. i2 = 3 writes each cross pair as b_i·c_j +
            // b_j·c_i and doubles the whole sum instead. All three cases carry a minus sign, and
            // any other i2 returns 0.
            var mk = 0.0;
            if (i2 == 1)
            {
                var p1 = b[Isift(2, k)] * b[Isift(2, k)] * cd1[0];
                var p2 = b[Isift(2, k + 1)] * b[Isift(2, k + 1)] * cd1[1];
                var p3 = b[Isift(2, k + 2)] * b[Isift(2, k + 2)] * cd1[2];
                var p4 = b[Isift(2, k)] * b[Isift(2, k + 1)] * cd1[3];
                var p5 = b[Isift(2, k + 1)] * b[Isift(2, k + 2)] * cd1[4];
                var p6 = b[Isift(2, k + 2)] * b[Isift(2, k)] * cd1[5];

                mk = p1 + p2 + p3 + 2 * (p4 + p5 + p6);
                mk = -1.0 * mk / almx / almx;
            }
            else if (i2 == 2)
            {
                var p1 = c[Isift(2, k)] * c[Isift(2, k)] * cd1[0];
                var p2 = c[Isift(2, k + 1)] * c[Isift(2, k + 1)] * cd1[1];
                var p3 = c[Isift(2, k + 2)] * c[Isift(2, k + 2)] * cd1[2];
                var p4 = c[Isift(2, k)] * c[Isift(2, k + 1)] * cd1[3];
                var p5 = c[Isift(2, k + 1)] * c[Isift(2, k + 2)] * cd1[4];
                var p6 = c[Isift(2, k + 2)] * c[Isift(2, k)] * cd1[5];

                mk = p1 + p2 + p3 + 2 * (p4 + p5 + p6);
                mk = -1.0 * mk / almx / almx;
            }
            else if (i2 == 3)
            {
                var p1 = b[Isift(2, k)] * c[Isift(2, k)] * cd1[0];
                var p2 = b[Isift(2, k + 1)] * c[Isift(2, k + 1)] * cd1[1];
                var p3 = b[Isift(2, k + 2)] * c[Isift(2, k + 2)] * cd1[2];
                var p4 = (b[Isift(2, k)] * c[Isift(2, k + 1)] + b[Isift(2, k + 1)] * c[Isift(2, k)]) * cd1[3];
                var p5 = (b[Isift(2, k + 1)] * c[Isift(2, k + 2)] + b[Isift(2, k + 2)] * c[Isift(2, k + 1)]) * cd1[4];
                var p6 = (b[Isift(2, k + 2)] * c[Isift(2, k)] + b[Isift(2, k)] * c[Isift(2, k + 2)]) * cd1[5];

                mk = p1 + p2 + p3 + p4 + p5 + p6;
                mk = -2.0 * mk / almx / almx;
            }
            return mk;
        }

        /// <summary>
        /// For each vertex pair (i, j), the 6×6 block of the 18×18 result gets the membrane 2×2
        /// block in slots 0–1, the bending 3×3 block in slots 2–4 and the single drilling term
        /// zmx[i][j] in slot 5. Coupling between these groups stays zero. Example: i = 1 and k = 0
        /// put pmx row 2 at tkx row 6 and bmx row 3 at tkx row 8.
        /// </summary>
        public List<List<double>> Gth(List<List<double>> pmx, List<List<double>> bmx, List<List<double>> zmx)
        {
            var tkx = Create2DList(18, 18);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        for (int l = 0; l < 2; l++)
                        {
                            tkx[6 * i + k][6 * j + l] = pmx[2 * i + k][2 * j + l];
                        }
                    }
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            tkx[6 * i + 2 + k][6 * j + 2 + l] = bmx[3 * i + k][3 * j + l];
                        }
                    }
                    tkx[6 * i + 5][6 * j + 5] = zmx[i][j];
                }
            }
            return tkx;
        }

        /// <summary>
        /// Computes Tᵀ·em·T with T = tr in two passes, eta = em·tr and then trᵀ·eta. The result is
        /// written back into em, so the caller's list is changed and the same object is returned.
        /// Sizes are fixed at 18.
        /// </summary>
        public List<List<double>> Trans(List<List<double>> em, List<List<double>> tr)
        {
            var eta = Create2DList(18, 18);
            for (int i = 0; i < 18; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    double aa = 0;
                    for (int k = 0; k < 18; k++)
                    {
                        aa = aa + em[i][k] * tr[k][j];
                    }
                    eta[i][j] = aa;
                }
            }
            for (int i = 0; i < 18; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    double aa = 0;
                    for (int k = 0; k < 18; k++)
                    {
                        aa = aa + tr[k][i] * eta[k][j];
                    }
                    em[i][j] = aa;
                }
            }
            return em;
        }


        /// <summary>
        /// (四角形要素用)
        /// </summary>
        /// <param name="node1"></param>
        /// <param name="node2"></param>
        /// <param name="node3"></param>
        /// <param name="node4"></param>
        /// <param name="eyg"></param>
        /// <param name="poi"></param>
        /// <param name="tckM"></param>
        /// <param name="tckB"></param>
        /// <returns></returns>
        public List<List<double>> Make_Shell(int node1id, int node2id, int node3id, int node4id, double[] node1, double[] node2, double[] node3, double[] node4, double eyg, double poi, double tckM, double tckB, int eleid)
        {
            // Picks the x, y and z components in the edge-vector lambdas below.
            int[] i = new int[3] { 0, 1, 2 };

            //座標変換用
            var tmx = TransformMatrix(node1, node2, node3, node4);

            var cpx = Position(node1, node2, node3, node4, tmx);

            // Plane-stress elasticity matrix E/(1−ν²)·[[1, ν, 0], [ν, 1, 0], [0, 0, (1−ν)/2]],
            // passed to both the membrane and the bending overloads.
            var dmx = Create2DList(3, 3);
            dmx[0][0] = eyg / (1 - poi * poi);
            dmx[0][1] = eyg / (1 - poi * poi) * poi;
            dmx[1][0] = eyg / (1 - poi * poi) * poi;
            dmx[1][1] = eyg / (1 - poi * poi);
            dmx[2][2] = eyg / (1 - poi * poi) * (1 - poi) / 2;

            // a to d are the four edges in the order 1→2→3→4→1, taken in scaled global coordinates
            // rather than in the local cpx.
            var a = i.Select(j => node2[j] - node1[j]).ToList();
            var b = i.Select(j => node3[j] - node2[j]).ToList();
            var c = i.Select(j => node4[j] - node3[j]).ToList();
            var d = i.Select(j => node1[j] - node4[j]).ToList();

            // The area is split along diagonal 1–3: area1 is half of |a×b|, the triangle 1-2-3,
            // and area2 half of |c×d|, the triangle 3-4-1. Example: the unit square (0,0,0),
            // (1,0,0), (1,1,0), (0,1,0) gives 0.5 + 0.5 = 1.
            var area1 = Math.Sqrt(Math.Pow(a[1] * b[2] - a[2] * b[1], 2) + Math.Pow(a[2] * b[0] - a[0] * b[2], 2) + Math.Pow(a[0] * b[1] - a[1] * b[0], 2)) / 2;
            var area2 = Math.Sqrt(Math.Pow(c[1] * d[2] - c[2] * d[1], 2) + Math.Pow(c[2] * d[0] - c[0] * d[2], 2) + Math.Pow(c[0] * d[1] - c[1] * d[0], 2)) / 2;

            var area = area1 + area2;

            // Unlike the triangle, the membrane and drilling parts here take tckM directly and
            // bending takes tckB, with no area-coordinate thickness lookup; only the drilling term
            // uses area.
            var pmx = Make_mkp(cpx, dmx, tckM);
            var bmx = Make_mkb(tckB, cpx, dmx);
            var zmx = Make_mkz(eyg, tckM, area);

            // Gth4p joins the three parts into the local matrix that Trans4p later rotates;
            // Add_tk4 expects it as 24×24.
            var tkx = Gth4p(pmx, bmx, zmx);

            // The flatness test reads the local z coordinates cpx[n][2]. Only an alternating
            // pattern counts as warped: corners 1 and 3 above +1e-4 with 2 and 4 below −1e-4, or
            // the reverse. Example: z = 0.002, −0.002, 0.002, −0.002 triggers it, while z = 0.002,
            // 0.002, −0.002, −0.002 does not.
            double dum = 1e-4;
            if (
                (cpx[0][2] > dum && cpx[1][2] < -dum && cpx[2][2] > dum && cpx[3][2] < -dum) ||
                (cpx[0][2] < -dum && cpx[1][2] > dum && cpx[2][2] < -dum && cpx[3][2] > dum))
            {
                // The warning shows the element number plus one. StiffnessCorrection is called on
                // the local tkx, before the rotation to global axes.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelWarningMessage.NonFlatPlate + $"(要素番号：{eleid + 1})");
                StiffnessCorrection(tkx, cpx, node1id, node2id, node3id, node4id);
            }

            // Rotates with tmx to global axes; the result goes to Add_tk4 with its blocks in node
            // order 1 to 4.
            tkx = Trans4p(tkx, tmx);

            return tkx;
        }
    }
}
