/*
 * Reads a rectangular RC foundation section from one XML element. The id and name come from the
 * element itself, while the X width, Y width and depth come from the nested
 * StbSecFigureFoundation_RC then StbSecFoundation_RC_Rect element, parsed with the invariant
 * culture. A missing nested element or dimension throws; guid and concrete strength fall back to
 * empty.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Section.Foundation
{
    internal class Rect : IFoundation
    {
        /// <inheritdoc/>
        public int ID { get; }

        /// <inheritdoc/>
        public string GUID { get; }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string Floor { get; }

        /// <inheritdoc/>
        public string StrengthConcrete { get; }

        /// <inheritdoc/>
        public double WidthX { get; }

        /// <inheritdoc/>
        public double WidthY { get; }

        /// <inheritdoc/>
        public double Depth { get; }

        /// <inheritdoc/>
        public FoundationCategory FoundationCategory { get; } = FoundationCategory.Rect;

        /// <inheritdoc/>
        public SectionCategory SectionCategory { get; } = SectionCategory.Foundation;

        public Rect(XElement xElement)
        {
            this.ID = int.Parse(xElement.Attribute("id").Value);
            this.Name = xElement.Attribute("name").Value;
            // The same nested path is looked up again for each of the three dimensions, so
            // renaming either element means editing all three lines.
            this.WidthX = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureFoundation_RC").Element(XmlUtil.STBNameSpace + "StbSecFoundation_RC_Rect").Attribute("width_X").Value, CultureInfo.InvariantCulture);
            this.WidthY = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureFoundation_RC").Element(XmlUtil.STBNameSpace + "StbSecFoundation_RC_Rect").Attribute("width_Y").Value, CultureInfo.InvariantCulture);
            this.Depth = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureFoundation_RC").Element(XmlUtil.STBNameSpace + "StbSecFoundation_RC_Rect").Attribute("depth").Value, CultureInfo.InvariantCulture);
            this.GUID = xElement.Attribute("guid") is { } a ? a.Value : string.Empty;
            // Empty when absent, unlike the deck slab and RC beam sections, which default to "Fc".
            this.StrengthConcrete = xElement.Attribute("strength_concrete") is { } b ? b.Value : string.Empty;
        }
    }
}
