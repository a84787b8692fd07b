// Stand-in for RhinoCommon's Rhino.Geometry.Intersect (Intersection, CurveIntersections, IntersectionEvent,
// LineSphereIntersection), written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public enum LineSphereIntersection { None = 0, Single = 1, Multiple = 2 }

    public class IntersectionEvent
    {
        /// <summary>
        /// Internal in this stub, while RhinoCommon's IntersectionEvent exposes IsOverlap publicly,
        /// together with the point and parameter on curve B and the overlap ranges on both curves;
        /// here only PointA and ParameterA are ever filled.
        /// </summary>
        internal bool IsOverlap { get; set; }
        /// <summary>The point on curve A (for an overlap, where it starts).</summary>
        public Point3d PointA { get; internal set; }
        /// <summary>Curve A's parameter at PointA.</summary>
        public double ParameterA { get; internal set; }
    }

    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        private readonly List<IntersectionEvent> events;
        internal CurveIntersections(List<IntersectionEvent> events) { this.events = events; }
        public int Count => events.Count;
        public IntersectionEvent this[int index] => events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => events.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Intersection
    {
        /// <summary>Points where the infinite line meets the sphere (both the same point for a tangent line).</summary>
        public static LineSphereIntersection LineSphere(Line line, Sphere sphere, out Point3d intersectionPoint1, out Point3d intersectionPoint2)
        {
            intersectionPoint1 = intersectionPoint2 = Point3d.Unset;
            var d = line.Direction;
            double a = d * d;
            if (a == 0) return LineSphereIntersection.None;
            var f = line.From - sphere.Center;
            double b = 2 * (f * d), c = f * f - sphere.Radius * sphere.Radius;
            double disc = b * b - 4 * a * c;
            if (disc < 0)
            {
                // within tolerance of touching counts as one point
                var cp = line.ClosestPoint(sphere.Center, false);
                if (Math.Abs(cp.DistanceTo(sphere.Center) - sphere.Radius) <= RhinoMath.SqrtEpsilon * Math.Max(1, sphere.Radius))
                {
                    intersectionPoint1 = intersectionPoint2 = cp;
                    return LineSphereIntersection.Single;
                }
                return LineSphereIntersection.None;
            }
            double s = Math.Sqrt(disc);
            intersectionPoint1 = line.PointAt((-b - s) / (2 * a));
            intersectionPoint2 = line.PointAt((-b + s) / (2 * a));
            return disc == 0 ? LineSphereIntersection.Single : LineSphereIntersection.Multiple;
        }

        /// <summary>Where two curves cross or overlap, within tolerance (zero means 0.001). Pieces of lines are
        /// intersected exactly; arcs are followed in fine steps and each crossing refined onto both curves.</summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            if (curveA == null || curveB == null) return null;
            if (!(tolerance > 0)) tolerance = 0.001;
            if (!(overlapTolerance > 0)) overlapTolerance = tolerance;
            var sa = Segments(curveA); var sb = Segments(curveB);
            var events = new List<IntersectionEvent>();
            foreach (var a in sa)
                foreach (var b in sb)
                {
                    var la = new Line(a.p0, a.p1); var lb = new Line(b.p0, b.p1);
                    var da = la.Direction; var db = lb.Direction;
                    bool parallel = Vector3d.CrossProduct(da, db).Length <= 1e-12 * da.Length * db.Length;
                    if (parallel)
                    {
                        // collinear overlap?
                        if (lb.DistanceTo(a.p0, false) > tolerance) continue;
                        double s0 = la.ClosestParameter(b.p0), s1 = la.ClosestParameter(b.p1);
                        double lo = Math.Max(0, Math.Min(s0, s1)), hi = Math.Min(1, Math.Max(s0, s1));
                        if (hi < lo) continue;
                        var pa0 = la.PointAt(lo); var pa1 = la.PointAt(hi);
                        if (pa0.DistanceTo(pa1) <= overlapTolerance)
                            Add(events, curveA, curveB, pa0, tolerance);
                        else
                        {
                            curveA.ClosestPoint(pa0, out double ta0);
                            // An overlap is kept only as its start on curve A, unlike RhinoCommon,
                            // which also reports where the overlap ends and its parameter ranges
                            // on both curves.
                            events.Add(new IntersectionEvent { IsOverlap = true, PointA = pa0, ParameterA = ta0 });
                        }
                        continue;
                    }
                    Curve.LineLineClosest(la, lb, out double u, out double v);
                    double eu = tolerance / da.Length, ev = tolerance / db.Length;
                    if (u < -eu || u > 1 + eu || v < -ev || v > 1 + ev) continue;
                    u = Math.Max(0, Math.Min(1, u)); v = Math.Max(0, Math.Min(1, v));
                    var pa = la.PointAt(u); var pb = lb.PointAt(v);
                    if (pa.DistanceTo(pb) > tolerance && !(a.curved || b.curved)) continue;
                    if (a.curved || b.curved)
                    {
                        // refine onto the true curves by alternating closest points
                        for (int it = 0; it < 50; it++)
                        {
                            curveB.ClosestPoint(pa, out double tb); pb = curveB.PointAt(tb);
                            curveA.ClosestPoint(pb, out double ta); var next = curveA.PointAt(ta);
                            if (next.DistanceTo(pa) < 1e-12) { pa = next; break; }
                            pa = next;
                        }
                        if (pa.DistanceTo(pb) > tolerance) continue;
                    }
                    Add(events, curveA, curveB, pa, tolerance);
                }
            events.Sort((x, y) => x.ParameterA.CompareTo(y.ParameterA));
            return new CurveIntersections(events);
        }

        private static void Add(List<IntersectionEvent> events, Curve curveA, Curve curveB, Point3d p, double tolerance)
        {
            // the same crossing found on two neighbouring pieces
            if (events.Any(e => !e.IsOverlap && e.PointA.DistanceTo(p) <= tolerance)) return;
            curveA.ClosestPoint(p, out double ta);
            events.Add(new IntersectionEvent { PointA = curveA.PointAt(ta), ParameterA = ta });
        }

        private struct Seg { public Point3d p0, p1; public bool curved; }

        private static List<Seg> Segments(Curve c)
        {
            var list = new List<Seg>();
            foreach (var piece in c.Pieces)
            {
                var us = piece.Samples().ToList();
                for (int i = 1; i < us.Count; i++)
                    list.Add(new Seg { p0 = piece.At(us[i - 1]), p1 = piece.At(us[i]), curved = piece is ArcPiece });
            }
            return list;
        }
    }
}
