// Stand-in for RhinoCommon's Rhino.Geometry.AreaMassProperties, written from the project's calls.
using System;

namespace Rhino.Geometry
{
    public class AreaMassProperties : IDisposable
    {
        private AreaMassProperties(double area, Point3d centroid) { Area = area; Centroid = centroid; }

        public double Area { get; }
        public Point3d Centroid { get; }

        /// <summary>Area of the mesh (the sum of its faces; a quad as two triangles) and its area centroid.</summary>
        public static AreaMassProperties Compute(Mesh mesh)
        {
            if (mesh == null || mesh.F.Count == 0) return null;
            double total = 0; var c = new Vector3d();
            for (int i = 0; i < mesh.F.Count; i++)
            {
                var f = mesh.F[i];
                Point3d a = mesh.V[f.A], b = mesh.V[f.B], cc = mesh.V[f.C], d = mesh.V[f.D];
                void Tri(Point3d p, Point3d q, Point3d r)
                {
                    double area = 0.5 * Vector3d.CrossProduct(q - p, r - p).Length;
                    total += area;
                    c += area * new Vector3d((p.X + q.X + r.X) / 3, (p.Y + q.Y + r.Y) / 3, (p.Z + q.Z + r.Z) / 3);
                }
                Tri(a, b, cc);
                if (f.IsQuad) Tri(a, cc, d);
            }
            return new AreaMassProperties(total, total > 0 ? Point3d.Origin + c / total : Point3d.Unset);
        }

        public void Dispose() { }
    }
}
