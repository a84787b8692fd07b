/*
 * Brace orientation, with Vertical as 0 and Horizontal as 1, returned by ISteelBrace.Kind.
 */
namespace StbImporter.Section
{
    internal enum KindBrace
    {
        Vertical = 0,
        Horizontal = 1,
    }
}
