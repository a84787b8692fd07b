/*
 * Holds a pipe steel shape as a name with D in slot 0 and t in slot 1 of a 10-slot parameter list.
 * The remaining eight slots are left at 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class Pipe : ISteelSection
    {

        public string ShapeText { get; } = "P";


        public Pipe(string name, double d, double t)
        {
            Category = SteelSectionCategory.Pipe;
            Name = name;
            List<double> ps = Enumerable.Repeat(0.0, 10).ToList();
            ps[0] = d;
            ps[1] = t;
            Params = ps;
        }             
        public string Name { get; }
        public IReadOnlyList<double> Params { get; }
        public SteelSectionCategory Category { get; }
    }
}
