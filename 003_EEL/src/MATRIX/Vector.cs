/*
 * Wraps a double array with a stored dimension and supplies element access and arithmetic
 * operators. The operators forward to private static helpers. Addition and the dot product check
 * that the dimensions match and throw MException otherwise. Scalar multiplication and division
 * work on any length and return a new vector.
 */
namespace MATRIX
{
    //もはやVectorクラスかすらも怪しい

    public class Vector
    {
        /*
        ベクトルのインスタンスvと、doubleのインスタンスnを受け取ってn・vを返します。
        演算の定義を用いることで、コードが簡潔になります。　 
        */
        //多分、vectorの演算か__floatint__演算しか対応してない//

        public int dimension;//vectorの次元
        public double[] vec;//doubleが欲しい場合

        public Vector(int iDimension)
        {
            // vec gets exactly dimension slots, and the loops below run up to dimension, so this
            // value is the array length set here.
            this.dimension = iDimension;
            this.vec = new double[this.dimension];
        }


        /// <summary>
        /// Reads and writes vec directly, so an index outside 0 to dimension - 1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int iDimension]
        {
            get
            {
                return this.vec[iDimension];
            }

            set
            {

                this.vec[iDimension] = value;
            }
        }




        public static Vector ZeroVector(int iDimension)
        {
            var temp = new Vector(iDimension);
            for (int i = 0; i < iDimension; i++)
            {
                temp[i] = 0.0;
            }

            return temp;

        }

        /// <summary>
        /// Fills every slot with 1.0, giving an all-ones vector; for example, dimension 3 gives (1,
        /// 1, 1).
        /// </summary>
        public static Vector IdentityVector(int iDimension)
        {
            var temp = new Vector(iDimension);
            for (int i = 0; i < iDimension; i++)
            {
                temp[i] = 1.0;
            }

            return temp;

        }

        static Vector Add(Vector v1, Vector v2)
        {
            if ((v1.dimension != v2.dimension))
            {
                throw new MException("Matrices must have the same dimensions!");
            }
            var temp = new Vector(v1.dimension);
            for (int i = 0; i < temp.dimension; i++)
            {
                temp[i] = v1[i] + v2[i];
            }
            return temp;
        }


        /// <summary>
        /// Dot product: for example, (1, 2, 3) and (4, 5, 6) give 4 + 10 + 18 = 32.
        /// </summary>
        static double Multiply(Vector v1, Vector v2)
        {
            if (v1.dimension != v2.dimension)
            {
                throw new MException("Matrices must have the same dimensions!");

            }
            var temp = 0.0;
            for (int i = 0; i < v1.dimension; i++)
            {
                temp += v1[i] * v2[i];
            }

            return temp;
        }


        static Vector Multiply(double n, Vector v)
        {
            var temp = new Vector(v.dimension);
            for (int i = 0; i < v.dimension; i++)
            {
                temp[i] = v[i] * n;
            }

            return temp;
        }


        /// <summary>
        /// Dividing by zero follows double arithmetic and gives infinity or NaN in each component
        /// rather than an exception.
        /// </summary>
        static Vector Divide(Vector v, double n)
        {
            var temp = new Vector(v.dimension);
            for (int i = 0; i < v.dimension; i++)
            {
                temp[i] = v[i] / n;
            }

            return temp;
        }

        //単項演算//
        public static Vector operator -(Vector v)
        {
            return Vector.Multiply(-1.0, v);
        }
        //二項演算//
        public static Vector operator +(Vector v1, Vector v2)
        {
            return Vector.Add(v1, v2);
        }

        /// <summary>
        /// Subtracts by adding the negated v2, so the dimension check in Add still applies.
        /// </summary>
        public static Vector operator -(Vector v1, Vector v2)
        {
            return Vector.Add(v1, -v2);
        }
        public static double operator *(Vector v1, Vector v2)
        {
            return Vector.Multiply(v1, v2);
        }

        public static Vector operator *(double n, Vector v)
        {
            return Vector.Multiply(n, v);
        }

        /// <summary>
        /// Putting the scalar on either side gives the same result.
        /// </summary>
        public static Vector operator *(Vector v, double n)
        {
            return Vector.Multiply(n, v);
        }

        public static Vector operator /(Vector v, double n)
        {
            return Vector.Divide(v, n);
        }

    }
}
