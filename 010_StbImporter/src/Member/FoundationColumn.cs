/*
 * Reads one StbFoundationColumn XML element into an immutable record with two parts, FD and WR.
 * The two parts share one node, rotation and Z offset. Each part has its own section id, length,
 * two plan offsets and four thickness additions. The id, name, node and both section ids are
 * required and throw when missing, while every length, offset and thickness defaults to 0. The
 * class implements IStbModel rather than deriving from AbstractMember, and StbMember builds one
 * instance for each StbFoundationColumn element.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using StbImporter.Model;

namespace StbImporter.Member
{
    /// <summary>
    ///     FoundationColumnクラス
    /// </summary>
    class FoundationColumn : IStbModel
    {
        public int ID { get; }

        public string GUID { get; } = string.Empty;

        public string Name { get; }

        /// <summary>
        /// Only this initializer sets KindStructure, so it is always RC and any kind_structure
        /// attribute in the XML is ignored.
        /// </summary>
        public KindStructure KindStructure { get; } = KindStructure.RC;

        public int IDNode { get; }

        public double Rotate { get; } = 0;

        public double OffsetZ { get; } = 0;

        public int IDSectionFD { get; }

        public double LengthFD { get; } = 0;

        public double OffsetFDX { get; } = 0;

        public double OffsetFDY { get; } = 0;

        public double ThicknessAddFDStartX { get; } = 0;

        public double ThicknessAddFDEndX { get; } = 0;

        public double ThicknessAddFDStartY { get; } = 0;

        public double ThicknessAddFDEndY { get; } = 0;

        public int IDSectionWR { get; }

        public double LengthWR { get; } = 0;

        public double OffsetWRX { get; } = 0;

        public double OffsetWRY { get; } = 0;

        public double ThicknessAddWRStartX { get; } = 0;

        public double ThicknessAddWREndX { get; } = 0;

        public double ThicknessAddWRStartY { get; } = 0;

        public double ThicknessAddWREndY { get; } = 0;

        /// <summary>
        /// Both id_section_FD and id_section_WR are mandatory. An element that carries only one of
        /// them throws NullReferenceException on the missing one.
        /// </summary>
        public FoundationColumn(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value); //必須属性
            Name = xElement.Attribute("name").Value;
            IDNode = int.Parse(xElement.Attribute("id_node").Value);
            IDSectionFD = int.Parse(xElement.Attribute("id_section_FD").Value);
            IDSectionWR = int.Parse(xElement.Attribute("id_section_WR").Value);

            // This explicit null check works the same as ?.: a missing guid gives "".
            GUID = xElement.Attribute("guid") != null ? xElement.Attribute("guid").Value : "";
            Rotate = xElement.Attribute("rotate") != null ? double.Parse(xElement.Attribute("rotate").Value, CultureInfo.InvariantCulture) : 0;
            // OffsetZ is a single value for the whole element, unlike the plan offsets below,
            // which are kept separately for FD and WR.
            OffsetZ = xElement.Attribute("offset_Z") != null ? double.Parse(xElement.Attribute("offset_Z").Value, CultureInfo.InvariantCulture) : 0;

            // The FD values are read first and the WR values after. The two groups never share
            // storage, so offset_FD_X="30" with no offset_WR_X gives OffsetFDX 30 and OffsetWRX 0.
            LengthFD = xElement.Attribute("length_FD") != null
                ? double.Parse(xElement.Attribute("length_FD").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetFDX = xElement.Attribute("offset_FD_X") != null
                ? double.Parse(xElement.Attribute("offset_FD_X").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetFDY = xElement.Attribute("offset_FD_Y") != null
                ? double.Parse(xElement.Attribute("offset_FD_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            // Each of the four FD thickness additions is read on its own and is 0 when absent.
            // With InvariantCulture, a value like "12.5" parses the same on any locale.
            ThicknessAddFDStartX = xElement.Attribute("thickness_add_FD_start_X") != null
                ? double.Parse(xElement.Attribute("thickness_add_FD_start_X").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddFDEndX = xElement.Attribute("thickness_add_FD_end_X") != null
                ? double.Parse(xElement.Attribute("thickness_add_FD_end_X").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddFDStartY = xElement.Attribute("thickness_add_FD_start_Y") != null
                ? double.Parse(xElement.Attribute("thickness_add_FD_start_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddFDEndY = xElement.Attribute("thickness_add_FD_end_Y") != null
                ? double.Parse(xElement.Attribute("thickness_add_FD_end_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            // The WR length, offsets and thickness additions match the FD block one for one, with
            // the same defaults and the same parsing.
            LengthWR = xElement.Attribute("length_WR") != null
                ? double.Parse(xElement.Attribute("length_WR").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetWRX = xElement.Attribute("offset_WR_X") != null
                ? double.Parse(xElement.Attribute("offset_WR_X").Value, CultureInfo.InvariantCulture)
                : 0;
            OffsetWRY = xElement.Attribute("offset_WR_Y") != null
                ? double.Parse(xElement.Attribute("offset_WR_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddWRStartX = xElement.Attribute("thickness_add_WR_start_X") != null
                ? double.Parse(xElement.Attribute("thickness_add_WR_start_X").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddWREndX = xElement.Attribute("thickness_add_WR_end_X") != null
                ? double.Parse(xElement.Attribute("thickness_add_WR_end_X").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddWRStartY = xElement.Attribute("thickness_add_WR_start_Y") != null
                ? double.Parse(xElement.Attribute("thickness_add_WR_start_Y").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddWREndY = xElement.Attribute("thickness_add_WR_end_Y") != null
                ? double.Parse(xElement.Attribute("thickness_add_WR_end_Y").Value, CultureInfo.InvariantCulture)
                : 0;
        }
    }
}
