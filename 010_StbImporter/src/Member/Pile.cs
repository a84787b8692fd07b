/*
 * Builds an immutable pile record from one StbPile XML element placed at a single node. The id,
 * name, node, section and structure kind are required. The plan offsets, top level and three
 * lengths default to 0. The class derives from AbstractMember for GetKindStructure, and
 * StbMember.GetLineMember does not include piles.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace StbImporter.Member
{
    /// <summary>
    ///     Pileクラス
    /// </summary>
    class Pile : AbstractMember
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public MemberCategory Category { get; } = MemberCategory.Pile;

        public int IDSection { get; }

        public KindStructure KindStructure { get; }

        public int IDNode { get; }

        public double OffsetX { get; }

        public double OffsetY { get; }

        public double LevelTop { get; }

        public double LengthAll { get; }

        public double LengthHead { get; }

        public double LengthFoot { get; }


        /// <summary>
        /// A missing required attribute throws NullReferenceException. The optional numeric values
        /// use InvariantCulture, so "1.5" reads as 1.5 on any locale.
        /// </summary>
        public Pile(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            IDNode = int.Parse(xElement.Attribute("id_node").Value);
            IDSection = int.Parse(xElement.Attribute("id_section").Value);
            KindStructure = GetKindStructure(xElement.Attribute("kind_structure").Value);

            GUID = xElement.Attribute("guid") != null ? xElement.Attribute("guid").Value : "";
            OffsetX = xElement.Attribute("offset_X") != null ? double.Parse(xElement.Attribute("offset_X").Value, CultureInfo.InvariantCulture) : 0;
            OffsetY = xElement.Attribute("offset_Y") != null ? double.Parse(xElement.Attribute("offset_Y").Value, CultureInfo.InvariantCulture) : 0;
            LevelTop = xElement.Attribute("level_top") != null
                ? double.Parse(xElement.Attribute("level_top").Value, CultureInfo.InvariantCulture)
                : 0;
            // The three lengths are stored exactly as read and are never checked against each
            // other. A length_all smaller than length_head plus length_foot is kept unchanged.
            LengthAll = xElement.Attribute("length_all") != null
                ? double.Parse(xElement.Attribute("length_all").Value, CultureInfo.InvariantCulture)
                : 0;
            LengthHead = xElement.Attribute("length_head") != null
                ? double.Parse(xElement.Attribute("length_head").Value, CultureInfo.InvariantCulture)
                : 0;
            // LengthFoot is read from the attribute named length_foot.
            LengthFoot = xElement.Attribute("length_foot") != null
                ? double.Parse(xElement.Attribute("length_foot").Value, CultureInfo.InvariantCulture)
                : 0;
        }
    }
}
