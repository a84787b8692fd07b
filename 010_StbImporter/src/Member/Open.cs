/*
 * Reads one StbOpen XML element into an immutable opening record. Position, size and rotation are
 * required and parsed with InvariantCulture. Name, guid and section id are optional, with defaults
 * of empty or -1.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using StbImporter.Model;

namespace StbImporter.Member
{
    /// <summary>
    ///     Openクラス
    /// </summary>
    class Open : IStbModel
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public int IDSection { get; }

        public double PositionX { get; }

        public double PositionY { get; }

        public double LengthX { get; }

        public double LengthY { get; }

        public double Rotate { get; }


        public Open(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value); //必須属性
            PositionX = double.Parse(xElement.Attribute("position_X").Value, CultureInfo.InvariantCulture); //必須属性
            PositionY = double.Parse(xElement.Attribute("position_Y").Value, CultureInfo.InvariantCulture); //必須属性
            LengthX = double.Parse(xElement.Attribute("length_X").Value, CultureInfo.InvariantCulture);
            LengthY = double.Parse(xElement.Attribute("length_Y").Value, CultureInfo.InvariantCulture);
            // Rotate is required here, unlike in the member classes: an opening without a rotate
            // attribute throws NullReferenceException instead of defaulting to 0.
            Rotate = double.Parse(xElement.Attribute("rotate").Value, CultureInfo.InvariantCulture);

            Name = xElement.Attribute("name") != null ? xElement.Attribute("name").Value : string.Empty;
            GUID = xElement.Attribute("guid") != null ? xElement.Attribute("guid").Value : string.Empty; //guid
            // -1 stands for a missing id_section. A present value is parsed with int.Parse under
            // the current culture.
            IDSection = xElement.Attribute("id_section") != null ? int.Parse(xElement.Attribute("id_section").Value) : -1;
        }
    }
}
