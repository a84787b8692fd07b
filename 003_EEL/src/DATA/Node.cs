/*
 * Holds one node: a number, X, Y and Z coordinates, public boundary and floor numbers, and a
 * distance flag.
 */
namespace DATA
{
    public class Node
    {
        //Setting Value
        private int no;
        private double x;
        private double y;
        private double z;

        public bool distance = false;
        public int boundary;
        public int floorNo;

        public Node()
        {
            no = 0;
            x = y = z = 0.0;
            boundary = 0;
            floorNo = 0;
            distance = false;
        }
        /// <summary>
        /// b goes to boundary, f to floorNo and d to distance, and nothing checks that b or f match
        /// existing records.
        /// </summary>
        public Node(int n, double ix, double iy, double iz, int b, int f, bool d)
        {
            No = n;
            X = ix;
            Y = iy;
            Z = iz;
            boundary = b;
            floorNo = f;
            distance = d;
        }
        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }
        public int No { get { return no; } set { no = value; } }
    }
}
