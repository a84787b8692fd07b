using System;
using System.Linq;

namespace RCColumn
{
    /// <summary>
    /// 矩形柱断面の計算を行うクラス
    /// </summary>
    public class Rectangle
    {
        /// <summary>
        /// 矩形柱の諸量（主筋、せん断、コンクリート）の計算を最初の入り口として、全ての計算メソッドをここから呼び出す
        /// </summary>
        /// <param name="b">柱幅 mm</param>
        /// <param name="d">柱せい mm</param>
        /// <param name="Mmat">主筋の種類 "SD295", "SD345", "SD390", "SD490"</param>
        /// <param name="Mdim">主筋の呼び名 "D10", "D13", "D16", "D19", "D22", "D25", "D29", "D32", "D35", "D38", "D41"など</param>
        /// <param name="Mnum1">内側の主筋の本数</param>
        /// <param name="Mnum2">外側の主筋の本数 配筋が一重の場合はこのパラメータは0</param>
        /// <param name="Hmat">帯筋の種類 "SD295", "SD345", "SD390"</param>
        /// <param name="Hdim">帯筋の呼び名 "D10", "D13", "D16", "D19", "D22", "D25", "D29", "D32", "D35", "D38", "D41"</param>
        /// <param name="Hnum">せん断に効いている帯筋の本数。（2面せん断は2を入力</param>
        /// <param name="Hdis">帯筋の間隔 単位:mm</param>
        /// <param name="barcv">主筋の最小かぶり厚さ。帯筋の内側かぶり厚さ。 単位:mm</param>
        /// <param name="Fc">コンクリートの設計基準強度 単位:N/mm2</param>
        /// <param name="load">荷重条件 0:長期荷重、1:短期荷重</param>
        /// <param name="AxialForce">柱の軸方向圧縮耐力 記載されていない時は-1を入力</param>
        /// <param name="Moment">柱上下端の設計用曲げモーメント 記載されていない時は-1を入力</param>
        /// <param name="ShearForce">柱の設計用最大せん断力 記載されていない時は-1を入力</param>
        /// <param name="Qmethod">短期せん断力の式形式　0:許容応力度等設計法式 1:国交省指標式</param>
        /// <returns>戻り値は、配列で返します。配列要素0に曲げ、配列要素1にせん断の力が入ります。単位:kN</returns>
        public static double[] ColumnRectangleCalculation(
            double b, double d, string Mmat, string Mdim, int Mnum1, int Mnum2, string Hmat, 
            string Hdim, int Hnum, double Hdis, double barcv, double Fc, int load, double AxialForce = -1, 
            double Moment = -1, double ShearForce = -1, int Qmethod = 0)
        {
            // 諸量の取得
            double ma = RCGeneral.BarArea(Mdim);
            // hd is not used after this line.
            double ha = RCGeneral.BarArea(Hdim);
            double hd = RCGeneral.BarDiam(Hdim);
            double dt = RCGeneral.BarDt(Mdim, Hdim, Mnum1, Mnum2, barcv);

            // ag 主筋全断面積 mm2
            double ag = (Mnum1 + Mnum2) * ma;
            // コンクリートの短期、長期の基準強度、許容応力度
            double[] fc = RCGeneral.ConcreteFc(Fc);

            // 鉄筋の引張強度
            double[] ft = RCGeneral.BarFtMain(Mmat, Mdim);

            // As in the circular case, the result is in N·mm despite the kN·m in the summary.
            double Ma = GetMa(b, d, ag, dt, ft[load], fc[load], AxialForce);

            double[] fs = RCGeneral.ConcreteFs(Fc);
            ft = RCGeneral.BarFtShear(Hmat);
            // pw
            double pw = Hnum * ha / b / Hdis;
            // dise 有効せい
            double Dise = d - dt;

            // alpha 
            double alpha = 4.0 / (Moment / (ShearForce * Dise / 1000) + 1);
            // Same clamp and fallback as the circular routine, so the two shapes must be changed
            // together.
            if (alpha < 1.0)
            {
                alpha = 1.0;
            }
            else if (1.5 < alpha)
            {
                alpha = 1.5;
            }
            if (Moment == -1 || ShearForce == -1)
            {
                alpha = 1.0;
            }

            double Qa = 0;
            if (load == 0)
            {
                Qa = RCGeneral.GetQa(b, Dise, fs[0], ft[0], pw, alpha);
            }
            else
            {
                Qa = RCGeneral.GetQa(b, Dise, fs[1], ft[1], pw, alpha, Qmethod);
            }

            return new double[] { Ma, Qa };
        }

        /// <summary>
        /// 矩形柱の曲げ強度を計算するメソッド
        /// </summary>
        /// <param name="b">柱幅 mm</param>
        /// <param name="d">柱せい mm</param>
        /// <param name="at">主筋全断面積 mm2</param>
        /// <param name="dt">最外縁から主筋重心位置迄の距離 mm</param>
        /// <param name="ft">鉄筋の引張強度 N/mm2</param>
        /// <param name="fc">コンクリートの長期許容圧縮応力度 N/mm2</param>
        /// <param name="force">圧縮力 kN</param>
        /// <returns>曲げ強度Ma(kN.m）</returns>
        public static double GetMa(double b, double d, double at, double dt, double ft, double fc, double force)
        {
            double n = 15;

            // D is the gross area b·d, not a depth.
            double D = b * d;
            double Pg = at / D;
            // Transformed area assuming equal steel at both faces (2·Pg), with n = 15.
            double C = D * (2.0 * n * Pg + 1);
            // Compression limit, governed by either the concrete or the steel stress.
            double Cmax = Math.Min(C * fc, C * ft / n);

            // Full-tension limit, with all steel at ft.
            double Ctmax = -2.0 * ft * D * Pg;
            double dtd = dt / d;
            // Balanced neutral-axis ratio, where concrete at fc and tension steel at ft are
            // reached together.
            double xnCb = (1 - dtd) * n * fc / (ft + n * fc);
            double Cb = fc * D * (0.5 + n * Pg);
            double Cby = fc * D * (0.5 * xnCb * xnCb + n * Pg * (2.0 * xnCb - 1)) / xnCb;
            double Ct = (-ft) * Pg * D / (1 - dtd);
            // Section modulus-like factor b·d² that scales the dimensionless moments.
            double Frr = b * d * d;
            double Force = 1000.0 * force;
            double Ma = 0.0;
            double xnd = 0;
            if (Force > Cmax)
            {
                return Ma;
            }
            else if (Force < Ctmax)
            {
                return Ma;   // (対象外につき、とりあえず0を返す）
            }
            else if (Force > Cb)
            {
                // Whole section in compression: the neutral axis is outside the section and has a
                // closed form.
                xnd = (0.5 + n * Pg) / (1 + 2.0 * n * Pg - Force / (D * fc));
                Ma = fc * Frr * (xnd * xnd - xnd + 0.33 + (2.0 * xnd * xnd - 2.0 * xnd + 2.0 * dtd * dtd - 2.0 * dtd + 1.0) * n * Pg) / xnd;
                Ma = Ma + (0.5 - xnd) * Force * d;
            }
            else if (Force > Cby)
            {
                double value = 2.0 * n * Pg - Force / (D * fc);
                // The 0.001 floor keeps Sqrt off negative round-off.
                value = Math.Max(value * value + 2.0 * n * Pg, 0.001);

                xnd = Force / (D * fc) - 2.0 * n * Pg + Math.Sqrt(value);
                Ma = fc * Frr * (0.33 * xnd * xnd * xnd + (2.0 * xnd * xnd - 2.0 * xnd + 2.0 * dtd * dtd - 2.0 * dtd + 1) * n * Pg) / xnd;
                Ma = Ma + (0.5 - xnd) * Force * d;
            }
            else if (Force > Ct)
            {
                double value = 2.0 * n * Pg + n * Force / (D * ft);
                value = Math.Max(value * value + 2.0 * (n * Pg + 0.9 * n * Force / (D * ft)), 0.001);

                // Steel-governed case: the moment is scaled by ft/n divided by the steel
                // strain-lever term.
                xnd = -n * Force / (D * ft) - 2.0 * n * Pg + Math.Sqrt(value);
                Ma = ft * Frr * (0.33 * xnd * xnd * xnd + (2.0 * xnd * xnd - 2.0 * xnd + 2.0 * dtd * dtd - 2.0 * dtd + 1) * n * Pg);
                Ma = Ma / (n * (1.0 - xnd - dtd));

                Ma = Ma + (0.5 - xnd) * Force * d;
            }
            else
            {
                // Tension-dominant fallback, linear toward zero at Ctmax.
                Ma = (1.0 - 2 * dtd) * Frr * (Pg * ft + 0.5 * Force / D);
            }

            return Ma;
        }
    }
}
