/*
 * Steel cross-section with a name, numeric Params, a shape category and ShapeText.
 */
using System.Collections.Generic;

namespace StbImporter.Section.SteelSection
{
    interface ISteelSection
    {
        string Name { get;}
        IReadOnlyList<double> Params { get; }
        SteelSectionCategory Category { get; }
        string ShapeText { get; }
    }
}
