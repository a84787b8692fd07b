/*
 * Holds one floor level: a number, a Z value and a name. The parameterless constructor gives
 * number 0, Z 0 and an empty name.
 */
using Rhino.Geometry;

namespace DATA
{
    public class Floor
    {
        //Setting Value
        private int no;
        private double z;
        private string name;

        public Floor()
        {
            no = 0;
            z = 0;
            name = "";
        }
        /// <summary>
        /// Values are stored as given, without checks.
        /// </summary>
        public Floor(int n, double iz, string name_input)
        {
            No = n;
            Z = iz;
            Name = name_input;
        }
        //get-set
        public double Z { get { return z; } set { z = value; } }
        public int No { get { return no; } set { no = value; } }
        public string Name { get { return name; } set { name = value; } }

    }

}
