/*
 * Builds 12-by-12 element stiffness matrices for a four-node plate/shell element by 2x2 Gauss
 * quadrature, together with the Jacobian and derivative helpers they use. The first Make_mkb takes
 * the closed-form four-node Jacobi at each sample point. It then builds a 3x12 bending matrix and
 * a 2x12 shear matrix from the edge geometry and adds fdᵀ·D·fd + fzᵀ·G·fz, weighted by the
 * Jacobian determinant. The second Make_mkb chains Jacobi, partial4p, GetT1T2 and bpartial4p, then
 * sums outer products of second-derivative vectors scaled by a supplied material matrix. The shown
 * methods keep no state between calls and allocate every matrix fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Returns the 12x12 stiffness of one quadrilateral from bending and transverse shear. pos
        /// holds four nodes with two coordinates each, taken in order 0→1→2→3. e, g, v, h and k
        /// enter as modulus, shear modulus, Poisson ratio, thickness and shear factor in the ft,
        /// beta and gk formulas below. Each node owns three columns, 3n to 3n+2.
        /// </summary>
        public List<List<double>> Make_mkb(List<List<double>> pos, double e, double g, double v, double h, double k)
        {
            List<List<double>> mkb = Create2DList(12, 12);
            // ±0.57735 is 1/√3 to five places. With unit weights this is the two-point Gauss rule,
            // and the nested loops visit four (ξ,η) sample points.
            List<double> points1d = new List<double> { -0.57735, 0.57735 };
            List<double> weights1d = new List<double> { 1, 1 };

            for (int i = 0; i < points1d.Count; i++)
            {
                for (int j = 0; j < points1d.Count; j++)
                {
                    double xi = points1d[i];
                    double eta = points1d[j];

                    // jacobi0T holds the inverse of the 2x2 Jacobian, not its transpose, and
                    // jacobi is its determinant. Both are recomputed at every sample point because
                    // the bilinear map varies with ξ and η.
                    var (jacobi0, jacobi0T, jacobi) = Jacobi(pos, xi, eta);

                    double[] Ndxi0 = new double[4];
                    double[] Ndeta0 = new double[4];

                    // Derivatives of the bilinear shape functions, with node 0 at (ξ,η)=(-1,-1),
                    // node 1 at (1,-1), node 2 at (1,1) and node 3 at (-1,1). For example,
                    // N0=¼(1-ξ)(1-η) gives ∂N0/∂ξ=-¼(1-η).
                    Ndxi0[0] = -0.25 * (1 - eta);
                    Ndeta0[0] = -0.25 * (1 - xi);
                    Ndxi0[1] = 0.25 * (1 - eta);
                    Ndeta0[1] = -0.25 * (1 + xi);
                    Ndxi0[2] = 0.25 * (1 + eta);
                    Ndeta0[2] = 0.25 * (1 + xi);
                    Ndxi0[3] = -0.25 * (1 + eta);
                    Ndeta0[3] = 0.25 * (1 - xi);

                    double[] Nd2xi0 = new double[4];
                    double[] Nd2eta0 = new double[4];
                    // Entry i holds the ξ and η derivatives of the quadratic edge function for
                    // edge i. Entry 0 is ½(1-ξ²)(1-η), which equals 1 at the midpoint of edge 0
                    // (η=-1) and vanishes on the other edges. Entries 1 to 3 follow the same
                    // pattern at ξ=1, η=1 and ξ=-1.
                    Nd2xi0[0] = -xi * (1 - eta);
                    Nd2eta0[0] = -0.5 * (1 - xi * xi);
                    Nd2xi0[1] = 0.5 * (1 - eta * eta);
                    Nd2eta0[1] = -(1 + xi) * eta;
                    Nd2xi0[2] = -xi * (1 + eta);
                    Nd2eta0[2] = 0.5 * (1 - xi * xi);
                    Nd2xi0[3] = -0.5 * (1 - eta * eta);
                    Nd2eta0[3] = -(1 - xi) * eta;

                    double[] X = new double[4];
                    double[] Z = new double[4];
                    // Edge vectors run from node i to node i+1, and edge 3 closes the loop back to
                    // node 0. For the unit square (0,0),(1,0),(1,1),(0,1) they are
                    // (1,0),(0,1),(-1,0),(0,-1).
                    X[0] = pos[1][0] - pos[0][0];
                    Z[0] = pos[1][1] - pos[0][1];
                    X[1] = pos[2][0] - pos[1][0];
                    Z[1] = pos[2][1] - pos[1][1];
                    X[2] = pos[3][0] - pos[2][0];
                    Z[2] = pos[3][1] - pos[2][1];
                    X[3] = pos[0][0] - pos[3][0];
                    Z[3] = pos[0][1] - pos[3][1];

                    double[] a = new double[4];
                    a[0] = X[0] * X[0] + Z[0] * Z[0];
                    a[1] = X[1] * X[1] + Z[1] * Z[1];
                    a[2] = X[2] * X[2] + Z[2] * Z[2];
                    a[3] = X[3] * X[3] + Z[3] * Z[3];

                    double[] edge = new double[4];
                    // A zero-length edge, from two coincident nodes, makes edge 0 here. The
                    // cos/sin divisions below then give NaN, which spreads into the whole matrix.
                    edge[0] = Math.Sqrt(a[0]);
                    edge[1] = Math.Sqrt(a[1]);
                    edge[2] = Math.Sqrt(a[2]);
                    edge[3] = Math.Sqrt(a[3]);

                    double[] cos = new double[4];
                    double[] sin = new double[4];
                    // 分割面積要素の辺の長さと方向余弦の計算
                    cos[0] = X[0] / edge[0];
                    sin[0] = Z[0] / edge[0];
                    cos[1] = X[1] / edge[1];
                    sin[1] = Z[1] / edge[1];
                    cos[2] = X[2] / edge[2];
                    sin[2] = Z[2] / edge[2];
                    cos[3] = X[3] / edge[3];
                    sin[3] = Z[3] / edge[3];

                    double[] beta = new double[4];
                    // beta grows as the edge shortens relative to thickness. For example, h=0.1,
                    // k=5/6, v=0.3 and a=1 give 0.02/(0.8333·0.7) ≈ 0.0343.
                    beta[0] = 2 * h * h / (k * (1 - v) * a[0]);
                    beta[1] = 2 * h * h / (k * (1 - v) * a[1]);
                    beta[2] = 2 * h * h / (k * (1 - v) * a[2]);
                    beta[3] = 2 * h * h / (k * (1 - v) * a[3]);

                    double[] bY = new double[4];
                    // bY and bZ are the physical derivatives of the bilinear shape functions with
                    // respect to the first and second coordinate. They come from row 0 and row 1
                    // of the inverse Jacobian applied to (∂N/∂ξ, ∂N/∂η). For the unit square at
                    // the centre, bY = [-0.5, 0.5, 0.5, -0.5].
                    bY[0] = jacobi0T[0][0] * Ndxi0[0] + jacobi0T[0][1] * Ndeta0[0];
                    bY[1] = jacobi0T[0][0] * Ndxi0[1] + jacobi0T[0][1] * Ndeta0[1];
                    bY[2] = jacobi0T[0][0] * Ndxi0[2] + jacobi0T[0][1] * Ndeta0[2];
                    bY[3] = jacobi0T[0][0] * Ndxi0[3] + jacobi0T[0][1] * Ndeta0[3];

                    double[] bZ = new double[4];
                    bZ[0] = jacobi0T[1][0] * Ndxi0[0] + jacobi0T[1][1] * Ndeta0[0];
                    bZ[1] = jacobi0T[1][0] * Ndxi0[1] + jacobi0T[1][1] * Ndeta0[1];
                    bZ[2] = jacobi0T[1][0] * Ndxi0[2] + jacobi0T[1][1] * Ndeta0[2];
                    bZ[3] = jacobi0T[1][0] * Ndxi0[3] + jacobi0T[1][1] * Ndeta0[3];


                    List<List<double>> dx = Create2DList(4, 4);
                    for (int i_d = 0; i_d < 4; i_d++)
                    {
                        // With edge length 1 and beta ≈ 0.0343 the diagonal is 2/3·1·1.0343 ≈
                        // 0.6895.
                        dx[i_d][i_d] = 2.0 / 3.0 * edge[i_d] * (1 + beta[i_d]); // dx 対⾓項
                    }

                    List<List<double>> dy = Create2DList(4, 4);
                    for (int i_d = 0; i_d < 4; i_d++)
                    {
                        // dx is diagonal, so its inverse is simply the reciprocal of each diagonal
                        // entry. Any off-diagonal entries of dy are never written.
                        dy[i_d][i_d] = 1.0 / dx[i_d][i_d]; // dy 対⾓項
                    }
                    List<List<double>> dz = Create2DList(4, 12);
                    for (int i_d = 0; i_d < 4; i_d++)
                    {
                        // Row i ties node i (columns 3i..3i+2) to node i+1. The modulo wraps edge
                        // 3 onto node 0's columns 0..2, so row 3 fills columns 9, 10, 11 and 0, 1,
                        // 2. Both nodes get -X/2 and -Z/2 on their second and third columns, and
                        // +1 / -1 on their first.
                        dz[i_d][3 * i_d] = 1;
                        dz[i_d][3 * i_d + 1] = -X[i_d] / 2;
                        dz[i_d][3 * i_d + 2] = -Z[i_d] / 2;
                        dz[i_d][(3 * i_d + 3) % 12] = -1;
                        dz[i_d][(3 * i_d + 4) % 12] = -X[i_d] / 2;
                        dz[i_d][(3 * i_d + 5) % 12] = -Z[i_d] / 2;
                    }
                    // ea = dy·dz. Because dy is diagonal, this just scales row i of dz by
                    // 1/dx[i][i].
                    List<List<double>> ea = Create2DList(4, 12);
                    for (int i_ea = 0; i_ea < 4; i_ea++)
                    {
                        for (int j_ea = 0; j_ea < 12; j_ea++)
                        {
                            for (int k_ea = 0; k_ea < 4; k_ea++)
                            {
                                ea[i_ea][j_ea] += dy[i_ea][k_ea] * dz[k_ea][j_ea];
                            }
                        }
                    }
                    // Only the second and third column of each node are filled here. The first
                    // column, 3i, enters fd solely through fc.
                    List<List<double>> em = Create2DList(3, 12);
                    for (int i_em = 0; i_em < 4; i_em++)
                    {
                        em[0][1 + 3 * i_em] = bY[i_em];
                        em[1][2 + 3 * i_em] = bZ[i_em];
                        em[2][1 + 3 * i_em] = bZ[i_em];
                        em[2][2 + 3 * i_em] = bY[i_em];
                    }
                    // Each column i projects the physical gradient of edge function i onto edge
                    // i's direction cosines. The result is a 3x4 matrix with one row per curvature
                    // component, which fc then maps onto the 12 nodal columns through ea.
                    List<List<double>> fb = Create2DList(3, 4);
                    for (int i_s = 0; i_s < 4; i_s++)
                    {
                        fb[0][i_s] = (Nd2xi0[i_s] * jacobi0T[0][0] + Nd2eta0[i_s] * jacobi0T[0][1]) * cos[i_s];
                        fb[1][i_s] = (Nd2xi0[i_s] * jacobi0T[1][0] + Nd2eta0[i_s] * jacobi0T[1][1]) * sin[i_s];
                        fb[2][i_s] = (Nd2xi0[i_s] * jacobi0T[1][0] + Nd2eta0[i_s] * jacobi0T[1][1]) * cos[i_s] + (Nd2xi0[i_s] * jacobi0T[0][0] + Nd2eta0[i_s] * jacobi0T[0][1]) * sin[i_s];
                    }

                    List<List<double>> fc = Create2DList(3, 12);
                    for (int i_m = 0; i_m < 3; i_m++)
                    {
                        for (int j_m = 0; j_m < 12; j_m++)
                        {
                            for (int n = 0; n < 4; n++)
                            {
                                fc[i_m][j_m] += fb[i_m][n] * ea[n][j_m];
                            }
                        }
                    }

                    // fd = em + fc is the combined 3x12 curvature–displacement matrix used in the
                    // bending product.
                    List<List<double>> fd = Create2DList(3, 12);
                    for (int i_m = 0; i_m < 3; i_m++)
                    {
                        for (int j_m = 0; j_m < 12; j_m++)
                        {
                            fd[i_m][j_m] += em[i_m][j_m];
                            fd[i_m][j_m] += fc[i_m][j_m];
                        }
                    }
                    List<List<double>> fs = Create2DList(3, 3);
                    // ft = E·h³/(12(1-v²)) is the plate bending rigidity. fs is the isotropic 3x3
                    // bending matrix, with the twist term scaled by (1-v)/2.
                    double ft = e * h * h * h / (12 * (1 - v * v));
                    fs[0][0] = ft;
                    fs[0][1] = ft * v;
                    fs[1][0] = ft * v;
                    fs[1][1] = ft;
                    fs[2][2] = ft * (1 - v) / 2;

                    List<List<double>> fx = Create2DList(12, 12);
                    // fc is reused as a 12x3 buffer for fdᵀ·fs, which the next loop multiplies by
                    // fd. fx is therefore fdᵀ·fs·fd, a symmetric 12x12 matrix.
                    fc = Create2DList(12, 3);
                    for (int i_m = 0; i_m < 12; i_m++)
                    {
                        for (int j_m = 0; j_m < 3; j_m++)
                        {
                            for (int n = 0; n < 3; n++)
                            {
                                fc[i_m][j_m] += fd[n][i_m] * fs[n][j_m];
                            }
                        }
                    }

                    for (int i_m = 0; i_m < 12; i_m++)
                    {
                        for (int j_m = 0; j_m < 12; j_m++)
                        {
                            for (int n = 0; n < 3; n++)
                            {
                                fx[i_m][j_m] += fc[i_m][n] * fd[n][j_m];
                            }
                        }
                    }

                    // Row r uses row r of the inverse Jacobian. Column i carries edge i's length
                    // and beta, times the edge factor (1-η), (1+ξ), (1+η) or (1-ξ), which is 2 on
                    // that edge and 0 on the opposite one.
                    List<List<double>> fy = Create2DList(2, 4);
                    fy[0][0] = 1.0 / 6.0 * (-jacobi0T[0][0] * (1 - eta) * edge[0] * beta[0]);
                    fy[0][1] = 1.0 / 6.0 * (-jacobi0T[0][1] * (1 + xi) * edge[1] * beta[1]);
                    fy[0][2] = 1.0 / 6.0 * (jacobi0T[0][0] * (1 + eta) * edge[2] * beta[2]);
                    fy[0][3] = 1.0 / 6.0 * (jacobi0T[0][1] * (1 - xi) * edge[3] * beta[3]);
                    fy[1][0] = 1.0 / 6.0 * (-jacobi0T[1][0] * (1 - eta) * edge[0] * beta[0]);
                    fy[1][1] = 1.0 / 6.0 * (-jacobi0T[1][1] * (1 + xi) * edge[1] * beta[1]);
                    fy[1][2] = 1.0 / 6.0 * (jacobi0T[1][0] * (1 + eta) * edge[2] * beta[2]);
                    fy[1][3] = 1.0 / 6.0 * (jacobi0T[1][1] * (1 - xi) * edge[3] * beta[3]);

                    List<List<double>> fz = Create2DList(2, 12);
                    for (int i_m = 0; i_m < 2; i_m++)
                    {
                        for (int j_m = 0; j_m < 12; j_m++)
                        {
                            for (int n = 0; n < 4; n++)
                            {
                                fz[i_m][j_m] += fy[i_m][n] * ea[n][j_m];
                            }
                        }
                    }

                    List<List<double>> ga = Create2DList(2, 2);
                    // gk = k·G·h is the transverse shear rigidity, placed on both diagonal entries
                    // of ga.
                    double gk = k * g * h;
                    ga[0][0] = gk;
                    ga[1][1] = gk;

                    // fc is reused once more, now as a 12x2 buffer for fzᵀ·ga. gl = fzᵀ·ga·fz is
                    // the shear part.
                    fc = Create2DList(12, 2);
                    for (int i_m = 0; i_m < 12; i_m++)
                    {
                        for (int j_m = 0; j_m < 2; j_m++)
                        {
                            for (int n = 0; n < 2; n++)
                            {
                                fc[i_m][j_m] += fz[n][i_m] * ga[n][j_m];
                            }
                        }
                    }

                    List<List<double>> gl = Create2DList(12, 12);
                    for (int i_m = 0; i_m < 12; i_m++)
                    {
                        for (int j_m = 0; j_m < 12; j_m++)
                        {
                            for (int n = 0; n < 2; n++)
                            {
                                gl[i_m][j_m] += fc[i_m][n] * fz[n][j_m];
                            }
                        }
                    }

                    for (int i_r = 0; i_r < 12; i_r++)
                    {
                        for (int j_r = 0; j_r < 12; j_r++)
                        {
                            // Both parts are weighted by the Gauss weights and the determinant.
                            // For the unit square the determinant is 0.25 at each point, so the
                            // four weights sum to the area 1. A clockwise node order gives a
                            // negative determinant and flips the sign of the matrix.
                            mkb[i_r][j_r] += weights1d[i] * weights1d[j] * jacobi * (fx[i_r][j_r] + gl[i_r][j_r]);
                        }
                    }
                }
            }
            return mkb;
        }
        /// <summary>
        /// Bending stiffness from second derivatives. t is thickness and d is a material matrix, of
        /// which only d[0][0], d[0][1], d[1][0], d[1][1] and d[2][2] are read.
        /// </summary>
        public List<List<double>> Make_mkb(double t, List<List<double>> pos, List<List<double>> d)
        {
            List<List<double>> mkb = Create2DList(12, 12);
            List<double> points1d = new List<double> { -0.57735, 0.57735 };
            List<double> weights1d = new List<double> { 1, 1 };

            for (int i = 0; i < points1d.Count; i++)
            {
                for (int j = 0; j < points1d.Count; j++)
                {
                    double xi = points1d[i];
                    double eta = points1d[j];

                    var (jacobi0, jacobi0T, jacobi) = Jacobi(pos, xi, eta);

                    // Only the reference derivatives dxi and deta are passed on from here. They
                    // feed GetT1T2.
                    var (dxi, deta, jacobi0dxi, jacobi0deta) = partial4p(jacobi0T, xi, eta);

                    // This calls the overload whose geometry term P is multiplied by zero. For a
                    // nonzero finite Det, T1 is therefore all zeros, and T2 is the inverse
                    // chain-rule matrix Ginv.
                    var (T1, T2) = GetT1T2(pos, dxi, deta, jacobi0T);

                    var (d2xi, d2eta, d2xideta) = bpartial4p(jacobi0, xi, eta, T1, T2);

                    // The five 12x12 outer products need d2xi, d2eta and d2xideta to hold at least
                    // 12 entries, since indices 0..11 are read.
                    List<List<double>> xx = Create2DList(12, 12);
                    List<List<double>> yy = Create2DList(12, 12);
                    List<List<double>> xy = Create2DList(12, 12);
                    List<List<double>> yx = Create2DList(12, 12);
                    List<List<double>> xyxy = Create2DList(12, 12);

                    for (int i_kmat = 0; i_kmat < 12; i_kmat++)
                    {
                        for (int j_kmat = 0; j_kmat < 12; j_kmat++)
                        {
                            xx[i_kmat][j_kmat] = d2xi[i_kmat] * d2xi[j_kmat];
                            yy[i_kmat][j_kmat] = d2eta[i_kmat] * d2eta[j_kmat];
                            xy[i_kmat][j_kmat] = d2xi[i_kmat] * d2eta[j_kmat];
                            yx[i_kmat][j_kmat] = d2eta[i_kmat] * d2xi[j_kmat];
                            xyxy[i_kmat][j_kmat] = d2xideta[i_kmat] * d2xideta[j_kmat];
                        }
                    }

                    for (int i_kb = 0; i_kb < 12; i_kb++)
                    {
                        for (int j_kb = 0; j_kb < 12; j_kb++)
                        {
                            // t³/12 is applied here, so d is expected without thickness. The mixed
                            // term carries factor 4, the same as doubling d2xideta before
                            // squaring.
                            mkb[i_kb][j_kb] += t * t * t / 12 * jacobi * weights1d[i] * weights1d[j] * (d[0][0] * xx[i_kb][j_kb] + d[0][1] * xy[i_kb][j_kb] + d[1][0] * yx[i_kb][j_kb] + d[1][1] * yy[i_kb][j_kb] + 4 * d[2][2] * xyxy[i_kb][j_kb]);
                        }
                    }
                }
            }
            return mkb;
        }

        /// <summary>
        /// 2x2 ヤコビアンを求める
        /// </summary>
        /// <param name="pos"> 節点座標 </param>
        /// <param name="Ndxi"> d(Ni)/dξ = [d(xi)/dξ, d(yi)/dξ] </param>
        /// <param name="Ndeta"> d(Ni)/dη = [d(xi)/dη, d(yi)/dη] </param>
        public (List<List<double>>, List<List<double>>, double) Jacobi(List<List<double>> pos, List<double> Ndxi, List<double> Ndeta)
        {
            // Row 0 holds the ξ-derivatives and row 1 the η-derivatives of the two coordinates.
            // Only nodes 0–2 and entries 0–2 of Ndxi and Ndeta are read.
            List<List<double>> jacobi0 = Create2DList(2, 2);
            jacobi0[0][0] = pos[0][0] * Ndxi[0] + pos[1][0] * Ndxi[1] + pos[2][0] * Ndxi[2];
            jacobi0[0][1] = pos[0][1] * Ndxi[0] + pos[1][1] * Ndxi[1] + pos[2][1] * Ndxi[2];
            jacobi0[1][0] = pos[0][0] * Ndeta[0] + pos[1][0] * Ndeta[1] + pos[2][0] * Ndeta[2];
            jacobi0[1][1] = pos[0][1] * Ndeta[0] + pos[1][1] * Ndeta[1] + pos[2][1] * Ndeta[2];

            double det = jacobi0[0][0] * jacobi0[1][1] - jacobi0[0][1] * jacobi0[1][0];
            List<List<double>> jacobi0T = Create2DList(2, 2);
            // jacobi0T is the inverse built from the adjugate divided by det. A degenerate element
            // with det=0 yields infinities or NaN.
            jacobi0T[0][0] = jacobi0[1][1] / det;
            jacobi0T[0][1] = -jacobi0[0][1] / det;
            jacobi0T[1][0] = -jacobi0[1][0] / det;
            jacobi0T[1][1] = jacobi0[0][0] / det;

            return (jacobi0, jacobi0T, det);
        }

        /// <summary>
        /// 4節点平面要素の作成
        /// </summary>
        /// <param name="pos"> 節点座標 </param>
        /// <param name="xi"> ξ座標値 </param>
        /// <param name="eta"> η座標値 </param>
        public (List<List<double>>, List<List<double>>, double) Jacobi(List<List<double>> pos, double xi, double eta)
        {
            List<List<double>> jacobi0 = Create2DList(2, 2);
            // These are the bilinear derivative sums written out in closed form. The term
            // multiplied by η (or ξ) vanishes for a parallelogram, which makes the Jacobian
            // constant. For the unit square this gives [[0.5,0],[0,0.5]], det 0.25 and an inverse
            // of diag(2,2).
            jacobi0[0][0] = 0.25 * ((-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0]) +
                eta * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
            jacobi0[0][1] = 0.25 * ((-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1]) +
                eta * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
            jacobi0[1][0] = 0.25 * ((-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0]) +
                xi * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
            jacobi0[1][1] = 0.25 * ((-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1]) +
                xi * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));

            double det = jacobi0[0][0] * jacobi0[1][1] - jacobi0[0][1] * jacobi0[1][0];
            List<List<double>> jacobi0T = Create2DList(2, 2);
            jacobi0T[0][0] = jacobi0[1][1] / det;
            jacobi0T[0][1] = -jacobi0[0][1] / det;
            jacobi0T[1][0] = -jacobi0[1][0] / det;
            jacobi0T[1][1] = jacobi0[0][0] / det;

            return (jacobi0, jacobi0T, det);
        }

        /// <summary>
        /// 4節点版円筒曲⾯要素のヤコビアンと逆ヤコビアンを計算する
        /// </summary>
        /// <param name="pos"> 𝑥-と𝑤-座標 </param>
        /// <param name="xi"> ξ </param>
        /// <param name="eta"> 𝜂 </param>
        /// <param name="Ndxi"> d(Ni)/dξ initially d(Ndxi0)/dξ </param>
        /// <param name="Ndeta"> d(Ni)/dη initially d(Ndeta0)/dξ </param>
        public (List<List<double>>, List<List<double>>, double) Jacobi(List<List<double>> pos,
            double xi, double eta, List<double> Ndxi, List<double> Ndeta)
        {
            // This matches the three-node overload but sums over four nodes, using caller-supplied
            // derivatives instead of the closed form.
            List<List<double>> jacobi0 = Create2DList(2, 2);
            jacobi0[0][0] = pos[0][0] * Ndxi[0] + pos[1][0] * Ndxi[1] + pos[2][0] * Ndxi[2] + pos[3][0] * Ndxi[3];
            jacobi0[0][1] = pos[0][1] * Ndxi[0] + pos[1][1] * Ndxi[1] + pos[2][1] * Ndxi[2] + pos[3][1] * Ndxi[3];
            jacobi0[1][0] = pos[0][0] * Ndeta[0] + pos[1][0] * Ndeta[1] + pos[2][0] * Ndeta[2] + pos[3][0] * Ndeta[3];
            jacobi0[1][1] = pos[0][1] * Ndeta[0] + pos[1][1] * Ndeta[1] + pos[2][1] * Ndeta[2] + pos[3][1] * Ndeta[3];

            double det = jacobi0[0][0] * jacobi0[1][1] - jacobi0[0][1] * jacobi0[1][0];
            List<List<double>> jacobi0T = Create2DList(2, 2);
            jacobi0T[0][0] = jacobi0[1][1] / det;
            jacobi0T[0][1] = -jacobi0[0][1] / det;
            jacobi0T[1][0] = -jacobi0[1][0] / det;
            jacobi0T[1][1] = jacobi0[0][0] / det;

            return (jacobi0, jacobi0T, det);
        }

        public List<List<double>> shpnn(double[] al, double[] b, double[] c)
        {
            // The result is 3x18 with six columns per corner i, starting at 6i. Column 6i+5 is
            // never written here.
            List<List<double>> shpnn2 = Create2DList(3, 18);
            for (int i = 0; i < 3; i++)
            {
                int ii1 = 6 * i;
                int ii2 = 6 * i + 1;
                int ii3 = 6 * i + 2;
                int ii4 = 6 * i + 3;
                int ii5 = 6 * i + 4;

                // 横⼒節点形状関数
                shpnn2[0][ii1] = al[i];
                shpnn2[1][ii2] = al[i];
                // Row 2, column 6i+2 is a cubic in al. Its quadratic correction terms cancel
                // wherever the two al values they compare are equal.
                shpnn2[2][ii3] = al[Isift(2, i)] +
                    al[Isift(2, i)] * al[Isift(2, i + 1)] * (al[Isift(2, i)] - al[Isift(2, i + 1)]) +
                    al[Isift(2, i)] * al[Isift(2, i + 2)] * (al[Isift(2, i)] - al[Isift(2, i + 2)]);

                // 回転に関する形状関数𝑻𝒚,𝑻𝒛
                double A1 = al[Isift(2, i)] * al[Isift(2, i)] * al[Isift(2, i + 2)] + 0.5 * al[0] * al[1] * al[2];
                // A1 and A2 share the term ½·al[0]·al[1]·al[2], which is the same for every i.
                double A2 = al[Isift(2, i)] * al[Isift(2, i)] * al[Isift(2, i + 1)] + 0.5 * al[0] * al[1] * al[2];
                // The two rotation columns weight A2 and A1 by b or c from the two other indices
                // shifted by Isift.
                shpnn2[2][ii4] = b[Isift(2, i + 1)] * A2 - b[Isift(2, i + 2)] * A1;
                shpnn2[2][ii5] = c[Isift(2, i + 1)] * A2 - c[Isift(2, i + 2)] * A1;
            }
            return shpnn2;
        }

        /// <summary>
        /// ∂ψ/∂𝜉,∂ψ/∂𝜂の計算
        /// </summary>
        public (List<double>, List<double>, List<double>, List<double>) partial4p(List<List<double>> jacobiT, double xi, double eta)
        {
            // ids only drives the LINQ projections below. It fixes the output at four entries.
            List<int> ids = new List<int> { 0, 1, 2, 3 };
            List<double> dxi = Create1DList(4);
            List<double> deta = Create1DList(4);

            dxi[0] = -0.25 * (1.0 - eta);
            dxi[1] = 0.25 * (1.0 - eta);
            dxi[2] = 0.25 * (1.0 + eta);
            dxi[3] = -0.25 * (1.0 + eta);

            deta[0] = -0.25 * (1.0 - xi);
            deta[1] = -0.25 * (1.0 + xi);
            deta[2] = 0.25 * (1.0 + xi);
            deta[3] = 0.25 * (1.0 - xi);

            // These are physical derivatives: each is a row of jacobiT dotted with (dxi, deta).
            // For the unit square at ξ=η=0 they are [-0.5, 0.5, 0.5, -0.5] for the first
            // coordinate.
            List<double> jacobi0dxi = ids.Select(i => jacobiT[0][0] * dxi[i] + jacobiT[0][1] * deta[i]).ToList();
            List<double> jacobi0deta = ids.Select(i => jacobiT[1][0] * dxi[i] + jacobiT[1][1] * deta[i]).ToList();

            return (dxi, deta, jacobi0dxi, jacobi0deta);
        }

        /// <summary>
        /// Stress strain 関係に関する変数 T1 ＆T2を求める
        /// </summary>
        public (List<List<double>>, List<List<double>>) GetT1T2(List<List<double>> pos,
            List<double> dxi, List<double> deta,
            List<List<double>> jacobiT)
        {
            double X1 = 0, X2 = 0, Z1 = 0, Z2 = 0;
            for (int i = 0; i < 4; i++)
            {
                // X1 and X2 are the ξ-derivatives of the two coordinates, and Z1 and Z2 are the
                // η-derivatives. The unit square gives X1=Z2=0.5 and X2=Z1=0.
                X1 += dxi[i] * pos[i][0];
                X2 += dxi[i] * pos[i][1];
                Z1 += deta[i] * pos[i][0];
                Z2 += deta[i] * pos[i][1];
            }

            // Hiji is the chain-rule matrix that maps physical second derivatives (∂²/∂x², ∂²/∂y²,
            // ∂²/∂x∂y) to the reference ones (∂²/∂ξ², ∂²/∂η², ∂²/∂ξ∂η). For the unit square it is
            // diag(0.25, 0.25, 0.25).
            var Hiji = Create2DList(3, 3);
            Hiji[0][0] = X1 * X1;
            Hiji[0][1] = X2 * X2;
            Hiji[0][2] = 2 * X1 * X2;
            Hiji[1][0] = Z1 * Z1;
            Hiji[1][1] = Z2 * Z2;
            Hiji[1][2] = 2 * Z1 * Z2;
            Hiji[2][0] = X1 * Z1;
            Hiji[2][1] = X2 * Z2;
            Hiji[2][2] = X1 * Z2 + Z1 * X2;

            // The 3x3 determinant uses the rule of Sarrus. It is 0.015625 for the unit square,
            // which gives Ginv = diag(4,4,4).
            double Det = Hiji[0][0] * Hiji[1][1] * Hiji[2][2]
                + Hiji[0][1] * Hiji[1][2] * Hiji[2][0]
                + Hiji[0][2] * Hiji[1][0] * Hiji[2][1]
                - Hiji[0][2] * Hiji[1][1] * Hiji[2][0]
                - Hiji[0][1] * Hiji[1][0] * Hiji[2][2]
                - Hiji[0][0] * Hiji[1][2] * Hiji[2][1];
            // Ginv is the adjugate divided by Det. A zero Det, which occurs for example when X1·Z2
            // = Z1·X2, yields infinities or NaN.
            var Ginv = Create2DList(3, 3);
            Ginv[0][0] = (Hiji[1][1] * Hiji[2][2] - Hiji[1][2] * Hiji[2][1]) / Det;
            Ginv[0][1] = -(Hiji[0][1] * Hiji[2][2] - Hiji[0][2] * Hiji[2][1]) / Det;
            Ginv[0][2] = (Hiji[0][1] * Hiji[1][2] - Hiji[0][2] * Hiji[1][1]) / Det;
            Ginv[1][0] = -(Hiji[1][0] * Hiji[2][2] - Hiji[1][2] * Hiji[2][0]) / Det;
            Ginv[1][1] = (Hiji[0][0] * Hiji[2][2] - Hiji[0][2] * Hiji[2][0]) / Det;
            Ginv[1][2] = -(Hiji[0][0] * Hiji[1][2] - Hiji[0][2] * Hiji[1][0]) / Det;
            Ginv[2][0] = (Hiji[1][0] * Hiji[2][1] - Hiji[1][1] * Hiji[2][0]) / Det;
            Ginv[2][1] = -(Hiji[0][0] * Hiji[2][1] - Hiji[0][1] * Hiji[2][0]) / Det;
            Ginv[2][2] = (Hiji[0][0] * Hiji[1][1] - Hiji[0][1] * Hiji[1][0]) / Det;

            var P = Create2DList(3, 2);
            // Both entries are multiplied by 0, so this overload never contributes a geometry
            // second-derivative term. Rows 0 and 1 of P are never set.
            P[2][0] = 0 * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]);
            P[2][1] = 0 * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]);

            var T1 = Create2DList(3, 2);
            // Each row of T1 is a row of Ginv's third column times the vector P-row-2 · inverse
            // Jacobian.
            T1[0][0] = Ginv[0][2] * (P[2][0] * jacobiT[0][0] + P[2][1] * jacobiT[1][0]);
            T1[0][1] = Ginv[0][2] * (P[2][0] * jacobiT[0][1] + P[2][1] * jacobiT[1][1]);
            T1[1][0] = Ginv[1][2] * (P[2][0] * jacobiT[0][0] + P[2][1] * jacobiT[1][0]);
            T1[1][1] = Ginv[1][2] * (P[2][0] * jacobiT[0][1] + P[2][1] * jacobiT[1][1]);
            T1[2][0] = Ginv[2][2] * (P[2][0] * jacobiT[0][0] + P[2][1] * jacobiT[1][0]);
            T1[2][1] = Ginv[2][2] * (P[2][0] * jacobiT[0][1] + P[2][1] * jacobiT[1][1]);

            // The second element returned is Ginv, which callers receive as T2.
            return (T1, Ginv);
        }
        /// <summary>
        /// Stress strain 関係に関する変数 T1 ＆T2を求める
        /// </summary>
        public (List<List<double>>, List<List<double>>) GetT1T2(List<List<double>> pos,
            double xi, double eta,
            List<double> dxi, List<double> deta,
            List<List<double>> jacobiT)
        {
            double X1 = 0, X2 = 0, Z1 = 0, Z2 = 0;
            for (int i = 0; i < 4; i++)
            {
                X1 += dxi[i] * pos[i][0];
                X2 += dxi[i] * pos[i][1];
                Z1 += deta[i] * pos[i][0];
                Z2 += deta[i] * pos[i][1];
            }

            List<List<double>> Hiji = Create2DList(3, 3);
            Hiji[0][0] = X1 * X1;
            Hiji[0][1] = X2 * X2;
            Hiji[0][2] = 2 * X1 * X2;
            Hiji[1][0] = Z1 * Z1;
            Hiji[1][1] = Z2 * Z2;
            Hiji[1][2] = 2 * Z1 * Z2;
            Hiji[2][0] = X1 * Z1;
            Hiji[2][1] = X2 * Z2;
            Hiji[2][2] = X1 * Z2 + Z1 * X2;

            double Det = Hiji[0][0] * Hiji[1][1] * Hiji[2][2]
                + Hiji[0][1] * Hiji[1][2] * Hiji[2][0]
                + Hiji[0][2] * Hiji[1][0] * Hiji[2][1]
                - Hiji[0][2] * Hiji[1][1] * Hiji[2][0]
                - Hiji[0][1] * Hiji[1][0] * Hiji[2][2]
                - Hiji[0][0] * Hiji[1][2] * Hiji[2][1];

            var Ginv = Create2DList(3, 3);
            Ginv[0][0] = (Hiji[1][1] * Hiji[2][2] - Hiji[1][2] * Hiji[2][1]) / Det;
            Ginv[0][1] = -(Hiji[0][1] * Hiji[2][2] - Hiji[0][2] * Hiji[2][1]) / Det;
            Ginv[0][2] = (Hiji[0][1] * Hiji[1][2] - Hiji[0][2] * Hiji[1][1]) / Det;
            Ginv[1][0] = -(Hiji[1][0] * Hiji[2][2] - Hiji[1][2] * Hiji[2][0]) / Det;
            Ginv[1][1] = (Hiji[0][0] * Hiji[2][2] - Hiji[0][2] * Hiji[2][0]) / Det;
            Ginv[1][2] = -(Hiji[0][0] * Hiji[1][2] - Hiji[0][2] * Hiji[1][0]) / Det;
            Ginv[2][0] = (Hiji[1][0] * Hiji[2][1] - Hiji[1][1] * Hiji[2][0]) / Det;
            Ginv[2][1] = -(Hiji[0][0] * Hiji[2][1] - Hiji[0][1] * Hiji[2][0]) / Det;
            Ginv[2][2] = (Hiji[0][0] * Hiji[1][1] - Hiji[0][1] * Hiji[1][0]) / Det;

            List<List<double>> P = Create2DList(3, 2);
            // P row 2 is ∂²x/∂ξ∂η and ∂²y/∂ξ∂η of the bilinear map. It is zero for any
            // parallelogram, so T1 is nonzero only for distorted quadrilaterals.
            P[2][0] = 1.0 / 4.0 * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]);
            P[2][1] = 1.0 / 4.0 * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]);

            var T1 = Create2DList(3, 2);
            T1[0][0] = Ginv[0][2] * (P[2][0] * jacobiT[0][0] + P[2][1] * jacobiT[1][0]);
            T1[0][1] = Ginv[0][2] * (P[2][0] * jacobiT[0][1] + P[2][1] * jacobiT[1][1]);
            T1[1][0] = Ginv[1][2] * (P[2][0] * jacobiT[0][0] + P[2][1] * jacobiT[1][0]);
            T1[1][1] = Ginv[1][2] * (P[2][0] * jacobiT[0][1] + P[2][1] * jacobiT[1][1]);
            T1[2][0] = Ginv[2][2] * (P[2][0] * jacobiT[0][0] + P[2][1] * jacobiT[1][0]);
            T1[2][1] = Ginv[2][2] * (P[2][0] * jacobiT[0][1] + P[2][1] * jacobiT[1][1]);

            return (T1, Ginv);
        }

        /// <summary>
        /// d*n*4の偏微分を求める
        /// </summary>
        public (List<double>, List<double>, List<double>) d2n4(List<List<double>> jacobi, double xi, double eta,
            List<double> Ndxi, List<double> Ndeta, List<double> Nd2xi, List<double> Nd2eta, List<double> Ndxideta,
            List<List<double>> T1, List<List<double>> T2)
        {
            // Each output holds eight entries, so every input list must hold at least eight. T1
            // must be at least 3x2 and T2 at least 3x3.
            List<double> d2xi = Create1DList(8);
            List<double> d2eta = Create1DList(8);
            List<double> d2xideta = Create1DList(8);
            for (int i = 0; i < 8; i++)
            {
                // Row r of the outputs is T1 row r applied to the first derivatives plus T2 row r
                // applied to the three second derivatives. With T1 zero and T2=Ginv this is
                // Ginv·(N_ξξ, N_ηη, N_ξη).
                d2xi[i] = T1[0][0] * Ndxi[i] + T1[0][1] * Ndeta[i] + T2[0][0] * Nd2xi[i] + T2[0][1] * Nd2eta[i] + T2[0][2] * Ndxideta[i];
                d2eta[i] = T1[1][0] * Ndxi[i] + T1[1][1] * Ndeta[i] + T2[1][0] * Nd2xi[i] + T2[1][1] * Nd2eta[i] + T2[1][2] * Ndxideta[i];
                d2xideta[i] = T1[2][0] * Ndxi[i] + T1[2][1] * Ndeta[i] + T2[2][0] * Nd2xi[i] + T2[2][1] * Nd2eta[i] + T2[2][2] * Ndxideta[i];
            }

            return (d2xi, d2eta, d2xideta);
        }
    }
}
