/*
 * Holds a sparse matrix as a sorted column-index array and a parallel value array for each row,
 * and finds its eigenpairs in three calls. Lanczos reduces the matrix to tridiagonal form
 * (diagonal alpha, off-diagonal beta) plus a basis Q. QRMethod turns alpha and beta into
 * eigenvalues by shifted QR steps on a banded RMx, with QMx holding each step's orthogonal factor.
 * EigenVec turns those eigenvalues, alpha, beta and Q into vectors by inverse iteration. The last
 * two size their work by RowCount, so they belong on the same instance that ran Lanczos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Eigen
{
    public class SSMx
    {
        public int RowCount { get; set; }
        /// <summary>
        /// Values[i][k] is the entry in column Indices[i][k]. The setter keeps each Indices[i]
        /// ascending without repeats, and any column not stored reads as 0.
        /// </summary>
        public double[][] Values { get; set; }
        public int[][] Indices { get; set; }

        public double this[int i, int j]
        {
            get
            {
                int index = Array.IndexOf(Indices[i], j);
                if (index != -1) { return Values[i][index]; }
                return 0;
            }

            set
            {
                var indexList = Indices[i].ToList();
                var valueList = Values[i].ToList();
                int indexCount = indexList.Count;
                int k = 0;
                int transType = -1;
                // k ends on the first stored column not below j, which is either the slot already
                // holding j or the place where j is inserted to keep the order. Example: with
                // columns (1, 4), setting j = 3 stops at k = 1 and gives (1, 3, 4). Assigning 0
                // still stores an entry.
                for (k = 0; k < indexCount; k++)
                {
                    if (j < indexList[k]) { break; }
                    if (j == indexList[k]) { transType = j; break; }
                }

                if (transType != -1) { Values[i][k] = value; return; }
                indexList.Insert(k, j);
                Indices[i] = indexList.ToArray();
                valueList.Insert(k, value);
                Values[i] = valueList.ToArray();
            }
        }


        public SSMx(int rowCount)
        {
            RowCount = rowCount;
            Values = new double[rowCount][]; Indices = new int[rowCount][];
            for (int i = 0; i < RowCount; i++)
            {
                Values[i] = new double[0];
                Indices[i] = new int[0];
            }
        }

        public SSMx Duplicate()
        {
            SSMx Mtx = new SSMx(RowCount);
            double[][] values = new double[Values.Length][];
            int[][] inds = new int[Indices.Length][];

            for (int i = 0; i < values.Length; i++)
            {
                double[] tbuffer = new double[Values[i].Length];
                int[] inbuffer = new int[Indices[i].Length];
                for (int j = 0; j < Values[i].Length; j++) { tbuffer[j] = Values[i][j]; inbuffer[j] = Indices[i][j]; }
                values[i] = tbuffer;
                inds[i] = inbuffer;
            }
            Mtx.Values = values; Mtx.Indices = inds;
            return Mtx;
        }


        /// <summary>
        /// Returns rows i0..i1 and columns j0..j1, both inclusive and renumbered from 0; negative
        /// indices count back from RowCount for rows and columns alike. Example: on 5 rows, [0, -1,
        /// 2, 3] gives a 5-row block of columns 2 and 3. Because every element goes through the
        /// setter, zeros in the block become stored entries.
        /// </summary>
        public SSMx this[int i0, int i1, int j0, int j1]
        {
            get
            {
                if (i0 < 0) { i0 = RowCount + i0; }
                if (i1 < 0) { i1 = RowCount + i1; }
                if (j0 < 0) { j0 = RowCount + j0; }
                if (j1 < 0) { j1 = RowCount + j1; }
                int rowCount = i1 - i0 + 1;
                int columnCount = j1 - j0 + 1;
                SSMx Mtx = new SSMx(rowCount);
                for (int i = 0; i < rowCount; i++)
                {
                    for (int j = 0; j < columnCount; j++) { Mtx[i, j] = this[i0 + i, j0 + j]; }
                }
                return Mtx; 
            }
        }
        public static SSMx Diagonal(int rowCount, double num)
        {
            SSMx Mtx = new SSMx(rowCount);
            for (int i = 0; i < rowCount; i++) { Mtx[i, i] = num; }
            return Mtx;
        }
        /// <summary>
        /// Starts from the unit vector e1. Each step multiplies the newest basis vector by this
        /// matrix, takes alpha[i] as the projection onto it, and subtracts that term and the
        /// beta-weighted previous vector. The remainder is then orthogonalised again against the
        /// stored vectors before being normalised into the next column. Returns alpha (length n),
        /// beta (length n−1) and Q.
        /// </summary>
        public (double[], double[], NMx) Lanczos()
        {
            int n = RowCount;
            NMx Q = new NMx(n, n);
            double[] alpha = new double[n];
            double[] beta = new double[n];

            double[] tempv = new double[n];
            for (int j = 0; j < n; j++) { tempv[j] = j == 0 ? 1 : 0; }

            NMx q_1 = new NMx(tempv);

            Q[0, -1, 0, 0] = q_1;
            NMx w = this * q_1;
            alpha[0] = ((w.T()) * q_1).Values[0];
            NMx r = w - (q_1 * alpha[0]);

            for (int i = 1; i < n; i++)
            {
                for (int j = 0; j < i + 1; j++)
                {
                    NMx temp = Q[0, -1, j, j];
                    double c = ((r.T()) * temp).Values[0];
                    r = r - (temp * c);
                }
                // Column i of Q is written only when beta[i] is nonzero; otherwise it keeps its
                // existing contents.
                beta[i] = r.GetLength();

                if (beta[i] != 0)
                {
                    Q[0, -1, i, i] = r / beta[i];
                }

                NMx q_i = Q[0, -1, i, i];

                w = this * q_i;
                alpha[i] = ((w.T()) * q_i).Values[0];
                r = w - (q_i * alpha[i]) - (Q[0, -1, i - 1, i - 1] * beta[i]);
            }
            // beta[0] is never assigned, so it is dropped; the returned beta[k] then couples
            // alpha[k] and alpha[k+1], the layout QRMethod and EigenVec read.
            return (alpha, beta.Skip(1).ToArray(), Q);
        }
        /// <summary>
        /// Adds A's stored entries into an empty result and then subtracts B's, over A.RowCount
        /// rows. A column stored in either operand stays stored even if the difference is 0.
        /// </summary>
        public static SSMx operator -(SSMx A, SSMx B)
        {
            SSMx R = new SSMx(A.RowCount);
            for (int i = 0; i < A.RowCount; i++)
            {
                int[] indices = A.Indices[i];
                for (int j = 0; j < indices.Length; j++) { R[i, indices[j]] += A.Values[i][j]; }
                int[] indices2 = B.Indices[i];
                for (int j = 0; j < indices2.Length; j++) { R[i, indices2[j]] -= B.Values[i][j]; }
            }
            return R;
        }
        /// <summary>
        /// Each entry sums only over the stored columns of row i, reading B through its transpose.
        /// The result is A.RowCount × B.ColumnCount.
        /// </summary>
        public static NMx operator *(SSMx A, NMx B)
        {
            NMx BTrans = B.T();
            NMx R = new NMx(A.RowCount, B.ColumnCount);
            for (int i = 0; i < A.RowCount; i++)
            {
                for (int j = 0; j < B.ColumnCount; j++)
                {
                    double sum = 0;
                    int[] inds = A.Indices[i];
                    for (int k = 0; k < inds.Length; k++) { sum += A.Values[i][k] * BTrans[j, inds[k]]; }
                    R[i, j] = sum;
                }
            }
            return R;
        }
        /// <summary>
        /// Columns run up to B.RowCount, so B is taken as square. Every entry is assigned, zeros
        /// included, so each result row stores B.RowCount entries.
        /// </summary>
        public static SSMx operator *(SSMx A, SSMx B)
        {
            SSMx R = new SSMx(A.RowCount);
            for (int i = 0; i < A.RowCount; i++)
            {
                for (int j = 0; j < B.RowCount; j++)
                {
                    double sum = 0;
                    int[] inds = A.Indices[i];
                    for (int k = 0; k < inds.Length; k++) { sum += A.Values[i][k] * B[inds[k], j]; }
                    R[i, j] = sum;
                }
            }
            return R;
        }
        /// <summary>
        /// Builds the tridiagonal matrix from alpha and beta and takes eigenvalues off the bottom
        /// one at a time. The active block shrinks by one each time its last subdiagonal entry
        /// drops below 1e−12. Values come out in that order, unsorted, and with RowCount 1 the
        /// array is empty.
        /// </summary>
        public double[] QRMethod(double[] alpha, double[] beta)
        {
            int n = RowCount; double eps = Math.Pow(10, -12);
            List<double> eigenValueList = new List<double>();
            RMx R = new RMx(n);
            for (int i = 0; i < n - 1; i++) { R[i, i] = alpha[i]; R[i, i + 1] = beta[i]; R[i + 1, i] = beta[i]; }

            R[n - 1, n - 1] = alpha[n - 1];
            for (int m = 0; m < n - 1; m++)
            {
                int currenSize = n - m;
                for (int l = 0; l < 1000; l++)
                {
                    // The shift is the root of the trailing 2×2 block closest to its corner.
                    // Subtracting it before the QR step and adding it back afterwards leaves the
                    // eigenvalues unchanged.
                    double eigenValue = WilkinsonShift(R[currenSize - 2, currenSize - 2], R[currenSize - 2, currenSize - 1], R[currenSize - 1, currenSize - 2], R[currenSize - 1, currenSize - 1]);

                    for (int i = 0; i < currenSize; i++) { R[i, i] -= eigenValue; }
                    R = QRDecomposition(R, currenSize);
                    for (int i = 0; i < currenSize; i++) { R[i, i] += eigenValue; }

                    // If 1000 steps pass without meeting this test, nothing is recorded for this
                    // size and the next pass starts one row smaller, so fewer than n values can
                    // come back.
                    if (Math.Abs(R[currenSize - 1, currenSize - 2]) < eps)
                    {
                        eigenValueList.Add(R[currenSize - 1, currenSize - 1]);
                        // The last 2×2 block yields two values at once; with n = 3, passes of size
                        // 3 and 2 give 1 + 2 values.
                        if (currenSize == 2)
                        {
                            eigenValueList.Add(R[0, 0]);
                            break;
                        }
                        break;
                    }
                }
            }
            return eigenValueList.ToArray();
        }

        /// <summary>
        /// Performs one unshifted QR step in place on the leading count rows and returns a holding
        /// R·Q. Householder reflections on 2×2 row pairs zero each a[i+1, i], leaving R with two
        /// superdiagonals, while the band of Q = P0·P1·… builds up in QT. Each row of R is then
        /// multiplied by Q, keeping only the tridiagonal band of the result.
        /// </summary>
        private RMx QRDecomposition(RMx a, int count)
        {
            int n = count;
            QMx QT = QMx.Diagonal(n, 1);

            for (int i = 0; i < n - 1; i++)
            {
                double alpha = a[i, i]; double beta = a[i + 1, i];
                double r = Math.Sqrt(alpha * alpha + beta * beta);
                // coef takes the sign of alpha so that alpha + coef never cancels. Example: alpha
                // = 3 and beta = 4 give r = 5, vector = (8, 4), vn = 80 and P = (−0.6, −0.8; −0.8,
                // 0.6), and P·(3, 4) = (−5, 0).
                double coef = (alpha >= 0 ? 1d : -1d) * r;
                double[] vector = new double[] { alpha + coef, beta };
                double vn = (vector[0] * vector[0] + vector[1] * vector[1]);
                double a11 = 2 * vector[0] * vector[0] / vn;
                double a12 = 2 * vector[0] * vector[1] / vn;
                double a22 = 2 * vector[1] * vector[1] / vn;
                double[] P = new double[] { 1 - a11, -a12, -a12, 1 - a22 };

                double[] rowListA = new double[3], rowListQ = new double[3];
                rowListA[0] = -coef; rowListQ[0] = 0;

                rowListA[1] = P[0] * a[i, i + 1] + P[1] * a[i + 1, i + 1];
                rowListQ[1] = P[2] * a[i, i + 1] + P[3] * a[i + 1, i + 1];

                // a[i, i+2] is taken as zero on entry for a tridiagonal row, so only a[i+1, i+2]
                // contributes; the last row pair has no column i+2.
                if (i < n - 2)
                {
                    rowListA[2] = P[1] * a[i + 1, i + 2];
                    rowListQ[2] = P[3] * a[i + 1, i + 2];
                }

                a[i, i] = rowListA[0]; a[i, i + 1] = rowListA[1]; a[i + 1, i] = rowListQ[0]; a[i + 1, i + 1] = rowListQ[1];
                if (i < n - 2) { a[i, i + 2] = rowListA[2]; a[i + 1, i + 2] = rowListQ[2]; }

                if (i == 0)
                {
                    QT[0, 0] = P[0]; QT[0, 1] = P[1]; QT[1, 0] = P[2]; QT[1, 1] = P[3];
                    continue;
                }

                // Right-multiplying by P mixes columns i and i+1, and column i+1 is still the unit
                // vector e_{i+1} at this point. QT[i, i] is saved first because both new columns
                // need its old value.
                double temp_QT = QT[i, i];
                QT[i - 1, i] = QT[i - 1, i] * P[0]; QT[i, i] = temp_QT * P[0]; QT[i + 1, i] = P[2];
                QT[i, i + 1] = temp_QT * P[1]; QT[i + 1, i + 1] = P[3];
            }

            // The general loop reads a[0, 2] and QT[2, 1], which need a third row, so a 2×2 block
            // is multiplied out directly.
            if (n == 2)
            {
                double a_sum = 0; double q_sum = 0;
                a_sum += a[0, 0] * QT[0, 0]; a_sum += a[0, 1] * QT[1, 0];
                q_sum += a[0, 0] * QT[0, 1]; q_sum += a[0, 1] * QT[1, 1];
                a[0, 0] = a_sum; a[0, 1] = q_sum;

                a_sum = 0; q_sum = 0;
                a_sum += a[1, 0] * QT[0, 0]; a_sum += a[1, 1] * QT[1, 0];
                q_sum += a[1, 0] * QT[0, 1]; q_sum += a[1, 1] * QT[1, 1];
                a[1, 0] = a_sum; a[1, 1] = q_sum;

                return a;
            }

            // Row j of R·Q depends only on row j of R, so rows are overwritten in place. Because R
            // is upper triangular and Q upper Hessenberg, each entry needs only the terms listed.
            for (int j = 0; j < n; j++)
            {
                if (j == 0)
                {
                    double a_sum = 0, q_sum = 0;
                    a_sum += a[0, 0] * QT[0, 0];
                    a_sum += a[0, 1] * QT[1, 0];
                    q_sum += a[0, 0] * QT[0, 1];
                    q_sum += a[0, 1] * QT[1, 1];
                    q_sum += a[0, 2] * QT[2, 1];
                    a[0, 0] = a_sum; a[0, 1] = q_sum; continue;
                }

                if (j == n - 2)
                {
                    double a_sum1 = 0, a_sum2 = 0, a_sum3 = 0;

                    a_sum1 += a[j, j] * QT[j, j - 1];

                    a_sum2 += a[j, j] * QT[j, j];
                    a_sum2 += a[j, j + 1] * QT[j + 1, j];

                    a_sum3 += a[j, j] * QT[j, j + 1];
                    a_sum3 += a[j, j + 1] * QT[j + 1, j + 1];
                    a[j, j - 1] = a_sum1; a[j, j] = a_sum2; a[j, j + 1] = a_sum3; continue;
                }

                if (j == n - 1)
                {
                    a[j, j - 1] = a[j, j] * QT[j, j - 1];
                    a[j, j] = a[j, j] * QT[j, j]; continue;
                }
                double a_sum4 = 0, a_sum5 = 0, a_sum6 = 0;
                a_sum4 += a[j, j] * QT[j, j - 1];
                a_sum5 += a[j, j] * QT[j, j];
                a_sum5 += a[j, j + 1] * QT[j + 1, j];
                a_sum6 += a[j, j] * QT[j, j + 1];
                a_sum6 += a[j, j + 1] * QT[j + 1, j + 1];
                a_sum6 += a[j, j + 2] * QT[j + 2, j + 1];
                a[j, j - 1] = a_sum4; a[j, j] = a_sum5; a[j, j + 1] = a_sum6; continue;
            }
            return a;
        }

        /// <summary>
        /// Returns the root of the 2×2 block that is closer to a22, with ties going to the larger
        /// root. Example: a11 = 4, a12 = a21 = 2 and a22 = 1 give roots 5 and 0, and 0 is returned.
        /// </summary>
        public double WilkinsonShift(double a11, double a12, double a21, double a22)
        {
            double sum = a11 + a22;
            double minus = Math.Sqrt(Math.Abs((a11 - a22) * (a11 - a22) + 4 * a12 * a21));
            double eigenval1 = 0.5 * (sum + minus);
            double eigenval2 = 0.5 * (sum - minus);
            double minusA1 = Math.Abs(a22 - eigenval1);
            double minusA2 = Math.Abs(a22 - eigenval2);

            if (minusA1 <= minusA2)
            {
                return eigenval1;
            }
            else
            {
                return eigenval2;
            }
        }


        /// <summary>
        /// For each lambda, factors the tridiagonal matrix T − σI once, with σ = lambda[i] + 1e−6
        /// nudged off the eigenvalue. Starting from all ones, it then solves and normalises up to 5
        /// times, or until no component's magnitude moves by more than 1e−12, so sign flips count
        /// as converged. Multiplying the result by P, the Lanczos basis, gives the vector for the
        /// original matrix.
        /// </summary>
        public List<double[]> EigenVec(double[] lambda, double[] alpha, double[] beta, NMx P)
        {
            int n = RowCount;
            double mu = Math.Pow(10, -6);
            List<double[]> eigenVectorList = new List<double[]>();
            int itemp = 5;

            for (int i = 0; i < lambda.Length; i++)
            {
                double[] alpha2 = new double[n]; double[] beta2 = new double[n - 1]; double[] beta4 = new double[n - 1];
                Array.Copy(alpha, alpha2, n);
                Array.Copy(beta, beta2, n - 1);
                Array.Copy(beta, beta4, n - 1);

                double conv = Math.Pow(10, -12);
                double eigenValue = lambda[i] + mu;

                for (int j = 0; j < n; j++) { alpha2[j] -= eigenValue; }

                NMx x0 = new NMx(new double[n].Select(d => 1.0).ToArray());

                // LU without pivoting: beta2 becomes the multipliers l_j = beta[j]/u_j, alpha2
                // becomes the pivots u_j, and beta4 keeps the superdiagonal. Example: alpha = (2,
                // 2), beta = (1) and σ = 0 give l0 = 0.5 and u1 = 2 − 0.5 = 1.5.
                for (int j = 0; j < n - 1; j++)
                {
                    beta2[j] /= alpha2[j];
                    alpha2[j + 1] -= beta4[j] * beta2[j];
                }

                for (int iter = 0; iter < itemp; iter++)
                {
                    NMx pre_x = x0.Duplicate();
                    // ToArray passes a copy because the solver overwrites its input, and pre_x
                    // must keep the previous vector for the convergence test.
                    x0.Values = SolveTridiagonalLU(alpha2, beta2, beta4, pre_x.Values.ToArray(), n);
                    double length = x0.GetLength();
                    for (int j = 0; j < n; j++) { x0.Values[j] /= length; }

                    bool flg = true;
                    for (int j = 0; j < n; j++)
                    {
                        double diff = Math.Abs(x0.Values[j]) - Math.Abs(pre_x.Values[j]);
                        if (Math.Abs(diff) > conv) { flg = false; break; }
                    }
                    if (flg) { break; }
                }

                x0 = P * x0;
                double[] newEigenVecs = new double[n];
                for (int j = 0; j < n; j++) { newEigenVecs[j] = x0.Values[j]; }
                eigenVectorList.Add(newEigenVecs);
            }

            return eigenVectorList;
        }

        /// <summary>
        /// Applies the forward pass with L and then back substitution with U, in place on x.
        /// Continuing the example with x = (1, 1): the forward pass gives (1, 0.5), then x1 =
        /// 0.5/1.5 = 1/3 and x0 = (1 − 1/3)/2 = 1/3.
        /// </summary>
        public double[] SolveTridiagonalLU(double[] al, double[] bel, double[] ber, double[] x, int n)
        {
            for (int i = 1; i < n; i++)
            {
                x[i] -= bel[i - 1] * x[i - 1];
            }
            x[n - 1] /= al[n - 1];
            for (int i = n - 2; i > -1; i--)
            {
                x[i] -= ber[i] * x[i + 1];
                x[i] /= al[i];
            }

            return x;
        }
    }
}
