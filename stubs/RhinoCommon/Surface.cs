// Stand-in for RhinoCommon's Rhino.Geometry.Surface and NurbsSurface, written from the project's calls.
// The surfaces the project makes are four-corner (bilinear) patches and extrusions of line/polyline/arc profiles;
// planar caps of closed extrusions are made by Brep.CapPlanarHoles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public abstract class Surface : GeometryBase
    {
        public abstract Interval Domain(int direction);
        public abstract Point3d PointAt(double u, double v);

        /// <summary>Partial derivatives at (u, v).</summary>
        internal abstract void Derivatives(double u, double v, out Vector3d su, out Vector3d sv);

        /// <summary>Unit normal Su x Sv at (u, v).</summary>
        public virtual Vector3d NormalAt(double u, double v)
        {
            Derivatives(u, v, out var su, out var sv);
            var n = Vector3d.CrossProduct(su, sv);
            if (!n.Unitize())
            {
                // degenerate point (e.g. the collapsed side of a three-corner patch): look a little inside
                var du = Domain(0); var dv = Domain(1);
                double uu = u + (du.Mid - u) * 1e-3, vv = v + (dv.Mid - v) * 1e-3;
                Derivatives(uu, vv, out su, out sv);
                n = Vector3d.CrossProduct(su, sv); n.Unitize();
            }
            return n;
        }

        /// <summary>
        /// Every surface reports itself valid here unless its class overrides this, and
        /// PlanarRegionSurface does not. Rhino instead checks the surface's actual geometry.
        /// </summary>
        public override bool IsValid => true;

        public Brep ToBrep()
        {
            var b = new Brep();
            b.AddFace((Surface)Duplicate());
            return b;
        }

        public abstract NurbsSurface ToNurbsSurface();

        /// <summary>Parameters of the surface point closest to testPoint (search on a grid, then Newton steps).</summary>
        public virtual bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            // The answer is the local minimum that Newton steps reach from the best of 17 by 17
            // grid samples. On a strongly curved surface that need not be the global closest point
            // that Rhino's ClosestPoint returns.
            var du = Domain(0); var dv = Domain(1);
            const int n = 16;
            double best = double.MaxValue; u = du.T0; v = dv.T0;
            for (int i = 0; i <= n; i++)
                for (int j = 0; j <= n; j++)
                {
                    double uu = du.ParameterAt((double)i / n), vv = dv.ParameterAt((double)j / n);
                    double d = PointAt(uu, vv).DistanceTo(testPoint);
                    if (d < best) { best = d; u = uu; v = vv; }
                }
            for (int it = 0; it < 30; it++)
            {
                Derivatives(u, v, out var su, out var sv);
                var r = PointAt(u, v) - testPoint;
                double a = su * su, b = su * sv, c = sv * sv, e = -(r * su), f = -(r * sv);
                double det = a * c - b * b;
                if (Math.Abs(det) < 1e-30) break;
                double dU = (e * c - b * f) / det, dV = (a * f - b * e) / det;
                u = Math.Max(du.Min, Math.Min(du.Max, u + dU));
                v = Math.Max(dv.Min, Math.Min(dv.Max, v + dV));
                if (Math.Abs(dU) + Math.Abs(dV) < 1e-14) break;
            }
            // This stub reports success on every input, including when the Newton loop stopped
            // early on a singular system. Rhino's ClosestPoint returns false when it cannot find a
            // closest point.
            return true;
        }


        /// <summary>The surface made by moving the profile along direction (a ruled surface, u along the
        /// profile's domain, v from 0 to the direction's length).</summary>
        public static Surface CreateExtrusion(Curve profile, Vector3d direction)
        {
            if (profile == null || !profile.IsValid || !(direction.Length > 0)) return null;
            return NurbsSurface.CreateRuled(profile, direction);
        }

        /// <summary>The edges of the surface's boundary, each as points along it (used to join and cap breps).</summary>
        internal abstract List<Point3d[]> BoundaryEdges();

        /// <summary>A mesh of the surface with faces wound so their normal follows NormalAt.</summary>
        internal abstract Mesh ToMesh(MeshingParameters mp);
    }

    /// <summary>
    /// Unlike Rhino's NurbsSurface, this class has no control points, knots or degrees. It holds
    /// only four corners or a profile curve with an extrusion direction, and every evaluation uses
    /// those formulas directly.
    /// </summary>
    public class NurbsSurface : Surface
    {
        // bilinear patch: P(u,v) = (1-u)(1-v)A + u(1-v)B + uvC + (1-u)vD on [0,1]x[0,1]
        private Point3d[] corners;
        // ruled patch: P(u,v) = profile(u) + v * unit(direction), v in [0, |direction|]
        private Curve profile;
        private Vector3d direction;

        private NurbsSurface() { }

        public NurbsSurface(NurbsSurface other)
        {
            corners = other.corners?.ToArray();
            profile = other.profile?.DuplicateCurve();
            direction = other.direction;
        }

        internal bool IsRuled => profile != null;
        internal Curve Profile => profile;
        internal Vector3d Direction => direction;

        /// <summary>The bilinear patch with corners a (0,0), b (1,0), c (1,1), d (0,1).</summary>
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4) =>
            new NurbsSurface { corners = new[] { corner1, corner2, corner3, corner4 } };

        /// <summary>As the four-corner patch; the tolerance only matters for Rhino's choice of a planar surface.</summary>
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance) =>
            CreateFromCorners(corner1, corner2, corner3, corner4);

        /// <summary>A three-corner patch: the fourth corner coincides with the third.</summary>
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3) =>
            CreateFromCorners(corner1, corner2, corner3, corner3);

        internal static NurbsSurface CreateRuled(Curve profile, Vector3d direction) =>
            new NurbsSurface { profile = profile.DuplicateCurve(), direction = direction };

        public override bool IsValid => corners != null || (profile != null && profile.IsValid && direction.Length > 0);

        public override Interval Domain(int direction)
        {
            if (corners != null) return new Interval(0, 1);
            return direction == 0 ? profile.Domain : new Interval(0, this.direction.Length);
        }

        public override Point3d PointAt(double u, double v)
        {
            if (corners != null)
            {
                var a = corners;
                double x = (1 - u) * (1 - v) * a[0].X + u * (1 - v) * a[1].X + u * v * a[2].X + (1 - u) * v * a[3].X;
                double y = (1 - u) * (1 - v) * a[0].Y + u * (1 - v) * a[1].Y + u * v * a[2].Y + (1 - u) * v * a[3].Y;
                double z = (1 - u) * (1 - v) * a[0].Z + u * (1 - v) * a[1].Z + u * v * a[2].Z + (1 - u) * v * a[3].Z;
                return new Point3d(x, y, z);
            }
            var d = direction; d.Unitize();
            return profile.PointAt(u) + v * d;
        }

        internal override void Derivatives(double u, double v, out Vector3d su, out Vector3d sv)
        {
            if (corners != null)
            {
                var a = corners;
                su = (1 - v) * (a[1] - a[0]) + v * (a[2] - a[3]);
                sv = (1 - u) * (a[3] - a[0]) + u * (a[2] - a[1]);
                return;
            }
            var d = direction; d.Unitize();
            var t = profile.TangentAt(u);
            // speed of the profile's parameterization: length per unit of parameter on this piece
            double h = Math.Abs(profile.Domain.Length) * 1e-6;
            double t0 = Math.Max(profile.Domain.Min, u - h), t1 = Math.Min(profile.Domain.Max, u + h);
            double speed = t1 > t0 ? profile.PointAt(t1).DistanceTo(profile.PointAt(t0)) / (t1 - t0) : 1;
            su = t * speed; sv = d;
        }

        public override NurbsSurface ToNurbsSurface() => new NurbsSurface(this);
        internal override GeometryBase Duplicate() => new NurbsSurface(this);

        public override bool Transform(Transform xform)
        {
            if (corners != null) { for (int i = 0; i < 4; i++) corners[i] = xform.Apply(corners[i]); return true; }
            var start = profile.PointAtStart;
            profile.Transform(xform);
            direction = xform.Apply(start + direction) - xform.Apply(start);
            return true;
        }

        internal override List<Point3d[]> BoundaryEdges()
        {
            var edges = new List<Point3d[]>();
            if (corners != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    var p = corners[i]; var q = corners[(i + 1) % 4];
                    if (p.DistanceTo(q) > 0) edges.Add(new[] { p, q });
                }
                return edges;
            }
            foreach (var piece in profile.Pieces)
            {
                edges.Add(new[] { piece.At(0), piece.At(0.5), piece.At(1) });
                var m = Geometry.Transform.Translation(direction);
                edges.Add(new[] { m.Apply(piece.At(0)), m.Apply(piece.At(0.5)), m.Apply(piece.At(1)) });
            }
            if (!profile.IsClosed)
            {
                edges.Add(new[] { profile.PointAtStart, profile.PointAtStart + direction });
                edges.Add(new[] { profile.PointAtEnd, profile.PointAtEnd + direction });
            }
            return edges;
        }

        internal override Mesh ToMesh(MeshingParameters mp)
        {
            var mesh = new Mesh();
            if (corners != null)
            {
                var a = corners;
                bool planar = Math.Abs((a[3] - a[0]) * Vector3d.CrossProduct(a[1] - a[0], a[2] - a[0])) <=
                              1e-9 * Math.Pow(Math.Max(1e-9, (a[2] - a[0]).Length), 3);
                int n = planar ? 1 : mp.GridDivisions;
                for (int j = 0; j <= n; j++)
                    for (int i = 0; i <= n; i++)
                        mesh.Vertices.Add(PointAt((double)i / n, (double)j / n));
                for (int j = 0; j < n; j++)
                    for (int i = 0; i < n; i++)
                    {
                        int k = j * (n + 1) + i;
                        if (a[2] == a[3] && j == n - 1) mesh.Faces.AddFace(k, k + 1, k + n + 1); // three-corner patch
                        else mesh.Faces.AddFace(k, k + 1, k + n + 2, k + n + 1);
                    }
            }
            else
            {
                foreach (var piece in profile.Pieces)
                {
                    int n = mp.Steps(piece);
                    int baseIndex = mesh.Vertices.Count;
                    for (int i = 0; i <= n; i++)
                    {
                        var p = piece.At((double)i / n);
                        mesh.Vertices.Add(p);
                        mesh.Vertices.Add(p + direction);
                    }
                    for (int i = 0; i < n; i++)
                    {
                        int k = baseIndex + 2 * i;
                        mesh.Faces.AddFace(k, k + 2, k + 3, k + 1);
                    }
                }
            }
            return mesh;
        }
    }

    /// <summary>A planar region bounded by a closed curve (the cap CapPlanarHoles adds); u, v are plane coordinates.</summary>
    internal sealed class PlanarRegionSurface : Surface
    {
        private Plane plane;
        private Curve boundary;

        public PlanarRegionSurface(Plane plane, Curve boundary) { this.plane = plane; this.boundary = boundary; }

        private List<Point3d> Local() => Local(boundary.SamplePoints());
        private List<Point3d> Local(List<Point3d> pts) => pts.Select(p => { plane.RemapToPlaneSpace(p, out var l); return l; }).ToList();

        public override Interval Domain(int direction)
        {
            var l = Local();
            return direction == 0 ? new Interval(l.Min(p => p.X), l.Max(p => p.X)) : new Interval(l.Min(p => p.Y), l.Max(p => p.Y));
        }

        public override Point3d PointAt(double u, double v) => plane.PointAt(u, v);
        internal override void Derivatives(double u, double v, out Vector3d su, out Vector3d sv) { su = plane.XAxis; sv = plane.YAxis; }
        public override Vector3d NormalAt(double u, double v) => plane.ZAxis;

        public override bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            plane.RemapToPlaneSpace(testPoint, out var l);
            var du = Domain(0); var dv = Domain(1);
            u = Math.Max(du.Min, Math.Min(du.Max, l.X)); v = Math.Max(dv.Min, Math.Min(dv.Max, l.Y));
            return true;
        }

        public override NurbsSurface ToNurbsSurface()
        {
            var du = Domain(0); var dv = Domain(1);
            return NurbsSurface.CreateFromCorners(PointAt(du.T0, dv.T0), PointAt(du.T1, dv.T0), PointAt(du.T1, dv.T1), PointAt(du.T0, dv.T1));
        }

        internal override GeometryBase Duplicate() => new PlanarRegionSurface(plane, boundary.DuplicateCurve());

        public override bool Transform(Transform xform)
        {
            plane.Transform(xform);
            boundary.Transform(xform);
            return true;
        }

        internal override List<Point3d[]> BoundaryEdges()
        {
            return boundary.Pieces.Select(p => new[] { p.At(0), p.At(0.5), p.At(1) }).ToList();
        }

        internal override Mesh ToMesh(MeshingParameters mp)
        {
            var mesh = new Mesh();
            var outline = mp.Points(boundary);
            foreach (var p in outline) mesh.Vertices.Add(p);
            var local = Local(outline);
            // wind the polygon counter-clockwise about the plane's normal
            double area = 0;
            for (int i = 0; i < local.Count; i++) { var a = local[i]; var b = local[(i + 1) % local.Count]; area += a.X * b.Y - b.X * a.Y; }
            var idx = Enumerable.Range(0, local.Count).ToList();
            if (area < 0) idx.Reverse();
            if (idx.Count == 4 && IsConvex(local, idx)) { mesh.Faces.AddFace(idx[0], idx[1], idx[2], idx[3]); return mesh; }
            foreach (var t in EarClip(local, idx)) mesh.Faces.AddFace(t[0], t[1], t[2]);
            return mesh;
        }

        private static double Cross(Point3d o, Point3d a, Point3d b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

        private static bool IsConvex(List<Point3d> p, List<int> idx)
        {
            for (int i = 0; i < idx.Count; i++)
                if (Cross(p[idx[i]], p[idx[(i + 1) % idx.Count]], p[idx[(i + 2) % idx.Count]]) <= 0) return false;
            return true;
        }

        /// <summary>Triangles of a simple counter-clockwise polygon, by ear clipping.</summary>
        internal static List<int[]> EarClip(List<Point3d> p, List<int> polygon)
        {
            var tris = new List<int[]>();
            var idx = polygon.ToList();
            int guard = 0;
            while (idx.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int i = 0; i < idx.Count; i++)
                {
                    int a = idx[(i + idx.Count - 1) % idx.Count], b = idx[i], c = idx[(i + 1) % idx.Count];
                    if (Cross(p[a], p[b], p[c]) <= 0) continue;
                    bool inside = false;
                    foreach (int k in idx)
                    {
                        if (k == a || k == b || k == c) continue;
                        if (Cross(p[a], p[b], p[k]) >= 0 && Cross(p[b], p[c], p[k]) >= 0 && Cross(p[c], p[a], p[k]) >= 0) { inside = true; break; }
                    }
                    if (inside) continue;
                    tris.Add(new[] { a, b, c });
                    idx.RemoveAt(i);
                    clipped = true;
                    break;
                }
                if (!clipped) break; // degenerate polygon: fan the rest
            }
            for (int i = 1; i + 1 < idx.Count; i++) tris.Add(new[] { idx[0], idx[i], idx[i + 1] });
            return tris;
        }
    }
}
