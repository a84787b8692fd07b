// Stand-in for RhinoCommon's Rhino.Display (DisplayPipeline, RhinoViewport, Text3d, DisplayMaterial, PointStyle),
// written from the project's calls. The Rhino viewport is not rebuilt: the pipeline draws nothing and keeps,
// in order, every call it was asked to draw.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle { Simple = 0, X = 3 }

    /// <summary>One call made on a DisplayPipeline: its method name and arguments.</summary>
    public sealed class DrawCall
    {
        internal DrawCall(string method, object[] arguments) { Method = method; Arguments = arguments; }
        public string Method { get; }
        public object[] Arguments { get; }
        public override string ToString() => Method + "(" + string.Join(", ", Arguments.Select(a => a?.ToString() ?? "null")) + ")";
    }

    public class DisplayPipeline
    {
        private readonly List<DrawCall> calls = new List<DrawCall>();

        /// <summary>Every draw and state call made so far, in order.</summary>
        public IReadOnlyList<DrawCall> Calls => calls;

        private void Keep(string method, params object[] args) => calls.Add(new DrawCall(method, args));

        public void EnableLighting(bool enable) => Keep(nameof(EnableLighting), enable);
        public void EnableDepthTesting(bool enable) => Keep(nameof(EnableDepthTesting), enable);

        public void DrawLine(Line line, Color color) => Keep(nameof(DrawLine), line, color, 1);
        public void DrawLine(Line line, Color color, int thickness) => Keep(nameof(DrawLine), line, color, thickness);
        public void DrawLine(Point3d from, Point3d to, Color color) => Keep(nameof(DrawLine), new Line(from, to), color, 1);
        public void DrawLines(IEnumerable<Line> lines, Color color) => Keep(nameof(DrawLines), lines?.ToList(), color);
        public void DrawDottedLine(Line line, Color color) => Keep(nameof(DrawDottedLine), line, color);
        public void DrawLineArrow(Line line, Color color, int thickness, double size) => Keep(nameof(DrawLineArrow), line, color, thickness, size);
        public void DrawArc(Arc arc, Color color) => Keep(nameof(DrawArc), arc, color, 1);
        public void DrawArc(Arc arc, Color color, int thickness) => Keep(nameof(DrawArc), arc, color, thickness);
        public void DrawCircle(Circle circle, Color color) => Keep(nameof(DrawCircle), circle, color);
        public void DrawCurve(Curve curve, Color color) => Keep(nameof(DrawCurve), curve, color);
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) => Keep(nameof(DrawPoint), point, style, radius, color);
        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) => Keep(nameof(DrawPoints), points?.ToList(), style, radius, color);
        public void DrawDot(Point3d worldPosition, string text, Color dotColor, Color textColor) => Keep(nameof(DrawDot), worldPosition, text, dotColor, textColor);
        /// <summary>Keeps a copy of the text (the caller disposes its own right after).</summary>
        public void Draw3dText(Text3d text, Color color) => Keep(nameof(Draw3dText), text?.Copy(), color);
        public void Draw3dText(Text3d text, Color color, Plane textPlane) => Keep(nameof(Draw3dText), text?.Copy(textPlane), color);
        public void DrawMeshWires(Mesh mesh, Color color) => Keep(nameof(DrawMeshWires), mesh, color);
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Keep(nameof(DrawMeshShaded), mesh, material);
        public void DrawMeshFalseColors(Mesh mesh) => Keep(nameof(DrawMeshFalseColors), mesh);
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) => Keep(nameof(DrawBrepShaded), brep, material);
    }

    /// <summary>A viewport's camera: where it is, where it looks, its lens and the size of the view in pixels.</summary>
    public class RhinoViewport
    {
        public RhinoViewport() { }

        public Point3d CameraLocation { get; } = new Point3d(100, -100, 100);
        public Point3d CameraTarget { get; } = Point3d.Origin;
        public Vector3d CameraUp { get; } = Vector3d.ZAxis;
        public bool IsParallelProjection { get; }
        /// <summary>Vertical field of view (radians) of a perspective camera.</summary>
        public double FieldOfView { get; } = 2 * Math.Atan(12.0 / 50.0);
        /// <summary>World height of the view of a parallel camera.</summary>
        public double ParallelViewHeight { get; } = 100;
        public Size Size { get; } = new Size(1000, 600);
        public double FrustumFar { get; } = 10000;

        private Vector3d CameraDirection { get { var d = CameraTarget - CameraLocation; d.Unitize(); return d; } }

        /// <summary>The camera's frame: X to the right of the view, Y up the view, Z back towards the camera.</summary>
        private Plane CameraFrame(Point3d origin)
        {
            var z = -CameraDirection;
            var up = CameraUp - (CameraUp * z) * z;
            if (!up.Unitize()) { up = new Vector3d(); up.PerpendicularTo(z); }
            var x = Vector3d.CrossProduct(up, z);
            return new Plane(origin, x, up);
        }

        /// <summary>Pixels per world unit at the given point's depth.</summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            double height;
            if (IsParallelProjection) height = ParallelViewHeight;
            else
            {
                double depth = (pointInFrustum - CameraLocation) * CameraDirection;
                if (!(depth > 0)) { pixelsPerUnit = 0; return false; }
                height = 2 * depth * Math.Tan(FieldOfView / 2);
            }
            pixelsPerUnit = Size.Height / height;
            return true;
        }

        /// <summary>The far clipping plane, with its axes along the view's right and up directions and its normal towards the camera.</summary>
        public bool GetFrustumFarPlane(out Plane farPlane)
        {
            farPlane = CameraFrame(CameraLocation + CameraDirection * FrustumFar);
            return true;
        }

    }

    public class Text3d : IDisposable
    {
        public Text3d(string text, Plane plane, double height) { Text = text; TextPlane = plane; Height = height; }

        public string Text { get; }
        public Plane TextPlane { get; }
        public double Height { get; }
        public TextHorizontalAlignment HorizontalAlignment { get; set; } = TextHorizontalAlignment.Left;
        public TextVerticalAlignment VerticalAlignment { get; set; } = TextVerticalAlignment.Bottom;

        internal Text3d Copy() => Copy(TextPlane);
        internal Text3d Copy(Plane plane) =>
            new Text3d(Text, plane, Height) { HorizontalAlignment = HorizontalAlignment, VerticalAlignment = VerticalAlignment };

        public void Dispose() { }
        public override string ToString() => Text;
    }

    public class DisplayMaterial
    {
        public DisplayMaterial() { }
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }

        public Color Diffuse { get; set; } = Color.White;
        public Color Emission { get; set; } = Color.Black;
        /// <summary>0 = opaque, 1 = fully transparent.</summary>
        public double Transparency { get; set; }
        public bool IsTwoSided { get; set; }
        public override string ToString() => $"DisplayMaterial({Diffuse}, {Transparency})";
    }
}
