/*
 * Turns each StbStory child of the given element into a Story, in document order, and exposes them
 * by index and as lists of names and heights.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
namespace StbImporter.Story
{
    /// <summary>
    /// Story群を扱うクラス。
    /// </summary>
    internal class StbStory
    {
        /// <summary>
        /// 指標アクセス用
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public Story this[int i] => Stories[i];
        /// <summary>
        /// Order follows the XML, so item i of GetHeights and GetNames belongs to this[i]; the
        /// indexer throws for an index outside the list.
        /// </summary>
        private IReadOnlyList<Story> Stories { get; }
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public StbStory(XElement xElement)
        {
            var models = xElement.Elements(XmlUtil.STBNameSpace + "StbStory");

            if (models != null)
            {
                List<Story> list = new List<Story>();

                for (int i = 0; i < models.Count(); i++)
                {
                    // A story element that fails to parse stops the whole constructor with its
                    // exception.
                    list.Add(new Story(models.ElementAt(i)));
                }

                Stories = list;
            }
        }
        /// <summary>
        /// 高さの一覧を取得する。
        /// </summary>
        /// <returns></returns>
        public List<double> GetHeights() => Stories.Select(x => x.Height).ToList();
        /// <summary>
        /// 名前一覧
        /// </summary>
        /// <returns></returns>
        public List<string> GetNames() => Stories.Select(x => x.Name).ToList();
    }
}
