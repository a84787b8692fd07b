// Stand-in for RhinoCommon's Rhino.Geometry.Interval, written from the project's calls.
using System;

namespace Rhino.Geometry
{
    public struct Interval
    {
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }

        internal double T0 { get; set; }
        internal double T1 { get; set; }

        public double this[int index] => index == 0 ? T0 : index == 1 ? T1 : throw new IndexOutOfRangeException();

        internal static Interval Unset => new Interval(RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        internal double Min => Math.Min(T0, T1);
        internal double Max => Math.Max(T0, T1);
        internal double Mid => 0.5 * (T0 + T1);
        internal double Length => T1 - T0;
        internal bool IsValid => RhinoMath.IsValidDouble(T0) && RhinoMath.IsValidDouble(T1);

        /// <summary>Maps a normalized parameter (0 = T0, 1 = T1) into the interval.</summary>
        internal double ParameterAt(double normalizedParameter) => T0 + normalizedParameter * (T1 - T0);
        /// <summary>Maps a parameter of the interval to its normalized value (T0 = 0, T1 = 1).</summary>
        internal double NormalizedParameterAt(double intervalParameter) =>
            T1 == T0 ? 0.0 : (intervalParameter - T0) / (T1 - T0);

        public override string ToString() => FormattableString.Invariant($"{T0},{T1}");
    }
}
