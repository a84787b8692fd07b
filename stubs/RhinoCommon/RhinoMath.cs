// Stand-in for RhinoCommon's Rhino.RhinoMath, written from the project's calls
// (the project names it in `using static Rhino.RhinoMath;`; the geometry here uses its constants).
namespace Rhino
{
    public static class RhinoMath
    {
        internal const double UnsetValue = -1.23432101234321E+308;
        public const double ZeroTolerance = 2.3283064365386963e-10;
        internal const double SqrtEpsilon = 1.490116119385000000e-8;

        internal static bool IsValidDouble(double x) => x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x);
    }
}
