/*
 * XML-serialization model for an RC column's bar arrangement. It reads four cover depths and one
 * nested same-bar element. Each one has a default, so a missing attribute or child still yields
 * usable values.
 */
using System.Xml.Serialization;

namespace StbImporter.Section.RCColumn
{
    [XmlRoot("StbSecBarArrangementColumn_RC")]
    public class BarArrangementColumnRC
    {

        [XmlAttribute("depth_cover_start_X")]
        public double DepthCoverStartX { get; set; } = 30d;

        [XmlAttribute("depth_cover_end_X")]
        public double DepthCoverEndX { get; set; } = 30d;


        [XmlAttribute("depth_cover_start_Y")]
        public double DepthCoverStartY { get; set; } = 30d;

        [XmlAttribute("depth_cover_end_Y")]
        public double DepthCoverEndY { get; set; } = 30d;

        [XmlElement("StbSecBarColumn_RC_RectSame")]
        public BarColumnRCRectSame BarColumnRCRectSame { get; set; } = new BarColumnRCRectSame();
    }
}
