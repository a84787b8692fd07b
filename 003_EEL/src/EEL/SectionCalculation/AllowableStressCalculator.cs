/*
 * Computes an allowable bending stress for an H-section beam against lateral-torsional buckling.
 * The end and mid-span moments set a moment-gradient ratio, which scales the elastic buckling
 * moment and picks the lower slenderness limit. The slenderness measured against those limits then
 * selects one of three stress formulas.
 */
using System;

namespace EEL.SectionCalculation
{
    /// <summary>
    /// 建築学会基準2019で定められた許容応力度の計算を行うクラス
    /// </summary>
    public class AllowableStressCalculator
    {
        #region AIJ

        /// <summary>
        /// 建築学会基準2019で定められた、H形鋼の曲げ材の許容最小曲げ応力度の計算を行う
        /// </summary>
        /// <param name="E">ヤング率 [tf/m^2]</param>
        /// <param name="G">せん断弾性係数 [tf/m^2]</param>
        /// <param name="F">基準強度 [tf/m^2]</param>
        /// <param name="Iy">断面2次モーメント [m^4]</param>
        /// <param name="Zx">断面係数 [m^3]</param>
        /// <param name="J">ねじり定数 [m^4]</param>
        /// <param name="Iw">曲げねじれ定数 [m^6]</param>
        /// <param name="lb">横座屈に対する有効細長さ [m]</param>
        /// <param name="mo">有効細長さの中央の曲げモーメント [tf/m]もしくは係数</param>
        /// <param name="m1">有効細長さの節点のモーメント(計算上大きい方) [tf/m]もしくは係数</param>
        /// <param name="m2">有効細長さの節点のモーメント(計算上小さい方) [tf/m]もしくは係数</param>
        /// <returns>許容最小曲げ応力度 [tf/m^2]</returns>
        public static double Fb2019(
            double E,
            double G,
            double F,
            double Iy,
            double Zx,
            double J,
            double Iw,
            double lb,
            double mo,
            double m1,
            double m2)
        {
            double mo_a = Math.Abs(mo);
            double m1_a = Math.Abs(m1);
            double m2_a = Math.Abs(m2);
            // Ends are ordered by absolute value but keep their signs, so betamj runs from -1 to
            // 1, and equal magnitudes count m2 as the larger. If all three moments are zero,
            // betamj is NaN, every later comparison fails and fb stays 0.0.
            double m_large = m1_a > m2_a ? m1 : m2;
            double m_small = m1_a > m2_a ? m2 : m1;
            double betamj = m_small / m_large;
            double beta, cb_F;
            if (mo_a > Math.Max(m1_a, m2_a))
            {
                cb_F = 0.3;
                beta = 1.0;
            }
            else
            {

                cb_F = 0.6 + 0.3 * betamj;
                // Example: betamj = 1 gives cb_F 0.9 and beta min(2.3, 3.1) = 2.3, while betamj =
                // -1 gives cb_F 0.3 and beta 1.0.
                beta = Math.Min(2.3, 1.75 + 1.05 * betamj + 0.3 * Math.Pow(betamj, 2.0));
            }

            double fM = F * Zx;
            double sigmaE = beta *
                Math.Sqrt(Math.Pow(Math.PI, 4.0) * E * Iy * E * Iw /
                Math.Pow(lb, 4.0) +
                Math.Pow(Math.PI, 2.0) * E * Iy * G * J /
                Math.Pow(lb, 2.0));
            double cb_Fe = Math.Sqrt(fM / sigmaE);

            double tr = 1.0 / Math.Sqrt(0.6);
            
            // At the upper limit tr this factor reaches 1.5 + 2/3 ≈ 2.17, the constant used in the
            // elastic range. With lb = 0 and positive section values, sigmaE is infinite, cb_Fe is
            // 0 and fb = F / 1.5.
            double vbl = 3.0 / 2.0 + 2.0 / 3.0 * Math.Pow(cb_Fe / tr, 2.0);

            double fb = 0.0;
            if (cb_Fe <= cb_F)
            {
                fb = F / vbl;
            }
            else if(cb_F < cb_Fe && cb_Fe <= tr)
            {
                fb = (1.0 - 0.4 * (cb_Fe - cb_F) / (tr - cb_F)) * F / vbl;
            }
            else if(tr< cb_Fe)
            {
                fb = 1.0 / Math.Pow(cb_Fe, 2.0) * (F / 2.17);
            }

            return fb;
        }
        #endregion
    }
}
