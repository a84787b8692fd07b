// Stand-in for RhinoCommon's Rhino.Geometry Circle, Arc, Polyline, Rectangle3d, Box and Sphere, written from the project's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public struct Circle
    {
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        /// <summary>A circle parallel to the world XY plane.</summary>
        public Circle(Point3d center, double radius)
        {
            var p = Plane.WorldXY; p.Origin = center;
            Plane = p; Radius = radius;
        }

        internal Plane Plane { get; private set; }
        internal double Radius { get; }
        internal bool IsValid => Plane.IsValid && Radius > 0;

        /// <summary>Point at angle t (radians) from the plane's X axis.</summary>
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));

        public bool Translate(Vector3d delta) { var p = Plane; p.Origin += delta; Plane = p; return true; }

        public NurbsCurve ToNurbsCurve() => IsValid ? new NurbsCurve(new ArcCurve(this)) : null;
    }

    public struct Arc
    {
        /// <summary>An arc on the circle of the given plane and radius, from its X axis through angleRadians.</summary>
        public Arc(Plane plane, double radius, double angleRadians)
        {
            Plane = plane; Radius = radius; AngleDomain = new Interval(0, angleRadians);
        }
        internal Arc(Circle circle) : this(circle.Plane, circle.Radius, 2 * Math.PI) { }

        internal Plane Plane { get; set; }
        internal double Radius { get; set; }
        internal Interval AngleDomain { get; set; }
        internal double Angle => AngleDomain.Length;
        internal double Length => Math.Abs(Radius * Angle);
        internal bool IsValid => Plane.Origin.IsValid && Plane.XAxis.IsValid && Radius > 0 && Angle != 0 && RhinoMath.IsValidDouble(Angle);

        internal static Arc Unset => new Arc { Plane = Plane.Unset, Radius = RhinoMath.UnsetValue, AngleDomain = Interval.Unset };

        /// <summary>Point at angle t (radians, measured in the plane from its X axis).</summary>
        internal Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        public Point3d EndPoint => PointAt(AngleDomain.T1);

        /// <summary>Moves the arc by a similarity transform (rigid motion with an optional uniform scale).</summary>
        internal bool Transform(Transform xform)
        {
            var o = xform.Apply(Plane.Origin);
            var x = xform.Apply(Plane.XAxis); var y = xform.Apply(Plane.YAxis);
            double s = x.Length;
            Plane = new Plane(o, x, y);
            Radius *= s;
            return true;
        }

        public NurbsCurve ToNurbsCurve() => IsValid ? new NurbsCurve(new ArcCurve(this)) : null;
    }

    public class Polyline : List<Point3d>
    {
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }

        public PolylineCurve ToPolylineCurve() => new PolylineCurve(this);

        public Line[] GetSegments()
        {
            if (Count < 2) return null;
            var s = new Line[Count - 1];
            for (int i = 0; i < s.Length; i++) s[i] = new Line(this[i], this[i + 1]);
            return s;
        }
    }

    public struct Rectangle3d
    {
        public Rectangle3d(Plane plane, double width, double height) : this(plane, new Interval(0, width), new Interval(0, height)) { }
        public Rectangle3d(Plane plane, Interval width, Interval height) { Plane = plane; X = width; Y = height; }

        private Plane Plane { get; }
        private Interval X { get; }
        private Interval Y { get; }

        /// <summary>Corner 0 = (X.T0, Y.T0), 1 = (X.T1, Y.T0), 2 = (X.T1, Y.T1), 3 = (X.T0, Y.T1).</summary>
        public Point3d Corner(int index)
        {
            switch (index)
            {
                case 0: return Plane.PointAt(X.T0, Y.T0);
                case 1: return Plane.PointAt(X.T1, Y.T0);
                case 2: return Plane.PointAt(X.T1, Y.T1);
                case 3: return Plane.PointAt(X.T0, Y.T1);
                default: return Point3d.Unset;
            }
        }
    }

    public struct Box
    {
        public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) { Plane = basePlane; X = xSize; Y = ySize; Z = zSize; }

        private Plane Plane { get; set; }
        private Interval X { get; set; }
        private Interval Y { get; set; }
        private Interval Z { get; set; }
        private bool IsValid => Plane.IsValid && X.Length != 0 && Y.Length != 0 && Z.Length != 0;

        /// <summary>The eight corners: bottom four counter-clockwise from (X.T0, Y.T0, Z.T0), then the top four.</summary>
        private Point3d[] GetCorners() => new[]
        {
            Plane.PointAt(X.T0, Y.T0, Z.T0), Plane.PointAt(X.T1, Y.T0, Z.T0), Plane.PointAt(X.T1, Y.T1, Z.T0), Plane.PointAt(X.T0, Y.T1, Z.T0),
            Plane.PointAt(X.T0, Y.T0, Z.T1), Plane.PointAt(X.T1, Y.T0, Z.T1), Plane.PointAt(X.T1, Y.T1, Z.T1), Plane.PointAt(X.T0, Y.T1, Z.T1),
        };

        /// <summary>Moves the box by a similarity transform (rigid motion with an optional uniform scale).</summary>
        public bool Transform(Transform xform)
        {
            double s = xform.Apply(Plane.XAxis).Length;
            var p = Plane; p.Transform(xform); Plane = p;
            X = new Interval(X.T0 * s, X.T1 * s); Y = new Interval(Y.T0 * s, Y.T1 * s); Z = new Interval(Z.T0 * s, Z.T1 * s);
            return true;
        }

        /// <summary>A closed brep of the six faces, each a planar four-corner surface with its normal pointing outwards.</summary>
        public Brep ToBrep()
        {
            if (!IsValid) return null;
            var c = GetCorners();
            if (X.Length * Y.Length * Z.Length < 0) Array.Reverse(c, 0, 4); // keep normals outwards for a mirrored box
            if (X.Length * Y.Length * Z.Length < 0) Array.Reverse(c, 4, 4);
            var b = new Brep();
            b.AddFace(NurbsSurface.CreateFromCorners(c[0], c[3], c[2], c[1])); // bottom
            b.AddFace(NurbsSurface.CreateFromCorners(c[4], c[5], c[6], c[7])); // top
            b.AddFace(NurbsSurface.CreateFromCorners(c[0], c[1], c[5], c[4]));
            b.AddFace(NurbsSurface.CreateFromCorners(c[1], c[2], c[6], c[5]));
            b.AddFace(NurbsSurface.CreateFromCorners(c[2], c[3], c[7], c[6]));
            b.AddFace(NurbsSurface.CreateFromCorners(c[3], c[0], c[4], c[7]));
            return b;
        }
    }

    public struct Sphere
    {
        public Sphere(Point3d center, double radius) { Center = center; Radius = radius; }
        internal Point3d Center { get; }
        internal double Radius { get; }
    }
}
