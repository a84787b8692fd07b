/*
 * Splits a list of points into a selected list and a not-selected list using one test chosen by
 * the constructor. The test is one of three: the point lies on a surface, one coordinate equals
 * one of several values within a threshold, or one coordinate falls inside one of several
 * intervals. Solve walks the points once, in input order, and sends each through IsSelected.
 * IsSelected calls the static test for the mode, and the value and interval tests both read the
 * coordinate through Coordinate. A point that matches any one of the given values, intervals or
 * surfaces is selected.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace EEL
{
    /// <summary>
    /// Splits points into those on the X/Y/Z = value planes, on the surfaces, or within the X/Y/Z
    /// ranges (by the select type), and the rest. Input order is kept in both lists.
    /// </summary>
    internal sealed class PointSelecter
    {
        private readonly List<Point3d> points;
        private readonly PointSelectType selectType;
        /// <summary>
        /// Starts empty and is replaced only by the values constructor, so the other modes never
        /// match a value here.
        /// </summary>
        private readonly List<double> values = new List<double>();
        private readonly List<Interval> intervals = new List<Interval>();
        private readonly List<Surface> surfaces = new List<Surface>();

        public List<Point3d> SelectedPoints { get; } = new List<Point3d>();
        public List<Point3d> NotSelectedPoints { get; } = new List<Point3d>();

        public PointSelecter(List<Point3d> points, List<Surface> surfaces)
        {
            this.points = points;
            // The surface constructor always sets the Surface mode. The other two take the mode
            // from the caller, so the mode must match the list passed: X, Y and Z read only
            // values, and the Range modes read only intervals.
            this.selectType = PointSelectType.Surface;
            this.surfaces = surfaces;
        }

        public PointSelecter(List<Point3d> points, PointSelectType selectType, List<double> values)
        {
            this.points = points;
            this.selectType = selectType;
            this.values = values;
        }

        public PointSelecter(List<Point3d> points, PointSelectType selectType, List<Interval> intervals)
        {
            this.points = points;
            this.selectType = selectType;
            this.intervals = intervals;
        }

        public void Solve()
        {
            // Clearing first lets Solve run again without duplicating points from an earlier call.
            SelectedPoints.Clear();
            NotSelectedPoints.Clear();
            foreach (var point in points)
            {
                if (IsSelected(point)) { SelectedPoints.Add(point); }
                else { NotSelectedPoints.Add(point); }
            }
        }

        private bool IsSelected(Point3d point)
        {
            switch (selectType)
            {
                case PointSelectType.Surface:
                    // Exists returns false on an empty list, so with no surfaces every point goes
                    // to NotSelectedPoints.
                    return surfaces.Exists(s => IsOnSurface(point, s));
                case PointSelectType.X:
                case PointSelectType.Y:
                case PointSelectType.Z:
                    return values.Exists(v => IsOnValue(point, selectType, v));
                default:
                    // Every mode other than Surface, X, Y and Z lands here, which covers the Range
                    // modes.
                    return intervals.Exists(d => IsInInterval(point, selectType, d));
            }
        }

        /// <summary>
        /// X, Y and Z take the coordinate; so do RangeX, RangeY and RangeZ.
        /// </summary>
        internal static double Coordinate(Point3d point, PointSelectType selectType)
        {
            switch (selectType)
            {
                case PointSelectType.X: case PointSelectType.RangeX: return point.X;
                case PointSelectType.Y: case PointSelectType.RangeY: return point.Y;
                // The default branch also catches Z, RangeZ and any other mode, such as Surface.
                default: return point.Z;
            }
        }

        internal static bool IsOnValue(Point3d point, PointSelectType selectType, double value)
        {
            // The comparison is strict. With value 3 and a threshold t, a point at 3 + t/2 is
            // selected, but a point exactly t away is not.
            return Math.Abs(Coordinate(point, selectType) - value) < Constants.DuplicateJudgeDefaultThreshold;
        }

        /// <summary>
        /// Both ends of the domain count, whichever way it runs.
        /// </summary>
        internal static bool IsInInterval(Point3d point, PointSelectType selectType, Interval interval)
        {
            double c = Coordinate(point, selectType);
            double tolerance = Constants.ToleranceToJudgeIncludeInterval;
            // Example: the interval (5, 2) gives min 2 and max 5, so c is accepted in [2 −
            // tolerance, 5 + tolerance].
            return c >= Math.Min(interval[0], interval[1]) - tolerance && c <= Math.Max(interval[0], interval[1]) + tolerance;
        }

        internal static bool IsOnSurface(Point3d point, Surface surface)
        {
            // When the closest-point search fails, the point counts as not on that surface, and
            // Exists moves on to the next surface.
            if (!surface.ClosestPoint(point, out double u, out double v)) { return false; }
            // Measures the gap between the point and its projection on the surface, using the same
            // threshold as IsOnValue.
            return surface.PointAt(u, v).DistanceTo(point) < Constants.DuplicateJudgeDefaultThreshold;
        }
    }
}
