using System.Collections.Generic;
using System.IO;
using EEL;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Text;
using System;
using System.Linq;

namespace EEL
{
    /// <summary>
    /// CEDXMの"モデルデータモード"(データ取得モード)で取得できるデータを全部格納して、後はSTBへの変換ルーチンを記載。
    /// </summary>
    public class CEDXMData
    {
        #region データ格納エリア

        public List<DATA.Node> Nodes { get; set; }

        /// <summary>
        /// Line members; WriteSTB scans this list once per member category and picks the category
        /// from SectionList[sec_no - 1].elementType, not from anything stored on the element
        /// itself.
        /// </summary>
        public List<DATA.Element> Elements { get; set; }

        public List<DATA.MeshElement> MeshElements { get; set; }

        public List<DATA.SpringElement> SpringElements { get; set; }

        public List<DATA.WallElement> WallElements { get; set; }

        /// <summary>
        /// セクション類。
        /// </summary>
        public List<AssembleComponent.Section> Sections { get; set; }

        public List<AssembleComponent.Thick> ThickList { get; set; }

        public List<AssembleComponent.Material> Materials { get; set; }

        public List<DATA.Boundary> Boundaries { get; set; }

        public List<AssembleComponent.Load> Loads { get; set; }

        public List<AssembleComponent.Assemble_PLoad> PLoads { get; set; }

        public List<AssembleComponent.Assemble_ULoad> ULoads { get; set; }

        public List<AssembleComponent.Assemble_FLoad> FLoads { get; set; }

        public List<AssembleComponent.Assemble_PresLoad> PresLoads { get; set; }

        #endregion データ格納エリア

        #region 座標用メンバとプロパティ

        /// <summary>
        /// CEDX上で拾ったレベル(高さ方向)に関する情報を取得して格納するList。
        /// </summary>
        public List<DATA.Floor> Floors { get; set; }

        /// <summary>
        /// Written in list order under the X grid block, with Name as the label and Value *
        /// Dimension as the coordinate.
        /// </summary>
        public List<DATA.Grid> GridX { get; set; }

        /// <summary>
        /// Same as GridX but for the Y grid block.
        /// </summary>
        public List<DATA.Grid> GridY { get; set; }

        public Point3d GridOrigin { get; set; }

        public List<AssembleComponent.Group> FloorGroup { get; set; }

        public List<AssembleComponent.Group> GridXGroup { get; set; }

        public List<AssembleComponent.Group> GridYGroup { get; set; }

        #endregion 座標用メンバとプロパティ

        #region XMLのバージョン固有の場所

        public void WriteSTB(string fileName, bool outputNode, bool outputElement, bool outputMaterial, bool outputSection, bool outputBoundary, bool outputLoad,
        string inputForceUnit, string inputSizeUnit, string outputForceUnit, string outputSizeUnit, bool outputJoint)
        {
            // The second argument false truncates rather than appends; the encoding here must
            // match the encoding named in the XML declaration written just below, so the two
            // change together.
            StreamWriter Xml = new StreamWriter(fileName + ".xml", false, Encoding.GetEncoding("shift_jis"));

            string typestr = "";
            string Prestr = "";

            double currentHeight = 0d, GLLevel = 0d, pos_X = 0d, pos_Y = 0d, posX = 0d;

            // Scratch node indices shared by every loop below; each loop assigns them before
            // reading, so no value carries over from one element to the next.
            int pos_i = 0, pos_j = 0;

            // Scale applied to member end points, auxiliary member points and foundation values,
            // while levels, grids, walls and column placement use Dimension; both are 1000, so a
            // node X of 3.64 becomes 3640 either way.
            double unitConverter = 1000.0;

            // Taken once so the six date fields below come from the same instant; reading
            // DateTime.Now per field could mix values across a minute or hour boundary, e.g.
            // 10:59:59 followed by 11:00:00.
            DateTime nowTime = DateTime.Now;

            // The declared encoding must agree with the writer's encoding set above.
            Xml.WriteLine("<?xml version=\"1.0\" encoding=\"shift_jis\"?>");
            // Root element, closed only at the very end of the method after every block has been
            // written.
            Xml.WriteLine("<CADIF Version=\"1.0\">");
            Xml.WriteLine("<ファイル情報>");

            #region　ファイルヘッダ

            // Header values are fixed text and do not depend on the model.
            Xml.WriteLine("<連携ファイルバージョン>4.0</連携ファイルバージョン>");
            Xml.WriteLine("<CADシステム>");
            Xml.WriteLine("<メーカー名>QUATENEX, Inc.</メーカー名>");
            Xml.WriteLine("<ソフト名>EEL Grasshopper</ソフト名>");
            Xml.WriteLine("<バージョン>1.0</バージョン>");
            Xml.WriteLine("</CADシステム>");
            Xml.WriteLine("<ファイル出力日>");
            // Date parts are written as plain integers without zero padding, so March is written
            // as 3.
            Xml.WriteLine("<年>" + nowTime.Year + "</年>");
            Xml.WriteLine("<月>" + nowTime.Month + "</月>");
            Xml.WriteLine("<日>" + nowTime.Day + "</日>");
            Xml.WriteLine("<時>" + nowTime.Hour + "</時>");
            Xml.WriteLine("<分>" + nowTime.Minute + "</分>");
            Xml.WriteLine("<秒>" + nowTime.Second + "</秒>");
            Xml.WriteLine("</ファイル出力日>");
            Xml.WriteLine("<ファイルユーザー名称>User</ファイルユーザー名称>");
            Xml.WriteLine("<特記事項/>");
            Xml.WriteLine("</ファイル情報>");

            #endregion

            #region https://cadifes.jp/wp/wp-content/uploads/2014/07/CADIF_Wood_ver4.0_JP.pdfにおけるP28からP35(総則)

            // Most project fields are written empty; only storey counts, floor areas and levels
            // come from the model.
            Xml.WriteLine("<物件情報>");
            Xml.WriteLine("<施主氏名></施主氏名>");
            Xml.WriteLine("<工事名称></工事名称>");
            Xml.WriteLine("<建築場所>");
            Xml.WriteLine("<地名地番></地名地番>");
            Xml.WriteLine("<住居表示></住居表示>");
            Xml.WriteLine("</建築場所>");
            Xml.WriteLine("<建物階数>");
            // Floors is taken to include the base level, so the storey count is one less than the
            // number of levels: 3 levels give 2 storeys. Basement storeys are fixed at 0.
            Xml.WriteLine("<地上>" + (Floors.Count - 1).ToString() + "</地上>");
            Xml.WriteLine("<地下>0</地下>");
            Xml.WriteLine("</建物階数>");
            Xml.WriteLine("<建物用途></建物用途>");
            Xml.WriteLine("<建築面積></建築面積>");   //以下3行はオプション設定ですね・・・
            Xml.WriteLine("<延床面積></延床面積>");
            // One area entry per storey, numbered from 1 and all written as 0; with 3 levels the
            // loop runs i = 0 and 1 and writes storeys 1 and 2.
            Xml.WriteLine("<床面積 階数=\"" + (Floors.Count - 1).ToString() + "\">");
            for (int i = 0; i < Floors.Count - 1; i++)
            {
                Xml.WriteLine("<面積 階=\"" + (i + 1).ToString() + "\">0</面積>");
            }
            Xml.WriteLine("</床面積>");
            Xml.WriteLine("<基本モジュール>910</基本モジュール>");   //一坪建ての場合は3.6m、四国の場合は4095。  都心は455mm，軸組704mm枠組910mm。(いずれも上寸法)
            // Unlike the storey count, this writes one level for every Floors entry, numbered from
            // 1; a Z of 2.9 is written as 2900.
            Xml.WriteLine("<構造基準レベル 階数=\"" + Floors.Count.ToString() + "\">");
            for (int i = 0; i < Floors.Count; i++)
            {
                Xml.WriteLine($"<レベル 階=\"{i + 1}\">" + (Floors[i].Z * Dimension).ToString() + "</レベル>");
            }
            Xml.WriteLine("</構造基準レベル>");
            Xml.WriteLine("<木材情報使用コード>2</木材情報使用コード>");   //使用木材情報の作成方法を示す。ゼロまたは1の時は法令寸法。)
            Xml.WriteLine("<工法>");
            Xml.WriteLine("<種別>1</種別>");   //1ならば在来軸組構法(!Arch)3ならば枠組壁構法
            Xml.WriteLine("<詳細>1</詳細>");　//1ならば真壁
            Xml.WriteLine("</工法>");
            Xml.WriteLine("</物件情報>");
            Xml.WriteLine("<入力点情報>");

            #region 入力点情報

            // Quadrant, origin and grid spacing are fixed values; only the labelled grid
            // coordinates below come from GridX and GridY.
            Xml.WriteLine("<通り芯>");
            Xml.WriteLine("<番付象限>1</番付象限>");
            Xml.WriteLine("<座標 点=\"0,0\" />");
            Xml.WriteLine("<番付間距離 X=\"3000\" Y=\"3000\" />");   //番付間距離(mm)
            Xml.WriteLine("<X番付>");
            // One coordinate per grid line, in list order, with no sorting or duplicate check.
            for (int i = 0; i < GridX.Count; i++)
            {
                Xml.WriteLine("<座標 符号=\"" + GridX[i].Name + "\">" + (GridX[i].Value * Dimension).ToString() + "</座標>");    //XならアルファベットA,B,C,D...、Yなら数字123...ですね。
            }
            Xml.WriteLine("</X番付>");
            Xml.WriteLine("<Y番付>");
            for (int i = 0; i < GridY.Count; i++)
            {
                Xml.WriteLine("<座標 符号=\"" + GridY[i].Name + "\">" + (GridY[i].Value * Dimension).ToString() + "</座標>");
            }
            Xml.WriteLine("</Y番付>");
            Xml.WriteLine("</通り芯>");
            Xml.WriteLine("</入力点情報>");
            #endregion 入力点情報

            #endregion

            #region 壁情報

            // Reset before the wall loop; every iteration overwrites both indices anyway.
            pos_i = pos_j = 0;
            Xml.WriteLine("<壁情報>");
            for (int k = 0; k < WallElements.Count; k++)  //反復壁用
            {
                //層
                pos_i = WallElements[k].I;
                pos_j = WallElements[k].J;

                Xml.WriteLine("<壁>");
                // These WriteLine calls use the composite-format overload, so {0} is replaced by
                // the argument, and any literal brace added to such a string must be doubled or
                // formatting throws.
                Xml.WriteLine("<層>{0}</層>", WallElements[k].floorNo);
                Xml.WriteLine("<ID></ID>");
                Xml.WriteLine("<種類>");
                Xml.WriteLine("<コード>1</コード>"); //耐力壁=1、雑壁=2です。
                Xml.WriteLine("</種類>");
                Xml.WriteLine("<線分2D 始点終点=\"{0},{1} {2},{3}\" />", Nodes[pos_i].X * Dimension, Nodes[pos_i].Y * Dimension, Nodes[pos_j].X * Dimension, Nodes[pos_j].Y * Dimension);
                Xml.WriteLine("<壁厚>100.0</壁厚>");
                // Wall top and bottom come from the wall's own Z2 and Z1, not from its nodes' Z
                // values.
                Xml.WriteLine("<上端高>{0}</上端高>", WallElements[k].Z2 * Dimension);
                Xml.WriteLine("<下端高>{0}</下端高>", WallElements[k].Z1 * Dimension);
                Xml.WriteLine("</壁>");
            }
            Xml.WriteLine("</壁情報>");
            #endregion 壁情報

            #region <構造材情報>

            pos_X = pos_Y = 0.0d;
            Xml.WriteLine("<構造材情報>");
            // Each member category scans the whole Elements list again, so the output is grouped
            // by category and keeps Elements order within each group; an element whose elementType
            // and type match none of the tested pairs is not written in this block.
            for (int k = 0; k < Elements.Count; k++)  //柱
            {
                // sec_no is 1-based: sec_no 1 reads SectionList[0], and a sec_no of 0 throws.
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;

                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                // Columns are elements whose section has elementType 0 and type exactly "W_SB"
                // (ordinal, case-sensitive comparison).
                if (elementType == 0 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<柱材>");
                    // Columns and auxiliary members write floorNo as stored, while the
                    // horizontal-member blocks below write floorNo + 1.
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>1</コード>");
                    Xml.WriteLine("</種類>");

                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>1</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("<寸法>");
                    // For columns the first dimension is p[1] and the second p[0], the reverse of
                    // the horizontal members, which write p[0] then p[1].
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");

                    Xml.WriteLine("<配置点 点=\"{0},{1}\" />", pos_X * Dimension, pos_Y * Dimension);
                    Xml.WriteLine("<偏心 X=\"0\" Y=\"0\" />");
                    // RotateAxis is written unchanged, with no unit conversion.
                    Xml.WriteLine("<回転角度>{0}</回転角度>", Elements[k].RotateAxis);

                    Xml.WriteLine("<上端>");
                    // Top height is node J's Z times Dimension, e.g. Z 2.9 gives 2900.
                    Xml.WriteLine("<Z>{0}</Z>", Nodes[pos_j].Z * Dimension);
                    Xml.WriteLine("<形状>1</形状>");

                    Xml.WriteLine("<形状名称></形状名称>"); //妻側に尻尾がある場合など書く
                    Xml.WriteLine("<補正値>0</補正値>");
                    Xml.WriteLine("</上端>");
                    Xml.WriteLine("<下端>");
                    Xml.WriteLine("<Z>{0}</Z>", Nodes[pos_i].Z * Dimension);
                    Xml.WriteLine("<形状>1</形状>");

                    Xml.WriteLine("<形状名称></形状名称>"); //妻側に尻尾がある場合など書く
                    Xml.WriteLine("<補正値>0</補正値>");
                    Xml.WriteLine("</下端>");
                    Xml.WriteLine("</柱材>");
                }
            }

            // Beams are elementType 1 with "W_SB" and get kind code 4; the four loops that follow
            // differ from this one only in the elementType tested and the kind code written.
            for (int k = 0; k < Elements.Count; k++)  //梁
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;

                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 1 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<横架材>");
                    // Horizontal members shift the storey by one relative to columns: floorNo 1 is
                    // written as 2.
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo + 1);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</種類>");

                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>{0}</コード>", 1); //短冊は1
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");

                    Xml.WriteLine("<始端3D 点=\"{0},{1},{2}\">", (Nodes[pos_i].X + Elements[k].offsetStart[0]) * unitConverter, (Nodes[pos_i].Y + Elements[k].offsetStart[1]) * unitConverter, (Nodes[pos_i].Z + Elements[k].offsetStart[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>"); //斜行は4。勾配屋根、登梁等
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</始端3D>");
                    // End point is built the same way from node J and offsetEnd.
                    Xml.WriteLine("<終端3D 点=\"{0},{1},{2}\">", (Nodes[pos_j].X + Elements[k].offsetEnd[0]) * unitConverter, (Nodes[pos_j].Y + Elements[k].offsetEnd[1]) * unitConverter, (Nodes[pos_j].Z + Elements[k].offsetEnd[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</終端3D>");
                    // Roll angle is RotateAxis written unchanged.
                    Xml.WriteLine("<ローリング角度>{0}</ローリング角度>", Elements[k].RotateAxis);
                    Xml.WriteLine("</横架材>");
                }
            }

            // elementType 4 gives kind code 6; all other output matches the beam block.
            for (int k = 0; k < Elements.Count; k++)  //深材
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;

                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 4 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<横架材>");
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo + 1);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>6</コード>");
                    Xml.WriteLine("</種類>");

                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>{0}</コード>", 1); //短冊は1
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");

                    Xml.WriteLine("<始端3D 点=\"{0},{1},{2}\">", (Nodes[pos_i].X + Elements[k].offsetStart[0]) * unitConverter, (Nodes[pos_i].Y + Elements[k].offsetStart[1]) * unitConverter, (Nodes[pos_i].Z + Elements[k].offsetStart[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</始端3D>");
                    Xml.WriteLine("<終端3D 点=\"{0},{1},{2}\">", (Nodes[pos_j].X + Elements[k].offsetEnd[0]) * unitConverter, (Nodes[pos_j].Y + Elements[k].offsetEnd[1]) * unitConverter, (Nodes[pos_j].Z + Elements[k].offsetEnd[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</終端3D>");
                    Xml.WriteLine("<ローリング角度>{0}</ローリング角度>", Elements[k].RotateAxis);
                    Xml.WriteLine("</横架材>");
                }
            }

            // elementType 15 gives kind code 12.
            for (int k = 0; k < Elements.Count; k++)  //母屋
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;

                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 15 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<横架材>");
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo + 1);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>12</コード>");
                    Xml.WriteLine("</種類>");

                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>{0}</コード>", 1); //短冊は1
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");

                    Xml.WriteLine("<始端3D 点=\"{0},{1},{2}\">", (Nodes[pos_i].X + Elements[k].offsetStart[0]) * unitConverter, (Nodes[pos_i].Y + Elements[k].offsetStart[1]) * unitConverter, (Nodes[pos_i].Z + Elements[k].offsetStart[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</始端3D>");
                    Xml.WriteLine("<終端3D 点=\"{0},{1},{2}\">", (Nodes[pos_j].X + Elements[k].offsetEnd[0]) * unitConverter, (Nodes[pos_j].Y + Elements[k].offsetEnd[1]) * unitConverter, (Nodes[pos_j].Z + Elements[k].offsetEnd[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</終端3D>");
                    Xml.WriteLine("<ローリング角度>{0}</ローリング角度>", Elements[k].RotateAxis);
                    Xml.WriteLine("</横架材>");
                }
            }

            // elementType 3 gives kind code 1.
            for (int k = 0; k < Elements.Count; k++)  //小梁
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 3 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<横架材>");
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo + 1);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>1</コード>");
                    Xml.WriteLine("</種類>");

                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>{0}</コード>", 1); //梁も短冊が基本。
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");

                    Xml.WriteLine("<始端3D 点=\"{0},{1},{2}\">", (Nodes[pos_i].X + Elements[k].offsetStart[0]) * unitConverter, (Nodes[pos_i].Y + Elements[k].offsetStart[1]) * unitConverter, (Nodes[pos_i].Z + Elements[k].offsetStart[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</始端3D>");
                    Xml.WriteLine("<終端3D 点=\"{0},{1},{2}\">", (Nodes[pos_j].X + Elements[k].offsetEnd[0]) * unitConverter, (Nodes[pos_j].Y + Elements[k].offsetEnd[1]) * unitConverter, (Nodes[pos_j].Z + Elements[k].offsetEnd[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</終端3D>");
                    Xml.WriteLine("<ローリング角度>{0}</ローリング角度>", Elements[k].RotateAxis);
                    Xml.WriteLine("</横架材>");
                }
            }

            // elementType 7 gives kind code 7.
            for (int k = 0; k < Elements.Count; k++)  //床根太
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 7 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<横架材>");
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo + 1);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>7</コード>");
                    Xml.WriteLine("</種類>");

                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>{0}</コード>", 1); //梁も短冊が基本。
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");

                    Xml.WriteLine("<始端3D 点=\"{0},{1},{2}\">", (Nodes[pos_i].X + Elements[k].offsetStart[0]) * unitConverter, (Nodes[pos_i].Y + Elements[k].offsetStart[1]) * unitConverter, (Nodes[pos_i].Z + Elements[k].offsetStart[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</始端3D>");
                    Xml.WriteLine("<終端3D 点=\"{0},{1},{2}\">", (Nodes[pos_j].X + Elements[k].offsetEnd[0]) * unitConverter, (Nodes[pos_j].Y + Elements[k].offsetEnd[1]) * unitConverter, (Nodes[pos_j].Z + Elements[k].offsetEnd[2]) * unitConverter);
                    Xml.WriteLine("<形状>");
                    Xml.WriteLine("<コード>4</コード>");
                    Xml.WriteLine("</形状>");
                    Xml.WriteLine("</終端3D>");
                    Xml.WriteLine("<ローリング角度>{0}</ローリング角度>", Elements[k].RotateAxis);
                    Xml.WriteLine("</横架材>");
                }
            }

            // Closes the member block only after all six category loops have run, so their entries
            // stay inside this element.
            Xml.WriteLine("</構造材情報>");

            #endregion <構造材情報>

            #region <補助部材情報>

            // Auxiliary members use plain node end points without offsets and, like columns, write
            // the first dimension from p[1] and the second from p[0].
            Xml.WriteLine("<補助部材情報>");
            // elementType 5 with "W_SB" gives kind code 1 plus a stud sub-block holding the angle.
            for (int k = 0; k < Elements.Count; k++)  //間柱
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                //間柱
                if (elementType == 5 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<補助部材>");
                    // Storey is floorNo as stored, as for columns.
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>1</コード>");
                    Xml.WriteLine("</種類>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");
                    Xml.WriteLine("<始点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_i].X * unitConverter, Nodes[pos_i].Y * unitConverter, Nodes[pos_i].Z * unitConverter);
                    Xml.WriteLine("<終点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_j].X * unitConverter, Nodes[pos_j].Y * unitConverter, Nodes[pos_j].Z * unitConverter);
                    Xml.WriteLine("<間柱>");
                    // Stud angle is RotateAxis; the lean direction and amount are fixed at 0.
                    Xml.WriteLine("<間柱角度>{0}</間柱角度>", Elements[k].RotateAxis);
                    Xml.WriteLine("<間柱寄り方向>0</間柱寄り方向>");
                    Xml.WriteLine("<間柱寄り量>0</間柱寄り量>");
                    Xml.WriteLine("</間柱>");
                    Xml.WriteLine("</補助部材>");
                }
            }

            // elementType 2 with "W_SB" gives kind code 2 and a brace sub-block whose fields are
            // all fixed values.
            for (int k = 0; k < Elements.Count; k++)  //筋交い
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 2 && sectionType == "W_SB")
                {
                    pos_i = Elements[k].I;
                    pos_j = Elements[k].J;
                    pos_X = Nodes[pos_i].X;
                    pos_Y = Nodes[pos_i].Y;
                    Xml.WriteLine("<補助部材>");
                    Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo);
                    Xml.WriteLine("<ID></ID>");
                    Xml.WriteLine("<種類>");
                    Xml.WriteLine("<コード>2</コード>");
                    Xml.WriteLine("</種類>");
                    Xml.WriteLine("<寸法>");
                    Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[1]);
                    Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[0]);
                    Xml.WriteLine("</寸法>");
                    Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                    Xml.WriteLine("<等級>-</等級>");
                    Xml.WriteLine("<始点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_i].X * unitConverter, Nodes[pos_i].Y * unitConverter, Nodes[pos_i].Z * unitConverter);
                    Xml.WriteLine("<終点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_j].X * unitConverter, Nodes[pos_j].Y * unitConverter, Nodes[pos_j].Z * unitConverter);
                    Xml.WriteLine("<筋かい>");
                    Xml.WriteLine("<筋かい種類>1</筋かい種類>");
                    Xml.WriteLine("<筋かい種類名称 />");
                    Xml.WriteLine("<筋かい寄り方向>1</筋かい寄り方向>");
                    Xml.WriteLine("<筋かい上端点>-1</筋かい上端点>");
                    Xml.WriteLine("</筋かい>");
                    Xml.WriteLine("</補助部材>");
                }
            }

            // elementType 11 and 12 both map to kind code 4 with no sub-block, so the two types
            // cannot be told apart in the output.
            for (int k = 0; k < Elements.Count; k++) //母屋補助材
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                if (elementType == 11 || elementType == 12)
                {
                    if (sectionType == "W_SB")
                    {
                        pos_i = Elements[k].I;
                        pos_j = Elements[k].J;
                        pos_X = Nodes[pos_i].X;
                        pos_Y = Nodes[pos_i].Y;
                        Xml.WriteLine("<補助部材>");
                        Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo);
                        Xml.WriteLine("<ID></ID>");
                        Xml.WriteLine("<種類>");
                        Xml.WriteLine("<コード>4</コード>");
                        Xml.WriteLine("</種類>");
                        Xml.WriteLine("<寸法>");
                        Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[1]);
                        Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[0]);
                        Xml.WriteLine("</寸法>");
                        Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                        Xml.WriteLine("<等級>-</等級>");
                        Xml.WriteLine("<始点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_i].X * unitConverter, Nodes[pos_i].Y * unitConverter, Nodes[pos_i].Z * unitConverter);
                        Xml.WriteLine("<終点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_j].X * unitConverter, Nodes[pos_j].Y * unitConverter, Nodes[pos_j].Z * unitConverter);
                        Xml.WriteLine("</補助部材>");
                    }
                }
            }

            // elementType 13 with "W_SB" gives kind code 5.
            for (int k = 0; k < Elements.Count; k++)
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                //大引補助材
                if (elementType == 13)
                {
                    if (sectionType == "W_SB")
                    {
                        pos_i = Elements[k].I;
                        pos_j = Elements[k].J;
                        pos_X = Nodes[pos_i].X;
                        pos_Y = Nodes[pos_i].Y;
                        Xml.WriteLine("<補助部材>");
                        Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo);
                        Xml.WriteLine("<ID></ID>");
                        Xml.WriteLine("<種類>");
                        Xml.WriteLine("<コード>5</コード>");
                        Xml.WriteLine("</種類>");
                        Xml.WriteLine("<寸法>");
                        Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[1]);
                        Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[0]);
                        Xml.WriteLine("</寸法>");
                        Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                        Xml.WriteLine("<等級>-</等級>");
                        Xml.WriteLine("<始点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_i].X * unitConverter, Nodes[pos_i].Y * unitConverter, Nodes[pos_i].Z * unitConverter);
                        Xml.WriteLine("<終点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_j].X * unitConverter, Nodes[pos_j].Y * unitConverter, Nodes[pos_j].Z * unitConverter);
                        Xml.WriteLine("</補助部材>");
                    }
                }
            }

            // elementType 14 with "W_SB" gives kind code 6.
            for (int k = 0; k < Elements.Count; k++)
            {
                int elementType = SectionList[Elements[k].sec_no - 1].elementType;
                string sectionType = SectionList[Elements[k].sec_no - 1].type;

                //土台補助材
                if (elementType == 14)
                {
                    if (sectionType == "W_SB")
                    {
                        pos_i = Elements[k].I;
                        pos_j = Elements[k].J;
                        pos_X = Nodes[pos_i].X;
                        pos_Y = Nodes[pos_i].Y;
                        Xml.WriteLine("<補助部材>");
                        Xml.WriteLine("<層>{0}</層>", Elements[k].floorNo);
                        Xml.WriteLine("<ID></ID>");
                        Xml.WriteLine("<種類>");
                        Xml.WriteLine("<コード>6</コード>");
                        Xml.WriteLine("</種類>");
                        Xml.WriteLine("<寸法>");
                        Xml.WriteLine("<寸法1>{0}</寸法1>", SectionList[Elements[k].sec_no - 1].p[1]);
                        Xml.WriteLine("<寸法2>{0}</寸法2>", SectionList[Elements[k].sec_no - 1].p[0]);
                        Xml.WriteLine("</寸法>");
                        Xml.WriteLine("<樹種>{0}</樹種>", SectionList[Elements[k].sec_no - 1].materialType);
                        Xml.WriteLine("<等級>-</等級>");
                        Xml.WriteLine("<始点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_i].X * unitConverter, Nodes[pos_i].Y * unitConverter, Nodes[pos_i].Z * unitConverter);
                        Xml.WriteLine("<終点3D 点=\"{0},{1},{2}\"/>", Nodes[pos_j].X * unitConverter, Nodes[pos_j].Y * unitConverter, Nodes[pos_j].Z * unitConverter);
                        Xml.WriteLine("</補助部材>");
                    }
                }
            }

            // Closes the auxiliary block after all five loops.
            Xml.WriteLine("</補助部材情報>");

            #endregion <補助部材情報>

            #region <耐力要素情報>

            // Second pass over WallElements: each wall written above is repeated here as a bearing
            // wall, with fixed lining text and a fixed multiplier of 2.50.
            Xml.WriteLine("<耐力要素情報>");
            for (int k = 0; k < WallElements.Count; k++)  //反復壁用
            {
                //層
                pos_i = WallElements[k].I;
                pos_j = WallElements[k].J;

                Xml.WriteLine("<耐力壁>");
                Xml.WriteLine("<層>{0}</層>", WallElements[k].floorNo);
                Xml.WriteLine("<壁下地仕様>構造用合板(大壁)</壁下地仕様>");
                Xml.WriteLine("<壁倍率>2.50</壁倍率>");
                Xml.WriteLine("<線分2D 始点終点=\"{0},{1} {2},{3}\" />", Nodes[pos_i].X * Dimension, Nodes[pos_i].Y * Dimension, Nodes[pos_j].X * Dimension, Nodes[pos_j].Y * Dimension);
                Xml.WriteLine("<寄り方向>1</寄り方向>");
                Xml.WriteLine("</耐力壁>");
            }
            Xml.WriteLine("</耐力要素情報>");

            #endregion <耐力要素情報>

            #region　<基礎情報>

            // Strip foundations pair a stem element with an optional base-plate element through
            // their section names.
            Xml.WriteLine("<基礎情報>");

            // Foundations are selected only by elementType 10; unlike every other block, the
            // section type string is not checked.
            var foundationList = Elements.Where(h => SectionList[h.sec_no - 1].elementType == 10).ToList();
            // Elements whose section name contains "BottomPlate" (case-sensitive) are base plates;
            // every other type-10 element becomes one strip foundation.
            var foundationList1 = foundationList.Where(h => !SectionList[h.sec_no - 1].name.Contains("BottomPlate")).ToList();
            var foundationList2 = foundationList.Where(h => SectionList[h.sec_no - 1].name.Contains("BottomPlate")).ToList();

            // Writes one strip foundation per stem element; base-plate elements are never written
            // on their own.
            foreach (var element in foundationList1)  //布基礎
            {
                pos_i = element.I;
                pos_j = element.J;
                // Rise height is node I's Z times 1000; node J's height is not used.
                double Sik = Nodes[pos_i].Z * unitConverter;
                // Half of the stem width p[0] is written on each side, e.g. p[0] = 150 gives 75
                // and 75. Section values are written as stored, without scaling.
                double Hazi1 = SectionList[element.sec_no - 1].p[0] / 2d;
                double Hazi2 = SectionList[element.sec_no - 1].p[0] / 2d;
                // Embedment is p[1] minus the scaled rise height: p[1] = 600 with node Z 0.4 gives
                // 600 - 400 = 200.
                double Ne = SectionList[element.sec_no - 1].p[1] - Nodes[pos_i].Z * unitConverter;
                // Base-plate widths and thickness stay 0 when no matching plate section exists.
                double Tei1 = 0.0;
                double Tei2 = 0.0;
                double Sic = 0.0;

                // A stem with section name "F1" pairs only with a plate section named exactly
                // "F1_BottomPlate"; the name list is rebuilt from foundationList2 on each check
                // and lookup.
                if (foundationList2.Select(h => SectionList[h.sec_no - 1].name).ToList().Contains(SectionList[element.sec_no - 1].name + "_BottomPlate"))
                {
                    // IndexOf returns the first matching plate element, so when several elements
                    // use that plate section only the first one counts; the Contains check
                    // guarantees the index is not -1.
                    DATA.Element bottomPlateElement = foundationList2[foundationList2.Select(h => SectionList[h.sec_no - 1].name).ToList().IndexOf(SectionList[element.sec_no - 1].name + "_BottomPlate")];
                    // Plate width p[0] is split in half on each side and p[1] is the plate
                    // thickness; p = {450, 150} gives 225, 225 and 150.
                    Tei1 += SectionList[bottomPlateElement.sec_no - 1].p[0] / 2d;
                    Tei2 += SectionList[bottomPlateElement.sec_no - 1].p[0] / 2d;
                    Sic += SectionList[bottomPlateElement.sec_no - 1].p[1];
                }

                Xml.WriteLine("<布基礎>");
                Xml.WriteLine("<立ち上がり高さ>" + "{0}" + "</立ち上がり高さ>", Sik);
                Xml.WriteLine("<立ち上がり幅寸法1>" + "{0}" + "</立ち上がり幅寸法1>", Hazi1);
                Xml.WriteLine("<立ち上がり幅寸法2>" + "{0}" + "</立ち上がり幅寸法2>", Hazi2);
                Xml.WriteLine("<根入れ深さ>" + "{0}" + "</根入れ深さ>", Ne);
                Xml.WriteLine("<底盤幅寸法1>" + "{0}" + "</底盤幅寸法1>", Tei1);
                Xml.WriteLine("<底盤幅寸法2>" + "{0}" + "</底盤幅寸法2>", Tei2);
                Xml.WriteLine("<底盤厚>" + "{0}" + "</底盤厚>", Sic);
                Xml.WriteLine("<線分2D 始点終点=\"{0},{1} {2},{3}\" />", Nodes[pos_i].X * unitConverter, Nodes[pos_i].Y * unitConverter, Nodes[pos_j].X * unitConverter, Nodes[pos_j].Y * unitConverter);
                Xml.WriteLine("</布基礎>");
            }
            Xml.WriteLine("</基礎情報>");

            #endregion　<基礎情報>

            // Closes the root element opened after the XML declaration.
            Xml.WriteLine("</CADIF>");
            // Output buffered by the writer is pushed out here, and Close releases the file so
            // other programs can open it.
            Xml.Flush();
            Xml.Close();
        }

        #endregion XMLのバージョン固有の場所

        #region STBのColumn, Beam, Brace関連

        /// <summary>
        /// Scale factor for floor levels, grid coordinates, wall lines and heights, and column
        /// placement; it equals unitConverter in WriteSTB, so a model value of 1.82 is written as
        /// 1820.
        /// </summary>
        public readonly double Dimension = 1000d;  //指定しなくても行ける・・・

        /// <summary>
        /// すべての断面情報のリスト。
        /// </summary>
        public List<AssembleComponent.Section> SectionList = new List<AssembleComponent.Section>();

        public List<AssembleComponent.Section> SectionColumnListSTB = new List<AssembleComponent.Section>();

        public List<AssembleComponent.Section> SectionBeamListSTB = new List<AssembleComponent.Section>();

        public List<AssembleComponent.Section> SectionBraceListSTB = new List<AssembleComponent.Section>();

        #endregion STBのColumn, Beam, Brace関連
    }
}
