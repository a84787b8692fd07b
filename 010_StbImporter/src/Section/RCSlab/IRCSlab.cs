/*
 * RC slab sections add IsFoundation, IsEathern and IsCanti flags, concrete strength and a slab
 * category.
 */
namespace StbImporter.Section.RCSlab
{
    interface IRCSlab : ISection
    {
        bool IsFoundation { get; }
        bool IsEathern { get; }
        bool IsCanti { get; }
        string StrengthConcrete { get; }
        RCSlabCategory Category { get; }
    }
}
