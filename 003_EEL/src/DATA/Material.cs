/*
 * Holds one material record: a number, a name, a type string and seven double values, YoungRatio,
 * Poisson, Rho, Fc, Ft, Fb and Fs.
 */
using System;

namespace DATA
{
    public class Material
    {
        private int no;
        private string name;
        private double young_ratio;
        private double poisson;
        private double rho;
        private string type;
        private double fc;
        private double ft;
        private double fb;
        private double fs;

        //constructor
        public Material()
        {
            no = 0;
            name = "";
            young_ratio = 0;
            poisson = 0;
            rho = 0;
            Type = "";
            fc = 0;
            ft = 0;
            fb = 0;
            fs = 0;
         }
        /// <summary>
        /// The parameters fc, ft, fs and fb hide the fields of the same names, so the assignments
        /// go through the properties; writing fc = fc would only reassign the parameter. The
        /// parameter order ends with fs and then fb, so callers must pass fs ninth and fb tenth,
        /// even though Fb is assigned first.
        /// </summary>
        public Material(int n, string name, double e, double p, double r, string t, double fc, double ft, double fs, double fb)
        {
            No = n;
            Name = name;
            YoungRatio = e;
            Poisson = p;
            Rho = r;
            Type = t;
            Fc = fc;
            Ft = ft;
            Fb = fb;
            Fs = fs;
        }

        //get-set
        public int No { get { return no; } set { no = value; } }
        public string Name { get { return name; } set { name = value; } }
        public double YoungRatio { get { return young_ratio; } set { young_ratio = value; } }
        public double Poisson { get { return poisson; } set { poisson = value; } }
        public double Rho { get { return rho; } set { rho = value; } }
        public string Type { get { return type; } set { type = value; } }
        public double Fc { get { return fc; } set { fc = value; } }
        public double Ft { get { return ft; } set { ft = value; } }
        public double Fb { get { return fb; } set { fb = value; } }
        public double Fs { get { return fs; } set { fs = value; } }

    }
}
