/*
 * Reads a straight steel beam section. Id, name and beam kind come from the element, and the shape
 * and main strength come from the straight child of the steel figure element. Strength is a
 * ten-slot list with only slot 0 filled; floor is optional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SteelBeam
{
    internal class SStraight : ISteelBeam, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public string Kind { get; }

        public bool IsCanti { get; }

        public bool IsOutIn { get; }

        public string Shape { get; }

        public IReadOnlyList<string> Strength { get; }

        public int StartJointID { get; }

        public int EndJointID { get; }

        public SteelBeamCategory SteelBeamCategory { get; } = SteelBeamCategory.Straight;

        public SectionCategory SectionCategory { get; } = SectionCategory.SteelBeam;

        public SStraight(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            Kind = xElement.Attribute("kind_beam").Value;
            // Shape and strength each repeat the figure lookup; if the figure, its child or either
            // attribute is missing, the constructor throws.
            Shape = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureBeam_S").Element(XmlUtil.STBNameSpace + "StbSecSteelBeam_S_Straight").Attribute("shape").Value;
            // Ten slots keep the same strength list length as the other beam and column sections.
            List<string> strength = Enumerable.Repeat(string.Empty, 10).ToList();
            strength[0] = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureBeam_S").Element(XmlUtil.STBNameSpace + "StbSecSteelBeam_S_Straight").Attribute("strength_main").Value;
            Strength = strength;
            XAttribute xAttribute2 = xElement.Attribute("floor");
            Floor = ((xAttribute2 != null) ? xAttribute2.Value : string.Empty);
        }
    }
}
