/*
 * Builds a diagonal brace from one XML element. The constructor reads the story, section data, 3D
 * start and end points and optional offset data. GetNodes shifts both endpoints sideways by the
 * same horizontal vector before returning them. GetAxisVector and GetLeaningVector derive that
 * shift from the endpoint coordinates, the offset direction flag and the offset distance.
 * GetSectionCode produces the same comma-separated layout as the other timber members, with 筋交い as
 * its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
    public class DiagonalMember : AbstractStructuralMember, IEELLineMember
    {
        public EELSection Section => new EELSection(GetSectionCode());

        private string StartNode { get; set; }

        private string EndNode { get; set; }

        private double StartNode_HeightCorrection { get; set; }

        private double EndNode_HeightCorrection { get; set; }

        private double StartNode_Correction { get; set; }

        private double EndNode_Correction { get; set; }

        public int LeaningDirection { get; set; }

        public double LeaningDistance { get; set; }

        public int Top { get; set; }

        public DiagonalMember(XElement xCEDXMDiagonal, List<Story> stories)
        {
            { int storyNo = int.Parse(xCEDXMDiagonal.Element("層").Value); Story = stories.Where(x => x.No == storyNo).ElementAt(0); }
            TypeCode = int.Parse(xCEDXMDiagonal.Element("種類").Element("コード").Value);
            Dim1 = double.Parse(xCEDXMDiagonal.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMDiagonal.Element("寸法").Element("寸法1").Value) : 0.1;
            Dim2 = double.Parse(xCEDXMDiagonal.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMDiagonal.Element("寸法").Element("寸法2").Value) : 0.1;
            string rawSpecies = xCEDXMDiagonal.Element("樹種").Value;
            TimberSpecies = rawSpecies != string.Empty ? rawSpecies.Replace(" ", string.Empty).Replace("-", string.Empty) : "スギ";
            TimberGrade = xCEDXMDiagonal.Element("等級").Value.Replace(" ", string.Empty).Replace("-", string.Empty);
            XElement xStartNode = xCEDXMDiagonal.Element("始点3D");
            XElement xEndNode = xCEDXMDiagonal.Element("終点3D");
            // The raw point strings are kept and parsed only when nodes are requested; each needs
            // at least three comma-separated numbers.
            StartNode = xStartNode.Attribute("点").Value;
            EndNode = xEndNode.Attribute("点").Value;
            XElement xLeaning = xCEDXMDiagonal.Element("筋交い");
            // Without a 筋交い element, the direction, distance and top flag all default to 0.
            LeaningDirection = (string.IsNullOrEmpty(xLeaning?.Element("筋交い寄り方向")?.Value) ? 0 : int.Parse(xLeaning.Element("筋交い寄り方向").Value));
            LeaningDistance = (string.IsNullOrEmpty(xLeaning?.Element("筋交い寄り量")?.Value) ? 0 : double.Parse(xLeaning.Element("筋交い寄り量").Value));
            Top = (string.IsNullOrEmpty(xLeaning?.Element("筋交い上端点")?.Value) ? 0 : int.Parse(xLeaning.Element("筋交い上端点").Value));
            XElement xID = xCEDXMDiagonal.Element("ID");
            ID = (string.IsNullOrEmpty(xID?.Value)) ? string.Empty : xID.Value;
            StartNode_Correction = (string.IsNullOrEmpty(xStartNode?.Element("補正値")?.Value) ? 0 : double.Parse(xStartNode.Element("補正値").Value));
            EndNode_Correction = (string.IsNullOrEmpty(xEndNode?.Element("補正値")?.Value) ? 0 : double.Parse(xEndNode.Element("補正値").Value));
            StartNode_HeightCorrection = (string.IsNullOrEmpty(xStartNode?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xStartNode.Element("高さ補正値").Value));
            EndNode_HeightCorrection = (string.IsNullOrEmpty(xEndNode?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xEndNode.Element("高さ補正値").Value));
        }

        protected override List<CEDXMNode> GetNodes()
        {
            List<CEDXMNode> nodes = new List<CEDXMNode>();
            // Both endpoints get the same offset, so the brace keeps its length and direction and
            // only moves parallel to itself.
            var startNode = StartNode.Split(',').Select(double.Parse).ToArray();
            var endNode = EndNode.Split(',').Select(double.Parse).ToArray();
            var axis = GetAxisVector(startNode, endNode);
            var leaningVector = GetLeaningVector(axis, LeaningDirection, LeaningDistance);
            for (int i = 0; i < 3; i++)
            {
                startNode[i] += leaningVector[i];
                endNode[i] += leaningVector[i];
            }
            nodes.Add(new CEDXMNode(startNode[0], startNode[1], startNode[2]));
            nodes.Add(new CEDXMNode(endNode[0], endNode[1], endNode[2]));
            return nodes;
        }

        /// <summary>
        /// Returns the endpoint difference oriented so its Z component is never negative: when i is
        /// higher it is i minus j, otherwise j minus i. For example, i=(0,0,3000) and j=(1000,0,0)
        /// give (-1000,0,3000).
        /// </summary>
        public double[] GetAxisVector(double[] i, double[] j)
        {
            double[] axisVector = Enumerable.Repeat(0.0, 3).ToArray();
            double heightDifference = i[2] - j[2];
            for (int index = 0; index < 3; index++)
            {
                if (heightDifference > 0)
                {
                    axisVector[index] = i[index] - j[index];
                }
                else
                {
                    axisVector[index] = j[index] - i[index];
                }
            }
            return axisVector;
        }

        /// <summary>
        /// Rotates the axis's horizontal part by 90 degrees in plan, counterclockwise for direction
        /// 0 and clockwise for any other value, then scales it to the given distance while Z stays
        /// 0. With axis (-1000,0,3000), direction 0 and distance 30, (0,-1000,0) has length 1000
        /// and scales to (0,-30,0).
        /// </summary>
        public double[] GetLeaningVector(double[] axis, int direction, double distance)
        {
            /// axisは梁が30度以上傾いている場合Z方向成分をほとんど持っているので
            /// Z方向はゼロで考えていいと思う。
            double[] leaningDirectionVector = Enumerable.Repeat(0.0, 3).ToArray();
            if (direction == 0)
            {
                leaningDirectionVector[0] = -axis[1];
                leaningDirectionVector[1] = axis[0];
            }
            else
            {
                leaningDirectionVector[0] = axis[1];
                leaningDirectionVector[1] = -axis[0];
            }
            double length = Math.Sqrt(Math.Pow(leaningDirectionVector[0], 2) + Math.Pow(leaningDirectionVector[1], 2));
            double[] vector = leaningDirectionVector.Select(x => x * (distance / length)).ToArray();
            return vector;
        }

        public string GetSectionCode()
        {
            // Rotation is written with default number formatting here rather than two decimals;
            // EELSection parses either form.
            string sectionCode = TimberSpecies + "," + TimberGrade
                + string.Format(",{0:F2}", Dim2)
                + string.Format(",{0:F2}", Dim1)
                + string.Format(",{0}", Rotation)
                + "," + "筋交い";
            return sectionCode;
        }
    }
}
