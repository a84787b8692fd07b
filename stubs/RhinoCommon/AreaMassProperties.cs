// Stand-in for RhinoCommon's Rhino.Geometry.AreaMassProperties, written from the project's calls.
using System;

namespace Rhino.Geometry
{
    public class AreaMassProperties : IDisposable
    {
        private AreaMassProperties(double area) { Area = area; }

        public double Area { get; }

        /// <summary>Area of the mesh (the sum of its faces; a quad as two triangles).</summary>
        public static AreaMassProperties Compute(Mesh mesh)
        {
            if (mesh == null || mesh.F.Count == 0) return null;
            double total = 0;
            for (int i = 0; i < mesh.F.Count; i++)
            {
                var f = mesh.F[i];
                Point3d a = mesh.V[f.A], b = mesh.V[f.B], cc = mesh.V[f.C], d = mesh.V[f.D];
                void Tri(Point3d p, Point3d q, Point3d r)
                {
                    total += 0.5 * Vector3d.CrossProduct(q - p, r - p).Length;
                }
                Tri(a, b, cc);
                if (f.IsQuad) Tri(a, cc, d);
            }
            return new AreaMassProperties(total);
        }

        public void Dispose() { }
    }
}
