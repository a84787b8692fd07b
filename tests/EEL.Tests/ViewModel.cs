using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EEL.Tests
{
    /// <summary>
    /// The tiny portal the view and form tests share: columns C1 on x = 0 and x = 4 (3 m, group "col"), beam G1 on top
    /// (group "beam"), both H sections of steel M1, fixed feet, 10 kN along X at the top of the first column in case EX.
    /// Beam Element → Assemble, begun behind the licence check.
    /// </summary>
    internal static class ViewModel
    {
        public static Point3d P(double x, double y, double z) => new Point3d(x, y, z);

        public static readonly Line Column1 = new Line(P(0, 0, 0), P(0, 0, 3)), Column2 = new Line(P(4, 0, 0), P(4, 0, 3)), Beam = new Line(P(0, 0, 3), P(4, 0, 3));

        public static AssembleComponent Assemble(Host host)
        {
            var columns = Frame.Beam(host, "C1", Column1, Column2);
            host.Give(columns, 15, "col");
            var beam = Frame.Beam(host, "G1", Beam);
            host.Give(beam, 15, "beam");
            var assemble = Frame.Assemble(host, new GH_Component[] { columns, beam },
                new[] { "C1,H,200,200,8,12,0,0,0,0,0,0,0,1,M1,H-200x200", "G1,H,400,200,8,13,0,0,0,0,0,0,0,0,M1,H-400x200" }, null,
                new GH_Component[] { Frame.Support(host, new[] { P(0, 0, 0), P(4, 0, 0) }, true, true, true, true, true, true) },
                Frame.PointLoad(host, P(0, 0, 3), "EX", 10, 0, 0));
            host.Give(assemble, 3, "Steel,M1,205000,0.3,0.000012,77,7.85,235,235,235,135");
            return assemble;
        }
    }
}
