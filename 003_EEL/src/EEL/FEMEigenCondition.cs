/*
 * Holds eigen-analysis output and mode-shape drawing settings as plain properties: node and mode
 * counts, rows of three doubles for eigenvalues, rows of six doubles for vectors, a display factor
 * and base value, a font size, a digit count, and six direction flags from DX to RZ.
 */
using System.Collections.Generic;

namespace EEL
{
    public class FEMEigenCondition
    {
        /// <summary>
        /// Lists start empty and all six direction flags start true. Digits default to 3 here,
        /// against 2 in the other condition classes, and NodeCount and ModesCount stay 0 until set.
        /// </summary>
        public FEMEigenCondition()
        {
            EigenValues = new List<ValuePair3<double, double, double>>();
            EigenVectorsValues = new List<ValuePair6<double, double, double, double, double, double>>();
            eigenModesDisplayFactor = 1;
            eigenModesDisplayBaseValue = 1;
            eigenModesFontSize = 9;
            eigenModesDigits = 3;
            FreedomDX = true;
            FreedomDY = true;
            FreedomDZ = true;
            FreedomRX = true;
            FreedomRY = true;
            FreedomRZ = true;
        }

        /// <summary>節点数</summary>
        public int NodeCount { get; set; }
        /// <summary>モード数</summary>
        public int ModesCount { get; set; }
        /// <summary>固有値</summary>
        public List<ValuePair3<double, double, double>> EigenValues { get; set; }
        /// <summary>固有ベクトル</summary>
        public List<ValuePair6<double, double, double, double, double, double>> EigenVectorsValues { get; set; }
        /// <summary>モード図表示倍率</summary>
        public double eigenModesDisplayFactor { get; set; }
        /// <summary>モード図の基準の値</summary>
        public double eigenModesDisplayBaseValue { get; set; }
        /// <summary>モード図の文字サイズ</summary>
        public double eigenModesFontSize { get; set; }
        /// <summary>モード図の表示桁数</summary>
        public int eigenModesDigits { get; set; }
        /// <summary>解析方向DX</summary>
        public bool FreedomDX { get; set; }
        /// <summary>解析方向DY</summary>
        public bool FreedomDY { get; set; }
        /// <summary>解析方向DZ</summary>
        public bool FreedomDZ { get; set; }
        /// <summary>解析方向RX</summary>
        public bool FreedomRX { get; set; }
        /// <summary>解析方向RY</summary>
        public bool FreedomRY { get; set; }
        /// <summary>解析方向RZ</summary>
        public bool FreedomRZ { get; set; }
    }
}
