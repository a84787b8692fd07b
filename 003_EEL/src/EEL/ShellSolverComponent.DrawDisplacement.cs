/*
 * Turns the shell solver's nodal displacements and support reactions into Rhino preview geometry.
 * DrawDisplacement fills the component's result fields from data.tu. These are displaced and
 * scaled node positions, element lines, per-segment colour classes in flat lists and GH trees,
 * labels, a vertex-coloured mesh, and the legend colours, numbers and rectangle. Translations are
 * found through data.dIndex at 6 * node number + 0, 1, 2, and -1 there keeps the original
 * coordinate. DrawReactionForce runs per preview pass and draws arrows, arcs and text straight
 * through args.Display, reading six reaction values per support from ReactionForces.
 */
using EEL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using EELLicense;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Rebuilds every displacement result field from scratch. It reads points and lines as the
        /// undeformed node and element geometry, indexed in the same order as data.nodes and
        /// data.elements, so those must be filled before the call.
        /// </summary>
        public void DrawDisplacement()
        {

            // Clearing first makes repeated calls replace the results instead of adding to them.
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

            int a, b, c, e, f;
            // Each element is split into div equal segments for colouring, so each element gets
            // div colour entries and div tree paths.
            int div = 10;


            Line ln;
            // Coordinates whose absolute value is below tol are snapped to 0; the test is on the
            // displaced coordinate itself, not on the displacement.
            double tol = 1e-3;

            double dx = 0;
            double dy = 0;
            double dz = 0;
            double rx = 0;
            double ry = 0;
            double rz = 0;

            bool pointx = false;
            bool pointy = false;
            bool pointz = false;


            // The view toggles choose which translation components enter the drawn and labelled
            // positions; with only DX_view on, pointx is true and Y and Z stay at the undeformed
            // coordinates.
            if (DX_view || DXY_view || DXZ_view || DXYZ_view)
            {
                pointx = true;
            }

            if (DY_view || DXY_view || DYZ_view || DXYZ_view)
            {
                pointy = true;
            }

            if (DZ_view || DXZ_view || DYZ_view || DXYZ_view)
            {
                pointz = true;
            }

            // This first pass adds all three translations whatever the toggles, so the max/min
            // range below reflects the full movement and is the same for every view choice.
            for (a = 0; a < data.nNode; a++)
            {
                // The node number No, not the loop index, selects the six-entry block in dIndex,
                // while the displaced point is stored at position a.
                c = data.nodes[a].No;
                if (data.dIndex[6 * c] != -1)
                {
                    dx = data.nodes[a].X + data.tu[data.dIndex[6 * c]];
                }
                else
                {
                    dx = data.nodes[a].X;
                }
                if (data.dIndex[6 * c + 1] != -1)
                {
                    dy = data.nodes[a].Y + data.tu[data.dIndex[6 * c + 1]];
                }
                else
                {
                    dy = data.nodes[a].Y;
                }
                if (data.dIndex[6 * c + 2] != -1)
                {
                    dz = data.nodes[a].Z + data.tu[data.dIndex[6 * c + 2]];
                }
                else
                {
                    dz = data.nodes[a].Z;
                }

                if (Math.Abs(dx) < tol)
                {
                    dx = 0;
                }
                if (Math.Abs(dy) < tol)
                {
                    dy = 0;
                }
                if (Math.Abs(dz) < tol)
                {
                    dz = 0;
                }

                result_points.Add(new Point3d(dx, dy, dz));

            }

            // minDisplacement starts at 0 and a length is never negative, so it stays 0 after this
            // loop and the colour and legend ranges run from 0 to maxDisplacement.
            maxDisplacement = 0;
            minDisplacement = 0;

            for (b = 0; b < data.nNode; b++)
            {
                // points[b] is taken as the undeformed position of data.nodes[b]; the line length
                // is that node's total translation after the tol snap.
                ln = new Line(points[b], result_points[b]);
                if (maxDisplacement < ln.Length)
                {
                    maxDisplacement = ln.Length;
                }
                if (minDisplacement > ln.Length)
                {
                    minDisplacement = ln.Length;
                }
            }

            // The full-movement points were needed only for the range, so they are dropped and
            // rebuilt below with the view toggles applied.
            result_points.Clear();



            #region 出力用節点変位
            // Second pass: unscaled displaced points with only the selected components, which feed
            // result_lines, the labels and the vertex colours.
            for (a = 0; a < data.nNode; a++)
            {
                c = data.nodes[a].No;

                if ((data.dIndex[6 * c] != -1) & pointx)
                {
                    dx = data.nodes[a].X + data.tu[data.dIndex[6 * c]];
                }
                else
                {
                    dx = data.nodes[a].X;
                }
                if ((data.dIndex[6 * c + 1] != -1) & pointy)
                {
                    dy = data.nodes[a].Y + data.tu[data.dIndex[6 * c + 1]];
                }
                else
                {
                    dy = data.nodes[a].Y;
                }
                if ((data.dIndex[6 * c + 2] != -1) & pointz)
                {
                    dz = data.nodes[a].Z + data.tu[data.dIndex[6 * c + 2]];
                }
                else
                {
                    dz = data.nodes[a].Z;
                }

                if (Math.Abs(dx) < tol)
                {
                    dx = 0;
                }
                if (Math.Abs(dy) < tol)
                {
                    dy = 0;
                }
                if (Math.Abs(dz) < tol)
                {
                    dz = 0;
                }


                result_points.Add(new Point3d(dx, dy, dz));


            }
            #endregion

            // Six descending thresholds split the range into seven bands; with max 7 and min 0 the
            // step is -1 and the thresholds are 6, 5, 4, 3, 2, 1.
            double[] displacementClasses = new double[6];

            for (b = 0; b < 6; b++)
            {
                displacementClasses[b] = maxDisplacement + ((minDisplacement - maxDisplacement) / 7) * (b + 1);
            }
            double deformationValueDisplay;
            // The reference displacement is drawn displacement_ratio units long: with autoScale it
            // is the largest displacement, otherwise the user-given deformationValueDisplay.
            if (attributes.Condition.autoScale)
            {
                deformationValueDisplay = Math.Max(maxDisplacement, minDisplacement);
            }
            else
            {
                deformationValueDisplay = attributes.Condition.deformationValueDisplay;
            }
            double realDeformation = 1 * displacement_ratio * 1;
            double scaleFactor = 0;

            // A zero reference, for example when no node moves, leaves scaleFactor at 0 so scaled
            // points coincide with the nodes. With displacement_ratio 100 and reference 2,
            // scaleFactor is 50 and a translation of 2 is drawn 100 units long.
            if (deformationValueDisplay != 0)
            {
                scaleFactor = realDeformation / deformationValueDisplay;
            }


            #region Draw_scaled_displacement
            // Third pass exaggerates the selected translations by scaleFactor for drawing and
            // separately records the raw components, 0 for unselected or unsolved ones.
            for (a = 0; a < data.nNode; a++)
            {
                c = data.nodes[a].No;

                if ((data.dIndex[6 * c] != -1) & pointx)
                {
                    dx = data.nodes[a].X + scaleFactor * data.tu[data.dIndex[6 * c]];
                    rx = data.tu[data.dIndex[6 * c]];
                }
                else
                {
                    dx = data.nodes[a].X;
                    rx = 0;
                }
                if ((data.dIndex[6 * c + 1] != -1) & pointy)
                {
                    dy = data.nodes[a].Y + scaleFactor * data.tu[data.dIndex[6 * c + 1]];
                    ry = data.tu[data.dIndex[6 * c + 1]];
                }
                else
                {
                    dy = data.nodes[a].Y;
                    ry = 0;
                }
                if ((data.dIndex[6 * c + 2] != -1) & pointz)
                {
                    dz = data.nodes[a].Z + scaleFactor * data.tu[data.dIndex[6 * c + 2]];
                    rz = data.tu[data.dIndex[6 * c + 2]];
                }
                else
                {
                    dz = data.nodes[a].Z;
                    rz = 0;
                }
                result_points_scaled.Add(new Point3d(dx, dy, dz));
                // One entry per node in node order: the raw x, y and z translations joined by
                // commas.
                result_displacement.Add(rx.ToString() + "," + ry.ToString() + "," + rz.ToString());
            }
            #endregion

            #region DrawResultLines
            for (a = 0; a < data.nElement; a++)
            {
                c = data.elements[a].No;
                e = data.elements[a].I;
                f = data.elements[a].J;
                result_lines_scaled.Add(new Line(result_points_scaled[e], result_points_scaled[f]));
                result_lines.Add(new Line(result_points[e], result_points[f]));
            }
            #endregion


            #region DrawFreelegend/
            // These arrays are replaced by each DivideByCount call below.
            Point3d[] pointA = new Point3d[0];
            Point3d[] pointB = new Point3d[0];
            Point3d[] pointContinuous = new Point3d[0];

            #region 着色
            for (b = 0; b < data.nElement; b++)
            {
                LineCurve lncurve = new LineCurve(lines[b]);
                LineCurve resultlncurve = new LineCurve(result_lines[b]);
                LineCurve result_lnscaledcurve = new LineCurve(result_lines_scaled[b]);

                // With includeEnds true each call returns div + 1 equally spaced points, indices
                // 0..div, so pointA[k], pointB[k] and pointContinuous[k] sit at the same relative
                // position on the undeformed, unscaled deformed and scaled deformed element.
                lncurve.DivideByCount(div, true, out pointA);
                resultlncurve.DivideByCount(div, true, out pointB);
                result_lnscaledcurve.DivideByCount(div, true, out pointContinuous);

                // Segment c-1..c is coloured by the displacement at its end point c, and point 0
                // is never measured. Paths b * div + c - 1 give each element a consecutive block,
                // 0..9 for element 0 and 10..19 for element 1.
                for (c = 1; c < div; c++)
                {
                    GH_Path lnPath = new GH_Path(b * div + c - 1);

                    // The distance between matching points interpolates linearly between the two
                    // end-node displacement vectors, since both lines are straight.
                    Line ln_classify = new Line(pointA[c], pointB[c]);
                    double ln_lenght = ln_classify.Length;

                    // Larger distances give higher classes: above thresholds[0] gives 6, at or
                    // below thresholds[5] gives 0. With thresholds 6..1, a distance of 4.5 lies in
                    // (4, 5] and gets class 4.
                    if (ln_lenght > displacementClasses[0])
                    {
                        result_displacement_color.Add(6);
                        result_displacement_colorTree.Add(6, lnPath);
                    }
                    else if (ln_lenght > displacementClasses[1] && ln_lenght <= displacementClasses[0])
                    {
                        result_displacement_color.Add(5);
                        result_displacement_colorTree.Add(5, lnPath);
                    }
                    else if (ln_lenght > displacementClasses[2] && ln_lenght <= displacementClasses[1])
                    {
                        result_displacement_color.Add(4);
                        result_displacement_colorTree.Add(4, lnPath);
                    }
                    else if (ln_lenght > displacementClasses[3] && ln_lenght <= displacementClasses[2])
                    {
                        result_displacement_color.Add(3);
                        result_displacement_colorTree.Add(3, lnPath);
                    }
                    else if (ln_lenght > displacementClasses[4] && ln_lenght <= displacementClasses[3])
                    {
                        result_displacement_color.Add(2);
                        result_displacement_colorTree.Add(2, lnPath);
                    }
                    else if (ln_lenght > displacementClasses[5] && ln_lenght <= displacementClasses[4])
                    {
                        result_displacement_color.Add(1);
                        result_displacement_colorTree.Add(1, lnPath);
                    }
                    else if (ln_lenght <= displacementClasses[5])
                    {
                        result_displacement_color.Add(0);
                        result_displacement_colorTree.Add(0, lnPath);
                    }

                    // Coloured segments follow the scaled curve and are added in the same order
                    // and under the same path as their class, so both stay paired one to one.
                    result_lines_conta.Add(new Line(pointContinuous[c - 1], pointContinuous[c]));
                    result_lines_contaTree.Add(new Line(pointContinuous[c - 1], pointContinuous[c]), lnPath);





                }
                #region 同上の繰り返し
                // The loop stops before c reaches div, so the last segment, ending at point div,
                // is classified here with the same rules under the last path, b * div + div - 1.
                GH_Path lnPath_ = new GH_Path(b * div + div - 1);

                Line ln_classify_ = new Line(pointA[div], pointB[div]);
                double ln_lenght_ = ln_classify_.Length;

                if (ln_lenght_ > displacementClasses[0])
                {
                    result_displacement_color.Add(6);
                    result_displacement_colorTree.Add(6, lnPath_);
                }
                else if (ln_lenght_ > displacementClasses[1] && ln_lenght_ <= displacementClasses[0])
                {
                    result_displacement_color.Add(5);
                    result_displacement_colorTree.Add(5, lnPath_);
                }
                else if (ln_lenght_ > displacementClasses[2] && ln_lenght_ <= displacementClasses[1])
                {
                    result_displacement_color.Add(4);
                    result_displacement_colorTree.Add(4, lnPath_);
                }
                else if (ln_lenght_ > displacementClasses[3] && ln_lenght_ <= displacementClasses[2])
                {
                    result_displacement_color.Add(3);
                    result_displacement_colorTree.Add(3, lnPath_);
                }
                else if (ln_lenght_ > displacementClasses[4] && ln_lenght_ <= displacementClasses[3])
                {
                    result_displacement_color.Add(2);
                    result_displacement_colorTree.Add(2, lnPath_);
                }
                else if (ln_lenght_ > displacementClasses[5] && ln_lenght_ <= displacementClasses[4])
                {
                    result_displacement_color.Add(1);
                    result_displacement_colorTree.Add(1, lnPath_);
                }
                else if (ln_lenght_ <= displacementClasses[5])
                {
                    result_displacement_color.Add(0);
                    result_displacement_colorTree.Add(0, lnPath_);
                }
                result_lines_conta.Add(new Line(pointContinuous[div - 1], pointContinuous[div]));
                // After the loop c equals div, so c - 1 and c select the same last segment as the
                // line above.
                result_lines_contaTree.Add(new Line(pointContinuous[c - 1], pointContinuous[c]), lnPath_);
                #endregion
            }
            #endregion

            #region Displacement_Text

            // Each label gives the magnitude of the selected, unscaled translation, rounded to
            // digitsNumber places. Its anchor is halfway between the undeformed node and its
            // scaled position, so it follows the exaggerated drawing.
            for (a = 0; a < data.nNode; a++)
            {
                Line ln_classify = new Line(points[a], result_points[a]);
                Line resultln_classify = new Line(points[a], result_points_scaled[a]);
                string txt = (Math.Round(ln_classify.Length, digitsNumber)).ToString() + "mm";
                Displacement_text.Add(txt);

                double textheight = fontSize;
                Point3d txtPt = ((points[a] + result_points_scaled[a])) / 2;
                Displacement_text_point.Add(txtPt);

            }
            #endregion

            #region setting_Color
            List<Color> vertexColors = new List<Color>();

            // Each node's value is mapped linearly from its selected-component displacement
            // between minColor and maxColor, rounded half away from zero. With minColor 240,
            // maxColor 0 and range 0..4, a node that moved 1 gets 240 + 0.25 * -240 = 180.
            if (maxDisplacement - minDisplacement != 0)
            {
                colors = result_points.Select((Point3d x, int d) => Math.Round(minColor + (Point3d.Subtract(points[d], x).Length - minDisplacement) / (maxDisplacement - minDisplacement) * (maxColor - minColor), MidpointRounding.AwayFromZero)).ToList();
            }
            else
            {
                // With a zero range every node gets 240.
                colors = new double[result_points.Count].Select((double x) => 240.0).ToList();
            }


            // The value is passed as the first argument with 255 for the other two; vertexColors
            // stays in node order so mesh indices can look it up.
            vertexColors = colors.Select((double x) => GetColorFromHSV(x, 255.0, 255.0)).ToList();

            #endregion
            #region 要素ごとのメッシュ作成
            Mesh MergedMesh_ = new Mesh();
            List<Mesh> meshes = new List<Mesh>();
            DisplacementMesh = new Mesh();

            // Each mesh element becomes its own small mesh with its own vertices, so colours are
            // set per face corner. indexD == -1 marks a triangle and any other value a quad.
            for (a = 0; a < data.meshelements.Count; a++)
            {
                if (data.meshelements[a].indexD == -1)
                {
                    Mesh mesh = new Mesh();
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexA]);
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexB]);
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexC]);
                    mesh.Faces.AddFace(0, 1, 2);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexA]);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexB]);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexC]);

                    meshes.Add(mesh);
                }
                else
                {
                    Mesh mesh = new Mesh();
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexA]);
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexB]);
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexC]);
                    mesh.Vertices.Add(result_points_scaled[data.meshelements[a].indexD]);
                    mesh.Faces.AddFace(0, 1, 2, 3);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexA]);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexB]);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexC]);
                    mesh.VertexColors.Add(vertexColors[data.meshelements[a].indexD]);

                    meshes.Add(mesh);

                }
            }
            // Append merges the element meshes. MergedMesh always receives the result, while
            // DisplacementMesh stays the empty mesh made above unless DisplacementRender_view is
            // on.
            MergedMesh_.Append(meshes);
            MergedMesh = MergedMesh_;
            #endregion
            if (DisplacementRender_view)
            {
                DisplacementMesh = MergedMesh_;
            }
            #region
            // These values set the legend's colour range. Because the fields persist, they also
            // drive the vertex colour mapping above on later calls, running from 240 at the
            // smallest displacement to 0 at the largest.
            maxColor = 0;
            minColor = 240;
            // colorrate is -12, so the legend steps from 240 down to 0 over 21 entries. With
            // maxDisplacement 4 and minDisplacement 0, displacementrate is 0.2 and the labels run
            // 0, 0.2, ..., 4.
            double colorrate = (maxColor - minColor) / 20;
            double displacementrate = (maxDisplacement - minDisplacement) / 20;
            List<Color> legendColor_ = new List<Color>();
            List<string> legendNumber_ = new List<string>();


            for (a = 0; a < 21; a++)
            {
                legendColor_.Add(GetColorFromHSV(minColor + colorrate * a, 255, 255));
                legendNumber_.Add((Math.Round(minDisplacement + displacementrate * a, 2)).ToString());
            }
            // A white caption entry is added last, then both lists are reversed. The caption comes
            // first, followed by the largest value at colour 0 down to the smallest at 240, and
            // colours and numbers stay paired by index.
            legendColor_.Add(Color.White);
            legendNumber_.Add("Displacement[mm]");
            legendColor_.Reverse();
            legendNumber_.Reverse();
            legendColor = legendColor_;
            legendNumber = legendNumber_;
            #endregion
            #region カラー表示のレジェンド
            // The legend is placed right of the model. lead and fin are the smallest and largest X
            // of the undeformed points, and bottom is the second-smallest Y, which needs at least
            // two points.
            double lgndpt_lead = points.OrderBy(p => p.X).ToList()[0].X;
            double lgndpt_fin = points.OrderBy(p => p.X).Reverse().ToList()[0].X;
            double lgndpt_bottom = points.OrderBy(p => p.Y).ToList()[1].Y;

            // Offset past the right edge by 20 percent of the model width; for X from 0 to 10 the
            // legend starts at X 12.
            double lgndstart = lgndpt_fin + (lgndpt_fin - lgndpt_lead) * 0.2;
            double lgndpt_y = lgndpt_bottom;
            // The rectangle lies in a vertical plane spanned by world X and Z, 1.5 wide and 5
            // tall.
            Rectangle3d lgnd = new Rectangle3d(
            new Plane(new Point3d(lgndstart, lgndpt_y, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1)),
                new Interval(0, 1.5),
                new Interval(0, 5));
            #endregion
            legendPosition = lgnd;
            #endregion
        }

        /// <summary>
        /// Draws support reactions straight into the viewport on every preview pass, storing
        /// nothing, and returns at once when there are no reactions.
        /// </summary>
        public void DrawReactionForce(IGH_PreviewArgs args)
        {
            if (ReactionForces.Length == 0)
            {
                return;
            }

            List<double> FX = new List<double>();
            List<double> FY = new List<double>();
            List<double> FZ = new List<double>();
            List<double> RX = new List<double>();
            List<double> RY = new List<double>();
            List<double> RZ = new List<double>();

            // ReactionForces holds six values per support in the order FX, FY, FZ, RX, RY, RZ, so
            // i % 6 picks the component. The i-th entry of each list is then read for the i-th
            // support in data.boundaries.
            for (int i = 0; i < ReactionForces.Length; i++)
            {
                int mod = i % 6;
                if (mod == 0)
                {
                    FX.Add(ReactionForces[i]);
                }
                if (mod == 1)
                {
                    FY.Add(ReactionForces[i]);
                }
                if (mod == 2)
                {
                    FZ.Add(ReactionForces[i]);
                }
                if (mod == 3)
                {
                    RX.Add(ReactionForces[i]);
                }
                if (mod == 4)
                {
                    RY.Add(ReactionForces[i]);
                }
                if (mod == 5)
                {
                    RZ.Add(ReactionForces[i]);
                }
            }



            // Largest absolute value per component, then over the three forces and over the three
            // moments; these are the autoScale references.
            double fxd = FX.Select(x => Math.Abs(x)).Max();
            double fyd = FY.Select(x => Math.Abs(x)).Max();
            double fzd = FZ.Select(x => Math.Abs(x)).Max();
            double rxd = RX.Select(x => Math.Abs(x)).Max();
            double ryd = RY.Select(x => Math.Abs(x)).Max();
            double rzd = RZ.Select(x => Math.Abs(x)).Max();
            double farthest_force = (new List<double> { fxd, fyd, fzd }).Max();
            double farthest_moment = (new List<double> { rxd, ryd, rzd }).Max();

            double ppoint = ReactionForceDisplayRatio;
            // With autoScale the largest force gets a shaft of 5 * ReactionForceDisplayRatio. A
            // largest force of 20 with ratio 1 gives ppoint 0.05, so a force of 10 draws a
            // 2.5-long shaft. If all forces are 0 the division has no use, because every force
            // branch needs a nonzero value.
            if (attributes.Condition.autoScale)
            {
                ppoint = ppoint / farthest_force;
            }

            var conditionColor = Color.Purple;
            var intTwo = 2;

            double fontheight = fontSize;

            // The far frustum plane serves as the text plane with only its origin moved, so labels
            // face the camera.
            RhinoViewport vp = args.Viewport;
            Plane plane;
            args.Viewport.GetFrustumFarPlane(out plane);


            // Head strokes are 1 and shafts 5 per unit force, times ppoint; moments use arcs of
            // radius 5 with 2-long head strokes.
            double arrowheightforce = 1;
            double arrowheightmoment = 5;
            double radiusmoment = 5;
            double arcarrowheight = 2;


            for (int i = 0; i < data.boundaries.Count; i++)
            {
                Line drawLn = new Line();
                // data.points is indexed by the support's node number.
                Point3d basePoint = data.points[data.boundaries[i].No];

                // Both head strokes and the shaft start at the support and run against the force's
                // sign, so the arrow points in the force direction with its tip on the support. FX
                // 2 with ppoint 1 gives a shaft reaching 10 units toward negative X.
                if (ReactionForceFX_view && FX[i] != 0)
                {
                    //FX
                    drawLn = new Line(basePoint, new Vector3d(0.5, 0, 0.5), -FX[i] * arrowheightforce * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(basePoint, new Vector3d(0.5, 0, -0.5), -FX[i] * arrowheightforce * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(basePoint, new Vector3d(1, 0, 0), -FX[i] * arrowheightmoment * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    if (ReactionForceValue_view)
                    {
                        string text = Math.Round(FX[i], 2).ToString() + "kN";
                        plane.Origin = drawLn.To;
                        // GetWorldToScreenScale gives pixels per world unit at the label point, so
                        // dividing fontSize by it keeps text about fontSize pixels tall at any
                        // zoom. The Text3d is disposed right after drawing because one is created
                        // per label per frame.
                        vp.GetWorldToScreenScale(drawLn.To, out double ScaleFactor);
                        fontheight = fontSize / ScaleFactor;
                        Text3d t3d = new Text3d(text, plane, fontheight);
                        args.Display.Draw3dText(t3d, Color.Black);
                        t3d.Dispose();
                    }
                }
                if (ReactionForceFY_view && FY[i] != 0)
                {
                    //FY
                    drawLn = new Line(basePoint, new Vector3d(0.0, 0.5, 0.5), -FY[i] * arrowheightforce * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(basePoint, new Vector3d(0, 0.5, -0.5), -FY[i] * arrowheightforce * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(basePoint, new Vector3d(0, 1, 0), -FY[i] * arrowheightmoment * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    if (ReactionForceValue_view)
                    {
                        string text = Math.Round(FY[i], 2).ToString() + "kN";
                        plane.Origin = drawLn.To;
                        vp.GetWorldToScreenScale(drawLn.To, out double ScaleFactor);
                        fontheight = fontSize / ScaleFactor;
                        Text3d t3d = new Text3d(text, plane, fontheight);
                        args.Display.Draw3dText(t3d, Color.Black);
                        t3d.Dispose();
                    }
                }

                //FZ
                if (ReactionForceFZ_view && FZ[i] != 0)
                {
                    // For FZ the head strokes spread along X and the shaft runs along Z, again
                    // with the tip on the support.
                    drawLn = new Line(basePoint, new Vector3d(0.5, 0, 0.5), -FZ[i] * arrowheightforce * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(basePoint, new Vector3d(-0.5, 0, 0.5), -FZ[i] * arrowheightforce * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(basePoint, new Vector3d(0, 0, 1), -FZ[i] * arrowheightmoment * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    if (ReactionForceValue_view)
                    {
                        string text = Math.Round(FZ[i], 2).ToString() + "kN";
                        plane.Origin = drawLn.To;
                        vp.GetWorldToScreenScale(drawLn.To, out double ScaleFactor);
                        fontheight = fontSize / ScaleFactor;
                        Text3d t3d = new Text3d(text, plane, fontheight);
                        args.Display.Draw3dText(t3d, Color.Black);
                        t3d.Dispose();
                    }
                }
            }



            // Moments get their own autoScale reference, so the largest moment draws an arc of
            // radius 5 * ReactionForceDisplayRatio. Without autoScale, ppoint is still
            // ReactionForceDisplayRatio, because the force pass left it unchanged.
            if (attributes.Condition.autoScale)
            {
                ppoint = ReactionForceDisplayRatio / farthest_moment;
            }

            for (int i = 0; i < data.boundaries.Count; i++)
            {
                Line drawLn = new Line();
                Point3d basePoint = data.points[data.boundaries[i].No];
                //rx
                if (ReactionForceRX_view && RX[i] != 0)
                {
                    // The RX arc sits 0.5 toward negative X from the support, in a plane spanned
                    // by -Y and Z. It sweeps 1.8 pi radians, the angle multiplied by the sign of
                    // RX. Its start, pt1 offset by -r along Y, is where the head strokes are
                    // drawn.
                    Point3d pt1 = new Point3d(-0.5, 0, 0) + basePoint;
                    Plane pl = new Plane(pt1, -Vector3d.YAxis, Vector3d.ZAxis);
                    Arc arc = new Arc(pl, radiusmoment * ppoint, Math.Sign(RX[i]) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, conditionColor, intTwo);
                    drawLn = new Line(pt1 + new Point3d(0, -1 * radiusmoment * ppoint, 0), new Vector3d(0.0, 0.5, 0.5), Math.Sign(RX[i]) * arcarrowheight * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(pt1 + new Point3d(0, -1 * radiusmoment * ppoint, 0), new Vector3d(0.0, -0.5, 0.5), Math.Sign(RX[i]) * arcarrowheight * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    if (ReactionForceValue_view)
                    {
                        string text = Math.Round(RX[i], 2).ToString() + "kNm";
                        // The label sits at the arc's end point, while the screen scale is taken
                        // at the head stroke's end.
                        plane.Origin = arc.EndPoint;
                        vp.GetWorldToScreenScale(drawLn.To, out double ScaleFactor);
                        fontheight = fontSize / ScaleFactor;
                        Text3d t3d = new Text3d(text, plane, fontheight);
                        args.Display.Draw3dText(t3d, Color.Black);
                        t3d.Dispose();
                    }
                }
                if (ReactionForceRY_view && RY[i] != 0)
                {
                    //ry
                    Point3d pt2 = new Point3d(0, -0.5, 0) + basePoint;
                    // RY repeats this with the plane offset 0.5 toward negative Y and spanned by X
                    // and Z; the arc starts at pt2 + r along X, where the head strokes are.
                    Plane pl2 = new Plane(pt2, Vector3d.XAxis, Vector3d.ZAxis);
                    Arc arc2 = new Arc(pl2, radiusmoment * ppoint, Math.Sign(RY[i]) * Math.PI * 1.8);
                    args.Display.DrawArc(arc2, conditionColor, intTwo);
                    drawLn = new Line(pt2 + new Point3d(radiusmoment * ppoint, 0, 0), new Vector3d(0.5, 0.0, 0.5), Math.Sign(RY[i]) * arcarrowheight * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(pt2 + new Point3d(radiusmoment * ppoint, 0, 0), new Vector3d(-0.5, 0, 0.5), Math.Sign(RY[i]) * arcarrowheight * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    if (ReactionForceValue_view)
                    {
                        string text = Math.Round(RY[i], 2).ToString() + "kNm";
                        plane.Origin = arc2.EndPoint;
                        vp.GetWorldToScreenScale(drawLn.To, out double ScaleFactor);
                        fontheight = fontSize / ScaleFactor;
                        Text3d t3d = new Text3d(text, plane, fontheight);
                        args.Display.Draw3dText(t3d, Color.Black);
                        t3d.Dispose();
                    }
                }
                if (ReactionForceRZ_view && RZ[i] != 0)
                {
                    //rz
                    Point3d pt3 = (new Point3d(0, 0, 0.5) * ppoint) + basePoint;
                    Plane pl3 = new Plane(pt3, Vector3d.XAxis, Vector3d.YAxis);
                    Arc arc3 = new Arc(pl3, radiusmoment * ppoint, -Math.Sign(RZ[i]) * Math.PI * 1.8);
                    args.Display.DrawArc(arc3, conditionColor, intTwo);
                    drawLn = new Line(pt3 + new Point3d(radiusmoment * ppoint, 0, 0), new Vector3d(0.5, 0.5, 0), -Math.Sign(RZ[i]) * arcarrowheight * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    drawLn = new Line(pt3 + new Point3d(radiusmoment * ppoint, 0, 0), new Vector3d(-0.5, 0.5, 0), -Math.Sign(RZ[i]) * arcarrowheight * ppoint);
                    args.Display.DrawLine(drawLn, conditionColor, intTwo);
                    if (ReactionForceValue_view)
                    {
                        string text = Math.Round(RZ[i], 2).ToString() + "kNm";
                        plane.Origin = arc3.EndPoint;
                        vp.GetWorldToScreenScale(drawLn.To, out double ScaleFactor);
                        fontheight = fontSize / ScaleFactor;
                        Text3d t3d = new Text3d(text, plane, fontheight);
                        args.Display.Draw3dText(t3d, Color.Black);
                        t3d.Dispose();
                    }
                }
            }
        }
    }
}
