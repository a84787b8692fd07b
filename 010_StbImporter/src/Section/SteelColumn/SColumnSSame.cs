/*
 * Reads a steel column section with one shape over its height. Id, name and column kind come from
 * the element. Shape and main strength come from the same-shape child of the steel figure element,
 * and floor and the reference-direction flag are optional attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SteelColumn
{
    internal class SColumnSSame : ISteelColumn, ISection, ISteelColumnSection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public string Kind { get; }

        public bool IsReferenceDirection { get; }

        public IReadOnlyList<string> Strength { get; }

        public string Shape { get; }

        public string Basetype { get; }

        public int TopJointID { get; }

        public int BottomJointID { get; }

        public SteelColumnCategory SteelColumnCategory { get; } = SteelColumnCategory.ColumnSame;

        public SectionCategory SectionCategory { get; } = SectionCategory.SteelColumn;

        public SColumnSSame(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            Kind = xElement.Attribute("kind_column").Value;
            // A missing figure element, same-shape child or shape attribute throws here.
            Shape = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureColumn_S").Element(XmlUtil.STBNameSpace + "StbSecSteelColumn_S_Same").Attribute("shape").Value;
            // Ten-slot strength list with only slot 0 filled, matching the steel beam sections.
            List<string> strength = Enumerable.Repeat(string.Empty, 10).ToList();
            strength[0] = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureColumn_S").Element(XmlUtil.STBNameSpace + "StbSecSteelColumn_S_Same").Attribute("strength_main").Value;
            Strength = strength;
            XAttribute xAttribute3 = xElement.Attribute("isReferenceDirection");
            // A missing flag means false; text present other than true or false in any case makes
            // bool.Parse throw.
            IsReferenceDirection = ((xAttribute3 != null) ? bool.Parse(xAttribute3.Value) : false);
            XAttribute xAttribute4 = xElement.Attribute("floor");
            Floor = ((xAttribute4 != null) ? xAttribute4.Value : string.Empty);
        }
    }
}
