/*
 * Holds a built-up H steel shape as a name and a 10-slot parameter list with A, B, t1 and t2 in
 * slots 0 to 3 and zeros after. ShapeText "H" matches RollH, so only Category separates them.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class BuildH : ISteelSection
    {
        public string ShapeText { get; } = "H";


        public BuildH(string name, double a, double b, double t1, double t2)
        {
            Category = SteelSectionCategory.BuildH;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = a;
            ps[1] = b;
            ps[2] = t1;
            ps[3] = t2;
            Params = ps;
        }   

        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
