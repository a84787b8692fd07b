/*
 * Reads a steel beam section made of joint pieces. Each joint child under the steel figure element
 * is sorted by its pos attribute into the start, center or end shape and strength. Each strength
 * list has ten slots, and only slot 0 holds the main strength. kind_beam is required, while floor
 * is optional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.SteelBeam
{
    internal class SJoint : ISteelBeam, ISection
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

        public string ShapeSTART { get; }

        public string ShapeEND { get; }

        public IReadOnlyList<string> StrengthSTART { get; }

        public IReadOnlyList<string> StrengthEND { get; }

        public SteelBeamCategory SteelBeamCategory { get; } = SteelBeamCategory.Joint;

        public SectionCategory SectionCategory { get; } = SectionCategory.SteelBeam;

        public SJoint(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            Kind = xElement.Attribute("kind_beam").Value;
            XAttribute xAttribute = xElement.Attribute("floor");
            Floor = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            List<XElement> list = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureBeam_S").Elements(XmlUtil.STBNameSpace + "StbSecSteelBeam_S_Joint").ToList();
            // Walks every joint child in document order. A repeated pos overwrites the earlier
            // one. A pos other than START, CENTER or END is ignored, and a position with no child
            // keeps null shape and strength.
            for (int i = 0; i < list.Count; i++)
            {
                // pos, shape and strength_main are read without null checks, so a joint child
                // missing any of them throws.
                string value = list[i].Attribute("pos").Value;
                string a = value;
                // The nested negated tests act as a switch. CENTER and END are handled inside and
                // then skip ahead with continue, so only START falls through to the code below.
                if (!(a == "START"))
                {
                    if (!(a == "CENTER"))
                    {
                        if (a == "END")
                        {
                            ShapeEND = list[i].Attribute("shape").Value;
                            List<string> source3 = Enumerable.Repeat(string.Empty, 10).ToList();
                            source3[0] = list[i].Attribute("strength_main").Value;
                            StrengthEND = source3;
                        }
                    }
                    else
                    {
                        Shape = list[i].Attribute("shape").Value;
                        List<string> source2 = Enumerable.Repeat(string.Empty, 10).ToList();
                        source2[0] = list[i].Attribute("strength_main").Value;
                        Strength = source2;
                    }
                    continue;
                }
                // Reached only when pos is START.
                ShapeSTART = list[i].Attribute("shape").Value;
                List<string> source = Enumerable.Repeat(string.Empty, 10).ToList();
                source[0] = list[i].Attribute("strength_main").Value;
                StrengthSTART = source;
            }
        }
    }
}
