/*
 * Steel beam sections report kind, IsCanti and IsOutIn flags, shape name, a strength list,
 * category, and start and end joint IDs.
 */
using System.Collections.Generic;

namespace StbImporter.Section.SteelBeam
{
    internal interface ISteelBeam : ISection
    {
        string Kind { get; }
        bool IsCanti { get; }
        bool IsOutIn { get; }
        string Shape { get; }
        IReadOnlyList<string> Strength { get; }
        SteelBeamCategory SteelBeamCategory { get; }
        int StartJointID { get; }
        int EndJointID { get; }
    }
}
