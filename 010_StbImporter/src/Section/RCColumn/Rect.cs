/*
 * Builds a rectangular RC column section from its XML element. Id, name and the two widths are
 * required; guid, floor and concrete strength are optional. When the bar arrangement child is
 * present, XmlSerializer deserializes it into the model types; otherwise their defaults stand.
 * Selected values are then flattened into a ten-slot parameter list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace StbImporter.Section.RCColumn
{
    internal class Rect : IRCColumn, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public KindColumn KindColumn { get; }

        public string StrengthConcrete { get; }
        public RCColumnCategory Type { get; } = RCColumnCategory.Rect;

        public IReadOnlyList<double> Params { get; }

        public string ShapeText { get; } = "RC_Column_SB";

        public SectionCategory SectionCategory { get; } = SectionCategory.RCColumn;

        public Rect(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;

            XAttribute xAttribute;
            xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);

            xAttribute = xElement.Attribute("floor");
            Floor = ((xAttribute != null) ? xAttribute.Value : string.Empty);

            xAttribute = xElement.Attribute("strength_concrete");
            StrengthConcrete = ((xAttribute != null) ? xAttribute.Value : "Fc");


            // Starts from the model defaults (cover 30, D10 bars, 2 by 2 main bars, pitch 200), so
            // a section without a bar arrangement child still fills every used parameter slot.
            BarArrangementColumnRC barArrangement = new BarArrangementColumnRC();
            if (xElement.Element(XmlUtil.STBNameSpace + "StbSecBarArrangementColumn_RC") != null)
            {
                // The serializer gets the section namespace as its default namespace, so the child
                // element, which sits in that namespace, can match the model's names.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(BarArrangementColumnRC), XmlUtil.STBNameSpace.ToString());
                barArrangement = (BarArrangementColumnRC)xmlSerializer.Deserialize(xElement.Element(XmlUtil.STBNameSpace + "StbSecBarArrangementColumn_RC").CreateReader());
            }
            var Params = Enumerable.Repeat<double>(0, 10).ToList();
            Params[0] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_RC").Element(XmlUtil.STBNameSpace + "StbSecColumn_RC_Rect").Attribute("width_X").Value, CultureInfo.InvariantCulture);
            Params[1] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_RC").Element(XmlUtil.STBNameSpace + "StbSecColumn_RC_Rect").Attribute("width_Y").Value, CultureInfo.InvariantCulture);
            // Slot layout: 0 width X, 1 width Y, 2 start-X cover, 3 and 4 first-layer main bar
            // counts in X and Y, 5 main bar size, 6 band size, 7 band pitch. Only the start-X
            // cover is taken, and slots 8 and 9 stay zero.
            Params[2] = barArrangement.DepthCoverStartX;
            Params[3] = barArrangement.BarColumnRCRectSame.NMainX1st;
            Params[4] = barArrangement.BarColumnRCRectSame.NMainY1st;
            // A designation of "D22" puts 22 here; an unparsable one puts 10.
            Params[5] = barArrangement.BarColumnRCRectSame.GetDMainByNumeric();
            Params[6] = barArrangement.BarColumnRCRectSame.GetDStirrupByNumeric();
            Params[7] = barArrangement.BarColumnRCRectSame.PitchBand;
            this.Params = Params;
        }
    }
}
