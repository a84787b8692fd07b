/*
 * Builds a circular RC column section from its XML element. It reads id and name as required,
 * takes the diameter from the nested figure element, and reads guid, floor and concrete strength
 * as optional attributes with fallbacks. The diameter goes into slot 0 of a ten-slot parameter
 * list whose other slots stay zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.RCColumn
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

        public SectionCategory SectionCategory { get; } = SectionCategory.RCColumn;

        public Circle(XElement xElement)
        {
            // int.Parse and .Value throw if id or name is missing; unlike the optional attributes,
            // these have no fallback.
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            var Params = Enumerable.Repeat<double>(0, 10).ToList();
            // Each step of the figure, circle and D chain dereferences the previous one, so a
            // missing level throws. Parsing uses the invariant culture so a dot decimal separator
            // works in any locale.
            Params[0] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_RC").Element(XmlUtil.STBNameSpace + "StbSecColumn_RC_Circle").Attribute("D").Value, CultureInfo.InvariantCulture);
            this.Params = Params;
            XAttribute xAttribute;
            xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            xAttribute = xElement.Attribute("floor");
            Floor = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            xAttribute = xElement.Attribute("strength_concrete");
            StrengthConcrete = ((xAttribute != null) ? xAttribute.Value : "Fc");
            Type = RCColumnCategory.Circle;
        }
    }
}
