/*
 * Holds a flat bar steel shape with B in slot 0 and t in slot 1 of a 10-slot parameter list whose
 * other eight slots stay 0. It is tagged with ShapeText "SB".
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class FlatBar : ISteelSection
    {

        public string ShapeText { get; } = "SB";

        public FlatBar(string name, double b, double t)
        {
            Category = SteelSectionCategory.FlatBar;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = b;
            ps[1] = t;
            Params = ps;
        }
        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
