/*
 * Draws a shell and frame solver's results in the Rhino viewport preview and copies the
 * displacement results into the shared result object. AssignDisplacementResult turns integer color
 * bands into Color values, in one flat list and in one tree, and stores them with the deformed
 * geometry on result. DrawDisplacementConta then uses the tree colors, the per-node hue list, the
 * scaled node positions and the exclusion flags to draw a contour-colored deformed frame, with
 * optional shaded member meshes and value labels. The other draw methods render dotted
 * displacement lines, shell wireframes and stress arrows with labels; each reads per-index lists
 * that must be at least as long as the list it loops over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using Rhino;
using Rhino.Display;
using DATA;
using Rhino.Collections;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using static Rhino.DocObjects.PhysicallyBasedMaterial;
using SectionProperty;
using Grasshopper.Kernel.Parameters;

using RCBeam;
using EELLicense;

namespace EEL
{
    public partial class ShellSolverComponent:GH_Component
    {
        //異なる値を海の色みたいに表示
		public Color GetColorFromHSV(double h, double s, double v)
		{
		    // Converts hue h in degrees, with s and v on a 0–255 scale, to RGB; for example h=90,
		    // s=255, v=255 gives HH=1 and H_int=0.5, so p=0, q=t=127.5, and the result rounds to
		    // (128,255,0).
		    double r, g, b;
		    if (s == 0)
		    {
		        // With zero saturation every channel is v truncated to an integer, which gives a
		        // gray.
		        r = (int)v; g = (int)v; b = (int)v;
		    }
		    else
		    {
		        double f, p, q, t;
		        // HH picks one of the six 60-degree sectors; a hue below 0 or at or above 360
		        // falls outside 0–5 and reaches the final else, which gives r=g=b=v.
		        double HH = System.Math.Floor(h / 60); //0-5に正規化
		        double H_int = h / 60.0 - HH; //h / 60.0の小数部分
		        // p is the channel floor, and q and t are the falling and rising ramps within the
		        // sector; s is divided by 255 so that s=255 means full saturation.
		        p = v * (1-s / 255);
		        q = v * (1-s / 255.0 * (H_int));
		        t = v * (1-s / 255.0 * (1-H_int));
		        if (HH == 0) //hが0-60の場合
		        {
		            r = v; g = t; b = p;
		        }
		        else if (HH == 1) //hが60-120の場合
		        {
		            r = q; g = v; b = p;
		        }
		        else if (HH == 2) //hが120-180の場合
		        {
		            r = p; g = v; b = t;
		        }
		        else if (HH == 3) //hが180-240の場合
		        {
		            r = p; g = q; b = v;
		        }
		        else if (HH == 4) //hが240-300の場合
		        {
		            r = t; g = p; b = v;
		        }
		        else if (HH == 5) //hが300-360の場合
		        {
		            r = v; g = p; b = q;
		        }
		        else
		        {
		            r = v; g = v; b = v;
		        }
		    }
		    //小数点を四捨五入
		    r = System.Math.Round(r, MidpointRounding.AwayFromZero);
		    // Rounding away from zero keeps 127.5 at 128 rather than the banker's 128/127
		    // alternation, so the int casts below get whole numbers.
		    g = System.Math.Round(g, MidpointRounding.AwayFromZero);
		    b = System.Math.Round(b, MidpointRounding.AwayFromZero);

		    //colorの型に変換
		    return Color.FromArgb((int)r, (int)g, (int)b);
		}
        public void AssignDisplacementResult()
        {
            // Hands the deformed line, brep and mesh collections to result by reference, not by
            // copy.
            result.result_lines_conta = result_lines_conta;
            result.Member_brep_disp = Member_brep_disp;
            result.Member_mesh_disp = Member_mesh_disp;
            // Clearing first keeps repeated solves from appending to stale colors.
            result_displacement_colorRGB.Clear();
            // The flat list maps bands 0–8 to nine colors from blue to red; a band value with no
            // case adds nothing, so the output can be shorter than the input and its indices can
            // stop lining up.
            for (int i = 0; i < result_displacement_color.Count; i++)
            {
                
                switch (result_displacement_color[i])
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

            result_displacement_colorRGBTree.Clear();
            // Branches are read by index but written to path {i}, so the source tree's branches
            // must be laid out as {0}, {1} and so on for result_displacement_colorTree[path, j] to
            // find the same branch.
            for(int i = 0; i < result_displacement_colorTree.BranchCount; i++)
            {
                GH_Path path = new GH_Path(i);
                for(int j = 0; j < result_displacement_colorTree.Branch(i).Count; j++)
                {
                    // The tree uses a seven-step scale (0–6) without SkyBlue and LightGreen,
                    // unlike the nine-step flat list above.
                    switch (result_displacement_colorTree[path, j])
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

            

            // DrawDisplacementConta later indexes this tree with the same path and item index as
            // Member_mesh_disp, so both trees must have matching shapes.
            result.result_displacement_colorRGBTree = result_displacement_colorRGBTree;

            result.result_displacement_color = result_displacement_colorRGB;
            result.Displacement_text_point = Displacement_text_point;
            result.Displacement_text = Displacement_text;
        }

        public void DrawDisplacementConta( IGH_PreviewArgs args, Mesh mergedMesh, List<double> colors)
        {
            // 2. 線分（element, springelement）を着色線で描画
            int thickness = 2;
            // colors and result_points_scaled are indexed by node number, while ExclusionBools is
            // indexed by element number, so it must have one entry per element.
            for (int i = 0; i < data.elements.Count; i++)
            {
                DATA.Element element = data.elements[i];
                int nodeI = element.I;
                int nodeJ = element.J;
                Point3d startPoint = result_points_scaled[nodeI];
                Point3d endPoint = result_points_scaled[nodeJ];
                if (ExclusionBools[i])
                {
                    Line line = new Line(startPoint, endPoint);
                    args.Display.DrawLine(line, Color.Gray, thickness);
                    continue;
                }
                // ここでは、線分を細かく分割して、始点から終点までの色を補間しています。
                Vector3d direction = (endPoint - startPoint) / 7;
                double startColor = colors[nodeI];
                double endColor = colors[nodeJ];
                double color = (endColor - startColor) / 6;
                for (int j = 0; j < 7; j++)
                {
                    Line subLine = new Line(startPoint + direction * j, startPoint + direction * (j + 1));
                    // The interpolated value is used directly as a hue at full saturation and
                    // brightness.
                    Color colorResult = GetColorFromHSV((double)(startColor + color * j), 255, 255);
                    args.Display.DrawLine(subLine, colorResult, thickness);
                }
            }
            // Spring elements follow the same gray-if-excluded and seven-segment gradient rules,
            // with their own exclusion list.
            for (int i = 0; i < data.springelements.Count; i++)
            {
                DATA.SpringElement element = data.springelements[i];
                int nodeI = element.I;
                int nodeJ = element.J;
                Point3d startPoint = result_points_scaled[nodeI];
                Point3d endPoint = result_points_scaled[nodeJ];
                if (ExclusionSpringBools[i])
                {
                    Line line = new Line(startPoint, endPoint);
                    args.Display.DrawLine(line, Color.Gray, thickness);
                    continue;
                }
                // ここでは、線分を細かく分割して、始点から終点までの色を補間しています。
                Vector3d direction = (endPoint - startPoint) / 7;
                double startColor = colors[nodeI];
                double endColor = colors[nodeJ];
                double color = (endColor - startColor) / 6;
                for (int j = 0; j < 7; j++)
                {
                    Line subLine = new Line(startPoint + direction * j, startPoint + direction * (j + 1));
                    Color colorResult = GetColorFromHSV((double)(startColor + color * j), 255, 255);
                    args.Display.DrawLine(subLine, colorResult, thickness);
                }
            }
            // The merged shell mesh is drawn as a black wireframe in every case, whether or not
            // the shaded view is on.
            args.Display.DrawMeshWires(mergedMesh, Color.Black); // ワイヤーフレーム
            //梁の材料マッピング
            if (DisplacementRender_view)
            {
                int memberBrepcount = Member_mesh_disp.BranchCount;
                // Skips the member loop when the tree holds no items, but the false-color mesh is
                // still drawn below.
                if (Member_mesh_disp.DataCount != 0)
                {
                    for (int i = 0; i < memberBrepcount; i++)
                    {
                        GH_Path path = new GH_Path(i);
                        int brepCount = Member_mesh_disp.Branch(i).Count;
                        for (int j = 0; j < brepCount; j++)
                        {
                            // The member color comes from the tree built in
                            // AssignDisplacementResult, so that method must have run after the
                            // latest solve.
                            Color materialColor = result_displacement_colorRGBTree[path, j];
                            Rhino.Display.DisplayMaterial material = new Rhino.Display.DisplayMaterial();
                            // ブレップに対応する色を適用
                            material.Diffuse = materialColor;
                            material.IsTwoSided = true;
                            // ブレップを描画
                            args.Display.EnableLighting(true);
                            // Member meshes are drawn 30% transparent and two-sided, and their
                            // wires use the same color.
                            material.Transparency = 0.3;
                            args.Display.DrawMeshShaded(Member_mesh_disp[path, j], material);
                            args.Display.DrawMeshWires(Member_mesh_disp[path, j], result_displacement_colorRGBTree[path, j]);
                        }
                    }
                }
                // The shell mesh is shaded from its own vertex colors.
                args.Display.DrawMeshFalseColors(mergedMesh);
            }
            

            if (DisplacementValue_view)
            {
                Plane plane;
                // The far frustum plane faces the camera, so text placed on it reads face-on; only
                // its origin changes per node.
                args.Viewport.GetFrustumFarPlane(out plane);
                for (int i = 0; i < data.nNode; i++)
                {
                    // The dotted line links each undeformed node to its scaled deformed position;
                    // Displacement_text and Displacement_text_point need at least data.nNode
                    // entries.
                    Line line = new Line(points[i], result_points_scaled[i]);
                    args.Display.DrawDottedLine(line, Color.Black);
                    double fontSize_ = fontSize;
                    Point3d point = Displacement_text_point[i];
                    string text = Displacement_text[i];
                    plane.Origin = Displacement_text_point[i];
                    double worldSize;
                    args.Viewport.GetWorldToScreenScale(point, out worldSize);
                    // GetWorldToScreenScale gives pixels per world unit, so dividing the pixel
                    // font size by it gives a world-space height that keeps labels the same size
                    // on screen at any zoom.
                    fontSize_ = fontSize_ / worldSize;
                    var textdot = new Text3d(text, plane, fontSize_);    
                    args.Display.Draw3dText(textdot, Color.Black);
                    // Disposing each Text3d after drawing stops one native text object piling up
                    // per node on every redraw.
                    textdot.Dispose();  // リソース解放
                }
            }
            
        }
        public void DrawND(IGH_PreviewArgs args, List<Line> lines)
        {
            // 梁の節点変位を描画
            for (int i = 0; i < lines.Count; i++)
            {
                // Each line is drawn dotted in black; the method has no other state.
                Line resultLine = lines[i];
                args.Display.DrawDottedLine(resultLine, Color.Black);
            }
        }
        public void DrawNDShell(IGH_PreviewArgs args, List<Mesh> meshes)
        {
            for (int i = 0; i < meshes.Count; i++)
            {
                // Null entries are skipped, so a shell with no mesh leaves a gap in the list
                // instead of stopping the draw.
                if (meshes[i] != null) {
                    args.Display.DrawMeshWires(meshes[i], Color.Gray);
                }
            }
        }
            /// <summary>
            /// Each inner list of lines is one arrow, drawn 1 pixel wide in color[i], so color
            /// needs at least as many entries as arrow.
            /// </summary>
            public void DrawVector(IGH_PreviewArgs args, List<List<Line>> arrow, List<Point3d> point, List<string> textStress, List<Color> color)
        {
            for (int i = 0; i < arrow.Count; i++)
            {
                for (int j = 0; j < arrow[i].Count; j++)
                {
                    args.Display.DrawLine(arrow[i][j], color[i], 1);
                }
            }
            // Labels follow the same camera-facing, zoom-independent sizing as the displacement
            // labels, and textStress must have an entry for each point.
            if (PlateStressValue_view)
            {

            Plane plane;
            args.Viewport.GetFrustumFarPlane(out plane);
            for (int i = 0; i < point.Count;i++) {
                string textvalue = textStress[i];
                double fontSize_ = fontSize;
                plane.Origin = point[i];
                double worldSize;
                args.Viewport.GetWorldToScreenScale(point[i], out worldSize);
                fontSize_ = fontSize_ / worldSize;
                var textdot = new Text3d(textvalue, plane,fontSize_); 
                args.Display.Draw3dText(textdot, Color.Black);
                textdot.Dispose();  // リソース解放
            }
            }
        }
    }
}
