/*
 * Builds an immutable column record from one StbColumn XML element. The constructor reads the
 * required ids, name, section and structure kind first, then the optional guid, rotation and six
 * end offsets; any that are absent become an empty string or 0. The structure kind string goes
 * through GetKindStructure, which the class inherits from AbstractMember. StbMember creates one
 * Column for each StbColumn element.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace StbImporter.Member
{
    /// <summary>
    ///     Columnクラス
    /// </summary>
    class Column : AbstractMember, ILineMember
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public int StartNodeID { get; }

        public int EndNodeID { get; }

        public double Rotate { get; }

        public int IDSection { get; }

        /// <summary>
        /// Category is fixed at Column by its initializer, and the constructor never changes it.
        /// </summary>
        public MemberCategory Category { get; } = MemberCategory.Column;

        public KindStructure KindStructure { get; }

        /// <summary>
        ///     下端X方向偏心
        /// </summary>
        public double OffsetStartX { get; }

        /// <summary>
        ///     下端Y方向偏心
        /// </summary>
        public double OffsetStartY { get; }

        /// <summary>
        ///     下端Z方向偏心
        /// </summary>
        public double OffsetStartZ { get; }

        /// <summary>
        ///     上端X方向偏心
        /// </summary>
        public double OffsetEndX { get; }

        /// <summary>
        ///     上端Y方向偏心
        /// </summary>
        public double OffsetEndY { get; }

        /// <summary>
        ///     上端Z方向偏心
        /// </summary>
        public double OffsetEndZ { get; }

        /// <summary>
        /// If a required attribute is missing, Attribute() returns null and .Value throws
        /// NullReferenceException. Text that does not parse throws FormatException. Either
        /// exception escapes the StbMember constructor, which builds the whole list.
        /// </summary>
        public Column(XElement xStbColumn)
        {
            //必須属性
            ID = int.Parse(xStbColumn.Attribute("id").Value);
            Name = xStbColumn.Attribute("name").Value;
            // The bottom node becomes StartNodeID and the top node becomes EndNodeID, so a
            // column's start is always its id_node_bottom node.
            StartNodeID = int.Parse(xStbColumn.Attribute("id_node_bottom").Value);
            EndNodeID = int.Parse(xStbColumn.Attribute("id_node_top").Value);
            IDSection = int.Parse(xStbColumn.Attribute("id_section").Value);
            KindStructure = GetKindStructure(xStbColumn.Attribute("kind_structure").Value); //柱配置（主体）

            //任意属性
            GUID = xStbColumn.Attribute("guid")?.Value ?? string.Empty; //GUID
            // InvariantCulture makes '.' the decimal separator on any machine locale, so "12.5"
            // reads as 12.5 even where commas are usual. The int.Parse calls above use the current
            // culture instead.
            Rotate = xStbColumn.Attribute("rotate") != null ? double.Parse(xStbColumn.Attribute("rotate").Value, CultureInfo.InvariantCulture) : 0; //配置角度（度）

            // Each offset is read on its own. An element with only offset_top_Z="50" gives
            // OffsetEndZ 50 and the other five offsets 0.
            OffsetStartX = xStbColumn.Attribute("offset_bottom_X") != null
                ? double.Parse(xStbColumn.Attribute("offset_bottom_X").Value, CultureInfo.InvariantCulture)
                : 0; //下端X方向偏心
            OffsetStartY = xStbColumn.Attribute("offset_bottom_Y") != null
                ? double.Parse(xStbColumn.Attribute("offset_bottom_Y").Value, CultureInfo.InvariantCulture)
                : 0; //下端Y方向偏心
            OffsetStartZ = xStbColumn.Attribute("offset_bottom_Z") != null
                ? double.Parse(xStbColumn.Attribute("offset_bottom_Z").Value, CultureInfo.InvariantCulture)
                : 0; //下端Z方向偏心
            OffsetEndX = xStbColumn.Attribute("offset_top_X") != null
                ? double.Parse(xStbColumn.Attribute("offset_top_X").Value, CultureInfo.InvariantCulture)
                : 0; //上端X方向偏心
            OffsetEndY = xStbColumn.Attribute("offset_top_Y") != null
                ? double.Parse(xStbColumn.Attribute("offset_top_Y").Value, CultureInfo.InvariantCulture)
                : 0; //上端Y方向偏心
            OffsetEndZ = xStbColumn.Attribute("offset_top_Z") != null
                ? double.Parse(xStbColumn.Attribute("offset_top_Z").Value, CultureInfo.InvariantCulture)
                : 0; //上端Z方向偏心
        }
    }
}
