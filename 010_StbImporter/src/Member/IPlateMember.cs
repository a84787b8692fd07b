/*
 * Plate members add an ordered list of node IDs and a list of offsets.
 */
using StbImporter.Model;
using System.Collections.Generic;

namespace StbImporter.Member
{
    internal interface IPlateMember : IMember
    {
        IReadOnlyList<int> NodeIdOrder { get; }
        IReadOnlyList<Offset> Offsets { get; }
    }
}
