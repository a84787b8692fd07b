/*
 * Reads nodal loads from the lines of an MGT text file and writes each one as a
 * semicolon-separated record. Extract finds the exact header "*CONLOAD    ; Nodal Loads" and skips
 * any line containing a semicolon. It stops at the first empty line and builds a load from each
 * row's node number and six force and moment components. ToText writes the node number minus one,
 * the six components, group and load case. Group alone has a public setter, so callers can change
 * it after construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace MgtImporter.Load
{
    /// <summary>
    /// 節点荷重
    /// </summary>
    public class NodalLoad
    {
        public int NodeNo { get; private set; }
        public double Fx { get; private set; }
        public double Fy { get; private set; }
        public double Fz { get; private set; }
        public double Mx { get; private set; }
        public double My { get; private set; }
        public double Mz { get; private set; }
        public string LoadCase { get; private set; }
        /// <summary>
        /// Extract uses the constructor without a group, so extracted loads keep 999 unless a
        /// caller sets it.
        /// </summary>
        public int Group { get; set; } = 999;

        /// <summary>
        /// 節点荷重のコンストラクタ
        /// </summary>
        /// <param name="n">節点番号</param>
        /// <param name="fx">x方向の力</param>
        /// <param name="fy">y方向の力</param>
        /// <param name="fz">z方向の力</param>
        /// <param name="mx">x廻りの力</param>
        /// <param name="my">y廻りの力</param>
        /// <param name="mz">z廻りの力</param>
        public NodalLoad(int n, double fx, double fy, double fz, double mx, double my, double mz, string loadCase)
        {
            NodeNo = n;
            Fx = fx;
            Fy = fy;
            Fz = fz;
            Mx = mx;
            My = my;
            Mz = mz;
            LoadCase = loadCase;
        }

        /// <summary>
        /// 節点荷重のコンストラクタ
        /// </summary>
        /// <param name="n">節点番号</param>
        /// <param name="fx">x方向の力</param>
        /// <param name="fy">y方向の力</param>
        /// <param name="fz">z方向の力</param>
        /// <param name="mx">x廻りの力</param>
        /// <param name="my">y廻りの力</param>
        /// <param name="mz">z廻りの力</param>
        /// <param name="g">荷重グループ番号</param>
        public NodalLoad(int n, double fx, double fy, double fz, double mx, double my, double mz, int g,string loadCase)
        {
            NodeNo = n;
            Fx = fx;
            Fy = fy;
            Fz = fz;
            Mx = mx;
            My = my;
            Mz = mz;
            Group = g;
            LoadCase = loadCase;
        }

        public string ToText()
        {
            var texts = new List<object> {
                NodeNo-1 ,
                Fx,
                Fy,
                Fz,
                Mx,
                My,
                Mz,
                Group,
                LoadCase 
            };
            // For example, node 7 with Fz=-10, every other component 0, the default group and case
            // "LL" gives "6;0;0;-10;0;0;0;999;LL", with numbers formatted by the current culture.
            return string.Join(";", texts);
        }

        /// <summary>
        /// MGTファイルを読み込んで，節点荷重を抜き出す
        /// <br>書式：節点番号, 集中荷重xyz, 節点荷重yza, 荷重グループ番号</br>
        /// <br>MGTファイルに存在しない場合はnullを返す．</br>
        /// </summary>
        /// <param name="texts">*.mgtファイルの各行</param>
        /// <returns>節点荷重のリスト</returns>
        public static List<NodalLoad> Extract(IReadOnlyList<string> texts, string loadCaseName)
        {
            int startIndex = -1;

            //<summary>STARDYNEの節点荷重の開始行を検索します．</summary>
            for (int i = 0; i < texts.Count; i++)
            {
                // The whole line must match, spacing included.
                if (texts[i] == "*CONLOAD    ; Nodal Loads")
                {
                    startIndex = i;
                    break;
                }
            }

            //<summary>STARDYNEの節点データの開始行がmgtファイル内に存在しない場合はnullを返します．</summary>
            if (startIndex == -1)
                return null;

            //<summary>STARDYNEの節点荷重を抽出して，節点荷重のリストを生成します．</summary>
            var loadList = new List<NodalLoad>();
            // The loop starts on the header, which contains a semicolon and is therefore skipped.
            for (var i = startIndex; i < texts.Count; i++)
            {
                if (texts[i].Contains(";"))
                    continue;

                // The first empty line ends the section; a line holding only spaces is still
                // parsed.
                if (texts[i].Length == 0)
                    break;

                //<summary>項目をカンマで区切って，スペースを削除したリストを当該行から生成します．</summary>
                var items = texts[i].Replace(" ", string.Empty).Split(',').ToList();
                // Malformed numbers throw FormatException, and a row with fewer than seven fields
                // throws ArgumentOutOfRangeException.
                var no = int.Parse(items[0]);
                var fx = double.Parse(items[1]);
                var fy = double.Parse(items[2]);
                var fz = double.Parse(items[3]);
                var mx = double.Parse(items[4]);
                var my = double.Parse(items[5]);
                var mz = double.Parse(items[6]);

                //<summary>当該行から生成したリストからデータを生成してリストに追加します．</summary>
                loadList.Add(new NodalLoad(no, fx, fy, fz, mx, my, mz,loadCaseName));
            }

            // Returns an empty list when the header has no data rows after it; null is returned
            // only when the header is missing.
            return loadList;
        }
    }
}
