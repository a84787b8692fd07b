/*
 * Holds the numeric helpers for four-node and three-node shell elements and the code that turns an
 * eigen solution into a displayed mode shape. Gth4p, Make_mkz, TransformMatrix, Trans4p and
 * StiffnessCorrection work on zero-filled nested lists from Create2DList. The element matrices use
 * six degrees of freedom per node, so a four-node element gives 24x24. Trans4p and
 * StiffnessCorrection overwrite the matrix passed to them. UpdateRender copies settings from the
 * custom attributes into the view flags, rebuilds result_points, result_lines, result_mesh and
 * modesText through DisplayModes, and then redraws, while DrawViewportWires paints those cached
 * results through DrawModes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATA;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace EEL
{
    public partial class EigenSolverComponent : GH_Component
    {
        /// <summary>
        /// Plain holder for an element number, a face flag and two sets of force and moment
        /// components. The parameterless constructor sets every field to zero.
        /// </summary>
        public class FEM_CMQ
        {
            public int ElementNo;             // 行番号
            public int direction;             // 応力の作用面（I端はI節点、J端はJ節点）の表訓（１）または裏面（２）

            public double C;                  // 軸方向力　　Central 応力

            public double M;                  // 曲げモーメント Moment
            public double Q;                  // せん断力　　　 Shearing
            public double N;                  // ねじりモーメント Normal torsioning

            public double X;                  // X方向応力
            public double Y;                  // Y方向応力
            public double Z;                  // Z方向応力

            public double MX;                 // X軸周りモーメント
            public double MY;                 // Y軸周りモーメント
            public double MZ;                 // Z軸周りモーメント

            public double C2;                  // 軸方向力　　Central 応力

            public double Q2;                  // せん断力　　　 Shearing
            public double N2;                  // ねじりモーメント Normal torsioning

            public double X2;                  // X方向応力
            public double Y2;                  // Y方向応力
            public double Z2;                  // Z方向応力

            public double MX2;                 // X軸周りモーメント
            public double MY2;                 // Y軸周りモーメント
            public double MZ2;                 // Z軸周りモーメント

            public FEM_CMQ()
            {
                ElementNo = 0;
                direction = 0;
                C = 0.0;
                M = 0.0;
                Q = 0.0;
                N = 0.0;
                X = 0.0;
                Y = 0.0;
                Z = 0.0;
                MX = 0.0;
                MY = 0.0;
                MZ = 0.0;

                C2 = 0.0;
                Q2 = 0.0;
                N2 = 0.0;
                X2 = 0.0;
                Y2 = 0.0;
                Z2 = 0.0;
                MX2 = 0.0;
                MY2 = 0.0;
                MZ2 = 0.0;
            }
            /// <summary>
            /// Fills only the first set of components; the fields ending in 2 keep the 0.0 that C#
            /// gives to class fields.
            /// </summary>
            public FEM_CMQ(int eNo, int dir, double c, double m, double q, double n, double x, double y, double z, double mx, double my, double mz)
            {
                ElementNo = eNo;
                direction = dir;
                C = c;
                M = m;
                Q = q;
                N = n;
                X = x;
                Y = y;
                Z = z;
                MX = mx;
                MY = my;
                MZ = mz;
            }
            public FEM_CMQ(int eNo, int dir, double c, double m, double q, double n, double x, double y, double z, double mx, double my, double mz, 
                                             double c2, double q2, double n2, double x2, double y2, double z2, double mx2, double my2, double mz2)
            {
                ElementNo = eNo;
                direction = dir;
                C = c;
                M = m;
                Q = q;
                N = n;
                X = x;
                Y = y;
                Z = z;
                MX = mx;
                MY = my;
                MZ = mz;

                C2 = c2;
                Q2 = q2;
                N2 = n2;
                X2 = x2;
                Y2 = y2;
                Z2 = z2;
                MX2 = mx2;
                MY2 = my2;
                MZ2 = mz2;
            }
        }

        /// <summary>
        /// Scatters per-node blocks into a 24x24 matrix with six slots per node: slots 0–1 from pmx
        /// (indexed 2i+k, so pmx must be at least 8x8), slots 2–4 from bmx (indexed 3i+k, at least
        /// 12x12) and slot 5 from zmx (at least 4x4). Every node pair (i,j) is copied and all other
        /// entries stay zero. Example for i=1, j=2: pmx[2][5] goes to hmx[6][13], bmx[3][6] to
        /// hmx[8][14], and zmx[1][2] to hmx[11][17].
        /// </summary>
        public List<List<double>> Gth4p(List<List<double>> pmx, List<List<double>> bmx, List<List<double>> zmx)
        {
            // pmx         2x2 の面内剛性マトリクス
            // bmx         3x3 の曲げ剛性マトリクス
            // zmx         1x1 の面内・曲げへの簡易付加項
            List<List<double>> hmx = Create2DList(24, 24);        // 24 x 24 で生成

            for (int i = 0; i < 4; i++)           // 節点要素選択（１個）
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 2; k++)       // 面内剛性（２x２）要素選択
                    {
                        for (int m = 0; m < 2; m++)
                        {
                            hmx[6 * i + k][6 * j + m] = pmx[2 * i + k][2 * j + m];
                        }
                    }
                    for (int k = 0; k < 3; k++)        // 曲げ剛性（３x３）要素選択
                    {
                        for (int m = 0; m < 3; m++)
                        {
                            hmx[6 * i + 2 + k][6 * j + 2 + m] = bmx[3 * i + k][3 * j + m];
                        }
                    }
                    hmx[6 * i + 5][6 * j + 5] = zmx[i][j];            // 曲げ剛性（3x3)の一個抽出
                }
            }
            return hmx;
        }
        /// <summary>
        /// Returns trᵀ·em·tr. The first pass builds em·tr in mtmp and the second forms trᵀ·mtmp by
        /// reading tr[k][i]. The result is written back into em, so the caller's matrix is replaced
        /// and the returned list is the same object. mtmp must be finished before em is
        /// overwritten, because the first pass still reads em.
        /// </summary>
        public List<List<double>> Trans4p(List<List<double>> em, List<List<double>> tr)
        {

            // 全体剛性に just multiply
            List<List<double>> mtmp = Create2DList(24, 24);

            for (int i = 0; i < 24; i++) //前側トランス剛性（2行目）  EM X TR -> memo24
            {
                for (int j = 0; j < 24; j++)
                {
                    double wa = 0.0;
                    for (int k = 0; k < 24; k++)
                    {
                        wa += em[i][k] * tr[k][j];
                    }
                    mtmp[i][j] = wa;
                }
            }
            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 24; j++)
                {
                    double wa = 0.0;
                    for (int k = 0; k < 24; k++)
                    {
                        wa += tr[k][i] * mtmp[k][j];
                    }
                    em[i][j] = wa;
                }
            }
            return em;
        }
        /// <summary>
        /// Builds a 3x3 coupling block with vv on the diagonal and -0.5·vv off it, where vv =
        /// 0.03·eyg·vol. Each row sums to zero, so an equal value at all three nodes produces no
        /// force. Example: eyg=1000 and vol=2 give vv=60, which puts 60 on the diagonal and -30
        /// elsewhere.
        /// </summary>
        public List<List<double>> Make_mkz(double eyg, double vol)  // ３節点シェルの剛性成分作成
        {

            List<List<double>> mtmp = Create2DList(3, 3);           //  [0,3][0,3]

            // 要素の上下剛性率を仮定
            double et = 0.03;

            // 要素体積
            double vv = et * eyg * vol;

            // This loop also writes the diagonal, so it must run before the diagonal loop below
            // sets those entries to vv.
            for (int i = 0; i < 3; i++)         // 非対角
            {
                for (int j = 0; j < 3; j++)
                {
                    mtmp[i][j] = -0.5 * vv;
                }
            }

            for (int i = 0; i < 3; i++)         // 対角
            {
                mtmp[i][i] = vv;
            }
            return mtmp;
        }
        /// <summary>
        /// Four-node form of the same block, with -vv/3 off the diagonal so each row again sums to
        /// zero (vv - 3·vv/3). Example: eyg=1000, t=0.1 and A=2 give vv=6, which puts 6 on the
        /// diagonal and -2 elsewhere.
        /// </summary>
        public List<List<double>> Make_mkz(double eyg, double t, double A)  // ４節点シェルの剛性成分作成
        {
            List<List<double>> mtmp = Create2DList(4, 4);           //  [0,3][0,3]

            // 要素の上下剛性率を仮定
            double et = 0.03;

            // 要素体積
            double vv = et * eyg * t * A;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    mtmp[i][j] = -1.0 / 3.0 * vv;

                }
            }

            for (int i = 0; i < 4; i++)
            {
                mtmp[i][i] = vv;
            }
            return mtmp;
        }
        /// <summary>
        /// Builds a local frame for a triangle and returns it with the triangle area. e1 points
        /// from node1 to node2. e3 is the normalised cross product r13 × r21, whose length is twice
        /// the area, so se is the area. e2 = e3 × e1. The rows e1, e2 and e3 are repeated in six
        /// diagonal 3x3 blocks, giving 18x18. Example: nodes (0,0,0), (2,0,0) and (0,1,0) give
        /// e1=(1,0,0), e3=(0,0,1), e2=(0,1,0) and se=1. Coincident or collinear nodes make a
        /// divisor zero, so the components become NaN or infinite.
        /// </summary>
        public (List<List<double>>, double) TransformMatrix(double[] node1, double[] node2, double[] node3)   // ３角形要素のトランス部分
        {
            //物理座標値定義(node1,node2,node3)から座標変換行列作る

            // 座標変換行列作成
            List<List<double>> tr = Create2DList(18, 18);            // 6節点要素：18ｘ18

            double[] r32 = new double[3];
            double[] r13 = new double[3];
            double[] r21 = new double[3];

            double[] e1, e3, e2;

            double r21_norm, se;

            for (int i = 0; i < 3; i++)
            {
                r32[i] = node3[i] - node2[i];
                r13[i] = node1[i] - node3[i];
                r21[i] = node2[i] - node1[i];        //  節点1-2
            }

            // CALC e1 ************************************************************************
            r21_norm = Math.Sqrt(r21[0] * r21[0] + r21[1] * r21[1] + r21[2] * r21[2]);

            e1 = r21.Select(x => x / r21_norm).ToArray();

            // CALC e3 ************************************************************************
            double[] e3c = new double[3];
            e3c[0] = -r21[1] * r13[2] + r13[1] * r21[2];
            e3c[1] = -r21[2] * r13[0] + r13[2] * r21[0];
            e3c[2] = -r21[0] * r13[1] + r13[0] * r21[1];

            // e3 cross = e1 cross * r13  // →　e3c / ( 2 x 面積(se) )
            se = Math.Sqrt(e3c[0] * e3c[0] + e3c[1] * e3c[1] + e3c[2] * e3c[2]) * 0.5;
            // Dividing by 2·se is the same as dividing by the length of e3c, which makes e3 a unit
            // vector.
            e3 = e3c.Select(x => x / (se * 2)).ToArray();

            // e2 (cross e1 e3)  //  →　e2       = e3 CROSS e1
            e2 = new double[3];
            e2[0] = e3[1] * e1[2] - e1[1] * e3[2];
            e2[1] = e3[2] * e1[0] - e1[2] * e3[0];
            e2[2] = e3[0] * e1[1] - e1[0] * e3[1];

            List<double[]> tlab = new List<double[]>() { e1, e2, e3 };

            for (int i = 0; i < 6; i++)      // 高さ方向
            {
                for (int j = 0; j < 3; j++)      // 行　e1
                {
                    for (int k = 0; k < 3; k++)      // 列　e1
                    {
                        int tmp_j = 3 * i + j;
                        int tmp_k = 3 * i + k;
                        tr[tmp_j][tmp_k] = tlab[j][k];

                    }
                }
            }
            return (tr, se);
        }
        /// <summary>
        /// Builds a local frame for a quadrilateral. A runs from the midpoint of edge 4–1 to the
        /// midpoint of edge 2–3, and B runs from the midpoint of edge 1–2 to the midpoint of edge
        /// 3–4. e1 is A normalised and e3 is A × B normalised. A and B need not be perpendicular,
        /// so e2 is rebuilt as e3 × e1. Eight 3x3 blocks fill the 24x24 matrix. Example: the unit
        /// square (0,0,0), (1,0,0), (1,1,0), (0,1,0) gives A=(1,0,0), B=(0,1,0), e1=(1,0,0),
        /// e2=(0,1,0) and e3=(0,0,1).
        /// </summary>
        public List<List<double>> TransformMatrix(double[] node1, double[] node2, double[] node3, double[] node4)    // ４角形要素のトランス部分
        {
            //物理座標値定義(node1,node2,node3,node4)から座標変換行列作る
            // 座標変換行列作成
            List<List<double>> tr = Create2DList(24, 24);            // ４角形要素トランス行列

            int[] di = new int[3] { 0, 1, 2 };   // x,y,z座標いずれか、d

            //collect initial vector
            List<double> c12 = di.Select(x => (node1[x] + node2[x]) / 2.0).ToList();
            List<double> c23 = di.Select(x => (node2[x] + node3[x]) / 2.0).ToList();
            List<double> c34 = di.Select(x => (node3[x] + node4[x]) / 2.0).ToList();
            List<double> c41 = di.Select(x => (node4[x] + node1[x]) / 2.0).ToList();

            //prepare data for e3
            List<double> A = di.Select(x => c23[x] - c41[x]).ToList();
            double detA = Math.Sqrt(A[0] * A[0] + A[1] * A[1] + A[2] * A[2]);
            List<double> e1 = di.Select(x => A[x] / detA).ToList();
            List<double> B = di.Select(x => c34[x] - c12[x]).ToList();

            //e3 construction
            double abB = Math.Sqrt(Math.Pow(A[1] * B[2] - B[1] * A[2], 2) + Math.Pow(A[2] * B[0] - B[2] * A[0], 2) + Math.Pow(A[0] * B[1] - B[0] * A[1], 2));

            //prepare data
            List<double> e3 = Create1DList(3);
            e3[0] = (A[1] * B[2] - B[1] * A[2]) / abB;
            e3[1] = (A[2] * B[0] - B[2] * A[0]) / abB;
            e3[2] = (A[0] * B[1] - B[0] * A[1]) / abB;

            //matrix output
            List<double> e2 = Create1DList(3);
            e2[0] = e3[1] * e1[2] - e1[1] * e3[2];
            e2[1] = e3[2] * e1[0] - e1[2] * e3[0];
            e2[2] = e3[0] * e1[1] - e1[0] * e3[1];
            // Rows are e1, e2, e3, so multiplying by this block maps global components into local
            // ones.
            List<List<double>> tlab = new List<List<double>>() { e1, e2, e3};
            // fill TR
            for (int i = 0; i < 8; i++)
            {
                for (int l = 0; l < 3; l++)      // e1
                {
                    for (int m = 0; m < 3; m++)      // e1
                    {
                        int j = 3 * i + l;
                        int k = 3 * i + m;
                        tr[j][k] = tlab[l][m];
                    }
                }
            }

            return tr;
        }
        /// <summary>
        /// Puts node1 at the local origin, where row 0 stays zero. Rows 1 and 2 hold the local u
        /// and v of node2 and node3, found by projecting their offsets from node1 onto the first
        /// two rows of tr. With the triangle example above, the rows are (0,0), (2,0) and (0,1).
        /// </summary>
        public List<List<double>> Position(double[] node1, double[] node2, double[] node3, List<List<double>> tr)       // ３角形要素の局所位置計算
        {

            List<List<double>> puv = Create2DList(3, 2);

            for (int k = 0; k < 2; k++)            //  UVの順で計算
            {
                double wa = 0.0;
                double wb = 0.0;
                for (int i = 0; i < 3; i++)
                {
                    wa += tr[k][i] * (node2[i] - node1[i]);
                    wb += tr[k][i] * (node3[i] - node1[i]);
                }
                puv[1][k] = wa;
                puv[2][k] = wb;
            }
            return puv;

        }
        /// <summary>
        /// Projects each node's offset from the centroid g0 onto all three rows of tr, giving a 4x3
        /// table of local x, y and z. z is nonzero only when the quad is not flat. Example: for the
        /// unit square, g0=(0.5,0.5,0) and node1 maps to (-0.5,-0.5,0).
        /// </summary>
        public List<List<double>> Position(double[] node1, double[] node2, double[] node3, double[] node4, List<List<double>> tr)     // ４角形要素の局所位置計算
        {
            List<double> g0 = new int[] { 0, 1, 2 }.Select(x => (node1[x] + node2[x] + node3[x] + node4[x]) / 4).ToList();
            List<double[]> A = new List<double[]>() { node1, node2, node3, node4};

            List<List<double>> Apos = Create2DList(4, 3);
            for (int k = 0; k < 4; k++) { 
                for (int i = 0; i < 3; i++) 
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Accumulating with += works only because Create2DList starts every entry
                        // at 0.0.
                        Apos[k][i] += (A[k][j] - g0[j]) * tr[i][j];
                    }
                }
            }

            return Apos;

        }
        /// <summary>
        /// Wraps an index that runs past n back to the start: for n=2, i=3 gives 0, i=4 gives 1,
        /// and i≤2 is returned unchanged.
        /// </summary>
        public int Isift(int n, int i)        // 行列の計算を簡易化
        {
            int hi = (i > n) ? i - n - 1 : i;

            return hi;
        }
        /// <summary>
        /// Returns tck times the sum of the first three weights, which equals tck when they sum to
        /// 1. Example: {0.2,0.3,0.5} with tck=0.1 gives 0.1.
        /// </summary>
        public double f_tck(double[] al, double tck)     // 要素厚さ（別定義関数）
        {
            double hv = tck * al[0] + tck * al[1] + tck * al[2];
            return hv;
        }
        public double mkvol(double tck, double se)       // 要素体積  
        {
            return tck * se;
        }
        /// <summary>
        /// Takes the thickness as the absolute third coordinate of the first position row and finds
        /// the edge lengths 1–2, 2–3, 3–4 and 4–1. It then builds rev, which is the identity plus
        /// couplings from the third slot of each node (rows 2, 8, 14, 20) to the first two slots of
        /// neighbouring nodes, each of size tck/(2·edge length). Finally it replaces em with
        /// revᵀ·em·rev. Example: tck=0.1 and l1=2 give rev[2][0]=0.025. When tck is 0, rev is the
        /// identity and em is unchanged. A zero edge length makes the entries infinite.
        /// </summary>
        public void StiffnessCorrection(List<List<double>> em, List<List<double>> pos, int node1id, int node2id, int node3id, int node4id)      // 要素剛性マトリクス --> 剛性修正項
        {
            double tck = Math.Abs(pos[0][2]);

            // 節点間距離
            double l1 = Math.Sqrt(Math.Pow((pos[0][0] - pos[1][0]), 2) + Math.Pow((pos[0][1] - pos[1][1]), 2) + Math.Pow((pos[0][2] - pos[1][2]), 2));
            double l2 = Math.Sqrt(Math.Pow((pos[1][0] - pos[2][0]), 2) + Math.Pow((pos[1][1] - pos[2][1]), 2) + Math.Pow((pos[1][2] - pos[2][2]), 2));
            double l3 = Math.Sqrt(Math.Pow((pos[2][0] - pos[3][0]), 2) + Math.Pow((pos[2][1] - pos[3][1]), 2) + Math.Pow((pos[2][2] - pos[3][2]), 2));
            double l4 = Math.Sqrt(Math.Pow((pos[3][0] - pos[0][0]), 2) + Math.Pow((pos[3][1] - pos[0][1]), 2) + Math.Pow((pos[3][2] - pos[0][2]), 2));

            // 局所剛性項のうち回転項を無くす
            // 参考文献：IMPLEMENTATION OF MITC4 SHELL ELEMENT SHALLOW\u2010SHELL ANALYSIS AND PATCH TEST 
            List<List<double>> rev = Create2DList(24, 24);
            for (int i = 0; i < 24; i++)   // 前側トランス剛性（1行目）
            {
                for (int j = 0; j < 24; j++)
                {
                    if (i == j) { rev[i][j] = 1; };
                }
            }
            rev[2][0] = tck / 2 / l1;
            rev[2][1] = tck / 2 / l4;
            rev[2][6] = tck / 2 / l1;
            rev[2][19] = tck / 2 / l4;
            rev[8][0] = -tck / 2 / l1;
            rev[8][6] = -tck / 2 / l1;
            rev[8][7] = tck / 2 / l2;
            rev[8][13] = tck / 2 / l2;
            rev[14][7] = -tck / 2 / l2;
            rev[14][12] = -tck / 2 / l3;
            rev[14][13] = -tck / 2 / l2;
            rev[14][18] = -tck / 2 / l3;
            rev[20][1] = -tck / 2 / l4;
            rev[20][12] = tck / 2 / l3;
            rev[20][18] = tck / 2 / l3;
            rev[20][19] = -tck / 2 / l4;

            List<List<double>>  em1 = Create2DList(24, 24);
            // First pass forms revᵀ·em by reading rev[k][i]. The result goes into em1 because em
            // is still needed as input.
            for (int i = 0; i < 24; i++)   // 前側トランス剛性（1行目）
            {
                for (int j = 0; j < 24; j++)
                {
                    double wa = 0;
                    for (int k = 0; k < 24; k++)
                    {
                        wa += rev[k][i] * em[k][j];
                    }
                    em1[i][j] = wa;
                }
            }
            // Second pass multiplies em1 by rev and writes the product back into the caller's em.
            for (int i = 0; i < 24; i++)   // 前側トランス剛性（1行目）
            {
                for (int j = 0; j < 24; j++)
                {
                    double wa = 0;
                    for (int k = 0; k < 24; k++)
                    {
                        wa += em1[i][k] * rev[k][j];
                    }
                    em[i][j] = wa;
                }
            }
        }
        // List Create
        private List<double> Create1DList(int d1)
        {
            // Returns d1 zeros; d1 = 0 gives an empty list.
            List<double> tmp = new List<double>();

            for (int i = 0; i < d1; i++)
            {
                tmp.Add(0.0);
            }

            return tmp;
        }
        /// <summary>
        /// Each row is a separate list, so writing into one row never changes another. The matrix
        /// helpers above rely on every entry starting at 0.0.
        /// </summary>
        private List<List<double>> Create2DList(int d1, int d2)
        {
            List<List<double>> tmp = new List<List<double>>();

            for (int i = 0; i < d1; i++)
            {
                List<double> tmp2 = new List<double>();
                for (int j = 0; j < d2; j++)
                {
                    tmp2.Add(0.0);
                }
                tmp.Add(tmp2);
            }
            return tmp;
        }

        protected override System.Drawing.Bitmap Icon { get { return EEL.Properties.Resources.EEL_EigenSolver; } }     //アイコンを呼び出し
        /// <summary>
        /// Grasshopper identifies the component type by this value, so it must stay fixed for saved
        /// definitions to load.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("6ACE8EE8-33CC-4D74-8AA3-82C56DD75FFB"); }
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Stores the custom attributes in the base field and also in the typed attributes field,
        /// so the other methods reach Condition and ResultRadioChecked without casting.
        /// </summary>
        public override void CreateAttributes()
        {
            m_attributes = new EigenSolverComponentCustomAttributes(this);
            attributes = (EigenSolverComponentCustomAttributes)m_attributes;
        }

        /// <summary>
        /// Copies the node count and mode count into the attributes' condition. When there are
        /// nodes, it rebuilds the eigenvalue list with three values per EigenValues branch and the
        /// vector list with six values per EigenVectors branch. Clearing first keeps repeated calls
        /// from piling up entries. With zero nodes the previous lists are kept. Each branch must
        /// hold at least three or six items respectively.
        /// </summary>
        public void ExportDataGrid()               // FemComponentへの結果持ち出し
        {
            if (this.m_attributes is EigenSolverComponentCustomAttributes)
            {
                this.attributes = (EigenSolverComponentCustomAttributes)this.m_attributes;
                FEMEigenCondition fc = attributes.Condition;
                fc.NodeCount = data.nNode;
                fc.ModesCount = NModes;

                if (data.nNode > 0)
                {
                    fc.EigenValues.Clear();
                    for (int k = 0; k < EigenValues.BranchCount; k++)
                    {
                        List<double> tmp = EigenValues.Branch(k);
                        fc.EigenValues.Add(new ValuePair3<double, double, double>(tmp[0], tmp[1], tmp[2]));
                    }
                    fc.EigenVectorsValues.Clear();
                    for (int k = 0; k < EigenVectors.BranchCount; k++)
                    {
                        List<double> tmp = EigenVectors.Branch(k);
                        fc.EigenVectorsValues.Add(new ValuePair6<double, double, double, double, double, double>(tmp[0], tmp[1], tmp[2], tmp[3], tmp[4], tmp[5]));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every display cache for the mode numbered DisplayModeNo, which is 1-based, so
        /// branch index DisplayModeNo-1 is read.
        /// </summary>
        public void DisplayModes()
        {
            result_points.Clear();
            result_lines.Clear();
            result_mesh = new Mesh();
            modesText.Clear();

            double tx = 0.0;
            double ty = 0.0;
            double tz = 0.0;

            // Example: base 1 and factor 2 give a ratio of 2. Dividing by 1.0 leaves the value
            // unchanged.
            modesDisplayRatio = attributes.Condition.eigenModesDisplayBaseValue * attributes.Condition.eigenModesDisplayFactor / 1.0;
            modesFontSize = attributes.Condition.eigenModesFontSize;
            modesDigits = attributes.Condition.eigenModesDigits;

            double max_strain = 0.0;

            //計算
            for (int i = 0; i < data.nNode; i++)
            {
                // Tree path {mode, node} selects that node's component list for the chosen mode.
                List<double> dp = EigenVectors.Branch(new int[2] { DisplayModeNo - 1, i });

                double texx = 0.0;
                double texy = 0.0;
                double texz = 0.0;

                // X
                if (DX_view || DXY_view || DXZ_view || DXYZ_view)
                {
                    texx = dp[0];
                }
                // Y
                if (DY_view || DXY_view || DYZ_view || DXYZ_view)
                {
                    texy = dp[1];
                }
                // Z
                if (DZ_view || DXZ_view || DYZ_view || DXYZ_view)
                {
                    texz = dp[2];
                }

                // The magnitude uses only the components the active view flags select, so the
                // labels and the scaling change with the view. Example: XY view with dp=(3,4,9)
                // gives 5.
                double max_strain_tmp = Math.Sqrt(texx * texx + texy * texy + texz * texz);
                if (max_strain < max_strain_tmp) { max_strain = max_strain_tmp; }
                string s = Math.Round(max_strain_tmp, modesDigits).ToString();
                modesText.Add(s);
            }

            //表示形状の計算
            for (int i = 0; i < data.nNode; i++)
            {
                List<double> dp = EigenVectors.Branch(new int[2] { DisplayModeNo - 1, i });
                tx = 0.0;
                ty = 0.0;
                tz = 0.0;

                tx = tx + data.nodes[i].X;
                ty = ty + data.nodes[i].Y;
                tz = tz + data.nodes[i].Z;

                // X
                if (DX_view || DXY_view || DXZ_view || DXYZ_view)
                {
                    // A maximum below 0.01 is replaced by 1.0, so very small modes are drawn at
                    // ratio times their raw values instead of being blown up to full size. The
                    // replacement persists for the remaining nodes.
                    if(max_strain < 0.01)
                    {
                        max_strain = 1.0;
                    }
                    if (max_strain != 0.0)
                    {
                        tx = tx + dp[0] / max_strain * modesDisplayRatio;
                    }
                }
                // Y
                if (DY_view || DXY_view || DYZ_view || DXYZ_view)
                {
                    if (max_strain < 0.01)
                    {
                        max_strain = 1.0;
                    }
                    if (max_strain != 0.0)
                    {
                        ty = ty + dp[1] / max_strain * modesDisplayRatio;
                    }
                }
                // Z
                if (DZ_view || DXZ_view || DYZ_view || DXYZ_view)
                {
                    if (max_strain < 0.01)
                    {
                        max_strain = 1.0;
                    }
                    if (max_strain != 0.0)
                    {
                        tz = tz + dp[2] / max_strain * modesDisplayRatio;
                    }
                }
                result_points.Add(new Point3d(tx, ty, tz));
            }

            //要素番号順で格納
            for (int i = 0; i < data.nElement; i++)
            {
                int j = data.elements[i].I;
                int k = data.elements[i].J;

                result_lines.Add(new Line(result_points[j], result_points[k]));
            }

            for (int i = 0; i < data.meshelements.Count; i++)
            {
                // indexD of -1 marks a three-node face. Every other value is read as a fourth
                // vertex index.
                if (data.meshelements[i].indexD == -1)
                {
                    Mesh mesh_tmp = new Mesh();
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexA]);
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexB]);
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexC]);

                    mesh_tmp.Faces.AddFace(0, 1, 2);
                    result_mesh.Append(mesh_tmp);
                }
                else
                {
                    Mesh mesh_tmp = new Mesh();
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexA]);
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexB]);
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexC]);
                    mesh_tmp.Vertices.Add(result_points[data.meshelements[i].indexD]);

                    mesh_tmp.Faces.AddFace(0, 1, 2, 3);
                    result_mesh.Append(mesh_tmp);
                }
            }
        }
        /// <summary>
        /// Draws nothing unless at least one direction flag is on. Lines use a 2-pixel black pen
        /// and the mesh is drawn as black wires.
        /// </summary>
        public void DrawModes(IGH_PreviewArgs args, List<Line> lines, Mesh mesh)
        {
            if (DX_view || DY_view || DZ_view || DXY_view || DXZ_view || DYZ_view || DXYZ_view)
            {
                // 線を描写
                int penWidth = 2;
                for (int i = 0; i < lines.Count; i++)
                {
                    args.Display.DrawLine(lines[i], System.Drawing.Color.Black, penWidth);
                }
                args.Display.DrawMeshWires(mesh, System.Drawing.Color.Black);

                if (Value_view)
                {
                    Plane service_plane;
                    // Text is laid in a plane parallel to the far frustum plane, so the tags face
                    // the viewer. Only the origin is moved for each node.
                    args.Viewport.GetFrustumFarPlane(out service_plane);

                    //　TAGを描写

                    for (int i = 0; i < data.nodes.Count; i++)
                    {
                        // 変形前後のライン（点線）表示
                        Line L = new Line(points[i], result_points[i]);
                        args.Display.DrawDottedLine(L, System.Drawing.Color.Black);

                        Point3d TagO = new Point3d(result_points[i]);

                        string TagString = modesText[i];

                        //表示位置の点に最も近いワールド ユークリッド ポイントのスケール ファクターを返します。
                        double Scale;
                        args.Viewport.GetWorldToScreenScale(TagO, out Scale);
                        // 文字の大きさを調整
                        double fnt_high = modesFontSize / Scale;
                        service_plane.Origin = TagO;
                        Rhino.Display.Text3d TagClass = new Rhino.Display.Text3d(TagString, service_plane, fnt_high);      //　Text3d組み立て

                        args.Display.Draw3dText(TagClass, System.Drawing.Color.Black);
                        // Each Text3d is disposed right after drawing because a new one is built
                        // for every node on every redraw.
                        TagClass.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Reads the display settings and the eight radio states from the attributes, in the order
        /// X, Y, Z, XY, XZ, YZ, XYZ, values. It then rebuilds the cached geometry and redraws the
        /// active Rhino document so the change shows at once.
        /// </summary>
        public void UpdateRender()
        {
            
            modesDisplayRatio = attributes.Condition.eigenModesDisplayBaseValue * attributes.Condition.eigenModesDisplayFactor;
            modesFontSize = attributes.Condition.eigenModesFontSize;
            modesDigits = attributes.Condition.eigenModesDigits;
            DX_view = attributes.ResultRadioChecked[0];
            DY_view = attributes.ResultRadioChecked[1];
            DZ_view = attributes.ResultRadioChecked[2];
            DXY_view = attributes.ResultRadioChecked[3];
            DXZ_view = attributes.ResultRadioChecked[4];
            DYZ_view = attributes.ResultRadioChecked[5];
            DXYZ_view = attributes.ResultRadioChecked[6];
            Value_view = attributes.ResultRadioChecked[7];

            this.DisplayModes();

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Skips drawing when the component is hidden and not selected, or when it is locked.
            if (((Hidden) && (!Attributes.Selected)) || Locked)
                return;
            DrawModes(args, this.result_lines, this.result_mesh);
        }
    }
}
