using Grasshopper;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino;
using Rhino.Geometry.Intersect;
using DATA;
using MATRIX;
using static EEL.SolverComponent;
using static EEL.AssembleComponent;
using Rhino.Runtime;
using Rhino.Display;
using EEL.Analysis;

namespace EEL
{
    /// <summary>
    /// ソルバー結果の可視化を行うコンポーネント
    /// </summary>
    public sealed class SolverViewComponent : GH_Component
    {
        #region Properties

        // 部材力の最大値・最小値
        public double maxN, minN, maxQy, minQy, maxQz, minQz, maxMx, minMx, maxMy, minMy, maxMz, minMz, maxDisplacement, minDisplacement;

        // 表示フラグ
        public bool N_view, My_view, Mz_view, Qy_view, Qz_view, StressValue_view, StressFill_view, FVector_view, MVector_view, Positive_view, Negative_view;
        /// <summary>
        /// When true, DrawVector also writes the rounded principal stress next to each plate arrow;
        /// the arrows themselves are drawn whenever FVector_view or MVector_view is set.
        /// </summary>
        public bool PlateStressValue_view;
        /// <summary>
        /// Any one of the six direction flags makes DrawViewportWires call DrawReactionForce; each
        /// flag then gates its own arrow or arc, and ReactionForceValue_view adds the numeric label
        /// beside every symbol drawn.
        /// </summary>
        public bool ReactionForceFX_view, ReactionForceFY_view, ReactionForceFZ_view, ReactionForceRX_view, ReactionForceRY_view, ReactionForceRZ_view, ReactionForceValue_view;
        /// <summary>
        /// The seven D flags choose which displacement components DrawDisplacement adds to the node
        /// coordinates (DXY, for example, turns on both X and Y); ND_view draws the undeformed
        /// frame, and DisplacementRender_view enables Render and the shaded per-segment contour.
        /// </summary>
        public bool DX_view, DY_view, DZ_view, DXY_view, DYZ_view, DXZ_view, DXYZ_view, ND_view, DisplacementRender_view, DisplacementValue_view;

        // 変形図の色相の上限
        public int maxColor;

        // 表示設定を持つ属性
        private SolverViewCustomAttribute attributes;

        // Dataクラスから取得するデータ
        private DATA.Data data { get; set; } = new DATA.Data();

        // ResultComponentから取得するデータ
        private SolverComponent.Result result = new SolverComponent.Result();

        // 解析結果から計算する値
        // 解析結果（部材力）
        public List<string> result_stress = new List<string>();

        // 表示用データ
        // 変形図用
        public List<Point3d> result_points = new List<Point3d>();
        public List<Point3d> result_points_scaled = new List<Point3d>();
        /// <summary>
        /// Deformed element lines at true scale (only the selected directions), one per element in
        /// element order; DrawDisplacement divides them to sample the colour bands.
        /// </summary>
        public List<Line> result_lines = new List<Line>();
        /// <summary>
        /// Same element lines but built from the scaled deformed points, so they match what is
        /// drawn on screen.
        /// </summary>
        public List<Line> result_lines_scaled = new List<Line>();
        /// <summary>
        /// Short pieces of each scaled deformed line, nDivide per element, in the same order as the
        /// colour bins in result_displacement_color.
        /// </summary>
        public List<Line> result_lines_conta = new List<Line>();
        /// <summary>
        /// Surfaces built by DrawStress, one per diagram panel, for each force type; the moment
        /// lists get n panels per element, the force lists one.
        /// </summary>
        public List<Surface> result_N = new List<Surface>();
        public List<Surface> result_Qy = new List<Surface>();
        public List<Surface> result_Qz = new List<Surface>();
        public List<Surface> result_Mx = new List<Surface>();
        public List<Surface> result_My = new List<Surface>();
        public List<Surface> result_Mz = new List<Surface>();
        public List<Surface> result_StressAll = new List<Surface>();
        /// <summary>
        /// Mesh twins of the diagram panels, added only when the panel mesh is valid;
        /// SetStressMeshColor paints them from the matching colour list.
        /// </summary>
        public List<Mesh> result_N_Mesh = new List<Mesh>();
        public List<Mesh> result_Qy_Mesh = new List<Mesh>();
        public List<Mesh> result_Qz_Mesh = new List<Mesh>();
        public List<Mesh> result_Mx_Mesh = new List<Mesh>();
        public List<Mesh> result_My_Mesh = new List<Mesh>();
        public List<Mesh> result_Mz_Mesh = new List<Mesh>();
        public List<Mesh> result_StressAll_Mesh = new List<Mesh>();
        /// <summary>
        /// Colour band indices 0 to 8 chosen against nine-band thresholds; SetStressMeshColor pairs
        /// entry j with mesh j, so the pairing only holds while every panel mesh in that list is
        /// valid.
        /// </summary>
        public List<int> result_N_color = new List<int>();
        public List<int> result_Qy_color = new List<int>();
        public List<int> result_Qz_color = new List<int>();
        public List<int> result_Mx_color = new List<int>();
        public List<int> result_My_color = new List<int>();
        public List<int> result_Mz_color = new List<int>();
        public List<int> result_Stress_colorAll = new List<int>();
        /// <summary>
        /// RGB versions of the band indices, appended in step with the integer lists.
        /// </summary>
        public List<Color> result_N_colorRGB = new List<Color>();
        public List<Color> result_Qy_colorRGB = new List<Color>();
        public List<Color> result_Qz_colorRGB = new List<Color>();
        public List<Color> result_Mx_colorRGB = new List<Color>();
        public List<Color> result_My_colorRGB = new List<Color>();
        public List<Color> result_Mz_colorRGB = new List<Color>();
        /// <summary>
        /// End-value labels rounded to digitsNumber digits, added only for panels whose mesh is
        /// valid.
        /// </summary>
        public List<string> result_N_text = new List<string>();
        public List<string> result_Qy_text = new List<string>();
        public List<string> result_Qz_text = new List<string>();
        public List<string> result_Mx_text = new List<string>();
        public List<string> result_My_text = new List<string>();
        public List<string> result_Mz_text = new List<string>();
        public List<string> result_Stress_textAll = new List<string>();
        /// <summary>
        /// Anchor points for the labels in the matching text list, appended in the same order.
        /// </summary>
        public List<Point3d> result_N_point = new List<Point3d>();
        public List<Point3d> result_Qy_point = new List<Point3d>();
        public List<Point3d> result_Qz_point = new List<Point3d>();
        public List<Point3d> result_Mx_point = new List<Point3d>();
        public List<Point3d> result_My_point = new List<Point3d>();
        public List<Point3d> result_Mz_point = new List<Point3d>();
        public List<Point3d> result_Stress_pointAll = new List<Point3d>();

        // 単位関連
        private double dimension = 1000;

        // 記憶用のデータ
        private List<FEM_CMQ> CMQload = new List<FEM_CMQ>();

        // EEL.Visualから取得するデータ
        public double[] ReactionForces = new double[0];
        /// <summary>
        /// One "dx,dy,dz" string per node holding the raw displacement for the selected directions,
        /// with 0 for any direction left off or without a solved degree of freedom.
        /// </summary>
        public List<string> result_displacement = new List<string>();
        /// <summary>
        /// Band index 0 to 6 for every deformed segment, in element-major order, from
        /// DrawDisplacement.
        /// </summary>
        public List<int> result_displacement_color = new List<int>();
        /// <summary>
        /// Colours built from result_displacement_color by AssignDisplacementResult and handed to
        /// the result object.
        /// </summary>
        public List<Color> result_displacement_colorRGB = new List<Color>();
        /// <summary>
        /// Same segments as result_lines_conta, but each one in its own branch; Render reads branch
        /// l*nCircle + j, so the numbering here has to line up with that scheme.
        /// </summary>
        public DataTree<Line> result_lines_contaTree = new DataTree<Line>();
        /// <summary>
        /// Band indices in the same one-item-per-branch layout as result_lines_contaTree.
        /// </summary>
        public DataTree<int> result_displacement_colorTree = new DataTree<int>();
        /// <summary>
        /// Colours for the tree bins; SolveInstance first takes the tree held by the solver result
        /// and AssignDisplacementResult later rebuilds it.
        /// </summary>
        public DataTree<Color> result_displacement_colorRGBTree = new DataTree<Color>();
        /// <summary>
        /// Undeformed node coordinates shared with data.points; DrawDisplacement pairs points[i]
        /// with the deformed node i, so both lists must follow the data.nodes order.
        /// </summary>
        public List<Point3d> points = new List<Point3d>();        // 配置図の節点
        public List<Point3d> point_all = new List<Point3d>();              // 配置図の節点とElementの中点をまとめたリスト
        /// <summary>
        /// Undeformed element lines shared with data.lines and indexed by element position when
        /// divided in DrawDisplacement.
        /// </summary>
        private List<Line> lines = new List<Line>();                       // 配置図の線材

        // 変形図関連
        public List<string> Displacement_text = new List<string>();              // 節点変位を表す文字列
        /// <summary>
        /// Label anchor for each node, halfway between its undeformed position and its scaled
        /// deformed position, so the label sits on the dotted line drawn to the node.
        /// </summary>
        public List<Point3d> Displacement_text_point = new List<Point3d>();       // 節点変位の文字列を表示する座標
        private readonly double Displacement_text_size = 9;                // 節点変位の文字列の大きさ
        /// <summary>
        /// Set in SolveInstance and UpdateRender as SolverDeformationDisplay times
        /// SolverDisplayParameter, then divided by the largest displacement in DrawDisplacement.
        /// </summary>
        public double displacement_ratio = 1;                         // 変形図の倍率

        // 応力図関連
        public double stress_ratio = 1;                               // 部材力図の倍率
        /// <summary>
        /// Product of the model's stress-vector setting and display parameter; it becomes the
        /// length of the longest principal-stress half-arrow in PrincipalVector.
        /// </summary>
        public double stressVector_ratio = 1;                         // 主応力度ベクトルの倍率
        /// <summary>
        /// Product of the attribute's reaction setting and the display parameter; DrawReactionForce
        /// divides it by the largest reaction when auto scale is on.
        /// </summary>
        public double reactionForce_ratio = 1;                        // 支点反力ベクトルの倍率
        private readonly double Stress_text_size = 9;              // 部材力・応力度の文字列の大きさ

        /// <summary>
        /// Target label height in screen pixels; each draw call divides it by the viewport's
        /// pixels-per-unit so labels keep about the same on-screen size at any zoom.
        /// </summary>
        private double fontSize = 9;
        /// <summary>
        /// Decimal places for displacement and member-force labels; the plate stress labels in
        /// PrincipalVector always round to two places instead.
        /// </summary>
        private int digitsNumber = 2;

        #endregion

        // 数値処理用クラス
        public LineElementStressPostProcessing LineElementStressPostProcessingData = new LineElementStressPostProcessing();

        /// <summary>
        /// Plates that pass all filters, in model order; branch k of membraneStress and
        /// bendingStress belongs to FilteredPlates[k], which PrincipalVector relies on.
        /// </summary>
        public List<DATA.MeshElement> FilteredPlates = new List<DATA.MeshElement>();

        /// <summary>
        /// Six values per plate branch: sigma x, sigma y, tau xy, first and second principal
        /// stress, and principal angle in degrees, as PrincipalVector reads them.
        /// </summary>
        public DataTree<double> membraneStress = new DataTree<double>();
        public DataTree<double> bendingStress = new DataTree<double>();

        /// <summary>
        /// One group of lines per drawn principal direction: the shaft plus four arrowhead strokes;
        /// plates or directions with zero length add no group.
        /// </summary>
        public List<List<Line>> result_FV_arrow = new List<List<Line>>();
        public List<List<Line>> result_MV_arrow = new List<List<Line>>();

        /// <summary>
        /// Shaft end point of each arrow group, used as the anchor for its value label.
        /// </summary>
        public List<Point3d> result_FV_point = new List<Point3d>();
        public List<Point3d> result_MV_point = new List<Point3d>();

        /// <summary>
        /// Rounded stress text, one per arrow group, index-aligned with result_FV_arrow.
        /// </summary>
        public List<string> result_FV_text = new List<string>();
        public List<string> result_MV_text = new List<string>();

        /// <summary>
        /// Hue-based colour per arrow group, index-aligned with the arrow list.
        /// </summary>
        public List<Color> result_FV_color = new List<Color>();
        public List<Color> result_MV_color = new List<Color>();

        /// <summary>
        /// The arrow groups placed in branches 0, 1, 2 and so on, for consumers that want tree
        /// data.
        /// </summary>
        public DataTree<Line> result_FV_arrow_out = new DataTree<Line>();
        public DataTree<Line> result_MV_arrow_out = new DataTree<Line>();

        /// <summary>
        /// Combined plate mesh at the scaled deformed position with per-vertex displacement
        /// colours, rebuilt by DrawDisplacement and drawn by DrawDisplacementConta.
        /// </summary>
        public Mesh MergedMesh = new Mesh();

        // 壁の表示の基本色
        public int minColor = 240;

        // ラインの色（全体のメッシュの表面色）を表す値のリスト
        public List<double> lineColors = new List<double>();

        /// <summary>
        /// Indexed by element position, not element number: a true entry draws that member plain
        /// gray in the displacement view instead of the hue gradient.
        /// </summary>
        public bool[] ExclusionBools = new bool[0];
        /// <summary>
        /// Kept beside ExclusionBools with the same default of an empty array.
        /// </summary>
        public bool[] ExclusionSpringBools = new bool[0];

        /// <summary>
        /// Handed to the result object by AssignDisplacementResult; Render clears it at the start
        /// of each rebuild.
        /// </summary>
        public DataTree<Brep> Member_brep_disp = new DataTree<Brep>();
        /// <summary>
        /// Render fills this with one solid mesh per deformed segment at path l*nCircle + j and
        /// also stores it on data, where DrawDisplacementConta looks it up.
        /// </summary>
        public DataTree<Mesh> Member_mesh_disp = new DataTree<Mesh>();

        /// <summary>
        /// Publishes the displacement lists to the solver result object and turns integer colour
        /// bins into Color values, once as a flat list and once as a tree.
        /// </summary>
        public void AssignDisplacementResult()
        {
            // These are reference assignments, so result shares the component's lists; a later
            // Clear in DrawDisplacement also empties what result sees.
            result.result_lines_conta = result_lines_conta;
            result.Member_brep_disp = Member_brep_disp;
            result.Member_mesh_disp = Member_mesh_disp;

            // The flat table maps 0 to 8 through blue, sky blue, green, light green, green yellow,
            // yellow, orange, orange red and red; a bin outside that range adds nothing, which
            // would shorten this list.
            result_displacement_colorRGB.Clear();
            for (int i = 0; i < result_displacement_color.Count; i++)
            {
                int color = result_displacement_color[i];
                switch (color)
                {
                    case 0:
                        result_displacement_colorRGB.Add(Color.Blue);
                        break;
                    case 1:
                        result_displacement_colorRGB.Add(Color.SkyBlue);
                        break;
                    case 2:
                        result_displacement_colorRGB.Add(Color.Green);
                        break;
                    case 3:
                        result_displacement_colorRGB.Add(Color.LightGreen);
                        break;
                    case 4:
                        result_displacement_colorRGB.Add(Color.GreenYellow);
                        break;
                    case 5:
                        result_displacement_colorRGB.Add(Color.Yellow);
                        break;
                    case 6:
                        result_displacement_colorRGB.Add(Color.Orange);
                        break;
                    case 7:
                        result_displacement_colorRGB.Add(Color.OrangeRed);
                        break;
                    case 8:
                        result_displacement_colorRGB.Add(Color.Red);
                        break;
                }
            }

            // The tree table only has seven entries, 0 blue up to 6 red, which covers every band
            // DrawDisplacement can produce.
            result_displacement_colorRGBTree.Clear();
            // Branch j is read with path {j}; that matches because DrawDisplacement numbers
            // segment paths from 0 without gaps, for example paths 20 to 29 for element 2 if
            // nDivide were 10.
            for (int j = 0; j < result_displacement_colorTree.BranchCount; j++)
            {
                GH_Path path = new GH_Path(j);
                for (int i = 0; i < result_displacement_colorTree.Branch(j).Count; i++)
                {
                    // Each branch holds one bin, but the loop still walks the whole branch and
                    // adds one colour per entry under the same path.
                    int color = result_displacement_colorTree[path, i];
                    switch (color)
                    {
                        case 0:
                            result_displacement_colorRGBTree.Add(Color.Blue, path);
                            break;
                        case 1:
                            result_displacement_colorRGBTree.Add(Color.SkyBlue, path);
                            break;
                        case 2:
                            result_displacement_colorRGBTree.Add(Color.Green, path);
                            break;
                        case 3:
                            result_displacement_colorRGBTree.Add(Color.GreenYellow, path);
                            break;
                        case 4:
                            result_displacement_colorRGBTree.Add(Color.Yellow, path);
                            break;
                        case 5:
                            result_displacement_colorRGBTree.Add(Color.Orange, path);
                            break;
                        case 6:
                            result_displacement_colorRGBTree.Add(Color.Red, path);
                            break;
                    }
                }
            }

            // Like the list assignments above, result keeps a reference to this tree rather than a
            // copy.
            result.result_displacement_colorRGBTree = result_displacement_colorRGBTree;

            result.result_displacement_color = result_displacement_colorRGB;
            result.Displacement_text_point = Displacement_text_point;
            result.Displacement_text = Displacement_text;
        }
        /// <summary>
        /// Builds a one-face quad mesh whose vertices follow the argument order, so the face
        /// winding and normal come from how callers order the four corners; nothing checks for
        /// degenerate input, so DrawStress tests IsValid afterwards.
        /// </summary>
        private Mesh CreateMeshFromPoints(Point3d point1, Point3d point2, Point3d point3, Point3d point4)
        {
            Mesh mesh = new Mesh();

            // Vertex indices 0 to 3 refer to the four vertices added below in the same order.
            MeshFace meshFace = new MeshFace();
            meshFace.A = 0;
            meshFace.B = 1;
            meshFace.C = 2;
            meshFace.D = 3;

            mesh.Vertices.Add(point1);
            mesh.Vertices.Add(point2);
            mesh.Vertices.Add(point3);
            mesh.Vertices.Add(point4);
            mesh.Faces.AddFace(meshFace);

            return mesh;
        }

        /// <summary>
        /// 変形図を作成する関数
        /// </summary>
        public void DrawDisplacement()
        {
            // Every list is emptied first because DrawViewportWires can call this method on each
            // frame; without clearing, segments and labels would pile up.
            result_displacement.Clear();
            result_points.Clear();
            result_points_scaled.Clear();
            result_lines.Clear();
            result_lines_scaled.Clear();
            result_displacement_color.Clear();
            result_displacement_colorTree.Clear();
            result_lines_conta.Clear();
            result_lines_contaTree.Clear();
            Displacement_text.Clear();
            Displacement_text_point.Clear();

            // Number of pieces each element is cut into for colouring; the contour tree and Render
            // both rely on exactly this many segments per element.
            int nDivide = Constants.nDivideDisp;

            // 変形後の節点座標を計算
            for (int i = 0; i < data.nNode; i++)
            {
                // dIndex holds six slots per node number: X, Y, Z translations first. For node No
                // 3, X uses dIndex[18], and a slot of -1 means no entry in tu, so the coordinate
                // is left as it was.
                int k = data.nodes[i].No;
                double x1, y1, z1;
                // A solved degree of freedom adds its displacement from tu; this first pass adds
                // all three translations regardless of the view flags, to get the full movement.
                if (data.dIndex[6 * k] != -1)
                {
                    x1 = data.nodes[i].X + data.tu[data.dIndex[6 * k]];
                }
                else
                {
                    x1 = data.nodes[i].X;
                }

                if (data.dIndex[6 * k + 1] != -1)
                {
                    y1 = data.nodes[i].Y + data.tu[data.dIndex[6 * k + 1]];
                }
                else
                {
                    y1 = data.nodes[i].Y;
                }

                if (data.dIndex[6 * k + 2] != -1)
                {
                    z1 = data.nodes[i].Z + data.tu[data.dIndex[6 * k + 2]];
                }
                else
                {
                    z1 = data.nodes[i].Z;
                }

                // Coordinates closer to zero than the duplicate threshold are set to exactly 0 so
                // tiny round-off does not leave near-zero noise in the deformed points.
                if (Math.Abs(x1) < Constants.DuplicateJudgeDefaultThreshold)
                {
                    x1 = 0;
                }
                if (Math.Abs(y1) < Constants.DuplicateJudgeDefaultThreshold)
                {
                    y1 = 0;
                }
                if (Math.Abs(z1) < Constants.DuplicateJudgeDefaultThreshold)
                {
                    z1 = 0;
                }

                // Index i here matches data.nodes order, which the next loop pairs with points[i].
                result_points.Add(new Point3d(x1, y1, z1));
            }

            // Lengths are never negative, so minDisplacement stays at 0 and the colour range
            // always runs from zero to the largest full node movement.
            maxDisplacement = 0.0;
            minDisplacement = 0.0;

            // The scale uses the full three-direction movement from the first pass, so the colour
            // scale does not change when the user switches the displayed direction.
            for (int i = 0; i < data.nNode; i++)
            {
                Line line = new Line(points[i], result_points[i]);

                if (maxDisplacement < line.Length)
                {
                    maxDisplacement = line.Length;
                }
                if (minDisplacement > line.Length)
                {
                    minDisplacement = line.Length;
                }
            }

            // The full-movement points were only needed for the range; the list is rebuilt below
            // with just the displayed directions.
            result_points.Clear();

            // Combined flags open several axes at once: DXY_view sets x and y, and DXYZ_view sets
            // all three.
            bool x_judge = false, y_judge = false, z_judge = false;

            // X is shown when any flag containing X is on.
            if (DX_view || DXY_view || DXZ_view || DXYZ_view)
            {
                x_judge = true;
            }

            if (DY_view || DXY_view || DYZ_view || DXYZ_view)
            {
                y_judge = true;
            }

            if (DZ_view || DXZ_view || DYZ_view || DXYZ_view)
            {
                z_judge = true;
            }

            // 表示する方向の変位のみを考慮した変形後の節点座標を計算
            for (int i = 0; i < data.nNode; i++)
            {
                // Same coordinate build as the first pass, now skipping any axis whose flag is
                // off.
                int k = data.nodes[i].No;
                double x1, y1, z1;
                // The non-short-circuit & evaluates the dIndex lookup even when the direction is
                // off, so 6*k+2 must always be a valid index.
                if (data.dIndex[6 * k] != -1 & x_judge)
                {
                    x1 = data.nodes[i].X + data.tu[data.dIndex[6 * k]];
                }
                else
                {
                    x1 = data.nodes[i].X;
                }

                if (data.dIndex[6 * k + 1] != -1 & y_judge)
                {
                    y1 = data.nodes[i].Y + data.tu[data.dIndex[6 * k + 1]];
                }
                else
                {
                    y1 = data.nodes[i].Y;
                }

                if (data.dIndex[6 * k + 2] != -1 & z_judge)
                {
                    z1 = data.nodes[i].Z + data.tu[data.dIndex[6 * k + 2]];
                }
                else
                {
                    z1 = data.nodes[i].Z;
                }

                if (Math.Abs(x1) < Constants.DuplicateJudgeDefaultThreshold)
                {
                    x1 = 0;
                }
                if (Math.Abs(y1) < Constants.DuplicateJudgeDefaultThreshold)
                {
                    y1 = 0;
                }
                if (Math.Abs(z1) < Constants.DuplicateJudgeDefaultThreshold)
                {
                    z1 = 0;
                }

                result_points.Add(new Point3d(x1, y1, z1));
            }

            // 変形図の色を決めるための閾値を計算
            double[] thresholds = new double[6];
            // Six thresholds split the range into seven equal bands from the top down.
            for (int i = 0; i < 6; i++)
            {
                // Example: max 14 and min 0 give thresholds 12, 10, 8, 6, 4, 2, so a sample of 13
                // lands in band 6 and one of 1.5 in band 0.
                thresholds[i] = maxDisplacement + (minDisplacement - maxDisplacement) / 7 * (i + 1);
            }

            // Largest displacement that should appear exactly displacement_ratio long on screen.
            double maxvalue;
            // デフォルトの変形倍率を計算
            if (attributes.Condition.autoScale)
            {
                // With auto scale on, this is maxDisplacement, because minDisplacement is 0.
                maxvalue = Math.Max(maxDisplacement, minDisplacement);
            }
            else
            {
                // Otherwise the user's fixed reference value from the attribute is used, so
                // several runs can share the same visual scale.
                maxvalue = attributes.Condition.deformationValueDisplay;
            }

            // Example: ratio 1 and maxvalue 20 give deformation_default 0.05, so a node that moves
            // 20 is drawn shifted by 1.
            double deformation = 1.0 * displacement_ratio;
            double deformation_default = 0.0;

            // A zero reference (no movement, or a user value of 0) keeps the factor at 0 and the
            // scaled shape sits on the undeformed one instead of dividing by zero.
            if (maxvalue != 0)
            {
                deformation_default = deformation / maxvalue;
            }

            // 変位を書く
            for (int i = 0; i < data.nNode; i++)
            {
                // Node number again selects the six-slot block in dIndex.
                int j = data.nodes[i].No;
                double x1, y1, z1;
                double xd, yd, zd;


                if (data.dIndex[6 * j] != -1 & x_judge)
                {
                    // The drawn position is scaled, while xd keeps the raw displacement for the
                    // text output below.
                    x1 = data.nodes[i].X + deformation_default * data.tu[data.dIndex[6 * j]];
                    // xd stays raw so result_displacement reports true values whatever the screen
                    // scale.
                    xd = data.tu[data.dIndex[6 * j]];
                }
                else
                {
                    x1 = data.nodes[i].X;
                    xd = 0;
                }

                if (data.dIndex[6 * j + 1] != -1 & y_judge)
                {
                    y1 = data.nodes[i].Y + deformation_default * data.tu[data.dIndex[6 * j + 1]];
                    yd = data.tu[data.dIndex[6 * j + 1]];
                }
                else
                {
                    y1 = data.nodes[i].Y;
                    yd = 0;
                }

                if (data.dIndex[6 * j + 2] != -1 & z_judge)
                {
                    z1 = data.nodes[i].Z + deformation_default * data.tu[data.dIndex[6 * j + 2]];
                    zd = data.tu[data.dIndex[6 * j + 2]];
                }
                else
                {
                    z1 = data.nodes[i].Z;
                    zd = 0;
                }

                result_points_scaled.Add(new Point3d(x1, y1, z1));
                // Values are joined with commas using the current culture's number format.
                result_displacement.Add(xd.ToString() + "," + yd.ToString() + "," + zd.ToString());
            }

            // One scaled and one unscaled deformed line per element, in element order, to match
            // lines[i] in the next loop.
            for (int i = 0; i < data.nElement; i++)
            {
                int j = data.elements[i].No;
                int Elei = data.elements[i].I;
                int Elej = data.elements[i].J;

                result_lines_scaled.Add(new Line(result_points_scaled[Elei], result_points_scaled[Elej]));
                result_lines.Add(new Line(result_points[Elei], result_points[Elej]));
            }

            // 配列の初期化
            Point3d[] L1 = new Point3d[0];
            Point3d[] L2 = new Point3d[0];
            Point3d[] L3 = new Point3d[0];

            // For each element, the undeformed, true-deformed and scaled-deformed lines are
            // divided with the same count, so division point j lines up across all three.
            for (int i = 0; i < data.nElement; i++)
            {
                GH_Path i_1;
                LineCurve line = new LineCurve(lines[i]);
                LineCurve line_d = new LineCurve(result_lines[i]);
                LineCurve line_d_scaled = new LineCurve(result_lines_scaled[i]);

                // DivideByCount with ends included returns nDivide + 1 points, indices 0 to
                // nDivide.
                line.DivideByCount(nDivide, true, out L1);
                line_d.DivideByCount(nDivide, true, out L2);
                line_d_scaled.DivideByCount(nDivide, true, out L3);

                // Segment j-1 runs from point j-1 to point j, and its colour comes from the
                // movement at its end point j.
                for (int j = 1; j < nDivide; j++)
                {
                    // Path number i*nDivide + j - 1 gives every segment of the model its own
                    // consecutive branch.
                    i_1 = new GH_Path(i * nDivide + j - 1);
                    // Distance between an undeformed division point and the matching true-deformed
                    // point: the local movement in the displayed directions.
                    Line line_1 = new Line(L1[j], L2[j]);
                    double lineLength = line_1.Length;

                    // Bands run from 6 above the top threshold down to 0; a value exactly on a
                    // threshold falls into the lower band.
                    if (lineLength > thresholds[0])
                    {
                        result_displacement_color.Add(6);
                        result_displacement_colorTree.Add(6, i_1);
                    }
                    else if (lineLength > thresholds[1] && lineLength <= thresholds[0])
                    {
                        result_displacement_color.Add(5);
                        result_displacement_colorTree.Add(5, i_1);
                    }
                    else if (lineLength > thresholds[2] && lineLength <= thresholds[1])
                    {
                        result_displacement_color.Add(4);
                        result_displacement_colorTree.Add(4, i_1);
                    }
                    else if (lineLength > thresholds[3] && lineLength <= thresholds[2])
                    {
                        result_displacement_color.Add(3);
                        result_displacement_colorTree.Add(3, i_1);
                    }
                    else if (lineLength > thresholds[4] && lineLength <= thresholds[3])
                    {
                        result_displacement_color.Add(2);
                        result_displacement_colorTree.Add(2, i_1);
                    }
                    else if (lineLength > thresholds[5] && lineLength <= thresholds[4])
                    {
                        result_displacement_color.Add(1);
                        result_displacement_colorTree.Add(1, i_1);
                    }
                    else if (lineLength <= thresholds[5])
                    {
                        result_displacement_color.Add(0);
                        result_displacement_colorTree.Add(0, i_1);
                    }
                    // The drawn segment uses the scaled points so it matches the on-screen
                    // deformed shape.
                    result_lines_conta.Add(new Line(L3[j - 1], L3[j]));
                    result_lines_contaTree.Add(new Line(L3[j - 1], L3[j]), i_1);
                }
                // The last segment is handled outside the loop because its colour is sampled at
                // the end point nDivide, which the loop never reaches.
                i_1 = new GH_Path(i * nDivide + nDivide - 1);
                // Movement at the element's end point, sampled the same way as inside the loop.
                Line line1 = new Line(L1[nDivide], L2[nDivide]);
                double l;
                l = line1.Length;
                if (l > thresholds[0])
                {
                    result_displacement_color.Add(6);
                    result_displacement_colorTree.Add(6, i_1);
                }
                else if (l > thresholds[1] && l <= thresholds[0])
                {
                    result_displacement_color.Add(5);
                    result_displacement_colorTree.Add(5, i_1);
                }
                else if (l > thresholds[2] && l <= thresholds[1])
                {
                    result_displacement_color.Add(4);
                    result_displacement_colorTree.Add(4, i_1);
                }
                else if (l > thresholds[3] && l <= thresholds[2])
                {
                    result_displacement_color.Add(3);
                    result_displacement_colorTree.Add(3, i_1);
                }
                else if (l > thresholds[4] && l <= thresholds[3])
                {
                    result_displacement_color.Add(2);
                    result_displacement_colorTree.Add(2, i_1);
                }
                else if (l > thresholds[5] && l <= thresholds[4])
                {
                    result_displacement_color.Add(1);
                    result_displacement_colorTree.Add(1, i_1);
                }
                else if (l <= thresholds[5])
                {
                    result_displacement_color.Add(0);
                    result_displacement_colorTree.Add(0, i_1);
                }
                // Completes nDivide segments for this element, matching the count the tree
                // numbering expects.
                result_lines_conta.Add(new Line(L3[nDivide - 1], L3[nDivide]));
                result_lines_contaTree.Add(new Line(L3[nDivide - 1], L3[nDivide]), i_1);
            }


            // One label per node for the true movement in the displayed directions; the scaled
            // line is built but the label uses the unscaled length.
            for (int i = 0; i < data.nNode; i++)
            {
                Line lineDisp = new Line(points[i], result_points[i]);
                Line lineDispScaled = new Line(points[i], result_points_scaled[i]);
                // Example: a movement of 3.14159 with digitsNumber 2 gives "3.14mm".
                string displacementText = (Math.Round(lineDisp.Length, digitsNumber)).ToString() + "mm";
                Displacement_text.Add(displacementText);
                double fontSize_Disp = fontSize;
                // Averaging two Point3d values puts the label halfway between the undeformed and
                // the scaled deformed node.
                Point3d textPoint = (points[i] + result_points_scaled[i]) / 2;
                Displacement_text_point.Add(textPoint);
            }

            // 線の色を決める
            List<Color> displacement_color = new List<Color>();
            // Hue per node interpolates from minColor at zero movement to maxColor at the largest.
            // Example with maxColor 0: max 10, a node moving 5 gets 240 + 0.5 * (0 - 240) = 120,
            // which GetColorFromHSV turns into green.
            if (maxDisplacement - minDisplacement != 0)
            {
                // The numerator uses the movement in the displayed directions while the range uses
                // the full movement, so nodes can stay below maxColor when some directions are
                // off.
                lineColors = result_points.Select((x, d) => Math.Round(minColor + ((Point3d.Subtract(points[d], x).Length - minDisplacement) / (maxDisplacement - minDisplacement)) * (maxColor - minColor), MidpointRounding.AwayFromZero)).ToList();
            }
            else
            {
                // With no range, every node gets hue 240, which GetColorFromHSV turns into pure
                // blue.
                lineColors = new double[result_points.Count].Select(x => (double)240).ToList();
            }
            // Full saturation and value, so only the hue changes from node to node.
            displacement_color = lineColors.Select(x => GetColorFromHSV(x, 255, 255)).ToList();

            // Plate faces are collected and then appended once into a single mesh for drawing.
            Mesh mergedMesh = new Mesh();
            List<Mesh> mesh_parts = new List<Mesh>();

            // Only plates that passed the filters are added to the combined mesh.
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                if (_PreviewPlateElementNumbers.Contains(data.meshelements[i].No))
                {
                    // An indexD of -1 marks a triangle; otherwise the plate is a quad.
                    if (data.meshelements[i].indexD == -1)
                    {
                        Mesh mesh = new Mesh();
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexA]);
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexB]);
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexC]);
                        mesh.Faces.AddFace(0, 1, 2);
                        // Vertex colours come from the per-node hues, so each face blends the
                        // colours of its corner nodes.
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexA]);
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexB]);
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexC]);
                        mesh_parts.Add(mesh);
                    }
                    else
                    {
                        // Quad plates add a fourth vertex and colour in the same order as the face
                        // indices.
                        Mesh mesh = new Mesh();
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexA]);
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexB]);
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexC]);
                        mesh.Vertices.Add(result_points_scaled[data.meshelements[i].indexD]);
                        mesh.Faces.AddFace(0, 1, 2, 3);
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexA]);
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexB]);
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexC]);
                        mesh.VertexColors.Add(displacement_color[data.meshelements[i].indexD]);
                        mesh_parts.Add(mesh);
                    }
                }
            }

            // Appending copies the parts into one mesh so the viewport draws the plates in a
            // single call.
            mergedMesh.Append(mesh_parts);
            MergedMesh = mergedMesh;
        }
        /// <summary>
        /// 部材ラインの点線を作成する関数
        /// </summary>
        /// <param name="args"></param> ViewPortのArgumentを渡す
        /// <param name="lines"></param> Lineのリスト
        public void DrawND(IGH_PreviewArgs args, List<Line> lines)
        {
            // Draws each given line as a black dotted line; used for the undeformed frame when
            // ND_view is on.
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                args.Display.DrawDottedLine(lines[i], Color.Black);
            }
        }
        /// <summary>
        /// 膜要素の部材メッシュを作成する関数
        /// </summary>
        /// <param name="args"></param> ViewPortのArgumentを渡す
        /// <param name="meshes"></param> Mehsのリスト
        public void DrawNDShell(IGH_PreviewArgs args, List<Mesh> meshes)
        {
            // Draws gray wireframes for the given plate meshes, skipping null entries.
            for (int i = 0; i < meshes.Count; i++)
            {
                if (meshes[i] != null)
                {
                    args.Display.DrawMeshWires(meshes[i], Color.Gray);
                }
            }
        }

        /// <summary>
        /// 表示オプションで「部材間コンター」を選択した際の表示を行う関数
        /// </summary>
        /// <param name="args">ViewPortのArgumentを渡す</param>
        /// <param name="mergedMesh">Meshのリストの結合メッシュ</param>
        public void DrawDisplacementConta(IGH_PreviewArgs args, Mesh mergedMesh)
        {

            // Draws each deformed member either gray or as seven coloured pieces, then the plate
            // wires, then optionally shaded segment solids and displacement labels; it relies on
            // DrawDisplacement having filled result_points_scaled, lineColors and the contour tree
            // first.
            int weight = 2;
            var elements = data.elements;

            // Element position i indexes ExclusionBools, while the filter test uses the element
            // number.
            for (int i = 0; i < elements.Count; i++)
            {
                if (_PreviewBeamElementNumbers.Contains(elements[i].No))
                {
                    DATA.Element element = elements[i];
                    int I = element.I;
                    int J = element.J;

                    Point3d point_deformation_scaled_I = result_points_scaled[I];
                    Point3d point_deformation_scaled_J = result_points_scaled[J];

                    // ExclusionBools must hold at least one entry per element position;
                    // SolveInstance substitutes a false array of nElement entries when the model
                    // has none.
                    if (ExclusionBools[i])
                    {
                        Line line = new Line(point_deformation_scaled_I, point_deformation_scaled_J);
                        args.Display.DrawLine(line, Color.Gray, weight);
                    }
                    else
                    {

                        // The member is split into seven equal pieces along the scaled deformed
                        // line.
                        var d = (point_deformation_scaled_J - point_deformation_scaled_I) / 7;
                        var h = lineColors[I];
                        var h7 = lineColors[J];
                        // Dividing by 6 makes piece 0 use the I-end hue and piece 6 the J-end hue.
                        // Example: hues 240 and 180 step by -10: 240, 230, ... 180.
                        var hd = (h7 - h) / 6;
                        for (int p = 0; p < 7; p++)
                        {
                            var l = new Line(point_deformation_scaled_I + d * p, point_deformation_scaled_I + d * (p + 1));

                            // Full saturation and value, so colour depends only on the
                            // interpolated hue.
                            var color = GetColorFromHSV(h + hd * p, 255, 255);
                            args.Display.DrawLine(l, color, weight);
                        }
                    }

                }

            }

            // メッシュの表示
            args.Display.DrawMeshWires(mergedMesh, Color.Black);

            // 部材の変位コンターを描画
            if (DisplacementRender_view)
            {
                // Branch count is read here but the loop below indexes paths by element and
                // segment instead.
                int resultDispCount = result_displacement_colorRGBTree.BranchCount;

                // An empty colour tree skips the shaded solids, but the false-colour plate mesh
                // below is still drawn.
                if (result_displacement_colorRGBTree.DataCount != 0)
                {
                    var nElement = data.nElement;

                    for (int i = 0; i < nElement; i++)
                    {
                        if (_PreviewBeamElementNumbers.Contains(elements[i].No))
                        {
                            // Segment k of element i is looked up as the k-th path of the colour
                            // tree, so the tree must list paths in the order DrawDisplacement
                            // created them.
                            for (int j = 0; j < Constants.nDivideDisp; j++)
                            {
                                int k = i * Constants.nDivideDisp + j;
                                int n1 = k;
                                GH_Path path = result_displacement_colorRGBTree.Paths[n1];
                                // Each branch holds one colour, so item 0 is the segment's band
                                // colour.
                                Color color_displacement = result_displacement_colorRGBTree[path, 0];
                                // A new material per segment carries that segment's colour, drawn
                                // two-sided at 30% transparency.
                                DisplayMaterial displayMaterial = new DisplayMaterial();
                                displayMaterial.Diffuse = color_displacement;
                                displayMaterial.IsTwoSided = true;
                                // Lighting is switched on so the shaded member solids show depth.
                                args.Display.EnableLighting(true);
                                displayMaterial.Transparency = 0.3;

                                // Member_mesh_disp must have been filled by Render with the same
                                // path numbering. A path with no mesh is skipped.
                                if (!data.Member_mesh_disp.PathExists(path))
                                {
                                    continue;
                                }
                                // The solid is shaded with the band colour and its wires drawn in
                                // the same colour so edges stay visible through the transparency.
                                args.Display.DrawMeshShaded(data.Member_mesh_disp[path, 0], displayMaterial);
                                args.Display.DrawMeshWires(data.Member_mesh_disp[path, 0], result_displacement_colorRGBTree[path, 0]);
                            }
                        }
                    }
                }

                // Uses the per-vertex colours set in DrawDisplacement to paint the plates with the
                // hue contour.
                args.Display.DrawMeshFalseColors(mergedMesh);
            }

            if (DisplacementValue_view)
            {
                // The frustum far plane faces the camera, so labels placed on it read flat to the
                // screen.
                Plane plane;
                args.Viewport.GetFrustumFarPlane(out plane);

                for (int i = 0; i < data.nNode; i++)
                {
                    // Only nodes used by filtered beams or plates get a dotted movement line and
                    // label.
                    if (_PreviewNodeNumbers.Contains(data.nodes[i].No))
                    {
                        Line line = new Line(points[i], result_points_scaled[i]);
                        args.Display.DrawDottedLine(line, Color.Black);

                        double fontsize_Disp = fontSize;
                        var textPosition = Displacement_text_point[i];
                        var text = Displacement_text[i];

                        // Plane is a value type, so moving its origin only changes this local copy
                        // for the current label.
                        plane.Origin = Displacement_text_point[i];

                        double vScale;
                        // Pixels per world unit at the label position; dividing the pixel size by
                        // it gives a world height that looks the same at any zoom.
                        args.Viewport.GetWorldToScreenScale(textPosition, out vScale);
                        fontsize_Disp /= (double)vScale;

                        // Text3d wraps native resources, so each label is disposed right after
                        // drawing.
                        Text3d textField_Disp = new Text3d(text, plane, fontsize_Disp);
                        args.Display.Draw3dText(textField_Disp, Color.Black);
                        textField_Disp.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds principal-stress arrows for membrane and bending stress of the filtered plates,
        /// keeping only directions with a non-zero arrow so arrows, anchors, texts and colours stay
        /// index-aligned for DrawVector.
        /// </summary>
        public void DrawPlateStress()
        {
            // Both arrow sets are rebuilt from scratch on every call.
            result_FV_arrow.Clear();
            result_FV_point.Clear();
            result_FV_text.Clear();
            result_FV_color.Clear();

            result_MV_arrow.Clear();
            result_MV_point.Clear();
            result_MV_text.Clear();
            result_MV_color.Clear();

            // With no plate elements, the lists stay empty and the output trees keep their
            // previous content.
            if (data.meshelements.Count > 0)
            {
                // Item1 holds two arrow groups per plate, Item2 two texts and Item3 two colours,
                // in the same order.
                var tupleFV = PrincipalVector(FilteredPlates, membraneStress, data.alignPlane, stressVector_ratio);

                var result_FV_arrow1 = tupleFV.Item1;
                var result_FV_text1 = tupleFV.Item2;
                var result_FV_color1 = tupleFV.Item3;

                // Each plate yields up to two groups: index 0 for the first principal stress and
                // index 1 for the second.
                for (int i = 0; i < result_FV_arrow1.Count; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // A zero-length direction has an empty group and is skipped together with
                        // its text and colour.
                        if (result_FV_arrow1[i][j].Count > 0)
                        {
                            result_FV_arrow.Add(result_FV_arrow1[i][j]);
                            // The first line of a group is the shaft, so its end point anchors the
                            // label.
                            result_FV_point.Add(result_FV_arrow1[i][j][0].To);
                            result_FV_text.Add(result_FV_text1[i][j]);
                            result_FV_color.Add(result_FV_color1[i][j]);
                        }
                    }
                }

                // Each arrow group gets its own branch, so the output tree mirrors the list order.
                result_FV_arrow_out.Clear();
                for (int i = 0; i < result_FV_arrow.Count; i++)
                {
                    GH_Path path = new GH_Path(i);
                    result_FV_arrow_out.AddRange(result_FV_arrow[i], path);
                }

                // Bending stresses go through the same routine with the same scale, so membrane
                // and bending arrows share one length ratio.
                var tupleMV = PrincipalVector(FilteredPlates, bendingStress, data.alignPlane, stressVector_ratio);

                var result_MV_arrow1 = tupleMV.Item1;
                var result_MV_text1 = tupleMV.Item2;
                var result_MV_color1 = tupleMV.Item3;

                for (int i = 0; i < result_MV_arrow1.Count; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (result_MV_arrow1[i][j].Count > 0)
                        {
                            result_MV_arrow.Add(result_MV_arrow1[i][j]);
                            result_MV_point.Add(result_MV_arrow1[i][j][0].To);
                            result_MV_text.Add(result_MV_text1[i][j]);
                            result_MV_color.Add(result_MV_color1[i][j]);
                        }
                    }
                }

                result_MV_arrow_out.Clear();
                for (int i = 0; i < result_MV_arrow.Count; i++)
                {
                    GH_Path path = new GH_Path(i);
                    result_MV_arrow_out.AddRange(result_MV_arrow[i], path);
                }

            }
        }

        /// <summary>
        /// Draws each arrow group in its own colour and, when PlateStressValue_view is on, its
        /// value label; arrow, point, text and colour lists must have matching counts.
        /// </summary>
        public void DrawVector(IGH_PreviewArgs args, List<List<Line>> arrow, List<Point3d> point, List<string> textStress, List<Color> color)
        {
            for (int i = 0; i < arrow.Count; i++)
            {
                for (int j = 0; j < arrow[i].Count; j++)
                {
                    int weight_width = 1;
                    // Every stroke of a group uses the group's colour at 1-pixel width.
                    args.Display.DrawLine(arrow[i][j], color[i], weight_width);
                }
            }


            // Labels use the far-plane orientation so they face the camera.
            if (PlateStressValue_view)
            {
                Plane plane;
                args.Viewport.GetFrustumFarPlane(out plane);
                for (int j = 0; j < point.Count; j++)
                {
                    string text = textStress[j];
                    double fontsize_Stress = fontSize;

                    // Plane is a value type, so changing the origin only affects this call's copy.
                    plane.Origin = point[j];
                    double vScale;
                    args.Viewport.GetWorldToScreenScale(point[j], out vScale);
                    // Keeps the label height constant in screen pixels, as in the displacement
                    // labels.
                    fontsize_Stress /= (double)vScale;

                    Text3d textField_Stress = new Text3d(text, plane, fontsize_Stress);
                    args.Display.Draw3dText(textField_Stress, Color.Black);
                    textField_Stress.Dispose();
                }
            }


        }

        /// <summary>
        /// 応力ベクトルを表示する関数
        /// </summary>
        /// <param name="plates"></param>
        /// <param name="ShellStress"></param>
        /// <param name="AlignPlane"></param>
        /// <param name="vectorDisplayRatio"></param>
        public (List<List<List<Line>>>, List<List<string>>, List<List<Color>>) PrincipalVector(List<DATA.MeshElement> plates, DataTree<double> ShellStress, Plane AlignPlane, double vectorDisplayRatio)
        {
            // Returns, per plate, two arrow groups, two text labels and two colours; vectors[i][0]
            // is the first principal direction and vectors[i][1] the second.
            List<List<List<Line>>> vectors = new List<List<List<Line>>>();
            List<List<string>> texts = new List<List<string>>();
            List<List<Color>> colors = new List<List<Color>>();

            List<double> sigmaX = new List<double>();
            List<double> sigmaY = new List<double>();
            List<double> tauXY = new List<double>();
            List<double> stress1 = new List<double>();
            List<double> stress2 = new List<double>();
            List<double> angle = new List<double>();

            // Branch i must belong to plates[i], which SolveInstance ensures by renumbering the
            // filtered branches from 0.
            for (int i = 0; i < plates.Count; i++)
            {
                // Slots 0 to 2 are the in-plane stresses in the plate's local axes.
                sigmaX.Add(ShellStress.Branch(i)[0]);
                sigmaY.Add(ShellStress.Branch(i)[1]);
                tauXY.Add(ShellStress.Branch(i)[2]);
                // Slots 3 and 4 are the two principal stresses, drawn as the two arrows.
                stress1.Add(ShellStress.Branch(i)[3]);
                stress2.Add(ShellStress.Branch(i)[4]);
                // The angle arrives in degrees; dividing by 360 and multiplying by 2π gives
                // radians, for example 45 becomes 0.785.
                angle.Add(ShellStress.Branch(i)[5] / 360 * Math.PI * 2);
            }

            // 応力度の小さいほうを内向きに書く用の処理
            List<bool> judges = new List<bool>();
            for (int i = 0; i < stress1.Count; i++)
            {
                judges.Add(Math.Abs(stress1[i]) < Math.Abs(stress2[i]));
            }

            // 表示しない方向の主応力度ベクトルを削除
            if (!(Positive_view && Negative_view))
            {
                // With both signs shown nothing changes; with only one sign the other becomes 0;
                // with neither, every stress is 0 and no arrows are drawn.
                if (Positive_view)
                {
                    // Only tensile (positive) values survive when only the positive view is on.
                    stress1 = stress1.Select(x => x > 0 ? x : 0).ToList();
                    stress2 = stress2.Select(x => x > 0 ? x : 0).ToList();
                }
                else if (Negative_view)
                {
                    // Only compressive (negative) values survive when only the negative view is
                    // on.
                    stress1 = stress1.Select(x => x < 0 ? x : 0).ToList();
                    stress2 = stress2.Select(x => x < 0 ? x : 0).ToList();
                }
                else
                {
                    // Neither sign selected: every value is zeroed so no arrow has length.
                    stress1 = stress1.Select(x => (double)0).ToList();
                    stress2 = stress2.Select(x => (double)0).ToList();
                }
            }

            // Both principal sets are pooled so all plates share one length scale and one colour
            // range.
            var stress_All = new List<double>(stress1);
            stress_All.AddRange(stress2);
            // Largest absolute stress over both directions; the arrow for this value gets length
            // vectorDisplayRatio.
            double stressAllMax = stress_All.Count > 0 ? Math.Max(Math.Abs(stress_All.Max()), Math.Abs(stress_All.Min())) : 0.0;
            // Zeros removed here are filtered-out values, so they do not pull the colour range
            // toward zero.
            stress_All = stress_All.Where(x => x != 0).ToList();
            double stressAllMaxNonZero = 0.0;
            double stressAllMinNonZero = 0.0;
            // With no non-zero values the colour range stays at 0 to 0.
            if (stress_All.Count > 0)
            {
                stressAllMaxNonZero = stress_All.Max();
                stressAllMinNonZero = stress_All.Min();
            }

            // Each plate gets a centroid and a local frame from its undeformed nodes, then two
            // arrows in that frame.
            for (int i = 0; i < plates.Count; i++)
            {
                // 相当板の節点位置を取得
                var element = plates[i];
                // Corner indices select data.nodes entries by position.
                var i1 = element.indexA;
                var i2 = element.indexB;
                var i3 = element.indexC;
                Point3d centroid = new Point3d();
                Vector3d vec_Sxx_1 = new Vector3d();
                Vector3d vec_Sxy_1 = new Vector3d();
                Vector3d vec_Syy_1 = new Vector3d();
                // Axis indices used to average coordinates component by component.
                int[] XYZ = new int[] { 0, 1, 2 };
                Plane globalPlane;

                // The first face of the plate's own mesh decides whether it is handled as a
                // triangle or a quad.
                if (plates[i].ms.Faces[0].IsTriangle)
                {
                    // 三角形の場合の中心点の計算
                    var node_1 = new double[] { data.nodes[i1].X, data.nodes[i1].Y, data.nodes[i1].Z };
                    var node_2 = new double[] { data.nodes[i2].X, data.nodes[i2].Y, data.nodes[i2].Z };
                    var node_3 = new double[] { data.nodes[i3].X, data.nodes[i3].Y, data.nodes[i3].Z };

                    // Item1's first 3x3 block holds the local x, y and z axes as rows; Item2 is
                    // the triangle area, not needed here.
                    var tupleTransMatrix = TransformMatrix(node_1, node_2, node_3);

                    var tMatrix = tupleTransMatrix.Item1;

                    // The triangle area returned as Item2 is kept but not needed for drawing the
                    // arrows.
                    var c = tupleTransMatrix.Item2;

                    // Centroid is the mean of the three corners.
                    var v1 = XYZ.Select(x => (node_1[x] + node_2[x] + node_3[x]) / 3).ToList();
                    centroid = new Point3d(v1[0], v1[1], v1[2]);  // 三角形の中心点座標

                    // Row 0 is the local x axis along edge 1 to 2, row 1 the in-plane local y
                    // axis, and row 2 the unit normal, despite the variable names.
                    vec_Sxx_1 = new Vector3d(tMatrix[0, 0], tMatrix[0, 1], tMatrix[0, 2]);
                    vec_Sxy_1 = new Vector3d(tMatrix[1, 0], tMatrix[1, 1], tMatrix[1, 2]);
                    vec_Syy_1 = new Vector3d(tMatrix[2, 0], tMatrix[2, 1], tMatrix[2, 2]);

                }
                else if (plates[i].ms.Faces[0].IsQuad)
                {
                    // 四辺形の場合の中心点の計算
                    var i4 = element.indexD;
                    var node_1 = new double[] { data.nodes[i1].X, data.nodes[i1].Y, data.nodes[i1].Z };
                    var node_2 = new double[] { data.nodes[i2].X, data.nodes[i2].Y, data.nodes[i2].Z };
                    var node_3 = new double[] { data.nodes[i3].X, data.nodes[i3].Y, data.nodes[i3].Z };
                    var node_4 = new double[] { data.nodes[i4].X, data.nodes[i4].Y, data.nodes[i4].Z };

                    // A material name that matches no entry makes the [0] index throw.
                    var E1 = data.materials.Where(x => x.Name == element.Mat).ToList()[0].YoungRatio;
                    var v = data.materials.Where(x => x.Name == element.Mat).ToList()[0].Poisson;

                    // The quad frame is built from edge midpoints rather than from a single edge.
                    var Tmatrix = TransformMatrix(node_1, node_2, node_3, node_4);

                    // Centroid is the mean of the four corners.
                    var v1 = XYZ.Select(x => (node_1[x] + node_2[x] + node_3[x] + node_4[x]) / 4).ToList();
                    centroid = new Point3d(v1[0], v1[1], v1[2]);  // 四辺形の中心点座標

                    // Rows give local x, in-plane y and the unit normal, like the triangle case.
                    vec_Sxx_1 = new Vector3d(Tmatrix[0, 0], Tmatrix[0, 1], Tmatrix[0, 2]);
                    vec_Sxy_1 = new Vector3d(Tmatrix[1, 0], Tmatrix[1, 1], Tmatrix[1, 2]);
                    vec_Syy_1 = new Vector3d(Tmatrix[2, 0], Tmatrix[2, 1], Tmatrix[2, 2]);
                }

                // 主応力度ベクトルを書くための平面を作成
                globalPlane = new Plane(centroid, vec_Sxx_1, vec_Sxy_1);

                // With a valid alignment plane, the arrows show normal stress along the plane's X
                // direction projected onto the plate and along its perpendicular, instead of the
                // principal directions.
                if (AlignPlane.IsValid)
                {
                    // v2 is the alignment plane's Z axis, used as the projection direction.
                    var v1 = AlignPlane.XAxis;
                    var v2 = AlignPlane.ZAxis;
                    var v3 = vec_Syy_1;
                    // Moves v1 along v2 until it lies in the plate: the normal component n·v1 is
                    // cancelled by subtracting (n·v1)/(n·v2) times v2, so n·vector_4 becomes 0.
                    var vector_4 = v1 + (-(v3.X * v1.X + v3.Y * v1.Y + v3.Z * v1.Z)) / (v3.X * v2.X + v3.Y * v2.Y + v3.Z * v2.Z) * v2;
                    // Angle from the plate's local x to the projected direction, measured in the
                    // plate plane.
                    var newAngle = Vector3d.VectorAngle(vec_Sxx_1, vector_4, globalPlane);
                    // Mohr's circle: v is the centre and r the radius computed from sigma x, sigma
                    // y and tau xy.
                    var v = (sigmaX[i] + sigmaY[i]) / 2;
                    var r = Math.Sqrt(Math.Pow(sigmaX[i] - v, 2) + Math.Pow(tauXY[i], 2));
                    // Normal stress at an angle θ is centre plus radius times cos(2(θp - θ));
                    // stress1 is taken along the aligned direction and stress2 at 90 degrees to
                    // it.
                    stress1[i] = v + r * Math.Cos(2 * (angle[i] - newAngle));
                    stress2[i] = v - r * Math.Cos(2 * (angle[i] - newAngle));
                    // The sign filter is applied again because the aligned values are recomputed
                    // from the raw stresses.
                    if (!Positive_view)
                    {
                        stress1[i] = Math.Min(stress1[i], 0);
                        stress2[i] = Math.Min(stress2[i], 0);
                    }
                    if (!Negative_view)
                    {
                        stress1[i] = Math.Max(stress1[i], 0);
                        stress2[i] = Math.Max(stress2[i], 0);
                    }
                    // The arrow frame is rotated to the aligned direction instead of the principal
                    // one.
                    angle[i] = newAngle;
                }

                // ローカルの主応力度ベクトルを作成
                globalPlane.Rotate(angle[i], vec_Syy_1);

                // 主応力度ベクトルの準備
                var vectors1 = new List<List<Line>>() { new List<Line>(), new List<Line>() };
                // Both stresses for this plate, after filtering and alignment.
                var stress_vector = new double[] { stress1[i], stress2[i] };
                // j = 0 draws along the frame's X axis; j = 1 first turns the frame a further 90
                // degrees.
                for (int j = 0; j < 2; j++)
                {
                    double length_vector = 0;
                    double ArrowLength = 0.25;
                    // Example: stress 50, largest 100 and ratio 2 give a half-length of 1, so the
                    // shaft spans 2 units centred on the centroid.
                    length_vector = Math.Abs(stress_vector[j]) / stressAllMax * vectorDisplayRatio;
                    // Zero-length directions leave their group empty, which DrawPlateStress then
                    // skips.
                    if (length_vector != 0)
                    {
                        // The rotation happens only when the second arrow is drawn, after the
                        // first arrow has already used the unrotated frame.
                        if (j == 1)
                        {
                            globalPlane.Rotate(Math.PI / 2, vec_Syy_1);
                        }

                        // The shaft first runs from the centroid outward by length_vector.
                        Line temp_line = new Line(centroid, globalPlane.XAxis, length_vector);
                        // Extending the start by the same length centres the shaft on the
                        // centroid.
                        temp_line.Extend(length_vector, 0);
                        vectors1[j].Add(temp_line);

                        // For compression the strokes at each end point back toward the centroid,
                        // so the arrowheads point inward; tension uses the opposite strokes and
                        // points outward.
                        if (stress_vector[j] < 0)
                        {
                            // Strokes are a quarter of length_vector, so arrowheads scale with the
                            // stress.
                            vectors1[j].Add(new Line(temp_line.From, (-globalPlane.XAxis + globalPlane.YAxis), ArrowLength * length_vector));
                            vectors1[j].Add(new Line(temp_line.From, (-globalPlane.XAxis - globalPlane.YAxis), ArrowLength * length_vector));
                            vectors1[j].Add(new Line(temp_line.To, (globalPlane.XAxis + globalPlane.YAxis), ArrowLength * length_vector));
                            vectors1[j].Add(new Line(temp_line.To, (globalPlane.XAxis - globalPlane.YAxis), ArrowLength * length_vector));
                        }
                        else
                        {
                            // Tension: strokes lean toward the centroid, forming heads that point
                            // away from it.
                            vectors1[j].Add(new Line(temp_line.From, (globalPlane.XAxis + globalPlane.YAxis), ArrowLength * length_vector));
                            vectors1[j].Add(new Line(temp_line.From, (globalPlane.XAxis - globalPlane.YAxis), ArrowLength * length_vector));
                            vectors1[j].Add(new Line(temp_line.To, (-globalPlane.XAxis + globalPlane.YAxis), ArrowLength * length_vector));
                            vectors1[j].Add(new Line(temp_line.To, (-globalPlane.XAxis - globalPlane.YAxis), ArrowLength * length_vector));
                        }
                    }
                }
                vectors.Add(vectors1);

                // Labels always use two decimals, independent of digitsNumber.
                var textStress1 = System.Math.Round(stress1[i], 2).ToString();
                var textStress2 = System.Math.Round(stress2[i], 2).ToString();

                var textStress = new List<string>() { textStress1, textStress2 };

                texts.Add(textStress);

                var color_r = 0;
                var color_g = 0;

                // The side with the larger magnitude is mapped to hue 0 (red). Example: range -100
                // to 20 gives -100 hue 0 and 20 hue 240 (blue); range -10 to 100 gives 100 red and
                // -10 blue.
                if (Math.Abs(stressAllMinNonZero) > Math.Abs(stressAllMaxNonZero))
                {
                    color_r = 0;
                    color_g = 240;
                }
                else
                {
                    color_r = 240;
                    color_g = 0;
                }


                // Position of the stress inside the non-zero range, 0 at the minimum and 1 at the
                // maximum.
                double stress1Ratio = (stress1[i] - stressAllMinNonZero) / Math.Abs(stressAllMaxNonZero - stressAllMinNonZero);
                double stress2Ratio = (stress2[i] - stressAllMinNonZero) / Math.Abs(stressAllMaxNonZero - stressAllMinNonZero);

                // Linear hue between the two end hues, rounded to a whole degree.
                var h1 = Math.Round(color_r + ((color_g - color_r) * stress1Ratio), MidpointRounding.AwayFromZero);
                var h2 = Math.Round(color_r + ((color_g - color_r) * stress2Ratio), MidpointRounding.AwayFromZero);

                // Full saturation and value, so arrows differ only in hue.
                var ResultPestColor1 = GetColorFromHSV(h1, 255, 255);
                var ResultPestColor2 = GetColorFromHSV(h2, 255, 255);

                var ResultPestColor = new List<Color>() { ResultPestColor1, ResultPestColor2 };
                colors.Add(ResultPestColor);
            }
            return (vectors, texts, colors);
        }

        /// <summary>
        /// Builds the local frame of a triangle: x along node 1 to node 2, z as the unit normal, y
        /// as z cross x; the 3x3 rotation is repeated on the diagonal of an 18x18 matrix, and the
        /// triangle area comes back as the second item.
        /// </summary>
        public (double[,], double) TransformMatrix(double[] node1, double[] node2, double[] node3)
        {
            // Six 3x3 diagonal blocks, so the same rotation fills every block.
            double[,] globalMatrix = new double[18, 18];
            double[] ex;
            double[] ey;
            double[] ez;
            double[] l1 = new double[3];
            double[] l2 = new double[3];
            double[] l3 = new double[3];
            List<double[]> vectors;

            // l1, l2 and l3 are the edge vectors opposite nodes 1, 2 and 3; l3 runs from node 1 to
            // node 2.
            for (int i = 0; i < 3; i++)
            {
                l1[i] = node3[i] - node2[i];
                l2[i] = node1[i] - node3[i];
                l3[i] = node2[i] - node1[i];
            }

            // Length of the edge from node 1 to node 2.
            var r21_norm = Math.Sqrt(l3[0] * l3[0] + l3[1] * l3[1] + l3[2] * l3[2]);

            // Unit x axis along that edge.
            ex = l3.Select(x => x / r21_norm).ToArray();
            ey = new double[3];
            // This is the cross product l2 × l3, normal to the triangle and twice its area in
            // length.
            ey[0] = -l3[1] * l2[2] + l2[1] * l3[2];
            ey[1] = -l3[2] * l2[0] + l2[2] * l3[0];
            ey[2] = -l3[0] * l2[1] + l2[0] * l3[1];

            // Length of the cross product, equal to twice the triangle area.
            var a2 = Math.Sqrt(ey[0] * ey[0] + ey[1] * ey[1] + ey[2] * ey[2]);

            // Half the cross-product length is the triangle area. Example: corners (0,0,0),
            // (2,0,0), (0,1,0) give 2 and area 1.
            var a1 = a2 * 0.5;
            // Dividing by twice the area, which is the cross-product length, gives the unit
            // normal.
            ez = ey.Select(x => x / (a1 * 2)).ToArray();

            ey = new double[3];
            // y = z × x completes a right-handed orthonormal frame lying in the plate plane.
            ey[0] = ez[1] * ex[2] - ex[1] * ez[2];
            ey[1] = ez[2] * ex[0] - ex[2] * ez[0];
            ey[2] = ez[0] * ex[1] - ex[0] * ez[1];

            // Rows x, y, z form the rotation from global to local coordinates.
            vectors = new List<double[]>() { ex, ey, ez };

            // The same rotation is written into each of the six 3x3 diagonal blocks.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        int ib = 3 * i + j;
                        int kb = 3 * i + k;
                        // Block i covers rows and columns 3i to 3i+2.
                        globalMatrix[ib, kb] = vectors[j][k];
                    }
                }
            }
            // Returns the block-diagonal matrix and the area.
            return (globalMatrix, a1);
        }

        /// <summary>
        /// Builds a quad's local frame from edge midpoints and returns a 24x24 block-diagonal
        /// matrix with the 3x3 rotation on all eight blocks.
        /// </summary>
        public double[,] TransformMatrix(double[] node1, double[] node2, double[] node3, double[] node4)
        {
            // Eight 3x3 diagonal blocks, each holding the same rotation.
            double[,] globalMatrix = new double[24, 24];
            int[] XYZ = new int[] { 0, 1, 2 };
            // Midpoints of the four edges 1-2, 2-3, 3-4 and 4-1.
            var c12 = XYZ.Select(x => (node1[x] + node2[x]) / 2).ToList();
            var c23 = XYZ.Select(x => (node2[x] + node3[x]) / 2).ToList();
            var c34 = XYZ.Select(x => (node3[x] + node4[x]) / 2).ToList();
            var c41 = XYZ.Select(x => (node4[x] + node1[x]) / 2).ToList();
            // Local x runs from the midpoint of edge 4-1 to the midpoint of edge 2-3.
            var A = XYZ.Select(x => (c23[x] - c41[x])).ToList();
            var detA = Math.Sqrt(A[0] * A[0] + A[1] * A[1] + A[2] * A[2]);
            // Normalised x axis.
            double[] d = XYZ.Select(x => A[x] / detA).ToArray();
            // B joins the midpoints of edges 1-2 and 3-4, crossing A inside the quad.
            var B = XYZ.Select(x => (c34[x] - c12[x])).ToList();
            var detC = Math.Sqrt(Math.Pow(A[1] * B[2] - B[1] * A[2], 2) + Math.Pow(A[2] * B[0] - B[2] * A[0], 2) + Math.Pow(A[0] * B[1] - B[0] * A[1], 2));

            double[] c = new double[3];
            // Unit normal from A × B.
            c[0] = (A[1] * B[2] - B[1] * A[2]) / detC;
            c[1] = (A[2] * B[0] - B[2] * A[0]) / detC;
            c[2] = (A[0] * B[1] - B[0] * A[1]) / detC;

            double[] e = new double[3];
            // e = c × d gives the in-plane y axis perpendicular to x.
            e[0] = c[1] * d[2] - d[1] * c[2];
            e[1] = c[2] * d[0] - d[2] * c[0];
            e[2] = c[0] * d[1] - d[0] * c[1];

            // Rows x, y, z form the global-to-local rotation.
            double[][] vectors = new double[][] { d, e, c };

            // The same rotation is written into every diagonal block.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        int ib = 3 * i + j;
                        int kb = 3 * i + k;
                        globalMatrix[ib, kb] = vectors[j][k];
                    }
                }
            }

            return globalMatrix;
        }

        /// <summary>
        /// 節点反力のベクトルを出力する関数
        /// </summary>
        /// <param name="args"></param>
        public void DrawReactionForce(IGH_PreviewArgs args)
        {
            // No reactions means nothing to draw, and returning also avoids calling Max on empty
            // lists below.
            if (ReactionForces.Length == 0)
            {
                return;
            }

            // Reactions come six per support: FX, FY, FZ, RX, RY, RZ; the k-th entry of each list
            // belongs to the k-th boundary.
            List<double> ReactionForceFX = new List<double>();
            List<double> ReactionForceFY = new List<double>();
            List<double> ReactionForceFZ = new List<double>();
            List<double> ReactionForceRX = new List<double>();
            List<double> ReactionForceRY = new List<double>();
            List<double> ReactionForceRZ = new List<double>();

            // i % 6 picks the component: indices 0, 6, 12 go to FX, 1, 7, 13 to FY, and so on.
            for (int i = 0; i < ReactionForces.Length; i++)
            {
                var remainder = i % 6;
                if (remainder == 0) { ReactionForceFX.Add(ReactionForces[i]); }
                if (remainder == 1) { ReactionForceFY.Add(ReactionForces[i]); }
                if (remainder == 2) { ReactionForceFZ.Add(ReactionForces[i]); }
                if (remainder == 3) { ReactionForceRX.Add(ReactionForces[i]); }
                if (remainder == 4) { ReactionForceRY.Add(ReactionForces[i]); }
                if (remainder == 5) { ReactionForceRZ.Add(ReactionForces[i]); }
            }

            // Largest absolute value per component, used for auto scaling.
            double ReactionForceFXValue = ReactionForceFX.Select(x => Math.Abs(x)).Max();
            double ReactionForceFYValue = ReactionForceFY.Select(x => Math.Abs(x)).Max();
            double ReactionForceFZValue = ReactionForceFZ.Select(x => Math.Abs(x)).Max();
            double ReactionForceRXValue = ReactionForceRX.Select(x => Math.Abs(x)).Max();
            double ReactionForceRYValue = ReactionForceRY.Select(x => Math.Abs(x)).Max();
            double ReactionForceRZValue = ReactionForceRZ.Select(x => Math.Abs(x)).Max();

            // Forces and moments get separate maxima, so arrows and arcs are scaled independently.
            double ReactionForceFMax = (new List<double>() { ReactionForceFXValue, ReactionForceFYValue, ReactionForceFZValue }).Max();
            double ReactionForceRMax = (new List<double>() { ReactionForceRXValue, ReactionForceRYValue, ReactionForceRZValue }).Max();

            // Without auto scale the user ratio is used directly as length per unit of force.
            double ReactionForceDefaultValue = reactionForce_ratio;
            // With auto scale, the largest force of any support and direction draws with shaft
            // length Force1 times the ratio.
            if (attributes.Condition.autoScale)
            {
                ReactionForceDefaultValue /= ReactionForceFMax;
            }

            var colorReactionForce = Color.Purple;
            double fontSize_RF = fontSize;
            var viewport_RF = args.Viewport;
            Plane plane;
            args.Viewport.GetFrustumFarPlane(out plane);

            // Force0 scales the two arrowhead strokes, Force1 the shaft; Force2 is the arc radius
            // and Force3 the arc arrowhead, in units of the scale factor.
            double Force0 = 1;
            double Force1 = 5;
            double Force2 = 5;
            double Force3 = 2;

            // Boundary i reads the i-th entry of each component list, so boundaries must be in the
            // order of the reaction vector.
            for (int i = 0; i < data.boundaries.Count; i++)
            {
                // Force arrows are drawn only at supports whose node is used by a filtered
                // element.
                if (_PreviewNodeNumbers.Contains(data.boundaries[i].No))
                {
                    // Raw reaction values for the three translational directions at this support.
                    var L1 = ReactionForceFX[i];
                    var L2 = ReactionForceFY[i];
                    var L3 = ReactionForceFZ[i];

                    // Support position taken from data.points by the boundary's node number.
                    var P1 = data.points[data.boundaries[i].No];

                    Line line = new Line();
                    if (ReactionForceFX_view && L1 != 0)
                    {
                        // The negative length flips each stroke to the side opposite the reaction
                        // sign, so the head strokes sit at the node and point along the reaction.
                        // Example: FX 10 with scale 0.02 gives a shaft ending 1 unit in -X, with
                        // the head at the node pointing +X.
                        line = new Line(P1, new Vector3d(0.5, 0, 0.5), (-L1 * Force0) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        line = new Line(P1, new Vector3d(0.5, 0, -0.5), (-L1 * Force0) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        // Shaft five times as long as the head strokes, ending away from the node.
                        line = new Line(P1, new Vector3d(1, 0, 0), (-L1 * Force1) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        if (ReactionForceValue_view)
                        {
                            // Label shows the raw value rounded to two decimals with a kN suffix,
                            // placed at the shaft's far end.
                            var text = (Math.Round(L1, 2)).ToString() + "kN";
                            plane.Origin = line.To;

                            double vScale;
                            // Label height is kept constant in screen pixels, as in the other
                            // labels.
                            viewport_RF.GetWorldToScreenScale(line.To, out vScale);
                            fontSize_RF = fontSize / vScale;

                            Text3d textField_RF = new Text3d(text, plane, fontSize_RF);

                            args.Display.Draw3dText(textField_RF, Color.Black);
                            textField_RF.Dispose();
                        }
                    }
                    // Y reactions use the same construction rotated into the Y direction.
                    if (ReactionForceFY_view && L2 != 0)
                    {
                        line = new Line(P1, new Vector3d(0, 0.5, 0.5), (-L2 * Force0) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        line = new Line(P1, new Vector3d(0, 0.5, -0.5), (-L2 * Force0) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        line = new Line(P1, new Vector3d(0, 1, 0), (-L2 * Force1) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        if (ReactionForceValue_view)
                        {
                            var text = (Math.Round(L2, 2)).ToString() + "kN";
                            plane.Origin = line.To;

                            double vScale;
                            viewport_RF.GetWorldToScreenScale(line.To, out vScale);
                            fontSize_RF = fontSize / vScale;

                            Text3d textField_RF = new Text3d(text, plane, fontSize_RF);

                            args.Display.Draw3dText(textField_RF, Color.Black);
                            textField_RF.Dispose();
                        }
                    }
                    // Z reactions draw the head strokes in the XZ plane around the Z axis.
                    if (ReactionForceFZ_view && L3 != 0)
                    {
                        line = new Line(P1, new Vector3d(0.5, 0, 0.5), (-L3 * Force0) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        line = new Line(P1, new Vector3d(-0.5, 0, 0.5), (-L3 * Force0) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        line = new Line(P1, new Vector3d(0, 0, 1), (-L3 * Force1) * ReactionForceDefaultValue);
                        args.Display.DrawLine(line, colorReactionForce, 2);
                        if (ReactionForceValue_view)
                        {
                            var text = (Math.Round(L3, 2)).ToString() + "kN";
                            plane.Origin = line.To;

                            double vScale;
                            viewport_RF.GetWorldToScreenScale(line.To, out vScale);
                            fontSize_RF = fontSize / vScale;

                            Text3d textField_RF = new Text3d(text, plane, fontSize_RF);

                            args.Display.Draw3dText(textField_RF, Color.Black);
                            textField_RF.Dispose();
                        }
                    }
                }
            }

            // Moments get their own auto scale so the largest moment gives an arc of radius Force2
            // times the ratio.
            if (attributes.Condition.autoScale)
            {
                ReactionForceDefaultValue = reactionForce_ratio / ReactionForceRMax;
            }


            // This loop does not consult _PreviewNodeNumbers, so moment symbols appear at every
            // support with a non-zero component.
            for (int i = 0; i < data.boundaries.Count; i++)
            {
                Line line = new Line();
                var L1 = ReactionForceRX[i];
                var L2 = ReactionForceRY[i];
                var L3 = ReactionForceRZ[i];
                var P1 = data.points[data.boundaries[i].No];
                if (ReactionForceRX_view && L1 != 0)
                {
                    // The arc centre is offset half a unit in -X from the support, independent of
                    // scale.
                    var P2 = new Point3d((-0.5), 0, 0) + P1;
                    // The arc lies in the plane normal to X, starting on the -Y side.
                    var plane0 = new Plane(P2, -Vector3d.YAxis, Vector3d.ZAxis);
                    // The arc sweeps 1.8π (324 degrees), clockwise or counter-clockwise depending
                    // on the moment's sign, and its radius follows the moment scale.
                    var arc = new Arc(plane0, Force2 * ReactionForceDefaultValue, Math.Sign(L1) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, colorReactionForce, 2);
                    // Head strokes start at the arc's start point and flip with the moment's sign.
                    line = new Line(P2 + new Point3d(0, -Force2 * ReactionForceDefaultValue, 0), new Vector3d(0, 0.5, 0.5), Math.Sign(L1) * Force3 * ReactionForceDefaultValue);
                    args.Display.DrawLine(line, colorReactionForce, 2);
                    line = new Line(P2 + new Point3d(0, -Force2 * ReactionForceDefaultValue, 0), new Vector3d(0, -0.5, 0.5), Math.Sign(L1) * Force3 * ReactionForceDefaultValue);
                    args.Display.DrawLine(line, colorReactionForce, 2);
                    if (ReactionForceValue_view)
                    {
                        var text = (Math.Round(L1, 2)).ToString() + "kNm";
                        // The label sits at the arc's end point, while its size is measured at the
                        // arrowhead stroke.
                        plane.Origin = arc.EndPoint;

                        double vScale;
                        viewport_RF.GetWorldToScreenScale(line.To, out vScale);
                        fontSize_RF = fontSize / vScale;

                        Text3d textField_RF = new Text3d(text, plane, fontSize_RF);

                        args.Display.Draw3dText(textField_RF, Color.Black);
                        textField_RF.Dispose();
                    }
                }
                if (ReactionForceRY_view && L2 != 0)
                {
                    // RY arcs centre half a unit in -Y and lie in the XZ plane.
                    var P2 = new Point3d(0, (-0.5), 0) + P1;
                    var plane0 = new Plane(P2, Vector3d.XAxis, Vector3d.ZAxis);
                    var arc = new Arc(plane0, Force2 * ReactionForceDefaultValue, Math.Sign(L2) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, colorReactionForce, 2);
                    line = new Line(P2 + new Point3d(Force2 * ReactionForceDefaultValue, 0, 0), new Vector3d(0.5, 0, 0.5), Math.Sign(L2) * Force3 * ReactionForceDefaultValue);
                    args.Display.DrawLine(line, colorReactionForce, 2);
                    line = new Line(P2 + new Point3d(Force2 * ReactionForceDefaultValue, 0, 0), new Vector3d(-0.5, 0, 0.5), Math.Sign(L2) * Force3 * ReactionForceDefaultValue);
                    args.Display.DrawLine(line, colorReactionForce, 2);
                    if (ReactionForceValue_view)
                    {
                        var text = (Math.Round(L2, 2)).ToString() + "kNm";
                        plane.Origin = arc.EndPoint;
                        double vScale;
                        viewport_RF.GetWorldToScreenScale(line.To, out vScale);
                        fontSize_RF = fontSize / vScale;

                        Text3d textField_RF = new Text3d(text, plane, fontSize_RF);

                        args.Display.Draw3dText(textField_RF, Color.Black);
                        textField_RF.Dispose();
                    }

                }
                if (ReactionForceRZ_view && L3 != 0)
                {
                    // For RZ the centre offset is scaled with the moment factor, and the sweep
                    // sign is reversed compared with RX and RY.
                    var P2 = new Point3d(0, 0, (0.5)) * ReactionForceDefaultValue + P1;
                    var plane0 = new Plane(P2, Vector3d.XAxis, Vector3d.YAxis);
                    var arc = new Arc(plane0, Force2 * ReactionForceDefaultValue, -Math.Sign(L3) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, colorReactionForce, 2);
                    line = new Line(P2 + new Point3d(Force2 * ReactionForceDefaultValue, 0, 0), new Vector3d(0.5, 0.5, 0), -Math.Sign(L3) * Force3 * ReactionForceDefaultValue);
                    args.Display.DrawLine(line, colorReactionForce, 2);
                    line = new Line(P2 + new Point3d(Force2 * ReactionForceDefaultValue, 0, 0), new Vector3d(-0.5, 0.5, 0), -Math.Sign(L3) * Force3 * ReactionForceDefaultValue);
                    args.Display.DrawLine(line, colorReactionForce, 2);
                    if (ReactionForceValue_view)
                    {
                        var text = (Math.Round(L3, 2)).ToString() + "kNm";
                        plane.Origin = arc.EndPoint;
                        double vScale;
                        viewport_RF.GetWorldToScreenScale(line.To, out vScale);
                        fontSize_RF = fontSize / vScale;

                        Text3d textField_RF = new Text3d(text, plane, fontSize_RF);

                        args.Display.Draw3dText(textField_RF, Color.Black);
                        textField_RF.Dispose();
                    }
                }
            }
        }

        public void DrawStress()
        {
            // Clears the diagram lists before rebuilding; each force type then gets surfaces,
            // meshes, colour bands, labels and anchors per filtered element.
            result_stress.Clear();
            result_N.Clear();
            result_Qy.Clear();
            result_Qz.Clear();
            result_Mx.Clear();
            result_My.Clear();
            result_Mz.Clear();
            result_StressAll.Clear();
            result_N_Mesh.Clear();
            result_Qy_Mesh.Clear();
            result_Qz_Mesh.Clear();
            result_Mx_Mesh.Clear();
            result_My_Mesh.Clear();
            result_Mz_Mesh.Clear();
            result_StressAll_Mesh.Clear();
            result_N_color.Clear();
            result_Qy_color.Clear();
            result_Qz_color.Clear();
            result_My_color.Clear();
            result_Mz_color.Clear();
            result_N_colorRGB.Clear();
            result_Qy_colorRGB.Clear();
            result_Qz_colorRGB.Clear();
            result_My_colorRGB.Clear();
            result_Mz_colorRGB.Clear();
            result_Stress_colorAll.Clear();
            result_N_text.Clear();
            result_Qy_text.Clear();
            result_Qz_text.Clear();
            result_My_text.Clear();
            result_Mz_text.Clear();
            result_Stress_textAll.Clear();
            result_N_point.Clear();
            result_Qy_point.Clear();
            result_Qz_point.Clear();
            result_My_point.Clear();
            result_Mz_point.Clear();
            result_Stress_pointAll.Clear();

            int Elei, Elej;
            // Number of stations per member for moment diagrams: n - 1 interior points and n
            // panels.
            int n = 15;

            // Moment components are divided by n21 and force components by dimension before
            // display.
            double n21 = 1000000;

            // 部材力図の描画用の変数を作成
            double s_N, s_Qy, s_Qz, s_My, s_Mz, s_m, s1, s2;           // 部材力の最大値を比較するための変数
            double Q_value = 0;                                         // せん断力図の色決めに使う値
            double N_value = 0;                                         // 軸力図の色決めに使う値
            // Working arrays for the interior stations, reused element by element.
            double[] x_positions = new double[n];
            double[] N_L_Mz = new double[n];
            double[] N_L_My = new double[n];
            // Eight thresholds per force type split its range into nine colour bands.
            double[] Thsld_N = new double[8];
            double[] Thsld_Qy = new double[8];
            double[] Thsld_Qz = new double[8];
            double[] Thsld_My = new double[8];
            double[] Thsld_Mz = new double[8];

            var i_1 = 0.0;
            var i_2 = 0.0;

            // ベクトル処理用の待避ベクトル
            MATRIX.Matrix matrixVectorJ1 = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix matrixVectorJ2 = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix matrixVectorMyk1 = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix matrixVectorMyk2 = new MATRIX.Matrix(3, 1);
            List<MATRIX.Matrix> matrixVectorMy1 = new List<MATRIX.Matrix>();
            MATRIX.Matrix matrixVectorI1 = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix matrixVectorJ10 = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix matrixVectorMyk3 = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix matrixVectorMyk4 = new MATRIX.Matrix(3, 1);
            List<MATRIX.Matrix> matrixVectorMz1 = new List<MATRIX.Matrix>();
            List<MATRIX.Matrix> matrixVectorMz0 = new List<MATRIX.Matrix>();
            MATRIX.Matrix matrixF1 = new MATRIX.Matrix(3, 3);

            // 3次元ベクトルのやつ
            Point3d pushDown = new Point3d();
            Point3d tempPoint0 = new Point3d();
            Point3d VectorMy1 = new Point3d();
            Point3d VectorMy2 = new Point3d();
            List<Point3d> VectorMzk1 = new List<Point3d>();
            List<Point3d> VectorMyk1 = new List<Point3d>();

            // One slot per station so diagram points can be written by station index.
            for (var i = 0; i < n; i++)
            {
                matrixVectorMy1.Add(new MATRIX.Matrix(3, 1));
                matrixVectorMz1.Add(new MATRIX.Matrix(3, 1));
                matrixVectorMz0.Add(new MATRIX.Matrix(3, 1));
                VectorMzk1.Add(new Point3d());
                VectorMyk1.Add(new Point3d());
            }

            // Extremes start from element 0's I-end values, so data.stress must have at least one
            // element.
            maxN = data.stress[0][0, 0] / dimension;
            minN = data.stress[0][0, 0] / dimension;
            maxQy = data.stress[0][1, 0] / dimension;
            minQy = data.stress[0][1, 0] / dimension;
            maxQz = data.stress[0][2, 0] / dimension;
            minQz = data.stress[0][2, 0] / dimension;
            maxMx = data.stress[0][3, 0] / n21;
            minMx = data.stress[0][3, 0] / n21;
            maxMy = data.stress[0][4, 0] / n21;
            minMy = data.stress[0][4, 0] / n21;
            maxMz = data.stress[0][5, 0] / n21;
            minMz = data.stress[0][5, 0] / n21;

            // First pass: find the extremes over filtered elements, including the mid-span moments
            // caused by member loads.
            for (var i = 0; i < data.nElement; i++)
            {
                bool remain = true;
                // An element is kept only if every filter accepts it; with no filters every
                // element is kept.
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }

                if (remain)
                {
                    // i_1 totals the member-load moment terms acting on My for this element.
                    i_1 = 0;

                    if (CMQload.Count != 0)
                    {
                        for (var j = 0; j < CMQload.Count; j++)
                        {
                            // ElementNo is one-based, so element position i matches ElementNo - 1.
                            if (i == CMQload[j].ElementNo - 1)
                            {
                                // Directions 2 and 5 feed the My curve; directions 1 and 4 feed Mz
                                // further down.
                                if (CMQload[j].direction == 2 || CMQload[j].direction == 5)
                                {
                                    i_1 += CMQload[j].M / n21;
                                }
                            }
                        }
                    }

                    // The J-end My is negated so both ends use the same sign convention along the
                    // member.
                    var i1 = data.stress[i][4, 0] / n21;
                    var j1 = -data.stress[i][10, 0] / n21;

                    double My_plus = 0;
                    double My_minus = 0;
                    // Samples the n - 1 interior stations at L/n steps, for n = 15 at L/15 up to
                    // 14L/15.
                    for (var j = 0; j < (n - 1); j++)
                    {
                        var x_L_My = (data.elements[i].Length / n) * (j + 1);
                        // Parabola matching i1 at x = 0 and j1 at x = L, with mid-span value (i1 +
                        // j1)/2 - i_1. Example: i1 10, j1 -10, i_1 5 give -5 at mid-span.
                        var M_L_My = i1 + (j1 - i1 - 4 * i_1) * x_L_My / data.elements[i].Length + 4 * i_1 * x_L_My * x_L_My / (data.elements[i].Length * data.elements[i].Length);

                        if (My_plus < M_L_My)
                        {
                            My_plus = M_L_My;
                        }
                        if (My_minus > M_L_My)
                        {
                            My_minus = M_L_My;
                        }
                    }

                    // i_2 totals member-load moment terms that bend about the other axis for Mz.
                    i_2 = 0.0;

                    if (CMQload.Count != 0)
                    {
                        for (int j = 0; j < CMQload.Count; j++)
                        {
                            if (i == CMQload[j].ElementNo - 1)
                            {
                                // Directions 1 and 4 add to the Mz load term.
                                if (CMQload[j].direction == 1 || CMQload[j].direction == 4)
                                {
                                    i_2 += CMQload[j].M / n21;
                                }
                            }
                        }
                    }

                    // I-end Mz is negated here and the curve below negates the linear part again.
                    i1 = -data.stress[i][5, 0] / n21;
                    j1 = data.stress[i][11, 0] / n21;
                    double Mz_plus = 0;
                    double Mz_minus = 0;
                    for (var j = 0; j < (n - 1); j++)
                    {
                        var x_L_Mz = (data.elements[i].Length / n) * (j + 1);
                        // Curve giving -i1 at x = 0 and -j1 at x = L, with mid-span value -(i1 +
                        // j1)/2 - i_2.
                        var M_L_Mz = -(i1 + (j1 - i1 + 4 * i_2) * x_L_Mz / data.elements[i].Length) + 4 * i_2 * x_L_Mz * x_L_Mz / (data.elements[i].Length * data.elements[i].Length);

                        if (Mz_plus < M_L_Mz)
                        {
                            Mz_plus = M_L_Mz;
                        }
                        if (Mz_minus > M_L_Mz)
                        {
                            Mz_minus = M_L_Mz;
                        }
                    }

                    // Axial and shear extremes use the negated I-end value and the plain J-end
                    // value, the same sign rule as the diagram colours.
                    if (maxN < -data.stress[i][0, 0] / dimension)
                    {
                        maxN = -data.stress[i][0, 0] / dimension;
                    }
                    if (maxN < data.stress[i][6, 0] / dimension)
                    {
                        maxN = data.stress[i][6, 0] / dimension;
                    }
                    // Minimum axial force uses the same sign handling as the maximum.
                    if (minN > -data.stress[i][0, 0] / dimension)
                    {
                        minN = -data.stress[i][0, 0] / dimension;
                    }
                    if (minN > data.stress[i][6, 0] / dimension)
                    {
                        minN = data.stress[i][6, 0] / dimension;
                    }
                    if (maxQy < -data.stress[i][1, 0] / dimension)
                    {
                        maxQy = -data.stress[i][1, 0] / dimension;
                    }
                    if (maxQy < data.stress[i][7, 0] / dimension)
                    {
                        maxQy = data.stress[i][7, 0] / dimension;
                    }
                    if (minQy > -data.stress[i][1, 0] / dimension)
                    {
                        minQy = -data.stress[i][1, 0] / dimension;
                    }
                    if (minQy > data.stress[i][7, 0] / dimension)
                    {
                        minQy = data.stress[i][7, 0] / dimension;
                    }
                    if (maxQz < -data.stress[i][2, 0] / dimension)
                    {
                        maxQz = -data.stress[i][2, 0] / dimension;
                    }
                    if (maxQz < data.stress[i][8, 0] / dimension)
                    {
                        maxQz = data.stress[i][8, 0] / dimension;
                    }
                    if (minQz > -data.stress[i][2, 0] / dimension)
                    {
                        minQz = -data.stress[i][2, 0] / dimension;
                    }
                    if (minQz > data.stress[i][8, 0] / dimension)
                    {
                        minQz = data.stress[i][8, 0] / dimension;
                    }
                    // Torsion extremes use both ends without negation.
                    if (maxMx < data.stress[i][3, 0] / n21)
                    {
                        maxMx = data.stress[i][3, 0] / n21;
                    }
                    if (maxMx < data.stress[i][9, 0] / n21)
                    {
                        maxMx = data.stress[i][9, 0] / n21;
                    }
                    if (minMx > data.stress[i][3, 0] / n21)
                    {
                        minMx = data.stress[i][3, 0] / n21;
                    }
                    if (minMx > data.stress[i][9, 0] / n21)
                    {
                        minMx = data.stress[i][9, 0] / n21;
                    }
                    // My extremes from the end values first, then from the interior curve.
                    if (maxMy < data.stress[i][4, 0] / n21)
                    {
                        maxMy = data.stress[i][4, 0] / n21;
                    }
                    if (maxMy < -data.stress[i][10, 0] / n21)
                    {
                        maxMy = -data.stress[i][10, 0] / n21;
                    }
                    if (minMy > data.stress[i][4, 0] / n21)
                    {
                        minMy = data.stress[i][4, 0] / n21;
                    }
                    if (minMy > -data.stress[i][10, 0] / n21)
                    {
                        minMy = -data.stress[i][10, 0] / n21;
                    }
                    // Interior extremes can exceed the end values when member loads are present.
                    if (maxMy < My_plus)
                    {
                        maxMy = My_plus;
                    }
                    if (minMy > My_minus)
                    {
                        minMy = My_minus;
                    }
                    if (maxMz < data.stress[i][5, 0] / n21)
                    {
                        maxMz = data.stress[i][5, 0] / n21;
                    }
                    if (maxMz < -data.stress[i][11, 0] / n21)
                    {
                        maxMz = -data.stress[i][11, 0] / n21;
                    }
                    if (minMz > data.stress[i][5, 0] / n21)
                    {
                        minMz = data.stress[i][5, 0] / n21;
                    }
                    if (minMz > -data.stress[i][11, 0] / n21)
                    {
                        minMz = -data.stress[i][11, 0] / n21;
                    }
                    // Interior Mz extremes from the sampled curve.
                    if (maxMz < Mz_plus)
                    {
                        maxMz = Mz_plus;
                    }
                    if (minMz > Mz_minus)
                    {
                        minMz = Mz_minus;
                    }
                }
            }

            // 部材力ごとの最大値を探す
            s_N = Math.Max(Math.Abs(maxN), Math.Abs(minN));
            // s_m is the largest absolute force value over N, Qy and Qz, and s2 the largest over
            // My and Mz; Mx is left out of both.
            s_Qy = Math.Max(Math.Abs(maxQy), Math.Abs(minQy));
            s_Qz = Math.Max(Math.Abs(maxQz), Math.Abs(minQz));
            s1 = Math.Max(s_Qy, s_Qz);
            // One scale for all forces keeps axial and shear diagrams comparable.
            s_m = Math.Max(s_N, s1);
            s_My = Math.Max(Math.Abs(maxMy), Math.Abs(minMy));
            s_Mz = Math.Max(Math.Abs(maxMz), Math.Abs(minMz));
            // One scale for both bending moments.
            s2 = Math.Max(s_My, s_Mz);

            // 自動スケールでない場合は指定値を基準値にする
            if (data.SolverAutoScale)
            {
                // With auto scale the same maxima are kept.
                s_N = Math.Max(Math.Abs(maxN), Math.Abs(minN));
                s_Qy = Math.Max(Math.Abs(maxQy), Math.Abs(minQy));
                s_Qz = Math.Max(Math.Abs(maxQz), Math.Abs(minQz));
                s1 = Math.Max(s_Qy, s_Qz);
                s_m = Math.Max(s_N, s1);
                s_My = Math.Max(Math.Abs(maxMy), Math.Abs(minMy));
                s_Mz = Math.Max(Math.Abs(maxMz), Math.Abs(minMz));
                s2 = Math.Max(s_My, s_Mz);
            }
            else
            {
                // With a fixed display value, forces and moments share that user value as the
                // reference instead of the model maxima.
                s_N = data.SolverStressValueDisplay;
                s1 = data.SolverStressValueDisplay;
                s_m = data.SolverStressValueDisplay;
                s2 = data.SolverStressValueDisplay;
            }

            // The reference value is drawn stress_ratio units tall.
            var defaultValue = 1.0 * stress_ratio;

            // r1 scales force diagrams: a force equal to s_m gets height stress_ratio.
            var r1 = defaultValue / s_m;
            // r2 scales moment diagrams the same way. Example: stress_ratio 2 and s2 50 give r2
            // 0.04, so a moment of 25 is drawn 1 unit tall.
            var r2 = defaultValue / s2;
            double N_L = 0;

            // Thresholds step from the maximum down by a ninth of the range. Example: max 90, min
            // 0 give 80, 70, ... 10.
            for (var i = 0; i < 8; i++)
            {
                // 断面力図の色決めの閾値
                Thsld_N[i] = maxN + ((minN - maxN) / 9) * (i + 1);
                Thsld_Qy[i] = maxQy + ((minQy - maxQy) / 9) * (i + 1);
                Thsld_Qz[i] = maxQz + ((minQz - maxQz) / 9) * (i + 1);
                Thsld_My[i] = maxMy + ((minMy - maxMy) / 9) * (i + 1);
                Thsld_Mz[i] = maxMz + ((minMz - maxMz) / 9) * (i + 1);
            }

            // result_stress gets one string per element, filtered or not, with all twelve end
            // values.
            for (var i = 0; i < data.nElement; i++)
            {
                // Rows 0 to 5 are the I-end N, Qy, Qz, Mx, My, Mz and rows 6 to 11 the J end.
                var n_i = data.stress[i][0, 0] / dimension;
                var q_y = data.stress[i][1, 0] / dimension;
                var q_z = data.stress[i][2, 0] / dimension;
                var mx = data.stress[i][3, 0] / n21;
                var my = data.stress[i][4, 0] / n21;
                var mz = data.stress[i][5, 0] / n21;
                var n_j = data.stress[i][6, 0] / dimension;
                var q_y_j = data.stress[i][7, 0] / dimension;
                var q_z_j = data.stress[i][8, 0] / dimension;
                var mx_j = data.stress[i][9, 0] / n21;
                var my_j = data.stress[i][10, 0] / n21;
                var mz_j = data.stress[i][11, 0] / n21;

                // Values are joined with commas using the current culture's number format.
                result_stress.Add(n_i.ToString() + "," + q_y.ToString() + "," + q_z.ToString() + "," + mx.ToString() + ","
                               + my.ToString() + "," + mz.ToString() + "," + n_j.ToString() + "," + q_y_j.ToString() + ","
                               + q_z_j.ToString() + "," + mx_j.ToString() + "," + my_j.ToString() + "," + mz_j.ToString());
            }

            // My図を作成
            for (var i = 0; i < data.nElement; i++)
            {
                // My diagram: fifteen panels per filtered element, offset along local z.
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }

                if (remain)
                {

                    // Load term for the My parabola, rebuilt per element.
                    i_1 = 0;

                    if (CMQload.Count != 0)
                    {
                        for (var j = 0; j < CMQload.Count; j++)
                        {
                            if (i == CMQload[j].ElementNo - 1)
                            {
                                if (CMQload[j].direction == 2 || CMQload[j].direction == 5)
                                {
                                    i_1 += CMQload[j].M / n21;
                                }
                            }
                        }
                    }

                    // Element end positions index data.nodes.
                    Elei = data.elements[i].I;
                    Elej = data.elements[i].J;

                    matrixVectorI1[0, 0] = data.nodes[Elei].X;
                    matrixVectorI1[1, 0] = data.nodes[Elei].Y;
                    matrixVectorI1[2, 0] = data.nodes[Elei].Z;

                    matrixVectorJ10[0, 0] = data.nodes[Elej].X;
                    matrixVectorJ10[1, 0] = data.nodes[Elej].Y;
                    matrixVectorJ10[2, 0] = data.nodes[Elej].Z;

                    // Tcompo[i] turns global coordinates into the element's local frame; its
                    // transpose is used below to go back.
                    matrixVectorJ1 = data.Tcompo[i] * matrixVectorI1;
                    matrixVectorJ2 = data.Tcompo[i] * matrixVectorJ10;

                    var i1 = data.stress[i][4, 0] / n21;
                    var j1 = -data.stress[i][10, 0] / n21;

                    // Values smaller than 0.001 in magnitude become +0.001, so the diagram never
                    // has exactly zero height; this also drops the sign of tiny negative values.
                    if (Math.Abs(i1) < 0.001)
                    {
                        i1 = 0.001;
                    }

                    if (Math.Abs(j1) < 0.001)
                    {
                        j1 = 0.001;
                    }

                    // Overwrites the stress_ratio field with the moment scale; after DrawStress
                    // the field holds whichever scale ran last, until SolveInstance or
                    // UpdateRender resets it.
                    stress_ratio = r2;
                    // Copy of the element's transform used for the inverse step.
                    matrixF1 = data.Tcompo[i];

                    // Fourteen interior stations for n = 15.
                    for (var j = 0; j < (n - 1); j++)
                    {
                        // Distance along the member of station j.
                        var x_L = (data.elements[i].Length / n) * (j + 1);
                        x_positions[j] = matrixVectorJ1[0, 0] + x_L;
                        // Same parabola as in the first pass, evaluated at each station.
                        N_L_My[j] = i1 + (j1 - i1 - 4 * i_1) * x_L / data.elements[i].Length + 4 * i_1 * x_L * x_L / (data.elements[i].Length * data.elements[i].Length);
                        // The same tiny-value clamp as the end values.
                        if (Math.Abs(N_L_My[j]) < 0.001)
                        {
                            N_L_My[j] = 0.001;
                        }

                        // Colour of panel j uses the larger magnitude of its two bounding values;
                        // for the first panel that is i1 and station 0.
                        if (j == 0)
                        {
                            if (Math.Abs(i1) > Math.Abs(N_L_My[0]))
                            {
                                N_L = i1;
                            }
                            else
                            {
                                N_L = N_L_My[0];
                            }
                        }
                        else if (Math.Abs(N_L_My[j - 1]) > Math.Abs(N_L_My[j]))
                        {
                            N_L = N_L_My[j - 1];
                        }
                        else
                        {
                            N_L = N_L_My[j];
                        }

                        // モーメント図のカラー判定
                        if (N_L > Thsld_My[0])
                        {
                            // For My, the highest band is blue and the lowest red; Mz and the
                            // shear diagrams use the reverse order.
                            result_My_color.Add(0);
                            result_My_colorRGB.Add(Color.Blue);
                        }
                        else if (N_L > Thsld_My[1] && N_L <= Thsld_My[0])
                        {
                            result_My_color.Add(1);
                            result_My_colorRGB.Add(Color.SkyBlue);
                        }
                        else if (N_L > Thsld_My[2] && N_L <= Thsld_My[1])
                        {
                            result_My_color.Add(2);
                            result_My_colorRGB.Add(Color.Green);
                        }
                        else if (N_L > Thsld_My[3] && N_L <= Thsld_My[2])
                        {
                            result_My_color.Add(3);
                            result_My_colorRGB.Add(Color.LightGreen);
                        }
                        else if (N_L > Thsld_My[4] && N_L <= Thsld_My[3])
                        {
                            result_My_color.Add(4);
                            result_My_colorRGB.Add(Color.GreenYellow);
                        }
                        else if (N_L > Thsld_My[5] && N_L <= Thsld_My[4])
                        {
                            result_My_color.Add(5);
                            result_My_colorRGB.Add(Color.Yellow);
                        }
                        else if (N_L > Thsld_My[6] && N_L <= Thsld_My[5])
                        {
                            result_My_color.Add(6);
                            result_My_colorRGB.Add(Color.Orange);
                        }
                        else if (N_L > Thsld_My[7] && N_L <= Thsld_My[6])
                        {
                            result_My_color.Add(7);
                            result_My_colorRGB.Add(Color.OrangeRed);
                        }
                        else if (N_L <= Thsld_My[7])
                        {
                            result_My_color.Add(8);
                            result_My_colorRGB.Add(Color.Red);
                        }

                        // モーメント図のPoint3dの準備
                        matrixVectorMy1[j][0, 0] = x_positions[j];
                        matrixVectorMy1[j][1, 0] = matrixVectorJ1[1, 0];
                        matrixVectorMy1[j][2, 0] = matrixVectorJ1[2, 0];
                        // Axis point back in global coordinates through the transpose.
                        matrixVectorMz0[j] = matrixF1.Trans() * matrixVectorMy1[j];
                        // The diagram point is pushed along local -z by the scaled moment.
                        matrixVectorMy1[j][2, 0] = matrixVectorJ1[2, 0] - stress_ratio * N_L_My[j];
                        // Offset point in global coordinates.
                        matrixVectorMz1[j] = matrixF1.Trans() * matrixVectorMy1[j];

                        // VectorMzk1 holds the offset (diagram) points and VectorMyk1 the axis
                        // points, despite the names.
                        VectorMzk1[j] = new Point3d(matrixVectorMz1[j][0, 0], matrixVectorMz1[j][1, 0], matrixVectorMz1[j][2, 0]);
                        VectorMyk1[j] = new Point3d(matrixVectorMz0[j][0, 0], matrixVectorMz0[j][1, 0], matrixVectorMz0[j][2, 0]);
                    }

                    // モーメント図のカラー判定
                    if (Math.Abs(j1) > Math.Abs(N_L_My[n - 2]))
                    {
                        // The last panel's colour compares j1 with the last station.
                        N_L = j1;
                    }
                    else
                    {
                        N_L = N_L_My[n - 2];
                    }

                    // Same band order as inside the loop: top band blue, bottom band red.
                    if (N_L > Thsld_My[0])
                    {
                        result_My_color.Add(0);
                        result_My_colorRGB.Add(Color.Blue);
                    }
                    else if (N_L > Thsld_My[1] && N_L <= Thsld_My[0])
                    {
                        result_My_color.Add(1);
                        result_My_colorRGB.Add(Color.SkyBlue);
                    }
                    else if (N_L > Thsld_My[2] && N_L <= Thsld_My[1])
                    {
                        result_My_color.Add(2);
                        result_My_colorRGB.Add(Color.Green);
                    }
                    else if (N_L > Thsld_My[3] && N_L <= Thsld_My[2])
                    {
                        result_My_color.Add(3);
                        result_My_colorRGB.Add(Color.LightGreen);
                    }
                    else if (N_L > Thsld_My[4] && N_L <= Thsld_My[3])
                    {
                        result_My_color.Add(4);
                        result_My_colorRGB.Add(Color.GreenYellow);
                    }
                    else if (N_L > Thsld_My[5] && N_L <= Thsld_My[4])
                    {
                        result_My_color.Add(5);
                        result_My_colorRGB.Add(Color.Yellow);
                    }
                    else if (N_L > Thsld_My[6] && N_L <= Thsld_My[5])
                    {
                        result_My_color.Add(6);
                        result_My_colorRGB.Add(Color.Orange);
                    }
                    else if (N_L > Thsld_My[7] && N_L <= Thsld_My[6])
                    {
                        result_My_color.Add(7);
                        result_My_colorRGB.Add(Color.OrangeRed);
                    }
                    else if (N_L <= Thsld_My[7])
                    {
                        result_My_color.Add(8);
                        result_My_colorRGB.Add(Color.Red);
                    }

                    // モーメント図の端部
                    matrixVectorJ1[2, 0] -= stress_ratio * i1;
                    // Both end offsets move along local -z by the scaled end moments.
                    matrixVectorJ2[2, 0] -= stress_ratio * j1;
                    // End offset points are converted back to global coordinates.
                    matrixVectorI1 = matrixF1.Trans() * matrixVectorJ1;
                    matrixVectorJ10 = matrixF1.Trans() * matrixVectorJ2;

                    // モーメント図のPoint3d
                    pushDown.X = matrixVectorI1[0, 0];
                    // pushDown is the I-end diagram corner and tempPoint0 the J-end corner.
                    pushDown.Y = matrixVectorI1[1, 0];
                    pushDown.Z = matrixVectorI1[2, 0];

                    tempPoint0.X = matrixVectorJ10[0, 0];
                    tempPoint0.Y = matrixVectorJ10[1, 0];
                    tempPoint0.Z = matrixVectorJ10[2, 0];

                    result_My.Add(NurbsSurface.CreateFromCorners(points[Elei], pushDown, VectorMzk1[0], VectorMyk1[0]));
                    // n - 2 middle panels between consecutive stations, giving n panels in total.
                    for (var k = 0; k < (n - 2); k++)
                    {
                        result_My.Add(NurbsSurface.CreateFromCorners(VectorMyk1[k], VectorMzk1[k], VectorMzk1[k + 1], VectorMyk1[k + 1]));
                    }
                    // Last panel closes at the J-end offset and the J node.
                    result_My.Add(NurbsSurface.CreateFromCorners(VectorMyk1[n - 2], VectorMzk1[n - 2], tempPoint0, points[Elej]));

                    // 部材力のメッシュ化
                    // 一つ目の部材力図作成
                    Mesh mesh_Disp_Temp0 = CreateMeshFromPoints(points[Elei], pushDown, VectorMzk1[0], VectorMyk1[0]);

                    // Meshes are kept only when valid; colours were added for every panel, so an
                    // invalid mesh shifts the colour pairing in SetStressMeshColor.
                    if (mesh_Disp_Temp0.IsValid)
                    {
                        result_My_Mesh.Add(mesh_Disp_Temp0);
                    }
                    // 部材の中間
                    for (var k = 0; k < n - 2; k++)
                    {
                        Mesh mesh_Disp_Temp1 = CreateMeshFromPoints(VectorMyk1[k], VectorMzk1[k], VectorMzk1[k + 1], VectorMyk1[k + 1]);
                        if (mesh_Disp_Temp1.IsValid)
                        {
                            result_My_Mesh.Add(mesh_Disp_Temp1);
                        }
                    }
                    // 最後の部材力図作成
                    Mesh mesh_Disp_Temp2 = CreateMeshFromPoints(VectorMyk1[n - 2], VectorMzk1[n - 2], tempPoint0, points[Elej]);
                    if (mesh_Disp_Temp2.IsValid)
                    {
                        result_My_Mesh.Add(mesh_Disp_Temp2);
                    }

                    // End labels are added only when the end panel meshes are valid.
                    if (mesh_Disp_Temp0.IsValid)
                    {
                        result_My_text.Add((Math.Round(i1, digitsNumber)).ToString());
                    }
                    if (mesh_Disp_Temp2.IsValid)
                    {
                        result_My_text.Add((Math.Round(j1, digitsNumber)).ToString());
                    }
                    // Labels sit at the first and last station offset points, not at the exact end
                    // offsets.
                    if (mesh_Disp_Temp0.IsValid)
                    {
                        result_My_point.Add(VectorMzk1[0]);
                    }
                    if (mesh_Disp_Temp2.IsValid)
                    {
                        result_My_point.Add(VectorMzk1[n - 2]);
                    }
                }
            }

            // Mz図を作成
            for (var i = 0; i < data.nElement; i++)
            {
                // Mz diagram: same panel layout as My, but offset along local y.
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }

                if (remain)
                {

                    // Load term for the Mz curve, reset per element.
                    i_2 = 0;

                    if (CMQload.Count != 0)
                    {
                        for (var j = 0; j < CMQload.Count; j++)
                        {
                            if (i == CMQload[j].ElementNo - 1)
                            {
                                if (CMQload[j].direction == 1 || CMQload[j].direction == 4)
                                {
                                    i_2 += CMQload[j].M / n21;
                                }
                            }
                        }
                    }


                    Elei = data.elements[i].I;
                    Elej = data.elements[i].J;

                    matrixVectorI1[0, 0] = data.nodes[Elei].X;
                    matrixVectorI1[1, 0] = data.nodes[Elei].Y;
                    matrixVectorI1[2, 0] = data.nodes[Elei].Z;

                    matrixVectorJ10[0, 0] = data.nodes[Elej].X;
                    matrixVectorJ10[1, 0] = data.nodes[Elej].Y;
                    matrixVectorJ10[2, 0] = data.nodes[Elej].Z;

                    matrixVectorJ1 = data.Tcompo[i] * matrixVectorI1;
                    matrixVectorJ2 = data.Tcompo[i] * matrixVectorJ10;


                    var i1 = -data.stress[i][5, 0] / n21;
                    var j1 = data.stress[i][11, 0] / n21;

                    // Tiny values are clamped to +0.001 as in the My diagram.
                    if (Math.Abs(i1) < 0.001)
                    {
                        i1 = 0.001;
                    }

                    if (Math.Abs(j1) < 0.001)
                    {
                        j1 = 0.001;
                    }

                    matrixF1 = data.Tcompo[i];
                    // Mz shares the moment scale r2 with My.
                    stress_ratio = r2;
                    for (var j = 0; j < (n - 1); j++)
                    {
                        var x_L = (data.elements[i].Length / n) * (j + 1);
                        x_positions[j] = matrixVectorJ1[0, 0] + x_L;
                        // Same curve as in the first pass, evaluated at each station.
                        N_L_Mz[j] = -(i1 + (j1 - i1 + 4 * i_2) * x_L / data.elements[i].Length) + 4 * i_2 * x_L * x_L / (data.elements[i].Length * data.elements[i].Length);
                        if (Math.Abs(N_L_Mz[j]) < 0.001)
                        {
                            N_L_Mz[j] = 0.001;
                        }
                        if (j == 0)
                        {
                            // Uses -i1 as the first panel's colour value when the I-end value
                            // dominates.
                            if (Math.Abs(i1) > Math.Abs(N_L_Mz[0]))
                            {
                                // Negated to match the curve's sign at x = 0.
                                N_L = -i1;
                            }
                            else
                            {
                                N_L = N_L_Mz[0];
                            }
                        }
                        else if (Math.Abs(N_L_Mz[j - 1]) > Math.Abs(N_L_Mz[j]))
                        {
                            N_L = N_L_Mz[j - 1];
                        }
                        else
                        {
                            N_L = N_L_Mz[j];
                        }

                        // モーメント図のカラー判定
                        if (N_L > Thsld_Mz[0])
                        {
                            // Mz bands run in reverse: top band red, bottom band blue.
                            result_Mz_color.Add(8);
                            result_Mz_colorRGB.Add(Color.Red);
                        }
                        else if (N_L > Thsld_Mz[1] && N_L <= Thsld_Mz[0])
                        {
                            result_Mz_color.Add(7);
                            result_Mz_colorRGB.Add(Color.OrangeRed);
                        }
                        else if (N_L > Thsld_Mz[2] && N_L <= Thsld_Mz[1])
                        {
                            result_Mz_color.Add(6);
                            result_Mz_colorRGB.Add(Color.Orange);
                        }
                        else if (N_L > Thsld_Mz[3] && N_L <= Thsld_Mz[2])
                        {
                            result_Mz_color.Add(5);
                            result_Mz_colorRGB.Add(Color.Yellow);
                        }
                        else if (N_L > Thsld_Mz[4] && N_L <= Thsld_Mz[3])
                        {
                            result_Mz_color.Add(4);
                            result_Mz_colorRGB.Add(Color.GreenYellow);
                        }
                        else if (N_L > Thsld_Mz[5] && N_L <= Thsld_Mz[4])
                        {
                            result_Mz_color.Add(3);
                            result_Mz_colorRGB.Add(Color.LightGreen);
                        }
                        else if (N_L > Thsld_Mz[6] && N_L <= Thsld_Mz[5])
                        {
                            result_Mz_color.Add(2);
                            result_Mz_colorRGB.Add(Color.Green);
                        }
                        else if (N_L > Thsld_Mz[7] && N_L <= Thsld_Mz[6])
                        {
                            result_Mz_color.Add(1);
                            result_Mz_colorRGB.Add(Color.SkyBlue);
                        }
                        else if (N_L <= Thsld_Mz[7])
                        {
                            result_Mz_color.Add(0);
                            result_Mz_colorRGB.Add(Color.Blue);
                        }

                        // モーメント図のPoint3dの準備
                        matrixVectorMy1[j][0, 0] = x_positions[j];
                        matrixVectorMy1[j][1, 0] = matrixVectorJ1[1, 0];
                        matrixVectorMy1[j][2, 0] = matrixVectorJ1[2, 0];
                        matrixVectorMz0[j] = matrixF1.Trans() * matrixVectorMy1[j];
                        // Diagram points are pushed along local +y by the scaled moment.
                        matrixVectorMy1[j][1, 0] = matrixVectorJ1[1, 0] + stress_ratio * N_L_Mz[j];
                        matrixVectorMz1[j] = matrixF1.Trans() * matrixVectorMy1[j];
                        VectorMzk1[j] = new Point3d(matrixVectorMz1[j][0, 0], matrixVectorMz1[j][1, 0], matrixVectorMz1[j][2, 0]);
                        VectorMyk1[j] = new Point3d(matrixVectorMz0[j][0, 0], matrixVectorMz0[j][1, 0], matrixVectorMz0[j][2, 0]);
                    }

                    // モーメント図のカラー判定
                    if (Math.Abs(j1) > Math.Abs(N_L_Mz[n - 2]))
                    {
                        // Negated for the same sign match at the J end.
                        N_L = -j1;
                    }
                    else
                    {
                        N_L = N_L_Mz[n - 2];
                    }

                    // Same reversed band order for the last panel.
                    if (N_L > Thsld_Mz[0])
                    {
                        result_Mz_color.Add(8);
                        result_Mz_colorRGB.Add(Color.Red);
                    }
                    else if (N_L > Thsld_Mz[1] && N_L <= Thsld_Mz[0])
                    {
                        result_Mz_color.Add(7);
                        result_Mz_colorRGB.Add(Color.OrangeRed);
                    }
                    else if (N_L > Thsld_Mz[2] && N_L <= Thsld_Mz[1])
                    {
                        result_Mz_color.Add(6);
                        result_Mz_colorRGB.Add(Color.Orange);
                    }
                    else if (N_L > Thsld_Mz[3] && N_L <= Thsld_Mz[2])
                    {
                        result_Mz_color.Add(5);
                        result_Mz_colorRGB.Add(Color.Yellow);
                    }
                    else if (N_L > Thsld_Mz[4] && N_L <= Thsld_Mz[3])
                    {
                        result_Mz_color.Add(4);
                        result_Mz_colorRGB.Add(Color.GreenYellow);
                    }
                    else if (N_L > Thsld_Mz[5] && N_L <= Thsld_Mz[4])
                    {
                        result_Mz_color.Add(3);
                        result_Mz_colorRGB.Add(Color.LightGreen);
                    }
                    else if (N_L > Thsld_Mz[6] && N_L <= Thsld_Mz[5])
                    {
                        result_Mz_color.Add(2);
                        result_Mz_colorRGB.Add(Color.Green);
                    }
                    else if (N_L > Thsld_Mz[7] && N_L <= Thsld_Mz[6])
                    {
                        result_Mz_color.Add(1);
                        result_Mz_colorRGB.Add(Color.SkyBlue);
                    }
                    else if (N_L <= Thsld_Mz[7])
                    {
                        result_Mz_color.Add(0);
                        result_Mz_colorRGB.Add(Color.Blue);
                    }

                    // モーメント図の端部
                    matrixVectorJ1[1, 0] -= stress_ratio * i1;
                    // End offsets move along local -y, opposite to the station offsets, because
                    // the ends use -i1 and -j1 there.
                    matrixVectorJ2[1, 0] -= stress_ratio * j1;
                    matrixVectorI1 = matrixF1.Trans() * matrixVectorJ1;
                    matrixVectorJ10 = matrixF1.Trans() * matrixVectorJ2;

                    // モーメント図のPoint3d
                    pushDown.X = matrixVectorI1[0, 0];
                    pushDown.Y = matrixVectorI1[1, 0];
                    pushDown.Z = matrixVectorI1[2, 0];

                    tempPoint0.X = matrixVectorJ10[0, 0];
                    tempPoint0.Y = matrixVectorJ10[1, 0];
                    tempPoint0.Z = matrixVectorJ10[2, 0];

                    // Intersection between the diagram's end chord and the member; the result is
                    // kept in a local and not read further here.
                    var intersect_2 = Intersection.CurveCurve(new LineCurve(pushDown, tempPoint0), new LineCurve(points[Elei], points[Elej]), 0, 0);
                    // Panel layout identical to My, with offsets in local y.
                    result_Mz.Add(NurbsSurface.CreateFromCorners(points[Elei], pushDown, VectorMzk1[0], VectorMyk1[0]));
                    for (var k = 0; k < (n - 2); k++)
                    {
                        result_Mz.Add(NurbsSurface.CreateFromCorners(VectorMyk1[k], VectorMzk1[k], VectorMzk1[k + 1], VectorMyk1[k + 1]));
                    }
                    result_Mz.Add(NurbsSurface.CreateFromCorners(VectorMyk1[n - 2], VectorMzk1[n - 2], tempPoint0, points[Elej]));

                    // 部材力のメッシュ化
                    // 一つ目の部材力図作成
                    Mesh mesh_Disp_Temp0 = CreateMeshFromPoints(points[Elei], pushDown, VectorMzk1[0], VectorMyk1[0]);

                    if (mesh_Disp_Temp0.IsValid)
                    {
                        result_Mz_Mesh.Add(mesh_Disp_Temp0);
                    }
                    // 部材の中間
                    for (var k = 0; k < n - 2; k++)
                    {
                        Mesh mesh_Disp_Temp1 = CreateMeshFromPoints(VectorMyk1[k], VectorMzk1[k], VectorMzk1[k + 1], VectorMyk1[k + 1]);
                        if (mesh_Disp_Temp1.IsValid)
                        {
                            result_Mz_Mesh.Add(mesh_Disp_Temp1);
                        }
                    }
                    // 最後の部材力図作成
                    Mesh mesh_Disp_Temp2 = CreateMeshFromPoints(VectorMyk1[n - 2], VectorMzk1[n - 2], tempPoint0, points[Elej]);
                    if (mesh_Disp_Temp2.IsValid)
                    {
                        result_Mz_Mesh.Add(mesh_Disp_Temp2);
                    }

                    if (mesh_Disp_Temp0.IsValid)
                    {
                        result_Mz_text.Add((Math.Round(i1, digitsNumber)).ToString());
                    }
                    if (mesh_Disp_Temp2.IsValid)
                    {
                        result_Mz_text.Add((Math.Round(j1, digitsNumber)).ToString());
                    }
                    if (mesh_Disp_Temp0.IsValid)
                    {
                        result_Mz_point.Add(VectorMzk1[0]);
                    }
                    if (mesh_Disp_Temp2.IsValid)
                    {
                        result_Mz_point.Add(VectorMzk1[n - 2]);
                    }
                }
            }

            // せん断力図（Qy）を作成
            for (var i = 0; i < data.nElement; i++)
            {
                // Qy diagram: one quad per filtered element, offset in local y at each end.
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }

                if (remain)
                {
                    Elei = data.elements[i].I;
                    Elej = data.elements[i].J;

                    matrixVectorI1[0, 0] = data.nodes[Elei].X;
                    matrixVectorI1[1, 0] = data.nodes[Elei].Y;
                    matrixVectorI1[2, 0] = data.nodes[Elei].Z;

                    matrixVectorJ10[0, 0] = data.nodes[Elej].X;
                    matrixVectorJ10[1, 0] = data.nodes[Elej].Y;
                    matrixVectorJ10[2, 0] = data.nodes[Elej].Z;

                    matrixVectorJ1 = data.Tcompo[i] * matrixVectorI1;
                    matrixVectorJ2 = data.Tcompo[i] * matrixVectorJ10;

                    // 描画する断面力を決めるハードコーディング部
                    var q_y_I = data.stress[i][1, 0] / dimension;
                    var q_y_J = data.stress[i][7, 0] / dimension;

                    // Same tiny-value clamp to +0.001 as the moment diagrams.
                    if (Math.Abs(q_y_I) < 0.001)
                    {
                        q_y_I = 0.001;
                    }

                    if (Math.Abs(q_y_J) < 0.001)
                    {
                        q_y_J = 0.001;
                    }

                    // Shear diagrams use the force scale r1.
                    stress_ratio = r1;

                    // I-end corner moves along local -y by the scaled shear and the J end along
                    // +y, so equal stored values with opposite signs end up on the same side.
                    matrixVectorJ1[1, 0] -= stress_ratio * q_y_I;
                    matrixVectorJ2[1, 0] += stress_ratio * q_y_J;
                    // Label anchors sit 0.1 inward along local x from each end.
                    matrixVectorMyk1[0, 0] = matrixVectorJ1[0, 0] + 0.1;
                    matrixVectorMyk1[1, 0] = matrixVectorJ1[1, 0];
                    matrixVectorMyk1[2, 0] = matrixVectorJ1[2, 0];
                    matrixVectorMyk2[0, 0] = matrixVectorJ2[0, 0] - 0.1;
                    matrixVectorMyk2[1, 0] = matrixVectorJ2[1, 0];
                    matrixVectorMyk2[2, 0] = matrixVectorJ2[2, 0];
                    matrixF1 = data.Tcompo[i];
                    // Corners and anchors are converted back to global coordinates.
                    matrixVectorI1 = matrixF1.Trans() * matrixVectorJ1;
                    matrixVectorJ10 = matrixF1.Trans() * matrixVectorJ2;
                    matrixVectorMyk3 = matrixF1.Trans() * matrixVectorMyk1;
                    matrixVectorMyk4 = matrixF1.Trans() * matrixVectorMyk2;

                    pushDown.X = matrixVectorI1[0, 0];
                    pushDown.Y = matrixVectorI1[1, 0];
                    pushDown.Z = matrixVectorI1[2, 0];
                    tempPoint0.X = matrixVectorJ10[0, 0];
                    tempPoint0.Y = matrixVectorJ10[1, 0];
                    tempPoint0.Z = matrixVectorJ10[2, 0];
                    VectorMy1.X = matrixVectorMyk3[0, 0];
                    VectorMy1.Y = matrixVectorMyk3[1, 0];
                    VectorMy1.Z = matrixVectorMyk3[2, 0];
                    VectorMy2.X = matrixVectorMyk4[0, 0];
                    VectorMy2.Y = matrixVectorMyk4[1, 0];
                    VectorMy2.Z = matrixVectorMyk4[2, 0];

                    // Qy図の色決め
                    if (Math.Abs(q_y_I) > Math.Abs(q_y_J))
                    {
                        Q_value = -q_y_I;
                    }
                    else
                    {
                        Q_value = q_y_J;
                    }

                    // Shear bands run top red to bottom blue.
                    if (Q_value > Thsld_Qy[0])
                    {
                        result_Qy_color.Add(8);
                        result_Qy_colorRGB.Add(Color.Red);
                    }
                    else if (Q_value > Thsld_Qy[1] && Q_value <= Thsld_Qy[0])
                    {
                        result_Qy_color.Add(7);
                        result_Qy_colorRGB.Add(Color.OrangeRed);
                    }
                    else if (Q_value > Thsld_Qy[2] && Q_value <= Thsld_Qy[1])
                    {
                        result_Qy_color.Add(6);
                        result_Qy_colorRGB.Add(Color.Orange);
                    }
                    else if (Q_value > Thsld_Qy[3] && Q_value <= Thsld_Qy[2])
                    {
                        result_Qy_color.Add(5);
                        result_Qy_colorRGB.Add(Color.Yellow);
                    }
                    else if (Q_value > Thsld_Qy[4] && Q_value <= Thsld_Qy[3])
                    {
                        result_Qy_color.Add(4);
                        result_Qy_colorRGB.Add(Color.GreenYellow);
                    }
                    else if (Q_value > Thsld_Qy[5] && Q_value <= Thsld_Qy[4])
                    {
                        result_Qy_color.Add(3);
                        result_Qy_colorRGB.Add(Color.LightGreen);
                    }
                    else if (Q_value > Thsld_Qy[6] && Q_value <= Thsld_Qy[5])
                    {
                        result_Qy_color.Add(2);
                        result_Qy_colorRGB.Add(Color.Green);
                    }
                    else if (Q_value > Thsld_Qy[7] && Q_value <= Thsld_Qy[6])
                    {
                        result_Qy_color.Add(1);
                        result_Qy_colorRGB.Add(Color.SkyBlue);
                    }
                    else if (Q_value <= Thsld_Qy[7])
                    {
                        result_Qy_color.Add(0);
                        result_Qy_colorRGB.Add(Color.Blue);
                    }

                    // 部材力図のメッシュ
                    Mesh mesh_Disp_Qy = CreateMeshFromPoints(points[Elei], pushDown, tempPoint0, points[Elej]);

                    // The final argument 0 is the corner-surface tolerance.
                    result_Qy.Add(NurbsSurface.CreateFromCorners(points[Elei], pushDown, tempPoint0, points[Elej], 0));
                    // Mesh, two labels and two anchors are added together, so labels stay paired
                    // with anchors; the colour was added unconditionally.
                    if (mesh_Disp_Qy.IsValid)
                    {
                        result_Qy_Mesh.Add(mesh_Disp_Qy);
                        // The I-end label shows the negated stored value, matching the colour sign
                        // rule.
                        result_Qy_text.Add((Math.Round(-q_y_I, digitsNumber)).ToString());
                        result_Qy_text.Add((Math.Round(q_y_J, digitsNumber)).ToString());
                        result_Qy_point.Add(VectorMy1);
                        result_Qy_point.Add(VectorMy2);
                    }
                }

            }

            // せん断力図（Qz）を作成
            for (var i = 0; i < data.nElement; i++)
            {
                // Qz diagram: same construction as Qy, offset in local z.
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }

                if (remain)
                {
                    Elei = data.elements[i].I;
                    Elej = data.elements[i].J;

                    matrixVectorI1[0, 0] = data.nodes[Elei].X;
                    matrixVectorI1[1, 0] = data.nodes[Elei].Y;
                    matrixVectorI1[2, 0] = data.nodes[Elei].Z;

                    matrixVectorJ10[0, 0] = data.nodes[Elej].X;
                    matrixVectorJ10[1, 0] = data.nodes[Elej].Y;
                    matrixVectorJ10[2, 0] = data.nodes[Elej].Z;

                    matrixVectorJ1 = data.Tcompo[i] * matrixVectorI1;
                    matrixVectorJ2 = data.Tcompo[i] * matrixVectorJ10;

                    // 描画する断面力を決めるハードコーディング部
                    var q_z_I = data.stress[i][2, 0] / dimension;
                    // Shear in local z at both ends.
                    var q_z_J = data.stress[i][8, 0] / dimension;


                    if (Math.Abs(q_z_I) < 0.001)
                    {
                        q_z_I = 0.001;
                    }

                    if (Math.Abs(q_z_J) < 0.001)
                    {
                        q_z_J = 0.001;
                    }

                    stress_ratio = r1;

                    matrixVectorJ1[2, 0] -= stress_ratio * q_z_I;
                    matrixVectorJ2[2, 0] += stress_ratio * q_z_J;
                    matrixVectorMyk1[0, 0] = matrixVectorJ1[0, 0] + 0.1;
                    matrixVectorMyk1[1, 0] = matrixVectorJ1[1, 0];
                    matrixVectorMyk1[2, 0] = matrixVectorJ1[2, 0];
                    matrixVectorMyk2[0, 0] = matrixVectorJ2[0, 0] - 0.1;
                    matrixVectorMyk2[1, 0] = matrixVectorJ2[1, 0];
                    matrixVectorMyk2[2, 0] = matrixVectorJ2[2, 0];
                    matrixF1 = data.Tcompo[i];
                    matrixVectorI1 = matrixF1.Trans() * matrixVectorJ1;
                    matrixVectorJ10 = matrixF1.Trans() * matrixVectorJ2;
                    matrixVectorMyk3 = matrixF1.Trans() * matrixVectorMyk1;
                    matrixVectorMyk4 = matrixF1.Trans() * matrixVectorMyk2;

                    pushDown.X = matrixVectorI1[0, 0];
                    pushDown.Y = matrixVectorI1[1, 0];
                    pushDown.Z = matrixVectorI1[2, 0];
                    tempPoint0.X = matrixVectorJ10[0, 0];
                    tempPoint0.Y = matrixVectorJ10[1, 0];
                    tempPoint0.Z = matrixVectorJ10[2, 0];
                    VectorMy1.X = matrixVectorMyk3[0, 0];
                    VectorMy1.Y = matrixVectorMyk3[1, 0];
                    VectorMy1.Z = matrixVectorMyk3[2, 0];
                    VectorMy2.X = matrixVectorMyk4[0, 0];
                    VectorMy2.Y = matrixVectorMyk4[1, 0];
                    VectorMy2.Z = matrixVectorMyk4[2, 0];

                    // Qz図の色決め
                    if (Math.Abs(q_z_I) > Math.Abs(q_z_J))
                    {
                        Q_value = -q_z_I;
                    }
                    else
                    {
                        Q_value = q_z_J;
                    }

                    // Same top-red band order as Qy.
                    if (Q_value > Thsld_Qz[0])
                    {
                        result_Qz_color.Add(8);
                        result_Qz_colorRGB.Add(Color.Red);
                    }
                    else if (Q_value > Thsld_Qz[1] && Q_value <= Thsld_Qz[0])
                    {
                        result_Qz_color.Add(7);
                        result_Qz_colorRGB.Add(Color.OrangeRed);
                    }
                    else if (Q_value > Thsld_Qz[2] && Q_value <= Thsld_Qz[1])
                    {
                        result_Qz_color.Add(6);
                        result_Qz_colorRGB.Add(Color.Orange);
                    }
                    else if (Q_value > Thsld_Qz[3] && Q_value <= Thsld_Qz[2])
                    {
                        result_Qz_color.Add(5);
                        result_Qz_colorRGB.Add(Color.Yellow);
                    }
                    else if (Q_value > Thsld_Qz[4] && Q_value <= Thsld_Qz[3])
                    {
                        result_Qz_color.Add(4);
                        result_Qz_colorRGB.Add(Color.GreenYellow);
                    }
                    else if (Q_value > Thsld_Qz[5] && Q_value <= Thsld_Qz[4])
                    {
                        result_Qz_color.Add(3);
                        result_Qz_colorRGB.Add(Color.LightGreen);
                    }
                    else if (Q_value > Thsld_Qz[6] && Q_value <= Thsld_Qz[5])
                    {
                        result_Qz_color.Add(2);
                        result_Qz_colorRGB.Add(Color.Green);
                    }
                    else if (Q_value > Thsld_Qz[7] && Q_value <= Thsld_Qz[6])
                    {
                        result_Qz_color.Add(1);
                        result_Qz_colorRGB.Add(Color.SkyBlue);
                    }
                    else if (Q_value <= Thsld_Qz[7])
                    {
                        result_Qz_color.Add(0);
                        result_Qz_colorRGB.Add(Color.Blue);
                    }


                    // 部材力図のメッシュ
                    Mesh mesh_Disp_Qz = CreateMeshFromPoints(points[Elei], pushDown, tempPoint0, points[Elej]);
                    // Corner surface through both nodes and both offset corners.
                    result_Qz.Add(NurbsSurface.CreateFromCorners(points[Elei], pushDown, tempPoint0, points[Elej], 0));
                    if (mesh_Disp_Qz.IsValid)
                    {
                        result_Qz_Mesh.Add(mesh_Disp_Qz);
                        result_Qz_text.Add((Math.Round(-q_z_I, digitsNumber)).ToString());
                        result_Qz_text.Add((Math.Round(q_z_J, digitsNumber)).ToString());
                        result_Qz_point.Add(VectorMy1);
                        result_Qz_point.Add(VectorMy2);
                    }
                }

            }

            // 軸力図を作成
            for (var i = 0; i < data.nElement; i++)
            {
                // Axial diagram: one quad per filtered element, offset in local z.
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }

                if (remain)
                {
                    Elei = data.elements[i].I;
                    Elej = data.elements[i].J;

                    matrixVectorI1[0, 0] = data.nodes[Elei].X;
                    matrixVectorI1[1, 0] = data.nodes[Elei].Y;
                    matrixVectorI1[2, 0] = data.nodes[Elei].Z;

                    matrixVectorJ10[0, 0] = data.nodes[Elej].X;
                    matrixVectorJ10[1, 0] = data.nodes[Elej].Y;
                    matrixVectorJ10[2, 0] = data.nodes[Elej].Z;

                    matrixVectorJ1 = data.Tcompo[i] * matrixVectorI1;
                    matrixVectorJ2 = data.Tcompo[i] * matrixVectorJ10;

                    // 描画する断面力を決めるハードコーディング部
                    var v = data.stress[i][0, 0] / dimension;
                    var v_j = data.stress[i][6, 0] / dimension;

                    if (Math.Abs(v) < 0.001)
                    {
                        v = 0.001;
                    }
                    if (Math.Abs(v_j) < 0.001)
                    {
                        v_j = 0.001;
                    }
                    stress_ratio = r1;

                    matrixVectorJ1[2, 0] -= stress_ratio * v;
                    matrixVectorJ2[2, 0] += stress_ratio * v_j;
                    matrixF1 = data.Tcompo[i];
                    matrixVectorI1 = matrixF1.Trans() * matrixVectorJ1;
                    matrixVectorJ10 = matrixF1.Trans() * matrixVectorJ2;

                    pushDown.X = matrixVectorI1[0, 0];
                    pushDown.Y = matrixVectorI1[1, 0];
                    pushDown.Z = matrixVectorI1[2, 0];
                    tempPoint0.X = matrixVectorJ10[0, 0];
                    tempPoint0.Y = matrixVectorJ10[1, 0];
                    tempPoint0.Z = matrixVectorJ10[2, 0];

                    // 軸力図の色決め
                    if (Math.Abs(v) > Math.Abs(v_j))
                    {
                        N_value = -v;
                    }
                    else
                    {
                        N_value = v_j;
                    }

                    // Axial bands run top blue to bottom red, like My.
                    if (N_value > Thsld_N[0])
                    {
                        result_N_color.Add(0);
                        result_N_colorRGB.Add(Color.Blue);
                    }
                    else if (N_value > Thsld_N[1] && N_value <= Thsld_N[0])
                    {
                        result_N_color.Add(1);
                        result_N_colorRGB.Add(Color.SkyBlue);
                    }
                    else if (N_value > Thsld_N[2] && N_value <= Thsld_N[1])
                    {
                        result_N_color.Add(2);
                        result_N_colorRGB.Add(Color.Green);

                    }
                    else if (N_value > Thsld_N[3] && N_value <= Thsld_N[2])
                    {
                        result_N_color.Add(3);
                        result_N_colorRGB.Add(Color.LightGreen);
                    }
                    else if (N_value > Thsld_N[4] && N_value <= Thsld_N[3])
                    {
                        result_N_color.Add(4);
                        result_N_colorRGB.Add(Color.GreenYellow);
                    }
                    else if (N_value > Thsld_N[5] && N_value <= Thsld_N[4])
                    {
                        result_N_color.Add(5);
                        result_N_colorRGB.Add(Color.Yellow);
                    }
                    else if (N_value > Thsld_N[6] && N_value <= Thsld_N[5])
                    {
                        result_N_color.Add(6);
                        result_N_colorRGB.Add(Color.Orange);
                    }
                    else if (N_value > Thsld_N[7] && N_value <= Thsld_N[6])
                    {
                        result_N_color.Add(7);
                        result_N_colorRGB.Add(Color.OrangeRed);
                    }
                    else if (N_value <= Thsld_N[7])
                    {
                        result_N_color.Add(8);
                        result_N_colorRGB.Add(Color.Red);
                    }


                    // 部材力図のメッシュ
                    Mesh mesh_Disp_N = CreateMeshFromPoints(points[Elei], pushDown, tempPoint0, points[Elej]);

                    result_N.Add(NurbsSurface.CreateFromCorners(points[Elei], pushDown, tempPoint0, points[Elej], 0));
                    if (mesh_Disp_N.IsValid)
                    {
                        result_N_Mesh.Add(mesh_Disp_N);
                        // A single label per element shows the colour-deciding value.
                        result_N_text.Add((Math.Round(N_value, digitsNumber)).ToString());
                        // The label sits midway between the two offset corners.
                        result_N_point.Add((pushDown + tempPoint0) / 2);
                    }

                }
            }

            // 応力図のポリメッシュ化，RGB情報を追加
            SetStressMeshColor(result_My_color, result_My_Mesh);
            // Each mesh list is painted from its matching colour list by index.
            SetStressMeshColor(result_Mz_color, result_Mz_Mesh);
            SetStressMeshColor(result_N_color, result_N_Mesh);
            SetStressMeshColor(result_Qy_color, result_Qy_Mesh);
            SetStressMeshColor(result_Qz_color, result_Qz_Mesh);

            // Allの応力
            if (N_view)
            {
                // The combined lists gather only the force types currently switched on, in the
                // order N, Qy, Qz, My, Mz.
                result_StressAll_Mesh.AddRange(result_N_Mesh);
                result_Stress_colorAll.AddRange(result_N_color);
                result_Stress_textAll.AddRange(result_N_text);
                result_Stress_pointAll.AddRange(result_N_point);
            }
            // Shear in local y follows axial in the combined lists.
            if (Qy_view)
            {
                result_StressAll_Mesh.AddRange(result_Qy_Mesh);
                result_Stress_colorAll.AddRange(result_Qy_color);
                result_Stress_textAll.AddRange(result_Qy_text);
                result_Stress_pointAll.AddRange(result_Qy_point);
            }
            if (Qz_view)
            {
                result_StressAll_Mesh.AddRange(result_Qz_Mesh);
                result_Stress_colorAll.AddRange(result_Qz_color);
                result_Stress_textAll.AddRange(result_Qz_text);
                result_Stress_pointAll.AddRange(result_Qz_point);
            }
            if (My_view)
            {
                result_StressAll_Mesh.AddRange(result_My_Mesh);
                result_Stress_colorAll.AddRange(result_My_color);
                result_Stress_textAll.AddRange(result_My_text);
                result_Stress_pointAll.AddRange(result_My_point);
            }
            if (Mz_view)
            {
                result_StressAll_Mesh.AddRange(result_Mz_Mesh);
                result_Stress_colorAll.AddRange(result_Mz_color);
                result_Stress_textAll.AddRange(result_Mz_text);
                result_Stress_pointAll.AddRange(result_Mz_point);
            }
        }


        /// <summary>
        /// 色を計算する関数
        /// </summary>
        /// <param name="h"></param> 表示する色情報（HSV色系彩度を）（色系指定）
        /// <param name="s"></param> 表示する色情報（HSV色系彩度を）（彩度指定）
        /// <param name="v"></param> 表示する色情報（HSV色系彩度を）（明度指定）
        /// <returns></returns>
        public System.Drawing.Color GetColorFromHSV(double h, double s, double v)
        {
            // Converts hue in degrees and saturation and value on a 0 to 255 scale into an RGB
            // colour.
            double r, g, b;

            // Zero saturation gives a gray of brightness v.
            if (s == 0)
            {
                r = (int)v;
                g = (int)v;
                b = (int)v;
            }
            else
            {
                // Hue sector 0 to 5, each covering 60 degrees.
                var i = Math.Floor(h / 60);

                // f is the position within the sector, 0 at its start and just below 1 at its end.
                var f = h / 60 - i;
                // rgb1 is the minimum channel; rgb2 falls and rgb3 rises across the sector.
                var rgb1 = v * (1 - s / 255);
                var rgb2 = v * (1 - s / 255 * f);
                var rgb3 = v * (1 - s / 255 * (1 - f));

                // Example: h 120 with s = v = 255 gives sector 2, f 0, so r 0, g 255, b 0 (green);
                // h 240 gives sector 4 and pure blue.
                if (i == 0)
                {
                    r = v;
                    g = rgb3;
                    b = rgb1;
                }
                else if (i == 1)
                {
                    r = rgb2;
                    g = v;
                    b = rgb1;
                }
                else if (i == 2)
                {
                    r = rgb1;
                    g = v;
                    b = rgb3;
                }
                else if (i == 3)
                {
                    r = rgb1;
                    g = rgb2;
                    b = v;
                }
                else if (i == 4)
                {
                    r = rgb3;
                    g = rgb1;
                    b = v;
                }
                else if (i == 5)
                {
                    r = v;
                    g = rgb1;
                    b = rgb2;
                }
                else
                {
                    // Hues of 360 or more, or negative, fall outside the six sectors and give
                    // white (v, v, v).
                    r = v;
                    g = v;
                    b = v;
                }
            }

            // Channels are rounded away from zero before the integer cast.
            r = Math.Round(r, MidpointRounding.AwayFromZero);
            g = Math.Round(g, MidpointRounding.AwayFromZero);
            b = Math.Round(b, MidpointRounding.AwayFromZero);

            // Channels above 255 or below 0 would make FromArgb throw, so v must stay within 0 to
            // 255.
            return System.Drawing.Color.FromArgb((int)r, (int)g, (int)b);
        }

        /// <summary>
        /// 表示を作成する関数
        /// </summary>
        public void Render()
        {
            // Builds a solid mesh for every segment of every member with a section, along the
            // scaled deformed shape, stored in Member_mesh_disp under the same path numbers as the
            // colour tree.
            var t_tol = new MATRIX.Matrix(3, 3);

            // Meshes from the previous run are dropped so paths are not filled twice.
            Member_brep_disp.Clear();
            Member_mesh_disp.Clear();

            List<Mesh> meshdisp = new List<Mesh>();
            List<Mesh> meshdisp_Brep = new List<Mesh>();

            // Segments per member read from the contour tree; path l*nCircle + j must match
            // DrawDisplacement's i*nDivide + j numbering, so the two counts need to be equal.
            int nCircle = 10;

            Surface surface;

            // 初期化
            double sectionHeight = 0;
            double sectionWidth = 0;
            double tw = 0;
            double tf = 0;
            int section_type = 0;

            double t_x = 0;
            double t_y = 0;
            double t_z = 0;
            double xi_j = 0;
            double yi_j = 0;
            double zi_j = 0;
            double eyi_j = 0;
            double exi_j = 0;
            double exj_j = 0;

            string types = "";


            // Only members with an assigned section (sec_no other than -1) are rendered.
            for (var l = 0; l < data.elements.Count; l++)
            {
                // Members without a section get no mesh, and DrawDisplacementConta then skips
                // their paths.
                if (data.elements[l].sec_no != -1)
                {
                    var Pi = data.elements[l].ln.From;
                    var Pj = data.elements[l].ln.To;

                    // Undeformed axis direction, used only to tell vertical members apart.
                    t_x = Pj.X - Pi.X;
                    t_y = Pj.Y - Pi.Y;
                    t_z = Pj.Z - Pi.Z;

                    // Each deformed segment gets its own solid, coloured later by its band.
                    for (int j = 0; j < nCircle; j++)
                    {
                        Mesh temp_mnl = new Mesh();
                        meshdisp.Clear();
                        meshdisp_Brep.Clear();

                        // Same numbering as the contour tree and the colour tree.
                        GH_Path path_1 = new GH_Path(l * nCircle + j);

                        // Start and end of the scaled deformed segment.
                        var Pi_res = result_lines_contaTree[path_1, 0].From;
                        var Pj_res = result_lines_contaTree[path_1, 0].To;

                        xi_j = Pj_res.X - Pi_res.X;
                        yi_j = Pj_res.Y - Pi_res.Y;
                        zi_j = Pj_res.Z - Pi_res.Z;

                        // S is the segment length, Xb its horizontal length, Xc the cosine and Xd
                        // the sine of its elevation angle.
                        double R2 = xi_j * xi_j + yi_j * yi_j + zi_j * zi_j;
                        var S = Math.Sqrt(R2);
                        double Xa = xi_j * xi_j + yi_j * yi_j;
                        var Xb = Math.Sqrt(Xa);
                        var Xc = Xb / S;
                        var Xd = zi_j / S;

                        // Members whose undeformed axis is within 0.0001 of vertical need the
                        // special frame.
                        double L = 0.0001;
                        // Vertical member: the roll angle depends on whether the deformed segment
                        // also stays vertical.
                        if (Math.Abs(t_x) < L && Math.Abs(t_y) < L)
                        {
                            // A still-vertical segment passes the member's rotation angle
                            // unchanged; Make_t_Disp subtracts 90 itself in that case.
                            if (Math.Abs(xi_j) < L && Math.Abs(yi_j) < L)
                            {
                                t_tol = Make_t_Disp(xi_j, yi_j, zi_j, S, Xb, Xc, Xd, l, data.elements[l].RotateAxis);
                            }
                            else
                            {
                                // A vertical member whose segment is no longer vertical uses the
                                // general frame, so 90 degrees is subtracted here to keep the
                                // section orientation.
                                t_tol = Make_t_Disp(xi_j, yi_j, zi_j, S, Xb, Xc, Xd, l, data.elements[l].RotateAxis - 90);
                            }
                        }
                        else
                        {
                            // Non-vertical members use the general frame with the member's
                            // rotation angle.
                            t_tol = Make_t_Disp(xi_j, yi_j, zi_j, S, Xb, Xc, Xd, l, data.elements[l].RotateAxis);
                        }

                        // 各種断面情報を取得
                        section_type = data.SectionList[data.elements[l].sec_no - 1].elementType;
                        // sec_no is one-based, so the section is SectionList[sec_no - 1].
                        types = data.SectionList[data.elements[l].sec_no - 1].type;

                        // 主軸の角度で処理を変更
                        if (types == "SB" || types == "RC_Column_SB" || types == "RC_Beam" || types == "W_SB")
                        {
                            // For these section types p[1] is the height and p[0] the width; for
                            // all others the two are swapped.
                            sectionHeight = data.SectionList[data.elements[l].sec_no - 1].p[1] / 1000.0;
                            sectionWidth = data.SectionList[data.elements[l].sec_no - 1].p[0] / 1000.0;
                        }
                        else
                        {
                            // The other section types store height first.
                            sectionHeight = data.SectionList[data.elements[l].sec_no - 1].p[0] / 1000.0;
                            sectionWidth = data.SectionList[data.elements[l].sec_no - 1].p[1] / 1000.0;
                        }

                        // p[3] offsets the flange edges and p[2] sets the web half-width in the
                        // profiles below; all parameters are divided by 1000.
                        tw = data.SectionList[data.elements[l].sec_no - 1].p[3] / 1000.0;
                        tf = data.SectionList[data.elements[l].sec_no - 1].p[2] / 1000.0;

                        Point3d Pib;
                        Point3d Pjb;
                        Vector3d n;
                        Vector3d vt = new Vector3d();
                        Vector3d side = new Vector3d();

                        Pib = Pi_res;
                        Pjb = Pj_res;

                        xi_j = Pjb.X - Pib.X;
                        yi_j = Pjb.Y - Pib.Y;
                        zi_j = Pjb.Z - Pib.Z;

                        // Unit vector along the deformed segment.
                        var RR = Math.Pow(xi_j * xi_j + yi_j * yi_j + zi_j * zi_j, 0.5);
                        Vector3d normal_Vec = new Vector3d(xi_j / RR, yi_j / RR, zi_j / RR);

                        MATRIX.Matrix DeltaPib = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix tempVec = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix globalVec = new MATRIX.Matrix(3, 3);
                        Point3d tempBrepPoint = new Point3d();

                        // The segment start is moved into the local frame, shifted one unit along
                        // local z and moved back, giving the local z axis in global coordinates.
                        DeltaPib[0, 0] = Pib.X;
                        DeltaPib[1, 0] = Pib.Y;
                        DeltaPib[2, 0] = Pib.Z;
                        // Global to local through t_tol.
                        tempVec = t_tol * DeltaPib;
                        // A unit step along local z.
                        tempVec[2, 0] += 1;

                        // The transpose maps local back to global.
                        globalVec = t_tol;
                        DeltaPib = globalVec.Trans() * tempVec;
                        tempBrepPoint.X = DeltaPib[0, 0];
                        tempBrepPoint.Y = DeltaPib[1, 0];
                        tempBrepPoint.Z = DeltaPib[2, 0];

                        // vt is the local z axis as a global vector, unit length when t_tol is
                        // orthonormal.
                        vt = new Vector3d(tempBrepPoint.X - Pib.X, tempBrepPoint.Y - Pib.Y, tempBrepPoint.Z - Pib.Z);
                        // Half the section height along local z, used to place top and bottom
                        // edges.
                        var height = sectionHeight / 2 * vt;

                        // TOP shifts the solid down by half its height so its top face lies on the
                        // member axis; BOTTOM shifts it up; any other value leaves it centred.
                        if (data.elements[l].position == "TOP")
                        {
                            // Top-aligned members hang below the axis line.
                            side = -(sectionHeight / 2) * vt;
                        }
                        else if (data.elements[l].position == "BOTTOM")
                        {
                            // Bottom-aligned members sit above the axis line.
                            side = sectionHeight / 2 * vt;
                        }

                        // 接合条件による端部の調整
                        if (data.elements[l].JointYI == 1 && data.elements[l].JointYJ == 1)
                        {
                            // Every joint combination below leaves both end offsets at 0, so the
                            // solid always spans the whole segment.
                            eyi_j = 0;
                            exi_j = 0;
                            exj_j = 0;
                        }
                        else if (data.elements[l].JointYI == 0 && data.elements[l].JointYJ == 1)
                        {
                            exi_j = 0;
                            exj_j = 0;
                        }
                        else if (data.elements[l].JointYI == 1 && data.elements[l].JointYJ == 0)
                        {
                            exi_j = 0;
                            exj_j = 0;
                        }
                        else if (data.elements[l].JointYI == 0 && data.elements[l].JointYJ == 0)
                        {
                            exi_j = 0;
                            exj_j = 0;
                        }

                        // Solid start and end are the segment ends plus the TOP/BOTTOM shift.
                        var PtOfStart = Pib + exi_j * normal_Vec + side;
                        var PtOfEnd = Pjb - exj_j * normal_Vec + side;
                        Line axisLine = new Line(PtOfStart, PtOfEnd);
                        // ex is the full segment vector, used to extrude the profile points.
                        Vector3d ex = new Vector3d(PtOfEnd - PtOfStart);

                        // Round sections are drawn as a capped circular extrusion.
                        if (types == "P" || types == "SR" || types == "W_SR" || types == "RC_Column_SR")
                        {
                            // The rectangle spanned by the axis and vt is built only to take its
                            // normal.
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            // n is perpendicular to both the axis and vt, the section's width
                            // direction.
                            n = surface.NormalAt(0.5, 0.5);

                            // Circle plane with x along n and y along vt, centred on the segment
                            // start.
                            Plane sectionPlane = new Plane(PtOfStart, n, vt);
                            // Diameter equals the section height.
                            Curve section_temp = new ArcCurve(new Circle(sectionPlane, sectionHeight / 2));
                            // Extrusion along the segment direction by its length.
                            Brep member = CreateMember(PtOfStart, axisLine.Length, normal_Vec, section_temp);
                            // Open ends are capped, then meshed with minimal parameters for speed.
                            meshdisp.AddRange(Mesh.CreateFromBrep(member.CapPlanarHoles(0.001), MeshingParameters.Minimal));

                            // meshdisp_Brep collects a copy for this segment, but it is cleared
                            // again at the next segment.
                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            // A fresh mesh gets normals computed, is compacted and flipped, then
                            // stored under the segment path.
                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            // Flipping reverses faces and normals so the shaded side faces out.
                            temp_mnl.Flip(true, true, true);
                            // Stored under the segment path so DrawDisplacementConta can pair it
                            // with that segment's colour.
                            Member_mesh_disp.Add(temp_mnl, path_1);
                        }
                        else if (types == "B" || types == "SB" || types == "CB" || types == "W_SB" || types == "RC_Column_SB" || types == "RC_Beam")
                        {
                            // Rectangular sections: four profile corners, repeated to close the
                            // loop.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            // Half the section width along the width direction n.
                            Vector3d sizeOfWidth = sectionWidth / 2 * n;

                            // Corners go top-left, top-right, bottom-right, bottom-left around the
                            // start point.
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth));
                            // Repeating the first corner lets the side loop use b and b+1 without
                            // wrapping.
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));  // 追加点

                            // 梁断面のメッシュ
                            for (var b = 0; b < 4; b++)
                            {
                                // Each profile edge is extruded along ex into a side quad.
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));

                            }

                            // 両端の面
                            meshdisp.Add(CreateMeshFromPoints(shapePoints[0], shapePoints[1], shapePoints[2], shapePoints[3]));
                            // The end cap is the start profile moved by the full segment vector.
                            meshdisp.Add(CreateMeshFromPoints(shapePoints[0] + ex, shapePoints[1] + ex, shapePoints[2] + ex, shapePoints[3] + ex));

                            temp_mnl.Append(meshdisp);
                            // This copy is flipped too, before being collected.
                            temp_mnl.Flip(true, true, true);
                            meshdisp_Brep.Add(temp_mnl);


                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);
                        }
                        else if (types == "H")
                        {
                            // H sections: a twelve-edge outline traced around both flanges and the
                            // web.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            // Flange half-width.
                            var sizeOfWidth = sectionWidth / 2 * n;
                            var sizeOfbsub = tf / 2 * n;
                            // Flange thickness offset along local z.
                            var sizeOfh = tw * vt;

                            // Points run around the H starting at the top-left flange corner and
                            // end back there.
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfbsub - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfbsub + sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfWidth + sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth + sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfbsub + sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfbsub - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));


                            // 梁断面のメッシュ
                            for (int b = 0; b < 12; b++)
                            {
                                // Twelve side quads; the H solid has no end caps.
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));
                            }

                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);

                        }
                        else if (types == "L")
                        {
                            // L sections: a six-edge outline.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            var sizeOfWidth = sectionWidth / 2 * n;
                            var sizeOfb = tf / 2 * n;
                            var sizeOfh = tw * vt;

                            // Outline starts at the top-left corner and returns to it.
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth + sizeOfb - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth + sizeOfb));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));

                            // Six side quads along the segment.
                            for (int b = 0; b < 6; b++)
                            {
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));
                            }

                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);
                        }
                        else if (types == "2L")
                        {
                            // Double angles: two L outlines mirrored across the width direction
                            // with a small gap.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            var sizeOfWidth = sectionWidth / 2 * n;
                            var sizeOfb = tf / 2 * n;
                            var sizeOfh = tw * vt;
                            // Each half is pushed 0.01 units along n, leaving a 0.02 gap between
                            // the two angles.
                            var depth = 0.01 * n;
                            // 手前側
                            shapePoints.Add(new Point3d(PtOfStart + height + depth));
                            // The front half extends a full width along +n.
                            shapePoints.Add(new Point3d(PtOfStart + height + 2 * sizeOfWidth + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + 2 * sizeOfWidth - sizeOfh + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfb - sizeOfh + depth));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfb + depth));
                            shapePoints.Add(new Point3d(PtOfStart - height + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + depth));
                            // 奥側
                            shapePoints.Add(new Point3d(PtOfStart + height - depth));
                            // The back half mirrors the front along -n.
                            shapePoints.Add(new Point3d(PtOfStart + height - 2 * sizeOfWidth - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - 2 * sizeOfWidth - sizeOfh - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfb - sizeOfh - depth));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfb - depth));
                            shapePoints.Add(new Point3d(PtOfStart - height - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - depth));

                            // 梁断面のメッシュ
                            for (int b = 0; b < 6; b++)
                            {
                                // Front profile edges use points 0 to 6.
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));
                                // Back profile edges use points 7 to 13, offset by seven.
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b + 7], shapePoints[b + 8], shapePoints[b + 8] + ex, shapePoints[b + 7] + ex));
                            }

                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);

                        }
                        else if (types == "T")
                        {
                            // T sections: an eight-edge outline of flange and stem.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            var sizeOfWidth = sectionWidth / 2 * n;
                            var sizeOfb = tf / 2 * n;
                            var sizeOfh = tw * vt;

                            // Outline starts at the top-left flange corner and returns to it.
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfb - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfb));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfb));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfb - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));

                            // Eight side quads along the segment.
                            for (int b = 0; b < 8; b++)
                            {
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));
                            }

                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);
                        }
                        else if (types == "C")
                        {
                            // Channel sections: an eight-edge outline.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            var sizeOfWidth = sectionWidth / 2 * n;
                            var sizeOfb = tf / 2 * n;
                            var sizeOfh = tw * vt;

                            // Outline starts at the top-left corner and returns to it.
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfWidth - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth + sizeOfb - sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth + sizeOfb + sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfWidth + sizeOfh));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfWidth));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfWidth));



                            // Eight side quads along the segment.
                            for (int b = 0; b < 8; b++)
                            {
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));
                            }

                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);
                        }
                        else if (types == "2C")
                        {
                            // Double channels: two C outlines mirrored across the width direction
                            // with a small gap.
                            List<Point3d> shapePoints = new List<Point3d>();
                            surface = NurbsSurface.CreateFromCorners(PtOfStart + height, PtOfEnd + height, PtOfEnd - height, PtOfStart - height);
                            n = surface.NormalAt(0.5, 0.5);

                            var sizeOfWidth = sectionWidth / 2 * n;
                            var sizeOfb = tf / 2 * n;
                            var sizeOfh = tw * vt;
                            // The same 0.01 gap offset as the double angles.
                            var depth = 0.01 * n;
                            // 手前側
                            shapePoints.Add(new Point3d(PtOfStart + height + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + 2 * sizeOfWidth + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + 2 * sizeOfWidth - sizeOfh + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + sizeOfb - sizeOfh + depth));
                            shapePoints.Add(new Point3d(PtOfStart - height + sizeOfb + sizeOfh + depth));
                            shapePoints.Add(new Point3d(PtOfStart - height + 2 * sizeOfWidth + sizeOfh + depth));
                            shapePoints.Add(new Point3d(PtOfStart - height + 2 * sizeOfWidth + depth));
                            shapePoints.Add(new Point3d(PtOfStart - height + depth));
                            shapePoints.Add(new Point3d(PtOfStart + height + depth));
                            // 奥側
                            shapePoints.Add(new Point3d(PtOfStart + height - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - 2 * sizeOfWidth - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - 2 * sizeOfWidth - sizeOfh - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - sizeOfb - sizeOfh - depth));
                            shapePoints.Add(new Point3d(PtOfStart - height - sizeOfb + sizeOfh - depth));
                            shapePoints.Add(new Point3d(PtOfStart - height - 2 * sizeOfWidth + sizeOfh - depth));
                            shapePoints.Add(new Point3d(PtOfStart - height - 2 * sizeOfWidth - depth));
                            shapePoints.Add(new Point3d(PtOfStart - height - depth));
                            shapePoints.Add(new Point3d(PtOfStart + height - depth));

                            // 梁断面のメッシュ
                            for (int b = 0; b < 8; b++)
                            {
                                // Front profile edges use points 0 to 8.
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b], shapePoints[b + 1], shapePoints[b + 1] + ex, shapePoints[b] + ex));
                                // Back profile edges use points 9 to 17, offset by nine.
                                meshdisp.Add(CreateMeshFromPoints(shapePoints[b + 9], shapePoints[b + 10], shapePoints[b + 10] + ex, shapePoints[b + 9] + ex));
                            }

                            temp_mnl.Append(meshdisp);
                            meshdisp_Brep.Add(temp_mnl);

                            temp_mnl = new Mesh();
                            temp_mnl.Append(meshdisp);
                            temp_mnl.Normals.ComputeNormals();
                            temp_mnl.FaceNormals.ComputeFaceNormals();
                            temp_mnl.Compact();
                            temp_mnl.Flip(true, true, true);
                            Member_mesh_disp.Add(temp_mnl, path_1);
                        }
                    }
                }
            }

            // data keeps a reference to this tree, and DrawDisplacementConta reads it from there.
            data.Member_mesh_disp = Member_mesh_disp;
        }

        /// <summary>
        /// 部材の面を作成する関数
        /// </summary>
        /// <param name="position"></param> 部材の位置
        /// <param name="length"></param> 部材の長さ
        /// <param name="direction"></param> 部材の方向
        /// <param name="section"></param> 部材の断面
        /// <returns></returns> 
        private Brep CreateMember(Point3d position, double length, Vector3d direction, Curve section)
        {
            // Extrudes the section curve along direction by the given length and turns the surface
            // into a Brep; position is not used because the curve is already placed.
            Brep member;
            // Extrusion vector length equals the member length when direction is a unit vector.
            Surface s = Surface.CreateExtrusion(section, length * direction);
            member = s.ToBrep();
            return member;
        }

        private MATRIX.Matrix Make_t_Disp(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, double r)
        {
            // Builds the rotation from global axes to a member's local axes: first align local x
            // with the member, then roll by r degrees about it.
            double rx, m1, m2, m3, d;
            var t_new1 = new MATRIX.Matrix(3, 3);
            var t_new2 = new MATRIX.Matrix(3, 3);
            var t_new = new MATRIX.Matrix(3, 3);

            // acos(-1) is π, used to convert degrees to radians.
            rx = System.Math.Acos(-1);

            // Direction cosines of the member.
            m1 = dx / l1;
            m2 = dy / l1;
            m3 = dz / l1;

            d = System.Math.Sqrt(m1 * m1 + m2 + m2);

            double L = 0.0001;
            // Within 0.0001 of vertical the usual horizontal projection is undefined, so a fixed
            // vertical frame is used.
            if (System.Math.Abs(dx) < L && System.Math.Abs(dy) < L)
            {
                // Local x follows the member up or down (m3), local y lies along global X and
                // local z along global Y.
                t_new1[0, 0] = 0;
                t_new1[0, 1] = 0;
                t_new1[0, 2] = m3;
                t_new1[1, 0] = m3;
                t_new1[1, 1] = 0;
                t_new1[1, 2] = 0;
                t_new1[2, 0] = 0;
                t_new1[2, 1] = 1;
                t_new1[2, 2] = 0;

                // The roll angle loses 90 degrees in the vertical case. Example: r 90 gives d 0.
                d = (r - 90) * rx / 180;
            }
            else
            {
                // Row 0 is the member direction, row 1 is horizontal and perpendicular to it, and
                // row 2 is perpendicular to both in the vertical plane.
                t_new1[0, 0] = dx / l1;
                t_new1[0, 1] = dy / l1;
                t_new1[0, 2] = dz / l1;
                t_new1[1, 0] = -dy / l2;
                t_new1[1, 1] = dx / l2;
                t_new1[1, 2] = 0;
                // Uses the sine and cosine of the elevation passed in as s and c.
                t_new1[2, 0] = -dx * s / l2;
                t_new1[2, 1] = -dy * s / l2;
                t_new1[2, 2] = c;

                // Rotation in degrees converted to radians.
                d = r * rx / 180;
            }

            // Rotation about local x by d.
            t_new2[0, 0] = 1;
            t_new2[0, 1] = 0;
            t_new2[0, 2] = 0;
            t_new2[1, 0] = 0;
            t_new2[1, 1] = System.Math.Cos(d);
            t_new2[1, 2] = System.Math.Sin(d);
            t_new2[2, 0] = 0;
            t_new2[2, 1] = -System.Math.Sin(d);
            t_new2[2, 2] = System.Math.Cos(d);

            // Roll applied after aligning with the member axis.
            t_new = t_new2 * t_new1;
            return t_new;
        }

        public void SetStressMeshColor(List<int> color, List<Mesh> stress)
        {
            // Paints each mesh a single colour from its band index, pairing entries by index; the
            // colour list needs at least as many entries as meshes.
            var count = stress.Count;

            for (var j = 0; j < count; j++)
            {
                // Null meshes are skipped.
                if (stress[j] != null)
                {
                    // Bands 0 to 8 map from blue through green and yellow to red; any other value
                    // leaves the mesh unpainted.
                    switch (color[j])
                    {
                        case 0:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.Blue);
                            break;
                        case 1:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.SkyBlue);
                            break;
                        case 2:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.Green);
                            break;
                        case 3:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.LightGreen);
                            break;
                        case 4:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.GreenYellow);
                            break;
                        case 5:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.Yellow);
                            break;
                        case 6:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.Orange);
                            break;
                        case 7:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.OrangeRed);
                            break;
                        case 8:
                            stress[j].VertexColors.CreateMonotoneMesh(Color.Red);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// カスタムコンポーネントのBASEメソッド
        /// </summary>

        public SolverViewComponent()
          : base("EEL Solver View", "Solver View",
              "フィルタリングを行った解析モデルを表示するコンポーネント",
              "EEL", "View") { }

        /// <summary>
        /// Adds a separator and three help links to the component's right-click menu after the
        /// standard items.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Standard Grasshopper items come first.
            base.AppendMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSolverViewComponentHelpMenu_Onclick);
            return true;
        }

        /// <summary>
        /// コンポーネントの入力部を作る関数
        /// </summary>
        /// <param name="pManager"></param>
        /// 解析に使用するデータ
        /// <returns></returns>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The nicknames of all inputs are prefixed with this run of spaces.
            string str = "                  ";
            // Model and Result are single items from the solver component; Filters is a list.
            pManager.AddGenericParameter("Model", str + "Model", "モデル情報\nSolverコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddGenericParameter("Result", str + "Result", "解析結果情報\nSolverコンポーネントのResultアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddGenericParameter("Filters", str + "Filters", "FilterコンポーネントのFilterアウトプットを接続してください。\n複数入力された場合は全ての条件を満たす部材のみが表示されます。", GH_ParamAccess.list);
            // Filters can be left empty, in which case every element is shown.
            pManager[2].Optional = true;
        }

        /// <summary>
        /// 出力内容を記述する部分
        /// </summary>
        /// <param name="pManager"></param> outputを作成
        /// <returns></returns>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Filters combined with AND: an element is shown only when every filter accepts it.
        /// </summary>
        private System.Collections.Generic.List<AttributeFilter> _AttributeFilters = new System.Collections.Generic.List<AttributeFilter>();

        /// <summary>
        /// Numbers of beam elements that pass the filters.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _PreviewBeamElementNumbers = new System.Collections.Generic.HashSet<int>();
        /// <summary>
        /// Numbers of plate elements that pass the filters.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _PreviewPlateElementNumbers = new System.Collections.Generic.HashSet<int>();
        private System.Collections.Generic.HashSet<int> _PreviewNodeNumbers = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// 処理を実行するメインメソッド
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // 内部データを初期化

            _PreviewBeamElementNumbers.Clear();
            // Preview sets are rebuilt from scratch on each solve.
            _PreviewPlateElementNumbers.Clear();
            _PreviewNodeNumbers.Clear();

            // Inputs arrive wrapped, and their values are cast below.
            Grasshopper.Kernel.Types.GH_ObjectWrapper inputData = new Grasshopper.Kernel.Types.GH_ObjectWrapper();
            Grasshopper.Kernel.Types.GH_ObjectWrapper inputResult = new Grasshopper.Kernel.Types.GH_ObjectWrapper();

            // If either input is missing the method returns early, and all drawing lists keep the
            // previous solve's content.
            if (!DA.GetData(0, ref inputData)) return;
            if (!DA.GetData(1, ref inputResult)) return;

            // Missing filters leave the list empty.
            List<AttributeFilter> attributeFilters = new List<AttributeFilter>();
            DA.GetDataList(2, attributeFilters);

            // Stored for the filter tests in DrawStress.
            _AttributeFilters = attributeFilters;

            // A value of another type makes data null, which throws on the next lines.
            data = inputData.Value as DATA.Data;
            result = inputResult.Value as SolverComponent.Result;

            // points, CMQload and lines share the model's lists rather than copies.
            points = data.points;
            // Member loads feed the parabolic moment curves in DrawStress.
            CMQload = data.CMQLoads;
            lines = data.lines;

            // Starts from the colour tree the solver produced; AssignDisplacementResult replaces
            // its content later when rendering.
            result_displacement_colorRGBTree = result.result_displacement_colorRGBTree;

            // Each scale is the model's own setting times the global display parameter.
            stress_ratio = data.SolverStressDisplay * data.SolverDisplayParameter;
            stressVector_ratio = data.SolverStressVectorDisplay * data.SolverDisplayParameter;
            displacement_ratio = data.SolverDeformationDisplay * data.SolverDisplayParameter;
            // The reaction scale comes from the custom attribute rather than from the model.
            reactionForce_ratio = attributes.Condition.ReactionForceDisplay * data.SolverDisplayParameter;

            // Text size and rounding come from the model's solver display settings.
            fontSize = data.SolverFontSize;
            digitsNumber = data.SolverDigitNumber;

            // With no exclusion flags in the model, every member is treated as not excluded.
            ExclusionBools = data.exclusionBools.Length == 0 ? new bool[data.nElement] : data.exclusionBools;

            // Shares the model's reaction array, six values per support.
            ReactionForces = data.reactionForces;

            // 表示するものをLoging
            N_view = attributes.ResultRadioChecked[0];
            // ResultRadioChecked indices 0 to 28 map one-to-one onto the view flags; UpdateRender
            // uses the same mapping, so both must change together.
            Qy_view = attributes.ResultRadioChecked[1];
            Qz_view = attributes.ResultRadioChecked[2];
            My_view = attributes.ResultRadioChecked[3];
            Mz_view = attributes.ResultRadioChecked[4];
            StressValue_view = attributes.ResultRadioChecked[5];
            StressFill_view = attributes.ResultRadioChecked[6];
            FVector_view = attributes.ResultRadioChecked[7];
            MVector_view = attributes.ResultRadioChecked[8];
            Positive_view = attributes.ResultRadioChecked[9];
            Negative_view = attributes.ResultRadioChecked[10];


            // Index 11 toggles plate stress labels.
            PlateStressValue_view = attributes.ResultRadioChecked[11];


            // Indices 12 to 18 are the displacement directions.
            DX_view = attributes.ResultRadioChecked[12];
            DY_view = attributes.ResultRadioChecked[13];
            DZ_view = attributes.ResultRadioChecked[14];
            DXY_view = attributes.ResultRadioChecked[15];
            DYZ_view = attributes.ResultRadioChecked[16];
            DXZ_view = attributes.ResultRadioChecked[17];
            DXYZ_view = attributes.ResultRadioChecked[18];
            ND_view = attributes.ResultRadioChecked[19];
            DisplacementValue_view = attributes.ResultRadioChecked[20];
            DisplacementRender_view = attributes.ResultRadioChecked[21];


            // Indices 22 to 27 are the reaction components and 28 their labels.
            ReactionForceFX_view = attributes.ResultRadioChecked[22];
            ReactionForceFY_view = attributes.ResultRadioChecked[23];
            ReactionForceFZ_view = attributes.ResultRadioChecked[24];
            ReactionForceRX_view = attributes.ResultRadioChecked[25];
            ReactionForceRY_view = attributes.ResultRadioChecked[26];
            ReactionForceRZ_view = attributes.ResultRadioChecked[27];
            ReactionForceValue_view = attributes.ResultRadioChecked[28];

            // Beams passing every filter register their number and both end nodes.
            foreach (var element in data.elements)
            {
                // Starts true so that with no filters every element passes.
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    remain &= filter.IsRemain(element, data.nodes, data.SectionList, data.Member_color);
                }

                // End nodes of visible beams are marked so their labels and reactions show.
                if (remain)
                {
                    _PreviewBeamElementNumbers.Add(element.No);
                    _PreviewNodeNumbers.Add(element.I);
                    _PreviewNodeNumbers.Add(element.J);
                }
            }

            // Plates use the two-argument filter overload.
            foreach (var element in data.meshelements)
            {
                bool remain = true;
                foreach (var filter in _AttributeFilters)
                {
                    // Same AND rule as for beams.
                    remain &= filter.IsRemain(element, data.nodes);
                }

                if (remain)
                {
                    _PreviewPlateElementNumbers.Add(element.No);
                    // Triangles add three corner nodes and quads four.
                    if (element.indexD == -1)
                    {
                        _PreviewNodeNumbers.Add(element.indexA);
                        _PreviewNodeNumbers.Add(element.indexB);
                        _PreviewNodeNumbers.Add(element.indexC);
                    }
                    else
                    {
                        _PreviewNodeNumbers.Add(element.indexA);
                        _PreviewNodeNumbers.Add(element.indexB);
                        _PreviewNodeNumbers.Add(element.indexC);
                        _PreviewNodeNumbers.Add(element.indexD);
                    }
                }
            }


            // Collects data of visible beams only, in element order, for the member-force
            // diagrams.
            var Elements = new List<DATA.Element>();
            var stresses = new List<EEL.Analysis.LineElementStress>();
            var Axis = new List<Line>();
            var length = new List<double>();
            var matrix_f = new List<MATRIX.Matrix>();

            // Tcompo is indexed by element position, so matrix_f stays aligned with the visible
            // elements.
            for (int i = 0; i < data.nElement; i++)
            {
                DATA.Element element = data.elements[i];
                if (_PreviewBeamElementNumbers.Contains(element.No))
                {
                    Elements.Add(element);
                    stresses.Add(element.Stress);
                    Axis.Add(element.ln);
                    length.Add(element.Length);
                    matrix_f.Add(data.Tcompo[i]);
                }
            }

            // The post-processing object takes the current stress scale and digit count, so later
            // scale changes only reach it at the next solve.
            LineElementStressPostProcessingData = new LineElementStressPostProcessing(stresses, Axis, length, matrix_f, stress_ratio, digitsNumber, dimension);

            // Visible plates and their stress branches are copied together so branch k belongs to
            // Plates[k].
            List<DATA.MeshElement> Plates = new List<DATA.MeshElement>();
            DataTree<double> membraneStress1 = new DataTree<double>();
            DataTree<double> bendingStress1 = new DataTree<double>();
            // Branch counter starts at 0 and only advances for visible plates.
            int branch = 0;
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                if (_PreviewPlateElementNumbers.Contains(data.meshelements[i].No))
                {
                    Plates.Add(data.meshelements[i]);
                    // Stress branches are read by plate position i in the model.
                    membraneStress1.AddRange(data.membranestress.Branch(i), new GH_Path(branch));
                    bendingStress1.AddRange(data.bendingstress.Branch(i), new GH_Path(branch));
                    branch++;
                }
            }

            // Published for DrawPlateStress and PrincipalVector.
            FilteredPlates = Plates;
            membraneStress = membraneStress1;
            bendingStress = bendingStress1;

            // Plate arrows are rebuilt on every solve.
            DrawPlateStress();
            // The deformed shape, colour publishing and member solids run only when the rendered
            // view is on, and in this order because each step reads what the previous one filled.
            if (DisplacementRender_view)
            {
                DrawDisplacement();
                AssignDisplacementResult();
                Render();
            }

        }

        /// <summary>
        /// ビューポートに解析結果を描画する部分
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Hidden or locked components draw nothing.
            if (Hidden || Locked)
            {
                return;
            }

            // Each member-force diagram is drawn by the post-processing object prepared in
            // SolveInstance.
            if (N_view)
            {
                LineElementStressPostProcessingData.N.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
            }

            if (Qy_view)
            {
                LineElementStressPostProcessingData.Qy.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
            }

            if (Qz_view)
            {
                LineElementStressPostProcessingData.Qz.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
            }

            if (My_view)
            {
                LineElementStressPostProcessingData.My.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
            }

            if (Mz_view)
            {
                LineElementStressPostProcessingData.Mz.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
            }

            // Any displacement direction rebuilds the deformed shape every redraw, so flag changes
            // show without a new solve.
            if (DX_view || DY_view || DZ_view || DXY_view || DYZ_view || DXZ_view || DXYZ_view)
            {
                // Rebuilds the points, hues and merged mesh that the contour drawing reads next.
                DrawDisplacement();
                DrawDisplacementConta(args, MergedMesh);
            }

            // Undeformed frame as dotted lines plus plate wireframes.
            if (ND_view)
            {
                DrawND(args, data.lines);
                DrawNDShell(args, data.meshes);
            }

            // Membrane-stress arrows from DrawPlateStress.
            if (FVector_view)
            {
                DrawVector(args, result_FV_arrow, result_FV_point, result_FV_text, result_FV_color);
            }

            if (MVector_view)
            {
                DrawVector(args, result_MV_arrow, result_MV_point, result_MV_text, result_MV_color);
            }

            // Reactions draw whenever any component is switched on.
            if (ReactionForceFX_view || ReactionForceFY_view || ReactionForceFZ_view || ReactionForceRX_view || ReactionForceRY_view || ReactionForceRZ_view)
            {
                DrawReactionForce(args);
            }
        }

        /// <summary>
        /// Re-reads display settings and toggles without new input data, rebuilds plate arrows and
        /// the deformed shape, then redraws the views; the stress-vector scale and the member-force
        /// object are left as they are.
        /// </summary>
        public void UpdateRender()
        {
            // Same products as in SolveInstance.
            stress_ratio = data.SolverStressDisplay * data.SolverDisplayParameter;
            displacement_ratio = data.SolverDeformationDisplay * data.SolverDisplayParameter;
            reactionForce_ratio = attributes.Condition.ReactionForceDisplay * data.SolverDisplayParameter;

            fontSize = data.SolverFontSize;
            digitsNumber = data.SolverDigitNumber;


            // Same index mapping as in SolveInstance.
            N_view = attributes.ResultRadioChecked[0];
            Qy_view = attributes.ResultRadioChecked[1];
            Qz_view = attributes.ResultRadioChecked[2];
            My_view = attributes.ResultRadioChecked[3];
            Mz_view = attributes.ResultRadioChecked[4];
            StressValue_view = attributes.ResultRadioChecked[5];
            StressFill_view = attributes.ResultRadioChecked[6];
            FVector_view = attributes.ResultRadioChecked[7];
            MVector_view = attributes.ResultRadioChecked[8];
            Positive_view = attributes.ResultRadioChecked[9];
            Negative_view = attributes.ResultRadioChecked[10];
            PlateStressValue_view = attributes.ResultRadioChecked[11];
            DX_view = attributes.ResultRadioChecked[12];
            DY_view = attributes.ResultRadioChecked[13];
            DZ_view = attributes.ResultRadioChecked[14];
            DXY_view = attributes.ResultRadioChecked[15];
            DYZ_view = attributes.ResultRadioChecked[16];
            DXZ_view = attributes.ResultRadioChecked[17];
            DXYZ_view = attributes.ResultRadioChecked[18];
            ND_view = attributes.ResultRadioChecked[19];
            DisplacementValue_view = attributes.ResultRadioChecked[20];
            DisplacementRender_view = attributes.ResultRadioChecked[21];

            ReactionForceFX_view = attributes.ResultRadioChecked[22];
            ReactionForceFY_view = attributes.ResultRadioChecked[23];
            ReactionForceFZ_view = attributes.ResultRadioChecked[24];
            ReactionForceRX_view = attributes.ResultRadioChecked[25];
            ReactionForceRY_view = attributes.ResultRadioChecked[26];
            ReactionForceRZ_view = attributes.ResultRadioChecked[27];
            ReactionForceValue_view = attributes.ResultRadioChecked[28];

            // Plate arrows are rebuilt with the new sign toggles.
            DrawPlateStress();
            // Unlike SolveInstance, the deformed shape is rebuilt even when the rendered view is
            // off.
            DrawDisplacement();
            // Colours and solids need the deformed shape built just above.
            if (DisplacementRender_view)
            {
                AssignDisplacementResult();
                Render();
            }

            // Forces Rhino to redraw so the new settings show at once.
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// 表示設定を行うためのコンポーネント
        /// 分析データの表示が重すぎるからこれでコントロールしたいという思惑
        /// </summary>
        public override void CreateAttributes()
        {
            // The custom attribute holds the toggles and conditions read in SolveInstance and
            // UpdateRender; it is kept both here and as the component's attribute object.
            attributes = new SolverViewCustomAttribute(this);
            m_attributes = attributes;
        }

        /// <summary>
        /// アイコンを設定するプロパティ
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Icon shown on the component in the Grasshopper canvas.
            get
            {
                return EEL.Properties.Resources.EEL_SolverView;
            }
        }

        /// <summary>
        /// コンポーネントを一意に識別するためのID
        /// </summary>
        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component by this fixed ID, so saved definitions find it
            // only while the value stays the same.
            get { return new Guid("FA7EA001-BA8A-46F3-B18F-C4BABDB4AFB7"); }
        }
    }
}
