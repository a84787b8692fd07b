/*
 * Builds the transformation matrices for each member and the short axis lines that show each
 * member's local coordinate system. For beam, joint and spring members it takes the direction from
 * the two end nodes and passes the derived values to Make_t, which fills T, Tjoint or Tspring;
 * these lists are then stored on data. Beam and spring axes start at the member midpoint: the
 * midpoint is moved len along one local axis and mapped back with Trans() of the same matrix. Mesh
 * elements get their axes directly from node geometry, and every axis line goes into Xcordinate,
 * Ycordinate and Zcordinate, which are assigned to data at the end.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using MATRIX;
using System.Linq;

namespace EEL
{
    /// <summary>
    /// 座標軸描画プログラム
    /// 表示ON/OFFコンポーネント
    /// </summary>
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// 座標軸を作りLineに入れる 各成分
        /// </summary>
        public void DrawCordinate()
        {
            // The display loops below read T[k] and Tspring[k] by member index, so these lists are
            // emptied before Make_t fills them again.
            T.Clear();
            Tjoint.Clear();
            Tspring.Clear();

            // The axis line lists are rebuilt from scratch in member order: beams first, then
            // springs, then mesh elements.
            Xcordinate.Clear();
            Ycordinate.Clear();
            Zcordinate.Clear();
            //仮成分
            int i, j, k;
            // Scratch values shared by the three member loops: dx2, dy2 and dz2 are the
            // differences from end i to end j, ds is their length, and cxy is the length of the
            // projection onto the XY plane.
            double dx2;
            double dy2;
            double dz2;
            double ds2;
            double ds;
            double rlyz;//cosθ
            double rlxy;//sinθ
            double cxz;
            double cxy;
            // Offset used for every beam and spring axis; mesh axes further down are not scaled by
            // it.
            double len=co_length*5;//参考：ノード作成時の最大半径とあわせている
            //Matrix 
            MATRIX.Matrix oldPoint = new MATRIX.Matrix(3, 1);
            // Column vectors and a 3×3 matrix reused in every iteration: fromPoint and toPoint
            // hold the end nodes, oldPoint their midpoint, AfterPoint that midpoint after T[k] is
            // applied, and ATrans the mapped-back end of the axis line.
            MATRIX.Matrix fromPoint = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix toPoint = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix AfterPoint = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix ATrans = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix Ttrans = new MATRIX.Matrix(3, 3);
            //Rgでの計算
            Point3d rgAptr;
            // Point3d is a value type, so each new Line takes the coordinates as they are at the
            // call, which lets these two points be reused for every line.
            rgAptr = new Point3d();
            Point3d rgBptr;
            rgBptr = new Point3d();

            //①梁メンバ
            //座標配列作成

            for (k = 0; k < data.elements.Count; k++)
            {
                i = data.elements[k].I;//Iは始点iの番号を呼び出し
                j = data.elements[k].J;//Jは終点jの番号を呼び出し

                dx2 = data.nodes[j].X - data.nodes[i].X;
                dy2 = data.nodes[j].Y - data.nodes[i].Y;
                dz2 = data.nodes[j].Z - data.nodes[i].Z;

                // ds is the member length; with coincident end nodes it is 0 and both ratios below
                // become NaN.
                ds2 = dx2 * dx2 + dy2 * dy2 + dz2 * dz2;
                ds = Math.Sqrt(ds2);
                cxz = dx2 * dx2 + dy2 * dy2;//2乗して足し算してから、平方根してる 
                cxy = Math.Sqrt(cxz);

                // Example: a difference of (3, 4, 0) gives ds = 5 and cxy = 5, so rlyz = 1 and
                // rlxy = 0; a vertical (0, 0, 2) gives cxy = 0, rlyz = 0 and rlxy = 1.
                rlyz = cxy / ds;//単位化したベクトルのcos
                rlxy = dz2 / ds;

                // Make_t gets the raw components, the ratios, the member index and the member's
                // RotateAxis, and writes into T through ref; the drawing loops depend on T[k]
                // belonging to data.elements[k].
                Make_t(dx2, dy2, dz2, ds, cxy, rlyz, rlxy, k,data.elements[k].RotateAxis, ref T);

            }
            // The beam matrices are stored on data before any axis is drawn.
            data.Tcompo = T;

            // Joint members use their own node list, data.jointNodes, and are bounded by
            // data.nJointElement; they get matrices here but no axis lines are drawn for them in
            // this method.
            for (k = 0; k < data.nJointElement; k++)
            {
                i = data.jointElements[k].I;//Iは始点iの番号を呼び出し
                j = data.jointElements[k].J;//Jは終点jの番号を呼び出し

                dx2 = data.jointNodes[j].X - data.jointNodes[i].X;
                dy2 = data.jointNodes[j].Y - data.jointNodes[i].Y;
                dz2 = data.jointNodes[j].Z - data.jointNodes[i].Z;

                ds2 = dx2 * dx2 + dy2 * dy2 + dz2 * dz2;
                ds = Math.Sqrt(ds2);
                cxz = dx2 * dx2 + dy2 * dy2;
                cxy = Math.Sqrt(cxz);
                
                rlyz = cxy / ds;
                rlxy = dz2 / ds;

                // Same derivation as for beams, written into Tjoint.
                Make_t(dx2, dy2, dz2, ds, cxy, rlyz, rlxy, k,data.jointElements[k].RotateAxis, ref Tjoint);
            }
            data.TcompoJoint = Tjoint;

            // Springs are bounded by data.nSpring but take their end coordinates from data.nodes,
            // the same node list the beams use.
            for (k = 0; k < data.nSpring; k++)
            {
                i = data.springelements[k].I;
                j = data.springelements[k].J;

                dx2 = data.nodes[j].X - data.nodes[i].X;
                dy2 = data.nodes[j].Y - data.nodes[i].Y;
                dz2 = data.nodes[j].Z - data.nodes[i].Z;

                ds2 = dx2 * dx2 + dy2 * dy2 + dz2 * dz2;
                ds = Math.Sqrt(ds2);
                cxz = dx2 * dx2 + dy2 * dy2;
                cxy = Math.Sqrt(cxz);

                rlyz = cxy / ds;//単位化したベクトルのcos
                rlxy = dz2 / ds;

                // Tspring is read back as Tspring[k] in the spring drawing loops.
                Make_t(dx2, dy2, dz2, ds, cxy, rlyz, rlxy, k,data.springelements[k].RotateAxis, ref Tspring);
            }
            data.TcompoSpring = Tspring;

            //②部材表示 梁部材
            
            for (k = 0; k < data.elements.Count; k++)
            {
                // This pass draws the local x axis of each beam; the next two passes repeat the
                // same midpoint setup for the y and z axes.
                i = data.elements[k].I;
                j = data.elements[k].J;

                //標示部材i,jの各節点の座標位置
                fromPoint[0, 0] = data.nodes[i].X;
                fromPoint[1, 0] = data.nodes[i].Y;
                fromPoint[2, 0] = data.nodes[i].Z;

                toPoint[0, 0] = data.nodes[j].X;
                toPoint[1, 0] = data.nodes[j].Y;
                toPoint[2, 0] = data.nodes[j].Z;

                //接点間の中点oldPointを取り、
                //それをローカル座標系にする
                oldPoint[0, 0] = (fromPoint[0, 0] + toPoint[0, 0]) / 2;//X方向に作図
                // Example: nodes at (0, 0, 0) and (4, 2, 0) give a midpoint oldPoint of (2, 1, 0).
                oldPoint[1, 0] = (fromPoint[1, 0] + toPoint[1, 0]) / 2;
                oldPoint[2, 0] = (fromPoint[2, 0] + toPoint[2, 0]) / 2;

                //中点の局所座標系
                AfterPoint = T[k] * oldPoint;

                //ローカル座標系の中点+コーディネートサイズの数値
                AfterPoint[0, 0] = AfterPoint[0, 0] + len;

                //コーディネートのサイズの数値をもとに2つの座標系をかける
                Ttrans = T[k];
                // The point shifted by len along local x is mapped back with Trans() of the same
                // member matrix and becomes the line's far end.
                ATrans = Ttrans.Trans() * AfterPoint;

                // The line starts at the global midpoint itself, not at a back-mapped point.
                rgAptr.X = oldPoint[0, 0];
                rgAptr.Y = oldPoint[1, 0];
                rgAptr.Z = oldPoint[2, 0];
                rgBptr.X = ATrans[0, 0];
                rgBptr.Y = ATrans[1, 0];
                rgBptr.Z = ATrans[2, 0];
                // The first data.elements.Count entries of Xcordinate belong to the beams in
                // element order.
                Xcordinate.Add(new Line(rgAptr, rgBptr));
            }

            // Local y axis of each beam: the same as the x pass except that len is added to the
            // second local component.
            for (k = 0; k < data.elements.Count; k++)
            {
                i = data.elements[k].I;
                j = data.elements[k].J;

                //標示部材i,jの各節点の座標位置
                fromPoint[0, 0] = data.nodes[i].X;
                fromPoint[1, 0] = data.nodes[i].Y;
                fromPoint[2, 0] = data.nodes[i].Z;

                toPoint[0, 0] = data.nodes[j].X;
                toPoint[1, 0] = data.nodes[j].Y;
                toPoint[2, 0] = data.nodes[j].Z;

                //接点間の中点oldPointを取り、
                //それをローカル座標系にする
                oldPoint[0, 0] = (fromPoint[0, 0] + toPoint[0, 0]) / 2;
                oldPoint[1, 0] = (fromPoint[1, 0] + toPoint[1, 0]) / 2;//Y方向に作図
                oldPoint[2, 0] = (fromPoint[2, 0] + toPoint[2, 0]) / 2;

                //中点の局所座標系
                AfterPoint = T[k] * oldPoint;

                //ローカル座標系の中点+コーディネートサイズの数値
                AfterPoint[1, 0] = AfterPoint[1, 0] + len;

                //コーディネートのサイズの数値をもとに2つの座標系をかける
                Ttrans = T[k];
                ATrans = Ttrans.Trans() * AfterPoint;

                rgAptr.X = oldPoint[0, 0];
                rgAptr.Y = oldPoint[1, 0];
                rgAptr.Z = oldPoint[2, 0];
                rgBptr.X = ATrans[0, 0];
                rgBptr.Y = ATrans[1, 0];
                rgBptr.Z = ATrans[2, 0];
                // Ycordinate keeps the same order as Xcordinate: beams, then springs, then mesh
                // elements.
                Ycordinate.Add(new Line(rgAptr, rgBptr));
            }

            // Local z axis of each beam, offsetting the third local component.
            for (k = 0; k < data.elements.Count; k++)
            {
                i = data.elements[k].I;
                j = data.elements[k].J;

                //標示部材i,jの各節点の座標位置
                fromPoint[0, 0] = data.nodes[i].X;
                fromPoint[1, 0] = data.nodes[i].Y;
                fromPoint[2, 0] = data.nodes[i].Z;

                toPoint[0, 0] = data.nodes[j].X;
                toPoint[1, 0] = data.nodes[j].Y;
                toPoint[2, 0] = data.nodes[j].Z;

                //接点間の中点oldPointを取り、
                //それをローカル座標系にする
                oldPoint[0, 0] = (fromPoint[0, 0] + toPoint[0, 0]) / 2;
                oldPoint[1, 0] = (fromPoint[1, 0] + toPoint[1, 0]) / 2;
                oldPoint[2, 0] = (fromPoint[2, 0] + toPoint[2, 0]) / 2;//z方向

                //中点の局所座標系
                AfterPoint = T[k] * oldPoint;

                //ローカル座標系の中点+コーディネートサイズの数値
                AfterPoint[2, 0] = AfterPoint[2, 0] + len;

                //コーディネートのサイズの数値をもとに2つの座標系をかける
                Ttrans = T[k];
                ATrans = Ttrans.Trans() * AfterPoint;

                rgAptr.X = oldPoint[0, 0];
                rgAptr.Y = oldPoint[1, 0];
                rgAptr.Z = oldPoint[2, 0];
                rgBptr.X = ATrans[0, 0];
                rgBptr.Y = ATrans[1, 0];
                rgBptr.Z = ATrans[2, 0];
                Zcordinate.Add(new Line(rgAptr, rgBptr));
            }

            //③部材表示 バネ部材
            for (k = 0; k < data.springelements.Count; k++)
            {
                // Spring x axes use Tspring[k] and end nodes from data.nodes, and are appended
                // after all the beam entries.
                i = data.springelements[k].I;
                j = data.springelements[k].J;

                //標示部材i,jの各節点の座標位置
                fromPoint[0, 0] = data.nodes[i].X;
                fromPoint[1, 0] = data.nodes[i].Y;
                fromPoint[2, 0] = data.nodes[i].Z;

                toPoint[0, 0] = data.nodes[j].X;
                toPoint[1, 0] = data.nodes[j].Y;
                toPoint[2, 0] = data.nodes[j].Z;

                //接点間の中点oldPointを取り、
                //それをローカル座標系にする
                oldPoint[0, 0] = (fromPoint[0, 0] + toPoint[0, 0]) / 2;//X方向に作図
                oldPoint[1, 0] = (fromPoint[1, 0] + toPoint[1, 0]) / 2;
                oldPoint[2, 0] = (fromPoint[2, 0] + toPoint[2, 0]) / 2;

                //中点の局所座標系
                AfterPoint = Tspring[k] * oldPoint;

                //ローカル座標系の中点+コーディネートサイズの数値
                AfterPoint[0, 0] = AfterPoint[0, 0] + len;

                //コーディネートのサイズの数値をもとに2つの座標系をかける
                Ttrans = Tspring[k];
                ATrans = Ttrans.Trans() * AfterPoint;

                rgAptr.X = oldPoint[0, 0];
                rgAptr.Y = oldPoint[1, 0];
                rgAptr.Z = oldPoint[2, 0];
                rgBptr.X = ATrans[0, 0];
                rgBptr.Y = ATrans[1, 0];
                rgBptr.Z = ATrans[2, 0];
                Xcordinate.Add(new Line(rgAptr, rgBptr));
            }

            // Spring y axes: the beam y pass again, with Tspring in place of T.
            for (k = 0; k < data.springelements.Count; k++)
            {
                i = data.springelements[k].I;
                j = data.springelements[k].J;

                //標示部材i,jの各節点の座標位置
                fromPoint[0, 0] = data.nodes[i].X;
                fromPoint[1, 0] = data.nodes[i].Y;
                fromPoint[2, 0] = data.nodes[i].Z;

                toPoint[0, 0] = data.nodes[j].X;
                toPoint[1, 0] = data.nodes[j].Y;
                toPoint[2, 0] = data.nodes[j].Z;

                //接点間の中点oldPointを取り、
                //それをローカル座標系にする
                oldPoint[0, 0] = (fromPoint[0, 0] + toPoint[0, 0]) / 2;
                oldPoint[1, 0] = (fromPoint[1, 0] + toPoint[1, 0]) / 2;//Y方向に作図
                oldPoint[2, 0] = (fromPoint[2, 0] + toPoint[2, 0]) / 2;

                //中点の局所座標系
                AfterPoint = Tspring[k] * oldPoint;

                //ローカル座標系の中点+コーディネートサイズの数値
                AfterPoint[1, 0] = AfterPoint[1, 0] + len;

                //コーディネートのサイズの数値をもとに2つの座標系をかける
                Ttrans = Tspring[k];
                ATrans = Ttrans.Trans() * AfterPoint;

                rgAptr.X = oldPoint[0, 0];
                rgAptr.Y = oldPoint[1, 0];
                rgAptr.Z = oldPoint[2, 0];
                rgBptr.X = ATrans[0, 0];
                rgBptr.Y = ATrans[1, 0];
                rgBptr.Z = ATrans[2, 0];
                Ycordinate.Add(new Line(rgAptr, rgBptr));
            }

            // Spring z axes, which complete the spring entries in Zcordinate.
            for (k = 0; k < data.springelements.Count; k++)
            {
                i = data.springelements[k].I;
                j = data.springelements[k].J;

                //標示部材i,jの各節点の座標位置
                fromPoint[0, 0] = data.nodes[i].X;
                fromPoint[1, 0] = data.nodes[i].Y;
                fromPoint[2, 0] = data.nodes[i].Z;

                toPoint[0, 0] = data.nodes[j].X;
                toPoint[1, 0] = data.nodes[j].Y;
                toPoint[2, 0] = data.nodes[j].Z;

                //接点間の中点oldPointを取り、
                //それをローカル座標系にする
                oldPoint[0, 0] = (fromPoint[0, 0] + toPoint[0, 0]) / 2;
                oldPoint[1, 0] = (fromPoint[1, 0] + toPoint[1, 0]) / 2;
                oldPoint[2, 0] = (fromPoint[2, 0] + toPoint[2, 0]) / 2;//z方向

                //中点の局所座標系
                AfterPoint = Tspring[k] * oldPoint;

                //ローカル座標系の中点+コーディネートサイズの数値
                AfterPoint[2, 0] = AfterPoint[2, 0] + len;

                //コーディネートのサイズの数値をもとに2つの座標系をかける
                Ttrans = Tspring[k];
                ATrans = Ttrans.Trans() * AfterPoint;

                rgAptr.X = oldPoint[0, 0];
                rgAptr.Y = oldPoint[1, 0];
                rgAptr.Z = oldPoint[2, 0];
                rgBptr.X = ATrans[0, 0];
                rgBptr.Y = ATrans[1, 0];
                rgBptr.Z = ATrans[2, 0];
                Zcordinate.Add(new Line(rgAptr, rgBptr));
            }

            //④メッシュ部材
            //３角形・４角形それぞれで局所座標系を求める
            for (i = 0; i < data.meshelements.Count; i++)
            {
                // For each mesh element, tree becomes local x, fore local y and top local z, all
                // unit vectors, and each is drawn from the centroid cg.
                DATA.MeshElement element = data.meshelements[i];
                // These start as zero arrays, so if neither shape test below passes, all three
                // lines have zero length at the origin.
                double[] tree = new double[3];
                double[] fore = new double[3];
                double[] top = new double[3];
                double[] cg = new double[3];

                // Only the first face of the element's mesh decides the shape; the corner
                // coordinates come from indexA to indexD in data.nodes.
                if (element.ms.Faces[0].IsTriangle)
                {
                    int n1 = element.indexA;
                    int n2 = element.indexB;
                    int n3 = element.indexC;

                    //x.y.zそれぞれの座標を数字化しておく 
                    double[] node1 = { data.nodes[n1].X, data.nodes[n1].Y, data.nodes[n1].Z };
                    double[] node2 = { data.nodes[n2].X, data.nodes[n2].Y, data.nodes[n2].Z };
                    double[] node3 = { data.nodes[n3].X, data.nodes[n3].Y, data.nodes[n3].Z };

                    //各点の距離感
                    double[] r32 = new double[3];
                    // Edge vectors: r21 runs from node1 to node2 and r13 from node3 to node1.
                    double[] r13 = new double[3];
                    double[] r21 = new double[3];

                    for (j = 0; j < 3; j++)
                    {
                        r32[j] = node3[j] - node2[j];
                        r13[j] = node1[j] - node3[j];
                        r21[j] = node2[j] - node1[j];
                    }
                    //A
                    double[] A = new double[3];

                    // A is the cross product r13 × r21, which is normal to the triangle's plane.
                    A[0] = -r21[1] * r13[2] + r13[1] * r21[2];
                    A[1] = -r21[2] * r13[0] + r13[2] * r21[0];
                    A[2] = -r21[0] * r13[1] + r13[0] * r21[1];

                    // detA is half the cross-product length, the triangle's area, so dividing by
                    // 2·detA makes A a unit vector. Example: corners (0,0,0), (1,0,0), (0,1,0)
                    // give r21 = (1,0,0), r13 = (0,-1,0), A = (0,0,1) and detA = 0.5. Collinear
                    // corners give detA = 0 and a NaN normal.
                    double detA = Math.Sqrt(A[0] * A[0] + A[1] * A[1] + A[2] * A[2]) * 0.5;
                    A = A.Select(x => x / (detA * 2)).ToArray();

                    //l13
                    double r21_norm = Math.Sqrt(r21[0] * r21[0] + r21[1] * r21[1] + r21[2] * r21[2]);
                    // Local x is the unit edge from node1 to node2, so the node order sets the
                    // axis; in the example tree = (1, 0, 0).
                    tree = r21.Select(x => x / r21_norm).ToArray();

                    //l32
                    fore = new double[3];
                    // fore = A × tree; both are unit and perpendicular, so fore is already unit
                    // length, and in the example it is (0, 1, 0).
                    fore[0] = A[1] * tree[2] - tree[1] * A[2];
                    fore[1] = A[2] * tree[0] - tree[2] * A[0];
                    fore[2] = A[0] * tree[1] - tree[0] * A[1];

                    // top is the same array as the unit normal A.
                    top = A;
                    // The centroid of the three corners is the start of all three axis lines.
                    cg = new double[] {
                            (node1[0] + node2[0] + node3[0]) / 3,
                            (node1[1] + node2[1] + node3[1]) / 3,
                            (node1[2] + node2[2] + node3[2]) / 3
                            };

                }
                // Quad axes come from the lines that join the midpoints of opposite edges.
                if (element.ms.Faces[0].IsQuad)
                {
                    int[] axiss = { 0, 1, 2 };
                    int n1 = element.indexA;
                    int n2 = element.indexB;
                    int n3 = element.indexC;
                    int n4 = element.indexD;

                    //x.y.zそれぞれの座標を数字化しておく 
                    double[] node1 = { data.nodes[n1].X, data.nodes[n1].Y, data.nodes[n1].Z };
                    double[] node2 = { data.nodes[n2].X, data.nodes[n2].Y, data.nodes[n2].Z };
                    double[] node3 = { data.nodes[n3].X, data.nodes[n3].Y, data.nodes[n3].Z };
                    double[] node4 = { data.nodes[n4].X, data.nodes[n4].Y, data.nodes[n4].Z };
                    //各辺の中点座標値を算出
                    List<double> c12 = axiss.Select(x => (node1[x] + node2[x]) / 2).ToList();
                    // Midpoints of the four edges, taken in corner order 1-2-3-4.
                    List<double> c23 = axiss.Select(x => (node2[x] + node3[x]) / 2).ToList();
                    List<double> c34 = axiss.Select(x => (node3[x] + node4[x]) / 2).ToList();
                    List<double> c41 = axiss.Select(x => (node4[x] + node1[x]) / 2).ToList();

                    //c0 A
                    List<double> A = axiss.Select(x => c23[x] - c41[x]).ToList();
                    //c0 A norm
                    double detA = Math.Sqrt(A[0] * A[0] + A[1] * A[1] + A[2] * A[2]);
                    // tree is the unit vector from the midpoint of edge 4–1 to that of edge 2–3.
                    // Example: the unit square (0,0,0), (1,0,0), (1,1,0), (0,1,0) gives c41 =
                    // (0,0.5,0), c23 = (1,0.5,0) and tree = (1,0,0).
                    tree = axiss.Select(x => A[x] / detA).ToArray();

                    //l24
                    List<double> B = axiss.Select(x => c34[x] - c12[x]).ToList();
                    //l24 norm(拡張)
                    var divisor = Math.Sqrt(Math.Pow((A[1] * B[2] - B[1] * A[2]), 2) + Math.Pow((A[2] * B[0] - B[2] * A[0]), 2) + Math.Pow((A[0] * B[1] - B[0] * A[1]), 2));
                    // top is A × B divided by its own length, the normal of the quad; in the
                    // square example B = (0,1,0) and top = (0,0,1). If A and B are parallel, the
                    // divisor is 0.
                    top = new double[] {
                        (A[1] * B[2] - B[1] * A[2]) / divisor,
                        (A[2] * B[0] - B[2] * A[0]) / divisor,
                        (A[0] * B[1] - B[0] * A[1]) / divisor
                        };
                    // B is not used as local y because it need not be perpendicular to A; fore =
                    // top × tree is perpendicular to both and of unit length, (0,1,0) for the
                    // square.
                    fore = new double[3];
                    fore[0] = top[1] * tree[2] - tree[1] * top[2];
                    fore[1] = top[2] * tree[0] - tree[2] * top[0];
                    fore[2] = top[0] * tree[1] - tree[0] * top[1];

                    // The centroid of the four corners is (0.5, 0.5, 0) for the square.
                    cg = new double[]{
                      (node1[0]+node2[0]+node3[0]+node4[0])/4,
                      (node1[1]+node2[1]+node3[1]+node4[1])/4,
                      (node1[2]+node2[2]+node3[2]+node4[2])/4
                        };
                }

                // Each mesh element adds one line to each list, from cg to cg plus a unit axis, so
                // mesh axes are one model unit long.
                rgAptr.X = cg[0];
                rgAptr.Y = cg[1];
                rgAptr.Z = cg[2];

                rgBptr.X = cg[0] + tree[0];
                rgBptr.Y = cg[1] + tree[1];
                rgBptr.Z = cg[2] + tree[2];

                Xcordinate.Add(new Line(rgAptr, rgBptr));

                // rgAptr still holds cg, so only the far end is changed for the y and z lines.
                rgBptr.X = cg[0] + fore[0];
                rgBptr.Y = cg[1] + fore[1];
                rgBptr.Z = cg[2] + fore[2];

                Ycordinate.Add(new Line(rgAptr, rgBptr));

                rgBptr.X = cg[0] + top[0];
                rgBptr.Y = cg[1] + top[1];
                rgBptr.Z = cg[2] + top[2];

                Zcordinate.Add(new Line(rgAptr, rgBptr));
            }
            // The three lists are assigned to data only after beams, springs and mesh elements
            // have all been added.
            data.Xcordinate = Xcordinate;
            data.Ycordinate = Ycordinate;
            data.Zcordinate = Zcordinate;
        }
    }

}
