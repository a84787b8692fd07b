/*
 * Builds one story from a story XML element. The id, name, height and kind attributes are read
 * directly, so if one is missing the constructor throws, and a malformed number throws a
 * FormatException. Height is parsed with the invariant culture, so "3.5" reads as 3.5 on any
 * machine locale. The guid, the dependence id and the node id list are filled only when present or
 * applicable.
 */
using StbImporter.Model;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
namespace StbImporter.Story
{
    /// <summary>
    /// ST-Bridgeの層情報。
    /// </summary>
    internal class Story : IStbModel
    {
        /// <summary>
        /// 識別番号
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// グローバル識別番号
        /// </summary>
        public string GUID { get; }
        /// <summary>
        /// 階の名前
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// 階の高さ。
        /// この階の天端高さ。
        /// </summary>
        public double Height { get; }
        /// <summary>
        /// 層の種類
        /// </summary>
        public KindStory KindStory { get; }
        /// <summary>
        /// 従属構造モデルの場合に参照する基準構造モデルのid
        /// </summary>
        public int IdDependence { get; }
        /// <summary>
        /// コンクリートの基準強度
        /// </summary>
        public string StrengthConcrete { get; }
        /// <summary>
        /// この層に配置されている節点のリスト
        /// </summary>
        public IReadOnlyList<int> NodeIdList { get; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Story(XElement xElement)
        {
            // 識別番号を取得
            ID = int.Parse(xElement.Attribute("id").Value);
            // 名前を取得
            Name = xElement.Attribute("name").Value;
            // 高さを取得
            Height = double.Parse(xElement.Attribute("height").Value, CultureInfo.InvariantCulture);
            // 種類を判定して設定
            KindStory = GetKindStory(xElement.Attribute("kind").Value);

            // GUIDを取得。省かれている場合がある
            var gUIDAttribute = xElement.Attribute("guid");
            // GUID stays null when the element has no guid attribute.
            if(gUIDAttribute != null) GUID = gUIDAttribute.Value;
            
            // 従属の場合
            if (KindStory == KindStory.Dependence)
            {
                // Runs after KindStory is set, because it depends on it; for every other kind
                // IdDependence keeps its default 0, and a dependence story without id_dependence
                // throws.
                IdDependence = int.Parse(xElement.Attribute("id_dependence").Value);
            }
            
            // Nodeのリストを取得
            var stbNodeIdList = xElement.Element(XmlUtil.STBNameSpace + "StbNodeIdList");

            // Node一群
            if (stbNodeIdList != null)
            {
                // Node ids are kept in document order, duplicates included; with no StbNodeIdList
                // child NodeIdList stays null, while an empty list child gives an empty list.
                List<int> list = new List<int>();

                for (int i = 0; i < stbNodeIdList.Elements(XmlUtil.STBNameSpace + "StbNodeId").Count(); i++)
                {
                    int id = int.Parse(stbNodeIdList.Elements(XmlUtil.STBNameSpace + "StbNodeId").ElementAt(i).Attribute("id").Value);

                    list.Add(id);
                }

                NodeIdList = list;
            }
        }
        /// <summary>
        /// 層の種類を判定する。
        /// </summary>
        private KindStory GetKindStory(string kind)
        {
            // Matching is exact and case-sensitive, so "roof" or any unlisted value falls to
            // General.
            switch (kind)
            {
                case "BASEMENT":
                    return KindStory.Basement;
                case "ROOF":
                    return KindStory.Roof;
                case "PENTHOUSE":
                    return KindStory.PentHouse;
                case "ISOLATION":
                    return KindStory.Isolation;
                case "DEPENDENCE":
                    return KindStory.Dependence;
                default:
                    return KindStory.General;
            }
        }
    }
}
