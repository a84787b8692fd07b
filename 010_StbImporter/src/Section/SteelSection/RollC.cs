/*
 * Holds a rolled channel steel shape with A, B, t1, t2, r1 and r2 in slots 0 to 5 of a 10-slot
 * list, leaving slots 6 to 9 at 0. ShapeText "C" is shared with LipC.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class RollC : ISteelSection
    {
        public string ShapeText { get;} = "C";

        public RollC(string name, double a, double b, double t1, double t2, double r1, double r2)
        {
            Category = SteelSectionCategory.RollC;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = a;
            ps[1] = b;
            ps[2] = t1;
            ps[3] = t2;
            ps[4] = r1;
            ps[5] = r2;
            Params = ps;
        }
        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
