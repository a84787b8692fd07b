using System.Collections.Generic;

namespace MgtImporter.Element
{
    /// <summary>
    /// A VALUE row of *THICKNESS: iTHK, VALUE, [NAME,] bSAME, THIK-IN, THIK-OUT. Newer files put a
    /// name after the type; bSAME=YES means the out-of-plane thickness equals the in-plane one.
    /// </summary>
    public class Thickness
    {
        public int No { get; }
        public double ThickIn { get; }
        public double ThickOut { get; }

        /// <param name="items">the comma fields of the row, trimmed</param>
        public Thickness(IReadOnlyList<string> items)
        {
            No = int.Parse(items[0]);
            int same = items[2] == "YES" || items[2] == "NO" ? 2 : 3;
            ThickIn = Domain.ToDouble(items[same + 1]);
            ThickOut = items[same] == "YES" ? ThickIn : Domain.ToDouble(items[same + 2]);
        }
    }
}
