/*
 * Holds a rolled L steel section's name and dimensions in a ten-slot Params list: a and b in slots
 * 0 and 1, t1 and t2 in 2 and 3, r1 and r2 in 4 and 5, and slots 6 to 9 stay zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class RollL : ISteelSection
    {
        public string Name { get; }

        public IReadOnlyList<double> Params { get; }

        public SteelSectionCategory Category { get; }

        public string ShapeText { get; } = "L";

        public RollL(string name, double a, double b, double t1, double t2, double r1, double r2)
        {
            Category = SteelSectionCategory.RollL;
            Name = name;
            List<double> @params = Enumerable.Repeat<double>(0.0, 10).ToList();
            @params[0] = a;
            @params[1] = b;
            @params[2] = t1;
            @params[3] = t2;
            @params[4] = r1;
            @params[5] = r2;
            Params = @params;
        }
    }
}
