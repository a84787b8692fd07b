/*
 * Holds one floor load definition and encodes it as a semicolon-separated line. ToText turns the
 * distribution and angle pair, the direction code and the sub-beam angle into integer codes, then
 * appends the sub-beam count, weight and name unchanged.
 */
using System.Collections.Generic;

namespace MgtImporter.Load
{
    public class FloorLoad
    {
        /// <summary>
        /// 荷重の名前．文脈により，床，風，地震で使用されている値の可能性がある．
        /// </summary>
        public string Name { get; private set; }
        public int Dist { get; private set; }
        public int Angle { get; private set; }
        public int SBeam { get; private set; }
        public int SBANG { get; private set; }
        public double SBUW { get; private set; }
        public string DIR { get; private set; }

        /// <summary>
        /// 床荷重をかける節点の番号（1 indexed）
        /// </summary>
        public IReadOnlyList<int> Nodes { get; private set; }

        public FloorLoad(string name, int d, int ang, int sb, int sba, double sbuw, string dir, IReadOnlyList<int> nodes)
        {
            Name = name;
            Dist = d;
            Angle = ang;
            SBeam = sb;
            SBANG = sba;
            SBUW = sbuw;
            DIR = dir;
            Nodes = nodes;
        }

        public string ToText()
        {
            int loadType = 0;
            // Dist 2 gives code 0 whatever the angle, and Dist 1 needs an angle of exactly 90
            // (code 1) or 0 (code 2). Every other combination falls through to 0.
            if (Dist == 2)
            {
                loadType = 0;
            }
            else if (Dist == 1 && Angle == 90)
            {
                loadType = 1;
            }
            else if (Dist == 1 && Angle == 0)
            {
                loadType = 2;
            }

            int dir = 0;
            // Codes run LX 0, LY 1, LZ 2, GX 3, GY 4, GZ 5; an unmatched or null DIR also gives 0.
            if (DIR == "LX")
            {
                dir = 0;
            }
            else if (DIR == "LY")
            {
                dir = 1;
            }
            else if (DIR == "LZ")
            {
                dir = 2;
            }
            else if (DIR == "GX")
            {
                dir = 3;
            }
            else if (DIR == "GY")
            {
                dir = 4;
            }
            else if (DIR == "GZ")
            {
                dir = 5;
            }

            int sBeam = SBeam;

            int sbAngleType = 0;
            // The mapping is reversed: SBANG 0 becomes 1 and 90 becomes 0, and any other angle
            // stays 0.
            if (SBANG == 0)
            {
                sbAngleType = 1;
            }
            else if (SBANG == 90)
            {
                sbAngleType = 0;
            }

            double sbLoad = SBUW;

            string name = Name;

            // Nodes are not written. For example, Dist 1, Angle 0, DIR "GZ", SBeam 2, SBANG 0,
            // SBUW 0.5 and Name "F1" gives "2;5;2;1;0.5;F1".
            return $"{loadType};{dir};{sBeam};{sbAngleType};{sbLoad};{name}";
        }
    }
}
