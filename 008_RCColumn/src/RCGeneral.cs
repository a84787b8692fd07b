/*
 * Holds the shared lookups and formulas used by both column shapes. These cover allowable concrete
 * stresses, bar areas and diameters, strengths by steel grade, the depth to the bar centroid, and
 * allowable shear. Each lookup builds its dictionary on every call and indexes it directly, so an
 * unknown grade or bar name throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RCColumn
{
    /// <summary>
    /// 円形柱、矩形柱共通の計算部分をまとめたクラス
    /// </summary>
    static class RCGeneral
    {
        /// <summary>
        /// コンクリートの長期、短期の許容圧縮応力度を計算する
        /// </summary>
        /// <param name="fc">コンクリートの設計基準強度 N/mm2</param>
        /// <returns>double[2] で返す。0:長期、1:短期</returns>
        public static double[] ConcreteFc(double fc)
        {
            // Returns long-term fc/3 and short-term 2fc/3, for example 8 and 16 for fc = 24.
            double[] Fc = { fc / 3.0, fc * 2.0 / 3.0 };
            return Fc;
        }

        public static double[] ConcreteFs(double fc)
        {
            double[] rarray = new double[] { 0, 0 };

            // Takes the smaller of fc/30 and 0.49 + 0.01·fc. For fc = 24 the smaller is 0.73,
            // giving 0.73 long-term and 1.095 short-term. For fc = 21 both are 0.70, so the else
            // branch gives 0.70 and 1.05.
            if (fc / 30 > 0.49 + 0.01 * fc)
            {
                rarray[0] = 0.49 + 0.01 * fc;
                rarray[1] = 1.5 * (0.49 + 0.01 * fc);
            }
            else
            {
                rarray[0] = fc / 30;
                rarray[1] = fc / 20;

            }

            return rarray;
        }

        public static double[] BarFtMain(string mat, string dim)
        {

            /// <summary>
            /// 鉄筋の引張強度（主筋用）
            /// </summary>
            Dictionary<string, double[]> ft1 = new Dictionary<string, double[]>();
            ft1.Add("SD295", new double[] { 195, 295 });
            ft1.Add("SD345", new double[] { 215, 345 });
            ft1.Add("SD390", new double[] { 215, 390 });
            ft1.Add("SD490", new double[] { 215, 490 });

            // Bars larger than D29 (D32 upward) drop to a long-term value of 195. The dictionary
            // is rebuilt on every call, so this change affects only the array returned now.
            if (BarArea(dim) > 642)
            {
                ft1[mat][0] = 195;
            }
            return ft1[mat];
        }

        public static double[] BarFtShear(string mat)
        {
            /// <summary>
            /// 鉄筋の引張強度（せん断補強筋用）
            /// </summary>
            Dictionary<string, double[]> ft2 = new Dictionary<string, double[]>();
            ft2.Add("SD295", new double[] { 195, 295 });
            ft2.Add("SD345", new double[] { 195, 345 });
            ft2.Add("SD390", new double[] { 195, 390 });
            ft2.Add("SD490", new double[] { 195, 490 });

            return ft2[mat];
        }

        public static double BarArea(string name)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>()
            {
                { "D10", 71},
                { "D13", 127},
                { "D16", 199},
                { "D19", 287},
                { "D22", 387},
                { "D25", 507},
                { "D29", 642},
                { "D32", 794},
                { "D35", 957},
                { "D38", 1140},
                { "D41", 1340}
            };

            return dic[name];
        }

        public static double BarDiam(string name)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>()
            {
                { "D10", 11},
                { "D13", 14},
                { "D16", 18},
                { "D19", 21},
                { "D22", 25},
                { "D25", 28},
                { "D29", 33},
                { "D32", 36},
                { "D35", 40},
                { "D38", 43},
                { "D41", 47}
            };

            return dic[name];
        }

        public static double BarDt(string mname, string sname, int n1, int n2, double cv)
        {
            // The first layer sits at cover + half the main-bar diameter + the hoop diameter. For
            // example, cover 40 with D25 and D10 gives 40 + 14 + 11 = 65.
            double dt = cv + 0.5 * BarDiam(mname) + BarDiam(sname);
            if (n2 == 0)
            {
                return dt;
            }
            else
            {
                // Parses the nominal diameter from the designation, e.g. "D25" gives 25. A second
                // layer sits a clear spacing of max(1.5 × diameter, 31.25) plus one main-bar
                // diameter further in.
                double temp = double.Parse(mname.Substring(1));
                temp = Math.Max(1.5 * temp, 31.25);
                temp = dt + temp + BarDiam(mname);

                // The result is a count-weighted centroid. Continuing the example, the second
                // layer is at 65 + 37.5 + 28 = 130.5, and 8 inner and 4 outer bars give (520 +
                // 522) / 12 ≈ 86.83.
                return (n1 * dt + n2 * temp) / (n1 + n2);
            }
        }

        /// <summary>
        /// The long-term form uses j = 0.875·sd and caps alpha at 1.5; ft and pw do not enter the
        /// result.
        /// </summary>
        public static double GetQa(double b, double sd, double fs, double ft, double pw, double alpha)
        {
            alpha = Math.Min(alpha, 1.5);

            return b * 0.875 * sd * alpha * fs;
        }

        public static double GetQa(double b, double sd, double fs, double ft, double pw, double alpha, int method)
        {
            double pw_qa = 0;
            // pw is capped at 0.012, and hoops add 0.5·ft·(pw − 0.002) only above 0.002. For
            // example, pw = 0.004 adds 0.001·ft.
            pw = Math.Min(pw, 0.012);
            if (pw > 0.002)
            {
                pw_qa = 0.5 * ft * (pw - 0.002);
            }

            // Method 0 adds 2·alpha·fs/3 with alpha capped at 2; any other value adds fs unscaled.
            if (method == 0)
            {
                alpha = Math.Min(alpha, 2);
                pw_qa = pw_qa + 2.0 * alpha * fs / 3.0;
            }
            else
            {
                pw_qa = pw_qa + fs;
            }

            return b * 0.875 * sd * pw_qa;
        }
    }
}
