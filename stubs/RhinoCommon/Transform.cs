// Stand-in for RhinoCommon's Rhino.Geometry.Transform (a 4x4 affine matrix), written from the project's calls.
using System;

namespace Rhino.Geometry
{
    /// <summary>
    /// The stub treats a default Transform as the identity. In RhinoCommon a default Transform is
    /// an all-zero matrix, and only Transform.Identity gives the identity.
    /// </summary>
    public struct Transform
    {
        private double[] m; // row-major 4x4, null means identity

        internal static Transform Identity => new Transform();

        public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);

        internal static Transform Translation(double dx, double dy, double dz)
        {
            var t = Identity; t.m = new double[] { 1, 0, 0, dx, 0, 1, 0, dy, 0, 0, 1, dz, 0, 0, 0, 1 };
            return t;
        }

        /// <summary>Uniform scale about an anchor point.</summary>
        public static Transform Scale(Point3d anchor, double scaleFactor)
        {
            double s = scaleFactor;
            var t = Identity;
            t.m = new double[] { s, 0, 0, anchor.X * (1 - s), 0, s, 0, anchor.Y * (1 - s), 0, 0, s, anchor.Z * (1 - s), 0, 0, 0, 1 };
            return t;
        }

        /// <summary>Rotation by angle (radians, right hand rule) about the axis through center (Rodrigues' formula).</summary>
        public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            var a = rotationAxis;
            if (!a.Unitize()) return Identity;
            double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians), t = 1 - c;
            double x = a.X, y = a.Y, z = a.Z;
            double r00 = t * x * x + c, r01 = t * x * y - s * z, r02 = t * x * z + s * y;
            double r10 = t * x * y + s * z, r11 = t * y * y + c, r12 = t * y * z - s * x;
            double r20 = t * x * z - s * y, r21 = t * y * z + s * x, r22 = t * z * z + c;
            double px = rotationCenter.X, py = rotationCenter.Y, pz = rotationCenter.Z;
            var xf = Identity;
            xf.m = new double[]
            {
                r00, r01, r02, px - (r00 * px + r01 * py + r02 * pz),
                r10, r11, r12, py - (r10 * px + r11 * py + r12 * pz),
                r20, r21, r22, pz - (r20 * px + r21 * py + r22 * pz),
                0, 0, 0, 1
            };
            return xf;
        }

        /// <summary>Rotation that turns startDirection into endDirection about center.</summary>
        internal static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d rotationCenter)
        {
            var a = startDirection; var b = endDirection;
            if (!a.Unitize() || !b.Unitize()) return Identity;
            var axis = Vector3d.CrossProduct(a, b);
            double angle = Vector3d.VectorAngle(a, b);
            if (axis.Length < 1e-12)
            {
                if (a * b > 0) return Identity;
                axis.PerpendicularTo(a);
            }
            return Rotation(angle, axis, rotationCenter);
        }

        internal Point3d Apply(Point3d p)
        {
            if (m == null) return p;
            double w = m[12] * p.X + m[13] * p.Y + m[14] * p.Z + m[15];
            if (w == 0) w = 1;
            return new Point3d(
                (m[0] * p.X + m[1] * p.Y + m[2] * p.Z + m[3]) / w,
                (m[4] * p.X + m[5] * p.Y + m[6] * p.Z + m[7]) / w,
                (m[8] * p.X + m[9] * p.Y + m[10] * p.Z + m[11]) / w);
        }

        internal Vector3d Apply(Vector3d v)
        {
            if (m == null) return v;
            return new Vector3d(
                m[0] * v.X + m[1] * v.Y + m[2] * v.Z,
                m[4] * v.X + m[5] * v.Y + m[6] * v.Z,
                m[8] * v.X + m[9] * v.Y + m[10] * v.Z);
        }

        /// <summary>Applies the transform to a unit direction and unitizes the result (for normals of rigid motions).</summary>
        internal Vector3d ApplyUnit(Vector3d v)
        {
            var r = Apply(v); r.Unitize(); return r;
        }
    }
}
