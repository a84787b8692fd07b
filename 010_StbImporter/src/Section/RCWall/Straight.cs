/*
 * Reads a straight RC wall section from its XML element. The wall thickness comes from the t
 * attribute of the nested figure element and is stored as Depth.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace StbImporter.Section.RCWall
{
    internal class Straight : IRCWall, ISection, IRC
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string StrengthConcrete { get; }

        public double Depth { get; }

        public string Floor { get; } = string.Empty;


        public SectionCategory SectionCategory { get; } = SectionCategory.RCWall;

        public Straight(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            // A missing level anywhere in the figure, straight and t chain throws. The value is
            // parsed with the invariant culture.
            Depth = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureWall_RC").Element(XmlUtil.STBNameSpace + "StbSecWall_RC_Straight").Attribute("t").Value, CultureInfo.InvariantCulture);
            XAttribute xAttribute;
            xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            xAttribute = xElement.Attribute("floor");
            Floor = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            xAttribute = xElement.Attribute("strength_concrete");
            // A missing strength stays empty here rather than defaulting to "Fc" as the slab does.
            StrengthConcrete = ((xAttribute != null) ? xAttribute.Value : string.Empty);
        }
    }
}
