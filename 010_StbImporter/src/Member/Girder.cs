/*
 * Builds an immutable girder record from one StbGirder XML element. The required ids, name,
 * section and structure kind are parsed first. The optional foundation flag then defaults to
 * false, and the rotation and six end offsets default to 0. The start and end nodes come straight
 * from id_node_start and id_node_end. StbMember.GetLineMember places girders ahead of beams.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace StbImporter.Member
{
    /// <summary>
    ///     Girderクラス
    /// </summary>
    class Girder : AbstractMember, ILineMember
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public MemberCategory Category { get; } = MemberCategory.Girder;

        public int StartNodeID { get; }

        public int EndNodeID { get; }

        public double Rotate { get; }

        public int IDSection { get; }

        public KindStructure KindStructure { get; }

        public double OffsetStartX { get; }

        public double OffsetStartY { get; }

        public double OffsetStartZ { get; }

        public double OffsetEndX { get; }

        public double OffsetEndY { get; }

        public double OffsetEndZ { get; }

        /// <summary>
        ///     基礎梁属性
        /// </summary>
        public bool IsFoundation { get; }


        /// <summary>
        /// A missing required attribute throws NullReferenceException on .Value. The exception
        /// escapes the StbMember constructor that builds the girder list.
        /// </summary>
        public Girder(XElement xStbGirder)
        {
            //Mendatory
            ID = int.Parse(xStbGirder.Attribute("id").Value);
            Name = xStbGirder.Attribute("name").Value;
            StartNodeID = int.Parse(xStbGirder.Attribute("id_node_start").Value);
            EndNodeID = int.Parse(xStbGirder.Attribute("id_node_end").Value);
            IDSection = int.Parse(xStbGirder.Attribute("id_section").Value);
            KindStructure = GetKindStructure(xStbGirder.Attribute("kind_structure").Value);

            GUID = xStbGirder.Attribute("guid")?.Value ?? string.Empty;
            // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace,
            // so "1" or "yes" throws FormatException. An absent attribute gives false.
            IsFoundation = xStbGirder.Attribute("isFoundation") != null
                ? bool.Parse(xStbGirder.Attribute("isFoundation").Value)
                : false;
            Rotate = xStbGirder.Attribute("rotate") != null ? double.Parse(xStbGirder.Attribute("rotate").Value, CultureInfo.InvariantCulture) : 0;
            // The offsets at each end are independent, default to 0 and use InvariantCulture. For
            // example, offset_end_Z="-150" alone gives OffsetEndZ -150 and the other five offsets
            // 0.
            OffsetStartX = xStbGirder.Attribute("offset_start_X") != null
                ? double.Parse(xStbGirder.Attribute("offset_start_X").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetStartY = xStbGirder.Attribute("offset_start_Y") != null
                ? double.Parse(xStbGirder.Attribute("offset_start_Y").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetStartZ = xStbGirder.Attribute("offset_start_Z") != null
                ? double.Parse(xStbGirder.Attribute("offset_start_Z").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetEndX = xStbGirder.Attribute("offset_end_X") != null
                ? double.Parse(xStbGirder.Attribute("offset_end_X").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetEndY = xStbGirder.Attribute("offset_end_Y") != null
                ? double.Parse(xStbGirder.Attribute("offset_end_Y").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetEndZ = xStbGirder.Attribute("offset_end_Z") != null
                ? double.Parse(xStbGirder.Attribute("offset_end_Z").Value, CultureInfo.InvariantCulture)
                : 0;
        }
    }
}
