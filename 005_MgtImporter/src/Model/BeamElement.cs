using System;
using System.Collections.Generic;

namespace MgtImporter.Model
{
    /// <summary>
    /// A frame row of *ELEMENT: iEL, TYPE (BEAM, TRUSS, TENSTR, COMPTR), iMAT, iPRO, iN1, iN2, ANGLE.
    /// </summary>
    public class BeamElement : IFrameElement
    {
        public int No { get; set; }
        public ElementType Type { get; set; }
        public int MatNo { get; set; }
        public int ProNo { get; set; }
        public int NodeNo1 { get; set; }
        public int NodeNo2 { get; set; }
        public double Angle { get; set; }

        /// <param name="items">the comma fields of the row, trimmed</param>
        public BeamElement(IReadOnlyList<string> items)
        {
            No = int.Parse(items[0]);
            Type = (ElementType)Enum.Parse(typeof(ElementType), items[1]);
            MatNo = int.Parse(items[2]);
            ProNo = int.Parse(items[3]);
            NodeNo1 = int.Parse(items[4]);
            NodeNo2 = int.Parse(items[5]);
            Angle = Domain.ToDouble(items[6]);
        }
    }
}
