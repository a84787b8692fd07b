/*
 * Reads a footing from one XML element: seven dimensions, a 2D start and end point and an optional
 * story number. GetNodes lifts the 2D points to the top of the rising wall, GetFootingCode joins
 * the dimensions into a hyphenated key, and GetSectionCode sizes a concrete section from the
 * rising wall's width and full height. Section pairs that code with EELName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
    public class FootingMember : AbstractStructuralMember, IEELLineMember
    {
        public string EELName { get; set; }
        public double RisingHeight { get; set; }
        public double RisingWidth1 { get; set; }
        public double RisingWidth2 { get; set; }
        public double EmbedDepth { get; set; }
        public double BottomPlateWidth1 { get; set; }
        public double BottomPlateWidth2 { get; set; }
        public double BottomPlateThickness { get; set; }

        /// <summary>
        /// The constructor leaves EELName unset, so the section's Name stays null until it is
        /// assigned.
        /// </summary>
        public EELSection Section => new EELSection(GetSectionCode(), EELName);

        protected string StartNode { get; set; }
        protected string EndNode { get; set; }

        public FootingMember(XElement xCEDXMFooting, List<Story> stories)
        {
            RisingHeight = double.Parse(xCEDXMFooting.Element("立ち上がり高さ").Value);
            RisingWidth1 = double.Parse(xCEDXMFooting.Element("立ち上がり幅寸法1").Value);
            RisingWidth2 = double.Parse(xCEDXMFooting.Element("立ち上がり幅寸法2").Value);
            EmbedDepth = double.Parse(xCEDXMFooting.Element("根入れ深さ").Value);
            BottomPlateWidth1 = double.Parse(xCEDXMFooting.Element("底盤幅寸法1").Value);
            BottomPlateWidth2 = double.Parse(xCEDXMFooting.Element("底盤幅寸法2").Value);
            BottomPlateThickness = double.Parse(xCEDXMFooting.Element("底盤厚").Value);
            // The attribute holds space-separated points, each expected as two comma-separated
            // values; only the first two tokens are used.
            List<string> nodesList = xCEDXMFooting.Element("線分2D").Attribute("始点終点").Value.Split(' ').ToList();
            StartNode = nodesList[0]; EndNode = nodesList[1];
            { int storyNo = string.IsNullOrEmpty(xCEDXMFooting.Element("層")?.Value) ? 0 : int.Parse(xCEDXMFooting.Element("層").Value); Story = stories.Where(x => x.No == storyNo).ElementAt(0); };
        }

        protected override List<CEDXMNode> GetNodes()
        {
            List<CEDXMNode> nodes = new List<CEDXMNode>();
            var startNode = new List<double>(StartNode.Split(',').Select(double.Parse));
            var endNode = new List<double>(EndNode.Split(',').Select(double.Parse));
            // Each point must hold exactly two values so the appended height lands at index 2;
            // e.g. Story.Z 0 and RisingHeight 400 put both ends at 400.
            startNode.Add(Story.Z + RisingHeight);
            endNode.Add(Story.Z + RisingHeight);
            nodes.Add(new CEDXMNode(startNode[0], startNode[1], startNode[2]));
            nodes.Add(new CEDXMNode(endNode[0], endNode[1], endNode[2]));
            return nodes;
        }

        public string GetFootingCode()
        {
            // E.g. "400-60-60-120-300-300-150" for height 400, rising widths 60 and 60, embed
            // depth 120, slab widths 300 and 300, and thickness 150.
            string footingCode = RisingHeight.ToString() + "-"
                + RisingWidth1.ToString() + "-"
                + RisingWidth2.ToString() + "-"
                + EmbedDepth.ToString() + "-"
                + BottomPlateWidth1.ToString() + "-"
                + BottomPlateWidth2.ToString() + "-"
                + BottomPlateThickness.ToString();
            return footingCode;
        }

        public virtual string GetSectionCode()
        {
            // Width adds both rising widths and depth is RisingHeight plus EmbedDepth; the values
            // above give "Fc,RCBeam,120,520,0,基礎".
            string sectionCode = "Fc,RCBeam"
                + string.Format(",{0}", RisingWidth1 + RisingWidth2)
                + string.Format(",{0}", RisingHeight + EmbedDepth)
                + "," + "0" + "," + "基礎";
            return sectionCode;
        }
    }
}
