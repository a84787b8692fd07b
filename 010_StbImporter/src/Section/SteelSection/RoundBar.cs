/*
 * Holds a round steel bar section: its name, and r stored in slot 0 of a ten-slot Params list
 * whose other nine slots stay zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace StbImporter.Section.SteelSection
{
    internal class RoundBar : ISteelSection
    {
        public string Name { get; }

        public IReadOnlyList<double> Params { get; }

        public SteelSectionCategory Category { get; }

        public string ShapeText { get; } = "SR";

        public RoundBar(string name, double r)
        {
            Category = SteelSectionCategory.RoundBar;
            Name = name;
            List<double> @params = Enumerable.Repeat<double>(0.0, 10).ToList();
            @params[0] = r;
            Params = @params;
        }
    }
}
