/*
 * Reads a straight deck slab section from one XML element: its id, name, product type and depth
 * are required, while guid, floor and concrete strength fall back to defaults.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Section.DeckSlab
{
    internal class Straight : IDeckSlab
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string StrengthConcrete { get; }

        public ProductType ProductType { get; }

        public double Depth { get; }

        /// <summary>
        /// The constructor always reassigns Floor, so this initializer is replaced on every
        /// instance.
        /// </summary>
        public string Floor { get; } = string.Empty;

        public SectionCategory SectionCategory { get; } = SectionCategory.DeckSlab;

        public Straight(XElement xElement)
        {
            this.ID = int.Parse(xElement.Attribute("id").Value);
            this.Name = xElement.Attribute("name").Value;
            // Only the exact, case-sensitive value "FLAT" maps to Flat. Any other value becomes
            // Composite. A missing product_type throws.
            this.ProductType = xElement.Attribute("product_type").Value == "FLAT" ? ProductType.Flat : ProductType.Composite;
            // Depth sits two levels down, under StbSecFigureSlabDeck then StbSecSlabDeckStraight,
            // and either element missing throws NullReferenceException.
            this.Depth = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureSlabDeck").Element(XmlUtil.STBNameSpace + "StbSecSlabDeckStraight").Attribute("depth").Value, CultureInfo.InvariantCulture);
            this.GUID = xElement.Attribute("guid") is { } a ? a.Value : string.Empty;
            this.Floor = xElement.Attribute("floor") is { } f ? f.Value : string.Empty;
            // Falls back to the text "Fc" rather than empty, the same default the RC beam section
            // uses.
            this.StrengthConcrete = xElement.Attribute("strength_concrete") is { } b ? b.Value : "Fc";
        }
    }
}
