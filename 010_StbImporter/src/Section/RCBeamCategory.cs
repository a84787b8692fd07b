/*
 * Straight, taper or haunch beam shape returned by IRCBeam.Type.
 */
namespace StbImporter.Section
{
    public enum RCBeamCategory
    {
        Straight,
        Taper,
        Haunch
    }
}
