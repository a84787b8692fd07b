/*
 * Computes the allowable bending moment and allowable shear force of a circular
 * reinforced-concrete column and returns them as a two-element array. ColumnCircleCalculation
 * gathers bar areas, cover depth and allowable stresses from RCGeneral and passes them to GetMa
 * with the true diameter. It then replaces the circle with a square of equal area to get the shear
 * result from RCGeneral.GetQa. GetMa chooses a stress state by comparing the axial force with
 * several threshold forces and solves for the neutral-axis angle, either in closed form or by
 * bisection.
 */
using System;

namespace RCColumn
{
    /// <summary>
    /// 円形柱断面の計算を行うクラス
    /// </summary>
    public class Circle
    {
        /// <summary>
        /// 円形柱の諸量（主筋、せん断、コンクリート）の計算を最初の入り口として、全ての計算メソッドをここから呼び出す
        /// </summary>
        /// <param name="d">柱の直径 単位:mm</param>
        /// <param name="Mmat">主筋の種類 "SD295", "SD345", "SD390", "SD490"</param>
        /// <param name="Mtyp">主筋の呼び名 "D10", "D13", "D16", "D19", "D22", "D25", "D29", "D32", "D35", "D38", "D41"など</param>
        /// <param name="Mnum1">内側の主筋の本数</param>
        /// <param name="Mnum2">外側の主筋の本数 配筋が一重の場合はこのパラメータは0</param>
        /// <param name="Hmat">帯筋の種類 "SD295", "SD345", "SD390"</param>
        /// <param name="Htyp">帯筋の呼び名 "D10", "D13", "D16", "D19", "D22", "D25", "D29", "D32", "D35", "D38", "D41"</param>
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
        public static double[] ColumnCircleCalculation(double d, string Mmat, string Mtyp, int Mnum1, int Mnum2, string Hmat, string Htyp, int Hnum, double Hdis, double barcv, double Fc, int load, double AxialForce, double Moment = -1, double ShearForce = -1, int Qmethod = 0)
        {
            // 諸量の取得
            double ma = RCGeneral.BarArea(Mtyp);
            double ha = RCGeneral.BarArea(Htyp);
            double dt = RCGeneral.BarDt(Mtyp, Htyp, Mnum1, Mnum2, barcv);

            // ag 主筋全断面積 mm2
            double ag = (Mnum1 + Mnum2) * ma;
            // コンクリートの短期、長期の基準強度、許容応力度
            double[] fc = RCGeneral.ConcreteFc(Fc);

            // 鉄筋の引張強度
            double[] ft = RCGeneral.BarFtMain(Mmat, Mtyp);

            // GetMa must run before the next line overwrites d, because it needs the real
            // diameter. The load value picks the long-term (0) or short-term (1) entry from both
            // stress arrays.
            double Ma = GetMa(d, ag, dt, ft[load], fc[load], AxialForce);

            // Turns the diameter into the side of a square with the same area, so the shear check
            // uses a square section; for example, d = 600 gives about 531.7 mm, which is used for
            // both b and d.
            d = Math.Sqrt(Math.PI * d * d / 4);
            double b = d;

            double[] fs = RCGeneral.ConcreteFs(Fc);
            // ft is reused here for the hoop bars, because the main-bar strengths are no longer
            // needed.
            ft = RCGeneral.BarFtShear(Hmat);
            // pw
            double pw = Hnum * ha / b / Hdis;
            // dise 有効せい
            double Dise = d - dt;

            // alpha 
            double alpha = 4.0 / (Moment / (ShearForce * Dise / 1000) + 1);
            // The shear-span factor is clamped to the range 1.0 to 1.5. For example, Moment = 100,
            // ShearForce = 50 and Dise = 500 give 100/25 = 4 and 4/5 = 0.8, which is raised to
            // 1.0.
            if (alpha < 1.0)
            {
                alpha = 1.0;
            }
            else if (1.5 < alpha)
            {
                alpha = 1.5;
            }
            // This check comes after clamping, so a missing moment or shear (-1) overrides any
            // computed factor with 1.0.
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
        /// 円形柱の曲げ強度を計算するメソッド
        /// </summary>
        /// <param name="d">柱の直径 mm</param>
        /// <param name="ag">主筋全断面積 mm2</param>
        /// <param name="dt">最外縁から主筋重心位置迄の距離 mm</param>
        /// <param name="ft">鉄筋の引張強度 N/mm2</param>
        /// <param name="fc">コンクリートの長期許容圧縮応力度 N/mm2</param>
        /// <param name="force">圧縮力 kN</param>
        /// <returns>曲げ強度Ma(kN.m）</returns>
        public static double GetMa(double d, double ag, double dt, double ft, double fc, double force)
        {
            // Uses a modular ratio of n = 15. c is the gross circular area, pg is the steel ratio
            // to it, and ftt is the distance from the centre to the bar centroid as a fraction of
            // r.
            double n = 15;
            double r = d / 2;
            double c = Math.PI * r * r;
            double pg = ag / c;
            double ftt = (r - dt) / r;
            double P_max = c * (fc + pg * ft);
            double P_min = -c * pg * ft;
            // This is the distance from the centre to the neutral axis when the concrete reaches
            // fc and the bars reach ft together. It uses the linear-strain depth (d − dt)·n·fc/(ft
            // + n·fc) measured from the compression edge.
            double xn_c = r - (1 - dt / d) * n * fc * d / (ft + n * fc);
            // l is the half-chord at the neutral axis, and theta_c is the matching half-angle of
            // the compression zone.
            double l = Math.Sqrt(r * r - xn_c * xn_c);
            double theta_c = 0;
            if (xn_c > 0)
            {
                theta_c = Math.Atan(l / xn_c);
            }
            else
            {
                // Measures theta_c from π so that it is still correct when xn_c ≤ 0.
                theta_c = Math.PI - Math.Atan(l / Math.Abs(xn_c));
            }

            double coswn;
            double sinwn;
            // The threshold forces come from the same expressions used below. Mc equals the
            // concrete-governed force at angle theta_c, and Mt equals the steel-governed force at
            // angle 0.
            double Pc = 0.5 * fc * c * (n * pg + 1);
            double Mc = fc * r * r / (1 - Math.Cos(theta_c)) * (0.33 * Math.Sin(theta_c) * (2 + Math.Cos(theta_c) * Math.Cos(theta_c)) - theta_c * Math.Cos(theta_c) - n * pg * Math.PI * Math.Cos(theta_c));

            double Mt = (-c) * ft * pg / (ftt + 1);

            double P = force * 1000;

            double M = 0;

            // The ordered checks pick one regime, from highest to lowest force. Forces above full
            // compression capacity or below full tension capacity return 0.
            if (P > P_max)
            {
                M = 0;
            }
            else if (P < P_min)
            {
                M = 0;
            }
            else if (P > Pc)
            {
                // Above Pc the moment has a closed form in alpha, the neutral-axis parameter found
                // from P.
                double alpha = -(1.0 + n * pg) / (P / (fc * Math.PI * r * r) - n * pg - 1.0);

                M = fc * r * r * r / alpha * (Math.PI / 4 * (1.0 + 2.0 * n * pg * ftt * ftt) + Math.PI * (1.0 + n * pg) * (alpha - 1.0) * (alpha - 1.0));
                M = M - r * P * (alpha - 1.0);
            }
            else if (P > Mc)
            {
                // The concrete-governed force rises with the angle, so the search halves [theta_c,
                // π]. It stops when the force is within 100 N of P or the interval is narrower
                // than 1e-5.
                double theta1 = theta_c;
                double theta2 = Math.PI;
                while (true)
                {
                    double theta3 = (theta1 + theta2) / 2.0;

                    coswn = Math.Cos(theta3);
                    sinwn = Math.Sin(theta3);

                    double nextP = fc * r * r / (1.0 - coswn) * (0.33 * sinwn * (2.0 + coswn * coswn) - theta3 * coswn - n * pg * Math.PI * coswn);

                    if (P - nextP > 100 && theta2 - theta1 > 1e-05)
                    {
                        theta1 = theta3;
                    }
                    else if (P - nextP < -100 && theta2 - theta1 > 1e-05)
                    {
                        theta2 = theta3;
                    }
                    else
                    {
                        M = fc * r * r * r / (1 - coswn) * (theta3 * (0.25 + coswn * coswn) - sinwn * coswn * (1.08 + 0.17 * coswn * coswn) + n * Math.PI * pg * (0.5 * ftt * ftt + coswn * coswn));

                        M = M + P * r * coswn;

                        break;
                    }
                }
            }
            else if (P > Mt)
            {
                // The steel-governed search halves [0, theta_c] and stops only when the force is
                // within 100 N of P.
                double theta1 = 0;
                double theta2 = theta_c;
                while (true)
                {
                    double theta3 = (theta1 + theta2) / 2.0;

                    coswn = Math.Cos(theta3);
                    sinwn = Math.Sin(theta3);

                    double nextP = ft * r * r / (n * (ftt + coswn)) * (0.33 * sinwn * (2.0 + coswn * coswn) - theta3 * coswn - n * pg * Math.PI * coswn);

                    if (P - nextP > 100)
                    {
                        theta1 = theta3;
                    }
                    else if (P - nextP < -100)
                    {
                        theta2 = theta3;
                    }
                    else
                    {
                        M = ft * r * r * r / (n * (ftt + coswn)) * (theta3 * (0.25 + coswn * coswn) - sinwn * coswn * (1.08 + 0.17 * coswn * coswn) + n * Math.PI * pg * (0.5 * ftt * ftt + coswn * coswn));

                        M = M + P * r * coswn;

                        break;
                    }
                }
            }
            else
            {
                // Below Mt the section is entirely in tension, and the bars alone carry the moment
                // about the centre.
                M = 0.5 * c * r * ftt * (ft * pg + P / c);
            }
            return M;
        }
    }
}
