/*
 * Holds one cross-section record and a set of per-element result lists. Section stores a number,
 * type code, name, eight raw parameters P1 to P8, shape dimensions and derived values such as
 * area, second moments, moduli, radii of gyration and costs, all as public members that callers
 * set; neither constructor computes any of them. SectionCalcularionRESULT keeps parallel lists
 * named for stresses, allowable stresses and deflection. Its Initialize method must be called with
 * the element count before those lists are read by index, because the constructor leaves them
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MATRIX;

namespace DATA
{
    public class Section
    {

        public int No;
        public int Type;
        public string Name;
        /// <summary>
        /// P1 to P8 are set only by the parameterized constructor or by direct assignment; nothing
        /// in this class derives H, B or any other dimension from them.
        /// </summary>
        public double P1, P2, P3, P4, P5, P6, P7, P8;
        public double H, B, D, t, t1, t2, r;
        public double A;
        public double Awx { get; set; }
        public double Awy { get; set; }
        public double Ix, Iy;
        public double IxNotIncludeWeb { get; set; }
        public double IyNotIncludeWeb { get; set; }
        public double K;
        /// <summary>
        /// Properties with an explicit = 0 initializer and those without one both start at zero,
        /// since a double defaults to 0; initializers run before either constructor body.
        /// </summary>
        public double KNotIncludeWeb { get; set; } = 0;
        public double Iw { get; set; }
        public double IwNotIncludeWeb { get; set; } = 0;
        public double Zx, Zy, Zpx, Zpy;
        public double ZxNotIncludeWeb { get; set; } = 0;
        public double ZyNotIncludeWeb { get; set; } = 0;
        public double ix, iy, ib, eta;
        public double ixNotIncludeWeb { get; set; } = 0;
        public double iyNotIncludeWeb { get; set; } = 0;
        public double ibNotIncludeWeb { get; set; } = 0;
        public double EtaNotIncludeWeb { get; set; } = 0;
        public double Af;
        public double Aw;
        public double W { get; set; }
        /// <summary>
        /// Every instance starts with its own two-element array { 2, 2 }, whichever constructor is
        /// used, because neither constructor body assigns it.
        /// </summary>
        public int[] SubBarCounts { get; set; } = { 2, 2 };
        /// <summary>
        /// 鋼材の機械的性質ランク係数
        /// </summary>
        public double Rank400;
        /// <summary>
        /// 鋼材の機械的性質ランク係数
        /// </summary>
        public double Rank490;

        public double Cost400;
        public double Cost490;
        public double Cost;

        /// <summary>
        /// Matches the default values except for Name, which would otherwise be null. Awx, Awy, Iw,
        /// the NotIncludeWeb properties and SubBarCounts keep their initializer values.
        /// </summary>
        public Section()
        {
            No = 0;
            Type = 0;
            Name = "";
            P1 = 0.0;
            P2 = 0.0;
            P3 = 0.0;
            P4 = 0.0;
            P5 = 0.0;
            P6 = 0.0;
            P7 = 0.0;
            P8 = 0.0;
            H = 0.0;
            B = 0.0;
            D = 0.0;
            t = 0.0;
            t1 = 0.0;
            t2 = 0.0;
            r = 0.0;
            A = 0.0;
            Ix = 0.0;
            Iy = 0.0;
            K = 0.0;
            Zx = 0.0;
            Zy = 0.0;
            Zpx = 0.0;
            Zpy = 0.0;
            ix = 0.0;
            iy = 0.0;
            ib = 0.0;
            eta = 0.0;
            Af = 0.0;
            Aw = 0.0;
            W = 0.0;
            Rank400 = 0.0;
            Rank490 = 0.0;
            Cost400 = 0.0;
            Cost490 = 0.0;
            Cost = 0.0;
        }

        /// <summary>
        /// Stores only the number, name, type code and P1 to P8; every other member keeps its
        /// default, so dimensions and section properties stay zero, and Name stays null if null is
        /// passed.
        /// </summary>
        public Section(int n,string name, int type, double p1, double p2, double p3, double p4, double p5, double p6, double p7, double p8)
        {
            No = n;
            Name = name;
            Type = type;
            P1 = p1;
            P2 = p2;
            P3 = p3;
            P4 = p4;
            P5 = p5;
            P6 = p6;
            P7 = p7;
            P8 = p8;
        }

        /// <summary>
        /// Emits one comma-separated line in a fixed order: name, A, Awx, Awy, Ix, Iy, K, Zx, Zy,
        /// ix, iy. A null Name becomes an empty first field, and numbers use the current culture's
        /// default format.
        /// </summary>
        public override string ToString()
        {
            string[] ss = new string[] {
                Name??"",$"{A}",$"{Awx}",$"{Awy}",$"{Ix}",$"{Iy}",
                $"{K}",$"{Zx}",$"{Zy}",$"{ix}",$"{iy}" };
            return string.Join(",", ss);
        }

    }

    /// <summary>
    /// Lists filled by Initialize get entry i in the same loop pass, so they all end up with the
    /// same length and can be read with a shared element index.
    /// </summary>
    public class SectionCalcularionRESULT
    {
        public List<Matrix> Stress;
        /// <summary>
        /// Created only by the constructor; Initialize neither replaces nor clears it, so its
        /// entries survive re-initialization.
        /// </summary>
        public List<Matrix> StressSeismic;
        public List<Matrix> DisplacementLocal;
        public List<Matrix> DisplacementGlobal;
        /// <summary>
        /// Neither the constructor nor Initialize creates U or Ug, so both stay null until they are
        /// assigned.
        /// </summary>
        public Vector U;
        public Vector Ug;
        public List<Vector> sigma_bx;
        public List<Vector> sigma_by;
        public List<double> sigma_c;
        public List<Vector> tau_x;
        public List<Vector> tau_y;
        public List<Vector> fbx;
        public List<Vector> fby;
        public List<double> fs;
        public List<Vector> fc;
        public List<double> ft;
        public List<Vector> fsx;
        public List<Vector> fsy;
        public List<Vector> stress_conbi;
        //断面の許容応力度//
        public List<Vector> AllowableStressMy;
        public List<Vector> AllowableStressMz;
        public List<Vector> AllowableStressQy;
        public List<Vector> AllowableStressQz;
        public List<Vector> AllowableStressConbi;
        /// <summary>
        /// These two lists are created here, not in either constructor body. Initialize replaces
        /// them like the others.
        /// </summary>
        public List<Vector> AllowableStressRatioNM = new List<Vector>();
        public List<Vector> AllowableStressRatioNMQ = new List<Vector>();
        public List<double> AllowableStressN;

        public List<double> Deflection;

        /// <summary>
        /// Reading any of these lists by index before Initialize has added entries throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SectionCalcularionRESULT()
        {
            Stress = new List<Matrix>();
            StressSeismic = new List<Matrix>();
            DisplacementLocal = new List<Matrix>();
            DisplacementGlobal = new List<Matrix>();
            sigma_bx = new List<Vector>();
            sigma_by = new List<Vector>();
            sigma_c = new List<double>();
            tau_x = new List<Vector>();
            tau_y = new List<Vector>();
            fbx = new List<Vector>();
            fby = new List<Vector>();
            fs = new List<double>();
            fc = new List<Vector>();
            ft = new List<double>();
            fsx = new List<Vector>();
            fsy = new List<Vector>();
            stress_conbi = new List<Vector>();
            AllowableStressMy = new List<Vector>();
            AllowableStressMz = new List<Vector>();
            AllowableStressQy = new List<Vector>();
            AllowableStressQz = new List<Vector>();
            AllowableStressConbi = new List<Vector>();
            AllowableStressN = new List<double>();

            Deflection = new List<double>();
        }
        /// <summary>
        /// Replaces the lists below with new ones, then adds one zeroed entry per element. Vector
        /// sizes are fixed per result kind: 3 for the x-bending items and for My and Mz, and 2 for
        /// the others. For example, nElement = 4 gives four entries in each list. StressSeismic is
        /// not replaced here.
        /// </summary>
        public void Initialize(int nElement)
        {
            // Stress and the two displacement lists are replaced with empty lists but get no
            // entries in the loop below, so they stay empty after this call.
            Stress = new List<Matrix>();
            DisplacementLocal = new List<Matrix>();
            DisplacementGlobal = new List<Matrix>();
            sigma_bx = new List<Vector>();
            sigma_by = new List<Vector>();
            sigma_c = new List<double>();
            tau_x = new List<Vector>();
            tau_y = new List<Vector>();
            fbx = new List<Vector>();
            fby = new List<Vector>();
            fs = new List<double>();
            fc = new List<Vector>();
            ft = new List<double>();
            fsx = new List<Vector>();
            fsy = new List<Vector>();
            stress_conbi = new List<Vector>();
            AllowableStressMy = new List<Vector>();
            AllowableStressMz = new List<Vector>();
            AllowableStressQy = new List<Vector>();
            AllowableStressQz = new List<Vector>();
            AllowableStressConbi = new List<Vector>();
            AllowableStressN = new List<double>();
            AllowableStressRatioNM = new List<Vector>();
            AllowableStressRatioNMQ = new List<Vector>();

            Deflection = new List<double>();

            // When nElement is zero or negative, the loop does not run and every list is left
            // empty. Each new Vector holds zeros because its array is freshly allocated.
            for (int i = 0; i < nElement; i++)
            {
                sigma_bx.Add(new Vector(3));
                sigma_by.Add(new Vector(2));
                sigma_c.Add(0.0);
                tau_x.Add(new Vector(2));
                tau_y.Add(new Vector(2));
                fbx.Add(new Vector(3));
                fby.Add(new Vector(2));
                fs.Add(0.0);
                fc.Add(new Vector(2));
                ft.Add(0.0);
                fsx.Add(new Vector(2));
                fsy.Add(new Vector(2));
                stress_conbi.Add(new Vector(2));
                AllowableStressMy.Add(new Vector(3));
                AllowableStressMz.Add(new Vector(3));
                AllowableStressQy.Add(new Vector(2));
                AllowableStressQz.Add(new Vector(2));
                AllowableStressConbi.Add(new Vector(2));
                AllowableStressN.Add(0.0);

                Deflection.Add(0.0);
                AllowableStressRatioNM.Add(new Vector(2));
                AllowableStressRatioNMQ.Add(new Vector(2));

               
            }

        }

        


    }
}
