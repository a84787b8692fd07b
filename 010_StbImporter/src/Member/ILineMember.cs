/*
 * Line members add start and end node IDs, a rotation, and X, Y, Z offsets at each end.
 */
namespace StbImporter.Member
{
    internal interface ILineMember : IMember
    {
        int StartNodeID { get; }
        int EndNodeID { get; }
        double Rotate { get; }
        double OffsetStartX { get; }
        double OffsetStartY { get; }
        double OffsetStartZ { get; }
        double OffsetEndX { get; }
        double OffsetEndY { get; }
        double OffsetEndZ { get; }
    }
}
