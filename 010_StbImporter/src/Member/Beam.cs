/*
 * Builds a read-only beam member from one XML element, parsing every value once in the
 * constructor. The id, name, node ids, section id, kind_structure and isFoundation attributes are
 * required: a missing one throws NullReferenceException and a malformed one throws
 * FormatException. The guid defaults to empty, and the rotation and six end offsets default to 0
 * when absent. The structure kind comes from GetKindStructure in AbstractMember, so an unknown
 * kind becomes RC.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Member
{
    internal class Beam : AbstractMember, ILineMember
    {
        public int ID { get; }
        public string GUID { get; }
        public string Name { get; }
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

        public bool IsFoundation { get; }

        /// <summary>
        /// Fixed at Beam for every instance; no attribute changes it.
        /// </summary>
        public MemberCategory Category { get; } = MemberCategory.Beam;

        public Beam(XElement xStbBeam)
        {
            this.ID = int.Parse(xStbBeam.Attribute("id").Value);
            this.Name = xStbBeam.Attribute("name").Value;
            this.StartNodeID = int.Parse(xStbBeam.Attribute("id_node_start").Value);
            this.EndNodeID = int.Parse(xStbBeam.Attribute("id_node_end").Value);
            this.IDSection = int.Parse(xStbBeam.Attribute("id_section").Value);
            this.KindStructure = GetKindStructure(xStbBeam.Attribute("kind_structure").Value);
            // bool.Parse accepts only "true" or "false", in any letter case, so "1" or "0" throws.
            this.IsFoundation = bool.Parse(xStbBeam.Attribute("isFoundation").Value);
            this.GUID = xStbBeam.Attribute("guid") is { } a ? a.Value : string.Empty;
            // Decimals parse with the invariant culture, so "12.5" reads as 12.5 even on a machine
            // whose locale uses a comma separator.
            this.Rotate = xStbBeam.Attribute("rotate") is { } b ? double.Parse(b.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetStartX = xStbBeam.Attribute("offset_start_X") is { } c ? double.Parse(c.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetStartY = xStbBeam.Attribute("offset_start_Y") is { } d ? double.Parse(d.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetStartZ = xStbBeam.Attribute("offset_start_Z") is { } e ? double.Parse(e.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetEndX = xStbBeam.Attribute("offset_end_X") is { } f ? double.Parse(f.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetEndY = xStbBeam.Attribute("offset_end_Y") is { } g ? double.Parse(g.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetEndZ = xStbBeam.Attribute("offset_end_Z") is { } h ? double.Parse(h.Value, CultureInfo.InvariantCulture) : 0;
        }
    }
}
