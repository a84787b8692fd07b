/*
 * Straight, taper or haunch slab shape returned by IRCSlab.Category.
 */
namespace StbImporter.Section
{
    enum RCSlabCategory
    {
        Straight,
        Taper,
        Haunch
    }
}
