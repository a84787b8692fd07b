/*
 * Reads a straight RC pile section from its XML element. Id and name are required. Guid, concrete
 * strength and the pipe length, thickness and strength attributes are optional and fall back to
 * empty text or 0.0.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace StbImporter.Section.RCPile
{
    internal class Straight : IRCPile, ISection
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public string Floor { get; }

        public double PipeLength { get; }

        public double PipeThickness { get; }

        public string PipeStrength { get; }

        public string StrengthConcrete { get; }

        public double D { get; }

        public SectionCategory SectionCategory { get; } = SectionCategory.RCPile;

        public Straight (XElement xElement)
        {
            // A missing id or name attribute throws, since .Value is read without a null check.
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;

            XAttribute xAttribute;

            xAttribute = xElement.Attribute("guid");
            GUID = ((xAttribute != null) ? xAttribute.Value : string.Empty);

            xAttribute = xElement.Attribute("strength_concrete");
            // A missing concrete strength stays empty here, not "Fc" as in the column sections.
            StrengthConcrete = ((xAttribute != null) ? xAttribute.Value : string.Empty);

            xAttribute = xElement.Attribute("length_pipe");
            // Pipe numbers are parsed with the invariant culture. A value that is present but not
            // numeric throws rather than falling back to 0.0.
            PipeLength = ((xAttribute != null) ? double.Parse(xAttribute.Value, CultureInfo.InvariantCulture) : 0.0);

            xAttribute = xElement.Attribute("t_pipe");
            PipeThickness = ((xAttribute != null) ? double.Parse(xAttribute.Value, CultureInfo.InvariantCulture) : 0.0);

            xAttribute = xElement.Attribute("strength_pipe");
            PipeStrength = ((xAttribute != null) ? xAttribute.Value : string.Empty);
        }
    }
}
