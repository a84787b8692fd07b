/*
 * Decides, one filter at a time, whether a beam, plate, spring or wall element remains. The Filter
 * component builds an instance with a key and fills the value list matching that key's kind
 * through one of the setters. Each IsRemain overload switches on Key to pick the element's
 * attribute and hands it to the Has overload for its type, which looks only at the list of that
 * type. Values put in another list are never consulted. Range keys go through InRange, or in the
 * wall overload through In directly. Keys not handled in an overload reject the element: the beam
 * overload sends them to InRange, which returns false for non-range keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using DATA;
using Section = EEL.AssembleComponent.Section;

namespace EEL
{
    /// <summary>
    /// One filtering condition made by the Filter component: an attribute key and the values to keep.
    /// Model View and Solver View keep an element only if every filter keeps it. An element keeps when
    /// its attribute under the key equals one of the values (numbers within Constants.ToleranceToFilter),
    /// or for RangeX/Y/Z[m] when all its nodes lie in one of the intervals. An element that does not
    /// carry the key's attribute (a plate has no section type, a wall no colour ...) is not kept.
    /// Numbers shown one-based (Element No, Node No I/J) are compared one-based; Element Type runs beam
    /// 0-3, plate 4-7, spring 8-10 as in the *Element Type list.
    /// </summary>
    public class AttributeFilter
    {
        /// <summary>
        /// Compared against the case labels by exact, case-sensitive string match.
        /// </summary>
        public string Key { get; }
        /// <summary>
        /// An empty list means no element passes under a key of this value type.
        /// </summary>
        private List<string> stringValues = new List<string>();
        private List<int> intValues = new List<int>();
        private List<double> doubleValues = new List<double>();
        private List<Color> colorValues = new List<Color>();
        private List<Interval> intervals = new List<Interval>();

        public AttributeFilter(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Each setter keeps the caller's list object itself, so later changes the caller makes to
        /// it also change this filter.
        /// </summary>
        public void SetStringValues(List<string> values) { stringValues = values; }
        public void SetIntValues(List<int> values) { intValues = values; }
        public void SetDoubleValues(List<double> values) { doubleValues = values; }
        public void SetColorValues(List<Color> values) { colorValues = values; }
        public void SetIntervals(List<Interval> values) { intervals = values; }

        /// <summary>
        /// Gives the input prompt for a key; the three start-point keys, the three end-point keys
        /// and the three range keys each share one text, and an unknown key gets an empty string.
        /// </summary>
        public static string GetValueInputDescription(string key)
        {
            switch (key)
            {
                case "Name": return "断面名\n文字列を入力してください。";
                case "Material(BeamElement)": return "要素に設定した材料名\n文字列を入力してください。";
                case "Material(SectionList)": return "断面リストの材料名\n文字列を入力してください。";
                case "UserText": return "ユーザーテキスト\n文字列を入力してください。";
                case "Position": return "通り名\n文字列を入力してください。";
                case "Section Type": return "断面タイプ\n文字列を入力してください。";
                case "Group": return "グループ名\n文字列を入力してください。";
                case "Profile": return "断面形状\n文字列を入力してください。";
                case "Element Type": return "要素タイプ\n整数を入力してください。";
                case "FloorNo": return "階番号\n整数を入力してください。";
                case "ThickNo": return "板厚番号\n整数を入力してください。";
                case "Element No": return "要素番号\n整数を入力してください。";
                case "Member Type": return "部材種別\n整数を入力してください。";
                case "Node No I": return "始端の節点番号\n整数を入力してください。";
                case "Node No J": return "終端の節点番号\n整数を入力してください。";
                case "Rotation": return "回転角\n数値を入力してください。";
                case "iX[m]": case "iY[m]": case "iZ[m]": return "始端の座標値 [m]\n数値を入力してください。";
                case "jX[m]": case "jY[m]": case "jZ[m]": return "終端の座標値 [m]\n数値を入力してください。";
                case "Length[m]": return "要素長さ [m]\n数値を入力してください。";
                case "Color": return "表示色\n色を入力してください。";
                case "RangeX[m]": case "RangeY[m]": case "RangeZ[m]": return "座標値の範囲 [m]\nDomainを入力してください。";
                default: return "";
            }
        }

        public bool IsRemain(Element element, List<Node> nodes, List<Section> sections, DataTree<Color> memberColor)
        {
            // sec_no is one-based, and zero or a number past the list yields null. For example,
            // sec_no 3 with two sections gives null, and every section-based key then rejects the
            // element.
            Section section = element.sec_no > 0 && element.sec_no <= sections.Count ? sections[element.sec_no - 1] : null;
            // Both nodes are looked up before the switch, so element.I and element.J must be valid
            // zero-based indices into nodes whatever the key.
            Node i = nodes[element.I], j = nodes[element.J];
            switch (Key)
            {
                case "Name": return Has(element.Sec);
                case "Material(BeamElement)": return Has(element.Mat);
                case "Material(SectionList)": return section != null && Has(section.materialType);
                case "UserText": return Has(element.userText);
                case "Position": return Has(element.position);
                case "Section Type": return section != null && Has(section.type);
                case "Group": return Has(element.group);
                case "Profile": return section != null && Has(section.profile);
                case "Element Type": return Has(element.type);
                case "FloorNo": return Has(element.floorNo);
                // No is zero-based, so a filter value of 1 matches the element whose No is 0.
                case "Element No": return Has(element.No + 1);
                case "Member Type": return section != null && Has(section.elementType);
                case "Node No I": return Has(element.I + 1);
                case "Node No J": return Has(element.J + 1);
                case "Rotation": return Has(element.RotateAxis);
                case "iX[m]": return Has(i.X);
                case "iY[m]": return Has(i.Y);
                case "iZ[m]": return Has(i.Z);
                case "jX[m]": return Has(j.X);
                case "jY[m]": return Has(j.Y);
                case "jZ[m]": return Has(j.Z);
                case "Length[m]": return Has(element.Length);
                case "Color":
                    // Colours are looked up by the path {No}; an element with no branch or an
                    // empty one is rejected, and only the branch's first colour is compared.
                    var branch = memberColor.Branch(new GH_Path(element.No));
                    return branch != null && branch.Count > 0 && Has(branch[0]);
                // The default reaches InRange for the three range keys and for every key not
                // listed above, which InRange then rejects.
                default: return InRange(new List<Node> { i, j });
            }
        }

        public bool IsRemain(MeshElement element, List<Node> nodes)
        {
            switch (Key)
            {
                case "Material(BeamElement)": return Has(element.Mat);
                case "UserText": return Has(element.userText);
                case "Group": return Has(element.group);
                // Adding 4 moves plate types 0-3 onto 4-7 of the shared Element Type numbering.
                case "Element Type": return Has(element.type + 4);
                case "ThickNo": return Has(element.Thick);
                case "Element No": return Has(element.No + 1);
                case "Rotation": return Has(element.RotateAxis);
                case "Color": return Has(element.color);
                case "RangeX[m]":
                case "RangeY[m]":
                case "RangeZ[m]":
                    var indices = new[] { element.indexA, element.indexB, element.indexC, element.indexD };
                    // Vertex slots set to NotAssignedMeshVertexIndex are dropped, so a triangle is
                    // tested on its three nodes. If every slot were dropped, the empty list would
                    // make All true and the plate would pass whenever any interval exists.
                    return InRange(indices.Where(x => x != Constants.NotAssignedMeshVertexIndex).Select(x => nodes[x]).ToList());
                default: return false;
            }
        }

        public bool IsRemain(SpringElement element, List<Node> nodes)
        {
            Node i = nodes[element.I], j = nodes[element.J];
            switch (Key)
            {
                case "UserText": return Has(element.userText);
                case "Group": return Has(element.group);
                // Adding 8 moves spring types onto 8-10 of the shared numbering.
                case "Element Type": return Has(element.type + 8);
                case "Element No": return Has(element.No + 1);
                case "Node No I": return Has(element.I + 1);
                case "Node No J": return Has(element.J + 1);
                case "Rotation": return Has(element.RotateAxis);
                case "iX[m]": return Has(i.X);
                case "iY[m]": return Has(i.Y);
                case "iZ[m]": return Has(i.Z);
                case "jX[m]": return Has(j.X);
                case "jY[m]": return Has(j.Y);
                case "jZ[m]": return Has(j.Z);
                case "RangeX[m]":
                case "RangeY[m]":
                case "RangeZ[m]":
                    return InRange(new List<Node> { i, j });
                default: return false;
            }
        }

        /// <summary>
        /// A wall carries no nodes here: its ranges are read from its base line (X, Y) and its two
        /// levels Z1, Z2.
        /// </summary>
        public bool IsRemain(WallElement element)
        {
            switch (Key)
            {
                case "Name": return Has(element.Sec);
                case "Material(BeamElement)": return Has(element.Mat);
                case "UserText": return Has(element.userText);
                case "Position": return Has(element.position);
                case "Group": return Has(element.group);
                case "FloorNo": return Has(element.floorNo);
                case "Element No": return Has(element.No + 1);
                case "Length[m]": return Has(element.Length);
                // Both ends of the base line must fall inside the same interval; since an interval
                // is convex, this keeps the whole line inside it.
                case "RangeX[m]": return intervals.Any(d => In(d, element.ln.From.X) && In(d, element.ln.To.X));
                case "RangeY[m]": return intervals.Any(d => In(d, element.ln.From.Y) && In(d, element.ln.To.Y));
                case "RangeZ[m]": return intervals.Any(d => In(d, element.Z1) && In(d, element.Z2));
                default: return false;
            }
        }

        private bool Has(string value) { return stringValues.Contains(value); }
        private bool Has(int value) { return intValues.Contains(value); }
        /// <summary>
        /// A match needs a difference strictly below ToleranceToFilter; each listed value is tried
        /// until one is close enough.
        /// </summary>
        private bool Has(double value) { return doubleValues.Any(x => Math.Abs(x - value) < Constants.ToleranceToFilter); }
        /// <summary>
        /// Matching follows the given comparer instead of Color's own Equals, which also compares
        /// how the colour was created and not only its channel values.
        /// </summary>
        private bool Has(Color value) { return colorValues.Contains(value, new ColorAGBAEqualityComparer()); }

        /// <summary>
        /// True when every node lies in one and the same interval on the key's axis.
        /// </summary>
        private bool InRange(List<Node> nodes)
        {
            Func<Node, double> axis;
            switch (Key)
            {
                case "RangeX[m]": axis = n => n.X; break;
                case "RangeY[m]": axis = n => n.Y; break;
                case "RangeZ[m]": axis = n => n.Z; break;
                default: return false;
            }
            // All nodes must share one interval. With intervals [0, 5] and [5, 10] and nodes at 2
            // and 8, each node is covered but no single interval holds both, so the result is
            // false.
            return intervals.Any(d => nodes.All(n => In(d, axis(n))));
        }

        private static bool In(Interval interval, double value)
        {
            double tolerance = Constants.ToleranceToJudgeIncludeInterval;
            // Taking the min and max of the two ends accepts reversed intervals, so [10, 0] acts
            // as [0, 10], and each side is widened by the tolerance.
            return value >= Math.Min(interval[0], interval[1]) - tolerance && value <= Math.Max(interval[0], interval[1]) + tolerance;
        }
    }
}
