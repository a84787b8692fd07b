/*
 * Reads a straight RC slab section from its XML element. The thickness comes from the required
 * depth attribute of the nested figure element. Guid, floor, three boolean flags and concrete
 * strength are optional attributes with defaults.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace StbImporter.Section.RCSlab
{
    internal class Straight : IRCSlab, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; } = string.Empty;


        public bool IsFoundation { get;}

        public bool IsEathern { get;  }

        public bool IsCanti { get;  }

        public string StrengthConcrete { get; }

        public double Depth { get; }

        public RCSlabCategory Category { get; } = RCSlabCategory.Straight;

        public SectionCategory SectionCategory { get; } = SectionCategory.RCSlab;


        public Straight(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            // Throws if the figure element, its straight child or the depth attribute is missing,
            // since each step dereferences the previous result; parsing uses the invariant
            // culture.
            Depth = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureSlab_RC").Element(XmlUtil.STBNameSpace + "StbSecSlab_RC_Straight").Attribute("depth").Value, CultureInfo.InvariantCulture);
            XAttribute xAttribute;
            xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);
            xAttribute = xElement.Attribute("floor");
            Floor = ((xAttribute != null) ? xAttribute.Value : string.Empty);            
            xAttribute = xElement.Attribute("isFoundation");
            // bool.Parse accepts only true or false in any letter case, so a flag written as 1 or
            // 0 throws instead of defaulting.
            IsFoundation = ((xAttribute != null) ? bool.Parse(xAttribute.Value) : false);
            xAttribute = xElement.Attribute("isCanti");
            IsCanti = ((xAttribute != null) ? bool.Parse(xAttribute.Value) : false);
            xAttribute = xElement.Attribute("isEarthern");
            IsEathern = ((xAttribute != null) ? bool.Parse(xAttribute.Value) : false);
            xAttribute = xElement.Attribute("strength_concrete");
            // A missing strength defaults to "Fc", unlike the wall and pile sections, which leave
            // it empty.
            StrengthConcrete = ((xAttribute != null) ? xAttribute.Value : "Fc");

        }
    }
}
