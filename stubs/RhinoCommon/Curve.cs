// Stand-in for RhinoCommon's Rhino.Geometry.Curve and its kinds (LineCurve, PolylineCurve, ArcCurve, NurbsCurve),
// written from the project's calls. A curve here is a chain of line and circular-arc pieces: the shapes the project
// makes (lines, polylines, arcs, circles, and "NURBS" curves that come from them). Each piece takes an equal span of
// the curve's Domain, as a polyline's vertices do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>One line or arc piece of a curve, evaluated at u in [0, 1].</summary>
    internal abstract class CurvePiece
    {
        public abstract Point3d At(double u);
        /// <summary>Derivative with respect to u.</summary>
        public abstract Vector3d Derivative(double u);
        public abstract double Length { get; }
        public abstract CurvePiece Transformed(Transform xform);
        public abstract CurvePiece Reversed();
        public abstract CurvePiece Sub(double u0, double u1);
        /// <summary>u in [0, 1] of the closest point.</summary>
        public abstract double ClosestU(Point3d p);
        /// <summary>Points along the piece, enough to follow it within a small fraction of its size.</summary>
        public abstract IEnumerable<double> Samples();
    }

    internal sealed class LinePiece : CurvePiece
    {
        public readonly Line Line;
        public LinePiece(Line line) { Line = line; }
        public override Point3d At(double u) => Line.PointAt(u);
        public override Vector3d Derivative(double u) => Line.Direction;
        public override double Length => Line.Length;
        public override CurvePiece Transformed(Transform xform) { var l = Line; l.Transform(xform); return new LinePiece(l); }
        public override CurvePiece Reversed() => new LinePiece(new Line(Line.To, Line.From));
        public override CurvePiece Sub(double u0, double u1) => new LinePiece(new Line(At(u0), At(u1)));
        public override double ClosestU(Point3d p) => Math.Max(0, Math.Min(1, Line.ClosestParameter(p)));
        public override IEnumerable<double> Samples() { yield return 0; yield return 1; }
    }

    internal sealed class ArcPiece : CurvePiece
    {
        public readonly Arc Arc;
        public ArcPiece(Arc arc) { Arc = arc; }
        private double Ang(double u) => Arc.AngleDomain.ParameterAt(u);
        public override Point3d At(double u) => Arc.PointAt(Ang(u));
        public override Vector3d Derivative(double u)
        {
            double a = Ang(u), r = Arc.Radius * Arc.Angle;
            return r * (-Math.Sin(a) * Arc.Plane.XAxis + Math.Cos(a) * Arc.Plane.YAxis);
        }
        public override double Length => Arc.Length;
        public override CurvePiece Transformed(Transform xform) { var a = Arc; a.Transform(xform); return new ArcPiece(a); }
        public override CurvePiece Reversed()
        {
            var a = Arc; a.AngleDomain = new Interval(Arc.AngleDomain.T1, Arc.AngleDomain.T0);
            return new ArcPiece(a);
        }
        public override CurvePiece Sub(double u0, double u1)
        {
            var a = Arc; a.AngleDomain = new Interval(Ang(u0), Ang(u1));
            return new ArcPiece(a);
        }
        public override double ClosestU(Point3d p)
        {
            Arc.Plane.RemapToPlaneSpace(p, out var local);
            if (local.X == 0 && local.Y == 0) return 0;
            double a = Math.Atan2(local.Y, local.X);
            double t0 = Arc.AngleDomain.T0, span = Arc.Angle;
            // angle measured from the start, in the arc's own direction
            double d = span >= 0 ? a - t0 : t0 - a;
            d %= 2 * Math.PI; if (d < 0) d += 2 * Math.PI;
            double u = d / Math.Abs(span);
            if (u <= 1) return u;
            // outside the arc: the nearer end
            return At(0).DistanceTo(p) <= At(1).DistanceTo(p) ? 0 : 1;
        }
        public override IEnumerable<double> Samples()
        {
            int n = Math.Max(4, (int)Math.Ceiling(Math.Abs(Arc.Angle) / (Math.PI / 64)));
            for (int i = 0; i <= n; i++) yield return (double)i / n;
        }
    }

    public abstract class Curve : GeometryBase
    {
        internal List<CurvePiece> Pieces = new List<CurvePiece>();
        private Interval domain = new Interval(0, 1);

        internal Curve() { }

        internal Curve(IEnumerable<CurvePiece> pieces, Interval domain)
        {
            Pieces = pieces.ToList();
            this.domain = domain;
        }

        /// <summary>The curve's parameter interval; setting it re-parameterizes the curve (same shape).</summary>
        public Interval Domain { get => domain; set => domain = value; }

        public override bool IsValid => Pieces.Count > 0 && domain.IsValid && domain.Length != 0 && GetLength() > 0;

        public Point3d PointAtStart => Pieces.Count == 0 ? Point3d.Unset : Pieces[0].At(0);
        public Point3d PointAtEnd => Pieces.Count == 0 ? Point3d.Unset : Pieces[Pieces.Count - 1].At(1);
        internal bool IsClosed => Pieces.Count > 0 && GetLength() > 0 && PointAtStart.DistanceTo(PointAtEnd) <= RhinoMath.ZeroTolerance * Math.Max(1.0, GetLength());

        // --- parameter <-> (piece, u) ---
        private void Locate(double t, out int index, out double u)
        {
            int n = Pieces.Count;
            double x = domain.NormalizedParameterAt(t) * n;
            index = (int)Math.Floor(x);
            if (index < 0) index = 0;
            if (index > n - 1) index = n - 1;
            u = x - index;
        }

        private double ParamOf(int index, double u) => domain.ParameterAt((index + u) / Pieces.Count);

        public Point3d PointAt(double t)
        {
            if (Pieces.Count == 0) return Point3d.Unset;
            Locate(t, out int i, out double u);
            return Pieces[i].At(u);
        }

        /// <summary>Unit tangent at t.</summary>
        public Vector3d TangentAt(double t)
        {
            if (Pieces.Count == 0) return Vector3d.Unset;
            Locate(t, out int i, out double u);
            var d = Pieces[i].Derivative(u);
            if (domain.Length < 0) d = -d;
            d.Unitize();
            return d;
        }

        public double GetLength() => Pieces.Sum(p => p.Length);

        /// <summary>Parameter at arc length s from the start.</summary>
        internal double ParameterAtLength(double s)
        {
            double acc = 0;
            for (int k = 0; k < Pieces.Count; k++)
            {
                double len = Pieces[k].Length;
                if (s <= acc + len || k == Pieces.Count - 1)
                {
                    double u = len > 0 ? (s - acc) / len : 0;
                    return ParamOf(k, Math.Max(0, Math.Min(1, u)));
                }
                acc += len;
            }
            return domain.T1;
        }

        /// <summary>Parameters that divide the curve into segmentCount pieces of equal length.</summary>
        public double[] DivideByCount(int segmentCount, bool includeEnds)
        {
            if (segmentCount < 1 || Pieces.Count == 0) return null;
            double len = GetLength();
            var ts = new List<double>();
            bool closed = IsClosed;
            int first = includeEnds ? 0 : 1;
            int last = closed ? segmentCount - 1 : (includeEnds ? segmentCount : segmentCount - 1);
            for (int k = first; k <= last; k++)
            {
                if (k == 0) ts.Add(domain.T0);
                else if (k == segmentCount) ts.Add(domain.T1);
                else ts.Add(ParameterAtLength(len * k / segmentCount));
            }
            return ts.ToArray();
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            var ts = DivideByCount(segmentCount, includeEnds);
            points = ts?.Select(PointAt).ToArray();
            return ts;
        }

        /// <summary>Where the point lies against this closed curve in the plane: the curve's samples are mapped
        /// into the plane and the point is tested by crossings; within tolerance of an edge it is Coincident.</summary>
        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            var pts = new List<Point3d>();
            foreach (var piece in Pieces)
                foreach (var u in piece.Samples()) { plane.RemapToPlaneSpace(piece.At(u), out var q); pts.Add(q); }
            plane.RemapToPlaneSpace(testPoint, out var p);
            bool inside = false;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                var a = pts[j]; var b = pts[i];
                var edge = new Line(a, b);
                if (edge.PointAt(Math.Max(0, Math.Min(1, edge.ClosestParameter(p)))).DistanceTo(p) <= tolerance) return PointContainment.Coincident;
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < a.X + (p.Y - a.Y) / (b.Y - a.Y) * (b.X - a.X)) inside = !inside;
            }
            return inside ? PointContainment.Inside : PointContainment.Outside;
        }

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = RhinoMath.UnsetValue;
            if (Pieces.Count == 0) return false;
            double best = double.MaxValue;
            for (int k = 0; k < Pieces.Count; k++)
            {
                double u = Pieces[k].ClosestU(testPoint);
                double d = Pieces[k].At(u).DistanceTo(testPoint);
                if (d < best) { best = d; t = ParamOf(k, u); }
            }
            return true;
        }

        /// <summary>Reverses the direction; the domain becomes [-T1, -T0].</summary>
        public bool Reverse()
        {
            Pieces = Enumerable.Reverse(Pieces).Select(p => p.Reversed()).ToList();
            domain = new Interval(-domain.T1, -domain.T0);
            return true;
        }

        /// <summary>The part of the curve between parameters t0 and t1 (t0 &lt; t1, kept inside the domain),
        /// with domain [t0, t1]; null when nothing is left.</summary>
        public Curve Trim(double t0, double t1)
        {
            t0 = Math.Max(t0, domain.Min); t1 = Math.Min(t1, domain.Max);
            if (Pieces.Count == 0 || !(t1 > t0)) return null;
            Locate(t0, out int i0, out double u0);
            Locate(t1, out int i1, out double u1);
            var parts = new List<CurvePiece>();
            for (int k = i0; k <= i1; k++)
            {
                double a = k == i0 ? u0 : 0, b = k == i1 ? u1 : 1;
                if (b > a) parts.Add(Pieces[k].Sub(a, b));
            }
            if (parts.Count == 0) return null;
            return CreateLike(parts, new Interval(t0, t1));
        }

        internal abstract Curve CreateLike(List<CurvePiece> pieces, Interval domain);

        public Curve DuplicateCurve() => CreateLike(Pieces.ToList(), domain);
        internal override GeometryBase Duplicate() => DuplicateCurve();

        public virtual NurbsCurve ToNurbsCurve() => Pieces.Count == 0 ? null : new NurbsCurve(this);

        public override bool Transform(Transform xform)
        {
            Pieces = Pieces.Select(p => p.Transformed(xform)).ToList();
            return true;
        }


        /// <summary>Points following the curve (vertices of lines, fine steps along arcs).</summary>
        internal List<Point3d> SamplePoints()
        {
            var pts = new List<Point3d>();
            for (int k = 0; k < Pieces.Count; k++)
                foreach (var u in Pieces[k].Samples())
                {
                    if (k > 0 && u == 0) continue;
                    pts.Add(Pieces[k].At(u));
                }
            return pts;
        }

        /// <summary>The fillet arc of the given radius between two curves, tangent to the lines that touch
        /// each curve at t0 and t1, on the side where those points lie as seen from the lines' crossing.</summary>
        public static Arc CreateFillet(Curve curve0, Curve curve1, double radius, double t0, double t1)
        {
            if (curve0 == null || curve1 == null || !(radius > 0)) return Arc.Unset;
            var p0 = curve0.PointAt(t0); var d0 = curve0.TangentAt(t0);
            var p1 = curve1.PointAt(t1); var d1 = curve1.TangentAt(t1);
            if (!LineLineClosest(new Line(p0, p0 + d0), new Line(p1, p1 + d1), out double a, out double b)) return Arc.Unset;
            var x0 = p0 + a * d0; var x1 = p1 + b * d1;
            if (x0.DistanceTo(x1) > 1e-6 * Math.Max(Math.Max(1.0, radius), p0.DistanceTo(p1))) return Arc.Unset; // not coplanar
            var corner = x0;
            var u0 = p0 - corner; var u1 = p1 - corner;
            // a pick point at the corner itself: use the side of the curve away from the corner
            if (!u0.Unitize()) { u0 = curve0.PointAt(curve0.Domain.Mid) - corner; u0.Unitize(); }
            if (!u1.Unitize()) { u1 = curve1.PointAt(curve1.Domain.Mid) - corner; u1.Unitize(); }
            double phi = Vector3d.VectorAngle(u0, u1);
            if (!(phi > 1e-12) || !(phi < Math.PI - 1e-12)) return Arc.Unset;
            double along = radius / Math.Tan(phi / 2);
            var bis = u0 + u1; bis.Unitize();
            var center = corner + bis * (radius / Math.Sin(phi / 2));
            var tp0 = corner + u0 * along; var tp1 = corner + u1 * along;
            var plane = new Plane(center, tp0 - center, tp1 - center);
            return new Arc(plane, radius, Math.PI - phi);
        }

        /// <summary>Parameters (in units of each line's direction) of the closest points of two infinite lines.</summary>
        internal static bool LineLineClosest(Line l0, Line l1, out double a, out double b)
        {
            var d0 = l0.Direction; var d1 = l1.Direction; var r = l0.From - l1.From;
            double aa = d0 * d0, bb = d0 * d1, cc = d1 * d1, dd = d0 * r, ee = d1 * r;
            double den = aa * cc - bb * bb;
            if (Math.Abs(den) <= 1e-14 * aa * cc) { a = b = 0; return false; }
            a = (bb * ee - cc * dd) / den;
            b = (aa * ee - bb * dd) / den;
            return true;
        }
    }

    public class LineCurve : Curve
    {
        /// <summary>A line curve with domain [0, length].</summary>
        public LineCurve(Line line) : base(new[] { new LinePiece(line) }, new Interval(0, line.Length)) { }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
        internal LineCurve(List<CurvePiece> pieces, Interval domain) : base(pieces, domain) { }

        internal override Curve CreateLike(List<CurvePiece> pieces, Interval domain) => new LineCurve(pieces, domain);
    }

    public enum PointContainment { Unset = 0, Inside = 1, Outside = 2, Coincident = 3 }

    public class PolylineCurve : Curve
    {
        /// <summary>A polyline curve through the points; vertex i is at parameter i.</summary>
        public PolylineCurve(IEnumerable<Point3d> points)
        {
            var pts = points.ToList();
            for (int i = 1; i < pts.Count; i++) Pieces.Add(new LinePiece(new Line(pts[i - 1], pts[i])));
            Domain = new Interval(0, Math.Max(1, pts.Count - 1));
        }
        internal PolylineCurve(List<CurvePiece> pieces, Interval domain) : base(pieces, domain) { }

        internal override Curve CreateLike(List<CurvePiece> pieces, Interval domain) => new PolylineCurve(pieces, domain);
    }

    public class ArcCurve : Curve
    {
        /// <summary>The unit circle about the world origin.</summary>
        public ArcCurve() : this(new Circle(Plane.WorldXY, 1)) { }
        /// <summary>An arc curve parameterized by length: domain [0, arc length].</summary>
        public ArcCurve(Arc arc) : base(new[] { new ArcPiece(arc) }, new Interval(0, arc.Length)) { }
        public ArcCurve(Circle circle) : this(new Arc(circle)) { }
        internal ArcCurve(List<CurvePiece> pieces, Interval domain) : base(pieces, domain) { }

        internal override Curve CreateLike(List<CurvePiece> pieces, Interval domain) => new ArcCurve(pieces, domain);
    }

    /// <summary>A NURBS curve made from a line, polyline, arc or circle; it keeps that exact shape and its
    /// parameterization.</summary>
    public class NurbsCurve : Curve
    {
        public NurbsCurve(NurbsCurve other) : base(other.Pieces, other.Domain) { }
        internal NurbsCurve(Curve source) : base(source.Pieces, source.Domain) { }
        internal NurbsCurve(List<CurvePiece> pieces, Interval domain) : base(pieces, domain) { }

        public override NurbsCurve ToNurbsCurve() => new NurbsCurve(this);

        internal override Curve CreateLike(List<CurvePiece> pieces, Interval domain) => new NurbsCurve(pieces, domain);
    }
}
