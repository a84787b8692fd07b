/*
 * Square matrix stored as four slots per row, covering columns i−1 to i+2, enough for a
 * tridiagonal matrix and its QR factor R.
 */
namespace Eigen
{
    public class RMx
    {
        public int RowCount { get; set; }
        public double[] Values { get; set; }

        public double this[int i, int j]
        {
            get { return Values[i * 4 + (j - i + 1)]; }
            set { Values[i * 4 + (j - i + 1)] = value; }
        }

        public RMx(int rowCount)
        {
            RowCount = rowCount;
            Values = new double[RowCount * 4];
        }
    }
}
