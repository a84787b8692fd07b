/*
 * Holds one beam load entry: a number, a load value W and a group name, all readable and writable
 * through plain properties.
 */
namespace DATA
{
    public class BeamLoad
    {
        private int no;
        private double w;
        private string group;

        /// <summary>
        /// Group starts as an empty string rather than null, so callers can compare it without a
        /// null check.
        /// </summary>
        public BeamLoad() 
        {
            no = 0;
            w = 0.0;
            group = "";
        }
        public BeamLoad(int n,double wl, string gname)
        {
            No = n;
            W = wl;
            Group = gname;
        }
        public double W { get { return w; } set { w = value; } }
        public int No { get { return no; } set { no = value; } }
        public string Group { get { return group; } set { group = value; } }
    }
}
