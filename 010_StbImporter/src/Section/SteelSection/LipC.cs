/*
 * Holds a lipped channel steel shape whose 10-slot parameter list stores H, A, C and t in slots 0
 * to 3 and zeros after. ShapeText "C" is also used by RollC.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class LipC : ISteelSection
    {
        public string ShapeText { get; } = "C";


        public LipC(string name, double h, double a, double c, double t)
        {
            Category = SteelSectionCategory.LipC;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = h;
            ps[1] = a;
            ps[2] = c;
            ps[3] = t;
            Params = ps;
        }
        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
