/*
 * Holds results and drawing settings for a model that mixes beams, springs and plate (mesh)
 * elements, as public properties with no logic. It stores displacement rows, three stress lists,
 * reaction, section and estimate rows, a count for each element kind, a reaction number array,
 * display factors, auto-scale, text settings and MaxIteration. It parallels FEMCondition, but its
 * section and element-estimate rows have different shapes, so rows cannot be copied between the
 * two classes unchanged.
 */
using System;
using System.Collections.Generic;

namespace EEL
{
    public class FEMShellCondition
    {
        /// <summary>
        /// The constructor sets the lists and most settings. ReactionForceDisplay and
        /// StressVectorDisplay instead get 1.0 from their initializers, which run before this body.
        /// The counts stay 0 and RForceNo stays null until assigned.
        /// </summary>
        public FEMShellCondition()
        {
            DeformationValues = new List<ValuePair6<Double, Double, Double, Double, Double, Double>>();
            // Beam, spring and plate stresses share one twelve-double row type, so only the
            // property they sit in tells them apart.
            StressValues = new List<ValuePair12<Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double>>();
            SpringStressValues = new List<ValuePair12<Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double>>();
            PlateStressValues = new List<ValuePair12<Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double>>();
            ReactionForceValues = new List<ValuePair6<Double, Double, Double, Double, Double, Double>>();
            // Section rows here are a string and eight doubles in a ValuePair9, against a string
            // and ten doubles in FEMCondition. Element-estimate rows are an int, one string and
            // three doubles, against two strings in FEMCondition.
            SectionsValues = new List<ValuePair9<String, Double, Double, Double, Double, Double, Double, Double, Double>>();
            ElementEstimateValues = new List<ValuePair5<int, string, Double, Double, Double>>();
            MaterialEstimateValues = new List<ValuePair4<String, Double, Double, Double>>();
            // As in FEMCondition, the display factors start at 1 and auto-scale starts on.
            deformationDisplay = 1;
            stressDisplay = 1;
            deformationValueDisplay = 1;
            stressValueDisplay = 1;
            autoScale = true;
            FontSize = 9;
            DigitsNumber = 2;
            // MaxIteration starts at 2; FEMCondition has no such setting.
            MaxIteration = 2;
        }

        /// <summary>節点変位値</summary>
        public List<ValuePair6<Double, Double, Double, Double, Double, Double>> DeformationValues { get; set; }
        /// <summary>梁応力値</summary>
        public List<ValuePair12<Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double>> StressValues { get; set; }
        /// <summary>バネ応力値</summary>
        public List<ValuePair12<Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double>> SpringStressValues { get; set; }
        /// <summary>平面応力値</summary>
        public List<ValuePair12<Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double, Double>> PlateStressValues { get; set; }
        /// <summary>反力表示用値</summary>
        public List<ValuePair6<Double, Double, Double, Double, Double, Double>> ReactionForceValues { get; set; }
        /// <summary>断面算定表示用値</summary>
        public List<ValuePair9<String, Double, Double, Double, Double, Double, Double, Double, Double>> SectionsValues { get; set; }
        /// <summary>応力度表示用値</summary>
        public List<ValuePair5<int, string, Double, Double, Double>> ElementEstimateValues { get; set; }
        /// <summary>材料表示用値</summary>
        public List<ValuePair4<String, Double, Double, Double>> MaterialEstimateValues { get; set; }
        /// <summary>節点数</summary>
        public int NodeCount { get; set; }
        /// <summary>部材数</summary>
        public int ElementCount { get; set; }
        /// <summary>バネ要素数</summary>
        public int SpringElementCount { get; set; }
        /// <summary>平面応力要素</summary>
        public int MeshElementCount { get; set; }
        /// <summary>反力数</summary>
        public int RForceCount { get; set; }
        /// <summary>反力表示用番号</summary>
        public int[] RForceNo { get; set; }
        /// <summary>断面算定数</summary>
        public int SectionCount { get; set; }
        /// <summary>材料数</summary>
        public int MaterialCount { get; set; }
        /// <summary>応力度値数</summary>
        public int EstimateCount { get; set; }
        /// <summary>変形表示倍率</summary>
        public double deformationDisplay { get; set; }
        /// <summary>応力表示倍率</summary>
        public double stressDisplay { get; set; }
        /// <summary>変形図の値表示倍率</summary>
        public double deformationValueDisplay { get; set; }
        /// <summary>応力図の値表示倍率</summary>
        public double stressValueDisplay {  get; set; }
        /// <summary>自動スケール</summary>
        public bool autoScale { get; set; }
        /// <summary>文字の大きさ</summary>
        public double FontSize { get; set; }
        /// <summary>表示桁数</summary>
        public int DigitsNumber { get; set; }
        /// <summary>反復回数</summary>
        public int MaxIteration { get; set; }
        /// <summary>反力表示倍率</summary>
        public Double ReactionForceDisplay { get; set; } = 1.0;
        /// <summary>応力ベクトル表示倍率</summary>
        public Double StressVectorDisplay { get; set; } = 1.0;
    }
}
