/*
 * Holds the uniform bar layout of an RC beam as read by XmlSerializer, with the initializers
 * acting as defaults for absent attributes, and turns the bar size text into a number.
 */
using System;
using System.Xml.Serialization;

namespace StbImporter.Section.RCBeam
{
    [XmlRoot("StbSecBarBeam_RC_Same", Namespace = "https://www.building-smart.or.jp/dl")]
    public class BarBeamRCSame
    {
        [XmlAttribute("D_main")]
        public string DMain { get; set; } = "D10";

        [XmlAttribute("D_stirrup")]
        public string DStirrup { get; set; } = "D10";

        [XmlAttribute("N_main_top_1st")]
        public int NMainTop1st { get; set; } = 2;

        [XmlAttribute("N_main_top_2nd")]
        public int NMainTop2nd { get; set; } = 0;

        [XmlAttribute("N_main_bottom_1st")]
        public int NMainBottom1st { get; set; } = 2;

        [XmlAttribute("N_main_bottom_2nd")]
        public int NMainBottom2nd { get; set; } = 0;

        [XmlAttribute("N_stirrup")]
        public int NStirrup { get; set; } = 2;

        [XmlAttribute("pitch_stirrup")]
        public double PitchStirrup { get; set; } = 200;

        public int GetDMainByNumeric()
        {
            try
            {
                // "D13" splits on 'D' into "" and "13", giving 13; text without a D such as "13",
                // a null value, or "D13.5" throws and is caught.
                return Convert.ToInt32(this.DMain.Split('D')[1]);
            }
            catch
            {
                // 10 matches the default text "D10".
                return 10;
            }
        }

        public int GetDStirrupByNumeric()
        {
            try
            {
                // Same parsing and fallback as GetDMainByNumeric, applied to the stirrup size.
                return Convert.ToInt32(this.DStirrup.Split('D')[1]);
            }
            catch
            {
                return 10;
            }
        }
    }
}
