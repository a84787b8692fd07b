/*
 * Holds a rolled box steel shape whose single thickness t goes to slot 2 and r to slot 3. Slot 3
 * therefore means r here but t2 in BuildBox, which shares ShapeText "B".
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class RollBox : ISteelSection
    {

        public string ShapeText { get; } = "B";

        public RollBox(string name, double a, double b, double t, double r)
        {
            Category = SteelSectionCategory.RollBox;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = a;
            ps[1] = b;
            ps[2] = t;
            ps[3] = r;
            Params = ps;
        }
        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
