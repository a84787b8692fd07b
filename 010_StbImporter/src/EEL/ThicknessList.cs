/*
 * Builds comma-joined thickness rows from the RCWall, RCSlab and DeckSlab lists of a section set,
 * in that order, and writes them to a CSV file. Rows are taken once in the constructor, so Export
 * writes that snapshot.
 */
using StbImporter.Section;
using StbImporter.Section.DeckSlab;
using StbImporter.Section.RCSlab;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StbImporter.EEL
{
    /// <summary>
    /// 部材厚リスト作成クラス
    /// </summary>
    internal class ThicknessList
    {
        IReadOnlyList<string> Texts { get; }

        /// <summary>
        /// 部材厚リスト作成クラスのコンストラクタ
        /// </summary>
        /// <param name="stbSection"></param>
        public ThicknessList(StbSection stbSection)
        {
            //　Wall&床の文字列を作成
            List<string> ls1 = new List<string>();
            ls1.AddRange(GetText(stbSection.RCWall));
            ls1.AddRange(GetText(stbSection.RCSlab));
            ls1.AddRange(GetText(stbSection.DeckSlab));
            Texts = ls1;
        }
        private List<string> GetText(IReadOnlyList<ISection> sections)
        {
            var ls1 = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                // Only the RCSlab and DeckSlab categories make a row, and any other category is
                // skipped. An entry of the right category but another class throws
                // InvalidCastException. For example, ID 3, Depth 150 and strength C24 give
                // "3,150,C24".
                if (sections[i].SectionCategory == SectionCategory.RCSlab)
                {
                    Section.RCSlab.Straight slab = (Section.RCSlab.Straight)sections[i];
                    string no = slab.ID.ToString();
                    string thick = slab.Depth.ToString();
                    string Material = slab.StrengthConcrete;
                    ls1.Add(no + "," + thick + "," + Material);
                }
                else if (sections[i].SectionCategory == SectionCategory.DeckSlab)
                {
                    Section.DeckSlab.Straight slab = (Section.DeckSlab.Straight)sections[i];
                    string no = slab.ID.ToString();
                    string thick = slab.Depth.ToString();
                    string Material = slab.StrengthConcrete;
                    ls1.Add(no + "," + thick + "," + Material);
                }
            }
            return ls1;
        }

        public void Export(string directory)
        {

            var texts = Texts;
            // Passing false replaces any existing file, and the text is written as UTF-8. The rows
            // follow the THICK marker and the column header, in collected order.
            StreamWriter sw = new StreamWriter(directory + @"./ThickList.csv", false, Encoding.UTF8);
            sw.WriteLine("THICK");
            sw.WriteLine("No,Thick,Material");
            for (int i = 0; i < texts.Count; i++)
            {
                sw.WriteLine(texts[i]);
            }
            sw.Close();
        }
    }
}
