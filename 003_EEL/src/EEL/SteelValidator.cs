using System;
using EEL.Midas;
using static EEL.AssembleComponent;

namespace EEL
{
    /// <summary>
    /// Design strengths of a steel material. Material Definition writes p as code, 0, 0, 0, 0, fc, ft,
    /// fb, fs. A strength left empty or 0 is taken from the code's F value (F for Fc, Ft and Fb, F/√3
    /// for Fs); Validate() must run before the strengths are read.
    /// </summary>
    internal sealed class SteelValidator
    {
        private readonly Material material;

        public double Fc { get; private set; }
        public double Ft { get; private set; }
        public double Fb { get; private set; }
        public double Fs { get; private set; }

        public SteelValidator(Material material)
        {
            this.material = material;
        }

        /// <summary>
        /// Throws when a strength is not a number, or when one is missing and the code gives no F
        /// value (an empty code, or one MidasDataUtility.SteelFValue does not accept).
        /// </summary>
        public void Validate()
        {
            double[] values = new double[4];
            for (int i = 0; i < 4; i++)
            {
                string text = material.p[5 + i];
                if (string.IsNullOrWhiteSpace(text)) { continue; }
                if (!double.TryParse(text, out values[i])) { throw new Exception(EelErrorMessage.CannotConvertFValueToNumber); }
            }

            if (values[0] == 0 || values[1] == 0 || values[2] == 0 || values[3] == 0)
            {
                string code = material.p[0];
                if (string.IsNullOrWhiteSpace(code)) { throw new Exception(EelErrorMessage.CannotAssumeFValueFromCode); }
                double f = MidasDataUtility.SteelFValue(code);
                for (int i = 0; i < 3; i++) { if (values[i] == 0) { values[i] = f; } }
                if (values[3] == 0) { values[3] = f / Math.Sqrt(3); }
            }

            Fc = values[0];
            Ft = values[1];
            Fb = values[2];
            Fs = values[3];
        }
    }
}
