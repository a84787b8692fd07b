/*
 * Reads a straight SRC beam section from its XML element and exposes it through the RC beam
 * interface, tagged with the SRC beam category. Width and depth come from the SRC figure element
 * into slots 0 and 1 of a ten-slot list. Guid, floor, beam kind, three boolean flags and concrete
 * strength are optional attributes.
 */
using StbImporter.Section.RCBeam;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SRCBeam
{
    internal class Straight : IRCBeam, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        /// <summary>
        /// The constructor overwrites these initializer values unconditionally, repeating the same
        /// fallbacks when an attribute is absent.
        /// </summary>
        public string KindBeam { get; } = "GIRDER";

        public bool IsFoundation { get; } = false;

        public bool IsCanti { get; } = false;

        public bool IsOutin { get; } = false;

        public string StrengthConcrete { get; } = "Fc";

        public RCBeamCategory Type { get; }

        public IReadOnlyList<double> Params { get; }

        public string ShapeText { get; } = "RC_Beam";

        public SectionCategory SectionCategory { get; } = SectionCategory.SRCBeam;

        public Straight(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            List<double> @params = Enumerable.Repeat(0.0, 10).ToList();
            // Both dimensions repeat the same figure lookup, so a missing figure or straight child
            // throws before any optional attribute is read. Slots 2 to 9 stay zero.
            @params[0] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureBeam_SRC").Element(XmlUtil.STBNameSpace + "StbSecBeam_SRC_Straight").Attribute("width").Value, CultureInfo.InvariantCulture);
            @params[1] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureBeam_SRC").Element(XmlUtil.STBNameSpace + "StbSecBeam_SRC_Straight").Attribute("depth").Value, CultureInfo.InvariantCulture);
            Params = @params;
            XAttribute xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            XAttribute xAttribute2 = xElement.Attribute("floor");
            Floor = ((xAttribute2 != null) ? xAttribute2.Value : string.Empty);
            XAttribute xAttribute3 = xElement.Attribute("kind_beam");
            KindBeam = ((xAttribute3 != null) ? xAttribute3.Value : "GIRDER");
            XAttribute xAttribute4 = xElement.Attribute("isFoundation");
            // Flag attributes must read true or false in any case; other text makes bool.Parse
            // throw.
            IsFoundation = ((xAttribute4 != null) ? bool.Parse(xAttribute4.Value) : false);
            XAttribute xAttribute5 = xElement.Attribute("isCanti");
            IsCanti = ((xAttribute5 != null) ? bool.Parse(xAttribute5.Value) : false);
            XAttribute xAttribute6 = xElement.Attribute("isOutin");
            IsOutin = ((xAttribute6 != null) ? bool.Parse(xAttribute6.Value) : false);
            XAttribute xAttribute7 = xElement.Attribute("strength_concrete");
            StrengthConcrete = ((xAttribute7 != null) ? xAttribute7.Value : "Fc");
            // Type reuses the RC beam category and ShapeText reads RC_Beam; only SectionCategory
            // marks this section as SRC.
            Type = RCBeamCategory.Straight;
        }
    }
}
