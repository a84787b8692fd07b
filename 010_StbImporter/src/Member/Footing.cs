/*
 * Turns one StbFooting XML element into an immutable footing record tied to a single node. The id,
 * name, node and section are required. Rotation, the plan offsets, the bottom level and the six
 * thickness additions become 0 when absent. The class implements IMember directly instead of
 * deriving from AbstractMember, so no kind_structure attribute is read. StbMember creates one
 * Footing for each StbFooting element.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using StbImporter.Model;

namespace StbImporter.Member
{
    /// <summary>
    ///     Footingクラス
    /// </summary>
    class Footing : IMember
    {
        public int ID { get; }

        public string GUID { get; } = string.Empty;

        public string Name { get; } = string.Empty;

        public MemberCategory Category { get; } = MemberCategory.Footing;

        public int IDSection { get; }

        /// <summary>
        /// KindStructure is not assigned anywhere in this class, so it holds the enum's default
        /// value.
        /// </summary>
        public KindStructure KindStructure { get; }

        public int IDNode { get; }

        public double Rotate { get; } = 0;

        public double OffsetX { get; } = 0;

        public double OffsetY { get; } = 0;

        public double LevelBottom { get; } = 0;

        public double ThicknessAddStartX { get; } = 0;

        public double ThicknessAddEndX { get; } = 0;

        public double ThicknessAddStartY { get; } = 0;

        public double ThicknessAddEndY { get; } = 0;

        public double ThicknessAddTop { get; } = 0;

        public double ThicknessAddBottom { get; } = 0;


        /// <summary>
        /// The property initializers set defaults, but the constructor assigns every optional value
        /// again, writing 0 or an empty string when the attribute is missing.
        /// </summary>
        public Footing(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value); //必須属性
            // Name is required here: a footing without a name attribute throws
            // NullReferenceException instead of keeping the empty default.
            Name = xElement.Attribute("name").Value;
            IDNode = int.Parse(xElement.Attribute("id_node").Value); //必須属性
            IDSection = int.Parse(xElement.Attribute("id_section").Value); //必須属性

            GUID = xElement.Attribute("guid")?.Value ?? string.Empty;
            // Numeric values use InvariantCulture, so decimals must be written with '.' on any
            // locale. The ids go through int.Parse with the current culture.
            Rotate = xElement.Attribute("rotate") != null ? double.Parse(xElement.Attribute("rotate").Value, CultureInfo.InvariantCulture) : 0;
            OffsetX = xElement.Attribute("offset_X") != null ? double.Parse(xElement.Attribute("offset_X").Value, CultureInfo.InvariantCulture) : 0;
            OffsetY = xElement.Attribute("offset_Y") != null ? double.Parse(xElement.Attribute("offset_Y").Value, CultureInfo.InvariantCulture) : 0;

            LevelBottom = xElement.Attribute("level_bottom") != null
                ? double.Parse(xElement.Attribute("level_bottom").Value, CultureInfo.InvariantCulture)
                : 0;

            // The thickness additions are independent of each other: start and end in X and Y,
            // plus top and bottom. For example, only thickness_add_top="100" gives ThicknessAddTop
            // 100 and all the others 0.
            ThicknessAddStartX = xElement.Attribute("thickness_add_start_X") != null
                ? double.Parse(xElement.Attribute("thickness_add_start_X").Value, CultureInfo.InvariantCulture)
                : 0;
            ThicknessAddStartY = xElement.Attribute("thickness_add_start_Y") != null
                ? double.Parse(xElement.Attribute("thickness_add_start_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddEndX = xElement.Attribute("thickness_add_end_X") != null
                ? double.Parse(xElement.Attribute("thickness_add_end_X").Value, CultureInfo.InvariantCulture)
                : 0;
            ThicknessAddEndY = xElement.Attribute("thickness_add_end_Y") != null
                ? double.Parse(xElement.Attribute("thickness_add_end_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddTop = xElement.Attribute("thickness_add_top") != null
                ? double.Parse(xElement.Attribute("thickness_add_top").Value, CultureInfo.InvariantCulture)
                : 0;
            ThicknessAddBottom = xElement.Attribute("thickness_add_bottom") != null
                ? double.Parse(xElement.Attribute("thickness_add_bottom").Value, CultureInfo.InvariantCulture)
                : 0;
        }
    }
}
