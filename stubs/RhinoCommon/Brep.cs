// Stand-in for RhinoCommon's Rhino.Geometry.Brep, BrepFace, Collections.BrepFaceList and MeshingParameters,
// written from the project's calls. A brep here is a list of faces (surfaces with an orientation flag).
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public class Brep : GeometryBase
    {
        internal readonly List<BrepFace> FaceList = new List<BrepFace>();

        public Brep() { }

        public BrepFaceList Faces => new BrepFaceList(this);

        internal void AddFace(Surface surface, bool reversed = false) => FaceList.Add(new BrepFace(surface, reversed));

        public override bool IsValid => FaceList.Count > 0 && FaceList.All(f => f.IsValid);

        internal override GeometryBase Duplicate() => DuplicateBrep();

        internal Brep DuplicateBrep()
        {
            var b = new Brep();
            foreach (var f in FaceList) b.AddFace((Surface)f.UnderlyingSurface().Duplicate(), f.OrientationIsReversed);
            return b;
        }

        public override bool Transform(Transform xform)
        {
            foreach (var f in FaceList) f.UnderlyingSurface().Transform(xform);
            return true;
        }


        /// <summary>A copy with a planar face added over each closed planar end of its extrusions, with every
        /// face turned to point out of the closed solid; null when no hole could be capped.</summary>
        public Brep CapPlanarHoles(double tolerance)
        {
            var result = DuplicateBrep();
            bool capped = false;
            foreach (var face in result.FaceList.ToList())
            {
                if (!(face.UnderlyingSurface() is NurbsSurface ns) || !ns.IsRuled || ns.Profile.PointAtStart.DistanceTo(ns.Profile.PointAtEnd) > tolerance) continue;
                var loop = ns.Profile.SamplePoints();
                if (loop.Count > 1 && loop[0].DistanceTo(loop[loop.Count - 1]) <= tolerance) loop.RemoveAt(loop.Count - 1);
                if (loop.Count < 3) continue;
                if (Plane.FitPlaneToPoints(loop, out var fit) == PlaneFitResult.Failure) continue;
                if (loop.Any(p => Math.Abs(fit.DistanceTo(p)) > tolerance)) continue;
                var d = ns.Direction;
                var n = fit.ZAxis;
                if (n * d > 0) n = -n; // bottom cap faces away from the extrusion
                // the side faces point outwards when the profile runs counter-clockwise about the extrusion direction
                var c = fit.Origin; double turn = 0;
                for (int i = 0; i < loop.Count; i++)
                    turn += Vector3d.CrossProduct(loop[i] - c, loop[(i + 1) % loop.Count] - c) * d;
                face.OrientationIsReversed = turn < 0;
                var bottom = new Plane(c, n);
                var top = new Plane(c + d, -n);
                var topLoop = ns.Profile.DuplicateCurve();
                topLoop.Transform(Geometry.Transform.Translation(d));
                result.AddFace(new PlanarRegionSurface(bottom, ns.Profile.DuplicateCurve()));
                result.AddFace(new PlanarRegionSurface(top, topLoop));
                capped = true;
            }
            return capped ? result : null;
        }

        /// <summary>Joins breps that share an edge (within tolerance) into one; returns one brep per connected group.</summary>
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            var breps = brepsToJoin.Where(b => b != null).ToList();
            var parent = Enumerable.Range(0, breps.Count).ToArray();
            int Find(int i) { while (parent[i] != i) i = parent[i] = parent[parent[i]]; return i; }
            var edges = breps.Select(b => b.FaceList.SelectMany(f => f.UnderlyingSurface().BoundaryEdges()).ToList()).ToList();
            for (int i = 0; i < breps.Count; i++)
                for (int j = i + 1; j < breps.Count; j++)
                    if (Find(i) != Find(j) && edges[i].Any(e => edges[j].Any(g => SameEdge(e, g, tolerance))))
                        parent[Find(i)] = Find(j);
            var groups = new List<Brep>();
            var byRoot = new Dictionary<int, Brep>();
            for (int i = 0; i < breps.Count; i++)
            {
                int r = Find(i);
                if (!byRoot.TryGetValue(r, out var joined)) { joined = new Brep(); byRoot[r] = joined; groups.Add(joined); }
                foreach (var f in breps[i].FaceList) joined.AddFace((Surface)f.UnderlyingSurface().Duplicate(), f.OrientationIsReversed);
            }
            return groups.ToArray();
        }

        private static bool SameEdge(Point3d[] a, Point3d[] b, double tol)
        {
            if (a.Length == 0 || b.Length == 0) return false;
            bool Near(Point3d p, Point3d q) => p.DistanceTo(q) <= tol;
            var amid = a[a.Length / 2]; var bmid = b[b.Length / 2];
            if (a.Length % 2 == 0) amid = a[0] + (a[a.Length - 1] - a[0]) * 0.5;
            if (b.Length % 2 == 0) bmid = b[0] + (b[b.Length - 1] - b[0]) * 0.5;
            bool ends = (Near(a[0], b[0]) && Near(a[a.Length - 1], b[b.Length - 1])) || (Near(a[0], b[b.Length - 1]) && Near(a[a.Length - 1], b[0]));
            return ends && Near(amid, bmid);
        }
    }

    /// <summary>A face of a brep: its surface, seen with the brep's orientation.</summary>
    public class BrepFace : Surface
    {
        private readonly Surface surface;
        internal BrepFace(Surface surface, bool reversed) { this.surface = surface; OrientationIsReversed = reversed; }

        internal bool OrientationIsReversed { get; set; }
        internal Surface UnderlyingSurface() => surface;

        public override bool IsValid => surface.IsValid;
        public override Interval Domain(int direction) => surface.Domain(direction);
        public override Point3d PointAt(double u, double v) => surface.PointAt(u, v);
        internal override void Derivatives(double u, double v, out Vector3d su, out Vector3d sv) => surface.Derivatives(u, v, out su, out sv);
        public override Vector3d NormalAt(double u, double v) => OrientationIsReversed ? -surface.NormalAt(u, v) : surface.NormalAt(u, v);
        public override bool ClosestPoint(Point3d testPoint, out double u, out double v) => surface.ClosestPoint(testPoint, out u, out v);
        public override NurbsSurface ToNurbsSurface() => surface.ToNurbsSurface();
        internal override GeometryBase Duplicate() => new BrepFace((Surface)surface.Duplicate(), OrientationIsReversed);
        public override bool Transform(Transform xform) => surface.Transform(xform);
        internal override List<Point3d[]> BoundaryEdges() => surface.BoundaryEdges();

        internal override Mesh ToMesh(MeshingParameters mp)
        {
            var m = surface.ToMesh(mp);
            if (OrientationIsReversed) m.Flip(false, false, true);
            return m;
        }
    }

    /// <summary>How finely Mesh.CreateFromBrep divides curved faces.</summary>
    public class MeshingParameters
    {
        internal MeshingParameters(double maxArcAngle, int minArcSegments, int gridDivisions)
        {
            MaximumArcAngle = maxArcAngle; MinimumArcSegments = minArcSegments; GridDivisions = gridDivisions;
        }

        /// <summary>Coarse: arcs in steps of at most 30 degrees, twisted four-corner patches as a 4x4 grid.</summary>
        public static MeshingParameters Minimal => new MeshingParameters(Math.PI / 6, 3, 4);
        /// <summary>Arcs in steps of at most 10 degrees, twisted four-corner patches as a 10x10 grid.</summary>
        internal static MeshingParameters Default => new MeshingParameters(Math.PI / 18, 4, 10);

        internal double MaximumArcAngle { get; }
        internal int MinimumArcSegments { get; }
        internal int GridDivisions { get; }

        /// <summary>How many straight steps stand for a piece of a curve (one for a line).</summary>
        internal int Steps(CurvePiece piece) =>
            piece is ArcPiece ap ? Math.Max(MinimumArcSegments, (int)Math.Ceiling(Math.Abs(ap.Arc.Angle) / MaximumArcAngle)) : 1;

        /// <summary>The points a mesh follows along a curve (for a closed curve, without repeating the start).</summary>
        internal List<Point3d> Points(Curve curve)
        {
            var pts = new List<Point3d>();
            foreach (var piece in curve.Pieces)
            {
                int n = Steps(piece);
                for (int i = pts.Count == 0 ? 0 : 1; i <= n; i++) pts.Add(piece.At((double)i / n));
            }
            if (pts.Count > 1 && pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance * Math.Max(1.0, curve.GetLength())) pts.RemoveAt(pts.Count - 1);
            return pts;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class BrepFaceList
    {
        private readonly Brep brep;
        internal BrepFaceList(Brep brep) { this.brep = brep; }
        public BrepFace this[int index] => brep.FaceList[index];
    }
}
