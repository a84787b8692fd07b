/*
 * Holds a rolled H steel shape: A, B, t1 and t2 fill slots 0 to 3, but r goes to slot 6, leaving
 * slots 4 and 5 at 0. For example, r = 8 gives [A, B, t1, t2, 0, 0, 8, 0, 0, 0].
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class RollH : ISteelSection
    {

        public string ShapeText { get; } = "H";
        public RollH(string name, double a, double b, double t1, double t2, double r)
        {
            Category = SteelSectionCategory.RollH;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = a;
            ps[1] = b;
            ps[2] = t1;
            ps[3] = t2;
            ps[6] = r;
            Params = ps;
        }             
        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
