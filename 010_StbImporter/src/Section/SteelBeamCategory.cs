/*
 * Steel beam section layouts returned by ISteelBeam.SteelBeamCategory.
 */
namespace StbImporter.Section
{
    public enum SteelBeamCategory
    {
        Straight = 0,
        Taper,
        Joint,
        Haunch,
        FiveType
    }
}
