/*
 * Holds the main-bar and band-bar layout for a rectangular RC column, filled by XmlSerializer from
 * attributes, with a default for any that are missing. The two helpers turn bar designations into
 * integers for numeric section parameters.
 */
using System;
using System.Xml.Serialization;

namespace StbImporter.Section.RCColumn
{
    [XmlRoot("StbSecBarColumn_RC_RectSame", Namespace = "https://www.building-smart.or.jp/dl")]
    public class BarColumnRCRectSame
    {

        [XmlAttribute("D_main")]
        public string DMain { get; set; } = "D10";


        [XmlAttribute("D_band")]
        public string DBand { get; set; } = "D10";


        [XmlAttribute("N_main_X_1st")]
        public int NMainX1st { get; set; } = 2;

        [XmlAttribute("N_main_Y_1st")]
        public int NMainY1st { get; set; } = 2;

        [XmlAttribute("N_main_total")]
        public int NMainTotal { get; set; } = 4;


        [XmlAttribute("pitch_band")]
        public double PitchBand { get; set; } = 200;


        [XmlAttribute("N_band_direction_X")]
        public int NBandDirectionX { get; set; } = 2;


        [XmlAttribute("N_band_direction_Y")]
        public int NBandDirectionY { get; set; } = 2;

        public int GetDMainByNumeric()
        {
            try
            {
                // Takes the text after the first 'D', so "D25" splits into "" and "25" and gives
                // 25. A value with no 'D', only "D", or null falls into the catch and returns 10.
                return Convert.ToInt32(this.DMain.Split('D')[1]);
            }
            catch
            {
                return 10;
            }
        }
        
        public int GetDStirrupByNumeric()
        {
            try
            {
                // Same parsing as the main-bar helper, applied to the band designation.
                return Convert.ToInt32(this.DBand.Split('D')[1]);
            }
            catch
            {
                return 10;
            }
        }

    }
}
