/*
 * Turns wall members into deduplicated CSV rows of name, wall thickness and concrete strength,
 * written as WallList.csv under a WALL header. Each wall is matched by section ID against the RC
 * wall sections only. The constructor builds the rows and Export writes them, overwriting any
 * existing file.
 */
using StbImporter.Member;
using StbImporter.Section;
using System.IO;
using System.Linq;
using System.Text;

namespace StbToGH.Utility
{
    internal class WallList
    {
        private System.Collections.Generic.IReadOnlyList<string> Contents { get; }

        /// <summary>
        /// 壁リストからCSVファイルを吐くクラスのコンストラクタ
        /// </summary>
        /// <param name="walls">StbWallのリスト</param>
        /// <param name="stbSection">StbSectionのリスト</param>
        public WallList(System.Collections.Generic.IReadOnlyList<StbImporter.Member.Wall> walls, StbImporter.Section.StbSection stbSection)
        {
            var contents = new System.Collections.Generic.List<string>();
            var sections = new System.Collections.Generic.List<ISection>();
            // Without RC wall sections the list stays empty, so any wall makes the lookup below
            // throw.
            if (stbSection.RCWall != null) sections.AddRange(stbSection.RCWall);
            for (int i = 0; i < walls.Count; i++)
            {
                // ElementAt(0) picks the first matching section and throws
                // ArgumentOutOfRangeException when no ID matches.
                var wallType = sections.Where(x => x.ID == walls[i].IDSection).ElementAt(0);
                if (wallType.SectionCategory == SectionCategory.RCWall)
                {
                    var buf_rcWallType = (StbImporter.Section.RCWall.Straight)wallType;
                    string buf_id = walls[i].Name;
                    string buf_depth = buf_rcWallType.Depth.ToString();
                    string buf_strength = buf_rcWallType.StrengthConcrete;
                    contents.Add(buf_id + "," + buf_depth + "," + buf_strength);
                }
            }
            // Walls sharing name, thickness and strength collapse to a single row.
            Contents = contents.Distinct().ToList();
        }

        /// <summary>
        /// CSVファイルを吐き出すメソッド
        /// </summary>
        /// <param name="directory">出力先のディレクトリパス</param>
        public void Export(string directory)
        {
            var constructElements = Contents;
            var sw = new StreamWriter(directory + "/WallList.csv", false, Encoding.UTF8);
            sw.WriteLine("WALL");
            sw.WriteLine("Name,Thick,Material");
            for (int i = 0; i < constructElements.Count; i++) sw.WriteLine(constructElements[i]);
            sw.Close();
        }
    }
}
