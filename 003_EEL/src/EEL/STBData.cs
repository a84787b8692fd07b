/*
 * Writes a structural model, held in list properties, to ST_BRIDGE XML text files. WriteSTB
 * produces the version 2.0.1 layout in a file ending "_20.stb", and WriteSTB14 produces the 1.4.00
 * layout in a file ending "_14.stb". Both write Shift_JIS text line by line in a fixed order:
 * common data, nodes, axes, stories, members, then section and steel-shape definitions, so every
 * list they read must be filled before the call. Members are chosen by walking Elements once per
 * member kind and looking up each element's section in SectionList by its one-based sec_no.
 * Coordinates, grid distances and member offsets are multiplied by Dimension, while section
 * dimensions and wall thicknesses are written as stored.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using Rhino.Geometry;
using static EEL.AssembleComponent;


namespace EEL
{
    /// <summary>
    /// STB出力用のデータ
    /// </summary>
    public class STBData
    {

        /// <summary>
        /// 節点データリスト
        /// </summary>
        public List<DATA.Node> Nodes { get; set; }
        /// <summary>
        /// 部材データリスト
        /// </summary>
        public List<DATA.Element> Elements { get; set; }
        /// <summary>
        /// 壁データリスト
        /// </summary>
        public List<DATA.WallElement> WallElements { get; set; }
        /// <summary>
        /// 断面データリスト
        /// </summary>
        public List<Section> Sections { get; set; }
        /// <summary>
        /// 壁データリスト
        /// </summary>
        public List<Wall> WallList { get; set; }
        /// <summary>
        /// 断面データリスト
        /// </summary>
        public List<Section> SectionList { get; set; }
        /// <summary>
        /// 柱リスト
        /// </summary>
        public List<Section> SectionColumnListSTB { get; set; }
        /// <summary>
        /// 梁リスト
        /// </summary>
        public List<Section> SectionBeamListSTB { get; set; }
        /// <summary>
        /// ブレースリスト
        /// </summary>
        public List<Section> SectionBraceListSTB { get; set; }
        /// <summary>
        /// 階データリスト
        /// </summary>
        public List<DATA.Floor> Floors { get; set; }
        /// <summary>
        /// X方向の芯データリスト
        /// </summary>

        public List<DATA.Grid> GridX { get; set; }
        /// <summary>
        /// Y方向の芯データリスト
        /// </summary>

        public List<DATA.Grid> GridY { get; set; }
        /// <summary>
        /// Gridの原点座標
        /// </summary>
        public Point3d GridOrigin { get; set; }
        /// <summary>
        /// 階ごとの節点のグループ
        /// </summary>
        public List<Group> FloorGroup { get; set; }
        /// <summary>
        /// X方向の座標ごとの節点のグループ
        /// </summary>
        public List<Group> GridXGroup { get; set; }
        /// <summary>
        /// Y方向の座標ごとの節点のグループ
        /// </summary>
        public List<Group> GridYGroup { get; set; }

        /// <summary>
        /// 設定された単位系
        /// </summary>
        public readonly double Dimension = 1000;
    

        /// <summary>
        /// STBの出力
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="outputNode"></param>
        /// <param name="outputElement"></param>
        /// <param name="outputMaterial"></param>
        /// <param name="outputSection"></param>
        /// <param name="outputBoundary"></param>
        /// <param name="outputLoad"></param>
        /// <param name="inputForceUnit"></param>
        /// <param name="inputSizeUnit"></param>
        /// <param name="outputForceUnit"></param>
        /// <param name="outputSizeUnit"></param>
        /// <param name="outputJoint"></param>
        public void WriteSTB(string fileName, bool outputNode, bool outputElement, bool outputMaterial, bool outputSection, bool outputBoundary, bool outputLoad, string inputForceUnit, string inputSizeUnit, string outputForceUnit, string outputSizeUnit, bool outputJoint)
        {

            //StreamWriterクラスのインスタンスを作成する
            StreamWriter sw = new StreamWriter(fileName + "_20.stb", false, Encoding.GetEncoding("shift_jis"));

            
            // One shared index serves every output loop below; each loop resets it to 0, so no
            // position carries over from one block to the next.
            int i;

            // The declared encoding matches the shift_jis encoding given to the StreamWriter
            // above, so an XML reader decodes the Japanese literals, such as the project name,
            // with the same table they were written in.
            sw.WriteLine("<?xml version=\"1.0\" encoding=\"shift_jis\"?>");
            // The root carries version 2.0.1, and the element and attribute names below use the
            // 2.0 spelling (StbParallelAxes, StbNodeIdList, id_node_bottom), which differs from
            // the spelling WriteSTB14 uses.
            sw.WriteLine("<ST_BRIDGE version=\"2.0.1\">");
            // project_name, app_name and strength_concrete are literals, not read from any
            // property, so every file this method writes carries the same values here.
            sw.WriteLine("<StbCommon globalID=\"0\" project_name=\"Ｓ標準モデル_01\" app_name=\"EEL\" strength_concrete=\"FC24\">");
            sw.WriteLine("<StbReinforcementStrengthList>");
            // The reinforcement strength list is a fixed table of eleven bar sizes, each paired
            // with a grade. It is written whether or not the model contains any RC section.
            sw.WriteLine("<StbReinforcementStrength D=\"D10\" SD=\"SD295\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D13\" SD=\"SD295\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D16\" SD=\"SD295\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D19\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D22\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D25\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D29\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D32\" SD=\"SD490\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D35\" SD=\"SD490\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D38\" SD=\"SD490\"/>");
            sw.WriteLine("<StbReinforcementStrength D=\"D41\" SD=\"SD490\"/>");
            sw.WriteLine("</StbReinforcementStrengthList>");
            //StbReinforcementStrength_List
            sw.WriteLine("</StbCommon>");
            // StbModel holds everything built from the properties: nodes, axes, stories, members
            // and sections, in that order.
            sw.WriteLine("<StbModel>");
            sw.WriteLine("<StbNodes>");
            // Nodes are written in list order. Each id is the stored No plus one, so a node with
            // No 0 becomes id 1, and the member and wall node references further down apply the
            // same +1 to their zero-based indices.
            for (i = 0; i < Nodes.Count; i++)
            {
                // Coordinates are scaled by Dimension and printed with double.ToString. For
                // example, No 4 with X 2.5, Y 0 and Z 3.2 gives id="5" X="2500" Y="0" Z="3200".
                // The kind is the literal ON_GRID for every node.
                sw.WriteLine("<StbNode id=\"" + (Nodes[i].No + 1).ToString() + "\" X=\"" + (Nodes[i].X * Dimension).ToString() + "\" Y=\"" + (Nodes[i].Y * Dimension).ToString() + "\" Z=\"" + (Nodes[i].Z * Dimension).ToString() + "\" kind=\"ON_GRID\"/>");
            }
            sw.WriteLine("</StbNodes>");
            sw.WriteLine("<StbAxes>");
            // The X axis group is anchored at GridOrigin's X and Y scaled by Dimension, and its
            // angle is the literal 270. The Y group written after it uses the same origin with
            // angle 0. The origin's Z is not written.
            sw.WriteLine($"<StbParallelAxes group_name = \"X\" X = \"{GridOrigin.X * Dimension}\" Y = \"{GridOrigin.Y * Dimension}\" angle = \"270\" >");
            // GridXGroup is read at the same index as GridX, so it needs at least as many entries
            // as GridX, or the list indexer throws ArgumentOutOfRangeException.
            for (i = 0; i < GridX.Count; i++)
            {
                // The axis id is GridX[i].No as stored, without the +1 used for nodes and members.
                // The distance is scaled, so a Distance of 6 is written as distance="6000".
                sw.WriteLine($"<StbParallelAxis id= \"{GridX[i].No}\" name = \"{GridX[i].Name}\" distance = \"{GridX[i].Distance*Dimension}\">");
                sw.WriteLine("<StbNodeIdList>");
                //それぞれの節点のIDをリストにして入れる
                if (GridXGroup[i].NodeGroup.Count != 0)
                {
                    // The count check above only guards this loop. An axis with no nodes still
                    // gets an empty StbNodeIdList, because its opening and closing tags are
                    // written outside the check.
                    for (int j = 0; j < GridXGroup[i].NodeGroup.Count; j++)
                    {
                        // Group entries are written unchanged, with no +1 added. To refer to the
                        // nodes written above, they must already hold the one-based ids printed in
                        // StbNodes, not the zero-based No.
                        sw.WriteLine("<StbNodeId id=\"" + GridXGroup[i].NodeGroup[j] + "\"/>");
                    }
                }
                sw.WriteLine("</StbNodeIdList>");
                sw.WriteLine("</StbParallelAxis>");
            }
            sw.WriteLine("</StbParallelAxes>");
            // The Y axes form a second StbParallelAxes group with the same origin but angle 0, so
            // the two groups differ only in angle and contents.
            sw.WriteLine($"<StbParallelAxes group_name = \"Y\" X = \"{GridOrigin.X * Dimension}\" Y = \"{GridOrigin.Y * Dimension}\" angle = \"0\" >");
            for (i = 0; i < GridY.Count; i++)
            {
                // Y axis ids are offset by GridX.Count so they follow the X ids. With three X axes
                // numbered 0, 1 and 2 and two Y axes numbered 0 and 1, the Y ids come out as 3 and
                // 4.
                sw.WriteLine($"<StbParallelAxis id= \"{GridY[i].No+GridX.Count}\" name = \"{GridY[i].Name}\" distance = \"{GridY[i].Distance*Dimension}\">");
                sw.WriteLine("<StbNodeIdList>");
                //それぞれの節点のIDをリストにして入れる
                if (GridYGroup[i].NodeGroup.Count != 0)
                {
                    for (int j = 0; j < GridYGroup[i].NodeGroup.Count; j++)
                    {
                        sw.WriteLine("<StbNodeId id=\"" + GridYGroup[i].NodeGroup[j] + "\"/>");
                    }
                }
                sw.WriteLine("</StbNodeIdList>");
                sw.WriteLine("</StbParallelAxis>");
            }
            sw.WriteLine("</StbParallelAxes>");
            sw.WriteLine("</StbAxes>");
            sw.WriteLine("<StbStories>");
            // A story's id and name come from its position in Floors, not from any field of the
            // floor. Stories are numbered 1, 2, 3 in list order and named Z1, Z2, Z3, and the
            // height is Floors[i].Z times Dimension, so a floor at Z 4 gets height="4000".
            for (i = 0; i < Floors.Count; i++)
            {
                sw.WriteLine("<StbStory id=\"" + (i + 1).ToString() + "\" name=\"Z" + (i + 1).ToString() + "\" height=\"" + (Floors[i].Z * Dimension).ToString() + "\" kind=\"GENERAL\">");
                sw.WriteLine("<StbNodeIdList>");
                //それぞれの節点のIDをリストにして入れる
                if (FloorGroup[i].NodeGroup.Count != 0)
                {
                    for (int j = 0; j < FloorGroup[i].NodeGroup.Count; j++)
                    {
                        sw.WriteLine("<StbNodeId id=\"" + FloorGroup[i].NodeGroup[j] + "\"/>");
                    }
                }

                sw.WriteLine("</StbNodeIdList>");
                sw.WriteLine("</StbStory>");
            }
            sw.WriteLine("</StbStories>");
            // StbMembers is built by five separate passes over Elements, one per member list. Each
            // pass picks its elements by the elementType of their section. An element whose
            // section type matches none of the five tests is written nowhere.
            sw.WriteLine("<StbMembers>");
            sw.WriteLine("<StbColumns>");
            // The column pass takes elements whose section's elementType equals
            // DATA.ElementType.柱.
            for (i = 0; i < Elements.Count; i++)
            {
                // Elements with sec_no 999 are skipped in every pass. Any other sec_no is used as
                // a one-based index into SectionList, so a value of 0 or one above
                // SectionList.Count throws.
                if (Elements[i].sec_no != 999)
                {
                    // The member kind comes from the section, not from the element. Elements that
                    // share a SectionList entry therefore land in the same member list.
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    // Sections of type RC_Column_SR, RC_Column_SB, RC_Beam, W_SB or W_SR are
                    // labelled RC in kind_structure. Every other type, including all the steel
                    // shape codes, stays S.
                    if (sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    // id_section must match an id written later in StbSections. Those ids are the
                    // position plus one within SectionColumnListSTB, SectionBeamListSTB or
                    // SectionBraceListSTB, so stb_no has to hold the zero-based position of this
                    // section in the list that matches its member kind.
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    //StbColumn(柱)
                    if (elementType == (int)DATA.ElementType.柱)
                    {
                        // For columns, T and C sections are turned by -180 degrees and all other
                        // types keep RotateAxis. For example, a C column with RotateAxis 90 gives
                        // -90.
                        double angle = 0;
                        if (sectionType == "T")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else if (sectionType == "C")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        // Only one 360 is added, so the result lands in the 0–360 range only when
                        // the raw value is not below -360. The C column above becomes 270, while a
                        // T column with RotateAxis -200 gives -380 and is written as -20.
                        if (angle < 0)
                        {
                            angle += 360;
                        }
                        // The element id and both node ids are the stored zero-based values plus
                        // one. Offsets read indices 0 to 2 of offsetStartSTB and offsetEndSTB,
                        // scaled by Dimension, so both arrays need at least three entries. Both
                        // end conditions are the literal FIX.
                        sw.WriteLine($"<StbColumn id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" id_node_bottom=\"{Elements[i].I + 1}\" id_node_top=\"{Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_bottom_X=\"{Elements[i].offsetStartSTB[0]* Dimension}\" offset_bottom_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_bottom_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_top_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_top_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_top_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_bottom=\"FIX\"" +
                          $"  condition_top=\"FIX\"/>");
                    }
                }
            }
            // The posts pass that follows repeats the same lookup, label and rotation steps for a
            // different set of element types.
            sw.WriteLine("</StbColumns>");

            // Posts are elements whose section elementType is DATA.ElementType.間柱 or
            // DATA.ElementType.方杖. They get the same rotation rule as columns and the same
            // bottom/top attribute names.
            sw.WriteLine("<StbPosts>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    // The section lookup and structure label are computed for every element in
                    // each pass, even when the kind test below then skips it. This is why sec_no
                    // must be valid for every element not marked 999 before any member is written.
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    // An element of either listed type is written here and nowhere else, since the
                    // other passes test for different elementType values.
                    if (elementType == (int)DATA.ElementType.間柱 || elementType == (int)DATA.ElementType.方杖)
                    {
                        double angle = 0;
                        if (sectionType == "T")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else if (sectionType == "C")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        // This is the same single +360 step as in the column pass, so posts also
                        // end up in the 0–360 range only for raw values down to -360.
                        if (angle < 0)
                        {
                            angle += 360;
                        }
                        sw.WriteLine($"<StbPost id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" id_node_bottom=\"{Elements[i].I + 1}\" id_node_top=\"{Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_bottom_X=\"{Elements[i].offsetStartSTB[0]*Dimension}\" offset_bottom_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_bottom_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_top_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_top_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_top_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_bottom=\"FIX\"  condition_top=\"FIX\"/>");
                    }
                }
            }

            sw.WriteLine("</StbPosts>");
            // Girders are elements whose section elementType is DATA.ElementType.大梁. They use a
            // rotation rule that differs from the column rule.
            sw.WriteLine("<StbGirders>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    //StbGirder(大梁)
                    if (elementType == (int)DATA.ElementType.大梁)
                    {
                        // For girders, L sections are turned by -90 degrees, C sections are forced
                        // to 0 whatever RotateAxis holds, and other types keep RotateAxis. For
                        // example, an L girder with RotateAxis 0 gives -90, which the step below
                        // makes 270.
                        double angle = 0;
                        if (sectionType == "L")
                        {
                            angle = Elements[i].RotateAxis - 90;
                        }
                        else if (sectionType == "C")
                        {
                            angle = 0;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        if (angle < 0)
                        {
                            angle += 360;
                        }
                        // Girders and beams use start/end attribute names (id_node_start,
                        // offset_start_X, condition_start) where columns and posts use bottom/top.
                        // The id, node and offset rules are otherwise the same.
                        sw.WriteLine($"<StbGirder id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" id_node_start=\"{ Elements[i].I + 1}\" id_node_end=\"{ Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_start_X=\"{Elements[i].offsetStartSTB[0]* Dimension}\" offset_start_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_start_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_end_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_end_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_end_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_start=\"FIX\"" +
                          $"  condition_end=\"FIX\"/>");
                    }
                }
            }
            sw.WriteLine("</StbGirders>");
            // Beams are elements whose section elementType is DATA.ElementType.小梁 or
            // DATA.ElementType.母屋. They follow the girder rotation rule and attribute names.
            sw.WriteLine("<StbBeams>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    // In the beam and brace passes, the RC test lists RC_Column, RC_Beam, W_SB and
                    // W_SR. A section typed RC_Column_SR or RC_Column_SB is therefore labelled S
                    // in these two lists.
                    if (sectionType == "RC_Column" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    if (elementType == (int)DATA.ElementType.小梁 || elementType == (int)DATA.ElementType.母屋)
                    {
                        double angle = 0;
                        // An L beam with RotateAxis 30 gives -60 and is written as 300 after the
                        // step below. A C beam is written with rotate 0 whatever its RotateAxis.
                        if (sectionType == "L")
                        {
                            angle = Elements[i].RotateAxis - 90;
                        }
                        else if (sectionType == "C")
                        {
                            angle = 0;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        if (angle < 0)
                        {
                            angle += 360;
                        }
                        sw.WriteLine($"<StbBeam id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" id_node_start=\"{ Elements[i].I + 1}\" id_node_end=\"{ Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_start_X=\"{Elements[i].offsetStartSTB[0]* Dimension}\" offset_start_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_start_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_end_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_end_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_end_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_start=\"FIX\"" +
                          $"  condition_end=\"FIX\"/>");
                    }
                }
            }
            sw.WriteLine("</StbBeams>");
            // Braces are elements whose section elementType is DATA.ElementType.筋交 or
            // DATA.ElementType.トラス.
            sw.WriteLine("<StbBraces>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    //StbBrace(ブレース)
                    if (elementType == (int)DATA.ElementType.筋交 || elementType == (int)DATA.ElementType.トラス)
                    {
                        // A brace's rotate is RotateAxis as stored, with no section-type
                        // adjustment and no +360 step, so a negative RotateAxis appears negative
                        // in the file.
                        sw.WriteLine($"<StbBrace id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" id_node_start=\"{ Elements[i].I + 1}\" id_node_end=\"{ Elements[i].J + 1}\" rotate=\"{ Elements[i].RotateAxis}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_start_X=\"{Elements[i].offsetStartSTB[0]* Dimension}\" offset_start_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_start_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_end_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_end_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_end_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_start=\"FIX\"" +
                          $"  condition_end=\"FIX\"/>");
                    }
                }
            }
            sw.WriteLine("</StbBraces>");
            // Walls come from WallElements rather than Elements and are looked up in WallList
            // rather than SectionList. The same 999 value marks entries to skip.
            sw.WriteLine("<StbWalls>");
            for (i = 0; i < WallElements.Count; i++)
            {
                if (WallElements[i].sec_no != 999)
                {
                    // This is a two-step lookup. sec_no picks a WallList entry, and that entry's
                    // no is used both as id_section and, minus one, as the index that supplies the
                    // thickness. For example, sec_no 2 reads WallList[1].no; if that is 2, the
                    // thickness comes from WallList[1] and id_section is 2, matching the
                    // StbSecWall_RC id written for WallList[1].
                    int sec = WallList[WallElements[i].sec_no - 1].no;
                    // The offset stays 0 for any position other than TOP or BOTTOM. A 150 thick
                    // wall gets 75 for TOP and -75 for BOTTOM, and unlike member offsets this
                    // value is not multiplied by Dimension.
                    double dist = 0;
                    if (WallElements[i].position == "TOP")
                    {
                        dist = WallList[sec - 1].thick * 0.5;
                    }
                    else if (WallElements[i].position == "BOTTOM")
                    {
                        dist = -WallList[sec - 1].thick * 0.5;
                    }
                    // The wall's id and name follow the member pattern (No plus one, Sec).
                    // kind_structure, kind_layout and kind_wall are literals.
                    sw.WriteLine($"<StbWall id=\"{WallElements[i].No + 1}\" name=\"{WallElements[i].Sec}\" id_section=\"{sec}\" kind_structure=\"RC\" kind_layout=\"ON_GIRDER\" kind_wall=\"WALL_NORMAL\">");
                    // The four corners are written in the order I, J, L, K, with L before K, each
                    // shifted to one-based. This WriteLine overload fills {0} to {3} through
                    // composite formatting rather than interpolation.
                    sw.WriteLine("<StbNodeIdOrder>{0} {1} {2} {3}</StbNodeIdOrder>", WallElements[i].I + 1, WallElements[i].J + 1, WallElements[i].L + 1, WallElements[i].K + 1);
                    sw.WriteLine("<StbWallOffsetList>");
                    // Every corner gets the same offset_Y, equal to the TOP/BOTTOM value above.
                    // The X and Z offsets are the literal 0.0 for all four nodes.
                    sw.WriteLine("<StbWallOffset id_node=\"{0}\" offset_X=\"0.0\" offset_Y=\"{1}\" offset_Z=\"0.0\"/>", WallElements[i].I + 1, dist);
                    sw.WriteLine("<StbWallOffset id_node=\"{0}\" offset_X=\"0.0\" offset_Y=\"{1}\" offset_Z=\"0.0\"/>", WallElements[i].J + 1, dist);
                    sw.WriteLine("<StbWallOffset id_node=\"{0}\" offset_X=\"0.0\" offset_Y=\"{1}\" offset_Z=\"0.0\"/>", WallElements[i].L + 1, dist);
                    sw.WriteLine("<StbWallOffset id_node=\"{0}\" offset_X=\"0.0\" offset_Y=\"{1}\" offset_Z=\"0.0\"/>", WallElements[i].K + 1, dist);
                    sw.WriteLine("</StbWallOffsetList>");
                    sw.WriteLine("</StbWall>");
                }
            }
            sw.WriteLine("</StbWalls>");
            // Slabs are written as an empty element, and no slab data is read from the model.
            sw.WriteLine("<StbSlabs />");
            sw.WriteLine("</StbMembers>");
            // Section definitions come from three lists, each numbered from 1 by its own position.
            // A column section and a beam section can therefore both carry id 1, and members reach
            // them through the stb_no + 1 written in the member passes.
            sw.WriteLine("<StbSections>");

            for (i = 0; i < SectionColumnListSTB.Count; i++)
            {
                // RC_Column_SB and W_SB column sections become RC rectangles. width_X takes p[1]
                // and width_Y takes p[0], so p[0] 600 and p[1] 800 are written as width_X 800 and
                // width_Y 600.
                if (SectionColumnListSTB[i].type == "RC_Column_SB" || SectionColumnListSTB[i].type == "W_SB")
                {
                    sw.WriteLine("<StbSecColumn_RC id=\"" + (i + 1) + "\" name=\"" + SectionColumnListSTB[i].name + "\"  kind_column=\"COLUMN\">");
                    sw.WriteLine("<StbSecFigureColumn_RC>");
                    sw.WriteLine("<StbSecColumn_RC_Rect width_X=\"" + SectionColumnListSTB[i].p[1] + "\" width_Y=\"" + SectionColumnListSTB[i].p[0] + "\"/>");
                    sw.WriteLine("</StbSecFigureColumn_RC>");
                    // Bar data is read from p[2] to p[7], so p needs at least eight entries for
                    // these types. The local names do not follow the attributes they feed: p[3]
                    // goes to N_main_X_1st, p[4] to N_main_Y_1st, p[5] to the D_main size, p[6] to
                    // the D_band size and p[7] to pitch_band.
                    double cover1 = SectionColumnListSTB[i].p[2];
                    double dummy = SectionColumnListSTB[i].p[3];
                    double d11count = SectionColumnListSTB[i].p[4];
                    double d12count = SectionColumnListSTB[i].p[5];
                    double d11 = SectionColumnListSTB[i].p[6];
                    double d12 = SectionColumnListSTB[i].p[7];
                    // The single cover value p[2] is written for the start and end of both X and
                    // Y.
                    sw.WriteLine($"<StbSecBarArrangementColumn_RC depth_cover_start_X=\"{cover1}\" depth_cover_end_X=\"{cover1}\" depth_cover_start_Y=\"{cover1}\" depth_cover_end_Y=\"{cover1}\">");
                    // N_main_total is 2 × (X count + Y count) − 4, which removes the four corner
                    // bars that the X and Y counts each include. For example, 4 bars along X and 4
                    // along Y give 12. Bar sizes are D followed by the double, so 22 prints as
                    // D22, and both band directions are the literal 2.
                    sw.WriteLine($"<StbSecBarColumn_RC_RectSame D_main=\"D{d12count}\" D_band=\"D{d11}\" N_main_X_1st=\"{dummy}\" N_main_Y_1st=\"{d11count}\"  N_main_total=\"{2 * (dummy + d11count)-4}\" pitch_band=\"{d12}\" N_band_direction_X=\"2\" N_band_direction_Y=\"2\"/>");
                    
                    sw.WriteLine("</StbSecBarArrangementColumn_RC>");
                    sw.WriteLine("</StbSecColumn_RC>");
                }
                else if (SectionColumnListSTB[i].type == "RC_Column_SR" || SectionColumnListSTB[i].type == "W_SR")
                {
                    // RC_Column_SR and W_SR column sections become RC circles. Only the diameter
                    // p[0] is written, with no bar arrangement.
                    sw.WriteLine("<StbSecColumn_RC id=\"" + (i + 1) + "\" name=\"" + SectionColumnListSTB[i].name + "\"  kind_column=\"COLUMN\">");
                    sw.WriteLine("<StbSecFigureColumn_RC>");
                    sw.WriteLine("<StbSecColumn_RC_Circle D=\"" + SectionColumnListSTB[i].p[0] + "\"/>");
                    sw.WriteLine("</StbSecFigureColumn_RC>");
                    sw.WriteLine("</StbSecColumn_RC>");
                }
                else if (SectionColumnListSTB[i].type == "SB" || SectionColumnListSTB[i].type == "SR")
                {
                }              
                else
                {
                    // Any other column type, which covers the steel shape codes, becomes an S
                    // column whose shape refers by profile name to an entry in StbSecSteel. SB and
                    // SR column sections write nothing, but the next section's id still counts
                    // them, leaving a gap in the numbering.
                    sw.WriteLine("<StbSecColumn_S id=\"" + (i + 1) + "\" name=\"" + SectionColumnListSTB[i].name + "\"  kind_column=\"COLUMN\">");
                    sw.WriteLine("<StbSecSteelFigureColumn_S>");
                    sw.WriteLine("<StbSecSteelColumn_S_Same shape=\"" + SectionColumnListSTB[i].profile + "\" strength_main=\"" + SectionColumnListSTB[i].materialType + "\"/>");
                    sw.WriteLine("</StbSecSteelFigureColumn_S>");
                    sw.WriteLine("</StbSecColumn_S>");
                }
            }
            // Beam sections are numbered from 1 in SectionBeamListSTB order. kind_beam is the
            // literal GIRDER for each one, whether girders or beams use it.
            for (i = 0; i < SectionBeamListSTB.Count; i++)
            {
                // RC_Beam and W_SB become RC beam sections. Note that W_SB appears in both the
                // column and beam RC branches.
                if (SectionBeamListSTB[i].type == "RC_Beam" || SectionBeamListSTB[i].type == "W_SB")
                {
                    sw.WriteLine("<StbSecBeam_RC id=\"" + (i + 1) + "\" name=\"" + SectionBeamListSTB[i].name + "\"  kind_beam=\"GIRDER\">");
                    sw.WriteLine("<StbSecFigureBeam_RC>");
                    // width takes p[0] and depth takes p[1], in that order, which is the reverse
                    // of the swap applied to RC column rectangles.
                    sw.WriteLine("<StbSecBeam_RC_Straight width=\"" + SectionBeamListSTB[i].p[0] + "\" depth=\"" + SectionBeamListSTB[i].p[1] + "\"/>");
                    sw.WriteLine("</StbSecFigureBeam_RC>");
                    // Bar data is read from p[2] to p[9], so p needs ten entries. p[3] and p[4]
                    // are the top 1st and 2nd counts, p[5] and p[6] the bottom counts, p[7] the
                    // D_main size, p[8] the stirrup size and p[9] the pitch, whatever the local
                    // names say.
                    double cover1 = SectionBeamListSTB[i].p[2];
                    double d11_1st = SectionBeamListSTB[i].p[3];
                    double d11_2nd = SectionBeamListSTB[i].p[4];
                    double d12_1st = SectionBeamListSTB[i].p[5];
                    double d12_2nd = SectionBeamListSTB[i].p[6];
                    double dShear = SectionBeamListSTB[i].p[7];
                    double dStirrup = SectionBeamListSTB[i].p[8];
                    double pitch = SectionBeamListSTB[i].p[9];
                    sw.WriteLine($"<StbSecBarArrangementBeam_RC depth_cover_left=\"{cover1}\" depth_cover_right=\"{cover1}\" depth_cover_top=\"{cover1}\" depth_cover_bottom=\"{cover1}\">");
                    // N_stirrup is the literal 2, and the single cover p[2] is written on all four
                    // faces.
                    sw.WriteLine($"<StbSecBarBeam_RC_Same D_main=\"D{dShear}\" D_stirrup=\"D{dStirrup}\" N_main_top_1st=\"{d11_1st}\" N_main_top_2nd=\"{d11_2nd}\"" +
                        $"  N_main_bottom_1st=\"{d12_1st}\" N_main_bottom_2nd=\"{d12_2nd}\" N_stirrup=\"2\" pitch_stirrup=\"{pitch}\"/>");
                    sw.WriteLine("</StbSecBarArrangementBeam_RC>");
                    sw.WriteLine("</StbSecBeam_RC>");
                }
                else if(SectionBeamListSTB[i].type != "W_SR")
                {
                    // Every type except RC_Beam, W_SB and W_SR, including SB and SR, becomes a
                    // steel beam section whose shape refers to StbSecSteel. W_SR beam sections
                    // write nothing but still use up an id.
                    sw.WriteLine("<StbSecBeam_S id=\"" + (i + 1) + "\" name=\"" + SectionBeamListSTB[i].name + "\"  kind_beam=\"GIRDER\">");
                    sw.WriteLine("<StbSecSteelFigureBeam_S>");
                    sw.WriteLine("<StbSecSteelBeam_S_Straight shape=\"" + SectionBeamListSTB[i].profile + "\" strength_main=\"" + SectionBeamListSTB[i].materialType + "\"/>");
                    sw.WriteLine("</StbSecSteelFigureBeam_S>");
                    sw.WriteLine("</StbSecBeam_S>");
                }
            }
            // Every brace section except W_SR and W_SB becomes a steel brace with kind_brace
            // VERTICAL. Skipped entries still use up their i + 1 id.
            for (i = 0; i < SectionBraceListSTB.Count; i++)
            {
                if (SectionBraceListSTB[i].type != "W_SR" && SectionBraceListSTB[i].type != "W_SB")
                {
                    sw.WriteLine("<StbSecBrace_S id=\"" + (i + 1) + "\" name=\"" + SectionBraceListSTB[i].name + "\"  kind_brace=\"VERTICAL\">");
                    sw.WriteLine("<StbSecSteelFigureBrace_S>");
                    sw.WriteLine("<StbSecSteelBrace_S_Same shape=\"" + SectionBraceListSTB[i].profile + "\" strength_main=\"" + SectionBraceListSTB[i].materialType + "\"/>");
                    sw.WriteLine("</StbSecSteelFigureBrace_S>");
                    sw.WriteLine("</StbSecBrace_S>");
                }
            }
            // Wall sections are numbered by WallList position plus one, which is the numbering the
            // wall pass relies on when it writes id_section. The thickness t is written as stored.
            for (i = 0; i < WallList.Count; i++)
            {
                sw.WriteLine("<StbSecWall_RC id=\"" + (i + 1) + "\" name=\"" + WallList[i].WallName + "\"  strength_concrete= \"" + WallList[i].materialType + "\">");
                sw.WriteLine("<StbSecFigureWall_RC>");
                sw.WriteLine($"<StbSecWall_RC_Straight t=\"{WallList[i].thick}\"/>");
                sw.WriteLine("</StbSecFigureWall_RC>");
                sw.WriteLine("</StbSecWall_RC>");
            }
            // StbSecSteel holds the shape definitions that the shape attributes above refer to by
            // profile name. Each list is walked separately and nothing is deduplicated, so a
            // profile used by several sections or in several lists is written once for each entry.
            sw.WriteLine("<StbSecSteel>");
            for (i = 0; i < SectionColumnListSTB.Count; i++)
            {
                // The pipe test is a separate if, not part of the chain below. Because P matches
                // no branch of that chain, a pipe is written exactly once, with D from p[0] and t
                // from p[1].
                if (SectionColumnListSTB[i].type == "P")
                {
                    sw.WriteLine($"<StbSecPipe name=\"{SectionColumnListSTB[i].profile}\" D=\"{SectionColumnListSTB[i].p[0]}\" t=\"{SectionColumnListSTB[i].p[1]}\"/>");
                }
                // Column sections of type SR are skipped, and SB columns reach an empty branch, so
                // the column list writes neither round bars nor flat bars. Types with no branch,
                // such as the RC types, fall through and write nothing.
                if (SectionColumnListSTB[i].type != "SR")
                {
                    if (SectionColumnListSTB[i].type == "CB")
                    {
                        // The rolled box takes its corner radius from p[3], and its type is the
                        // literal BCP. In the rolled shapes below, {0} is an interpolated integer
                        // constant, not a format placeholder, so each r prints as 0.
                        sw.WriteLine($"<StbSecRoll-BOX name=\"{SectionColumnListSTB[i].profile}\" type=\"BCP\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t=\"{SectionColumnListSTB[i].p[2]}\" r=\"{SectionColumnListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "B")
                    {
                        // A built box takes A, B, t1 and t2 from p[0] to p[3] and writes no
                        // radius.
                        sw.WriteLine($"<StbSecBuild-BOX name=\"{SectionColumnListSTB[i].profile}\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "SB")
                    {

                    }
                    else if (SectionColumnListSTB[i].type == "H")
                    {
                        // Rolled H, L, T and C shapes all take A, B, t1 and t2 from p[0] to p[3].
                        // Only the type attribute and the radius attribute names differ.
                        sw.WriteLine($"<StbSecRoll-H name=\"{SectionColumnListSTB[i].profile}\" type=\"H\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "L")
                    {
                        // L and 2L share one element name and differ only in type: SINGLE for L
                        // and BACKTOBACK for 2L, with the same four dimensions.
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionColumnListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "2L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionColumnListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "T")
                    {
                        sw.WriteLine($"<StbSecRoll-T name=\"{SectionColumnListSTB[i].profile}\" type=\"T\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "C")
                    {
                        // C and 2C follow the L pattern, using SINGLE and BACKTOBACK with both
                        // radii 0.
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionColumnListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "2C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionColumnListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                }
            }
            // Unlike the column list, the beam list writes SR as a round bar with D from p[0] and
            // SB as a flat bar with B from p[0] and t from p[1]. This matches the beam sections
            // above, which include SB and SR as steel.
            for (i = 0; i < SectionBeamListSTB.Count; i++)
            {
                // As in the column list, the pipe test stands apart from the chain, and P matches
                // none of the chain's branches.
                if (SectionBeamListSTB[i].type == "P")
                {
                    sw.WriteLine($"<StbSecPipe name=\"{SectionBeamListSTB[i].profile}\" D=\"{SectionBeamListSTB[i].p[0]}\" t=\"{SectionBeamListSTB[i].p[1]}\"/>");
                }
                if (SectionBeamListSTB[i].type == "SR")
                {
                    sw.WriteLine($"<StbSecRoundBar name=\"{SectionBeamListSTB[i].profile}\" D=\"{SectionBeamListSTB[i].p[0]}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "CB")
                {
                    // Beam rolled boxes use the same BCP type and p[3] radius as column boxes.
                    sw.WriteLine($"<StbSecRoll-BOX name=\"{SectionBeamListSTB[i].profile}\" type=\"BCP\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t=\"{SectionBeamListSTB[i].p[2]}\" r=\"{SectionBeamListSTB[i].p[3]}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "B")
                {
                    sw.WriteLine($"<StbSecBuild-BOX name=\"{SectionBeamListSTB[i].profile}\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "SB")
                {
                    sw.WriteLine($"<StbSecFlatBar name=\"{SectionBeamListSTB[i].profile}\" B=\"{SectionBeamListSTB[i].p[0]}\" t=\"{SectionBeamListSTB[i].p[1]}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "H")
                {
                    sw.WriteLine($"<StbSecRoll-H name=\"{SectionBeamListSTB[i].profile}\" type=\"H\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r=\"{0}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "L")
                {
                    sw.WriteLine($"<StbSecRoll-L name=\"{SectionBeamListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "2L")
                {
                    sw.WriteLine($"<StbSecRoll-L name=\"{SectionBeamListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "T")
                {
                    sw.WriteLine($"<StbSecRoll-T name=\"{SectionBeamListSTB[i].profile}\" type=\"T\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r=\"{0}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "C")
                {
                    sw.WriteLine($"<StbSecRoll-C name=\"{SectionBeamListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
                else if (SectionBeamListSTB[i].type == "2C")
                {
                    sw.WriteLine($"<StbSecRoll-C name=\"{SectionBeamListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
            }
            // The brace list follows the same branches as the beam list, so SR braces produce
            // round bars and SB braces produce flat bars.
            for (i = 0; i < SectionBraceListSTB.Count; i++)
            {
                if (SectionBraceListSTB[i].type == "P")
                {
                    sw.WriteLine($"<StbSecPipe name=\"{SectionBraceListSTB[i].profile}\" D=\"{SectionBraceListSTB[i].p[0]}\" t=\"{SectionBraceListSTB[i].p[1]}\"/>");
                }
                if (SectionBraceListSTB[i].type == "SR")
                {
                    // The round bar's only dimension is the diameter p[0].
                    sw.WriteLine($"<StbSecRoundBar name=\"{SectionBraceListSTB[i].profile}\" D=\"{SectionBraceListSTB[i].p[0]}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "CB")
                {
                    sw.WriteLine($"<StbSecRoll-BOX name=\"{SectionBraceListSTB[i].profile}\" type=\"BCP\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t=\"{SectionBraceListSTB[i].p[2]}\" r=\"{SectionBraceListSTB[i].p[3]}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "B")
                {
                    sw.WriteLine($"<StbSecBuild-BOX name=\"{SectionBraceListSTB[i].profile}\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "SB")
                {
                    sw.WriteLine($"<StbSecFlatBar name=\"{SectionBraceListSTB[i].profile}\" B=\"{SectionBraceListSTB[i].p[0]}\" t=\"{SectionBraceListSTB[i].p[1]}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "H")
                {
                    sw.WriteLine($"<StbSecRoll-H name=\"{SectionBraceListSTB[i].profile}\" type=\"H\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r=\"{0}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "L")
                {
                    sw.WriteLine($"<StbSecRoll-L name=\"{SectionBraceListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "2L")
                {
                    sw.WriteLine($"<StbSecRoll-L name=\"{SectionBraceListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "T")
                {
                    sw.WriteLine($"<StbSecRoll-T name=\"{SectionBraceListSTB[i].profile}\" type=\"T\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r=\"{0}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "C")
                {
                    sw.WriteLine($"<StbSecRoll-C name=\"{SectionBraceListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
                else if (SectionBraceListSTB[i].type == "2C")
                {
                    sw.WriteLine($"<StbSecRoll-C name=\"{SectionBraceListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                }
            }
            // The closing tags mirror the openings above in reverse: steel shapes, sections,
            // model, then the root.
            sw.WriteLine("</StbSecSteel>");
            sw.WriteLine("</StbSections>");
            sw.WriteLine("</StbModel>");
            sw.WriteLine("</ST_BRIDGE>");

            //閉じる
            sw.Flush();
            // Close releases the file. Until this line runs, the file stays open and the closing
            // root tag may still sit in the writer's buffer.
            sw.Close();
        }
        /// <summary>
        /// STBの出力
        /// </summary>

        public void WriteSTB14(string fileName, bool outputNode, bool outputElement, bool outputMaterial, bool outputSection, bool outputBoundary, bool outputLoad, string inputForceUnit, string inputSizeUnit, string outputForceUnit, string outputSizeUnit, bool outputJoint)
        {
            //StreamWriterクラスのインスタンスを作成する
            StreamWriter sw = new StreamWriter(fileName + "_14.stb", false, Encoding.GetEncoding("shift_jis"));
            // This method writes to the same base name as WriteSTB but with the suffix _14.stb.
            // The false argument overwrites any existing file instead of appending.
            int i;

            sw.WriteLine("<?xml version=\"1.0\" encoding=\"shift_jis\"?>");
            // The 1.4.00 layout uses underscored names such as StbReinforcement_Strength and
            // StbNodeid_List, and concrete_strength in place of strength_concrete. project_name
            // here is the literal EEL.
            sw.WriteLine("<ST_BRIDGE version=\"1.4.00\">");
            sw.WriteLine("<StbCommon globalID=\"0\" project_name=\"EEL\" app_name=\"EEL\" concrete_strength=\"FC24\">");
            sw.WriteLine("<StbReinforcement_Strength_List>");
            // The same eleven-entry bar table as in WriteSTB is written as literals, under the 1.4
            // element name.
            sw.WriteLine("<StbReinforcement_Strength D=\"D10\" SD=\"SD295\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D13\" SD=\"SD295\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D16\" SD=\"SD295\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D19\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D22\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D25\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D29\" SD=\"SD345\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D32\" SD=\"SD490\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D35\" SD=\"SD490\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D38\" SD=\"SD490\"/>");
            sw.WriteLine("<StbReinforcement_Strength D=\"D41\" SD=\"SD490\"/>");
            sw.WriteLine("</StbReinforcement_Strength_List>");
            //StbReinforcement_Strength_List
            sw.WriteLine("</StbCommon>");
            sw.WriteLine("<StbModel>");

            sw.WriteLine("<StbNodes>");
            for (i = 0; i < Nodes.Count; i++)
            {
                // Node ids and scaling follow WriteSTB, but the coordinate attributes are
                // lowercase x, y and z.
                sw.WriteLine("<StbNode id=\"" + (Nodes[i].No + 1).ToString() + "\" x=\"" + (Nodes[i].X * Dimension).ToString() + "\" y=\"" + (Nodes[i].Y * Dimension).ToString() + "\" z=\"" + (Nodes[i].Z * Dimension).ToString() + "\" kind=\"ON_GRID\"/>");
            }
            sw.WriteLine("</StbNodes>");
            sw.WriteLine("<StbAxes>");
            // No StbParallelAxes wrapper, origin or angle is written. The X axes go directly under
            // StbAxes, each with id GridX[i].No and a scaled distance.
            for (i = 0; i < GridX.Count; i++)
            {
                // GridXGroup is read at the same index, so it needs at least GridX.Count entries,
                // just as in WriteSTB.
                sw.WriteLine($"<StbX_Axis id= \"{GridX[i].No}\" name = \"{GridX[i].Name}\" distance = \"{GridX[i].Distance* Dimension}\">");
                sw.WriteLine("<StbNodeid_List>");
                //それぞれの節点のIDをリストにして入れる
                if (GridXGroup[i].NodeGroup.Count != 0)
                {
                    for (int j = 0; j < GridXGroup[i].NodeGroup.Count; j++)
                    {
                        sw.WriteLine("<StbNodeid id=\"" + GridXGroup[i].NodeGroup[j] + "\"/>");
                    }
                }
                sw.WriteLine("</StbNodeid_List>");
                sw.WriteLine("</StbX_Axis>");
            }
            for (i = 0; i < GridY.Count; i++)
            {
                // Y ids are offset by GridX.Count as in WriteSTB. Two X axes and Y axis No 0 give
                // the Y id 2.
                sw.WriteLine($"<StbY_Axis id= \"{GridY[i].No + GridX.Count}\" name = \"{GridY[i].Name}\" distance = \"{GridY[i].Distance * Dimension}\">");
                sw.WriteLine("<StbNodeid_List>");
                //それぞれの節点のIDをリストにして入れる
                if (GridYGroup[i].NodeGroup.Count != 0)
                {
                    for (int j = 0; j < GridYGroup[i].NodeGroup.Count; j++)
                    {
                        sw.WriteLine("<StbNodeid id=\"" + GridYGroup[i].NodeGroup[j] + "\"/>");
                    }
                }
                sw.WriteLine("</StbNodeid_List>");
                sw.WriteLine("</StbY_Axis>");
            }
            sw.WriteLine("</StbAxes>");
            sw.WriteLine("<StbStories>");
            for (i = 0; i < Floors.Count; i++)
            {
                // Stories use the same position-based ids, Z-prefixed names and scaled heights as
                // in WriteSTB.
                sw.WriteLine("<StbStory id=\"" + (i + 1).ToString() + "\" name=\"Z" + (i + 1).ToString() + "\" height=\"" + (Floors[i].Z * Dimension).ToString() + "\" kind=\"GENERAL\">");
                sw.WriteLine("<StbNodeid_List>");
                //それぞれの節点のIDをリストにして入れる
                if (FloorGroup[i].NodeGroup.Count != 0)
                {
                    for (int j = 0; j < FloorGroup[i].NodeGroup.Count; j++)
                    {
                        sw.WriteLine("<StbNodeid id=\"" + FloorGroup[i].NodeGroup[j] + "\"/>");
                    }
                }

                sw.WriteLine("</StbNodeid_List>");
                sw.WriteLine("</StbStory>");
            }
            sw.WriteLine("</StbStories>");
            sw.WriteLine("<StbMembers>");
            sw.WriteLine("<StbColumns>");
            // The member passes mirror WriteSTB, but elementType is compared with integer literals
            // rather than DATA.ElementType members, and the node attributes are spelled
            // idNode_bottom, idNode_start and so on.
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    //StbColumn(柱)
                    if (elementType == 0)
                    {
                        double angle = 0;
                        if (sectionType == "T")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else if (sectionType == "C")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        // This method has no +360 step, so negative angles are written as they
                        // are. A C column with RotateAxis 90 is written as rotate="-90" here,
                        // where WriteSTB writes 270.
                        sw.WriteLine($"<StbColumn id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" idNode_bottom=\"{Elements[i].I + 1}\" idNode_top=\"{Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_bottom_X=\"{Elements[i].offsetStartSTB[0]* Dimension}\" offset_bottom_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_bottom_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_top_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_top_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_top_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_bottom=\"FIX\"" +
                          $"  condition_top=\"FIX\"/>");
                    }
                }
            }
            sw.WriteLine("</StbColumns>");

            sw.WriteLine("<StbPosts>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    // The post pass takes elementType 5 or 6 and uses the column rotation rule,
                    // again without adjusting negative results.
                    if (elementType == 5 || elementType == 6)
                    {
                        double angle = 0;
                        if (sectionType == "T")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else if (sectionType == "C")
                        {
                            angle = Elements[i].RotateAxis - 180;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        sw.WriteLine($"<StbPost id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" idNode_bottom=\"{Elements[i].I + 1}\" idNode_top=\"{Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_bottom_X=\"{Elements[i].offsetStartSTB[0]*Dimension}\" offset_bottom_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_bottom_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_top_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_top_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_top_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_bottom=\"FIX\"  condition_top=\"FIX\"/>");
                    }
                }
            }

            sw.WriteLine("</StbPosts>");
            sw.WriteLine("<StbGirders>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    //StbGirder(大梁)
                    if (elementType == 1 && sectionType != "SB" && sectionType != "SR")
                    {
                        double angle = 0;
                        if (sectionType == "L")
                        {
                            angle = Elements[i].RotateAxis - 90;
                        }
                        else if (sectionType == "C")
                        {
                            angle = 0;
                        }
                        else
                        {
                            angle = Elements[i].RotateAxis;
                        }
                        // The L rule gives -90 for an L girder with RotateAxis 0, and that value
                        // is written unchanged.
                        sw.WriteLine($"<StbGirder id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" idNode_start=\"{ Elements[i].I + 1}\" idNode_end=\"{ Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                          $" offset_start_X=\"{Elements[i].offsetStartSTB[0]* Dimension}\" offset_start_Y=\"{Elements[i].offsetStartSTB[1]* Dimension}\"  offset_start_Z=\"{Elements[i].offsetStartSTB[2]* Dimension}\"" +
                          $"  offset_end_X=\"{Elements[i].offsetEndSTB[0]* Dimension}\" offset_end_Y=\"{Elements[i].offsetEndSTB[1]* Dimension}\"  offset_end_Z=\"{Elements[i].offsetEndSTB[2]* Dimension}\" condition_start=\"FIX\"" +
                          $"  condition_end=\"FIX\"/>");
                    }
                }
            }
            sw.WriteLine("</StbGirders>");
            sw.WriteLine("<StbBeams>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    // The beam pass takes elementType 3 or 7. The nested test below drops SB and
                    // SR sections, so those beams are absent from this file.
                    if (elementType == 3 || elementType == 7)
                    {
                        if (sectionType != "SB" && sectionType != "SR")
                        {
                            double angle = 0;
                            if (sectionType == "L")
                            {
                                angle = Elements[i].RotateAxis - 90;
                            }
                            else if (sectionType == "C")
                            {
                                angle = 0;
                            }
                            else
                            {
                                angle = Elements[i].RotateAxis;
                            }
                            // The girder rotation rule applies without normalisation: L subtracts
                            // 90, C forces 0, and others keep RotateAxis.
                            sw.WriteLine($"<StbBeam id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" idNode_start=\"{ Elements[i].I + 1}\" idNode_end=\"{ Elements[i].J + 1}\" rotate=\"{angle}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                              $" offset_start_X=\"{Elements[i].offsetStartSTB[0] * Dimension}\" offset_start_Y=\"{Elements[i].offsetStartSTB[1] * Dimension}\"  offset_start_Z=\"{Elements[i].offsetStartSTB[2] * Dimension}\"" +
                              $"  offset_end_X=\"{Elements[i].offsetEndSTB[0] * Dimension}\" offset_end_Y=\"{Elements[i].offsetEndSTB[1] * Dimension}\"  offset_end_Z=\"{Elements[i].offsetEndSTB[2] * Dimension}\" condition_start=\"FIX\"" +
                              $"  condition_end=\"FIX\"/>");
                        }
                    }
                }
            }
            sw.WriteLine("</StbBeams>");
            sw.WriteLine("<StbBraces>");
            for (i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].sec_no != 999)
                {
                    int elementType = SectionList[Elements[i].sec_no - 1].elementType;
                    string sectionType = SectionList[Elements[i].sec_no - 1].type;
                    string structType = "S";
                    if (sectionType == "RC_Column" || sectionType == "RC_Beam" || sectionType == "W_SB" || sectionType == "W_SR")
                    {
                        structType = "RC";
                    }
                    int stbno = SectionList[Elements[i].sec_no - 1].stb_no + 1;
                    //StbBrace(ブレース)
                    if (elementType == 2 || elementType == 4)
                    {
                        // The brace pass takes elementType 2 or 4. SB and SR braces are dropped,
                        // matching the steel-shape lists below, which define no round bars or flat
                        // bars.
                        if (sectionType != "SB" && sectionType != "SR")
                        {
                            sw.WriteLine($"<StbBrace id=\"{Elements[i].No + 1}\" name=\"{Elements[i].Sec}\" idNode_start=\"{ Elements[i].I + 1}\" idNode_end=\"{ Elements[i].J + 1}\" rotate=\"{ Elements[i].RotateAxis}\" id_section=\"{stbno}\" kind_structure=\"{structType}\"" +
                              $" offset_start_X=\"{Elements[i].offsetStartSTB[0] * Dimension}\" offset_start_Y=\"{Elements[i].offsetStartSTB[1] * Dimension}\"  offset_start_Z=\"{Elements[i].offsetStartSTB[2] * Dimension}\"" +
                              $"  offset_end_X=\"{Elements[i].offsetEndSTB[0] * Dimension}\" offset_end_Y=\"{Elements[i].offsetEndSTB[1] * Dimension}\"  offset_end_Z=\"{Elements[i].offsetEndSTB[2] * Dimension}\" condition_start=\"FIX\"" +
                              $"  condition_end=\"FIX\"/>");


                        }
                    }
                }
            }
            sw.WriteLine("</StbBraces>");
            sw.WriteLine("<StbWalls>");
            for (i = 0; i < WallElements.Count; i++)
            {
                if (WallElements[i].sec_no != 999)
                {
                    // The same two-step WallList lookup as in WriteSTB gives id_section.
                    int sec = WallList[WallElements[i].sec_no - 1].no;
                    double dist = 0;
                    if (WallElements[i].position == "TOP")
                    {
                        dist = WallList[sec - 1].thick * 0.5;
                    }
                    else if (WallElements[i].position == "BOTTOM")
                    {
                        dist = -WallList[sec - 1].thick * 0.5;
                    }
                    // In the 1.4 layout a wall lists its four node ids in order I, J, L, K inside
                    // StbNodeid_List and writes no per-node offsets.
                    sw.WriteLine($"<StbWall id=\"{WallElements[i].No + 1}\" name=\"{WallElements[i].Sec}\" id_section=\"{sec}\" kind_structure=\"RC\" kind_layout=\"ON_GIRDER\" kind_wall=\"WALL_NORMAL\">");
                    sw.WriteLine("<StbNodeid_List>");
                    sw.WriteLine("<StbNodeid id=\"" + (WallElements[i].I+1) + "\"/>");
                    sw.WriteLine("<StbNodeid id=\"" + (WallElements[i].J + 1) + "\"/>");
                    sw.WriteLine("<StbNodeid id=\"" + (WallElements[i].L + 1) + "\"/>");
                    sw.WriteLine("<StbNodeid id=\"" + (WallElements[i].K + 1) + "\"/>");
                    sw.WriteLine("</StbNodeid_List>");
                    sw.WriteLine("</StbWall>");
                }
            }
            sw.WriteLine("</StbWalls>");
            sw.WriteLine("<StbSlabs />");
            sw.WriteLine("</StbMembers>");
            sw.WriteLine("<StbSections>");

            for (i = 0; i < SectionColumnListSTB.Count; i++)
            {

                // An RC rectangle here writes DX from p[0] and DY from p[1], the reverse of
                // WriteSTB's width_X and width_Y. p[0] 600 and p[1] 800 give DX 600 and DY 800,
                // and no bar arrangement is written.
                if (SectionColumnListSTB[i].type == "RC_Column_SB" || SectionColumnListSTB[i].type == "W_SB")
                {
                    sw.WriteLine("<StbSecColumn_RC id=\"" + (i + 1) + "\" name=\"" + SectionColumnListSTB[i].name + "\"  kind_column=\"COLUMN\">");
                    sw.WriteLine("<StbSecFigure>");
                    sw.WriteLine("<StbSecRect DX=\"" + SectionColumnListSTB[i].p[0] + "\" DY=\"" + SectionColumnListSTB[i].p[1] + "\"/>");
                    sw.WriteLine("</StbSecFigure>");
                    sw.WriteLine("</StbSecColumn_RC>");
                }
                else if (SectionColumnListSTB[i].type == "RC_Column_SR" || SectionColumnListSTB[i].type == "W_SR")
                {
                    sw.WriteLine("<StbSecColumn_RC id=\"" + (i + 1) + "\" name=\"" + SectionColumnListSTB[i].name + "\"  kind_column=\"COLUMN\">");
                    sw.WriteLine("<StbSecFigure>");
                    // A circular RC column writes only the diameter p[0].
                    sw.WriteLine("<StbSecCircle D=\"" + SectionColumnListSTB[i].p[0] + "\"/>");
                    sw.WriteLine("</StbSecFigure>");
                    sw.WriteLine("</StbSecColumn_RC>");
                }
                else if (SectionColumnListSTB[i].type == "SB" || SectionColumnListSTB[i].type == "SR")
                {
                }
                else
                {
                    // Steel column sections use a single StbSecSteelColumn with pos set to the
                    // literal ALL, in place of the 2.0 figure wrapper.
                    sw.WriteLine("<StbSecColumn_S id=\"" + (i + 1) + "\" name=\"" + SectionColumnListSTB[i].name + "\"  kind_column=\"COLUMN\">");
                    sw.WriteLine("<StbSecSteelColumn  pos=\"ALL\" shape=\"" + SectionColumnListSTB[i].profile + "\" strength_main=\"" + SectionColumnListSTB[i].materialType + "\"/>");
                    sw.WriteLine("</StbSecColumn_S>");
                }
            }
            for (i = 0; i < SectionBeamListSTB.Count; i++)
            {
                // RC beam sections write only width p[0] and depth p[1], with no bar data.
                if (SectionBeamListSTB[i].type == "RC_Beam" || SectionBeamListSTB[i].type == "W_SB")
                {
                    sw.WriteLine("<StbSecBeam_RC id=\"" + (i + 1) + "\" name=\"" + SectionBeamListSTB[i].name + "\"  kind_beam=\"GIRDER\">");
                    sw.WriteLine("<StbSecFigure>");
                    sw.WriteLine("<StbSecStraight width=\"" + SectionBeamListSTB[i].p[0] + "\" depth=\"" + SectionBeamListSTB[i].p[1] + "\"/>");
                    sw.WriteLine("</StbSecFigure>");
                    sw.WriteLine("</StbSecBeam_RC>");
                }
                else if (SectionBeamListSTB[i].type != "W_SR" && SectionBeamListSTB[i].type != "SB" && SectionBeamListSTB[i].type != "SR")
                {
                    // Steel beam sections here exclude W_SR, SB and SR. Excluded entries still use
                    // up their i + 1 id, so later ids keep their list positions.
                    sw.WriteLine("<StbSecBeam_S id=\"" + (i + 1) + "\" name=\"" + SectionBeamListSTB[i].name + "\"  kind_beam=\"GIRDER\">");
                    sw.WriteLine("<StbSecSteelBeam  pos=\"ALL\" shape=\"" + SectionBeamListSTB[i].profile + "\" strength_main=\"" + SectionBeamListSTB[i].materialType + "\"/>");
                    sw.WriteLine("</StbSecBeam_S>");
                }
            }
            for (i = 0; i < SectionBraceListSTB.Count; i++)
            {
                // Brace sections exclude W_SR, W_SB, SB and SR. The id numbering still follows
                // list position.
                if (SectionBraceListSTB[i].type != "W_SR" && SectionBraceListSTB[i].type != "W_SB" && SectionBraceListSTB[i].type != "SB" && SectionBraceListSTB[i].type != "SR")
                {
                    sw.WriteLine("<StbSecBrace_S id=\"" + (i + 1) + "\" name=\"" + SectionBraceListSTB[i].name + "\"  kind_brace=\"VERTICAL\">");
                    sw.WriteLine("<StbSecSteelBrace pos=\"ALL\" shape=\"" + SectionBraceListSTB[i].profile + "\" strength_main=\"" + SectionBraceListSTB[i].materialType + "\"/>");
                    sw.WriteLine("</StbSecBrace_S>");
                }
            }
            for (i = 0; i < WallList.Count; i++)
            {
                // The wall thickness goes into a depth attribute on StbSecWall_RC itself, with no
                // figure child element, and is written unscaled.
                sw.WriteLine("<StbSecWall_RC id=\"" + (i + 1) + "\" name=\"" + WallList[i].WallName + "\"  depth= \"" + WallList[i].thick.ToString() + "\" strength_concrete = \"" + WallList[i].materialType + "\">");
                sw.WriteLine("</StbSecWall_RC>");
            }
            sw.WriteLine("<StbSecSteel>");
            // The column steel shapes follow WriteSTB, except that the rolled box writes its
            // radius p[3] under an uppercase R.
            for (i = 0; i < SectionColumnListSTB.Count; i++)
            {
                if (SectionColumnListSTB[i].type == "P")
                {
                    sw.WriteLine($"<StbSecPipe name=\"{SectionColumnListSTB[i].profile}\" D=\"{SectionColumnListSTB[i].p[0]}\" t=\"{SectionColumnListSTB[i].p[1]}\"/>");
                }
                if (SectionColumnListSTB[i].type != "SR")
                {
                    if (SectionColumnListSTB[i].type == "CB")
                    {
                        // The uppercase R is the only difference from the 2.0 rolled box line.
                        sw.WriteLine($"<StbSecRoll-BOX name=\"{SectionColumnListSTB[i].profile}\" type=\"BCP\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t=\"{SectionColumnListSTB[i].p[2]}\" R=\"{SectionColumnListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "B")
                    {
                        sw.WriteLine($"<StbSecBuild-BOX name=\"{SectionColumnListSTB[i].profile}\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "SB")
                    {

                    }
                    else if (SectionColumnListSTB[i].type == "H")
                    {
                        sw.WriteLine($"<StbSecRoll-H name=\"{SectionColumnListSTB[i].profile}\" type=\"H\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionColumnListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "2L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionColumnListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "T")
                    {
                        sw.WriteLine($"<StbSecRoll-T name=\"{SectionColumnListSTB[i].profile}\" type=\"T\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionColumnListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionColumnListSTB[i].type == "2C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionColumnListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionColumnListSTB[i].p[0]}\" B=\"{SectionColumnListSTB[i].p[1]}\" t1=\"{SectionColumnListSTB[i].p[2]}\" t2=\"{SectionColumnListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                }
            }
            for (i = 0; i < SectionBeamListSTB.Count; i++)
            {
                if (SectionBeamListSTB[i].type == "P")
                {
                    sw.WriteLine($"<StbSecPipe name=\"{SectionBeamListSTB[i].profile}\" D=\"{SectionBeamListSTB[i].p[0]}\" t=\"{SectionBeamListSTB[i].p[1]}\"/>");
                }
                // This if has no braces, so it governs the whole else-if chain below as one
                // statement, and SR entries skip the chain. Unlike WriteSTB, no round bar is
                // written and SB reaches an empty branch.
                if (SectionBeamListSTB[i].type != "SR")
                    if (SectionBeamListSTB[i].type == "CB")
                    {
                        // The beam rolled box uses uppercase R here as well.
                        sw.WriteLine($"<StbSecRoll-BOX name=\"{SectionBeamListSTB[i].profile}\" type=\"BCP\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t=\"{SectionBeamListSTB[i].p[2]}\" R=\"{SectionBeamListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "B")
                    {
                        sw.WriteLine($"<StbSecBuild-BOX name=\"{SectionBeamListSTB[i].profile}\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "SB")
                    {

                    }
                    else if (SectionBeamListSTB[i].type == "H")
                    {
                        sw.WriteLine($"<StbSecRoll-H name=\"{SectionBeamListSTB[i].profile}\" type=\"H\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionBeamListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "2L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionBeamListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "T")
                    {
                        sw.WriteLine($"<StbSecRoll-T name=\"{SectionBeamListSTB[i].profile}\" type=\"T\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionBeamListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionBeamListSTB[i].type == "2C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionBeamListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBeamListSTB[i].p[0]}\" B=\"{SectionBeamListSTB[i].p[1]}\" t1=\"{SectionBeamListSTB[i].p[2]}\" t2=\"{SectionBeamListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
            }
            // The brace list matches this method's column list: P is written separately, SR is
            // skipped, and SB reaches an empty branch.
            for (i = 0; i < SectionBraceListSTB.Count; i++)
            {
                if (SectionBraceListSTB[i].type == "P")
                {
                    sw.WriteLine($"<StbSecPipe name=\"{SectionBraceListSTB[i].profile}\" D=\"{SectionBraceListSTB[i].p[0]}\" t=\"{SectionBraceListSTB[i].p[1]}\"/>");
                }
                if (SectionBraceListSTB[i].type != "SR")
                {
                    if (SectionBraceListSTB[i].type == "CB")
                    {
                        sw.WriteLine($"<StbSecRoll-BOX name=\"{SectionBraceListSTB[i].profile}\" type=\"BCP\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t=\"{SectionBraceListSTB[i].p[2]}\" R=\"{SectionBraceListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "B")
                    {
                        sw.WriteLine($"<StbSecBuild-BOX name=\"{SectionBraceListSTB[i].profile}\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "SB")
                    {

                    }
                    else if (SectionBraceListSTB[i].type == "H")
                    {
                        sw.WriteLine($"<StbSecRoll-H name=\"{SectionBraceListSTB[i].profile}\" type=\"H\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionBraceListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "2L")
                    {
                        sw.WriteLine($"<StbSecRoll-L name=\"{SectionBraceListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "T")
                    {
                        sw.WriteLine($"<StbSecRoll-T name=\"{SectionBraceListSTB[i].profile}\" type=\"T\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r=\"{0}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionBraceListSTB[i].profile}\" type=\"SINGLE\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                    else if (SectionBraceListSTB[i].type == "2C")
                    {
                        sw.WriteLine($"<StbSecRoll-C name=\"{SectionBraceListSTB[i].profile}\" type=\"BACKTOBACK\" A=\"{SectionBraceListSTB[i].p[0]}\" B=\"{SectionBraceListSTB[i].p[1]}\" t1=\"{SectionBraceListSTB[i].p[2]}\" t2=\"{SectionBraceListSTB[i].p[3]}\" r1=\"{0}\" r2=\"{0}\"/>");
                    }
                }
            }
            sw.WriteLine("</StbSecSteel>");
            sw.WriteLine("</StbSections>");
            sw.WriteLine("</StbModel>");
            sw.WriteLine("</ST_BRIDGE>");

            //閉じる
            sw.Flush();
            // Close releases the _14.stb file, as at the end of WriteSTB.
            sw.Close();
        }

    }
}
