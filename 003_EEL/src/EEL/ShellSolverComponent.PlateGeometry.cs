/*
 * Builds the pieces of triangular and four-node shell element matrices: a local frame from the
 * corner nodes, node coordinates in that frame, in-plane stiffness blocks, their assembly with
 * bending and rotation blocks into 18x18 or 24x24 matrices, and the change to global axes.
 * TransformMatrix yields a 24x24 block-diagonal rotation whose first rows Position also reads;
 * Position's output feeds the four-node Make_mkp and StiffnessCorrection. StiffnessCorrection
 * changes em in place and adds terms to the shared data.tf vector, using data.dIndex to find
 * equation numbers and skipping entries of -1. Trans and Trans4p overwrite em and return that same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using DATA;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Local x runs from the midpoint of edge 4-1 to the midpoint of edge 2-3, z is the normal
        /// of x and the line from midpoint 1-2 to midpoint 3-4, and y = z × x. Example, unit square
        /// (0,0,0),(1,0,0),(1,1,0),(0,1,0): A=(1,0,0), y1=(0,1,0), so x3=(0,0,1) and x2=(0,1,0).
        /// </summary>
        public List<List<double>> TransformMatrix(double[] node1, double[] node2, double[] node3, double[] node4)
        {
            List<List<double>> tr = Create2DList(24, 24);
            int[] ind = { 0, 1, 2 };
            List<double> c12 = ind.Select(x => (node1[x] + node2[x]) / 2).ToList();
            List<double> c23 = ind.Select(x => (node2[x] + node3[x]) / 2).ToList();
            List<double> c34 = ind.Select(x => (node3[x] + node4[x]) / 2).ToList();
            List<double> c41 = ind.Select(x => (node4[x] + node1[x]) / 2).ToList();

            List<double> A = ind.Select(x => c23[x] - c41[x]).ToList();
            // detA is the length of A, so x1 is a unit vector; if the two midpoints coincide it is
            // zero and the division yields non-finite values.
            double detA = Math.Sqrt(A[0] * A[0] + A[1] * A[1] + A[2] * A[2]);
            List<double> x1 = ind.Select(x => A[x] / detA).ToList();
            List<double> y1 = ind.Select(x => c34[x] - c12[x]).ToList();

            // detB is the length of A × y1 and is zero when y1 is parallel to A, for instance when
            // the corners are collinear.
            double detB = Math.Sqrt(
                Math.Pow(A[1] * y1[2] - y1[1] * A[2], 2) +
                Math.Pow(A[2] * y1[0] - y1[2] * A[0], 2) +
                Math.Pow(A[0] * y1[1] - y1[0] * A[1], 2)
            );

            List<double> x3 = Create1DList(3);
            x3[0] = (A[1] * y1[2] - y1[1] * A[2]) / detB;
            x3[1] = (A[2] * y1[0] - y1[2] * A[0]) / detB;
            x3[2] = (A[0] * y1[1] - y1[0] * A[1]) / detB;

            // x2 = x3 × x1 is already unit length because x3 and x1 are unit vectors at right
            // angles, so it is not normalised.
            List<double> x2 = Create1DList(3);
            x2[0] = x3[1] * x1[2] - x1[1] * x3[2];
            x2[1] = x3[2] * x1[0] - x1[2] * x3[0];
            x2[2] = x3[0] * x1[1] - x1[0] * x3[1];

            List<List<double>> trt = new List<List<double>>() { x1, x2, x3 };

            // The same 3x3 rotation, with rows x1, x2, x3, fills eight diagonal blocks, one per
            // translation triple and one per rotation triple of each of the four nodes; every
            // other entry keeps its initial value.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        int m = 3 * i + j;
                        int n = 3 * i + k;
                        tr[m][n] = trt[j][k];
                    }
                }
            }

            return tr;
        }

        /// <summary>
        /// Projects edges 1-2 and 1-3 onto the first two rows of tr, the local x and y axes, so
        /// node 1 sits at the origin; row 0 of the 3x2 result is never written.
        /// </summary>
        public List<List<double>> Position(double[] node1, double[] node2, double[] node3, List<List<double>> tr)
        {
            List<List<double>> pos = Create2DList(3, 2);
            for (int i = 0; i < 2; i++)
            {
                double dx1 = 0.0;
                double dx2 = 0.0;
                for (int j = 0; j < 3; j++)
                {
                    dx1 += tr[i][j] * (node2[j] - node1[j]);
                    dx2 += tr[i][j] * (node3[j] - node1[j]);
                }
                pos[1][i] = dx1;
                pos[2][i] = dx2;
            }
            return pos;
        }

        /// <summary>
        /// Coordinates are taken about the average of the four nodes and along all three local
        /// axes, so column 2 holds each node's out-of-plane offset. Example, unit square: the
        /// centre is (0.5,0.5,0) and node 1 maps to (-0.5,-0.5,0).
        /// </summary>
        public List<List<double>> Position(double[] node1, double[] node2, double[] node3, double[] node4, List<List<double>> tr)
        {
            int[] ind = { 0, 1, 2 };
            List<double> delta = ind.Select(x => (node1[x] + node2[x] + node3[x] + node4[x]) / 4).ToList();
            List<double[]> n1234 = new List<double[]>() { node1, node2, node3, node4 };
            List<List<double>> pos = Create2DList(4, 3);

            for (int i = 0; i < 4; i++)
            {
                for (int k = 0; k < 3; k++) 
                {
                    for (int l = 0; l < 3; l++) 
                    {
                        // Sums with +=, so the result depends on the rows of pos starting at zero.
                        pos[i][k] += (n1234[i][l] - delta[l]) * tr[k][l];
                    }
                }
            }
            return pos;
        }

        /// <summary>
        /// Forms cor, the identity plus terms that tie each node's z translation to the in-plane
        /// translations along its two edges, then sets em = corᵀ·em·cor and applies the same terms
        /// to data.tf. When node 1's local z offset is zero, every added term is zero and cor is
        /// the identity.
        /// </summary>
        public void StiffnessCorrection(List<List<double>> em, List<List<double>> pos, int node1id, int node2id, int node3id, int node4id)
        {
            // Only node 1's out-of-plane offset from Position sets the size of every coupling
            // term.
            double dx23 = Math.Abs(pos[0][2]);

            // Edge lengths in local coordinates; a zero-length edge makes the matching terms
            // divide by zero.
            double dl12 = Math.Sqrt(Math.Pow(pos[0][0] - pos[1][0], 2) + Math.Pow(pos[0][1] - pos[1][1], 2) + Math.Pow(pos[0][2] - pos[1][2], 2));
            double dl23 = Math.Sqrt(Math.Pow(pos[1][0] - pos[2][0], 2) + Math.Pow(pos[1][1] - pos[2][1], 2) + Math.Pow(pos[1][2] - pos[2][2], 2));
            double dl34 = Math.Sqrt(Math.Pow(pos[2][0] - pos[3][0], 2) + Math.Pow(pos[2][1] - pos[3][1], 2) + Math.Pow(pos[2][2] - pos[3][2], 2));
            double dl41 = Math.Sqrt(Math.Pow(pos[3][0] - pos[0][0], 2) + Math.Pow(pos[3][1] - pos[0][1], 2) + Math.Pow(pos[3][2] - pos[0][2], 2));

            List<List<double>> cor = Create2DList(24, 24);
            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 24; j++)
                {
                    if (i == j) cor[i][j] = 1;
                }
            }

            // Row 2 is node 1's z translation; columns 0 and 6 are the x translations of nodes 1
            // and 2 (edge 1-2), columns 1 and 19 the y translations of nodes 1 and 4 (edge 4-1).
            // Example: offset 0.1 and dl12 = 2 give 0.1/2/2 = 0.025.
            cor[2][0] = dx23 / 2 / dl12;
            cor[2][1] = dx23 / 2 / dl41;
            cor[2][6] = dx23 / 2 / dl12;
            cor[2][19] = dx23 / 2 / dl41;

            // Row 8 is node 2's z translation, tied with a negative sign to the x translations on
            // edge 1-2 and to the y translations of nodes 2 and 3 (columns 7, 13) on edge 2-3.
            cor[8][0] = -dx23 / 2 / dl12;
            cor[8][6] = -dx23 / 2 / dl12;
            cor[8][7] = dx23 / 2 / dl23;
            cor[8][13] = dx23 / 2 / dl23;

            // Row 14 is node 3's z translation; all four terms are negative, on the y translations
            // of edge 2-3 and the x translations of nodes 3 and 4 (columns 12, 18).
            cor[14][7] = -dx23 / 2 / dl23;
            cor[14][12] = -dx23 / 2 / dl34;
            cor[14][13] = -dx23 / 2 / dl23;
            cor[14][18] = -dx23 / 2 / dl34;

            // Row 20 is node 4's z translation, tied to edges 4-1 (y, negative) and 3-4 (x,
            // positive).
            cor[20][1] = -dx23 / 2 / dl41;
            cor[20][12] = dx23 / 2 / dl34;
            cor[20][18] = dx23 / 2 / dl34;
            cor[20][19] = -dx23 / 2 / dl41;

            // Reading cor[r][p] forms corᵀ·em; the second pass multiplies by cor and writes into
            // em, which must be 24x24 since it is overwritten entry by entry.
            List<List<double>> tmp = Create2DList(24, 24);
            for (int p = 0; p < 24; p++)
            {
                for (int q = 0; q < 24; q++)
                {
                    double dx = 0.0;
                    for (int r = 0; r < 24; r++)
                    {
                        dx += cor[r][p] * em[r][q];
                    }
                    tmp[p][q] = dx;
                }
            }
            for (int s = 0; s < 24; s++)
            {
                for (int t = 0; t < 24; t++)
                {
                    double dx = 0.0;
                    for (int u = 0; u < 24; u++)
                    {
                        dx += tmp[s][u] * cor[u][t];
                    }
                    em[s][t] = dx;
                }
            }

            // Equation numbers of each node's x and y translations, in the same order as cor
            // columns 0, 1, 6, 7, 12, 13, 18, 19.
            int[] dof = new int[8];
            dof[0] = data.dIndex[node1id * 6];
            dof[1] = data.dIndex[node1id * 6 + 1];
            dof[2] = data.dIndex[node2id * 6];
            dof[3] = data.dIndex[node2id * 6 + 1];
            dof[4] = data.dIndex[node3id * 6];
            dof[5] = data.dIndex[node3id * 6 + 1];
            dof[6] = data.dIndex[node4id * 6];
            dof[7] = data.dIndex[node4id * 6 + 1];

            // Equation numbers for the third DOF (z-translation) of each node; the load correction
            // is only added when that DOF is free.
            int dof1z = data.dIndex[node1id * 6 + 2];
            int dof2z = data.dIndex[node2id * 6 + 2];
            int dof3z = data.dIndex[node3id * 6 + 2];
            int dof4z = data.dIndex[node4id * 6 + 2];

            // Each z load gains the same coefficients times the x and y loads; the sources are x
            // and y entries only, so these four z updates do not read one another's results when
            // equation numbers are distinct.
            if (dof1z != -1)
            {
                if (dof[0] != -1) data.tf[dof1z] += cor[2][0] * data.tf[dof[0]];
                if (dof[1] != -1) data.tf[dof1z] += cor[2][1] * data.tf[dof[1]];
                if (dof[2] != -1) data.tf[dof1z] += cor[2][6] * data.tf[dof[2]];
                if (dof[7] != -1) data.tf[dof1z] += cor[2][19] * data.tf[dof[7]];
            }
            if (dof2z != -1)
            {
                if (dof[0] != -1) data.tf[dof2z] += cor[8][0] * data.tf[dof[0]];
                if (dof[2] != -1) data.tf[dof2z] += cor[8][6] * data.tf[dof[2]];
                if (dof[3] != -1) data.tf[dof2z] += cor[8][7] * data.tf[dof[3]];
                if (dof[5] != -1) data.tf[dof2z] += cor[8][13] * data.tf[dof[5]];
            }
            if (dof3z != -1)
            {
                if (dof[3] != -1) data.tf[dof3z] += cor[14][7] * data.tf[dof[3]];
                if (dof[4] != -1) data.tf[dof3z] += cor[14][12] * data.tf[dof[4]];
                if (dof[5] != -1) data.tf[dof3z] += cor[14][13] * data.tf[dof[5]];
                if (dof[6] != -1) data.tf[dof3z] += cor[14][18] * data.tf[dof[6]];
            }
            if (dof4z != -1)
            {
                if (dof[1] != -1) data.tf[dof4z] += cor[20][1] * data.tf[dof[1]];
                if (dof[4] != -1) data.tf[dof4z] += cor[20][12] * data.tf[dof[4]];
                if (dof[6] != -1) data.tf[dof4z] += cor[20][18] * data.tf[dof[6]];
                if (dof[7] != -1) data.tf[dof4z] += cor[20][19] * data.tf[dof[7]];
            }
        }

        /// <summary>
        /// Wraps an index past n back to the start: for n = 2, i = 3 gives 0 and i = 4 gives 1,
        /// while i ≤ n is returned as is.
        /// </summary>
        public int Isift(int n, int i)
        {
            int dx;
            if (i > n)
            {
                dx = i - (n + 1);
            }
            else
            {
                dx = i;
            }
            return dx;
        }

        /// <summary>
        /// tck times the sum of the first three entries of al.
        /// </summary>
        public double f_tck(double[] al, double tck)
        {
            return tck * al[0] + tck * al[1] + tck * al[2];
        }

        public double mkvol(double tck, double se)
        {
            return (tck * se);
        }

        /// <summary>
        /// Computes trᵀ·em·tr for 18x18 matrices, writing the result back into em and returning
        /// that same list.
        /// </summary>
        public List<List<double>> Trans(List<List<double>> em, List<List<double>> tr)
        {
            List<List<double>> tmp = Create2DList(18, 18);

            for (int i = 0; i < 18; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    double dx = 0.0;
                    for (int k = 0; k < 18; k++)
                    {
                        dx += em[i][k] * tr[k][j];
                    }
                    tmp[i][j] = dx;
                }
            }

            // This pass reads only tmp, so writing into em while looping does not disturb its
            // inputs.
            for (int ii = 0; ii < 18; ii++)
            {
                for (int jj = 0; jj < 18; jj++)
                {
                    double dx = 0.0;
                    for (int kk = 0; kk < 18; kk++)
                    {
                        dx += tr[kk][ii] * tmp[kk][jj];
                    }
                    em[ii][jj] = dx;
                }
            }

            return em;
        }

        /// <summary>
        /// Same trᵀ·em·tr as Trans, for 24x24 matrices.
        /// </summary>
        public List<List<double>> Trans4p(List<List<double>> em, List<List<double>> tr)
        {
            List<List<double>> tmp = Create2DList(24, 24);

            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 24; j++)
                {
                    double dx = 0.0;
                    for (int k = 0; k < 24; k++)
                    {
                        dx += em[i][k] * tr[k][j];
                    }
                    tmp[i][j] = dx;
                }
            }

            for (int ii = 0; ii < 24; ii++)
            {
                for (int jj = 0; jj < 24; jj++)
                {
                    double dx = 0.0;
                    for (int kk = 0; kk < 24; kk++)
                    {
                        dx += tr[kk][ii] * tmp[kk][jj];
                    }
                    em[ii][jj] = dx;
                }
            }

            return em;
        }

        /// <summary>
        /// Scatters node-pair blocks into an 18x18 matrix with six DOFs per node: slots 0-1 from
        /// pmx, 2-4 from bmx, 5 from zmx. Example: i=1, j=2, k=1, m=0 sets psum[7][12] = pmx[3][4];
        /// entries not listed keep their initial values.
        /// </summary>
        public List<List<double>> Gth(List<List<double>> pmx, List<List<double>> bmx, List<List<double>> zmx)
        {
            List<List<double>> psum = Create2DList(18, 18);

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        for (int m = 0; m < 2; m++)
                        {
                            psum[6 * i + k][6 * j + m] = pmx[2 * i + k][2 * j + m];
                        }
                    }
                    for (int k = 0; k < 3; k++)
                    {
                        for (int m = 0; m < 3; m++)
                        {
                            psum[6 * i + 2 + k][6 * j + 2 + m] = bmx[3 * i + k][3 * j + m];
                        }
                    }
                    psum[6 * i + 5][6 * j + 5] = zmx[i][j];
                }
            }
            return psum;
        }

        /// <summary>
        /// Four-node form of Gth: pmx must be 8x8, bmx 12x12 and zmx 4x4 to fill the 24x24 result.
        /// </summary>
        public List<List<double>> Gth4p(List<List<double>> pmx, List<List<double>> bmx, List<List<double>> zmx)
        {
            List<List<double>> psum = Create2DList(24, 24);

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        for (int m = 0; m < 2; m++)
                        {
                            psum[6 * i + k][6 * j + m] = pmx[2 * i + k][2 * j + m];
                        }
                    }
                    for (int k = 0; k < 3; k++)
                    {
                        for (int m = 0; m < 3; m++)
                        {
                            psum[6 * i + 2 + k][6 * j + 2 + m] = bmx[3 * i + k][3 * j + m];
                        }
                    }
                    psum[6 * i + 5][6 * j + 5] = zmx[i][j];
                }
            }
            return psum;
        }

        /// <summary>
        /// Stiffness of a three-node element with x in even rows and y in odd rows, scaled by
        /// eyg·vol/(4(1−poi²)·se²); poi equal to ±1 divides by zero.
        /// </summary>
        public List<List<double>> Make_mkp(double eyg, double poi, double vol, double se, double[] b, double[] c)
        {
            double tmp1 = eyg * vol / (4 * (1 - poi * poi) * se * se);
            double tmp2 = (1 - poi) / 2;
            double tmp3 = poi;

            List<List<double>> g = Create2DList(6, 6);

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    g[2 * i][2 * j] = tmp1 * (b[i] * b[j] + tmp2 * c[i] * c[j]);
                    g[2 * i + 1][2 * j + 1] = tmp1 * (c[i] * c[j] + tmp2 * b[i] * b[j]);
                    g[2 * i][2 * j + 1] = tmp1 * (tmp3 * b[i] * c[j] + tmp2 * c[i] * b[j]);
                    g[2 * i + 1][2 * j] = tmp1 * (tmp3 * c[i] * b[j] + tmp2 * b[i] * c[j]);
                }
            }
            return g;
        }

        /// <summary>
        /// Integrates over 2x2 points at ±0.57735 with weight 1, using the x and y columns of pos
        /// in node order 1 to 4; only the dg and dby lists from partial4p enter the sums.
        /// </summary>
        public List<List<double>> Make_mkp(double t, List<List<double>> pos, List<List<double>> d)
        {
            List<List<double>> k = Create2DList(8, 8);
            List<double> gs = new List<double>() { -0.57735, 0.57735 };
            List<double> ws = new List<double>() { 1, 1 };

            for (int i = 0; i < gs.Count; i++)
            {
                for (int j = 0; j < gs.Count; j++)
                {
                    double g = gs[i];
                    double y = gs[j];
                    List<List<double>> jmx = Create2DList(2, 2);
                    // Row 0 of jmx holds derivatives in the first point coordinate g, row 1 those
                    // in y. For the centred unit square both diagonals are 0.5, off-diagonals 0,
                    // so jd = 0.25.
                    jmx[0][0] = 0.25 * (-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0]
                            + y * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    jmx[0][1] = 0.25 * (-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1]
                            + y * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    jmx[1][0] = 0.25 * (-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0]
                            + g * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    jmx[1][1] = 0.25 * (-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1]
                            + g * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));

                    // jd is zero for a collapsed shape, which makes jInv divide by zero, and
                    // negative when the nodes run the other way round.
                    double jd = jmx[0][0] * jmx[1][1] - jmx[0][1] * jmx[1][0];
                    List<List<double>> jInv = Create2DList(2, 2);
                    jInv[0][0] = jmx[1][1] / jd;
                    jInv[0][1] = -jmx[0][1] / jd;
                    jInv[1][0] = -jmx[1][0] / jd;
                    jInv[1][1] = jmx[0][0] / jd;

                    List<double> db, dy, dg, dby;
                    (db, dy, dg, dby) = partial4p(jInv, g, y);

                    List<List<double>> dbT = Create2DList(4, 4);
                    List<List<double>> dyT = Create2DList(4, 4);
                    List<List<double>> dgT = Create2DList(4, 4);
                    List<List<double>> dbyT = Create2DList(4, 4);

                    // Outer products of the two derivative lists: dbT = dg·dgᵀ, dyT = dby·dbyᵀ,
                    // dgT = dg·dbyᵀ, dbyT = dby·dgᵀ.
                    for (int n = 0; n < 4; n++)
                    {
                        for (int m = 0; m < 4; m++)
                        {
                            dbT[n][m] = dg[n] * dg[m];
                            dyT[n][m] = dby[n] * dby[m];
                            dgT[n][m] = dg[n] * dby[m];
                            dbyT[n][m] = dby[n] * dg[m];
                        }
                    }

                    // Adds t·jd·weights times the matching blocks, reading d[0][0], d[0][1],
                    // d[1][0], d[1][1] and d[2][2]; row and column 2n are node n's x, 2n+1 its y.
                    for (int n = 0; n < 4; n++)
                    {
                        for (int m = 0; m < 4; m++)
                        {
                            k[n * 2][m * 2] += t * jd * ws[i] * ws[j] *
                                (d[0][0] * dbT[n][m] + d[2][2] * dyT[n][m]);
                            k[n * 2][m * 2 + 1] += t * jd * ws[i] * ws[j] *
                                (d[0][1] * dgT[n][m] + d[2][2] * dbyT[n][m]);
                            k[n * 2 + 1][m * 2] += t * jd * ws[i] * ws[j] *
                                (d[1][0] * dbyT[n][m] + d[2][2] * dgT[n][m]);
                            k[n * 2 + 1][m * 2 + 1] += t * jd * ws[i] * ws[j] *
                                (d[1][1] * dyT[n][m] + d[2][2] * dbT[n][m]);
                        }
                    }
                }
            }
            return k;
        }
    }
}
