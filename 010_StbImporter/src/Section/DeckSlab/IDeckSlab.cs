/*
 * Deck slab sections add a product type to section and concrete data.
 */
namespace StbImporter.Section.DeckSlab
{
    interface IDeckSlab : ISection, IRC
    {
        ProductType ProductType { get; }
    }
}
