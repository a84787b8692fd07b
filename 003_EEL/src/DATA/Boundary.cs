/*
 * Stores one boundary record: a number plus six integer values named X, Y, Z, RX, RY and RZ, set
 * either all to zero or all from constructor arguments.
 */
namespace DATA
{
    public class Boundary
    {
        //Setting Value
        private int no;
        private int x;
        private int y;
        private int z;
        private int rx;
        private int ry;
        private int rz;

        public Boundary()
        {
            no = 0;
            x = y = z = rx = ry = rz = 0;
        }
        /// <summary>
        /// Arguments map in order to X, Y, Z, RX, RY and RZ through properties that only store the
        /// value, so any integer, including a negative one, is kept as given.
        /// </summary>
        public Boundary(int n, int ix, int iy, int iz, int irx, int iry, int irz)
        {
            No = n;
            X = ix;
            Y = iy;
            Z = iz;
            RX = irx;
            RY = iry;
            RZ = irz;
        }
        public int X { get { return x; } set { x = value; } }
        public int Y { get { return y; } set { y = value; } }
        public int Z { get { return z; } set { z = value; } }
        public int RX { get { return rx; } set { rx = value; } }
        public int RY { get { return ry; } set { ry = value; } }
        public int RZ { get { return rz; } set { rz = value; } }
        public int No { get { return no; } set { no = value; } }
    }
}
