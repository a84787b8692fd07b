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
            var columns = host.Add<BeamElementComponent>();
            host.Give(columns, 0, Column1, Column2);
            host.Give(columns, 1, "C1");
            host.Give(columns, 2, "M1");
            host.Give(columns, 15, "col");
            var beam = host.Add<BeamElementComponent>();
            host.Give(beam, 0, Beam);
            host.Give(beam, 1, "G1");
            host.Give(beam, 2, "M1");
            host.Give(beam, 15, "beam");
            var feet = host.Add<BoundaryComponent>();
            host.Give(feet, 0, P(0, 0, 0), P(4, 0, 0));
            for (int i = 1; i <= 6; i++) host.Give(feet, i, true);
            var load = host.Add<PointLoadComponent>();
            host.Give(load, 0, P(0, 0, 3));
            host.Give(load, 1, 10.0);
            host.Give(load, 7, "EX");

            var assemble = host.Add<AssembleComponent>();
            assemble.CurrentLicenseStatus = new LicenseStatus { HasLicenseStatus = true, IsAvailableAssembleComponent = true, IsAvailableSolverComponent = true };
            host.Wire(columns, 0, assemble, 0);
            host.Wire(beam, 0, assemble, 0);
            host.Give(assemble, 1, "C1,H,200,200,8,12,0,0,0,0,0,0,0,1,M1,H-200x200", "G1,H,400,200,8,13,0,0,0,0,0,0,0,0,M1,H-400x200");
            host.Give(assemble, 3, "Steel,M1,205000,0.3,0.000012,77,7.85,235,235,235,135");
            host.Wire(feet, 0, assemble, 4);
            host.Wire(load, 0, assemble, 5);
            return assemble;
        }
    }
}
