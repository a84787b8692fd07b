/*
 * Reads a joist from one XML element in the same way as the diagonal member, taking the story,
 * section data, 3D endpoints and optional corrections. GetNodes returns the parsed endpoints
 * unchanged, with no sideways shift. GetSectionCode writes the shared timber section layout ending
 * in 根太, which EELSection maps to structure type 13.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
    public class JoistMember : AbstractStructuralMember, IEELLineMember
    {
        /// <summary>
        /// Built afresh on every read from the current field values.
        /// </summary>
        public EELSection Section => new EELSection(GetSectionCode());

        private string StartNode { get; set; }

        private string EndNode { get; set; }

        private double StartNode_HeightCorrection { get; set; }

        private double EndNode_HeightCorrection { get; set; }

        private double StartNode_Correction { get; set; }

        private double EndNode_Correction { get; set; }

        public int LeaningDirection { get; set; }

        public double LeaningDistance { get; set; }

        public JoistMember(XElement xCEDXMJoist, List<Story> stories)
        {
            { int storyNo = int.Parse(xCEDXMJoist.Element("層").Value); Story = stories.Where(x => x.No == storyNo).ElementAt(0); }
            TypeCode = int.Parse(xCEDXMJoist.Element("種類").Element("コード").Value);
            // A zero size is replaced with 0.1; a non-zero one is kept.
            Dim1 = double.Parse(xCEDXMJoist.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMJoist.Element("寸法").Element("寸法1").Value) : 0.1;
            Dim2 = double.Parse(xCEDXMJoist.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMJoist.Element("寸法").Element("寸法2").Value) : 0.1;
            string rawSpecies = xCEDXMJoist.Element("樹種").Value;
            // An empty species falls back to スギ; spaces and hyphens are removed from species and
            // grade.
            TimberSpecies = rawSpecies != string.Empty ? rawSpecies.Replace(" ", string.Empty).Replace("-", string.Empty) : "スギ";
            TimberGrade = xCEDXMJoist.Element("等級").Value.Replace(" ", string.Empty).Replace("-", string.Empty);
            XElement xStartNode = xCEDXMJoist.Element("始点3D");
            XElement xEndNode = xCEDXMJoist.Element("終点3D");
            // Both 3D elements and their 点 attributes must exist; the correction values below are
            // optional and default to 0.
            StartNode = xStartNode.Attribute("点").Value;
            EndNode = xEndNode.Attribute("点").Value;
            XElement xID = xCEDXMJoist.Element("ID");
            ID = (string.IsNullOrEmpty(xID?.Value)) ? string.Empty : xID.Value;
            StartNode_Correction = (string.IsNullOrEmpty(xStartNode?.Element("補正値")?.Value) ? 0 : double.Parse(xStartNode.Element("補正値").Value));
            EndNode_Correction = (string.IsNullOrEmpty(xEndNode?.Element("補正値")?.Value) ? 0 : double.Parse(xEndNode.Element("補正値").Value));
            StartNode_HeightCorrection = (string.IsNullOrEmpty(xStartNode?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xStartNode.Element("高さ補正値").Value));
            EndNode_HeightCorrection = (string.IsNullOrEmpty(xEndNode?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xEndNode.Element("高さ補正値").Value));

        }

        protected override List<CEDXMNode> GetNodes()
        {
            List<CEDXMNode> nodes = new List<CEDXMNode>();
            // Each point string needs at least three comma-separated numbers; extra values are
            // ignored.
            var startNode = StartNode.Split(',').Select(double.Parse).ToList();
            var endNode = EndNode.Split(',').Select(double.Parse).ToList();
            nodes.Add(new CEDXMNode(startNode[0], startNode[1], startNode[2]));
            nodes.Add(new CEDXMNode(endNode[0], endNode[1], endNode[2]));
            return nodes;
        }

        public string GetSectionCode()
        {
            // As with the column, Dim2 precedes Dim1, and rotation keeps default formatting; e.g.
            // スギ, E70, Dim2 45, Dim1 105 and rotation 0 give "スギ,E70,45.00,105.00,0,根太".
            string sectionCode = TimberSpecies + "," + TimberGrade
                + string.Format(",{0:F2}", Dim2)
                + string.Format(",{0:F2}", Dim1)
                + string.Format(",{0}", Rotation)
                + "," + "根太";
            return sectionCode;
        }
    }
}
