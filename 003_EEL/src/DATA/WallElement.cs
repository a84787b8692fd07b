/*
 * Holds one wall element: four node indices, a length, material and section names, two Z values, a
 * type code, a line and a surface, a position, a group, a floor number and user text. Properties
 * wrap the private node, length, material and section fields; the other members are public fields
 * set directly.
 */
using Rhino.Geometry;


namespace DATA
{
    public class WallElement
    {
        int no;
        int i;
        int j;
        int k;
        int l;
        double length;
        public int type;
        string material;
        string section;
        public Line ln;
        public string position;
        public string group;
        public int floorNo;
        public string userText;
        public Surface srf;
        public double Z1;
        public double Z2;

        /// <summary>
        /// Neither constructor sets sec_no or mat_no, so both start at zero until they are
        /// assigned.
        /// </summary>
        public int sec_no;
        public int mat_no;

        /// <summary>
        /// Gives every string member an empty value and every number zero; srf stays null and ln is
        /// a default Line.
        /// </summary>
        public WallElement()
        {
            no = 0;
            i = j = k = l = 0;
            length = 0.0;
            ln = new Line();
            position = "";
            group = string.Empty;
            floorNo = 0;
            userText = "";
            Z1 = Z2 = 0.0;
            material = "";
            section = "";
        }


        /// <summary>
        /// Stores each argument unchanged through the properties or fields; line and srfIn are kept
        /// as given, and null strings stay null.
        /// </summary>
        public WallElement(int n, int i, int j, int k, int l,
            double len, string mat, string sec, double z1, double z2, int typ, Line line, Surface srfIn,
            string positionIn, string groupIn, int floorIn, string usertext)
        {
            No = n;
            I = i;
            J = j;
            K = k;
            L = l;
            Sec = sec;
            Mat = mat;
            Length = len;
            type = typ;
            ln = line;
            srf = srfIn;
            position = positionIn;
            group = groupIn;
            floorNo = floorIn;
            userText = usertext;
            Z1 = z1;
            Z2 = z2;
        }



        public int No
        {
            get
            {
                return no;
            }
            set
            {
                no = value;
            }
        }

        public int I
        {
            get
            {
                return i;
            }
            set
            {
                i = value;
            }
        }

        public int J
        {
            get
            {
                return j;
            }
            set
            {
                j = value;
            }
        }

        public int K
        {
            get
            {
                return k;
            }
            set
            {
                k = value;
            }
        }

        public int L
        {
            get
            {
                return l;
            }
            set
            {
                l = value;
            }
        }

        public double Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        public string Mat
        {
            get
            {
                return material;
            }
            set
            {
                material = value;
            }
        }
        public string Sec
        {
            get
            {
                return section;
            }
            set
            {
                section = value;
            }
        }


    }
}
