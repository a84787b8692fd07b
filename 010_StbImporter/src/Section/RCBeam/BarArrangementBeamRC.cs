/*
 * Maps an StbSecBarArrangementBeam_RC element through XmlSerializer; each initializer is the value
 * kept when its attribute or child element is absent, such as 30 for every cover depth.
 */
using System.Xml.Serialization;

namespace StbImporter.Section.RCBeam
{
    [XmlRoot("StbSecBarArrangementBeam_RC")]
    public class BarArrangementBeamRC
    {
        [XmlAttribute("depth_cover_left")]
        public double DepthCoverLeft { get; set; } = 30;

        [XmlAttribute("depth_cover_right")]
        public double DepthCoverRight { get; set; } = 30;

        [XmlAttribute("depth_cover_top")]
        public double DepthCoverTop { get; set; } = 30;

        [XmlAttribute("depth_cover_bottom")]
        public double DepthCoverBottom { get; set; } = 30;

        [XmlElement("StbSecBarBeam_RC_Same")]
        public BarBeamRCSame BarBeamRCSame { get; set; } = new BarBeamRCSame();
    }
}
