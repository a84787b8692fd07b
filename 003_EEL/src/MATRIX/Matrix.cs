namespace MATRIX
{
    /// <summary>
    /// Dense rows x cols matrix of doubles (element stiffness, rotation and stress matrices), plus the
    /// skyline solver of the global stiffness equation.
    /// </summary>
    public class Matrix
    {
        public int rows;
        public int cols;
        public double[,] mat;

        /// <summary>
        /// The new storage is already filled with 0.0 by the runtime.
        /// </summary>
        public Matrix(int iRows, int iCols)
        {
            this.rows = iRows;
            this.cols = iCols;
            this.mat = new double[iRows, iCols];
        }

        public double this[int iRow, int iCol]
        {
            get
            {
                return this.mat[iRow, iCol];
            }

            set
            {
                this.mat[iRow, iCol] = value;
            }
        }

        /// <summary>
        /// Returns a new transposed copy; this matrix is not changed.
        /// </summary>
        public Matrix Trans()
        {
            var temp = new Matrix(this.cols, this.rows);
            for (int i = 0; i < this.rows; i++)
            {
                for (int j = 0; j < this.cols; j++)
                {
                    temp[j, i] = this[i, j];
                }
            }
            return temp;
        }

        /// <summary>
        /// Matrix product m1·m2. The columns of m1 must equal the rows of m2, otherwise an MException
        /// is thrown.
        /// </summary>
        static Matrix Multiply(Matrix m1, Matrix m2)
        {
            if (m1.cols != m2.rows)
            {
                throw new MException("Wrong dimensions of matrix!");
            }
            var temp = new Matrix(m1.rows, m2.cols);
            for (int i = 0; i < m1.rows; i++)
            {
                for (int k = 0; k < m1.cols; k++)
                {
                    double a = m1[i, k];
                    if (a == 0.0) continue;
                    for (int j = 0; j < m2.cols; j++)
                    {
                        temp[i, j] += a * m2[k, j];
                    }
                }
            }
            return temp;
        }

        public static Matrix operator *(Matrix m1, Matrix m2)
        {
            return Matrix.Multiply(m1, m2);
        }

        /// <summary>
        /// Solves K·u = f for the free DOFs, K symmetric and stored as SolverComponent.SetIndex builds it:
        /// row i keeps its lower-triangle entries from column i - SkylineHeight[i] + 1 up to the diagonal,
        /// contiguously, with the diagonal at tks[SkylineIndex[i]] (entry (i, j) at SkylineIndex[i] - i + j).
        /// K is factored as L·D·Lᵀ in a copy of tks, then u is found by forward and back substitution.
        /// Neither tks nor tf is changed.
        /// </summary>
        public static Vector Skyline(Vector tks, Vector tf, int nFreedomD, ref int[] SkylineIndex, ref int[] SkylineHeight)
        {
            int n = nFreedomD;
            double[] a = (double[])tks.vec.Clone();
            int[] idx = SkylineIndex;
            int[] h = SkylineHeight;

            // Factorisation, row by row. First a(i,j) becomes g(i,j) = L(i,j)·D(j), then L(i,j) and D(i).
            for (int i = 0; i < n; i++)
            {
                int fi = i - h[i] + 1;
                for (int j = fi; j < i; j++)
                {
                    int fj = j - h[j] + 1;
                    double s = a[idx[i] - i + j];
                    for (int k = (fi > fj ? fi : fj); k < j; k++)
                    {
                        s -= a[idx[i] - i + k] * a[idx[j] - j + k];
                    }
                    a[idx[i] - i + j] = s;
                }
                double d = a[idx[i]];
                for (int j = fi; j < i; j++)
                {
                    double g = a[idx[i] - i + j];
                    double l = g / a[idx[j]];
                    d -= l * g;
                    a[idx[i] - i + j] = l;
                }
                a[idx[i]] = d;
            }

            // L·z = f, then D·y = z, then Lᵀ·u = y.
            var u = new Vector(n);
            for (int i = 0; i < n; i++)
            {
                double s = tf[i];
                for (int k = i - h[i] + 1; k < i; k++)
                {
                    s -= a[idx[i] - i + k] * u[k];
                }
                u[i] = s;
            }
            for (int i = 0; i < n; i++)
            {
                u[i] /= a[idx[i]];
            }
            for (int i = n - 1; i > 0; i--)
            {
                for (int k = i - h[i] + 1; k < i; k++)
                {
                    u[k] -= a[idx[i] - i + k] * u[i];
                }
            }
            return u;
        }
    }
}
