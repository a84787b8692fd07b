/*
 * Converts nodes and members of the imported structural model into Rhino geometry: member lines,
 * piles as chains of vertical lines, footings as boxes or vertical axis lines, and plates as
 * surfaces or point lists. Each method scales model values by Setting.ScaleFactor and finds nodes,
 * sections and pile products by a linear search on ID, taking the first match. The ToPoint3d
 * overloads are the shared base that the member, pile and plate methods build on, while the
 * footing methods add their scaled offsets after converting the node. A method returns null only
 * when its member list is null.
 */
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Delaunay;
using Rhino;
using Rhino.Geometry;
using StbImporter.Member;
using StbImporter.Model;
using StbImporter.Section.Foundation;
using StbImporter.Section.PileProduct;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StbToGH.Utility
{
    internal static class RhinoConvert
    {
        /// <summary>
        /// Multiplies each coordinate by the factor, so a node at X = 5000 with factor 0.001 gives
        /// X = 5.
        /// </summary>
        public static Point3d ToPoint3d(Node? node, double scaleFactor)
        {
            return new Point3d(node.X * scaleFactor, node.Y * scaleFactor, node.Z * scaleFactor);
        }
        /// <summary>
        /// Offsets are added in model units before scaling, so node X 1000 with offsetX 50 and
        /// factor 0.001 gives 1.05.
        /// </summary>
        public static Point3d ToPoint3d(Node? node, double scaleFactor, double offsetX, double offsetY, double offsetZ)
        {
            var x = (node.X + offsetX) * scaleFactor;
            var y = (node.Y + offsetY) * scaleFactor;
            var z = (node.Z + offsetZ) * scaleFactor;
            return new Point3d(x, y, z);
        }

        /// <summary>
        /// Returns one line per member in list order, and an empty list for an empty member list.
        /// </summary>
        public static List<Line>? ToLine(IReadOnlyList<Node>? stbNodes, IReadOnlyList<ILineMember>? stbMembers)
        {
            if (stbMembers == null) return null;

            var lines = new List<Line>();
            for (int i = 0; i < stbMembers.Count; i++)
            {
                // If no node has the ID, indexing the empty list throws
                // ArgumentOutOfRangeException; with duplicate IDs the first node wins.
                var startNode = stbNodes.Where(x => x.ID == stbMembers[i].StartNodeID).ToList()[0];
                var endNode = stbNodes.Where(x => x.ID == stbMembers[i].EndNodeID).ToList()[0];

                // Start and end carry separate offsets, so each end of the line can move away from
                // its node independently.
                double startOffsetX = stbMembers[i].OffsetStartX;
                double startOffsetY = stbMembers[i].OffsetStartY;
                double startOffsetZ = stbMembers[i].OffsetStartZ;
                double endOffsetX = stbMembers[i].OffsetEndX;
                double endOffsetY = stbMembers[i].OffsetEndY;
                double endOffsetZ = stbMembers[i].OffsetEndZ;

                var startPoint = RhinoConvert.ToPoint3d(startNode, Setting.ScaleFactor, startOffsetX, startOffsetY, startOffsetZ);
                var endPoint = RhinoConvert.ToPoint3d(endNode, Setting.ScaleFactor, endOffsetX, endOffsetY, endOffsetZ);

                lines.Add(new Line(startPoint, endPoint));
            }

            return lines;
        }
        /// <summary>
        /// Builds one pile as a chain of vertical lines below its node: the top sits at the node
        /// shifted by the pile's X and Y offsets and raised by LevelTop, and each pile product
        /// segment goes down by its length.
        /// </summary>
        public static List<Line>? ToLine(Pile stbPiles, IReadOnlyList<Node> stbNodes, IReadOnlyList<PileProductAssembe> pileProductAssembes)
        {
            var scaleFactor = Setting.ScaleFactor;

            int nodeID        = stbPiles.IDNode;
            // LevelTop is scaled here and added along Z after the point conversion, which is why
            // that conversion gets a Z offset of 0.
            double LevelTop   = stbPiles.LevelTop   * scaleFactor;
            var offsetX       = stbPiles.OffsetX;
            var offsetY       = stbPiles.OffsetY;

            var sectionID     = stbPiles.IDSection;
            var pileProduct   = pileProductAssembes.Where(x => x.ID == sectionID).ElementAt(0);
            var divideCount   = pileProduct.Count;
            // Lengths are read by index up to Count, so AllPiles needs at least Count entries in
            // top-to-bottom order.
            var lengthPile    = pileProduct.AllPiles.Select(x => x.LengthPile * scaleFactor).ToList();

            // A product with no segments returns an empty list before any node lookup.
            if (divideCount == 0)
            {
                return new();
            }
            var node = stbNodes.Where(x => x.ID == nodeID).ElementAt(0);
            var point = RhinoConvert.ToPoint3d(node, scaleFactor, offsetX, offsetY, 0);
            var ptStart = point + LevelTop * Vector3d.ZAxis;
            var ptList = new List<Point3d>() { ptStart };
            for(int i=0; i<divideCount; i++)
            {
                // Each point lies one segment length below the previous one; with LevelTop -1000,
                // lengths 5000 and 4000 and factor 1, the points sit at node Z -1000, -6000 and
                // -10000.
                ptList.Add(ptList[i] + -1.0 * Vector3d.ZAxis * lengthPile[i]);
            }
            var polyline = new Polyline(ptList);
            var segments = polyline.GetSegments().ToList();

            var lines = new List<Line>();
            for(int i = 0; i < segments.Count; i++)
            {
                var seg = segments[i];
                var ptFrom = seg.From;
                var ptTo = seg.To;
                // Segments are built downward, so any segment whose start is higher is flipped,
                // leaving each descending line running from its lower to its upper end.
                if (ptFrom.Z > ptTo.Z)
                {
                    seg.Flip();
                    lines.Add(seg);
                }
                else
                {
                    lines.Add(seg);
                }
            }
            return lines;
        }

        /// <summary>
        /// Builds a footing as a box whose base centre is the scaled node plus the scaled offsets,
        /// raised to LevelBottom.
        /// </summary>
        public static Brep ToBrep(IReadOnlyList<Node> stbNodes, Footing stbFootings, IReadOnlyList<Rect> sections)
        {
            var stbFooting = stbFootings;
            var section = sections.Where(x => x.ID == stbFootings.IDSection).ElementAt(0);
            var node = stbNodes.Where(x => x.ID == stbFootings.IDNode).ElementAt(0);

            var point = RhinoConvert.ToPoint3d(node, Setting.ScaleFactor);
            // Rotate is in degrees and is converted to radians for Transform.Rotation.
            double rotate = stbFooting.Rotate * Math.PI / 180.0;

            double widthX = section.WidthX * Setting.ScaleFactor;
            double widthY = section.WidthY * Setting.ScaleFactor;
            double depth = section.Depth * Setting.ScaleFactor;

            double bottomF1 = stbFooting.LevelBottom * Setting.ScaleFactor;
            double offsetX = stbFooting.OffsetX * Setting.ScaleFactor;
            double offsetY = stbFooting.OffsetY * Setting.ScaleFactor;

            double thicknessAddStartX = stbFooting.ThicknessAddStartX * Setting.ScaleFactor;
            double thicknessAddStartY = stbFooting.ThicknessAddStartY * Setting.ScaleFactor;
            double thicknessAddEndX = stbFooting.ThicknessAddEndX * Setting.ScaleFactor;
            double thicknessAddEndY = stbFooting.ThicknessAddEndY * Setting.ScaleFactor;
            double thicknessAddBottom = stbFooting.ThicknessAddBottom * Setting.ScaleFactor;
            double thicknessAddTop = stbFooting.ThicknessAddTop * Setting.ScaleFactor;

            var basePoint = point + Vector3d.XAxis * offsetX + Vector3d.YAxis * offsetY + Vector3d.ZAxis * bottomF1;

            var basePlane = new Plane(basePoint, Vector3d.XAxis, Vector3d.YAxis);

            // Added thicknesses extend each side separately, so widthX 2000, start addition 100,
            // end addition 0 and factor 0.001 give the interval -1.1 to 1.0.
            var xInterval = new Interval(-(widthX / 2.0 + thicknessAddStartX),
                                          (widthX / 2.0 + thicknessAddEndX));
            var yInterval = new Interval(-(widthY / 2.0 + thicknessAddStartY),
                                          (widthY / 2.0 + thicknessAddEndY));
            // The box starts at the base plane and rises by the section depth plus both added
            // thicknesses, so LevelBottom is its underside.
            var zInterval = new Interval(0.0, depth + thicknessAddBottom + thicknessAddTop);
            var box = new Box(basePlane, xInterval, yInterval, zInterval);
            var zAxis = basePlane.ZAxis;
            // The box turns about the vertical axis through the base point, not about its own
            // centre, so added thickness on one side shifts with the rotation.
            var transform = Transform.Rotation(rotate, zAxis, basePoint);
            box.Transform(transform);
            return box.ToBrep();
        }

        /// <summary>
        /// Returns the footing's vertical axis: it starts at the same base point as ToBrep and is
        /// as long as that box is tall, ignoring widths and rotation.
        /// </summary>
        public static Line ToLine(IReadOnlyList<Node> stbNodes, Footing stbFootings, IReadOnlyList<Rect> sections)
        {
            var stbFooting = stbFootings;
            var section = sections.Where(x => x.ID == stbFootings.IDSection).ElementAt(0);
            var node = stbNodes.Where(x => x.ID == stbFootings.IDNode).ElementAt(0);

            var point = RhinoConvert.ToPoint3d(node, Setting.ScaleFactor);

            double depth = section.Depth * Setting.ScaleFactor;

            double bottomF1 = stbFooting.LevelBottom * Setting.ScaleFactor;
            double offsetX = stbFooting.OffsetX * Setting.ScaleFactor;
            double offsetY = stbFooting.OffsetY * Setting.ScaleFactor;

            double thicknessAddBottom = stbFooting.ThicknessAddBottom * Setting.ScaleFactor;
            double thicknessAddTop = stbFooting.ThicknessAddTop * Setting.ScaleFactor;

            var basePoint = point + Vector3d.XAxis * offsetX + Vector3d.YAxis * offsetY + Vector3d.ZAxis * bottomF1;

            return new Line(basePoint, Vector3d.ZAxis, depth + thicknessAddBottom + thicknessAddTop);
        }

        /// <summary>
        /// Returns one list of surfaces per plate in member order, built from the plate's nodes in
        /// NodeIdOrder: three points give one triangular surface, four give one four-corner
        /// surface, five or more are triangulated, and fewer than three give an empty list.
        /// </summary>
        public static List<List<Surface>>? ToSurface(IReadOnlyList<Node> stbNodes, IReadOnlyList<IPlateMember> stbMembers)
        {
            double scaleFactor = Setting.ScaleFactor;
            if (stbMembers == null) return null;
            List<List<Surface>> surfaces = new List<List<Surface>>();
            for (int i = 0; i < stbMembers.Count; i++)
            {
                var ids = stbMembers[i].NodeIdOrder;
                var offsets = stbMembers[i].Offsets;
                List<Point3d> Points = new List<Point3d>();
                for (int j = 0; j < ids.Count; j++)
                {
                    var node = stbNodes.Where(x => x.ID == ids[j]).ElementAt(0);
                    Point3d temp_pt;
                    // When offsets exist, every node of the plate needs one with a matching
                    // NodeID, or ElementAt throws.
                    if (offsets != null)
                    {
                        var offset = offsets.Where(x => x.NodeID == node.ID).ElementAt(0);
                        temp_pt = ToPoint3d(node, scaleFactor, offset.X, offset.Y, offset.Z);
                    }
                    else
                    {
                        temp_pt = ToPoint3d(node, scaleFactor);
                    }
                    Points.Add(temp_pt);
                }
                var tempSurfs = new List<Surface>();
                if (Points.Count >= 5)
                {
                    Plane plane;
                    // Points are mapped into the coordinates of a fitted plane so the
                    // triangulation works in two dimensions.
                    Plane.FitPlaneToPoints(Points,out plane);
                    var pts2d = new List<Point3d>();
                    for (int j = 0; j < Points.Count; j++)
                    {
                        Point3d temp_pt;
                        plane.RemapToPlaneSpace(Points[j], out temp_pt);
                        pts2d.Add(temp_pt);
                    }
                    Node2List node2List2 = new Node2List(pts2d);
                    // The outline is closed by repeating the first point and only marks the plate
                    // boundary correctly when NodeIdOrder walks around it.
                    var outline = new Polyline(pts2d.Select(p => new Point3d(p.X, p.Y, 0.0)));
                    outline.Add(outline[0]);
                    var outlineCurve = outline.ToPolylineCurve();
                    // Delaunay triangulates the convex hull of the points. Triangles whose centre
                    // lies outside the plate outline cover notches of a concave plate and are skipped.
                    var faceNum = Solver.Solve_Faces(node2List2, 0);
                    for (int j = 0; j < faceNum.Count; j++)
                    {
                        var faceIndA = faceNum[j].A;
                        var faceIndB = faceNum[j].B;
                        var faceIndC = faceNum[j].C;
                        // The triangle's centre in plane coordinates is flattened to Z = 0 so it
                        // lies in the plane of the outline, which is tested in World XY.
                        var centre = (pts2d[faceIndA] + pts2d[faceIndB] + pts2d[faceIndC]) / 3.0;
                        centre.Z = 0.0;
                        // Only centres found outside are dropped; centres on the boundary still
                        // yield a triangle.
                        if (outlineCurve.Contains(centre, Plane.WorldXY, RhinoMath.ZeroTolerance) == PointContainment.Outside) continue;
                        // Triangle indices refer to pts2d, which shares its order with Points, so
                        // the corners come from the original 3D points and the surfaces keep their
                        // real positions.
                        tempSurfs.Add(NurbsSurface.CreateFromCorners(Points[faceIndA], Points[faceIndB], Points[faceIndC])) ;
                    }
                }
                else if (Points.Count == 4)
                {
                    tempSurfs.Add(NurbsSurface.CreateFromCorners(Points[0], Points[1], Points[2], Points[3]));
                }
                else if (Points.Count == 3)
                {
                    tempSurfs.Add(NurbsSurface.CreateFromCorners(Points[0], Points[1], Points[2]));
                }
                surfaces.Add(tempSurfs);
            }
            return surfaces;
        }

        /// <summary>
        /// Gives the same scaled and offset corner points per plate that ToSurface computes, one
        /// inner list per member in NodeIdOrder order, without building surfaces.
        /// </summary>
        public static List<List<Point3d>>? GetPoint3dOnPlateElement(IReadOnlyList<Node> stbNodes, IReadOnlyList<IPlateMember> stbMembers)
        {
            // Uses Setting.ScaleFactor, so these point lists match the scale of the surfaces
            // built by ToSurface for the same plate members.
            double scaleFactor = Setting.ScaleFactor;
            if (stbMembers == null) return null;
            List<List<Point3d>> surfaces = new List<List<Point3d>>();
            for (int i = 0; i < stbMembers.Count; i++)
            {
                var ids = stbMembers[i].NodeIdOrder;
                var offsets = stbMembers[i].Offsets;
                List<Point3d> Points = new List<Point3d>();
                for (int j = 0; j < ids.Count; j++)
                {
                    var node = stbNodes.Where(x => x.ID == ids[j]).ElementAt(0);
                    Point3d temp_pt;
                    if (offsets != null)
                    {
                        var offset = offsets.Where(x => x.NodeID == node.ID).ElementAt(0);
                        temp_pt = ToPoint3d(node, scaleFactor, offset.X, offset.Y, offset.Z);
                    }
                    else
                    {
                        temp_pt = ToPoint3d(node, scaleFactor);
                    }
                    Points.Add(temp_pt);
                }
                surfaces.Add(Points);
            }
            return surfaces;
        }
    }
}
