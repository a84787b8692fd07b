/*
 * Builds a window-support member from one XML element of the import data, reading its story, type
 * code, dimensions, timber species and grade, and its two end points. The end points are kept as
 * comma-separated coordinate text and are parsed into two CEDXMNode objects only when GetNodes is
 * called. GetSectionCode joins the parsed fields into one comma-separated section string. The
 * Section property wraps that string in a new EELSection each time it is read, so it follows the
 * current field values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
    public class WindowSupportMember : AbstractStructuralMember, IEELLineMember
    {

        /// <summary>
        /// Built anew from GetSectionCode on every read, not cached.
        /// </summary>
        public EELSection Section => new EELSection(GetSectionCode());

        string StartNode { get; set; }
        string EndNode { get; set; }

        double StartNode_HeightCorrection { get; set; }
        double EndNode_HeightCorrection { get; set; }

        double StartNode_Correction { get; set; }
        double EndNode_Correction { get; set; }

        public int LeaningDirection { get; set; }
        public double LeaningDistance { get; set; }
        public WindowSupportMember(XElement xCEDXMWindowSupport, List<Story> stories)
        {
            // The story lookup throws if no story in the list has the element's number, since
            // ElementAt(0) needs at least one match.
            int storyNo = Int32.Parse(xCEDXMWindowSupport.Element("層").Value);
            this.Story = stories.Where(x => x.No == storyNo).ElementAt(0);
            TypeCode = Int32.Parse(xCEDXMWindowSupport.Element("種類").Element("コード").Value);
            // A zero dimension is replaced by 0.1, so a 寸法1 of 0 gives a Dim1 of 0.1, while
            // nonzero values are kept as parsed.
            Dim1 = double.Parse(xCEDXMWindowSupport.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMWindowSupport.Element("寸法").Element("寸法1").Value) : 0.1;
            Dim2 = double.Parse(xCEDXMWindowSupport.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMWindowSupport.Element("寸法").Element("寸法2").Value) : 0.1;
            string tmptimberSpecies = xCEDXMWindowSupport.Element("樹種").Value;
            // An empty species defaults to スギ, and spaces and commas are stripped so that neither
            // field can break the comma-separated section code.
            TimberSpecies = tmptimberSpecies == string.Empty ? "スギ" : tmptimberSpecies.Replace(" ", string.Empty).Replace(",", string.Empty);
            TimberGrade = xCEDXMWindowSupport.Element("等級").Value.Replace(" ", string.Empty).Replace(",", string.Empty);
            XElement xStartNode3DCoordinate = xCEDXMWindowSupport.Element("始点3D");
            XElement xEndNode3DCoordinate = xCEDXMWindowSupport.Element("終点3D");

            StartNode = xStartNode3DCoordinate.Attribute("点").Value;
            EndNode = xEndNode3DCoordinate.Attribute("点").Value;

            XElement xID = xCEDXMWindowSupport.Element("ID");
            ID = string.IsNullOrEmpty(xID?.Value) ? string.Empty : xID.Value;

            // A correction value is 0.0 when its element is absent or empty.
            StartNode_Correction = string.IsNullOrEmpty(xStartNode3DCoordinate?.Element("補正値")?.Value) ? 0.0 : double.Parse(xStartNode3DCoordinate.Element("補正値").Value);
            EndNode_Correction = string.IsNullOrEmpty(xEndNode3DCoordinate?.Element("補正値")?.Value) ? 0.0 : double.Parse(xEndNode3DCoordinate.Element("補正値").Value);

            StartNode_HeightCorrection = string.IsNullOrEmpty(xStartNode3DCoordinate?.Element("高さ補正値")?.Value) ? 0.0 : double.Parse(xStartNode3DCoordinate.Element("高さ補正値").Value);
            EndNode_HeightCorrection = string.IsNullOrEmpty(xEndNode3DCoordinate?.Element("高さ補正値")?.Value) ? 0.0 : double.Parse(xEndNode3DCoordinate.Element("高さ補正値").Value);
        }

        protected override List<CEDXMNode> GetNodes()
        {
            List<CEDXMNode> returnResult = new List<CEDXMNode>();
            // Point text is expected as x,y,z, and fewer than three parts makes the indexing below
            // throw.
            List<double> startNodeList = StartNode.Split(',').Select(double.Parse).ToList();
            List<double> endNodeList = EndNode.Split(',').Select(double.Parse).ToList();
            returnResult.Add(new CEDXMNode(startNodeList[0], startNodeList[1], startNodeList[2]));
            returnResult.Add(new CEDXMNode(endNodeList[0], endNodeList[1], endNodeList[2]));

            return returnResult;
        }

        public string GetSectionCode()
        {
            string memberType = TypeCode == 3 ? "窓台" : "窓まぐさ";
            // For example, species スギ, grade G, Dim2 105 and Dim1 120 give スギ,G,105.00,120.00,
            // followed by Rotation and the member type.
            string sectionCode = TimberSpecies + "," + TimberGrade + String.Format(",{0:F2}", Dim2) + String.Format(",{0:F2}", Dim1) + String.Format(",{0}", Rotation) + "," + memberType;
            return sectionCode;
        }
    }
}
