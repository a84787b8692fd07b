/*
 * Steel column sections add kind, a reference-direction flag, a category, a strength list and a
 * shape name to ISection.
 */
using System.Collections.Generic;

namespace StbImporter.Section.SteelColumn
{
    interface ISteelColumn : ISection
    {
        string Kind { get; }
        bool IsReferenceDirection { get; }
        SteelColumnCategory SteelColumnCategory { get; }
        IReadOnlyList<string> Strength { get; }
        string Shape { get; }
    }
}
