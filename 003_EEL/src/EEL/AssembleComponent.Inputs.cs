/*
 * Part of a Grasshopper component that turns incoming element models into the component's shared
 * geometry lists, and that also splits floors, finds or creates document layers and materials,
 * builds member transform matrices and drives a progress bar. InputJointLines, InputLines,
 * InputMeshes and InputSprings first drop repeated elements when
 * attributes.Condition.DeleteDuplicationFlag is set. They then round each endpoint or vertex to 10
 * decimal places, append it to the shared points list and store the element in jointLines, lines,
 * meshes or springs, with colors kept in matching lists. InputWalls only copies surfaces and
 * colors. Line colors, meshes and mesh colors are also assigned onto data. The floor-divide
 * methods read corner points only and return new line lists without touching shared state, and the
 * progress-bar helpers do nothing while canvasOwner is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using System.Drawing;
using System.Reflection;
using MATH = System.Math;
using MATRIX;
using GH_IO.Serialization;
using Matrix = MATRIX.Matrix;
using EELLicense;
using Rhino.ApplicationSettings;

namespace EEL
{
    public sealed partial class AssembleComponent : Grasshopper.Kernel.GH_Component
    {
        /// <summary>
        /// グリッド情報から大梁分割線を取得する
        /// </summary>
        private List<Rhino.Geometry.Line> GetFloorDivideLine(List<Rhino.Geometry.Point3d> FloorPoints)
        {
            Rhino.Geometry.Surface floorSurface;//作成する床
            List<Rhino.Geometry.Line> FloorDivideLine = new List<Rhino.Geometry.Line>();//取得した大梁

            // Edges as built: fl_1 runs corner 0→1, fl_2 corner 3→2, fl_3 corner 0→3 and fl_4
            // corner 1→2. FloorPoints must hold at least four corners in order around the floor,
            // or the list indexing throws.
            Rhino.Geometry.Line fl_1 = new Rhino.Geometry.Line(FloorPoints[0], FloorPoints[1]);
            Rhino.Geometry.Line fl_2 = new Rhino.Geometry.Line(FloorPoints[3], FloorPoints[2]);
            Rhino.Geometry.Line fl_3 = new Rhino.Geometry.Line(FloorPoints[0], FloorPoints[3]);
            Rhino.Geometry.Line fl_4 = new Rhino.Geometry.Line(FloorPoints[1], FloorPoints[2]);

            // A surface spanning the four corners is built only to read its normal at
            // mid-parameters; that normal is the axis for every rotation below, so the corner
            // order decides which way the edges turn.
            floorSurface = Rhino.Geometry.NurbsSurface.CreateFromCorners(FloorPoints[0], FloorPoints[3], FloorPoints[2], FloorPoints[1]);


            Vector3d normalVector = floorSurface.NormalAt(0.50, 0.50);
            Vector3d floorVec_1 = new Vector3d(fl_1.To - fl_1.From);
            Vector3d floorVec_2 = new Vector3d(fl_2.To - fl_2.From);
            Vector3d floorVec_3 = new Vector3d(fl_3.To - fl_3.From);
            Vector3d floorVec_4 = new Vector3d(fl_4.To - fl_4.From);

            // Each value is half the angle, in radians, between the two edges leaving one corner:
            // angle_1 at corner 1, angle_2 at corner 2, angle_3 at corner 3, angle_4 at corner 0.
            // For a rectangle every corner is 90°, so each value is 45°.
            double angle_1 = Rhino.Geometry.Vector3d.VectorAngle(-floorVec_1, floorVec_4) / 2;
            double angle_2 = Rhino.Geometry.Vector3d.VectorAngle(-floorVec_4, -floorVec_2) / 2;
            double angle_3 = Rhino.Geometry.Vector3d.VectorAngle(floorVec_2, -floorVec_3) / 2;
            double angle_4 = Rhino.Geometry.Vector3d.VectorAngle(floorVec_3, floorVec_1) / 2;

            // Each edge is turned about one of its own corners by that corner's half angle, then
            // scaled by 100 about the same corner, so the corner stays fixed and the line reaches
            // far across the floor: curve_1 starts at corner 1, curve_4 at corner 2, curve_2 at
            // corner 3 and curve_3 at corner 0.
            fl_1.Transform(Transform.Rotation(angle_1, normalVector, FloorPoints[1]));
            fl_1.Transform(Transform.Scale(FloorPoints[1], 100));
            fl_4.Transform(Transform.Rotation(angle_2, normalVector, FloorPoints[2]));
            fl_4.Transform(Transform.Scale(FloorPoints[2], 100));
            fl_2.Transform(Transform.Rotation(angle_3, normalVector, FloorPoints[3]));
            fl_2.Transform(Transform.Scale(FloorPoints[3], 100));
            fl_3.Transform(Transform.Rotation(angle_4, normalVector, FloorPoints[0]));
            fl_3.Transform(Transform.Scale(FloorPoints[0], 100));

            // Wrapped as LineCurve because Intersection.CurveCurve works on curves.
            Rhino.Geometry.Curve curve_1 = new Rhino.Geometry.LineCurve(fl_1);
            Rhino.Geometry.Curve curve_2 = new Rhino.Geometry.LineCurve(fl_2);
            Rhino.Geometry.Curve curve_3 = new Rhino.Geometry.LineCurve(fl_3);
            Rhino.Geometry.Curve curve_4 = new Rhino.Geometry.LineCurve(fl_4);

            // Ends of the final middle line; they stay at the origin, the default Point3d, if the
            // corner 1 or corner 3 block below does not run.
            Rhino.Geometry.Point3d pt_in1 = new Point3d();
            Rhino.Geometry.Point3d pt_in2 = new Point3d();

            //左回りにcurveを評価
            Rhino.Geometry.Intersect.CurveIntersections intersection_1_4 = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve_1, curve_4, 0.001, 0.001);
            // Each pair uses lines from two neighbouring corners (1 and 2, 1 and 0, 2 and 3, 3 and
            // 0) with 0.001 as both intersection and overlap tolerance; only the first hit [0] is
            // used later, and PointA is the hit on the first curve.
            Rhino.Geometry.Intersect.CurveIntersections intersection_1_3 = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve_1, curve_3, 0.001, 0.001);
            Rhino.Geometry.Intersect.CurveIntersections intersection_4_2 = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve_4, curve_2, 0.001, 0.001);
            Rhino.Geometry.Intersect.CurveIntersections intersection_2_3 = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve_2, curve_3, 0.001, 0.001);

            //1つ成功した場合
            if (intersection_1_4.Count != 0 && intersection_1_3.Count != 0)
            {
                // Corner 1 meets both neighbours' lines and the nearer meeting point wins. Example
                // with corners 0(0,0), 1(10,0), 2(10,4), 3(0,4), if the turned lines are the 45°
                // corner bisectors: the hit with corner 2's line is (8,2), 2.83 away, the hit with
                // corner 0's line is (5,5), 7.07 away, so the segment runs from (10,0) to (8,2).
                double distance_1_4 = new Rhino.Geometry.Line(FloorPoints[1], intersection_1_4[0].PointA).Length;
                double distance_1_3 = new Rhino.Geometry.Line(FloorPoints[1], intersection_1_3[0].PointA).Length;
                if (distance_1_4 < distance_1_3)
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[1], intersection_1_4[0].PointA));
                    // Kept as one end of the middle line.
                    pt_in1 = intersection_1_4[0].PointA;
                }
                else
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[1], intersection_1_3[0].PointA));
                    pt_in1 = intersection_1_3[0].PointA;
                }
            }
            if (intersection_1_4.Count != 0 && intersection_4_2.Count != 0)
            {
                // Corner 2 gets the same nearer-hit choice; in the example both hits are compared
                // from (10,4) and (8,2) wins. Its result is not kept as a middle-line end.
                double distance_1_4 = new Rhino.Geometry.Line(FloorPoints[2], intersection_1_4[0].PointA).Length;
                double distance_4_2 = new Rhino.Geometry.Line(FloorPoints[2], intersection_4_2[0].PointA).Length;
                if (distance_1_4 < distance_4_2)
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[2], intersection_1_4[0].PointA));
                }
                else
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[2], intersection_4_2[0].PointA));
                }
            }
            if (intersection_4_2.Count != 0 && intersection_2_3.Count != 0)
            {
                // Corner 3: in the example the hit with corner 2's line is (5,-1), 7.07 away, and
                // the hit with corner 0's line is (2,2), 2.83 away, so (2,2) is used and stored as
                // pt_in2.
                double distance_4_2 = new Rhino.Geometry.Line(FloorPoints[3], intersection_4_2[0].PointA).Length;
                double distance_2_3 = new Rhino.Geometry.Line(FloorPoints[3], intersection_2_3[0].PointA).Length;
                if (distance_4_2 < distance_2_3)
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[3], intersection_4_2[0].PointA));
                    pt_in2 = intersection_4_2[0].PointA;
                }
                else
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[3], intersection_2_3[0].PointA));
                    pt_in2 = intersection_2_3[0].PointA;
                }
            }
            if (intersection_2_3.Count != 0 && intersection_1_3.Count != 0)
            {
                // Corner 0 gets the same choice; in the example (2,2) at 2.83 beats (5,5) at 7.07.
                double distance_2_3 = new Rhino.Geometry.Line(FloorPoints[0], intersection_2_3[0].PointA).Length;
                double distance_1_3 = new Rhino.Geometry.Line(FloorPoints[0], intersection_1_3[0].PointA).Length;
                if (distance_2_3 < distance_1_3)
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[0], intersection_2_3[0].PointA));
                }
                else
                {
                    FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[0], intersection_1_3[0].PointA));
                }
            }
            // The last line joins the points chosen at corners 1 and 3, (8,2) to (2,2) in the
            // example. It is added in every case, so the list holds between one and five lines.
            FloorDivideLine.Add(new Rhino.Geometry.Line(pt_in1, pt_in2));
            return FloorDivideLine;
        }
        
        /// <summary>
        /// グリッド情報から大梁分割線を三角形スラブに対して取得する
        /// </summary>
        
        private List<Rhino.Geometry.Line> GetFloorDivideLineTriangle(List<Rhino.Geometry.Point3d> FloorPoints)
        {
            Rhino.Geometry.Surface floorSurface;//作成する床
            List<Rhino.Geometry.Line> FloorDivideLine = new List<Rhino.Geometry.Line>();//取得した大梁

            // Edges run 0→1, 1→2 and 2→0; FloorPoints needs at least three entries, and only the
            // first three are read.
            Rhino.Geometry.Line fl_1 = new Rhino.Geometry.Line(FloorPoints[0], FloorPoints[1]);
            Rhino.Geometry.Line fl_2 = new Rhino.Geometry.Line(FloorPoints[1], FloorPoints[2]);
            Rhino.Geometry.Line fl_3 = new Rhino.Geometry.Line(FloorPoints[2], FloorPoints[0]);

            // Three-corner surface built only for its normal at mid-parameters, the axis for both
            // rotations.
            floorSurface = Rhino.Geometry.NurbsSurface.CreateFromCorners(FloorPoints[0], FloorPoints[1], FloorPoints[2]);


            Vector3d normalVector = floorSurface.NormalAt(0.50, 0.50);
            Vector3d floorVec_1 = new Vector3d(fl_1.To - fl_1.From);
            Vector3d floorVec_2 = new Vector3d(fl_2.To - fl_2.From);
            Vector3d floorVec_3 = new Vector3d(fl_3.To - fl_3.From);

            // Half of the angle at corner 0 (between the edges to corners 1 and 2) and half of the
            // angle at corner 1; no line is built for corner 2.
            double angle_1 = Rhino.Geometry.Vector3d.VectorAngle(floorVec_1, -floorVec_3) / 2;
            double angle_2 = Rhino.Geometry.Vector3d.VectorAngle(-floorVec_1, floorVec_2) / 2;

            // fl_1 turns about corner 0 and fl_2 about corner 1, each then scaled by 100 about
            // that corner so both reach across the triangle.
            fl_1.Transform(Transform.Rotation(angle_1, normalVector, FloorPoints[0]));
            fl_1.Transform(Transform.Scale(FloorPoints[0], 100));
            fl_2.Transform(Transform.Rotation(angle_2, normalVector, FloorPoints[1]));
            fl_2.Transform(Transform.Scale(FloorPoints[1], 100));

            Rhino.Geometry.Curve curve_1 = new Rhino.Geometry.LineCurve(fl_1);
            Rhino.Geometry.Curve curve_2 = new Rhino.Geometry.LineCurve(fl_2);

            //左回りにcurveを評価
            Rhino.Geometry.Intersect.CurveIntersections intersection_1_2 = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve_1, curve_2, 0.001, 0.001);

            // When the two lines cross, all three corners are joined to that one point; if they do
            // not, the list is returned empty. If the turns come out as the bisectors, corners
            // (0,0), (4,0), (0,4) give a point near (1.17,1.17).
            if (intersection_1_2.Count != 0)
            {
                FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[0], intersection_1_2[0].PointA));
                FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[1], intersection_1_2[0].PointA));
                FloorDivideLine.Add(new Rhino.Geometry.Line(FloorPoints[2], intersection_1_2[0].PointA));
            }
            return FloorDivideLine;
        }

        /// <summary>
        /// Needs four points; joins the midpoint of the edge from corner 0 to 1 with the midpoint
        /// of the edge from corner 3 to 2 and returns that single line, e.g. (5,0) to (5,4) for the
        /// rectangle (0,0), (10,0), (10,4), (0,4).
        /// </summary>
        private List<Rhino.Geometry.Line> GetFloorDivideLine2(List<Rhino.Geometry.Point3d> FloorPoints)
        {
            List<Rhino.Geometry.Line> FloorDivideLine = new List<Rhino.Geometry.Line>();//取得した大梁

            Rhino.Geometry.Line ln_1 = new Rhino.Geometry.Line(FloorPoints[0], FloorPoints[1]);
            Rhino.Geometry.Line ln_2 = new Rhino.Geometry.Line(FloorPoints[3], FloorPoints[2]);

            Line res_ln = new Line(ln_1.PointAt(0.50), ln_2.PointAt(0.50));
            FloorDivideLine.Add(res_ln);
            
            return FloorDivideLine;
        }
        
        /// <summary>
        /// レイヤーの情報を取得する
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="parentName"></param>
        /// <param name="layerName"></param>
        /// <returns></returns>
        public int GetLayerNumber(ref Rhino.RhinoDoc rd, string parentName, string layerName)
        {
            // The searched full path nests the combined name under the parent, e.g. parentName "A"
            // and layerName "B" give "A::A_B".
            string _lyrName = parentName + "::" + parentName + "_" + layerName;
            int i_lyr = rd.Layers.FindByFullPath(_lyrName, true);
            // When no layer has that path, a black layer named parentName_layerName is added and
            // its index returned; this call assigns it no parent.
            if (i_lyr == -1)
            {
                i_lyr = rd.Layers.Add(parentName + "_" + layerName, System.Drawing.Color.Black);
            }
            return i_lyr;
        }

        /// <summary>
        /// 材料の情報を取得する
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="materialName"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public int GetMaterialNumber(Rhino.RhinoDoc rd, string materialName, Color color)
        {
            // Looks up by name, skipping deleted materials (second argument true); a found
            // material's index is returned unchanged, so color only applies when the material is
            // created here.
            int i_mat = rd.Materials.Find(materialName, true);
            if (i_mat == -1)
            {
                int index = rd.Materials.Add();
                // The table entry is edited and then written back by CommitChanges; without that
                // call the name and colors would not reach the document.
                Rhino.DocObjects.Material mat = rd.Materials[index];
                mat.Name = materialName;
                mat.DiffuseColor = color;
                mat.SpecularColor = color;
                mat.AlphaTransparency = true;
                // Only a material named exactly "Finishing" gets 0.5 transparency; others keep the
                // value a new material starts with.
                if (materialName == "Finishing")
                {
                    mat.Transparency = 0.5;
                }

                mat.TransparentColor = color;
                mat.CommitChanges();
                i_mat = index;
            }
            return i_mat;
        }

        /// <summary>
        /// レイヤー情報を取得する
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="parentName"></param>
        /// <returns></returns>
        public int GetParentLayerNumber(RhinoDoc rd, string parentName)
        {
            // parentName is used as the whole full path, so a nested name must carry its "::"
            // separators; if nothing matches, a black layer with that name is added.
            int i_lyr = rd.Layers.FindByFullPath(parentName, true);
            if (i_lyr == -1)
            {
                i_lyr = rd.Layers.Add(parentName, System.Drawing.Color.Black);
            }
            return i_lyr;
        }

        /// <summary>
        /// 部材情報を初期化
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="input"></param>
        public void Initialize(List<GH_ObjectWrapper> obj, ref List<Assemble_BeamModel> input)
        {
        }
        
        /// <summary>
        /// 入力した線情報から賭点と始点を取得する
        /// </summary>
        /// <param name="line_input"></param>
        /// <param name="points"></param>
        public void InputJointLines(ref List<Assemble_JointModel> line_input, ref List<Rhino.Geometry.Point3d> points)
        {
            //入力したデータから重複線を削除(同じ始点と終点を持っているものを削除)
            if (attributes.Condition.DeleteDuplicationFlag)
            {
                // Pairwise pass: each later line j whose endpoints match line i's, in the same or
                // reversed order as judged by CheckDuplicatePoint, is removed from the caller's
                // list, so the earliest copy survives.
                for (int i = 0; i < line_input.Count; i++)
                {
                    Rhino.Geometry.Point3d i_pt1 = line_input[i].ln.From;
                    Rhino.Geometry.Point3d i_pt2 = line_input[i].ln.To;
                    for (int j = i + 1; j < line_input.Count; j++)
                    {
                        Rhino.Geometry.Point3d j_pt1 = line_input[j].ln.From;
                        Rhino.Geometry.Point3d j_pt2 = line_input[j].ln.To;
                        // Same-direction match, A→B against A→B; j-- keeps j on the element that
                        // slid into the removed slot.
                        if (i != j && CheckDuplicatePoint(i_pt1, j_pt1) && CheckDuplicatePoint(i_pt2, j_pt2))
                        {
                            line_input.RemoveAt(j);
                            j--;
                        }
                        // Reversed match, A→B against B→A, handled the same way.
                        if (CheckDuplicatePoint(i_pt1, j_pt2) && CheckDuplicatePoint(i_pt2, j_pt1))
                        {
                            line_input.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }

            //始点と終点の座標データを取得する
            for (int i = 0; i < line_input.Count; i++)
            {
                // Coordinates are rounded to 10 decimal places so points from different elements
                // that agree that far become exactly equal, e.g. 1.00000000004 becomes 1.0. Shared
                // endpoints are not merged here: a node used by n lines is added to points n
                // times.
                Rhino.Geometry.Point3d pt1 = line_input[i].ln.From;
                Rhino.Geometry.Point3d pt2 = line_input[i].ln.To;
                Rhino.Geometry.Point3d pointFrom = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(pt1.X, 10), Math.Round(pt1.Y, 10), Math.Round(pt1.Z, 10)));
                Rhino.Geometry.Point3d pointTo = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(pt2.X, 10), Math.Round(pt2.Y, 10), Math.Round(pt2.Z, 10)));
                //lineの点座標を配置する
                points.Add(pointFrom);
                points.Add(pointTo);
                //線と色を保存する
                jointLines.Add(new Rhino.Geometry.Line(pointFrom, pointTo));
                // jointLinesColor stays index-aligned with jointLines, one color per kept line.
                jointLinesColor.Add(line_input[i].color);
            }
        }

        /// <summary>
        /// 入力した線情報から賭点と始点を取得し、重複削除をする
        /// </summary>
        /// <param name="line_input"></param>
        /// <param name="points"></param>
        public void InputLines(ref List<Assemble_BeamModel> line_input, ref List<Rhino.Geometry.Point3d> points)
        {
            // エレメント数
            var n_eles = line_input.Count;
            // パラレル用エレメント保存変数
            var f_eles = line_input;
            //入力したデータから重複線を削除(同じ始点と終点を持っているものを削除)
            List<int> k_index = new List<int>();   // 削除対象エレメント番号格納リスト

            // Line jj is marked when both of line ii's endpoints equal endpoints of jj in either
            // order, using exact Point3d equality rather than CheckDuplicatePoint; only later
            // indices are marked, so the first copy of each group survives.
            if (attributes.Condition.DeleteDuplicationFlag)
            {
                // 変数を初期化
                object objLock = new object();
                // パラレルライブラリを使用した処理の高速化
                Parallel.For(0, n_eles, () => new List<int>(), (ii, loopstate, temp) =>
                {
                    // f_eles refers to the same list as line_input; nothing is removed until every
                    // worker finishes, so the indices stay valid during the loop.
                    Line ln1 = f_eles[ii].ln; // 始点、終点を抽出
                    for (int jj = ii + 1; jj < n_eles; jj++)
                    {
                        Line _ln2 = f_eles[jj].ln; // 始点、終点を抽出
                        if (ln1.From == _ln2.From || ln1.From == _ln2.To)
                        {
                            if (ln1.To == _ln2.From || ln1.To == _ln2.To)
                            {
                                // temp is the per-worker list made by the init delegate, so adding
                                // to it needs no lock.
                                temp.Add(jj);
                            }
                        }
                    }
                    return temp;
                }, (temp) =>
                {
                    // The merge delegate runs once per worker and may run concurrently with
                    // others, hence the lock around the shared k_index.
                    lock (objLock)
                    {
                        // ダブりエレメント番号リストに出力結果を格納
                        k_index.AddRange(temp);
                    }
                });

                // ダブりエレメント番号リストを整理して新たに格納
                List<int> fx_index = k_index.Distinct().OrderBy(a => -a).ToList();
                // ダブりエレメント番号リストを降順ソートし、その内容に従ってダブりエレメントを削除
                for (int j = 0; j < fx_index.Count; j++)
                {
                    // Marks are de-duplicated and removed from highest to lowest so each removal
                    // leaves smaller pending indices in place; e.g. marks {5, 2, 5} become [5, 2],
                    // and removing 5 first keeps index 2 naming the same element.
                    line_input.RemoveAt(fx_index[j]);
                }
            }

            // Survivors are rounded and stored as in the other input methods; lines and linesColor
            // grow in step.
            for (int i = 0; i < line_input.Count; i++)
            {
                Rhino.Geometry.Point3d pt1 = line_input[i].ln.From;
                Rhino.Geometry.Point3d pt2 = line_input[i].ln.To;
                Rhino.Geometry.Point3d pointFrom = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(pt1.X, 10), Math.Round(pt1.Y, 10), Math.Round(pt1.Z, 10)));
                Rhino.Geometry.Point3d pointTo = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(pt2.X, 10), Math.Round(pt2.Y, 10), Math.Round(pt2.Z, 10)));

                points.Add(pointFrom);
                points.Add(pointTo);
                lines.Add(new Rhino.Geometry.Line(pointFrom, pointTo));
                linesColor.Add(line_input[i].color);
            }

            // data.linesColor receives the linesColor list itself, so later additions to
            // linesColor are seen through data too.
            data.linesColor = linesColor;
        }

        /// <summary>
        /// メッシュ情報を評価。入力したメッシュから重複メッシュを削除し、メッシュ数を最小化。
        /// </summary>
        /// <param name="mesh_input"></param>
        /// <param name="points"></param>
        public void InputMeshes(ref List<Assemble_MeshModel> mesh_input, ref List<Rhino.Geometry.Point3d> points)
        {
            //入力したデータから重複メッシュを削除
            if (attributes.Condition.DeleteDuplicationFlag)
            {

                // Each mesh is keyed by the sum of the vertices of its first face, three or four
                // by IsQuad; meshes with equal keys count as duplicates.
                List<Rhino.Geometry.Point3f> duplicateMesh = mesh_input.Select(m =>
                {
                    if (!m.mesh.Faces[0].IsQuad)
                        return m.mesh.Vertices[m.mesh.Faces[0].A] + m.mesh.Vertices[m.mesh.Faces[0].B] + m.mesh.Vertices[m.mesh.Faces[0].C];
                    else
                        return m.mesh.Vertices[m.mesh.Faces[0].A] + m.mesh.Vertices[m.mesh.Faces[0].B] + m.mesh.Vertices[m.mesh.Faces[0].C] + m.mesh.Vertices[m.mesh.Faces[0].D];
                }).ToList();
                // Distinct keeps keys in order of first appearance.
                List<Rhino.Geometry.Point3f> distinctMesh = duplicateMesh.Distinct().ToList();
                List<int> duplicateInd = new List<int>();       //ダブりの検出をして削除すべきメッシュのインデックスを記録
                //コードの初期化
                object objLock = new object();

                // パラレルライブラリを使用した処理の高速化
                Parallel.For(0, distinctMesh.Count, () => new List<int>(), (ii, loopstate, temp) =>
                {
                    // For the ii-th distinct key this finds the index of its first occurrence;
                    // starting at jj = ii suffices because that occurrence cannot come before
                    // position ii. Example: keys [a, b, a, c] give distinct [a, b, c] and indices
                    // 0, 1 and 3, so the mesh at 2 is dropped.
                    for (int jj = ii; jj < duplicateMesh.Count; jj++)
                    {
                        if (distinctMesh[ii] == duplicateMesh[jj])
                        {
                            temp.Add(jj);
                            break;
                        }
                    }
                    return temp;
                }, temp =>
                {
                    // Per-worker index lists are merged under the lock, as in InputLines.
                    lock (objLock)
                    {
                        duplicateInd.AddRange(temp);
                    }
                });

                List<Assemble_MeshModel> en_mesh_input = new List<Assemble_MeshModel>();
                //エレメントリストからindexを使って読み込み
                for (int i = 0; i < duplicateInd.Count; i++)
                {
                    en_mesh_input.Add(mesh_input[duplicateInd[i]]);
                }
                // Through the ref parameter the caller's variable now holds only the kept meshes.
                mesh_input = en_mesh_input;
            }

            // Scratch arrays reused for every mesh; slot 3 only matters for quads.
            Rhino.Geometry.Point3d[] newPts = new Rhino.Geometry.Point3d[4];
            Rhino.Geometry.Point3d[] pointPts = new Rhino.Geometry.Point3d[4];

            for (int i = 0; i < mesh_input.Count; i++)
            {
                // Only the first face of each input mesh is read; its corners are rounded to 10
                // decimal places like line endpoints and added to points, three for a triangle,
                // four for a quad.
                newPts[0] = (Rhino.Geometry.Point3d)mesh_input[i].mesh.Vertices[mesh_input[i].mesh.Faces[0].A];
                newPts[1] = (Rhino.Geometry.Point3d)mesh_input[i].mesh.Vertices[mesh_input[i].mesh.Faces[0].B];
                newPts[2] = (Rhino.Geometry.Point3d)mesh_input[i].mesh.Vertices[mesh_input[i].mesh.Faces[0].C];

                pointPts[0] = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(newPts[0].X, 10), Math.Round(newPts[0].Y, 10), Math.Round(newPts[0].Z, 10)));
                pointPts[1] = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(newPts[1].X, 10), Math.Round(newPts[1].Y, 10), Math.Round(newPts[1].Z, 10)));
                pointPts[2] = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(newPts[2].X, 10), Math.Round(newPts[2].Y, 10), Math.Round(newPts[2].Z, 10)));

                points.Add(pointPts[0]);
                points.Add(pointPts[1]);
                points.Add(pointPts[2]);

                if (mesh_input[i].mesh.Faces[0].IsQuad)
                {
                    newPts[3] = (Rhino.Geometry.Point3d)mesh_input[i].mesh.Vertices[mesh_input[i].mesh.Faces[0].D];
                    pointPts[3] = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(newPts[3].X, 10), Math.Round(newPts[3].Y, 10), Math.Round(newPts[3].Z, 10)));
                    points.Add(pointPts[3]);
                }
                else
                {
                    // Reset to the origin for triangles so no value from an earlier quad lingers;
                    // it is not added to the new mesh.
                    pointPts[3] = new Rhino.Geometry.Point3d();
                }


                //データ化
                Rhino.Geometry.Mesh mesh = new Rhino.Geometry.Mesh();
                // A fresh single-face mesh is rebuilt from the rounded corners, vertices 0 to 2
                // plus 3 for a quad.
                Rhino.Geometry.MeshFace meshface = new Rhino.Geometry.MeshFace();
                meshface.A = 0; meshface.B = 1; meshface.C = 2;

                for (int j = 0; j < 3; j++)
                {
                    mesh.Vertices.Add(pointPts[j]);
                }
                if (mesh_input[i].mesh.Faces[0].IsQuad)
                {
                    meshface.D = 3;
                    mesh.Vertices.Add(pointPts[3]);
                }
                else
                {
                    // D equal to C is how a MeshFace marks a triangle, so the face stays
                    // three-sided.
                    meshface.D = 2;
                }

                mesh.Faces.AddFace(meshface);

                meshes.Add(mesh);
                meshesColor.Add(mesh_input[i].color);
            }
            // data receives the meshes and meshesColor lists themselves.
            data.meshes = meshes;
            data.meshesColor = meshesColor;
        }

        /// <summary>
        /// 仮想材情報を評価。始点終点情報抽出。
        /// </summary>
        /// <param name="spring_input"></param>
        /// <param name="points"></param>
        public void InputSprings(ref List<Assemble_SpringModel> spring_input, ref List<Rhino.Geometry.Point3d> points)
        {
            //入力したデータから重複線を削除(同じ始点と終点を持っているものを削除)
            if (attributes.Condition.DeleteDuplicationFlag)
            {
                // Same pairwise same-or-reversed duplicate removal as for joint lines, applied to
                // the caller's spring list.
                for (int i = 0; i < spring_input.Count; i++)
                {
                    Rhino.Geometry.Point3d i_pt1 = spring_input[i].ln.From;
                    Rhino.Geometry.Point3d i_pt2 = spring_input[i].ln.To;

                    for (int j = i + 1; j < spring_input.Count; j++)
                    {
                        Rhino.Geometry.Point3d j_pt1 = spring_input[j].ln.From;
                        Rhino.Geometry.Point3d j_pt2 = spring_input[j].ln.To;

                        if (i != j && CheckDuplicatePoint(i_pt1, j_pt1) && CheckDuplicatePoint(i_pt2, j_pt2))
                        {
                            spring_input.RemoveAt(j);
                            j--;
                        }
                        if (CheckDuplicatePoint(i_pt1, j_pt2) && CheckDuplicatePoint(i_pt2, j_pt1))
                        {
                            spring_input.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }

            // Springs keep no color; only the rounded line goes into springs and its two ends into
            // points.
            for (int i = 0; i < spring_input.Count; i++)
            {
                Rhino.Geometry.Point3d pt1 = spring_input[i].ln.From;
                Rhino.Geometry.Point3d pt2 = spring_input[i].ln.To;
                Rhino.Geometry.Point3d pointFrom = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(pt1.X, 10), Math.Round(pt1.Y, 10), Math.Round(pt1.Z, 10)));
                Rhino.Geometry.Point3d pointTo = new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(Math.Round(pt2.X, 10), Math.Round(pt2.Y, 10), Math.Round(pt2.Z, 10)));

                points.Add(pointFrom);
                points.Add(pointTo);
                springs.Add(new Rhino.Geometry.Line(pointFrom, pointTo));
            }
        }

        /// <summary>
        /// 入力した壁情報から面と色を取得する
        /// </summary>
        /// <param name="wall_input"></param>
        /// <param name="points"></param>
        public void InputWalls(ref List<Assemble_WallModel> wall_input, ref List<Rhino.Geometry.Point3d> points)
        {
            // Walls are copied as given, with no duplicate removal or rounding, and nothing is
            // added to points; walls and wallsColor stay index-aligned.
            for (int i = 0; i < wall_input.Count; i++)
            {
                walls.Add(wall_input[i].srf);
                wallsColor.Add(wall_input[i].color);
            }
        }

        /// <summary>
        /// Appends one 3×3 matrix, the product T2 * T1, to T, built from dx, dy, dz, the divisors
        /// l1 and l2, the values c and s, and the angle r given in degrees.
        /// </summary>
        private void Make_t(double dx, double dy, double dz,
                           double l1, double l2, double c, double s, int l, double r,
                           ref List<Matrix> T)
        {
            double F_3;
            double BaseAngle;
            Matrix T1 = new Matrix(3, 3);
            Matrix T2 = new Matrix(3, 3);
            // Acos(-1) is π, used below to turn degrees into radians.
            BaseAngle = MATH.Acos(-1);

            F_3 = dz / l1;

            double eps = 1e-4;

            // When dx and dy are both under 1e-4 in magnitude, this fixed layout is used instead
            // of the one that divides by l2: row 0 is (0, 0, dz/l1), dz/l1 also sits at [1,0], and
            // 1 at [2,1].
            if (MATH.Abs(dx) < eps && MATH.Abs(dy) < eps)
            {
                T1[0, 0] = 0;
                T1[0, 1] = 0;
                T1[0, 2] = F_3;
                T1[1, 0] = F_3;
                T1[1, 1] = 0;
                T1[1, 2] = 0;
                T1[2, 0] = 0;
                T1[2, 1] = 1;
                T1[2, 2] = 0;

                // In this branch r is first reduced by 90, so r = 90 gives 0 rad and T2 becomes
                // the identity.
                r = r - 90;
                r = r * BaseAngle / 180;
            }
            else
            {
                // General case: row 0 is (dx, dy, dz)/l1, row 1 is (-dy, dx, 0)/l2, row 2 is
                // (-dx·s/l2, -dy·s/l2, c).
                T1[0, 0] = dx / l1;
                T1[0, 1] = dy / l1;
                T1[0, 2] = dz / l1;
                T1[1, 0] = -(dy) / l2;
                T1[1, 1] = (dx) / l2;
                T1[1, 2] = 0;
                T1[2, 0] = -dx * s / l2;
                T1[2, 1] = -dy * s / l2;
                T1[2, 2] = c;

                // Degrees to radians, e.g. r = 30 gives π/6.
                r = r * BaseAngle / 180;
            }

            // T2 turns by r about the first axis: its first row and column stay (1, 0, 0) while
            // the other two mix by cos r and sin r.
            T2[0, 0] = 1;
            T2[0, 1] = 0;
            T2[0, 2] = 0;
            T2[1, 0] = 0;
            T2[1, 1] = MATH.Cos(r);
            T2[1, 2] = MATH.Sin(r);
            T2[2, 0] = 0;
            T2[2, 1] = -MATH.Sin(r);
            T2[2, 2] = MATH.Cos(r);

            // T2 is applied after T1 in the product, so the angle turns the frame T1 builds; the
            // change to r stays inside this method.
            T.Add(T2 * T1);
        }

        /// <summary>
        /// コンポーネントの現在の状態を取得もしくは設定する
        /// </summary>
        public LoadPreviewState LoadPreviewState { get; set; }

        /// <summary>
        /// Readable from outside but settable only within this class.
        /// </summary>
        public bool IsPreviewElementType { get; private set; }
        
        /// <summary>
        /// 線上に点があるかを確認する。
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool PointOnLine(Rhino.Geometry.Line line, Rhino.Geometry.Point3d point)
        {
            // ClosestPoint with true clamps to the finite segment, so a point past either end is
            // compared with that end; the result depends on CheckDuplicatePoint's test.
            Rhino.Geometry.Point3d ptOnLine = line.ClosestPoint(point, true);
            if (CheckDuplicatePoint(ptOnLine, point)) return true;
            else return false;
        }

        /// <summary>
        /// プログレスバー進捗プロセス
        /// </summary>
        /// <param name="value"></param>
        private void SetProgress(int value)
        {
            // Does nothing when canvasOwner is null; otherwise the update goes through
            // canvasOwner.Invoke, and progressBar is checked inside the delegate, when the
            // delegate runs.
            if (canvasOwner != null)
            {
                //UIスレッドで進捗を更新する
                canvasOwner.Invoke(new MethodInvoker(() =>
                   {
                       if (progressBar != null)
                       {
                           progressBar.SetProgress(value);
                       }
                   }));
            }
        }

        /// <summary>
        /// プログレスバーの表示
        /// </summary>
        private void ShowProgressBar()
        {
            // Same null guards as SetProgress; this only makes the bar visible and does not reset
            // its value.
            if (canvasOwner != null)
            {
                canvasOwner.Invoke(new MethodInvoker(() =>
                   {
                       if (progressBar != null)
                       {
                           progressBar.Visible = true;
                       }
                   }));
            }
        }

        /// <summary>
        /// プログレスバーを閉じる
        /// </summary>
        private void CloseProgressBar()
        {
            // Same null guards as SetProgress; the bar is closed rather than hidden, and the
            // progressBar field itself is left unchanged.
            if (canvasOwner != null)
            {
                canvasOwner.Invoke(new MethodInvoker(() =>
                   {
                       if (progressBar != null)
                       {
                           progressBar.Close();
                       }
                   }));
            }
        }
    }
}
