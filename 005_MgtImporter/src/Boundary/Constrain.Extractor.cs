/*
 * Expands constraint lines into one Constrain per node number, each carrying six support flags.
 * Extract reads lines until the first empty one. Each line names nodes before its comma, as single
 * numbers, ranges or stepped ranges, and gives the flag digits after it. Every node named on a
 * line shares that line's flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MgtImporter.Boundary
{
    /// <summary>
    /// Holds one node's six flags in the order of the digits read: Tx, Ty, Tz, Rx, Ry, Rz.
    /// </summary>
    public class Constrain
    {
        public int No { get; }
        public int Tx { get; }
        public int Ty { get; }
        public int Tz { get; }
        public int Rx { get; }
        public int Ry { get; }
        public int Rz { get; }
        public Constrain(int id, int tx, int ty, int tz, int rx, int ry, int rz)
        {
            No = id;
            Tx = tx;
            Ty = ty;
            Tz = tz;
            Rx = rx;
            Ry = ry;
            Rz = rz;
        }

        /// <summary>
        /// Extract constraints into List by texts.
        /// </summary>
        /// <param name="texts">
        /// texts of element
        /// </param>
        /// <returns></returns>
        public static List<Constrain> Extract(IReadOnlyList<string> texts)
        {
            if (texts == null) return null;
            List<Constrain> datas = new List<Constrain>();
            for (int i = 0; i < texts.Count; i++)
            {
                string line = texts[i];
                if (line.Length == 0)
                {
                    break;
                }
                List<string> eachLine = line.Split(',').ToList();
                List<string> nameItr = eachLine[0].Split(' ').ToList();
                // Spaces are removed and each character becomes one digit. With fewer than six
                // digits, the element creation below throws on indexing.
                List<int> constrain = eachLine[1].Replace(" ", string.Empty).Select(x => int.Parse(x.ToString())).ToList();
                for (int j = 0; j < nameItr.Count; j++)
                {
                    if (nameItr[j].Contains("to") && nameItr[j].Contains("by"))
                    {
                        //4to10by3
                        string[] texts1to2 = nameItr[j].Split(new string[] { "to", "by" }, StringSplitOptions.None);
                        int start = int.Parse(texts1to2[0]);
                        int end = int.Parse(texts1to2[1]);
                        int range = int.Parse(texts1to2[2]);
                        // Integer division drops any partial step. 4to10by3 gives count 2 and
                        // nodes 4, 7 and 10, and 4to11by3 also stops at 10. A step of 0 throws
                        // DivideByZeroException.
                        int count = (end - start) / range;
                        int id = start;
                        for (int p = 0; p < count + 1; p++)
                        {
                            datas.Add(new Constrain(id, constrain[0], constrain[1], constrain[2], constrain[3], constrain[4], constrain[5]));
                            id = id + range;
                        }
                    }
                    else if (nameItr[j].Contains("to"))
                    {
                        //1to10
                        string[] texts1to2 = nameItr[j].Split(new string[] { "to" }, StringSplitOptions.None);
                        int start = int.Parse(texts1to2[0]);
                        int end = int.Parse(texts1to2[1]);
                        // The range is inclusive: 1to10 yields ten nodes, 1 through 10. A start
                        // above the end gives a negative count, which Enumerable.Range rejects.
                        List<int> idNos = Enumerable.Range(start, end - start + 1).ToList();
                        List<Constrain> data_1to2 = idNos.Select(id => new Constrain(id, constrain[0], constrain[1], constrain[2], constrain[3], constrain[4], constrain[5])).ToList();
                        datas.AddRange(data_1to2);
                    }
                    else
                    {
                        //1
                        //1 2 3
                        List<string> ids = nameItr[j].Split(' ').ToList();
                        // Empty tokens left by repeated spaces are dropped here, so they add no
                        // node.
                        ids.RemoveAll(x => x == "");
                        List<Constrain> data = ids.Select(id => new Constrain(int.Parse(id), constrain[0], constrain[1], constrain[2], constrain[3], constrain[4], constrain[5])).ToList();
                        // Nodes are appended in the order listed with no duplicate check, so a
                        // node named twice appears twice.
                        datas.AddRange(data);
                    }
                }
            }
            return datas;
        }

    }
}
