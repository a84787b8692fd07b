using System.Collections.Generic;
using System.Linq;

namespace MgtImporter.Element
{
    /// <summary>
    /// A PLATE row of *ELEMENT: iEL, PLATE, iMAT, iTHK, iN1, iN2, iN3, iN4, iSUB, iWID.
    /// </summary>
    public class PlateElement
    {
        public int ElementNo { get; }
        public int MaterialNo { get; }
        public int ThickNo { get; }
        /// <summary>
        /// EEL's plate type: 0 thick, 1 thin (iSUB 1 and 2), plus 2 when iWID asks for the in-plane
        /// rotational (drilling) freedom.
        /// </summary>
        public int SUB { get; }
        /// <summary>
        /// Three node numbers for a triangle (MIDAS writes iN4 as 0), four for a quad.
        /// </summary>
        public IReadOnlyList<int> NodeNo { get; }

        /// <param name="items">the comma fields of the row, trimmed</param>
        public PlateElement(IReadOnlyList<string> items)
        {
            ElementNo = int.Parse(items[0]);
            MaterialNo = int.Parse(items[2]);
            ThickNo = int.Parse(items[3]);
            NodeNo = items.Skip(4).Take(4).Select(int.Parse).Where(x => x != 0).ToList();
            int drilling = items.Count > 9 && items[9].Length > 0 ? int.Parse(items[9]) : 0;
            SUB = int.Parse(items[8]) - 1 + 2 * drilling;
        }
    }
}
