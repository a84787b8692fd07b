// Stand-in for RhinoCommon's Rhino.Geometry.Plane, written from the project's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public enum PlaneFitResult { Success = 0, Inclined = 1, Failure = -1 }

    public struct Plane
    {
        /// <summary>Plane through origin; X along xDirection, Y the part of yDirection perpendicular to X, Z = X x Y.</summary>
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            var x = xDirection; x.Unitize();
            var y = yDirection - (yDirection * x) * x; y.Unitize();
            Origin = origin; XAxis = x; YAxis = y; ZAxis = Vector3d.CrossProduct(x, y);
        }

        /// <summary>Plane through origin with the given normal; X is any unit vector perpendicular to it.</summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            var z = normal; z.Unitize();
            var x = new Vector3d(); x.PerpendicularTo(z);
            Origin = origin; XAxis = x; YAxis = Vector3d.CrossProduct(z, x); ZAxis = z;
        }

        /// <summary>Plane through three points: origin, a point on the X axis and a point in the plane.</summary>
        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }


        public static Plane WorldXY => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.XAxis, YAxis = Vector3d.YAxis, ZAxis = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.YAxis, YAxis = Vector3d.ZAxis, ZAxis = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.ZAxis, YAxis = Vector3d.XAxis, ZAxis = Vector3d.YAxis };
        public static Plane Unset => new Plane { Origin = Point3d.Unset, XAxis = Vector3d.Unset, YAxis = Vector3d.Unset, ZAxis = Vector3d.Unset };

        /// <summary>True when the origin is set and the axes are an orthonormal right-handed frame.</summary>
        public bool IsValid
        {
            get
            {
                if (!Origin.IsValid || !XAxis.IsValid || !YAxis.IsValid || !ZAxis.IsValid) return false;
                const double tol = 1e-8;
                return Math.Abs(XAxis.Length - 1) < tol && Math.Abs(YAxis.Length - 1) < tol && Math.Abs(ZAxis.Length - 1) < tol
                    && Math.Abs(XAxis * YAxis) < tol && Math.Abs(YAxis * ZAxis) < tol && Math.Abs(ZAxis * XAxis) < tol
                    && (Vector3d.CrossProduct(XAxis, YAxis) - ZAxis).Length < 1e-6;
            }
        }

        internal Point3d PointAt(double u, double v) => Origin + u * XAxis + v * YAxis;
        internal Point3d PointAt(double u, double v, double w) => Origin + u * XAxis + v * YAxis + w * ZAxis;

        internal double DistanceTo(Point3d testPoint) => (testPoint - Origin) * ZAxis;

        /// <summary>Coordinates of ptSample in this plane's frame: (along X, along Y, distance along Z).</summary>
        public bool RemapToPlaneSpace(Point3d ptSample, out Point3d ptPlane)
        {
            var d = ptSample - Origin;
            ptPlane = new Point3d(d * XAxis, d * YAxis, d * ZAxis);
            return true;
        }

        /// <summary>Rotates the plane's axes by angle (radians) about axis, through the origin.</summary>
        public bool Rotate(double angle, Vector3d axis) => Rotate(angle, axis, Origin);

        private bool Rotate(double angle, Vector3d axis, Point3d centerOfRotation) =>
            Transform(Geometry.Transform.Rotation(angle, axis, centerOfRotation));

        public bool Translate(Vector3d delta) { Origin += delta; return true; }

        /// <summary>Moves the plane by a rigid transform (axes are re-unitized).</summary>
        internal bool Transform(Transform xform)
        {
            var o = xform.Apply(Origin);
            var x = xform.ApplyUnit(XAxis); var y = xform.ApplyUnit(YAxis);
            var p = new Plane(o, x, y);
            this = p;
            return true;
        }

        /// <summary>Least-squares plane through the points: origin at their centroid, normal along the
        /// direction of least spread (smallest eigenvector of the covariance), X along the largest.</summary>
        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
        {
            plane = Unset;
            var pts = new List<Point3d>(points);
            if (pts.Count < 3) return PlaneFitResult.Failure;
            double cx = 0, cy = 0, cz = 0;
            foreach (var p in pts) { cx += p.X; cy += p.Y; cz += p.Z; }
            cx /= pts.Count; cy /= pts.Count; cz /= pts.Count;
            var a = new double[3, 3];
            foreach (var p in pts)
            {
                double[] d = { p.X - cx, p.Y - cy, p.Z - cz };
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++) a[i, j] += d[i] * d[j];
            }
            SymmetricEigen3(a, out var values, out var vectors);
            // order eigenvalues: largest -> X, middle -> Y, smallest -> normal
            int[] idx = { 0, 1, 2 };
            Array.Sort(idx, (i, j) => values[j].CompareTo(values[i]));
            if (values[idx[1]] <= 1e-12 * Math.Max(1.0, values[idx[0]])) return PlaneFitResult.Failure;
            var x = new Vector3d(vectors[0, idx[0]], vectors[1, idx[0]], vectors[2, idx[0]]);
            var n = new Vector3d(vectors[0, idx[2]], vectors[1, idx[2]], vectors[2, idx[2]]);
            x.Unitize(); n.Unitize();
            var y = Vector3d.CrossProduct(n, x);
            plane = new Plane(new Point3d(cx, cy, cz), x, y);
            // Success when every point lies on the fitted plane; Inclined when the fit only approximates them.
            double size = Math.Sqrt(values[idx[0]] / pts.Count), dev = 0;
            foreach (var p in pts) dev = Math.Max(dev, Math.Abs(plane.DistanceTo(p)));
            return dev <= RhinoMath.SqrtEpsilon * Math.Max(1.0, size) ? PlaneFitResult.Success : PlaneFitResult.Inclined;
        }

        /// <summary>Jacobi eigen-decomposition of a symmetric 3x3 matrix; eigenvectors are the columns of vectors.</summary>
        internal static void SymmetricEigen3(double[,] a0, out double[] values, out double[,] vectors)
        {
            var a = (double[,])a0.Clone();
            var v = new double[3, 3] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = Math.Abs(a[0, 1]) + Math.Abs(a[0, 2]) + Math.Abs(a[1, 2]);
                if (off < 1e-15) break;
                for (int p = 0; p < 2; p++)
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (Math.Abs(a[p, q]) < 1e-300) continue;
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        if (theta == 0) t = 1;
                        double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = c * akp - s * akq; a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk; a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq; v[k, q] = s * vkp + c * vkq;
                        }
                    }
            }
            values = new[] { a[0, 0], a[1, 1], a[2, 2] };
            vectors = v;
        }

    }
}
