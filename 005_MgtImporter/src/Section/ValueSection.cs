using System.Collections.Generic;
using System.Linq;

namespace MgtImporter.Section
{
    /// <summary>
    /// A VALUE record of *SECTION (stiffness given directly), four lines:
    /// iSEC, VALUE, SNAME, [OFFSET x7], bSD, bWE, SHAPE, BLT, D1..D8, iCEL /
    /// AREA, ASy, ASz, Ixx, Iyy, Izz / CyP, CyM, CzP, CzM, QyB, QzB, PERI_OUT, PERI_IN, Cy, Cz /
    /// Y1, Y2, Y3, Y4, Z1, Z2, Z3, Z4, Zyy, Zzz.
    /// </summary>
    public class ValueSection : ISection
    {
        public int No { get; }
        public string NameRegistered { get; }
        public SectionCategory Category => SectionCategory.VALUE;
        public IReadOnlyList<double> D { get; }
        public double AREA { get; }
        public double ASy { get; }
        public double ASz { get; }
        public double Ixx { get; }
        public double Iyy { get; }
        public double Izz { get; }
        public double CyP { get; }
        public double CyM { get; }
        public double CzP { get; }
        public double CzM { get; }
        public double QyB { get; }
        public double QzB { get; }
        public double PERI_OUT { get; }
        public double PERI_IN { get; }
        public double Cy { get; }
        public double Cz { get; }
        public double Y1 { get; }
        public double Y2 { get; }
        public double Y3 { get; }
        public double Y4 { get; }
        public double Z1 { get; }
        public double Z2 { get; }
        public double Z3 { get; }
        public double Z4 { get; }
        public double Zyy { get; }
        public double Zzz { get; }

        /// <param name="lines">the four lines of the record, each split on commas and trimmed</param>
        public ValueSection(IReadOnlyList<IReadOnlyList<string>> lines)
        {
            var first = lines[0];
            No = int.Parse(first[0]);
            NameRegistered = first[2];
            D = first.Skip(14).Take(8).Select(Domain.ToDouble).ToList();

            var a = lines[1].Take(6).Select(Domain.ToDouble).ToList();
            var b = lines[2].Take(10).Select(Domain.ToDouble).ToList();
            var c = lines[3].Take(10).Select(Domain.ToDouble).ToList();
            AREA = a[0]; ASy = a[1]; ASz = a[2]; Ixx = a[3]; Iyy = a[4]; Izz = a[5];
            CyP = b[0]; CyM = b[1]; CzP = b[2]; CzM = b[3]; QyB = b[4]; QzB = b[5];
            PERI_OUT = b[6]; PERI_IN = b[7]; Cy = b[8]; Cz = b[9];
            Y1 = c[0]; Y2 = c[1]; Y3 = c[2]; Y4 = c[3];
            Z1 = c[4]; Z2 = c[5]; Z3 = c[6]; Z4 = c[7]; Zyy = c[8]; Zzz = c[9];
        }
    }
}
