/*
 * Partitions lines into selected and not-selected by testing both endpoints with PointSelecter
 * against one criterion fixed at construction: surfaces, plane values or intervals. Solve can be
 * called repeatedly, since it rebuilds both result lists each time.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace EEL
{
    /// <summary>
    /// Splits lines into those whose start and end both lie on the same X/Y/Z = value plane, on the
    /// same surface, or within the same X/Y/Z range, and the rest. The point tests are PointSelecter's
    /// (LineSelectType has the same members and values as PointSelectType).
    /// </summary>
    internal sealed class LineSelecter
    {
        private readonly List<Line> lines;
        private readonly PointSelectType selectType;
        /// <summary>
        /// Each constructor fills only the list its mode uses. The others stay empty, so Exists
        /// over them finds nothing.
        /// </summary>
        private readonly List<double> values = new List<double>();
        private readonly List<Interval> intervals = new List<Interval>();
        private readonly List<Surface> surfaces = new List<Surface>();

        public List<Line> SelectedLines { get; } = new List<Line>();
        public List<Line> NotSelectedLines { get; } = new List<Line>();

        public LineSelecter(List<Line> lines, List<Surface> surfaces)
        {
            this.lines = lines;
            this.selectType = PointSelectType.Surface;
            this.surfaces = surfaces;
        }

        public LineSelecter(List<Line> lines, LineSelectType selectType, List<double> values)
        {
            this.lines = lines;
            this.selectType = (PointSelectType)selectType;
            this.values = values;
        }

        public LineSelecter(List<Line> lines, LineSelectType selectType, List<Interval> intervals)
        {
            this.lines = lines;
            this.selectType = (PointSelectType)selectType;
            this.intervals = intervals;
        }

        public void Solve()
        {
            // Clearing first keeps results from piling up across calls. Every line lands in
            // exactly one list.
            SelectedLines.Clear();
            NotSelectedLines.Clear();
            foreach (var line in lines)
            {
                if (IsSelected(line)) { SelectedLines.Add(line); }
                else { NotSelectedLines.Add(line); }
            }
        }

        private bool IsSelected(Line line)
        {
            switch (selectType)
            {
                // With an empty list, no line is selected and all go to NotSelectedLines.
                case PointSelectType.Surface:
                    return surfaces.Exists(s => PointSelecter.IsOnSurface(line.From, s) && PointSelecter.IsOnSurface(line.To, s));
                case PointSelectType.X:
                case PointSelectType.Y:
                case PointSelectType.Z:
                    // Both ends must match the same value. With values {0, 5}, a line from X=0 to
                    // X=5 is not selected, since no single v holds for both ends.
                    return values.Exists(v => PointSelecter.IsOnValue(line.From, selectType, v) && PointSelecter.IsOnValue(line.To, selectType, v));
                // Every mode other than Surface, X, Y and Z uses intervals. Both ends must lie in
                // one interval.
                default:
                    return intervals.Exists(d => PointSelecter.IsInInterval(line.From, selectType, d) && PointSelecter.IsInInterval(line.To, selectType, d));
            }
        }
    }
}
