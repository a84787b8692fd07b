namespace MgtImporter.Model
{
    /// <summary>
    /// A node of *NODE: its number and coordinates (iNO, X, Y, Z).
    /// </summary>
    public class Node
    {
        public int No { get; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Node(int no, double x, double y, double z)
        {
            No = no;
            X = x;
            Y = y;
            Z = z;
        }
    }
}
