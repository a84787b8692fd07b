/*
 * Tests whether two points, or two segments in either direction, coincide within a per-axis
 * tolerance; each segment test reduces to four point comparisons.
 */
using System;
using Rhino.Geometry;

namespace EEL
{
    internal sealed class EelGeometry
    {
        public static bool IsDuplicatedLines(Line line1, Line line2, double e)
        {
            // 2本の線分について始点・終端の座標が同じか
            bool isStartOnStart = IsDuplicatedPoints(line1.From, line2.From, e);
            bool isEndOnEnd = IsDuplicatedPoints(line1.To, line2.To, e);

            // 180°あべこべな
            bool isStartOnEnd = IsDuplicatedPoints(line1.From, line2.To, e);
            bool isEndOnStart = IsDuplicatedPoints(line1.To, line2.From, e);

            // Reversed segments count as duplicates, so a segment from A to B matches one from B
            // to A.
            return (isStartOnStart && isEndOnEnd) || (isStartOnEnd && isEndOnStart);
        }

        public static bool IsDuplicatedPoints(Point3d pti, Point3d ptj, double e)
        {
            bool result = false;

            // Each axis difference must be strictly below e, so this is a box test. With e of
            // 0.001, a difference of exactly 0.001 fails, and an e at or below zero never matches.
            if (Math.Abs(pti.X - ptj.X) < e &&
                Math.Abs(pti.Y - ptj.Y) < e &&
                Math.Abs(pti.Z - ptj.Z) < e)
            {
                result = true;
            }

            return result;
        }
    }
}
