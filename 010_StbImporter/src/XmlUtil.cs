using System.Xml.Linq;
namespace StbImporter
{
    /// <summary>
    /// STB一時対応 名前空間関係
    /// </summary>
    internal static class XmlUtil
    {
        /// <summary>
        /// ネームスペースを一時保管。
        /// </summary>
        public static XNamespace STBNameSpace { get; set; } = "https://www.building-smart.or.jp/dl";
    }
}
