/*
 * Holds one set of six double components X, Y, Z, RX, RY and RZ, tagged with an integer number.
 */
namespace DATA
{
    public class Force
    {
        public Force()
        {
            no = 0;
            x = y = z = rx = ry = rz = 0.0;
        }
        /// <summary>
        /// Arguments are assigned in order, fx to X through frz to RZ, without checks. The
        /// parameterless constructor sets all six to 0.0 and the number to 0.
        /// </summary>
        public Force(int n, double fx, double fy, double fz, double frx, double fry, double frz)
        {
            No = n;
            X = fx;
            Y = fy;
            Z = fz;
            RX = frx;
            RY = fry;
            RZ = frz;

        }
        private int no;
        private double x;
        private double y;
        private double z;
        private double rx;
        private double ry;
        private double rz;

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }
        public double RX { get { return rx; } set { rx = value; } }
        public double RY { get { return ry; } set { ry = value; } }
        public double RZ { get { return rz; } set { rz = value; } }
        public int No { get { return no; } set { no = value; } }
    }
}
