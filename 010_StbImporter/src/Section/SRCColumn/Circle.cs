/*
 * Reads a circular SRC column section from its XML element into the RC column interface. It
 * carries the same shape text and circle category as the RC version, while its SectionCategory
 * marks it as SRC.
 */
using StbImporter.Section.RCColumn;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SRCColumn
{
    internal class Circle : IRCColumn, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public KindColumn KindColumn { get; }

        public string StrengthConcrete { get; }

        public RCColumnCategory Type { get; }

        public IReadOnlyList<double> Params { get; }

        public string ShapeText { get; } = "RC_Column_SR";

        public SectionCategory SectionCategory { get; } = SectionCategory.SRCColumn;

        public Circle(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            List<double> @params = Enumerable.Repeat(0.0, 10).ToList();
            // The diameter comes from the SRC figure element's D attribute into slot 0; the other
            // nine slots stay zero, matching the RC circle layout.
            @params[0] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_SRC").Element(XmlUtil.STBNameSpace + "StbSecColumn_SRC_Circle").Attribute("D").Value, CultureInfo.InvariantCulture);
            Params = @params;
            XAttribute xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            XAttribute xAttribute2 = xElement.Attribute("floor");
            Floor = ((xAttribute2 != null) ? xAttribute2.Value : string.Empty);
            XAttribute xAttribute3 = xElement.Attribute("strength_concrete");
            // A missing strength falls back to "Fc", while a missing guid or floor becomes empty
            // text.
            StrengthConcrete = ((xAttribute3 != null) ? xAttribute3.Value : "Fc");
            Type = RCColumnCategory.Circle;
        }
    }
}
