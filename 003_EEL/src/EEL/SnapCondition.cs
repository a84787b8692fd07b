/*
 * Holds deformation, stress and section rows, plus element and material estimate rows, each as a
 * list of pair structs, along with separate counts and display settings. The constructor creates
 * the five lists empty and sets the four display scale factors to 1.0. It also turns autoScale on
 * and sets FontSize to 9.0 and DigitsNumber to 2. No count is set there, so all counts start at 0.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.NodeInCode;
using System.Collections.Generic;

namespace EEL
{
    public class SnapCondition
    {
        public SnapCondition()
        {
            // Deformation rows use Pair6 with six doubles, and stress rows use Pair12 with twelve
            // doubles. These types differ from ValuePair6 and ValuePair12 even though the layouts
            // match, so rows move between such lists only by copying field by field.
            this.DeformationValues = new List<Pair6<double, double, double, double, double, double>>();
            this.StressValues = new List<Pair12<double, double, double, double, double, double, double, double, double, double, double, double>>();
            this.SectionsValues = new List<ValuePair9<string, double, double, double, double, double, double, double, double>>();
            this.ElementEstimateValues = new List<ValuePair5<int, string, double, double, double>>();
            this.MaterialEstimateValues = new List<ValuePair4<string, double, double, double>>();

            this.deformationDisplay = 1.0;
            this.stressDisplay = 1.0;
            this.deformationValueDisplay = 1.0;
            this.stressValueDisplay = 1.0;
            this.autoScale = true;
            this.FontSize = 9.0;
            this.DigitsNumber = 2;
        }

        public List<Pair6<double, double, double, double, double, double>> DeformationValues { get; set; }
        public List<Pair12<double, double, double, double, double, double, double, double, double, double, double, double>> StressValues { get; set; }
        public List<ValuePair9<string, double, double, double, double, double, double, double, double>> SectionsValues { get; set; }
        public List<ValuePair5<int, string, double, double, double>> ElementEstimateValues { get; set; }
        public List<ValuePair4<string, double, double, double>> MaterialEstimateValues { get; set; }

        /// <summary>
        /// Each count is separate from its list. Nothing here ties a count to the length of a list,
        /// so code that fills the lists must set the counts itself.
        /// </summary>
        public int NodeCount { get; set; }
        public int ElementCount { get; set; }
        public int SectionCount { get; set; }
        public int MaterialCount { get; set; }
        public int EstimateCount { get; set; }
 
        /// <summary>
        /// The four display factors start at 1.0. A factor of 1.0 leaves any value it multiplies
        /// unchanged.
        /// </summary>
        public double deformationDisplay { get; set; }
        public double stressDisplay { get; set; }
        public double deformationValueDisplay { get; set; }
        public double stressValueDisplay { get; set; }
        public bool autoScale { get; set; }
        public double FontSize { get; set; }
        public int DigitsNumber { get; set; }
    }
}
