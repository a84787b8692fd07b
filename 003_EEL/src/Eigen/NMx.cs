using System;

namespace Eigen
{
    /// <summary>
    /// Dense storage, row by row: entry (i,j) sits at Values[i * ColumnCount + j]. Used for the
    /// Lanczos vectors and their basis Q.
    /// </summary>
    public class NMx
    {
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public double[] Values { get; set; }

        public double this[int i, int j]
        {
            get { return Values[i * ColumnCount + j]; }
            set { Values[i * ColumnCount + j] = value; }
        }

        public NMx(int rowCount, int columnCount)
        {
            RowCount = rowCount;
            ColumnCount = columnCount;
            Values = new double[rowCount * columnCount];
        }

        /// <summary>
        /// Column vector (n x 1) over a copy of the values.
        /// </summary>
        public NMx(double[] values)
        {
            RowCount = values.Length;
            ColumnCount = 1;
            Values = (double[])values.Clone();
        }

        public NMx Duplicate()
        {
            NMx Mtx = new NMx(RowCount, ColumnCount);
            Array.Copy(Values, Mtx.Values, Values.Length);
            return Mtx;
        }

        /// <summary>
        /// Sub-block over rows i0..i1 and columns j0..j1, both ends inclusive. A negative bound
        /// counts back from RowCount (rows) or ColumnCount (columns), so -1 means the last one, as in
        /// SSMx. Setting copies the given block into that place.
        /// </summary>
        public NMx this[int i0, int i1, int j0, int j1]
        {
            get
            {
                if (i0 < 0) { i0 = RowCount + i0; }
                if (i1 < 0) { i1 = RowCount + i1; }
                if (j0 < 0) { j0 = ColumnCount + j0; }
                if (j1 < 0) { j1 = ColumnCount + j1; }
                NMx Mtx = new NMx(i1 - i0 + 1, j1 - j0 + 1);
                for (int i = 0; i < Mtx.RowCount; i++)
                {
                    for (int j = 0; j < Mtx.ColumnCount; j++) { Mtx[i, j] = this[i0 + i, j0 + j]; }
                }
                return Mtx;
            }
            set
            {
                if (i0 < 0) { i0 = RowCount + i0; }
                if (i1 < 0) { i1 = RowCount + i1; }
                if (j0 < 0) { j0 = ColumnCount + j0; }
                if (j1 < 0) { j1 = ColumnCount + j1; }
                for (int i = 0; i <= i1 - i0; i++)
                {
                    for (int j = 0; j <= j1 - j0; j++) { this[i0 + i, j0 + j] = value[i, j]; }
                }
            }
        }

        public NMx T()
        {
            NMx Mtx = new NMx(ColumnCount, RowCount);
            for (int i = 0; i < RowCount; i++)
            {
                for (int j = 0; j < ColumnCount; j++) { Mtx[j, i] = this[i, j]; }
            }
            return Mtx;
        }

        /// <summary>
        /// Euclidean norm of all entries (the length of a vector).
        /// </summary>
        public double GetLength()
        {
            double sum = 0;
            for (int i = 0; i < Values.Length; i++) { sum += Values[i] * Values[i]; }
            return Math.Sqrt(sum);
        }

        public static NMx operator *(NMx A, NMx B)
        {
            NMx R = new NMx(A.RowCount, B.ColumnCount);
            for (int i = 0; i < A.RowCount; i++)
            {
                for (int j = 0; j < B.ColumnCount; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < A.ColumnCount; k++) { sum += A[i, k] * B[k, j]; }
                    R[i, j] = sum;
                }
            }
            return R;
        }

        public static NMx operator *(NMx A, double num)
        {
            NMx R = new NMx(A.RowCount, A.ColumnCount);
            for (int i = 0; i < A.Values.Length; i++) { R.Values[i] = A.Values[i] * num; }
            return R;
        }

        public static NMx operator /(NMx A, double num)
        {
            NMx R = new NMx(A.RowCount, A.ColumnCount);
            for (int i = 0; i < A.Values.Length; i++) { R.Values[i] = A.Values[i] / num; }
            return R;
        }

        public static NMx operator -(NMx A, NMx B)
        {
            NMx R = new NMx(A.RowCount, A.ColumnCount);
            for (int i = 0; i < A.Values.Length; i++) { R.Values[i] = A.Values[i] - B.Values[i]; }
            return R;
        }
    }
}
