/*
 * Square matrix stored as three slots per row, covering only columns i−1, i and i+1;
 * SSMx.QRDecomposition keeps the band of its orthogonal factor here.
 */
namespace Eigen
{
    public class QMx
    {
        public int RowCount { get; set; }
        public double[] Values { get; set; }
        public double this[int i, int j]
        {
            // Column j of row i maps to slot j−i+1; for example, [2, 3] reads Values[8].
            get { return Values[i * 3 + (j - i + 1)]; }
            set { Values[i * 3 + (j - i + 1)] = value; }
        }

        public QMx(int rowCount)
        {
            RowCount = rowCount;
            Values = new double[RowCount * 3];
        }

        public static QMx Diagonal(int rowCount, double num)
        {
            QMx m = new QMx(rowCount);
            for (int i = 0; i < rowCount; i++) { m[i, i] = num; }
            return m;
        }
    }
}
