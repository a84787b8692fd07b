/*
 * Steel brace sections repeat the ISection identity members without extending ISection, and add
 * orientation, two joint IDs, shape and strengths.
 */
using System.Collections.Generic;

namespace StbImporter.Section.SteelBrace
{
    interface ISteelBrace
    {
        int ID { get; }
        string GUID { get; }
        string Name { get; }
        string Floor { get; }
        KindBrace Kind { get; }
        int JointIDStart { get; }
        int JointIDEnd { get; }
        string Shape { get; }
        IReadOnlyList<string> Strength { get; }
    }
}
