/*
 * Reads beam element loads from the lines of an MGT text file and writes each one out as a
 * semicolon-separated record. Extract looks for the exact header line "*BEAMLOAD    ; Element Beam
 * Loads". It then reads the following lines up to the first empty one and builds a BeamLoad from
 * each row, with four positions and four magnitudes. Each constructor maps the two-letter
 * direction code onto UniLoadDirection. ToText writes the element number minus one, followed by
 * the direction, positions, magnitudes, group and load case.
 */
using System.Collections.Generic;
using System.Linq;
namespace MgtImporter.Load
{
    /// <summary>
    /// 梁荷重
    /// </summary>
    public class BeamLoad
    {
        /// <summary>
        /// Element number as read from the file; ToText subtracts one from it when writing.
        /// </summary>
        public int ElemNo
        {
            get;
            private set;
        }
        public string CMD
        {
            get;
            private set;
        }
        public string Type
        {
            get;
            private set;
        }
        /// <summary>
        /// Keeps the enum's default value when the direction string is none of LX, LY, LZ, GX, GY
        /// or GZ, because neither constructor has a fallback branch.
        /// </summary>
        public UniLoadDirection Dir
        {
            get;
            private set;
        }
        /// <summary>
        /// Extract always supplies four values here; IsUniformShape reads two of them and ToText
        /// reads four, so a shorter list throws ArgumentOutOfRangeException.
        /// </summary>
        public IReadOnlyCollection<double> D
        {
            get;
            private set;
        }
        public IReadOnlyCollection<double> P
        {
            get;
            private set;
        }
        public string LoadCase
        {
            get;
            private set;
        }
        public bool IsProj { get; private set; } = false;
        /// <summary>
        /// Extract calls the constructor without a group, so every extracted load keeps 999.
        /// </summary>
        public int Group
        {
            get;
            private set;
        } = 999;

        /// <summary>
        /// 梁荷重のコンストラクタ
        /// </summary>
        /// <param name="no">要素番号</param>
        /// <param name="cmd">CMD</param>
        /// <param name="type">荷重タイプ(CON or UNI)</param>
        /// <param name="dir">荷重の方向</param>
        /// <param name="d">荷重の位置(%)</param>
        /// <param name="p">荷重の大きさ(kN/m)</param>
        public BeamLoad(int no, string cmd, string type, string dir, List<double> d, List<double> p, string loadCase)
        {
            ElemNo = no;
            CMD = cmd;
            Type = type;
            D = d;
            P = p;
            LoadCase = loadCase;

            // The comparison is exact and case-sensitive, so "lx" or "LX " leaves Dir unset;
            // Extract strips spaces before calling.
            if (dir == "LX")
                Dir = UniLoadDirection.LocalX;
            else if (dir == "LY")
                Dir = UniLoadDirection.LocalY;
            else if (dir == "LZ")
                Dir = UniLoadDirection.LocalZ;
            else if (dir == "GX")
                Dir = UniLoadDirection.GlobalX;
            else if (dir == "GY")
                Dir = UniLoadDirection.GlobalY;
            else if (dir == "GZ")
                Dir = UniLoadDirection.GlobalZ;
        }

        /// <summary>
        /// 梁荷重のコンストラクタ
        /// </summary>
        /// <param name="no">要素番号</param>
        /// <param name="cmd">CMD</param>
        /// <param name="type">荷重タイプ(CON or UNI)</param>
        /// <param name="dir">荷重の方向</param>
        /// <param name="d">荷重の位置(%)</param>
        /// <param name="p">荷重の大きさ(kN/m)</param>
        /// <param name="g">荷重グループ番号</param>
        public BeamLoad(int no, string cmd, string type, string dir, List<double> d, List<double> p, int g, string loadCase)
        {
            ElemNo = no;
            CMD = cmd;
            Type = type;
            D = d;
            P = p;
            Group = g;
            LoadCase = loadCase;

            if (dir == "LX")
                Dir = UniLoadDirection.LocalX;
            else if (dir == "LY")
                Dir = UniLoadDirection.LocalY;
            else if (dir == "LZ")
                Dir = UniLoadDirection.LocalZ;
            else if (dir == "GX")
                Dir = UniLoadDirection.GlobalX;
            else if (dir == "GY")
                Dir = UniLoadDirection.GlobalY;
            else if (dir == "GZ")
                Dir = UniLoadDirection.GlobalZ;
        }


        /// <summary>
        /// 荷重が等分布荷重かどうか
        /// </summary>
        /// <returns>等分布荷重ならtrue</returns>
        public bool IsUniformShape()
        {
            //0番目と1番目の荷重がそれぞれ同じならtrue
            var p1 = P.ElementAt(0);
            // Needs at least two entries in both P and D, otherwise ElementAt throws.
            var p2 = P.ElementAt(1);
            var d1 = D.ElementAt(0);
            var d2 = D.ElementAt(1);

            var thresh = 0.001;
            // Positions must equal 0 and 1 exactly, while magnitudes only need to be within 0.001
            // of each other. For example, d1=0, d2=1, p1=5.0 and p2=5.0004 gives true, but
            // d2=0.999 gives false. The third and fourth pairs are not checked.
            bool isFrom0To1 = d1 == 0 && d2 == 1;
            bool isP1P2Identical=System.Math.Abs(p1-p2) < thresh;

            if(isFrom0To1 && isP1P2Identical)
            {
                //荷重が等分布荷重ならtrue
                return true;
            }
            else
            {
                return false;
            }           
        }

        public string ToText()
        {
            // Writes a zero-based element index, the enum member name of Dir, D1 to D4, P1 to P4,
            // group and load case; CMD and Type are not written. For example, element 12 with LZ,
            // D 0,1,0,0, P -5,-5,0,0 and case "DL" gives "11;LocalZ;0;1;0;0;-5;-5;0;0;999;DL".
            var texts = new List<object> {
                (ElemNo-1),
                Dir,
                D.ToList()[0],
                D.ToList()[1],
                D.ToList()[2],
                D.ToList()[3],
                P.ToList()[0],
                P.ToList()[1],
                P.ToList()[2],
                P.ToList()[3],
                Group,
                LoadCase
            };
            // string.Join calls ToString on each item, so the doubles follow current-culture
            // formatting.
            return string.Join(";", texts);
        }

        /// <summary>
        /// MGTファイルを読み込んで，梁荷重を抜き出す
        /// <br>書式：index, CMD, TYPE, DIR, D1, D2, D3, D4, P1, P2, P3, P4</br>
        /// <br>MGTファイルに存在しない場合はnullを返す</br>
        /// </summary>
        /// <param name="texts">*.mgtの各行</param>
        /// <returns>梁の荷重のリスト</returns>
        public static List<BeamLoad> Extract(IReadOnlyList<string> texts, string loadCaseName)
        {
            // The value -1 marks the header as not yet found.
            int startIndex = -1;

            //<summary>STARDYNEの梁荷重の開始行を検索します．</summary>
            for (int i = 0; i < texts.Count; i++)
            {
                // The whole line must match, including the four spaces before the semicolon; extra
                // trailing whitespace prevents a match.
                if (texts[i] == "*BEAMLOAD    ; Element Beam Loads")
                {
                    startIndex = i;
                    break;
                }
            }
            //<summary>STARDYNEの梁荷重の開始行がmgtファイル内に存在しない場合はnullを返します．</summary>
            if (startIndex == -1)
                return null;

            //<summary>STARDYNEの梁荷重を抽出して，梁荷重情報のリストを生成します．</summary>
            var loadList = new List<BeamLoad>();
            // The loop starts on the header itself, which is harmless because the header contains
            // a semicolon and is skipped.
            for (var i = startIndex; i < texts.Count; i++)
            {
                // Lines containing a semicolon are skipped rather than ending the block.
                if (texts[i].Contains(";"))
                    continue;

                // The first empty line ends the block; a line holding only spaces is not empty and
                // is parsed.
                if (texts[i].Length == 0)
                    break;

                //<summary>項目をカンマで区切って，スペースを削除したリストを当該行から生成します．</summary>
                var items = texts[i].Replace(" ", string.Empty).Split(',').ToList();
                // Parsing uses the current culture and throws FormatException on malformed fields;
                // a row with fewer than 18 fields throws at items[17].
                var no = int.Parse(items[0]);
                var cmd = items[1];
                var type = items[2];
                var dir = items[3];
                // Columns 10 to 17 alternate position and magnitude, so the even indexes give D
                // and the odd ones give P; columns 4 to 9 are not read.
                var d = new List<string> { items[10], items[12], items[14], items[16] }.Select(x => double.Parse(x)).ToList();
                var p = new List<string> { items[11], items[13], items[15], items[17] }.Select(x => double.Parse(x)).ToList();

                //<summary>当該行から生成したリストから梁荷重情報を生成してリストに追加します．</summary>
                loadList.Add(new BeamLoad(no, cmd, type, dir, d, p, loadCaseName));
            }
            // Returns an empty list, not null, when the header exists but no data rows follow it.
            return loadList;
        }
    }
}
