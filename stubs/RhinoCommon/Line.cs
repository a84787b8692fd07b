// Stand-in for RhinoCommon's Rhino.Geometry.Line, written from the project's calls.
using System;

namespace Rhino.Geometry
{
    public struct Line
    {
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        /// <summary>A line from start along the direction (unitized), of the given length.</summary>
        public Line(Point3d start, Vector3d direction, double length)
        {
            var d = direction; d.Unitize();
            From = start; To = start + d * length;
        }

        public Point3d From { get; set; }
        public Point3d To { get; set; }

        public double FromX => From.X;
        public double FromY => From.Y;
        public double FromZ => From.Z;
        public double ToX => To.X;
        public double ToY => To.Y;
        public double ToZ => To.Z;

        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
        public bool IsValid => From.IsValid && To.IsValid && From != To;
        public double Length => From.DistanceTo(To);
        internal Vector3d Direction => To - From;
        public Vector3d UnitTangent { get { var d = To - From; d.Unitize(); return d; } }

        /// <summary>Point at normalized parameter t (0 = From, 1 = To).</summary>
        public Point3d PointAt(double t) => From + (To - From) * t;

        /// <summary>Parameter of the point on the (infinite) line closest to the given point.</summary>
        internal double ClosestParameter(Point3d testPoint)
        {
            var d = To - From;
            double l2 = d * d;
            return l2 == 0 ? 0 : ((testPoint - From) * d) / l2;
        }

        public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(testPoint);
            if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
            return PointAt(t);
        }

        internal double DistanceTo(Point3d testPoint, bool limitToFiniteSegment) =>
            ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint);

        /// <summary>Lengthens the line at its start and its end by the given distances.</summary>
        public bool Extend(double startLength, double endLength)
        {
            var d = UnitTangent;
            if (d.IsZero) return false;
            var f = From - d * startLength; var t = To + d * endLength;
            From = f; To = t;
            return true;
        }

        public void Flip() { var t = From; From = To; To = t; }

        public bool Transform(Transform xform)
        {
            From = xform.Apply(From); To = xform.Apply(To);
            return true;
        }

        public NurbsCurve ToNurbsCurve() => IsValid ? new NurbsCurve(new LineCurve(this)) : null;

    }
}
