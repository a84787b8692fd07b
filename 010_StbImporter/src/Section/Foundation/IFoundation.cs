/*
 * Foundation sections combine section identity, concrete strength and a shape category.
 */
namespace StbImporter.Section.Foundation
{
    interface IFoundation : ISection, IRC
    {
        FoundationCategory FoundationCategory { get; }
    }
}
