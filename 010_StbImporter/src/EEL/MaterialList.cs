/*
 * Declares an empty class in the StbImporter.EEL namespace that has no members or behavior.
 */
namespace StbImporter.EEL
{
    class MaterialList
    {
    }
}
