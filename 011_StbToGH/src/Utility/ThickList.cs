/*
 * Lists every RC wall, RC slab and deck slab section as a row of section ID, depth and concrete
 * strength, and writes them under a THICK header. The constructor gathers rows from the three
 * section lists through GetText and stores them; Export only writes what was gathered. Rows come
 * from sections, not from members, so a section appears even if no member uses it, and no
 * duplicates are removed.
 */
using StbImporter.Section;
using System.IO;
using System.Text;

namespace StbToGH.Utility
{
    internal class ThickList
    {
        private System.Collections.Generic.IReadOnlyList<string> Texts { get; }

        /// <summary>
        /// ThickリストからCSVファイルを吐くクラスのコンストラクタ
        /// </summary>
        /// <param name="stbSection">StbSectionのリスト</param>
        public ThickList(StbImporter.Section.StbSection stbSection)
        {
            var items = new System.Collections.Generic.List<string>();
            // Walls come first, then RC slabs, then deck slabs; the file keeps this order.
            items.AddRange(GetText(stbSection.RCWall));
            items.AddRange(GetText(stbSection.RCSlab));
            items.AddRange(GetText(stbSection.DeckSlab));
            Texts = items;
        }
        /// <summary>
        /// Turns one section list into rows; the branch is chosen by each section's own category,
        /// not by which list it came from.
        /// </summary>
        private System.Collections.Generic.List<string> GetText(System.Collections.Generic.IReadOnlyList<ISection> sections)
        {
            var items = new System.Collections.Generic.List<string>();
            // An absent section list contributes no rows instead of failing.
            if (sections == null) return items;
            for (int i = 0; i < sections.Count; i++)
            {
                if (sections[i].SectionCategory == SectionCategory.RCWall)
                {
                    var buf = (StbImporter.Section.RCWall.Straight)sections[i];
                    // The first column is the section ID, matching the No header, unlike the
                    // member name used by the slab and wall lists.
                    string item_id = buf.ID.ToString();
                    string item_depth = buf.Depth.ToString();
                    string item_strength = buf.StrengthConcrete;
                    items.Add(item_id + "," + item_depth + "," + item_strength);
                }
                else if (sections[i].SectionCategory == SectionCategory.RCSlab)
                {
                    var buf = (StbImporter.Section.RCSlab.Straight)sections[i];
                    string item_id = buf.ID.ToString();
                    string item_depth = buf.Depth.ToString();
                    string item_strength = buf.StrengthConcrete;
                    items.Add(item_id + "," + item_depth + "," + item_strength);
                }
                else if (sections[i].SectionCategory == SectionCategory.DeckSlab)
                {
                    var buf = (StbImporter.Section.DeckSlab.Straight)sections[i];
                    string item_id = buf.ID.ToString();
                    string item_depth = buf.Depth.ToString();
                    string item_strength = buf.StrengthConcrete;
                    items.Add(item_id + "," + item_depth + "," + item_strength);
                }
            }
            return items;
        }

        /// <summary>
        /// CSVファイルを吐き出すメソッド
        /// </summary>
        /// <param name="directory">出力先のディレクトリパス</param>
        public void Export(string directory)
        {
            var constructElements = Texts;
            var sw = new StreamWriter(directory + "./ThickList.csv", false, Encoding.UTF8);
            // THICK names the table; the next line gives the column titles.
            sw.WriteLine("THICK");
            sw.WriteLine("No,Thick,Material");
            for (int i = 0; i < constructElements.Count; i++) sw.WriteLine(constructElements[i]);
            sw.Close();
        }
    }
}
