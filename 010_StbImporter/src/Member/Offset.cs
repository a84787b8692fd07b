/*
 * Holds one node's X, Y and Z offset. Slab creates one Offset for each StbSlabOffset element, and
 * the private setters keep the values fixed after construction.
 */
using System.Xml.Linq;

namespace StbImporter.Member
{
    /// <summary>
    ///     slab offset data
    /// </summary>
    class Offset
    {
        public int NodeID { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public Offset(int id, double x, double y, double z)
        {
            NodeID = id;
            X = x;
            Y = y;
            Z = z;
        }
    }
}
