/*
 * Models the slab under a footing: it reuses the footing's parsed dimensions, 2D endpoints and
 * story, but places the line lower and sizes the section from the slab dimensions instead of the
 * rising wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
    public class BottomPlateMember : FootingMember, IEELLineMember
    {
        public BottomPlateMember(XElement xCEDXMFooting, List<Story> stories) : base(xCEDXMFooting, stories) { }
        protected override List<CEDXMNode> GetNodes()
        {
            List<CEDXMNode> nodes = new List<CEDXMNode>();
            var startNode = new List<double>(StartNode.Split(',').Select(double.Parse));
            var endNode = new List<double>(EndNode.Split(',').Select(double.Parse));
            // Both ends sit at Story.Z - (EmbedDepth - BottomPlateThickness); with Story.Z 0,
            // EmbedDepth 300 and thickness 150 the line lies at -150.
            startNode.Add(Story.Z - (EmbedDepth - BottomPlateThickness));
            endNode.Add(Story.Z - (EmbedDepth - BottomPlateThickness));
            nodes.Add(new CEDXMNode(startNode[0], startNode[1], startNode[2]));
            nodes.Add(new CEDXMNode(endNode[0], endNode[1], endNode[2]));
            return nodes;
        }

        public override string GetSectionCode()
        {
            // Width is the sum of both slab widths and depth is the slab thickness; e.g. widths
            // 300 and 300 with thickness 150 give "Fc,RCBeam,600,150,0,基礎".
            string sectionCode = "Fc,RCBeam"
                + string.Format(",{0}", BottomPlateWidth1 + BottomPlateWidth2)
                + string.Format(",{0}", BottomPlateThickness)
                + "," + "0" + "," + "基礎";
            return sectionCode;
        }
    }
}
