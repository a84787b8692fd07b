/*
 * Writes a model held as node, element, wall and section lists into three Shift_JIS CSV files:
 * frames, walls and braces. The files go in a "wallstat" folder next to the given file name.
 * WriteWallstat recreates that folder on every call, then sorts Elements into groups by
 * structureType. Element I, J, K and L are 0-based indexes into Nodes, and sec_no is a 1-based
 * index into SectionList. Node coordinates are written unchanged, while section sizes are divided
 * by Dimension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static EEL.AssembleComponent;
using Section = EEL.AssembleComponent.Section;
using Material = EEL.AssembleComponent.Material;
using DATA;

namespace EEL
{
    /**
     * WST出力用クラス
     */
    public class WSTData
    {
        /**
         * 節点一覧
         */
        public List<Node> Nodes
        {
            get;
            set;
        }

        /**
         * 要素一覧
         */
        public List<Element> Elements
        {
            get;
            set;
        }
        /**
         * メッシュ要素一覧
         */
        public List<MeshElement> MeshElements
        {
            get;
            set;
        }
        /**
         * バネ要素一覧
         */
        public List<SpringElement> SpringElements
        {
            get;
            set;
        }
        /**
         * 壁要素一覧
         */
        public List<WallElement> WallElements
        {
            get;
            set;
        }

        /**
         * 断面情報一覧
         */
        public List<Section> Sections
        {
            get;
            set;
        }

        /**
         * 壁厚み一覧
         */
        public List<Thick> ThickList
        {
            get;
            set;
        }

        /**
         * 材料情報一覧
         */
        public List<Material> Materials
        {
            get;
            set;
        }

        /**
         * 寸法（m→mmの変換用）
         */
        public readonly double Dimension = 1000.0;

        /**
         * 鉄骨断面表へのデータ出力用の断面リスト(mm)
         */
        public List<Section> SectionList = new List<Section>();

        /// <summary>
        /// Nodes, Elements, WallElements and SectionList must all be set before the call. For
        /// "C:\m\model.wst" it writes C:\m\wallstat\model.wst_frame.csv, model.wst_wall.csv and
        /// model.wst_brace.csv.
        /// </summary>
        public void WriteWallstat(string fileName, bool outputNode, bool outputElement, bool outputMaterial, bool outputSection, bool outputBoundary, bool outputLoad, bool outputJoint)
        {
            var dirPath = Path.GetDirectoryName(fileName);
            // GetFileName keeps the extension, so it stays inside each output name, as in
            // "model.wst_frame.csv".
            var Name = Path.GetFileName(fileName);
            // The existing folder is deleted recursively with its contents, so after the call it
            // holds only this run's three files.
            if (Directory.Exists(dirPath + "\\wallstat"))
            {
                Directory.Delete(dirPath + "\\wallstat", true);
            }
            Directory.CreateDirectory(dirPath + "\\wallstat");

            // Codes map to groups as follows: 0 goes to columns, 1 and 3 to girders, 2 and 4 to
            // braces, and the list below to other frames. Any code in none of these groups, such
            // as 8, 9 or 10, appears in no file.
            var ColumnElements = Elements.Where(x => x.structureType == 0).ToList();
            var GirderElements = Elements.Where(x => x.structureType == 1 || x.structureType == 3).ToList();
            var OtherFrameElements = Elements.Where(x => x.structureType == 5 || x.structureType == 6 || x.structureType == 7 ||
                                             x.structureType == 11 || x.structureType == 12 || x.structureType == 13 ||
                                             x.structureType == 14 || x.structureType == 15).ToList();
            var Walls = WallElements;
            // Each wall's four corner nodes, ordered lowest Z first, then by X, then by Y.
            var RectNode = Walls.Select(x => new List<Node>() { Nodes[x.I], Nodes[x.J], Nodes[x.K], Nodes[x.L] }).ToList(); // 壁要素を構成する節点リスト
            RectNode = RectNode.Select(x => x.OrderBy(y => y.Z).ThenBy(y => y.X).ThenBy(y => y.Y).ToList()).ToList();

            // フレーム（柱梁その他）を出力する
            var Braces = Elements.Where(x => x.structureType == 2 || x.structureType == 4).ToList();
            // Append is false, so an existing file of this name is replaced.
            using (StreamWriter w = new StreamWriter(dirPath + "\\wallstat\\" + Name + "_frame.csv", false, Encoding.GetEncoding("Shift_JIS")))
            {
                // Girders are written from the lowest I-node height upward. OrderBy is stable, so
                // members at equal heights keep their order from Elements.
                GirderElements = GirderElements.OrderBy(x => Nodes[x.I].Z).ToList();
                for (int i = 0; i < GirderElements.Count; i++)
                {
                    var iNode = Nodes[GirderElements[i].I];
                    var jNode = Nodes[GirderElements[i].J];
                    // sec_no 1 reads SectionList[0]. With p = {300, 150}, secDepth is 0.3 and
                    // secWidth 0.15.
                    double secDepth = SectionList[GirderElements[i].sec_no - 1].p[0] / Dimension;
                    double secWidth = SectionList[GirderElements[i].sec_no - 1].p[1] / Dimension;
                    // RotateAxis is compared in degrees against 45-degree-wide bands around the
                    // axes.
                    var angle = GirderElements[i].RotateAxis;
                    // Only ends with exactly equal X and Y take this branch. For the same angle,
                    // it writes the two sizes in the opposite order from the branch below.
                    if ((iNode.X - jNode.X) == 0 && (iNode.Y - jNode.Y) == 0) // 梁が通りに直角
                    {
                        // Angles near 90° or 270° (and -90°) take one order, and angles near 0° or
                        // ±180° (down to -225° and up to 405°) take the other. An angle outside
                        // -225°..405° matches neither branch, so the member is not written.
                        if ((45.0 < angle && angle < 135.0) || (225.0 < angle && angle < 315.0) || (-135.0 < angle && angle < -45.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secDepth, secWidth));
                        else if ((-45.0 <= angle && angle <= 45.0) || (135.0 <= angle && angle <= 225.0) || (315.0 <= angle && angle <= 405.0) || (-225.0 <= angle && angle <= -135.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secWidth, secDepth));
                    }
                    else // 梁が通りに沿う
                    {
                        // Here angle 0 with p = {300, 150} writes 0.3,0.15, whereas the branch
                        // above writes 0.15,0.3 for that angle.
                        if ((45.0 < angle && angle < 135.0) || (225.0 < angle && angle < 315.0) || (-135.0 < angle && angle < -45.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secWidth, secDepth));
                        else if ((-45.0 <= angle && angle <= 45.0) || (135.0 <= angle && angle <= 225.0) || (315.0 <= angle && angle <= 405.0) || (-225.0 <= angle && angle <= -135.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secDepth, secWidth));
                    }
                }
                // Columns skip the end-coordinate test and always use the order of the girder
                // branch above. Angle 90 writes depth then width, and angle 0 writes width then
                // depth. Angles outside -225..405 write no row.
                for (int i = 0; i < ColumnElements.Count; i++)
                {
                    var iNode = Nodes[ColumnElements[i].I];
                    var jNode = Nodes[ColumnElements[i].J];
                    double secDepth = SectionList[ColumnElements[i].sec_no - 1].p[0] / Dimension;
                    double secWidth = SectionList[ColumnElements[i].sec_no - 1].p[1] / Dimension;
                    var angle = ColumnElements[i].RotateAxis;
                    if ((45.0 < angle && angle < 135.0) || (225.0 < angle && angle < 315.0) || (-135.0 < angle && angle < -45.0))
                        w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secDepth, secWidth));
                    else if ((-45.0 <= angle && angle <= 45.0) || (135.0 <= angle && angle <= 225.0) || (315.0 <= angle && angle <= 405.0) || (-225.0 <= angle && angle <= -135.0))
                        w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secWidth, secDepth));
                }
                // Other frame members follow exactly the girder rules, but they are not sorted by
                // height and are written in Elements order.
                for (int i = 0; i < OtherFrameElements.Count; i++)
                {
                    var iNode = Nodes[OtherFrameElements[i].I];
                    var jNode = Nodes[OtherFrameElements[i].J];
                    double secDepth = SectionList[OtherFrameElements[i].sec_no - 1].p[0] / Dimension;
                    double secWidth = SectionList[OtherFrameElements[i].sec_no - 1].p[1] / Dimension;
                    var angle = OtherFrameElements[i].RotateAxis;
                    if ((iNode.X - jNode.X) == 0 && (iNode.Y - jNode.Y) == 0) // 梁が通りに直角
                    {
                        if ((45.0 < angle && angle < 135.0) || (225.0 < angle && angle < 315.0) || (-135.0 < angle && angle < -45.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secDepth, secWidth));
                        else if ((-45.0 <= angle && angle <= 45.0) || (135.0 <= angle && angle <= 225.0) || (315.0 <= angle && angle <= 405.0) || (-225.0 <= angle && angle <= -135.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secWidth, secDepth));
                    }
                    else // 梁が通りに沿う
                    {
                        if ((45.0 < angle && angle < 135.0) || (225.0 < angle && angle < 315.0) || (-135.0 < angle && angle < -45.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secWidth, secDepth));
                        else if ((-45.0 <= angle && angle <= 45.0) || (135.0 <= angle && angle <= 225.0) || (315.0 <= angle && angle <= 405.0) || (-225.0 <= angle && angle <= -135.0))
                            w.WriteLine(String.Format("1,{0},{1},{2},{3},{4},{5},0,0,{6},{7},101,201", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z, secDepth, secWidth));
                    }
                }
            }
            // 壁を出力する
            using (StreamWriter w = new StreamWriter(dirPath + "\\wallstat\\" + Name + "_wall.csv", false, Encoding.GetEncoding("Shift_JIS")))
            {
                // Each wall writes one row: the first and last of its corners after sorting by Z,
                // X and Y, followed by 501. For example, corners (0,0,0), (4,0,0), (0,0,3) and
                // (4,0,3) write 0,0,0,4,0,3,501, which are opposite corners.
                for (int i = 0; i < Walls.Count; i++)
                {
                    var iNode = Nodes[Walls[i].I];
                    var jNode = Nodes[Walls[i].J];
                    var kNode = Nodes[Walls[i].K];
                    var lNode = Nodes[Walls[i].L];
                    var rectNode = new List<Node> { iNode, jNode, kNode, lNode };
                    rectNode = rectNode.OrderBy(x => x.Z).ThenBy(x => x.X).ThenBy(x => x.Y).ToList();
                    w.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},501", rectNode[0].X, rectNode[0].Y, rectNode[0].Z, rectNode[3].X, rectNode[3].Y, rectNode[3].Z));
                }
            }
            // ブレース・振れ止めを出力する
            using (StreamWriter w = new StreamWriter(dirPath + "\\wallstat\\" + Name + "_brace.csv", false, Encoding.GetEncoding("Shift_JIS")))
            {
                // A brace row holds only its two end points and 601, with no section size.
                for (int i = 0; i < Braces.Count; i++)
                {
                    var iNode = Nodes[Braces[i].I];
                    var jNode = Nodes[Braces[i].J];
                    // The section lookup still runs, so a brace's sec_no must index SectionList or
                    // the lookup throws.
                    double secDepth = SectionList[Braces[i].sec_no - 1].p[0] / Dimension;
                    double secWidth = SectionList[Braces[i].sec_no - 1].p[1] / Dimension;
                    w.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},601", iNode.X, iNode.Y, iNode.Z, jNode.X, jNode.Y, jNode.Z));
                }
            }
        }
    }
}
