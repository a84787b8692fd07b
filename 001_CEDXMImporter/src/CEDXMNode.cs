/*
 * Immutable holders for importer geometry: CEDXMNode keeps one point's X, Y and Z, and CEDXMLine
 * pairs two such nodes as a start and an end.
 */
using System.Linq;

namespace CEDXMImporter
{
    public class CEDXMNode
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public CEDXMNode(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

    }

    public class CEDXMLine
    {
        public CEDXMNode From { get; }
        public CEDXMNode To { get; }
        public CEDXMLine(CEDXMNode from, CEDXMNode to)
        {
            From = from;
            To = to;
        }
    }
}
