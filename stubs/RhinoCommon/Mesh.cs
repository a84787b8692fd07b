// Stand-in for RhinoCommon's Rhino.Geometry.Mesh, MeshFace and the Rhino.Geometry.Collections mesh lists,
// written from the project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public enum MeshPipeCapStyle { None = 0 }

    public struct MeshFace
    {
        public MeshFace(int a, int b, int c) { A = a; B = b; C = c; D = c; }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }

        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }

        public bool IsTriangle => C == D;
        public bool IsQuad => C != D;
        /// <summary>
        /// Internal in this stub, while RhinoCommon's MeshFace has a public IsValid().
        /// </summary>
        internal bool IsValid() => A >= 0 && B >= 0 && C >= 0 && D >= 0 && A != B && B != C && C != A && (IsTriangle || (D != A && D != B));

        /// <summary>The same face with its winding reversed.</summary>
        internal MeshFace Flip() => IsTriangle ? new MeshFace(A, C, B) : new MeshFace(A, D, C, B);
    }

    public class Mesh : GeometryBase
    {
        internal readonly List<Point3f> V = new List<Point3f>();
        internal readonly List<MeshFace> F = new List<MeshFace>();
        internal readonly List<Vector3f> N = new List<Vector3f>();
        internal readonly List<Vector3f> FN = new List<Vector3f>();
        internal readonly List<Color> Col = new List<Color>();

        public Mesh() { }

        public MeshVertexList Vertices => new MeshVertexList(this);
        public MeshFaceList Faces => new MeshFaceList(this);
        public MeshVertexNormalList Normals => new MeshVertexNormalList(this);
        public MeshFaceNormalList FaceNormals => new MeshFaceNormalList(this);
        public MeshVertexColorList VertexColors => new MeshVertexColorList(this);

        /// <summary>True when the mesh has vertices and faces, every face has distinct indices of existing
        /// vertices, and the normal and colour lists are empty or one per vertex.</summary>
        public override bool IsValid =>
            V.Count > 0 && F.Count > 0
            && F.All(f => f.IsValid() && f.A < V.Count && f.B < V.Count && f.C < V.Count && f.D < V.Count)
            && (N.Count == 0 || N.Count == V.Count) && (Col.Count == 0 || Col.Count == V.Count)
            && (FN.Count == 0 || FN.Count == F.Count);

        public void Append(Mesh other)
        {
            if (other == null) return;
            int offset = V.Count;
            // keep the per-vertex lists aligned when only one side has them
            if (other.N.Count > 0 && N.Count < V.Count) ComputeVertexNormals();
            if (other.Col.Count > 0 && Col.Count < V.Count) while (Col.Count < V.Count) Col.Add(Color.Empty);
            bool hadNormals = N.Count > 0, hadColors = Col.Count > 0, hadFaceNormals = FN.Count > 0;
            V.AddRange(other.V);
            foreach (var f in other.F) F.Add(new MeshFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset));
            if (hadNormals || other.N.Count > 0)
            {
                if (other.N.Count == other.V.Count) N.AddRange(other.N);
                else ComputeVertexNormals();
            }
            if (hadColors || other.Col.Count > 0)
            {
                if (other.Col.Count == other.V.Count) Col.AddRange(other.Col);
                else while (Col.Count < V.Count) Col.Add(Color.Empty);
            }
            if (hadFaceNormals || other.FN.Count > 0) ComputeFaceNormalsInternal();
        }

        public void Append(IEnumerable<Mesh> meshes)
        {
            if (meshes == null) return;
            foreach (var m in meshes) Append(m);
        }

        /// <summary>Reverses vertex normals, face normals and/or the winding of the faces.</summary>
        public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
        {
            if (vertexNormals) for (int i = 0; i < N.Count; i++) N[i] = new Vector3f(-N[i].X, -N[i].Y, -N[i].Z);
            if (faceNormals) for (int i = 0; i < FN.Count; i++) FN[i] = new Vector3f(-FN[i].X, -FN[i].Y, -FN[i].Z);
            if (faceOrientation) for (int i = 0; i < F.Count; i++) F[i] = F[i].Flip();
        }

        /// <summary>Drops faces that are not valid and vertices no face uses (with their normals and colours).</summary>
        public bool Compact()
        {
            var keep = F.Where(f => f.IsValid() && f.A < V.Count && f.B < V.Count && f.C < V.Count && f.D < V.Count).ToList();
            bool faceNormalsAligned = FN.Count == F.Count && keep.Count == F.Count;
            var map = new int[V.Count];
            for (int i = 0; i < map.Length; i++) map[i] = -1;
            var nv = new List<Point3f>(); var nn = new List<Vector3f>(); var nc = new List<Color>();
            int Use(int i)
            {
                if (map[i] < 0)
                {
                    map[i] = nv.Count; nv.Add(V[i]);
                    if (N.Count == V.Count) nn.Add(N[i]);
                    if (Col.Count == V.Count) nc.Add(Col[i]);
                }
                return map[i];
            }
            // renumber in the vertices' own order
            var used = new SortedSet<int>();
            foreach (var f in keep) { used.Add(f.A); used.Add(f.B); used.Add(f.C); used.Add(f.D); }
            foreach (var i in used) Use(i);
            var nf = keep.Select(f => new MeshFace(map[f.A], map[f.B], map[f.C], map[f.D])).ToList();
            V.Clear(); V.AddRange(nv);
            F.Clear(); F.AddRange(nf);
            N.Clear(); N.AddRange(nn);
            Col.Clear(); Col.AddRange(nc);
            if (!faceNormalsAligned) { FN.Clear(); }
            return true;
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < V.Count; i++) V[i] = (Point3f)xform.Apply((Point3d)V[i]);
            for (int i = 0; i < N.Count; i++) N[i] = (Vector3f)xform.ApplyUnit(N[i]);
            for (int i = 0; i < FN.Count; i++) FN[i] = (Vector3f)xform.ApplyUnit(FN[i]);
            return true;
        }

        public Mesh DuplicateMesh()
        {
            var m = new Mesh();
            m.V.AddRange(V); m.F.AddRange(F); m.N.AddRange(N); m.FN.AddRange(FN); m.Col.AddRange(Col);
            return m;
        }

        internal override GeometryBase Duplicate() => DuplicateMesh();


        /// <summary>Unit normal of face i (a quad's normal is the cross product of its diagonals).</summary>
        internal Vector3d FaceNormal(int i)
        {
            var f = F[i];
            Point3d a = V[f.A], b = V[f.B], c = V[f.C], d = V[f.D];
            var n = f.IsTriangle ? Vector3d.CrossProduct(b - a, c - a) : Vector3d.CrossProduct(c - a, d - b);
            n.Unitize();
            return n;
        }

        /// <summary>Area of face i (a quad as the two triangles A-B-C and A-C-D).</summary>
        internal double FaceArea(int i)
        {
            var f = F[i];
            Point3d a = V[f.A], b = V[f.B], c = V[f.C], d = V[f.D];
            double area = 0.5 * Vector3d.CrossProduct(b - a, c - a).Length;
            if (f.IsQuad) area += 0.5 * Vector3d.CrossProduct(c - a, d - a).Length;
            return area;
        }

        internal void ComputeFaceNormalsInternal()
        {
            FN.Clear();
            for (int i = 0; i < F.Count; i++) FN.Add((Vector3f)FaceNormal(i));
        }

        /// <summary>Vertex normals: the area-weighted mean of the normals of the faces around each vertex.</summary>
        internal void ComputeVertexNormals()
        {
            var acc = new Vector3d[V.Count];
            for (int i = 0; i < F.Count; i++)
            {
                var f = F[i];
                if (f.A >= V.Count || f.B >= V.Count || f.C >= V.Count || f.D >= V.Count) continue;
                var n = FaceNormal(i) * FaceArea(i);
                acc[f.A] += n; acc[f.B] += n; acc[f.C] += n;
                if (f.IsQuad) acc[f.D] += n;
            }
            N.Clear();
            foreach (var v in acc) { var u = v; u.Unitize(); N.Add((Vector3f)u); }
        }

        /// <summary>Meshes of the brep's faces, one mesh per face.</summary>
        public static Mesh[] CreateFromBrep(Brep brep) => CreateFromBrep(brep, MeshingParameters.Default);

        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters)
        {
            if (brep == null) return null;
            var mp = meshingParameters ?? MeshingParameters.Default;
            var result = new List<Mesh>();
            foreach (var face in brep.FaceList)
            {
                var m = face.ToMesh(mp);
                m.ComputeVertexNormals();
                m.ComputeFaceNormalsInternal();
                result.Add(m);
            }
            return result.ToArray();
        }

        public static Mesh CreateFromCurvePipe(Curve curve, double radius, int segments, int accuracy, MeshPipeCapStyle capType, bool faceted) =>
            CreateFromCurvePipe(curve, radius, segments, accuracy, capType, faceted, null);

        public static Mesh CreateFromCurvePipe(Curve curve, double radius, int segments, int accuracy, MeshPipeCapStyle capType) =>
            CreateFromCurvePipe(curve, radius, segments, accuracy, capType, true, null);

        /// <summary>A tube of the given radius around the curve: rings of `segments` vertices at stations along it
        /// (the ends of line pieces; steps along arcs, finer for a higher accuracy), each ring turned with the
        /// curve's tangent (parallel transport), joined by quads. The project only asks for open ends (MeshPipeCapStyle.None).</summary>
        public static Mesh CreateFromCurvePipe(Curve curve, double radius, int segments, int accuracy, MeshPipeCapStyle capType, bool faceted, IEnumerable<Interval> intervals)
        {
            // capType, faceted and intervals are never read here, so every tube has open ends and
            // follows the whole curve; RhinoCommon's MeshPipeCapStyle has further styles that
            // close the ends.
            if (curve == null || !(radius > 0) || segments < 3) return null;
            // stations: (point, unit tangent)
            var pts = new List<Point3d>(); var tans = new List<Vector3d>();
            int arcSteps = Math.Max(1, Math.Min(100, accuracy));
            foreach (var piece in curve.Pieces)
            {
                int n = piece is ArcPiece ap ? Math.Max(2, (int)Math.Ceiling(Math.Abs(ap.Arc.Angle) / (Math.PI / 4) * (1 + arcSteps / 10.0))) : 1;
                for (int i = 0; i <= n; i++)
                {
                    if (pts.Count > 0 && i == 0)
                    {
                        // a corner between pieces: one ring along the mean tangent
                        var t = piece.Derivative(0); t.Unitize();
                        var m = tans[tans.Count - 1] + t; if (m.Unitize()) tans[tans.Count - 1] = m;
                        continue;
                    }
                    double u = (double)i / n;
                    var d = piece.Derivative(u); d.Unitize();
                    pts.Add(piece.At(u)); tans.Add(d);
                }
            }
            bool closed = curve.IsClosed;
            if (closed && pts.Count > 2)
            {
                pts.RemoveAt(pts.Count - 1);
                var m = tans[0] + tans[tans.Count - 1]; tans.RemoveAt(tans.Count - 1);
                if (m.Unitize()) tans[0] = m;
            }
            var mesh = new Mesh();
            var x = new Vector3d(); x.PerpendicularTo(tans[0]);
            for (int s = 0; s < pts.Count; s++)
            {
                if (s > 0)
                {
                    // carry the frame from the previous tangent to this one
                    x = Geometry.Transform.Rotation(tans[s - 1], tans[s], Point3d.Origin).Apply(x);
                    x = x - (x * tans[s]) * tans[s]; x.Unitize();
                }
                var y = Vector3d.CrossProduct(tans[s], x);
                for (int k = 0; k < segments; k++)
                {
                    double a = 2 * Math.PI * k / segments;
                    mesh.Vertices.Add(pts[s] + radius * (Math.Cos(a) * x + Math.Sin(a) * y));
                }
            }
            int rings = pts.Count, last = closed ? rings : rings - 1;
            for (int s = 0; s < last; s++)
            {
                int r0 = s * segments, r1 = ((s + 1) % rings) * segments;
                for (int k = 0; k < segments; k++)
                {
                    int k1 = (k + 1) % segments;
                    mesh.Faces.AddFace(r0 + k, r0 + k1, r1 + k1, r1 + k);
                }
            }
            mesh.ComputeVertexNormals();
            mesh.ComputeFaceNormalsInternal();
            return mesh;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class MeshVertexList
    {
        private readonly Mesh mesh;
        internal MeshVertexList(Mesh mesh) { this.mesh = mesh; }

        public int Count => mesh.V.Count;
        /// <summary>
        /// Get-only in this stub; RhinoCommon's vertex list indexer can also replace a vertex.
        /// </summary>
        public Point3f this[int index] => mesh.V[index];

        public int Add(Point3d vertex) { mesh.V.Add((Point3f)vertex); return mesh.V.Count - 1; }
        public void AddVertices(IEnumerable<Point3d> vertices) { foreach (var p in vertices) Add(p); }
        public Point3d[] ToPoint3dArray() => mesh.V.Select(p => (Point3d)p).ToArray();
    }

    public class MeshFaceList
    {
        private readonly Mesh mesh;
        internal MeshFaceList(Mesh mesh) { this.mesh = mesh; }

        public int Count => mesh.F.Count;
        /// <summary>
        /// Get-only in this stub; RhinoCommon's face list indexer can also replace a face.
        /// </summary>
        public MeshFace this[int index] => mesh.F[index];

        public int AddFace(MeshFace face) { mesh.F.Add(face); return mesh.F.Count - 1; }
        public int AddFace(int vertex1, int vertex2, int vertex3) => AddFace(new MeshFace(vertex1, vertex2, vertex3));
        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) => AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));
    }

    public class MeshVertexNormalList
    {
        private readonly Mesh mesh;
        internal MeshVertexNormalList(Mesh mesh) { this.mesh = mesh; }
        public bool ComputeNormals() { if (mesh.F.Count == 0) return false; mesh.ComputeVertexNormals(); return true; }
    }

    public class MeshFaceNormalList
    {
        private readonly Mesh mesh;
        internal MeshFaceNormalList(Mesh mesh) { this.mesh = mesh; }
        public bool ComputeFaceNormals() { if (mesh.F.Count == 0) return false; mesh.ComputeFaceNormalsInternal(); return true; }
    }

    public class MeshVertexColorList
    {
        private readonly Mesh mesh;
        internal MeshVertexColorList(Mesh mesh) { this.mesh = mesh; }
        /// <summary>
        /// Get-only in this stub; RhinoCommon's vertex colour indexer can also set a colour.
        /// </summary>
        public Color this[int index] => mesh.Col[index];
        public int Add(Color color) { mesh.Col.Add(color); return mesh.Col.Count - 1; }
        /// <summary>Gives every vertex the same colour.</summary>
        public bool CreateMonotoneMesh(Color baseColor)
        {
            mesh.Col.Clear();
            for (int i = 0; i < mesh.V.Count; i++) mesh.Col.Add(baseColor);
            return true;
        }
    }
}
