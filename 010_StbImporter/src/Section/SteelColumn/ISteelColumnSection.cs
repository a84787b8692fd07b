/*
 * Column base type text together with top and bottom joint IDs.
 */
namespace StbImporter.Section.SteelColumn
{
    interface ISteelColumnSection
    {
        string Basetype { get; }
        int TopJointID { get; }
        int BottomJointID { get; }
    }
}
