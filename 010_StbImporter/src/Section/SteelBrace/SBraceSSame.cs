/*
 * Reads a steel brace section whose shape is the same along its length. Identity, floor and brace
 * kind come from the outer element, and joint ids come from the figure element. Shape and main
 * strength come from the same-shape child, and a private helper maps the kind text to an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SteelBrace
{
    internal class SBraceSSame : ISteelBrace
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public KindBrace Kind { get; }

        public IReadOnlyList<string> Strength { get; }

        public int JointIDStart { get; }

        public int JointIDEnd { get; }

        public string Shape { get; }

        public SectionCategory SectionCategory { get; } = SectionCategory.SteelBrace;

        public SBraceSSame(XElement StbSecBrace_S)
        {
            // The figure and same-shape child are looked up once and reused; if either is missing,
            // a later attribute read on it throws.
            XElement xElement = StbSecBrace_S.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureBrace_S");
            XElement xElement2 = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteelBrace_S_Same");
            ID = int.Parse(StbSecBrace_S.Attribute("id").Value);
            Name = StbSecBrace_S.Attribute("name").Value;
            XAttribute xAttribute = StbSecBrace_S.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            XAttribute xAttribute2 = StbSecBrace_S.Attribute("floor");
            Floor = ((xAttribute2 != null) ? xAttribute2.Value : string.Empty);
            // kind_brace is required, so a missing attribute throws here before GetKindBrace is
            // called.
            string value = StbSecBrace_S.Attribute("kind_brace").Value;
            Kind = GetKindBrace(value);
            XAttribute xAttribute3 = xElement.Attribute("joint_id_start");
            // Joint ids are read from the figure element, not the outer element, and default to
            // int.MaxValue when absent.
            JointIDStart = ((xAttribute3 != null) ? int.Parse(xAttribute3.Value) : int.MaxValue);
            XAttribute xAttribute4 = xElement.Attribute("joint_id_end");
            JointIDEnd = ((xAttribute4 != null) ? int.Parse(xAttribute4.Value) : int.MaxValue);
            Shape = xElement2.Attribute("shape").Value;
            // Unlike the beam and column sections, this strength list has only two slots, and slot
            // 1 stays empty.
            List<string> strength = Enumerable.Repeat(string.Empty, 2).ToList();
            strength[0] = xElement2.Attribute("strength_main").Value;
            Strength = strength;
        }

        /// <summary>
        /// Only the exact text VERTICAL maps to Vertical; anything else, including lowercase
        /// vertical or HORIZONTAL, maps to Horizontal.
        /// </summary>
        private KindBrace GetKindBrace(string text)
        {
            string a = text;
            if (a == "VERTICAL")
            {
                return KindBrace.Vertical;
            }
            return KindBrace.Horizontal;
        }
    }
}
