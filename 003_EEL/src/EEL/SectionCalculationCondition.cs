/*
 * Holds section-check data and its drawing settings as public properties with no logic. It stores
 * stress and stress-ratio rows, steel and RC allowable-stress rows, section rows, element material
 * type strings, a steel combination list, the IncludeWeb and EmployFb2019 options, counts, display
 * factors, auto-scale, font size and digits. Rows of the first four lists begin with an int and
 * two strings, followed by doubles.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace EEL
{
    public class SectionCalculationCondition
    {
        /// <summary>
        /// Lists built here start empty, while ElementMaterialTypes and
        /// AllowableStressRatioSteelComb come from their initializers. IncludeWeb starts true by
        /// its initializer, EmployFb2019 is false by default, and the counts start at 0.
        /// </summary>
        public SectionCalculationCondition()
        {
            StressRatioValues = new List<ValuePair12<int, String, String, Double, Double, Double, Double, Double, Double, Double, Double, Double>>();
            AllowableStressRatioValues = new List<ValuePair12<int, String, String, Double, Double, Double, Double, Double, Double, Double, Double, Double>>();
            AllowableStressValues = new List<ValuePair9<int, String, String, Double, Double, Double, Double, Double, Double>>();
            AllowableStressValuesRC = new List<(int, String, String, Double, Double, Double, Double, (Double, Double, Double, Double))>();
            SectionsValues = new List<ValuePair7<String, Double, Double, Double, Double, Double, Double>>();
            AllowableStressDisplay = 1;
            stressDisplay = 1;
            stressValueDisplay = 1;
            AllowableStressValueDisplay = 1;
            autoScale = true;
            FontSize = 9;
            DigitsNumber = 2;
        }

        /// <summary>上下左右断面応力・剪断力</summary>
        public List<ValuePair12<int, String , String, Double, Double, Double, Double, Double, Double, Double, Double, Double>> StressRatioValues { get; set; }
        /// <summary>各軸断面の応力比</summary>
        public List<ValuePair12<int, String , String, Double, Double, Double, Double, Double, Double, Double, Double, Double>> AllowableStressRatioValues { get; set; }
        /// <summary>各軸断面の鋼材断面の許容応力度</summary>
        public List<ValuePair9<int, String,String, Double, Double, Double, Double, Double, Double>> AllowableStressValues { get; set; }
        /// <summary>
        /// RC rows carry four doubles plus a nested four-double tuple, eight doubles in all,
        /// against six doubles in the steel AllowableStressValues rows.
        /// </summary>
        public List<(int, String, String, Double, Double, Double, Double, (Double, Double, Double, Double))> AllowableStressValuesRC { get; set; }
        /// <summary>断面算定表示用値</summary>
        public List<ValuePair7<String, Double, Double, Double, Double, Double, Double>> SectionsValues { get; set; }
        /// <summary>Web考慮</summary>
        public bool IncludeWeb { get; set;} = true;
        /// <summary>b/th計算の考慮</summary>
        public bool EmployFb2019 { get; set; }
        /// <summary>節点数</summary>
        public int NodeCount { get; set; }
        /// <summary>部材数</summary>
        public int ElementCount { get; set; }
        /// <summary>断面算定応力数</summary>
        public int SectionCount { get; set; }
        /// <summary>材料数</summary>
        public int MaterialCount { get; set; }
        /// <summary>要素材質</summary>
        public List<String> ElementMaterialTypes { get; set; } = new List<String>();
        public List<(int, String, String, Double, Double, Double, Double)>  AllowableStressRatioSteelComb { get; set; } = new List<(int, String, String, Double, Double, Double, Double)>();
        /// <summary>許容応力度倍率</summary>
        public double AllowableStressDisplay { get; set; }
        /// <summary>応力表示倍率</summary>
        public double stressDisplay { get; set; }
        /// <summary>応力図の値表示倍率</summary>
        public double stressValueDisplay {  get; set; }
        /// <summary>応力度比図の値表示倍率</summary>
        public double AllowableStressValueDisplay {  get; set; }
        /// <summary>自動スケール</summary>
        public bool autoScale { get; set; }
        /// <summary>文字の大きさ</summary>
        public double FontSize { get; set; }
        /// <summary>表示桁数</summary>
        public int DigitsNumber { get; set; }
    }
}
