/*
 * Turns slab members into deduplicated CSV rows of name, section depth and concrete strength, then
 * writes them as SlabList.csv under a SLAB header. The constructor does all the lookup work at
 * once. It matches each slab to an RC or deck slab section by section ID and keeps only the
 * finished rows. Export just writes those rows after two header lines, so it can be called as
 * often as needed after construction, each call overwriting the file.
 */
using StbImporter.Member;
using StbImporter.Section;
using System.IO;
using System.Linq;
using System.Text;

namespace StbToGH.Utility
{
    internal class SlabList
    {
        private System.Collections.Generic.IReadOnlyList<string> Contents { get; }

        /// <summary>
        /// 床リストからCSVファイルを吐くクラスのコンストラクタ
        /// </summary>
        /// <param name="slabs">StbSlabのリスト</param>
        /// <param name="stbSection">StbSectionのリスト</param>
        public SlabList(System.Collections.Generic.IReadOnlyList<StbImporter.Member.Slab> slabs, StbImporter.Section.StbSection stbSection)
        {
            var contents = new System.Collections.Generic.List<string>();
            var sections = new System.Collections.Generic.List<ISection>();
            // Either section list may be absent; if both are, sections stays empty and the lookup
            // below throws for the first slab.
            if (stbSection.RCSlab != null) sections.AddRange(stbSection.RCSlab);
            if (stbSection.DeckSlab != null) sections.AddRange(stbSection.DeckSlab);
            for (int i = 0; i < slabs.Count; i++)
            {
                // Takes the first section whose ID equals the slab's IDSection; ElementAt(0)
                // throws ArgumentOutOfRangeException when none matches.
                var slabType = sections.Where(x => x.ID == slabs[i].IDSection).ElementAt(0);
                // A section of any other category leaves the slab out of the list without error.
                if (slabType.SectionCategory == SectionCategory.RCSlab)
                {
                    var buf_rcSlabType = (StbImporter.Section.RCSlab.Straight)slabType;
                    string buf_id = slabs[i].Name;
                    string buf_depth = buf_rcSlabType.Depth.ToString();
                    string buf_strength = buf_rcSlabType.StrengthConcrete;
                    contents.Add(buf_id + "," + buf_depth + "," + buf_strength);
                }
                else if (slabType.SectionCategory == SectionCategory.DeckSlab)
                {
                    var buf_deckSlabType = (StbImporter.Section.DeckSlab.Straight)slabType;
                    string buf_id = slabs[i].Name;
                    string buf_depth = buf_deckSlabType.Depth.ToString();
                    string buf_strength = buf_deckSlabType.StrengthConcrete;
                    contents.Add(buf_id + "," + buf_depth + "," + buf_strength);
                }
            }
            // Distinct drops exact duplicate rows, so two slabs with the same name, depth and
            // strength produce one line.
            Contents = contents.Distinct().ToList();
        }

        /// <summary>
        /// CSVファイルを吐き出すメソッド
        /// </summary>
        /// <param name="directory">出力先のディレクトリパス</param>
        public void Export(string directory)
        {
            var constructElements = Contents;
            // The path is plain concatenation with "/", so the directory string is used exactly
            // as given; false overwrites any existing file.
            var sw = new StreamWriter(directory + "/SlabList.csv", false, Encoding.UTF8);
            sw.WriteLine("SLAB");
            sw.WriteLine("Name,Thick,Material");
            for (int i = 0; i < constructElements.Count; i++) sw.WriteLine(constructElements[i]);
            sw.Close();
        }
    }
}
