using StbImporter.Axis;
using StbImporter.EEL;
using StbToGH.Utility;
using StbImporter.Member;
using StbImporter.Model;
using StbImporter.Section;
using StbImporter.Story;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
namespace StbImporter
{
    /// <summary>
    /// 解析結果を元に各クラスの受け皿を作ったクラス。
    /// </summary>
    internal class StBridge
    {
        /// <summary>
        /// STBファイルのバージョン
        /// </summary>
        public string Version { get; set; } = "2.0.1";
        /// <summary>
        /// ST-Bridge > StbModel > StbNodes
        /// Node.Extractを使用して取得。
        /// </summary>
        public IReadOnlyList<Node> Nodes { get; private set; }
        /// <summary>
        /// ST-Bridge > StbModel > StbMembers
        /// </summary>
        public StbMember Members { get; private set; }
        /// <summary>
        /// ST-Bridge > StbModel > StbSections
        /// </summary>
        public StbSection Sections { get; private set; }
        /// <summary>
        /// ST-Bridge > StbModel > StbAxes
        /// </summary>
        public Axes Axes { get; private set; }
        /// <summary>
        /// ST-Bridge > StbModel > StbStories
        /// </summary>
        public StbStory Stories { get; }
        /// <summary>
        /// EELファイル内にある部材リスト
        /// </summary>
        public IReadOnlyList<string> EELSectionList => GetEELSectionList();
        /// <summary>
        /// コンストラクタ。
        /// 解析結果を元に各クラスを作成して取得する。
        /// </summary>
        /// <param name="xDocument"></param>
        public StBridge(XDocument xDocument)
        {
            // 名前空間を取得
            XmlUtil.STBNameSpace = xDocument.Root.Name.Namespace;

            // ルート要素
            XElement rootElement = xDocument.Element(XmlUtil.STBNameSpace + "ST_BRIDGE");

            // ツールの設定情報 開発中のため使用しない。
            XElement common = rootElement.Element(XmlUtil.STBNameSpace + "StbCommon");

            // 3次元モデルへの情報
            XElement model = rootElement.Element(XmlUtil.STBNameSpace + "StbModel");

            // 各要素の情報 骨組み部材
            XElement members = model.Element(XmlUtil.STBNameSpace + "StbMembers");

            // 各要素の情報 断面形状
            XElement sections = model.Element(XmlUtil.STBNameSpace + "StbSections");

            // 各要素の情報　通り心
            XElement axes = model.Element(XmlUtil.STBNameSpace + "StbAxes");

            // 各要素の情報　層情報
            XElement stories = model.Element(XmlUtil.STBNameSpace + "StbStories");

            // 各節点をリストに詰め込む。
            Nodes = Node.Extract(model.Element(XmlUtil.STBNameSpace + "StbNodes"));

            // 各部材
            Members = new StbMember(members);

            // 各断面形状構成
            Sections = new StbSection(sections);

            // 各通り心
            Axes = new Axes(axes);

            // 各層情報
            Stories = new StbStory(stories);
        }
        /// <summary>
        /// EELSectionListを作成する。
        /// </summary>
        /// <returns></returns>
        private List<string> GetEELSectionList()
        {
            // A new SectionList is built from Members and Sections on every read of
            // EELSectionList, so each access recomputes the names.
            SectionList sectionList = new SectionList(Members, Sections);

            // ToList copies the contents, so each caller gets its own list and changes to it do
            // not reach sectionList.
            return sectionList.Contents.ToList();
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The text is fixed and shows none of the model's contents.
            return "STBridge";
        }
    }
}
