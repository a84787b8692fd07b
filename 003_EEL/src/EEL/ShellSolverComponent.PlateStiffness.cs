/*
 * Builds element stiffness matrices for shell panels as nested lists of doubles. Make_mkp forms a
 * four-node membrane quadrilateral and condenses four internal modes out of it. The two Make_mkz
 * overloads return small matrices whose rows sum to zero, scaled by 0.03 times modulus and size.
 * The two Make_mkb overloads build plate-bending matrices from shape-derivative products summed
 * over sampling points. Every method works only on local lists from Create2DList or Create1DList,
 * whose sums assume zero-filled storage; the bending forms also call Jacobi, Point, Shpdd and
 * Shpbb from elsewhere in the class.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using SectionProperty;
using System.Drawing.Text;
using RCColumn;
using System.Runtime.Remoting;
using System.Dynamic;
using RCBeam;
using Rhino.Input;
using Grasshopper.Kernel.Parameters;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Returns the 8×8 membrane stiffness for thickness t and 3×3 material matrix d; pos holds
        /// x at [n][0] and y at [n][1] for four nodes ordered as natural corners (−1,−1), (1,−1),
        /// (1,1), (−1,1). Result index 2n is u and 2n+1 is v of node n.
        /// </summary>
        public List<List<double>> Make_mkp(List<List<double>> pos, List<List<double>> d, double t)
        {
            //平面応力パネル要素によるローカル剛性行列を作成
            //板厚 :t
            var mkp = Create2DList(8, 8);
            // Two-point Gauss abscissae ±1/√3 in r and s give four sampling points; every weight
            // is 1, so the sums below multiply by detj alone.
            var x = new List<double> { -0.57735, 0.57735 };
            var w = new List<double> { 1, 1 };
            // D sums detj over the four points, which with unit weights equals the element area.
            var D = 0.0;
            // aa accumulates the detj-weighted internal-mode strain matrix; dividing by D below
            // gives its area average.
            var aa = Create2DList(3, 4);
            for (int i = 0; i < x.Count; i++)
            {
                for (int j = 0; j < x.Count; j++)
                {
                    var r = x[i];
                    var s = x[j];
                    var gi = Create2DList(2, 2);
                    // gi is the Jacobian [[∂x/∂r, ∂y/∂r],[∂x/∂s, ∂y/∂s]] of the bilinear map; for
                    // the unit square (0,0),(1,0),(1,1),(0,1) it is 0.5 on the diagonal and 0 off
                    // it at every point, so detj = 0.25 and D ends at 1.
                    gi[0][0] = 0.25 * (-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0] + s * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    gi[0][1] = 0.25 * (-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1] + s * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    gi[1][0] = 0.25 * (-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0] + r * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    gi[1][1] = 0.25 * (-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1] + r * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    // A zero detj from a collapsed quadrilateral makes the divisions below yield
                    // infinities or NaN; a negative one flips the sign of every contribution.
                    var detj = gi[0][0] * gi[1][1] - gi[0][1] * gi[1][0];
                    var gii = Create2DList(2, 2);
                    // gii is the inverse Jacobian: gii[0][0], gii[0][1] are ∂r/∂x, ∂s/∂x and
                    // gii[1][0], gii[1][1] are ∂r/∂y, ∂s/∂y.
                    gii[0][0] = gi[1][1] / detj;
                    gii[0][1] = -gi[0][1] / detj;
                    gii[1][0] = -gi[1][0] / detj;
                    gii[1][1] = gi[0][0] / detj;
                    // Internal-mode strain matrix: columns 0 and 1 are x-displacement modes whose
                    // r and s derivatives are −2r and −2s, columns 2 and 3 the matching
                    // y-displacement modes; rows are εx, εy, γxy.
                    var bb = Create2DList(3, 4);
                    bb[0][0] = -2 * r * gii[0][0];
                    bb[0][1] = -2 * s * gii[0][1];
                    bb[1][2] = -2 * r * gii[1][0];
                    bb[1][3] = -2 * s * gii[1][1];
                    bb[2][0] = -2 * r * gii[1][0];
                    bb[2][1] = -2 * s * gii[1][1];
                    bb[2][2] = -2 * r * gii[0][0];
                    bb[2][3] = -2 * s * gii[0][1];
                    // On a parallelogram gii and detj are the same at all four points, so the ±r
                    // and ±s values cancel, aa ends at zero and cc is zero; the correction only
                    // acts on distorted shapes.
                    D = D + detj;
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            aa[k][l] = aa[k][l] + bb[k][l] * detj;
                        }
                    }
                }
            }
            // cc is minus the area average, so adding it to each point's internal-mode matrix in
            // the second pass makes those modes integrate to zero total strain over the element.
            var cc = Create2DList(3, 4);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    cc[i][j] = -aa[i][j] / D;
                }
            }
            // bloc, ajacoc and mloc collect the nodal-to-internal coupling, the internal-mode
            // stiffness and the ordinary nodal stiffness over the same four points.
            var bloc = Create2DList(8, 4);
            var ajacoc = Create2DList(4, 4);
            var mloc = Create2DList(8, 8);
            var tempo2 = Create2DList(4, 4);
            for (int i = 0; i < x.Count; i++)
            {
                for (int j = 0; j < x.Count; j++)
                {
                    // The Jacobian is recomputed here because the first pass kept only its sums.
                    var r = x[i];
                    var s = x[j];
                    var gi = Create2DList(2, 2);
                    gi[0][0] = 0.25 * (-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0] + s * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    gi[0][1] = 0.25 * (-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1] + s * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    gi[1][0] = 0.25 * (-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0] + r * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    gi[1][1] = 0.25 * (-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1] + r * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    var detj = gi[0][0] * gi[1][1] - gi[0][1] * gi[1][0];
                    var gii = Create2DList(2, 2);
                    gii[0][0] = gi[1][1] / detj;
                    gii[0][1] = -gi[0][1] / detj;
                    gii[1][0] = -gi[1][0] / detj;
                    gii[1][1] = gi[0][0] / detj;
                    // Derivatives of the bilinear shape functions in the node order of pos; e.g.
                    // at r = s = 0 node 0 gets (−0.25, −0.25) and node 2 gets (0.25, 0.25).
                    var dn1 = new double[4];
                    var dn2 = new double[4];
                    dn1[0] = -0.25 * (1 - s);
                    dn2[0] = -0.25 * (1 - r);
                    dn1[1] = 0.25 * (1 - s);
                    dn2[1] = -0.25 * (1 + r);
                    dn1[2] = 0.25 * (1 + s);
                    dn2[2] = 0.25 * (1 + r);
                    dn1[3] = -0.25 * (1 + s);
                    dn2[3] = 0.25 * (1 - r);
                    // Standard 3×8 strain-displacement matrix: εx reads u columns 2k, εy reads v
                    // columns 2k+1, and γxy reads both.
                    var bb = Create2DList(3, 8);
                    for (int k = 0; k < 4; k++)
                    {
                        bb[0][2 * k] = gii[0][0] * dn1[k] + gii[0][1] * dn2[k];
                        bb[1][2 * k + 1] = gii[1][0] * dn1[k] + gii[1][1] * dn2[k];
                        bb[2][2 * k] = gii[1][0] * dn1[k] + gii[1][1] * dn2[k];
                        bb[2][2 * k + 1] = gii[0][0] * dn1[k] + gii[0][1] * dn2[k];
                    }
                    // aa is rebuilt here as this point's internal-mode matrix, formed as in the
                    // first pass and then shifted by cc.
                    aa = Create2DList(3, 4);
                    aa[0][0] = -2 * r * gii[0][0];
                    aa[0][1] = -2 * s * gii[0][1];
                    aa[1][2] = -2 * r * gii[1][0];
                    aa[1][3] = -2 * s * gii[1][1];
                    aa[2][0] = -2 * r * gii[1][0];
                    aa[2][1] = -2 * s * gii[1][1];
                    aa[2][2] = -2 * r * gii[0][0];
                    aa[2][3] = -2 * s * gii[0][1];
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            aa[k][l] = aa[k][l] + cc[k][l];
                        }
                    }
                    // bart*dmat を計算するために、行列乗算用のテンポラリ変数を定義
                    var tempMatrix = Create2DList(8, 3);
                    for (int i1 = 0; i1 < 8; i1++)
                    {
                        for (int j1 = 0; j1 < 3; j1++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                tempMatrix[i1][j1] = tempMatrix[i1][j1] + bb[k][i1] * d[k][j1];
                            }
                        }
                    }
                    // tempMatrix2 is Bᵀ·d·G for this point.
                    var tempMatrix2 = Create2DList(8, 4);
                    for (int i1 = 0; i1 < 8; i1++)
                    {
                        for (int j1 = 0; j1 < 4; j1++)
                        {
                            for (int k1 = 0; k1 < 3; k1++)
                            {
                                tempMatrix2[i1][j1] += tempMatrix[i1][k1] * aa[k1][j1];
                            }
                            // Multiplying by detj·t turns the point value into its share of the
                            // area-times-thickness integral.
                            bloc[i1][j1] = bloc[i1][j1] + tempMatrix2[i1][j1] * detj * t;
                        }
                    }
                    // ヤコビアン行列用のテンポラリ変数を定義
                    var xa1 = Create2DList(4, 3);
                    for (int i1 = 0; i1 < 4; i1++)
                    {
                        for (int j1 = 0; j1 < 3; j1++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                xa1[i1][j1] = xa1[i1][j1] + aa[k][i1] * d[k][j1];
                            }
                        }
                    }
                    // xa2 = Gᵀ·d·G; summed into ajacoc, the 4×4 matrix that has to be invertible
                    // for the condensation below.
                    var xa2 = Create2DList(4, 4);
                    for (int i1 = 0; i1 < 4; i1++)
                    {
                        for (int j1 = 0; j1 < 4; j1++)
                        {
                            for (int k1 = 0; k1 < 3; k1++)
                            {
                                xa2[i1][j1] += xa1[i1][k1] * aa[k1][j1];
                            }
                            ajacoc[i1][j1] = ajacoc[i1][j1] + xa2[i1][j1] * detj * t;
                        }
                    }
                    // bart*dmat を計算するために、行列乗算用のテンポラリ変数を定義
                    var tempMatrix1 = Create2DList(8, 3);
                    for (int i1 = 0; i1 < 8; i1++)
                    {
                        for (int j1 = 0; j1 < 3; j1++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                tempMatrix1[i1][j1] = tempMatrix1[i1][j1] + bb[k][i1] * d[k][j1];
                            }
                        }
                    }
                    // tempMatrix3 = Bᵀ·d·B from tempMatrix1, which holds the same Bᵀ·d product as
                    // tempMatrix; mloc thus becomes the plain bilinear stiffness.
                    var tempMatrix3 = Create2DList(8, 8);
                    for (int i1 = 0; i1 < 8; i1++)
                    {
                        for (int j1 = 0; j1 < 8; j1++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                tempMatrix3[i1][j1] += tempMatrix1[i1][k] * bb[k][j1];
                            }
                            mloc[i1][j1] = mloc[i1][j1] + tempMatrix3[i1][j1] * detj * t;
                        }
                    }
                }
            }
            // va becomes the inverse of ajacoc by the adjugate rule: det is the full 24-term
            // expansion and each entry is a signed 3×3 minor over det, so a zero det, e.g. from an
            // all-zero d, fills va with infinities or NaN.
            var va = Create2DList(4, 4);
            var det = ajacoc[0][0] * ajacoc[1][1] * ajacoc[2][2] * ajacoc[3][3] +
                    ajacoc[0][0] * ajacoc[1][2] * ajacoc[2][3] * ajacoc[3][1] +
                    ajacoc[0][0] * ajacoc[1][3] * ajacoc[2][1] * ajacoc[3][2] -
                    ajacoc[0][0] * ajacoc[1][3] * ajacoc[2][2] * ajacoc[3][1] -
                    ajacoc[0][0] * ajacoc[1][2] * ajacoc[2][1] * ajacoc[3][3] -
                    ajacoc[0][0] * ajacoc[1][1] * ajacoc[2][3] * ajacoc[3][2] -
                    ajacoc[0][1] * ajacoc[1][0] * ajacoc[2][2] * ajacoc[3][3] -
                    ajacoc[0][2] * ajacoc[1][0] * ajacoc[2][3] * ajacoc[3][1] -
                    ajacoc[0][3] * ajacoc[1][0] * ajacoc[2][1] * ajacoc[3][2] +
                    ajacoc[0][3] * ajacoc[1][0] * ajacoc[2][2] * ajacoc[3][1] +
                    ajacoc[0][2] * ajacoc[1][0] * ajacoc[2][1] * ajacoc[3][3] +
                    ajacoc[0][1] * ajacoc[1][0] * ajacoc[2][3] * ajacoc[3][2] +
                    ajacoc[0][1] * ajacoc[1][2] * ajacoc[2][0] * ajacoc[3][3] +
                    ajacoc[0][2] * ajacoc[1][3] * ajacoc[2][0] * ajacoc[3][1] +
                    ajacoc[0][3] * ajacoc[1][1] * ajacoc[2][0] * ajacoc[3][2] -
                    ajacoc[0][3] * ajacoc[1][2] * ajacoc[2][0] * ajacoc[3][1] -
                    ajacoc[0][2] * ajacoc[1][1] * ajacoc[2][0] * ajacoc[3][3] -
                    ajacoc[0][1] * ajacoc[1][3] * ajacoc[2][0] * ajacoc[3][2] -
                    ajacoc[0][1] * ajacoc[1][2] * ajacoc[2][3] * ajacoc[3][0] -
                    ajacoc[0][2] * ajacoc[1][3] * ajacoc[2][1] * ajacoc[3][0] -
                    ajacoc[0][3] * ajacoc[1][1] * ajacoc[2][2] * ajacoc[3][0] +
                    ajacoc[0][3] * ajacoc[1][2] * ajacoc[2][1] * ajacoc[3][0] +
                    ajacoc[0][2] * ajacoc[1][1] * ajacoc[2][3] * ajacoc[3][0] +
                    ajacoc[0][1] * ajacoc[1][3] * ajacoc[2][2] * ajacoc[3][0];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // va1 drops row j and va2 drops column i, so va[i][j] uses the minor of
                    // ajacoc[j][i]; that transpose is what makes va the inverse rather than the
                    // cofactor matrix. The 3×3 minor is expanded by the rule of Sarrus.
                    var va1 = new List<int> { 0, 1, 2, 3 };
                    var va2 = new List<int> { 0, 1, 2, 3 };
                    va1.RemoveAt(j);
                    va2.RemoveAt(i);
                    va[i][j] = ((i + j) % 2 == 0 ? 1 : -1) * (ajacoc[va1[0]][va2[0]] * ajacoc[va1[1]][va2[1]] * ajacoc[va1[2]][va2[2]] +
                                ajacoc[va1[0]][va2[1]] * ajacoc[va1[1]][va2[2]] * ajacoc[va1[2]][va2[0]] +
                                ajacoc[va1[0]][va2[2]] * ajacoc[va1[1]][va2[0]] * ajacoc[va1[2]][va2[1]] -
                                ajacoc[va1[0]][va2[2]] * ajacoc[va1[1]][va2[1]] * ajacoc[va1[2]][va2[0]] -
                                ajacoc[va1[0]][va2[1]] * ajacoc[va1[1]][va2[0]] * ajacoc[va1[2]][va2[2]] -
                                ajacoc[va1[0]][va2[0]] * ajacoc[va1[1]][va2[2]] * ajacoc[va1[2]][va2[1]]) / det;
                }
            }
            // temp2 = bloc·ajacoc⁻¹ and then temp8 = temp2·blocᵀ, the stiffness passing through
            // the internal modes.
            var temp2 = Create2DList(8, 4);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        temp2[i][j] = temp2[i][j] + bloc[i][k] * va[k][j];
                    }
                }
            }
            var temp8 = Create2DList(8, 8);
            for (int i1 = 0; i1 < 8; i1++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    for (int k1 = 0; k1 < 4; k1++)
                    {
                        temp8[i1][j1] = temp8[i1][j1] + temp2[i1][k1] * bloc[j1][k1];
                    }
                }
            }
            // Subtracting bloc·ajacoc⁻¹·blocᵀ from mloc eliminates the four internal modes, taking
            // their forces as zero, and leaves a matrix on the eight nodal degrees of freedom
            // only.
            var localK = Create2DList(8, 8);
            for (int i1 = 0; i1 < 8; i1++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    localK[i1][j1] = mloc[i1][j1] - temp8[i1][j1];
                }
            }
            return localK;
        }
        /// <summary>
        /// Diagonal vav = 0.03·eyg·vol and off-diagonals −vav/2, so each row sums to zero and three
        /// equal inputs give a zero product; e.g. eyg = 1000, vol = 2 gives vav = 60 and
        /// off-diagonals −30.
        /// </summary>
        public List<List<double>> Make_mkz(double eyg, double vol)
        {
            var mkz = Create2DList(3, 3);
            var vi = 0.03;
            var vav = vi * eyg * vol;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    mkz[i][j] = -0.5 * vav;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                mkz[i][i] = vav;
            }
            return mkz;
        }
        /// <summary>
        /// Four-entry form with vav = 0.03·eyg·t·A on the diagonal and −vav/3 elsewhere, again
        /// making each row sum to zero; e.g. vav = 90 gives off-diagonals −30.
        /// </summary>
        public List<List<double>> Make_mkz(double eyg, double t, double A)
        {
            var mkz = Create2DList(4, 4);
            var vi = 0.03;
            var vav = vi * eyg * t * A;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    mkz[i][j] = -0.3333333333333333 * vav;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                mkz[i][i] = vav;
            }
            return mkz;
        }
        /// <summary>
        /// Returns a 12×12 bending matrix for a triangle with corner coordinates read from
        /// pos[0..2] and pos passed whole to Jacobi; d is the 3×3 material matrix and t the
        /// thickness. Corner k owns indices 3k to 3k+2, so only the leading 9×9 block is written
        /// and indices 9–11 stay zero.
        /// </summary>
        public List<List<double>> Make_mkb(List<List<double>> pos, double se, double t, List<List<double>> d)
        {
            //曲げ応力パネル要素によるローカル剛性行列を作成
            //独立変数
            var mkb = Create2DList(12, 12);
            // Four sampling points from the ±0.57735 pairs, each weighted by w[i]·w[j] = 1.
            var x = new List<double> { -0.57735, 0.57735 };
            var w = new List<double> { 1, 1 };
            for (int i = 0; i < x.Count; i++)
            {
                for (int j = 0; j < x.Count; j++)
                {
                    var r = x[i];
                    var s = x[j];
                    var dn1 = Create1DList(6);
                    var dn2 = Create1DList(6);
                    // r and s derivatives of the six quadratic triangle shape functions: corners
                    // 0, 1, 2 at natural (0,0), (1,0), (0,1) and nodes 3, 4, 5 midway along edges
                    // 0–1, 1–2 and 2–0.
                    dn1[0] = -3 + 4 * r + 4 * s;
                    dn1[1] = 4 * r - 1;
                    dn1[2] = 0;
                    dn1[3] = 4 - 8 * r - 4 * s;
                    dn1[4] = 4 * s;
                    dn1[5] = -4 * s;
                    dn2[0] = -3 + 4 * r + 4 * s;
                    dn2[1] = 0;
                    dn2[2] = 4 * s - 1;
                    dn2[3] = -4 * r;
                    dn2[4] = 4 * r;
                    dn2[5] = 4 - 4 * r - 8 * s;
                    // Only gii is read from Jacobi; g1 and g2 then follow the same x and y
                    // derivative rule as bb in Make_mkp.
                    var (ga, gii, detj) = Jacobi(pos, dn1, dn2);
                    var g1 = Create1DList(6);
                    var g2 = Create1DList(6);
                    for (int k = 0; k < 6; k++)
                    {
                        g1[k] = dn1[k] * gii[0][0] + dn2[k] * gii[0][1];
                        g2[k] = dn1[k] * gii[1][0] + dn2[k] * gii[1][1];
                    }
                    var s1 = Create1DList(3);
                    var s2 = Create1DList(3);
                    var hb = Create1DList(3);
                    var hc = Create1DList(3);
                    var h1 = Create1DList(3);
                    var h2 = Create1DList(3);
                    var g22 = Create1DList(3);
                    var h12 = Create1DList(3);
                    // Edge k runs from corner k to corner k+1 mod 3, with s1, s2 its coordinate
                    // differences and hb its squared length, so a zero-length edge divides by
                    // zero. E.g. s1 = 2, s2 = 0 gives hb = 4, hc = −1, g22 = 0, h1 = 0, h2 = 0.25,
                    // h12 = −0.5.
                    for (int k = 0; k < 3; k++)
                    {
                        var l1 = k % 3;
                        var l2 = (k + 1) % 3;
                        s1[k] = pos[l1][0] - pos[l2][0];
                        s2[k] = pos[l1][1] - pos[l2][1];
                        hb[k] = s1[k] * s1[k] + s2[k] * s2[k];
                        hc[k] = -(s1[k] * s1[k]) / hb[k];
                        h1[k] = 0.75 * s1[k] * s2[k] / hb[k];
                        h2[k] = (0.25 * s1[k] * s1[k] - 0.5 * s2[k] * s2[k]) / hb[k];
                        g22[k] = -(s2[k] * s2[k]) / hb[k];
                        h12[k] = (0.25 * s2[k] * s2[k] - 0.5 * s1[k] * s1[k]) / hb[k];
                    }
                    var b1 = Create2DList(3, 3);
                    var bb1 = Create2DList(3, 3);
                    var h11 = Create2DList(3, 3);
                    var h22 = Create2DList(3, 3);
                    // For corner k, l1 is the edge leaving it and l2 the edge arriving at it; the
                    // derivatives of their midside nodes l1+3 and l2+3 are blended with the edge
                    // coefficients into that corner's rows b1, bb1, h11 and h22.
                    for (int k = 0; k < 3; k++)
                    {
                        var l1 = k % 3;
                        var l2 = (k + 2) % 3;
                        b1[k][0] = -1.5 * (g22[l1] * g1[l1 + 3] - g22[l2] * g1[l2 + 3]);
                        b1[k][1] = g1[l1] - h12[l1] * g1[l1 + 3] - h12[l2] * g1[l2 + 3];
                        b1[k][2] = h1[l1] * g1[l1 + 3] + h1[l2] * g1[l2 + 3];
                        bb1[k][0] = -1.5 * (g22[l1] * g2[l1 + 3] - g22[l2] * g2[l2 + 3]);
                        bb1[k][1] = g2[l1] - h12[l1] * g2[l1 + 3] - h12[l2] * g2[l2 + 3];
                        bb1[k][2] = h1[l1] * g2[l1 + 3] + h1[l2] * g2[l2 + 3];
                        h11[k][0] = 1.5 * (hc[l1] * g1[l1 + 3] - hc[l2] * g1[l2 + 3]);
                        h11[k][1] = h1[l1] * g1[l1 + 3] + h1[l2] * g1[l2 + 3];
                        h11[k][2] = g1[l1] - h2[l1] * g1[l1 + 3] - h2[l2] * g1[l2 + 3];
                        h22[k][0] = 1.5 * (hc[l1] * g2[l1 + 3] - hc[l2] * g2[l2 + 3]);
                        h22[k][1] = h1[l1] * g2[l1 + 3] + h1[l2] * g2[l2 + 3];
                        h22[k][2] = g2[l1] - h2[l1] * g2[l1 + 3] - h2[l2] * g2[l2 + 3];
                    }
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            // bart and bbrt stack three strain rows for corners k and l from those
                            // pieces, and xy = bartᵀ·d·bbrt is the pair's 3×3 block.
                            var bart = Create2DList(3, 3);
                            var bbrt = Create2DList(3, 3);
                            for (int m = 0; m < 3; m++)
                            {
                                bart[0][m] = -h11[k][m];
                                bart[1][m] = bb1[k][m];
                                bart[2][m] = b1[k][m] - h22[k][m];
                                bbrt[0][m] = -h11[l][m];
                                bbrt[1][m] = bb1[l][m];
                                bbrt[2][m] = b1[l][m] - h22[l][m];
                            }
                            var xt = Create2DList(3, 3);
                            for (int m = 0; m < 3; m++)
                            {
                                for (int n = 0; n < 3; n++)
                                {
                                    xt[m][n] = bart[0][m] * d[0][n] + bart[1][m] * d[1][n] + bart[2][m] * d[2][n];
                                }
                            }
                            var xy = Create2DList(3, 3);
                            for (int m = 0; m < 3; m++)
                            {
                                for (int n = 0; n < 3; n++)
                                {
                                    xy[m][n] = xt[m][0] * bbrt[0][n] + xt[m][1] * bbrt[1][n] + xt[m][2] * bbrt[2][n];
                                }
                            }
                            for (int m = 0; m < 3; m++)
                            {
                                for (int n = 0; n < 3; n++)
                                {
                                    // Block (k, l) lands at rows 3k..3k+2 and columns 3l..3l+2;
                                    // e.g. k = 1, l = 2, m = 0, n = 1 adds into mkb[3][7].
                                    var i1 = k * 3 + m;
                                    var j1 = l * 3 + n;
                                    // Each point's share is scaled by t³/12; for t = 0.2 that
                                    // factor is about 0.000667.
                                    mkb[i1][j1] += (t * t * t / 12) * w[i] * w[j] * xy[m][n];
                                }
                            }
                        }
                    }
                }
            }
            return mkb;
        }
        /// <summary>
        /// Returns a 9×9 bending matrix summed over seven sampling points, then scaled by se and
        /// with two indices of each node turned by a quarter rotation.
        /// </summary>
        public List<List<double>> Make_mkb(double eyg, double poi, double se, double[] b, double[] c, double tck)
        {
            // 曲げ応力パネル要素によるローカル剛性行列を作成

            // 剛性行列を作成するための独立変数を定義
            var mkb = Create2DList(9, 9);

            for (int i = 0; i < 7; i++)
            {
                // Point(i) supplies the weight array w, read at w[i], and the point data a that
                // Shpdd and Shpbb evaluate.
                var (w, a) = Point(i);
                var shpdd = Shpdd(eyg, poi, a, tck);
                var shpbb = Shpbb(b, c, a, se);
                // bdd = Shpdd·Shpbb (3×9), then stiffood = Shpbbᵀ·bdd (9×9), the point's Bᵀ·D·B
                // product.
                var bdd = Create2DList(3, 9);
                var stiffood = Create2DList(9, 9);
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 9; l++)
                    {
                        for (int m = 0; m < 3; m++)
                        {
                            bdd[k][l] = bdd[k][l] + shpdd[k][m] * shpbb[m][l];
                        }
                    }
                }
                for (int n = 0; n < 9; n++)
                {
                    for (int p = 0; p < 9; p++)
                    {
                        for (int q = 0; q < 3; q++)
                        {
                            stiffood[n][p] = stiffood[n][p] + shpbb[q][n] * bdd[q][p];
                        }
                    }
                }
                for (int r = 0; r < 9; r++)
                {
                    for (int s = 0; s < 9; s++)
                    {
                        mkb[r][s] = mkb[r][s] + w[i] * stiffood[r][s];
                    }
                }
            }
            // se multiplies the summed matrix once, after all seven points.
            for (int t = 0; t < 9; t++)
            {
                for (int v = 0; v < 9; v++)
                {
                    mkb[t][v] = se * mkb[t][v];
                }
            }
            // For each node the pair m1 = 1+3w, m2 = 2+3w is turned: new row m1 takes old row m2
            // and new row m2 takes minus old row m1. With the column pass below, old diagonals a
            // at (1,1) and b at (2,2) become b and a, old (1,2) entry c becomes −c at (2,1), and
            // symmetry is kept.
            for (int w = 0; w < 3; w++)
            {
                var m1 = 1 + 3 * w;
                var m2 = 2 + 3 * w;
                for (int x = 0; x < 9; x++)
                {
                    // Both values are read before either write, so neither row overwrites the
                    // other's source.
                    var tt = -mkb[m1][x];
                    var tt1 = mkb[m2][x];
                    mkb[m2][x] = tt;
                    mkb[m1][x] = tt1;
                }
            }
            // The same swap and sign applied to columns of the row-swapped matrix, completing the
            // two-sided transform.
            for (int y = 0; y < 3; y++)
            {
                var m1 = 1 + 3 * y;
                var m2 = 2 + 3 * y;
                for (int z = 0; z < 9; z++)
                {
                    var tt = -mkb[z][m1];
                    var tt1 = mkb[z][m2];
                    mkb[z][m2] = tt;
                    mkb[z][m1] = tt1;
                }
            }
            return mkb;
        }
    }
}
