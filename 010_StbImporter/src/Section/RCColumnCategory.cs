/*
 * Rectangle or circle cross-section returned by IRCColumn.Type.
 */
namespace StbImporter.Section
{
    public enum RCColumnCategory
    {
        Rect,
        Circle
    }
}
