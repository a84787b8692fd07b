/*
 * Computes allowable bending moments and an allowable shear force for a rectangular reinforced
 * concrete beam section. BeamCalculation looks up bar areas and diameters from the size tables and
 * derives the centroid depth of each main-bar group. It then passes long-term or short-term
 * allowable stresses, chosen by load, to GetMa twice and to GetQal or GetQas. Each lookup builds a
 * new dictionary per call, so an unknown material or bar name throws KeyNotFoundException. The
 * result is a three-element array: the moment with the MTnum bars in tension, the moment with the
 * MCnum bars in tension, and the shear.
 */
using System;
using System.Collections.Generic;

namespace RCBeam
{
    public class Beam
    {
        //1-term  0-long
        public static double[] BeamCalculation(double b, double d,
            string Mmat, string Mtyp, int MTnum1, int MTnum2, int MCnum1, int MCnum2,
            string Hmat, string Htyp, int Hnum, double Hdis,
            double barcv, double Fc, int load, double Moment = -1, double ShearForce = -1, int Qmethod = 0)
        {
            //主筋本数
            double barMA = BarArea(Mtyp);
            double barHA = BarArea(Htyp);
            double barHD = BarDiam(Htyp);
            // Mdt and Mdc are the depths from the face to the centroids of the two main-bar
            // groups, allowing for cover, stirrup diameter and an optional second layer.
            double Mdt = BarDt(Mtyp, Htyp, MTnum1, MTnum2, barcv);
            double Mdc = BarDt(Mtyp, Htyp, MCnum1, MCnum2, barcv);
            double At = (MTnum1 + MTnum2) * barMA;
            double Ac = (MCnum1 + MCnum2) * barMA;
            double[] Concfc = ConcreteFc(Fc);

            //主筋ftmax
            double[] Barfc = BarFtMain(Mmat, Mtyp);

            // load is an index into both stress arrays: 0 selects long-term values and 1
            // short-term. The second call swaps the steel groups so the MC bars act in tension.
            double Machi = GetMa(b, d, At, Ac, Mdt, Mdc, Barfc[load], Concfc[load]);
            double Macli = GetMa(b, d, Ac, At, Mdc, Mdt, Barfc[load], Concfc[load]);
            double Qali = 0;            //Qa

            //Fs max　Web
            double[] Concfs = ConcreteFs(Fc);
            //Ft max Web
            Barfc = BarFtShear(Hmat);

            double sd = d - Mdt;
            // Shear reinforcement ratio, e.g. 2 legs of D10 (71) with b=300 and Hdis=200 gives
            // 142/60000 ≈ 0.00237.
            double pw = Hnum * barHA / b / Hdis;

            // sd is divided by 1000 before it is combined with Moment and ShearForce. For example,
            // a ratio Moment/(ShearForce·sd/1000) of 1 gives 4/2=2, which is clamped to 1.5, and a
            // ratio of 3 gives 1.
            double alpha = (4) / (Moment / (ShearForce * (sd / 1000)) + 1);
            if (alpha < 1)
            {
                alpha = 1;
            }
            else if (1.5 < alpha)
            {
                alpha = 1.5;
            }
            // If either argument is left at its default of -1, the shear-span factor is disabled
            // and the value computed above is discarded.
            if (Moment == -1 || ShearForce == -1)
            {   //モーメント計算しない場合
                alpha = 1;
            }

            if (load == 0)
            {
                Qali = GetQal(b, sd, Concfs[0], Barfc[0], pw, alpha, Qmethod);
            }
            else
            {
                Qali = GetQas(b, sd, Concfs[1], Barfc[1], pw, alpha, Qmethod);
            }
            return new double[] { Machi, Macli, Qali };
        }


        /// <summary>
        /// 設計基準強度からコンクリートの許容圧縮応力度を決める
        /// </summary>
        /// <param name="fc"></param>
        /// <returns>長期、短期</returns>
        public static double[] ConcreteFc(double fc) { 
            return new double[]{ fc / 3.0, fc * 2.0 / 3.0 };
        }
        public static double[] ConcreteFs(double fc)
        {
            // For fc=24, min(0.8, 0.73) gives 0.73 long-term and 1.095 short-term.
            double l = Math.Min(fc / 30, 0.49 + 0.01 * fc);
            return new double[] { l, 1.5 * l };
        }


        /// <summary>
        /// barの許容応力度
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="dim"></param>
        /// <returns>long term , short term</returns>
        public static double[] BarFtMain(string mat, string dim)
        {
            Dictionary<string, double[]> matlist = new Dictionary<string, double[]>() {
                { "SD295",new double[]{195,295 } },
                { "SD345",new double[]{215,345 } },
                { "SD390",new double[]{215,390 } },
                { "SD490",new double[]{215,490 } } };
            // Main bars with an area above 642 (larger than D29) get a long-term value of 195
            // whatever their grade. The table is rebuilt on each call, so this change affects only
            // the current call.
            if (BarArea(dim) > 642)
            {
                matlist[mat][0] = 195;
            }
            return matlist[mat];
        }
        /// <summary>
        /// 帯筋用　長期195
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static double[] BarFtShear(string mat)
        {
            Dictionary<string, double[]> matlist = new Dictionary<string, double[]>() {
                { "SD295",new double[]{195,295 } },
                { "SD345",new double[]{195,345 } },
                { "SD390",new double[]{195,390 } },
                { "SD490",new double[]{195,490 } } };
            return matlist[mat];
        }


        public static double BarArea(string name)
        {   //mm^2
            Dictionary<string, double> barlist =
            new Dictionary<string, double>() {
            {"D10",71.0 },{"D13",127.0 },{"D16",199.0 },{"D19",287.0 },{"D22",387.0 },
                    {"D25",507.0 },{"D29",642.0 },{"D32",794.0 },{"D35",957.0 },{"D38",1140.0 },{"D41",1340.0 }};
            return barlist[name];
        }
        public static double BarDiam(string name)
        {
            Dictionary<string, double> barlist = new Dictionary<string, double>() {
                { "D10",11.0},{"D13",14.0},{"D16",18.0 },{"D19",21.0 },{"D22",25.0 },{"D25",28.0 },{"D29",33.0 },{"D32",36.0 },{"D35",40.0 },{"D38",43.0 },{"D41",47.0 }};
            return barlist[name];
        }


        public static double BarDt(string mname, string sname, int n1, int n2, double cv)
        {
            // Single-layer depth is cover plus half the main bar plus the stirrup bar, e.g. cv=40,
            // D22 (25), D10 (11) gives 63.5.
            double gyousoku = cv + 0.5 * BarDiam(mname) + BarDiam(sname);
            if (n2 == 0)
            {
                return gyousoku;
            }
            else
            {
                //二段の場合
                //下側筋を基準に規定の間隔を主筋の太さで算定.				
                double mbamd = double.Parse(mname.Substring(1));
                mbamd = Math.Max(1.5 * mbamd, 31.25);
                double mgyousoku = gyousoku + mbamd + BarDiam(mname);

                // Bar-count weighted centroid, e.g. n1=3 at 63.5 and n2=2 at 63.5+33+25=121.5
                // gives 86.7.
                double ansdt = (n1 * gyousoku + n2 * mgyousoku) / (n1 + n2);
                return ansdt;
            }
        }

        public static double GetMa(double b, double d, double at, double ac, double dt, double dc, double ft, double fc)
        {
            // j is the depth to the tension centroid, p the tension steel ratio, n1 the ratio of
            // compression to tension steel and r the relative depth of the compression steel.
            double j = d - dt;
            double p = at / (b * j);
            double n1 = ac / at;//α
            double r = dc / j;
            double n = 15;//αe 
            // Lines from here to 162 solve the quadratic for the neutral-axis factor, and kj=p·k
            // is the neutral-axis depth as a fraction of j.
            double k = n * (1 + n1) - n1;
            double a = 2 * (n * (1 + n1 * r) - n1 * r) / p;
            k = Math.Sqrt(k * k + a);
            k = k - (n * (1 + n1) - n1);
            double kj = p * k;
            double f = n * (1 - kj) * (3 - kj) - n1 * (n - 1) * (kj - r) * (3 * r - kj);
            // Ma1 is the limit set by the concrete reaching fc and Ma2 the limit set by the steel
            // reaching ft. The smaller one governs and is scaled by b·j².
            double Ma1 = p * fc * f / (3 * kj);
            double Ma2 = p * ft * f / (3 * n * (1 - kj));
            return Math.Min(Ma1, Ma2) * b * j * j;
        }

        public static double GetQal(double b, double sd, double fs, double ft, double pw, double alpha, int Qmethod)
        {

            alpha = Math.Min(alpha, 2.0);
            if (Qmethod == 0)
            {
                return b * 0.875 * sd * alpha * fs;
            }
            else
            {

                double wari = Math.Min(alpha, 2) * fs;

                pw = Math.Min(pw, 0.006);
                // Only stirrups above 0.002 add strength, e.g. pw=0.004 and ft=195 add
                // 0.5·195·0.002=0.195.
                if (pw > 0.002)
                {
                    wari = wari + 0.5 * ft * (pw - 0.002);
                }

                return b * 0.875 * sd * wari;

            }
        }


        public static double GetQas(double b, double sd, double fs, double ft, double pw, double alpha, int Qmethod)
        {

            alpha = Math.Min(alpha, 2.0);
            if (Qmethod == 0)
            { // Qa = 2/3fs+0.5fw(pw-0.002)
                // Method 0 takes two thirds of the concrete term, and pw is capped at 0.012 here
                // versus 0.006 in GetQal.
                double wari = 2.0 * alpha * fs / 3.0;
                pw = Math.Min(pw, 0.012);
                if (pw > 0.002)
                {
                    wari = wari + 0.5 * ft * (pw - 0.002);
                }

                return b * 0.875 * sd * wari;
            }
            else
            { //2/3が無くなっている.
                double wari = alpha * fs;
                pw = Math.Min(pw, 0.012);
                if (pw > 0.002)
                {
                    wari = wari + 0.5 * ft * (pw - 0.002);
                }

                return b * 0.875 * sd * wari;

            }
        }
    }
}
