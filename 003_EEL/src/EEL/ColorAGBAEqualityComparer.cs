/*
 * Compares colors only by their alpha, red, green and blue channels.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EEL
{
    public sealed class ColorAGBAEqualityComparer : EqualityComparer<System.Drawing.Color>
    {
        public override bool Equals(System.Drawing.Color x, System.Drawing.Color y)
        {
            // Only the four channels are compared, so a named color and an ARGB-built color with
            // the same values count as equal.
            return x.A == y.A && x.R == y.R && x.G == y.G && x.B == y.B;
        }

        /// <summary>
        /// Mixes the four channels with the 17/23 scheme, so colors that are equal here get the
        /// same hash.
        /// </summary>
        public override int GetHashCode(System.Drawing.Color obj)
        {
            int hash = 17;
            hash = hash * 23 + obj.A.GetHashCode();
            hash = hash * 23 + obj.R.GetHashCode();
            hash = hash * 23 + obj.G.GetHashCode();
            hash = hash * 23 + obj.B.GetHashCode();
            return hash;
        }
    }
}
