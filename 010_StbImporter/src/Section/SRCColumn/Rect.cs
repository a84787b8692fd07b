/*
 * Reads a rectangular SRC column section into the RC column interface, taking only the outer
 * widths from the SRC figure element. No bar arrangement is read, so unlike the RC rectangle only
 * slots 0 and 1 of the ten-slot list are filled.
 */
using StbImporter.Section.RCColumn;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SRCColumn
{
    internal class Rect : IRCColumn, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public KindColumn KindColumn { get; }

        public string StrengthConcrete { get; }

        public RCColumnCategory Type { get; }

        public IReadOnlyList<double> Params { get; }

        public string ShapeText { get; } = "RC_Column_SB";

        public SectionCategory SectionCategory { get; } = SectionCategory.SRCColumn;

        public Rect(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            List<double> @params = Enumerable.Repeat(0.0, 10).ToList();
            // width_X goes to slot 0 and width_Y to slot 1, the same positions the RC rectangle
            // uses. A missing figure, child or attribute throws.
            @params[0] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_SRC").Element(XmlUtil.STBNameSpace + "StbSecColumn_SRC_Rect").Attribute("width_X").Value, CultureInfo.InvariantCulture);
            @params[1] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_SRC").Element(XmlUtil.STBNameSpace + "StbSecColumn_SRC_Rect").Attribute("width_Y").Value, CultureInfo.InvariantCulture);
            Params = @params;
            XAttribute xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            XAttribute xAttribute2 = xElement.Attribute("floor");
            Floor = ((xAttribute2 != null) ? xAttribute2.Value : string.Empty);
            XAttribute xAttribute3 = xElement.Attribute("strength_concrete");
            StrengthConcrete = ((xAttribute3 != null) ? xAttribute3.Value : "Fc");
            // Both this and the RC rectangle report RCColumnCategory.Rect, so only SectionCategory
            // tells them apart.
            Type = RCColumnCategory.Rect;
        }
    }
}
