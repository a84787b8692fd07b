/*
 * Identity, floor and category for section types, and ThicknessList branches on SectionCategory.
 */
namespace StbImporter.Section
{
    interface ISection
    {
        int ID { get; }
        string GUID { get; }
        string Name { get; }
        string Floor { get; }
        SectionCategory SectionCategory { get; }
    }
}
