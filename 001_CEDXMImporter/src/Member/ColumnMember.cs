/*
 * Builds a vertical column from one XML column element. The constructor reads the story, type,
 * dimensions, timber data, plan point and top and bottom heights; GetNodes turns them into a
 * bottom and a top node at the same offset plan position; GetSectionCode packs the section into
 * the comma-separated code that EELSection reads back. Elements read with plain .Value must be
 * present, while ID, shape, rotation, eccentricity and the top's 勝ち負け fall back to defaults when
 * absent or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
    public class ColumnMember : AbstractStructuralMember, IEELLineMember
    {
        /// <summary>
        /// A new EELSection is built on each access, so it reflects the current field values.
        /// </summary>
        public EELSection Section => new EELSection(GetSectionCode());
        public double EccentricityX { get; private set; }

        public double EccentricityY { get; private set; }

        public int IsThrough { get; private set; }

        private List<double> OriginXY { get; set; }

        private double TopZ { get; set; }

        private double BottomZ { get; set; }

        public ColumnMember(XElement xCEDXMColumn, List<Story> stories)
        {
            { int storyNo = int.Parse(xCEDXMColumn.Element("層").Value); Story = stories.Where(x => x.No == storyNo).ElementAt(0); }
            TypeCode = int.Parse(xCEDXMColumn.Element("種類").Element("コード").Value);
            // A dimension of zero becomes 0.1; any other value is kept as parsed.
            Dim1 = double.Parse(xCEDXMColumn.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMColumn.Element("寸法").Element("寸法1").Value) : 0.1;
            Dim2 = double.Parse(xCEDXMColumn.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMColumn.Element("寸法").Element("寸法2").Value) : 0.1;
            string rawSpecies = xCEDXMColumn.Element("樹種").Value;
            // An empty species defaults to スギ; spaces and hyphens are stripped from species and
            // grade alike.
            TimberSpecies = rawSpecies != string.Empty ? rawSpecies.Replace(" ", string.Empty).Replace("-", string.Empty) : "スギ";
            TimberGrade = xCEDXMColumn.Element("等級").Value.Replace(" ", string.Empty).Replace("-", string.Empty);
            OriginXY = new List<double>(xCEDXMColumn.Element("配置点").Attribute("点").Value.Split(',').Select(double.Parse));
            TopZ = double.Parse(xCEDXMColumn.Element("上端").Element("Z").Value);
            BottomZ = double.Parse(xCEDXMColumn.Element("下端").Element("Z").Value);
            XElement xID = xCEDXMColumn.Element("ID");
            ID = (string.IsNullOrEmpty(xID?.Value)) ? string.Empty : xID.Value;
            XElement xShape = xCEDXMColumn.Element("形状");
            ShapeCode = (string.IsNullOrEmpty(xShape?.Value)) ? 0 : int.Parse(xShape.Value);
            XElement xRotation = xCEDXMColumn.Element("回転角度");
            Rotation = (string.IsNullOrEmpty(xRotation?.Value) ? 0 : double.Parse(xRotation.Value));
            XElement xEccentricity = xCEDXMColumn.Element("偏心");
            EccentricityX = (string.IsNullOrEmpty(xEccentricity?.Attribute("X")?.Value) ? 0 : double.Parse(xEccentricity.Attribute("X").Value));
            EccentricityY = (string.IsNullOrEmpty(xEccentricity?.Attribute("Y")?.Value) ? 0 : double.Parse(xEccentricity.Attribute("Y").Value));
            // -1 marks an absent or empty 勝ち負け value under 上端.
            IsThrough = (string.IsNullOrEmpty(xCEDXMColumn.Element("上端")?.Element("勝ち負け")?.Value) ? -1 : int.Parse(xCEDXMColumn.Element("上端").Element("勝ち負け").Value));
        }

        protected override List<CEDXMNode> GetNodes()
        {
            List<CEDXMNode> nodes = new List<CEDXMNode>();
            // Eccentricity shifts the plan position; the bottom node comes first, then the top,
            // both at the same X and Y.
            double x = OriginXY[0] + EccentricityX;
            double y = OriginXY[1] + EccentricityY;
            double bottomZ = BottomZ;
            double topZ = TopZ;

            nodes.Add(new CEDXMNode(x, y, bottomZ));
            nodes.Add(new CEDXMNode(x, y, topZ));

            return nodes;
        }

        public string GetSectionCode()
        {
            // Dim2 is written before Dim1, so EELSection's first size is Dim2; e.g. スギ, E70, Dim2
            // 105, Dim1 120 and rotation 0 give "スギ,E70,105.00,120.00,0.00,柱".
            string sectionCode = TimberSpecies + "," + TimberGrade
                + string.Format(",{0:F2}", Dim2)
                + string.Format(",{0:F2}", Dim1)
                + string.Format(",{0:F2}", Rotation)
                + "," + "柱";
            return sectionCode;
        }
    }
}
