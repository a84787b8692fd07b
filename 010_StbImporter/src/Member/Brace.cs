/*
 * Builds a read-only brace member from one XML element, handling attributes as a beam does but
 * with no foundation flag. The id, name, node ids, section id and kind_structure attributes must
 * be present and well formed, or the constructor throws. The guid falls back to empty, and the
 * rotation and the start and end offsets along X, Y and Z fall back to 0.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Member
{
    internal class Brace : AbstractMember, ILineMember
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

        /// <summary>
        /// Fixed at Brace for every instance.
        /// </summary>
        public MemberCategory Category { get; } = MemberCategory.Brace;

        public Brace(XElement xStbBrace)
        {
            // int.Parse uses the current culture here, unlike the invariant culture used for the
            // decimals below.
            this.ID = int.Parse(xStbBrace.Attribute("id").Value);
            this.Name = xStbBrace.Attribute("name").Value;
            this.StartNodeID = int.Parse(xStbBrace.Attribute("id_node_start").Value);
            this.EndNodeID = int.Parse(xStbBrace.Attribute("id_node_end").Value);
            this.IDSection = int.Parse(xStbBrace.Attribute("id_section").Value);
            // An unrecognized kind_structure becomes RC through GetKindStructure rather than
            // throwing.
            this.KindStructure = GetKindStructure(xStbBrace.Attribute("kind_structure").Value);
            this.GUID = xStbBrace.Attribute("guid") is { } a ? a.Value : string.Empty;
            // Pattern matching on the attribute keeps a missing rotate at 0 instead of throwing.
            this.Rotate = xStbBrace.Attribute("rotate") is { } b ? double.Parse(b.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetStartX = xStbBrace.Attribute("offset_start_X") is { } c ? double.Parse(c.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetStartY = xStbBrace.Attribute("offset_start_Y") is { } d ? double.Parse(d.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetStartZ = xStbBrace.Attribute("offset_start_Z") is { } e ? double.Parse(e.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetEndX = xStbBrace.Attribute("offset_end_X") is { } f ? double.Parse(f.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetEndY = xStbBrace.Attribute("offset_end_Y") is { } g ? double.Parse(g.Value, CultureInfo.InvariantCulture) : 0;
            this.OffsetEndZ = xStbBrace.Attribute("offset_end_Z") is { } h ? double.Parse(h.Value, CultureInfo.InvariantCulture) : 0;
        }
    }
}
