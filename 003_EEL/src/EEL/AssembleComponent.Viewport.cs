/*
 * Draws the component's preview in Rhino viewports: model geometry, a dimensioned structural grid,
 * text labels, load glyphs, rendered member and wall meshes, local axes and element-type tags. It
 * reads geometry and label lists stored in the component's fields and in `data`, and each text
 * list is read in step with a point list of the same index. Depth testing is turned off first, so
 * everything after it draws over shaded geometry. Each layer is gated by its own view flag, and
 * layers are drawn in a fixed order, so later ones paint over earlier ones. Most labels are drawn
 * in the camera's far-plane orientation and sized in pixels, dividing by the viewport's
 * world-to-screen scale so they keep the same on-screen height at any zoom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using System.Drawing;

namespace EEL
{
        /// <summary>
        /// Serves as a repreesntation of th GhComponent in GH.
        /// </summary>
        public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Preview DrawViewportWires Method
        /// </summary>
        /// <param name="args">Preview arguments</param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Skips all drawing when the component is hidden and not selected, or when it is
            // locked. Selecting a hidden component still shows its preview.
            if ((Hidden && !Attributes.Selected) || (Locked))
            {
                return;
            }
            // With depth testing off, labels, grid and wires are drawn even where model geometry
            // lies in front of them.
            args.Display.EnableDepthTesting(false);
            if (model_view)
            {

                // Nodes are drawn as red simple points 5 pixels wide.
                args.Display.DrawPoints(this.points, PointStyle.Simple, 5, Color.Red);
                // Each element line is colored by the element's own preview color under the
                // current color settings.
                for (int i = 0; i < data.elements.Count; i++)
                {
                    args.Display.DrawLine(this.lines[i], data.elements[i].GetPreviewElementColor(data.ColorSetting));
                }
                for (int i = 0; i < data.springelements.Count; i++)
                {
                    var color = data.springelements[i].GetPreviewElementColor(data.ColorSetting);
                    args.Display.DrawLine(this.springs[i], color);
                    //symbol setting
                    args.Viewport.GetFrustumFarPlane(out Plane springViewPlane);
                    var symbol_size = this.boundary_size;
                    var center_point = this.springs[i].PointAt(0.5);
                    var viewport = args.Viewport;
                    viewport.GetWorldToScreenScale(center_point, out double world_to_screen_spring);
                    // `boundary_size` is treated as a height in pixels. Dividing by the
                    // pixels-per-unit scale turns it into world units at the spring's midpoint.
                    // For example, 12 px at 4 px/unit gives a symbol 3 units tall.
                    symbol_size /= world_to_screen_spring;
                    springViewPlane.Origin = center_point;
                    // The spring symbol is centred on the spring's midpoint (parameter 0.5) and
                    // drawn in the spring's own color.
                    Text3d symbol = new Text3d("◎", springViewPlane, symbol_size);
                    symbol.VerticalAlignment = TextVerticalAlignment.Middle;
                    symbol.HorizontalAlignment = TextHorizontalAlignment.Center;
                    args.Display.Draw3dText(symbol, color, springViewPlane);
                    symbol.Dispose();
                }

                //***************************render Wall Slab*********************************
                for (int i = 0; i < this.walls.Count; i++)
                {
                    // Walls and slabs are rebuilt as Breps on every redraw and shaded with the
                    // wall/slab color from the color settings.
                    args.Display.DrawBrepShaded(this.walls[i].ToBrep(), new Rhino.Display.DisplayMaterial(this.data.ColorSetting.WallSlab));
                }

                // This is the `DisplayMaterial` transparency value: 1.0 when `render_lock` is set,
                // otherwise 0.5.
                var transparency = render_lock is true ? 1.0 : 0.5;
                for (int i = 0; i < this.meshes.Count; i++)
                {
                    args.Display.DrawMeshWires(this.meshes[i], System.Drawing.Color.Black);
                    // True when some preload entry targets this mesh element. `MeshNumber` is
                    // compared after subtracting one, so a preload with `MeshNumber` 3 matches the
                    // element whose `No` is 2.
                    var flag_view_preload = this.data.Presload.Count((x) => x.MeshNumber - 1 == data.meshelements[i].No) >= 1;
                    // Shaded fill is drawn in two cases: loads are shown and this mesh carries no
                    // preload, or neither loads nor render view are shown. When only render view
                    // is on, the render block further down shades these meshes instead. Wires are
                    // drawn in every case.
                    if (!(load_view is true && flag_view_preload is true) &
                         !(!(load_view is true) & render_view is true))
                    {
                        var color = data.meshelements[i].GetPreviewElementColor(data.ColorSetting);
                        // Emission is set to the same color, so the fill keeps its hue regardless
                        // of lighting.
                        var material = new DisplayMaterial(color, transparency);
                        material.Emission = color;
                        args.Display.DrawMeshShaded(this.meshes[i], material);
                    }
                }
            }

            //グリッド表示
            if (this.data.GridX.Count != 0 && this.data.GridY.Count != 0)
            {
                List<Line> gridLineX = new List<Line>();
                List<Line> gridLineY = new List<Line>();
                List<Line> gridLineF = new List<Line>();
                List<Line> boundaryLineX = new List<Line>();
                List<Line> boundaryLineY = new List<Line>();
                List<string> gridLengthX = new List<string>();
                List<string> gridLengthY = new List<string>();
                List<string> gridLengthF = new List<string>();
                List<Point3d> gridXpoint1 = new List<Point3d>();
                List<Point3d> gridYpoint1 = new List<Point3d>();
                List<Point3d> gridFpoint1 = new List<Point3d>();
                List<Point3d> gridXpoint2 = new List<Point3d>();
                List<Point3d> gridYpoint2 = new List<Point3d>();
                List<Point3d> gridFpoint2 = new List<Point3d>();
                // The triple loop only records points on the outer edges: `i == 0` restricts X and
                // Y points to the first floor, and `j == 0 && k == 0` adds one floor point per
                // floor. With GridX = 0, 6, 12 and GridY = 0, 8, `gridXpoint1` holds (0,-10),
                // (6,-10), (12,-10) and `gridXpoint2` holds (0,18), (6,18), (12,18).
                for (int i = 0; i < this.data.floors.Count; i++)
                {
                    for (int j = 0; j < this.data.GridX.Count; j++)
                    {
                        for (int k = 0; k < this.data.GridY.Count; k++)
                        {
                            if (i == 0 && k == 0)
                            {
                                gridXpoint1.Add(new Point3d(data.GridX[j].Value, data.GridY[k].Value - 10, data.floors[i].Z));
                            }
                            if (i == 0 && k == data.GridY.Count - 1)
                            {
                                gridXpoint2.Add(new Point3d(data.GridX[j].Value, data.GridY[k].Value + 10, data.floors[i].Z));
                            }
                            if (i == 0 && j == 0)
                            {
                                gridYpoint1.Add(new Point3d(data.GridX[j].Value - 10, data.GridY[k].Value, data.floors[i].Z));
                            }
                            if (i == 0 && j == data.GridX.Count - 1)
                            {
                                gridYpoint2.Add(new Point3d(data.GridX[j].Value + 10, data.GridY[k].Value, data.floors[i].Z));
                            }
                            if (j == 0 && k == 0)
                            {
                                gridFpoint1.Add(new Point3d(data.GridX[j].Value - 15, data.GridY[k].Value, data.floors[i].Z));
                            }
                        }
                    }
                }
                // Pairs each grid's start and end points into a full grid line. The lists are only
                // filled when at least one floor exists, so these index reads rely on
                // `data.floors` being non-empty.
                for (int i = 0; i < data.GridX.Count; i++)
                {
                    if (i <= data.GridX.Count - 1)
                    {
                        boundaryLineX.Add(new Line(gridXpoint1[i], gridXpoint2[i]));
                    }
                }
                for (int i = 0; i < data.GridY.Count; i++)
                {
                    if (i <= data.GridY.Count - 1)
                    {
                        boundaryLineY.Add(new Line(gridYpoint1[i], gridYpoint2[i]));
                    }
                }
                // Joins consecutive grid end points into dimension lines and labels each with its
                // length rounded to 3 decimals. In the example, the X spans give two lines of
                // length 6. n grids yield n-1 dimension lines.
                for (int i = 0; i < gridXpoint1.Count - 1; i++)
                {
                    gridLineX.Add(new Line(gridXpoint1[i + 0], gridXpoint1[i + 1]));
                    gridLengthX.Add(Math.Round(gridLineX[i].Length, digits: 3).ToString());
                }
                for (int i = 0; i < gridYpoint1.Count - 1; i++)
                {
                    gridLineY.Add(new Line(gridYpoint1[i + 0], gridYpoint1[i + 1]));
                    gridLengthY.Add(Math.Round(gridLineY[i].Length, digits: 3).ToString());
                }
                // The floor dimension lines join consecutive floor markers, so their lengths are
                // the storey heights between floors.
                for (int i = 0; i < gridFpoint1.Count - 1; i++)
                {
                    gridLineF.Add(new Line(gridFpoint1[i + 0], gridFpoint1[i + 1]));
                    gridLengthF.Add(Math.Round(gridLineF[i].Length, digits: 3).ToString());
                }
                // X grid lines are drawn in aquamarine, Y grid lines in red, and all dimension
                // lines in black.
                args.Display.DrawLines(boundaryLineX, Color.Aquamarine);
                args.Display.DrawLines(boundaryLineY, Color.Red);
                args.Display.DrawLines(gridLineX, Color.Black);
                args.Display.DrawLines(gridLineY, Color.Black);
                args.Display.DrawLines(gridLineF, Color.Black);
                var original_gridsize = 2.0;
                for (int i = 0; i < gridXpoint1.Count; i++)
                {
                    args.Display.DrawCircle(new Circle(gridXpoint1[i], 0.1), Color.Black);
                    var gridSymbol_startPoint = new Point3d(gridXpoint1[i].X, gridXpoint1[i].Y - original_gridsize, gridXpoint1[i].Z);
                    var gridSymbol_endPoint = new Point3d(gridXpoint1[i].X, gridXpoint1[i].Y + original_gridsize, gridXpoint1[i].Z);
                    // Grid heads are indexed by grid position, which matches `data.GridX` because
                    // exactly one start point was added per X grid.
                    args.Display.DrawDot(gridSymbol_startPoint, data.GridX[i].Name, Color.White, Color.Black);
                    args.Display.DrawLine(gridXpoint1[i], gridSymbol_endPoint, Color.Black);
                }
                for (int i = 0; i < gridYpoint1.Count; i++)
                {
                    args.Display.DrawCircle(new Circle(gridYpoint1[i], 0.1), Color.Black);
                    var gridSymbol_startPoint = new Point3d(gridYpoint1[i].X - original_gridsize, gridYpoint1[i].Y, gridYpoint1[i].Z);
                    var gridSymbol_endPoint = new Point3d(gridYpoint1[i].X + original_gridsize, gridYpoint1[i].Y, gridYpoint1[i].Z);
                    args.Display.DrawDot(gridSymbol_startPoint, data.GridY[i].Name, Color.White, Color.Black);
                    args.Display.DrawLine(gridYpoint1[i], gridSymbol_endPoint, Color.Black);
                }
                for (int i = 0; i < gridFpoint1.Count; i++)
                {
                    args.Display.DrawCircle(new Circle(gridFpoint1[i], 0.1), Color.Black);
                    var gridSymbol_startPoint = new Point3d(gridFpoint1[i].X - original_gridsize, gridFpoint1[i].Y, gridFpoint1[i].Z);
                    var gridSymbol_endPoint = new Point3d(gridFpoint1[i].X + original_gridsize, gridFpoint1[i].Y, gridFpoint1[i].Z);
                    // Floor markers were added one per floor in floor order, so
                    // `data.floors[i].Name` lines up with `gridFpoint1[i]`.
                    args.Display.DrawDot(gridSymbol_startPoint, data.floors[i].Name, Color.White, Color.Black);
                    args.Display.DrawLine(gridFpoint1[i], gridSymbol_endPoint, Color.Black);
                }
                // Span values are drawn at each dimension line's midpoint, 12 pixels tall after
                // dividing by the local world-to-screen scale, on a camera-facing plane.
                for (int i = 0; i < gridLengthX.Count; i++)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane viewPlane);
                    string textX = gridLengthX[i];
                    double sizeX = 12.0;
                    Point3d midpointX = (gridLineX[i].From + gridLineX[i].To) / 2.0;
                    viewPlane.Origin = midpointX;
                    args.Viewport.GetWorldToScreenScale(midpointX, out double world_to_screen_X);
                    sizeX /= world_to_screen_X;
                    Text3d a = new Text3d(textX, viewPlane, sizeX);
                    args.Display.Draw3dText(a, Color.Black);
                    a.Dispose();
                }
                for (int i = 0; i < gridLengthY.Count; i++)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane viewPlane);
                    string textY = gridLengthY[i];
                    double sizeY = 12.0;
                    Point3d midpointX = (gridLineY[i].From + gridLineY[i].To) / 2.0;
                    viewPlane.Origin = midpointX;
                    args.Viewport.GetWorldToScreenScale(midpointX, out double world_to_screen_Y);
                    sizeY /= world_to_screen_Y;
                    Text3d a = new Text3d(textY, viewPlane, sizeY);
                    args.Display.Draw3dText(a, Color.Black);
                    a.Dispose();
                }
                for (int i = 0; i < gridLengthF.Count; i++)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane viewPlane);
                    string textF = gridLengthF[i];
                    double sizeF = 12.0;
                    Point3d midpointF = (gridLineF[i].From + gridLineF[i].To) / 2.0;
                    viewPlane.Origin = midpointF;
                    args.Viewport.GetWorldToScreenScale(midpointF, out double world_to_screen_f);
                    sizeF /= world_to_screen_f;
                    Text3d a = new Text3d(textF, viewPlane, sizeF);
                    args.Display.Draw3dText(a, Color.Black);
                    a.Dispose();
                }
            }
            
            //特定のオブジェクト表示
            if (node_view == true)
            {

                args.Viewport.GetFrustumFarPlane(out Plane nodeViewPlane);
                for (int i = 0; i < this.node_text.Count; i++)
                {
                    string nodeText = this.node_text[i];
                    double nodesize = fontSize;
                    Point3d nodePoint = node_point[i];
                    nodeViewPlane.Origin = nodePoint;
                    args.Viewport.GetWorldToScreenScale(nodePoint, out double world_to_screen_node);
                    nodesize /= world_to_screen_node;
                    // The two steps move the label 6 pixels from the node toward the screen's
                    // upper right: each axis gets 6/√2 pixels, converted to world units with the
                    // same scale.
                    nodeViewPlane.Origin += nodeViewPlane.XAxis / Math.Sqrt(2) * 6 / world_to_screen_node;
                    nodeViewPlane.Origin += nodeViewPlane.YAxis / Math.Sqrt(2) * 6 / world_to_screen_node;
                    Text3d node = new Text3d(nodeText, nodeViewPlane, nodesize);
                    args.Display.Draw3dText(node, this.data.ColorSetting.NodeNumber);
                    node.Dispose();
                }
            }
            // Beam element labels and spring labels both depend on this flag and share one plane,
            // but each type uses its own color setting.
            if (element_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane elementViewPlane);
                for (int i = 0; i < this.element_text.Count; i++)
                {
                    string elementText = this.element_text[i];
                    double elementsize = this.fontSize;
                    Point3d elementpoint = this.element_point[i];
                    elementViewPlane.Origin = elementpoint;
                    args.Viewport.GetWorldToScreenScale(elementpoint, out double world_to_screen_element);
                    elementsize /= world_to_screen_element;
                    Text3d element = new Text3d(elementText, elementViewPlane, elementsize);
                    args.Display.Draw3dText(element, this.data.ColorSetting.BeamElementNumber);
                    element.Dispose();
                }
                for (int i = 0; i < spring_text.Count; i++)
                {
                    string springText = this.spring_text[i];
                    double springsize = this.fontSize;
                    Point3d springpoint = this.spring_point[i];
                    elementViewPlane.Origin = springpoint;
                    args.Viewport.GetWorldToScreenScale(springpoint, out double world_to_screen_spring);
                    springsize /= world_to_screen_spring;
                    Text3d spring = new Text3d(springText, elementViewPlane, springsize);
                    args.Display.Draw3dText(spring, this.data.ColorSetting.SpringElementNumber);
                    spring.Dispose();
                }
            }
            // Material names and section names follow the same pattern: `fontSize` pixels,
            // converted at each label point, drawn in the color assigned to that kind of label.
            if (material_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane materialViewPlane);
                for (int i = 0; i < this.material_text.Count; i++)
                {
                    string materialText = this.material_text[i];
                    double materialsize = this.fontSize;
                    Point3d materialpoint = this.material_point[i];
                    materialViewPlane.Origin = materialpoint;
                    args.Viewport.GetWorldToScreenScale(materialpoint, out double world_to_screen_material);
                    materialsize /= world_to_screen_material;
                    Text3d material = new Text3d(materialText, materialViewPlane, materialsize);
                    args.Display.Draw3dText(material, this.data.ColorSetting.MaterialName);
                    material.Dispose();
                }
            }
            if (section_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane sectionViewPlane);
                for (int i = 0; i < this.section_text.Count; i++)
                {
                    string sectionText = this.section_text[i];
                    double sectionsize = this.fontSize;
                    Point3d sectionpoint = this.section_point[i];
                    sectionViewPlane.Origin = sectionpoint;
                    args.Viewport.GetWorldToScreenScale(sectionpoint, out double world_to_screen_section);
                    sectionsize /= world_to_screen_section;
                    Text3d section = new Text3d(sectionText, sectionViewPlane, sectionsize);
                    args.Display.Draw3dText(section, this.data.ColorSetting.SectionName);
                    section.Dispose();
                }
            }
            //荷重
            if (load_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane loadViewPlane);
                //集中(CForceStandard)
                var forceArrowList = this.data.ForceArrows;
                if (forceArrowList.Count > 0)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane d3dPlane);
                    var viewport = args.Viewport;
                    var d3DGenerater = new EEL.Draw3dGenerater(d3dPlane, viewport);
                    var value_list = forceArrowList.Select(f => Math.Abs(f.Value));
                    var max_value = value_list.Max();
                    var scaling_factor_ = this.LoadPreviewState.GetScalingFactor(max_value);
                    foreach (var forceArrow in forceArrowList)
                    {
                        // The scaling factor must be set before `GetCenterLine`, since the arrow's
                        // centre line is read after it is applied.
                        forceArrow.SetPreviewScalingFactor(scaling_factor_);
                        var segments = forceArrow.GetCenterLine();
                        // The arrowhead length is a fixed fraction of the arrow's length, so short
                        // arrows get short heads.
                        var tipLength = segments.Length * forceArrow.TipLengthRatio;
                        args.Display.DrawLineArrow(segments, Color.Blue, 1, tipLength);
                        // The force value is rounded to `Constants.AssemblePreviewLoadValueDigit`
                        // decimals and placed at the arrow's midpoint.
                        var text = d3DGenerater.GetText3d(segments.PointAt(0.5), $"{System.Math.Round(forceArrow.Value, Constants.AssemblePreviewLoadValueDigit)}", this.fontSize);
                        args.Display.Draw3dText(text, this.data.ColorSetting.LoadValue); //値のテキストを表示
                        text.Dispose();
                    }
                }
                //集中(CMomentStandard)
                var momentArrowList = this.data.MomentArrows;
                if (momentArrowList.Count > 0)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane d3dPlane);
                    var viewport = args.Viewport;
                    var d3DGenerater = new EEL.Draw3dGenerater(d3dPlane, viewport);
                    // Moments use the same largest-magnitude scaling as forces.
                    var max_value = momentArrowList.Max(x => Math.Abs(x.Value));
                    var scaling_factor_ = this.LoadPreviewState.GetScalingFactor(max_value);
                    foreach (var momentArrow in momentArrowList)
                    {
                        // Each moment's arc radius is half the scaled magnitude. For example, a
                        // factor of 0.1 and a value of -20 give a radius of 1.0. The radius is
                        // passed to the arrow before the arc and head lines are read, and the
                        // label sits on the moment plane's Y axis at that radius.
                        var radius = scaling_factor_ * Math.Abs(momentArrow.Value) * 0.5;
                        momentArrow.SetPreviewScalingFactor(radius);
                        var arc = momentArrow.GetArc();
                        var lines = momentArrow.GetLines();
                        args.Display.DrawArc(arc, Color.Blue);
                        args.Display.DrawLines(lines, Color.Blue);
                        var text = d3DGenerater.GetText3d((momentArrow.Plane.Origin + momentArrow.Plane.YAxis * radius), $"{Math.Round(momentArrow.Value, Constants.AssemblePreviewLoadValueDigit)}", this.fontSize);
                        args.Display.Draw3dText(text, this.data.ColorSetting.LoadValue); //値のテキストを表示
                        text.Dispose();
                    }
                }
                // Each entry is shaded semi-transparent blue and labelled using the text and point
                // lists of the same index.
                if (this.UloadDisplay.Count != 0)
                {
                    for (int i = 0; i < UloadDisplay.Count; i++)
                    {
                        args.Display.DrawBrepShaded(this.UloadDisplay[i].ToBrep(), new Rhino.Display.DisplayMaterial(Color.Blue, 0.5));
                        string nodeText = this.Uload_text[i];
                        double nodesize = fontSize;
                        Point3d nodePoint = Uload_point[i];
                        loadViewPlane.Origin = nodePoint;
                        args.Viewport.GetWorldToScreenScale(nodePoint, out double world_to_screen_node);
                        nodesize /= world_to_screen_node;
                        Text3d load_symbol = new Text3d(nodeText, loadViewPlane, nodesize);
                        args.Display.Draw3dText(load_symbol, this.data.ColorSetting.LoadValue);
                        load_symbol.Dispose();
                    }
                }
                // Floor-load regions, their meshes, beam lines and division lines are drawn only
                // when `IsRenderFloorLoadRegion` is set on the data, in addition to `load_view`.
                if (this.FloadDisplay.Count != 0 && this.data.IsRenderFloorLoadRegion is true)
                {
                    //本体                    
                    for (int i = 0; i < FloadDisplay.Count; i++)
                    {
                        args.Display.DrawBrepShaded(this.FloadDisplay[i], new Rhino.Display.DisplayMaterial(Color.Purple, 0.5));
                        string nodeText = this.Fload_text[i];
                        double nodesize = fontSize;
                        Point3d nodePoint = Fload_point[i];
                        loadViewPlane.Origin = nodePoint;
                        args.Viewport.GetWorldToScreenScale(nodePoint, out double world_to_screen_node);
                        nodesize /= world_to_screen_node;
                        Text3d load_symbol = new Text3d(nodeText, loadViewPlane, nodesize);
                        args.Display.Draw3dText(load_symbol, this.data.ColorSetting.LoadValue);
                        load_symbol.Dispose();
                    }
                    foreach (var mesh in FloadMeshDisplay)
                    {
                        // Floor-load meshes get a half-transparent yellow-green fill plus wires of
                        // the same color.
                        var c = Color.GreenYellow;
                        var material = new DisplayMaterial();
                        material.Diffuse = c;
                        material.Transparency = 0.5;
                        args.Display.DrawMeshShaded(mesh, material);
                        args.Display.DrawMeshWires(mesh, c);
                    }
                }
                for (int i = 0; i < PressureLoadDisplay.Count; i++)
                {
                    // The mesh is copied on each redraw, and its label is centred on the plain
                    // average of its vertices (not an area-weighted centroid). For example, a quad
                    // with corners (0,0), (4,0), (4,2) and (0,2) is labelled at (2,1).
                    Mesh mesh = PressureLoadDisplay[i].DuplicateMesh();
                    string text = PressureLoad_text[i];
                    Point3d[] p_array = mesh.Vertices.ToPoint3dArray();
                    Point3d center = new Point3d(p_array.Select(p => p.X).Average(), p_array.Select(p => p.Y).Average(), p_array.Select(p => p.Z).Average());
                    loadViewPlane.Origin = center;
                    double world_to_screen_;
                    double symbol_size = fontSize;
                    var viewport = args.Viewport;
                    viewport.GetWorldToScreenScale(center, out world_to_screen_);
                    symbol_size /= world_to_screen_;
                    DisplayMaterial material = new DisplayMaterial();
                    material.Transparency = 0.5;
                    material.Emission = Color.Purple;
                    // Lighting is switched on before shading pressure meshes. The material is half
                    // transparent with purple emission.
                    args.Display.EnableLighting(true);
                    args.Display.DrawMeshShaded(mesh, material);
                    Text3d symbol = new Text3d(PressureLoad_text[i], loadViewPlane, symbol_size);
                    symbol.HorizontalAlignment = TextHorizontalAlignment.Center;
                    symbol.VerticalAlignment = TextVerticalAlignment.Middle;
                    args.Display.Draw3dText(symbol, this.data.ColorSetting.LoadValue);
                    symbol.Dispose();
                }
                if (this.FloadBeamDisplay.Count != 0 && this.data.IsRenderFloorLoadRegion is true)
                {
                    foreach (var line in FloadBeamDisplay)
                    {
                        args.Display.DrawLine(line, Color.Purple);
                    }
                }
                if (this.FloadDivideDisplay.Count != 0 && this.data.IsRenderFloorLoadRegion is true)
                {
                    foreach (var line in FloadDivideDisplay)
                    {
                        args.Display.DrawLine(line, Color.Pink);
                    }
                }
            }

            // Support labels use `boundary_size` pixels. The label origin is shifted back 0.8 text
            // heights along the view's X axis and 1.0 along its Y axis, so the text sits
            // below-left of the support point.
            if (boundary_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane boundaryViewPlane);
                for (int i = 0; i < this.boundary_text.Count; i++)
                {
                    string boundaryText = this.boundary_text[i];
                    double boundarysize = this.boundary_size;
                    Point3d boundarypoint = this.boundary_point[i];
                    double world_to_screen_boundary;
                    args.Viewport.GetWorldToScreenScale(boundarypoint, out world_to_screen_boundary);
                    boundarysize /= world_to_screen_boundary;
                    // One-character support codes are drawn as a single text. Longer codes draw
                    // only their first two characters, each from its own origin, so a code of
                    // three or more characters shows only its first two.
                    if (boundaryText.Length == 1)
                    {
                        boundaryViewPlane.Origin = new Point3d(boundarypoint.X - boundaryViewPlane.XAxis.X * 0.8 * boundarysize - boundaryViewPlane.YAxis.X * 1.0 * boundarysize, boundarypoint.Y - boundaryViewPlane.XAxis.Y * 0.8 * boundarysize - boundaryViewPlane.YAxis.Y * 1.0 * boundarysize, boundarypoint.Z - boundaryViewPlane.XAxis.Z * 0.8 * boundarysize - boundaryViewPlane.YAxis.Z * 1.0 * boundarysize);
                        Text3d boundary = new Text3d(boundaryText, boundaryViewPlane, boundarysize);
                        args.Display.Draw3dText(boundary, Color.Black, boundaryViewPlane);
                        boundary.Dispose();

                    }
                    else
                    {
                        boundaryViewPlane.Origin = new Point3d(boundarypoint.X - boundaryViewPlane.XAxis.X * 0.8 * boundarysize - boundaryViewPlane.YAxis.X * 1.0 * boundarysize, boundarypoint.Y - boundaryViewPlane.XAxis.Y * 0.8 * boundarysize - boundaryViewPlane.YAxis.Y * 1.0 * boundarysize, boundarypoint.Z - boundaryViewPlane.XAxis.Z * 0.8 * boundarysize - boundaryViewPlane.YAxis.Z * 1.0 * boundarysize);
                        Text3d boundary1 = new Text3d(boundaryText.Substring(0, 1), boundaryViewPlane, boundarysize);
                        args.Display.Draw3dText(boundary1, Color.Black, boundaryViewPlane);
                        boundary1.Dispose();
                        boundaryViewPlane.Origin = new Point3d(boundarypoint.X - boundaryViewPlane.XAxis.X * 0.8 * boundarysize - boundaryViewPlane.YAxis.X * 1.0 * boundarysize, boundarypoint.Y - boundaryViewPlane.XAxis.Y * 0.8 * boundarysize - boundaryViewPlane.YAxis.Y * 1.0 * boundarysize, boundarypoint.Z - boundaryViewPlane.XAxis.Z * 1.6 * boundarysize - boundaryViewPlane.YAxis.Z * 1.0 * boundarysize);
                        Text3d boundary2 = new Text3d(boundaryText.Substring(1, 1), boundaryViewPlane, boundarysize);
                        args.Display.Draw3dText(boundary2, Color.Black, boundaryViewPlane);
                        boundary2.Dispose();
                    }
                }
                // Joint labels get a world height of `fontSize` / 100 (0.12 for a font size of 12)
                // rather than a pixel-scaled height, so they grow and shrink with zoom. The origin
                // shift uses that height: 0.8 along the view's X axis and 0.5 along its Y axis.
                for (int i = 0; i < this.joint_text.Count; i++)
                {
                    string jointText = this.joint_text[i];
                    double jointsize = this.fontSize;
                    double world_to_screen_joint = 0.0;
                    Point3d jointpoint = this.joint_point[i];
                    double world_to_screen_boundary;
                    var viewport_boundary = args.Viewport;
                    viewport_boundary.GetWorldToScreenScale(jointpoint, out world_to_screen_boundary);
                    world_to_screen_joint = jointsize / world_to_screen_boundary;
                    jointsize /= 100;
                    boundaryViewPlane.Origin = new Point3d(jointpoint.X - boundaryViewPlane.XAxis.X * 0.8 * jointsize - boundaryViewPlane.YAxis.X * 0.5 * jointsize, jointpoint.Y - boundaryViewPlane.XAxis.Y * 0.8 * jointsize - boundaryViewPlane.YAxis.Y * 0.5 * jointsize, jointpoint.Z - boundaryViewPlane.XAxis.Z * 0.8 * jointsize - boundaryViewPlane.YAxis.Z * 0.5 * jointsize);
                    Text3d joint = new Text3d(jointText, boundaryViewPlane, jointsize);
                    args.Display.Draw3dText(joint, Color.Black);
                    joint.Dispose();
                }
            }

            // Floor labels use `fontSize` pixels and the floor-number color, placed directly at
            // each floor point.
            if (floor_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane floorViewPlane);
                for (int i = 0; i < this.floor_text.Count; i++)
                {
                    string floorText = this.floor_text[i];
                    double floorsize = this.fontSize;
                    Point3d floorpoint = this.floor_point[i];
                    floorViewPlane.Origin = floorpoint;
                    args.Viewport.GetWorldToScreenScale(floorpoint, out double world_to_screen_floor);
                    floorsize /= world_to_screen_floor;
                    Text3d floor = new Text3d(floorText, floorViewPlane, floorsize);
                    args.Display.Draw3dText(floor, this.data.ColorSetting.FloorNumber);
                    floor.Dispose();
                }
            }
            // 骨組透視・意匠透視を作成
            if (render_view is true)
            {
                // `Member_mesh` holds one branch per member at path {i}. Item 0 is the frame mesh,
                // colored from `Member_color` at the same path, and any further items are finish
                // layers.
                var branch = this.Member_mesh.BranchCount;
                for (int i = 0; i < branch; i++)
                {
                    GH_Path p = new GH_Path(i);
                    //骨組み透視図
                    var materialMesh = new DisplayMaterial();
                    var color = this.Member_color[p, 0];
                    materialMesh.Diffuse = color;
                    materialMesh.IsTwoSided = true;
                    args.Display.EnableLighting(true);
                    // Frame meshes are drawn two-sided at transparency 0.25, so interior faces
                    // stay visible through open ends.
                    materialMesh.Transparency = 0.25;
                    args.Display.DrawMeshShaded(this.Member_mesh[p, 0], materialMesh);
                    args.Display.DrawMeshWires(this.Member_mesh[p, 0], this.Member_color[p, 0]);

                    //仕上げ透視図
                    if (this.hasFinish[i] is true)
                    {
                        var color1 = System.Drawing.Color.Gray;
                        var materialFinish = new DisplayMaterial();
                        materialFinish.Diffuse = color1;
                        materialFinish.IsTwoSided = true;
                        args.Display.EnableLighting(true);
                        materialFinish.Transparency = 0.3;
                        for (int j = 0; j < this.Member_mesh.Branch(p).Count - 1; j++)
                        {
                            args.Display.DrawMeshShaded(this.Member_mesh[p, j + 1], materialFinish);
                            args.Display.DrawMeshWires(this.Member_mesh[p, j + 1], Color.Gray);
                        }
                    }
                }
                // With loads hidden, these shell meshes are shaded here; the earlier model-view
                // pass skipped their fill under exactly this flag combination.
                if (load_view is false)
                {
                    //意匠
                    for (int i = 0; i < this.meshes.Count; i++)
                    {
                        if (data.meshelements[i].IsColorSpecified)
                        {
                            args.Display.DrawMeshWires(this.meshes[i], Color.Black);//エッジ色
                            double alpha = 0.5;
                            // An explicitly set color's alpha becomes the transparency as 1 -
                            // A/255. Alpha 255 gives 0 (opaque), and alpha 128 gives about 0.498.
                            // Named colors keep 0.5, and `render_lock` overrides both with 1.0.
                            if (!meshesColor[i].IsNamedColor)
                            {
                                alpha = (-1.0) * (1.0 / 255.0) * (meshesColor[i].A) + 1.0;
                            }
                            alpha = (render_lock is true) ? 1.0 : alpha;
                            var material = new DisplayMaterial(meshesColor[i], alpha);
                            material.Emission = meshesColor[i];
                            args.Display.DrawMeshShaded(this.meshes[i], material);
                        }
                        else
                        {
                            //元々の断面設定の色
                            var c = (this.data.meshelements[i].GetPreviewElementColor(this.data.ColorSetting));
                            args.Display.DrawMeshWires(this.meshes[i], Color.Black);//エッジ色
                            double transparency = (render_lock is true) ? 1.0 : 0.5;
                            var material = new DisplayMaterial(c, transparency);
                            material.Emission = c;
                            args.Display.DrawMeshShaded(this.meshes[i], material);
                        }

                    }
                }
                // `Member_wall_mesh` has one branch per wall at path {i}, paired by index with
                // `wallsColor`. Only item 0 of each branch is drawn, two-sided at transparency
                // 0.3, with wires in the same color.
                for (int i = 0; i < this.Member_wall_mesh.BranchCount; i++)
                {
                    var material = new DisplayMaterial(this.wallsColor[i]);
                    GH_Path p = new GH_Path(i);
                    var color = this.wallsColor[i];
                    // `materialWall` is the same object as `material`, so the settings below
                    // change the material constructed on the line above.
                    var materialWall = material;
                    materialWall.Diffuse = color;
                    materialWall.IsTwoSided = true;
                    args.Display.EnableLighting(true);
                    materialWall.Transparency = 0.3;
                    args.Display.DrawMeshShaded(this.Member_wall_mesh[p, 0], materialWall);
                    args.Display.DrawMeshWires(this.Member_wall_mesh[p, 0], color);
                }
            }
            // Each element's local axes are drawn as three arrows from the X, Y and Z lists of the
            // same index, colored red, green and blue. All three use `co_length` as the arrowhead
            // length.
            if (cordinate_view == true)
            {
                for (int i = 0; i < this.Xcordinate.Count; i++)
                {
                    args.Display.DrawLineArrow(this.Xcordinate[i], System.Drawing.Color.Red, 1, co_length);
                    args.Display.DrawLineArrow(this.Ycordinate[i], System.Drawing.Color.Green, 1, co_length);
                    args.Display.DrawLineArrow(this.Zcordinate[i], System.Drawing.Color.Blue, 1, co_length);
                }
            }
            // Buckling-length labels are centred both ways. Their origin is offset 0.8 and 1.0
            // text heights along the view's X and Y axes, the same offset as single-character
            // support labels.
            if (bucklingLength_view == true)
            {
                args.Viewport.GetFrustumFarPlane(out Plane bucklingLengthViewPlane);
                for (int i = 0; i < this.backlingLength_text.Count; i++)
                {
                    string bucklingLengthText = this.backlingLength_text[i];
                    double bucklingLengthsize = fontSize;
                    Point3d bucklingLengthpoint = this.backlingLength_point[i];
                    double world_to_screen_bucklingLength;
                    args.Viewport.GetWorldToScreenScale(bucklingLengthpoint, out world_to_screen_bucklingLength);
                    bucklingLengthsize /= world_to_screen_bucklingLength;
                    bucklingLengthViewPlane.Origin = new Point3d(bucklingLengthpoint.X - bucklingLengthViewPlane.XAxis.X * 0.8 * bucklingLengthsize - bucklingLengthViewPlane.YAxis.X * 1.0 * bucklingLengthsize, bucklingLengthpoint.Y - bucklingLengthViewPlane.XAxis.Y * 0.8 * bucklingLengthsize - bucklingLengthViewPlane.YAxis.Y * 1.0 * bucklingLengthsize, bucklingLengthpoint.Z - bucklingLengthViewPlane.XAxis.Z * 0.8 * bucklingLengthsize - bucklingLengthViewPlane.YAxis.Z * 1.0 * bucklingLengthsize);
                    Text3d bucklingLength = new Text3d(bucklingLengthText, bucklingLengthViewPlane, bucklingLengthsize);
                    bucklingLength.VerticalAlignment = TextVerticalAlignment.Middle;
                    bucklingLength.HorizontalAlignment = TextHorizontalAlignment.Center;
                    args.Display.Draw3dText(bucklingLength, this.data.ColorSetting.BucklingLength, bucklingLengthViewPlane);
                    bucklingLength.Dispose();
                }
            }

            // Element-type tags are drawn whenever `IsPreviewElementType` is set, even with
            // `model_view` off. One generator built from the current far plane and viewport serves
            // all three loops.
            args.Viewport.GetFrustumFarPlane(out Plane viewPlane_);
            var viewport_ = args.Viewport;
            var d3DGenerater_ = new EEL.Draw3dGenerater(viewPlane_, viewport_);
            {
                if (IsPreviewElementType)
                {
                    for (int i = 0; i < data.elements.Count; i++)
                    {
                        // Beam element type tags are placed at `element_point[i]`, so that list
                        // must follow the order of `data.elements`.
                        var text = d3DGenerater_.GetText3d(element_point[i], data.elements[i].GetElementTypeText(), this.fontSize);
                        args.Display.Draw3dText(text, this.data.ColorSetting.ElementType);
                        text.Dispose();
                    }

                    for (int i = 0; i < data.springelements.Count; i++)
                    {
                        var springOffset = new Vector3d(1.2, 0, 0);
                        // Spring tags are left-aligned and vertically centred, then shifted right
                        // by `boundary_size` text sizes so they sit beside the spring symbol drawn
                        // earlier rather than on top of it.
                        var text = d3DGenerater_.GetText3d(spring_point[i], data.springelements[i].GetElementTypeText(), this.fontSize, horizontalAlignment: TextHorizontalAlignment.Left, verticalAlignment: TextVerticalAlignment.Middle, offsetXTextSize: boundary_size);
                        args.Display.Draw3dText(text, this.data.ColorSetting.ElementType);
                        text.Dispose();

                    }

                    for (int i = 0; i < data.meshelements.Count; i++)
                    {
                        // Mesh element tags sit at the vertex average of `data.meshes[i]`, so
                        // `data.meshes` must have at least as many entries as `data.meshelements`.
                        var vertices = data.meshes[i].Vertices.ToPoint3dArray();

                        var centriod = new Point3d(
                            vertices.Select(p => p.X).Average(),
                            vertices.Select(p => p.Y).Average(),
                            vertices.Select(p => p.Z).Average()
                            );
                        var text = d3DGenerater_.GetText3d(centriod, data.meshelements[i].GetElementTypeText(), this.fontSize);
                        args.Display.Draw3dText(text, this.data.ColorSetting.ElementType);
                        text.Dispose();
                    }
                }
            }
        }
    }
}
