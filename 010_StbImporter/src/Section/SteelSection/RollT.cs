/*
 * Holds a rolled T steel section's name and dimensions in a ten-slot Params list. a, b, t1, t2 and
 * r fill slots 0 to 4 in that order, and slots 5 to 9 stay zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class RollT : ISteelSection
    {
        public string Name { get; }

        public IReadOnlyList<double> Params { get; }

        public SteelSectionCategory Category { get; }

        public string ShapeText { get; } = "T";

        public RollT(string name, double a, double b, double t1, double t2, double r)
        {
            Category = SteelSectionCategory.RollT;
            Name = name;
            List<double> @params = Enumerable.Repeat<double>(0.0, 10).ToList();
            @params[0] = a;
            @params[1] = b;
            @params[2] = t1;
            @params[3] = t2;
            @params[4] = r;
            Params = @params;
        }
    }
}
