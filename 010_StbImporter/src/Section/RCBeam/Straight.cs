/*
 * Reads a straight RC beam section from one XML element and flattens its shape and bar layout into
 * the ten-entry Params list. Id and name are required; guid, floor, beam kind, the three flags and
 * concrete strength are optional. Width and depth come from StbSecFigureBeam_RC then
 * StbSecBeam_RC_Straight and must exist; the bar arrangement is deserialized when present and
 * otherwise taken from the class defaults.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace StbImporter.Section.RCBeam
{
    internal class Straight : IRCBeam
    {
        /// <inheritdoc/>
        public int ID { get; }

        /// <inheritdoc/>
        public string GUID { get; }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string Floor { get; }

        /// <inheritdoc/>
        public IReadOnlyList<double> Params { get; }

        public string KindBeam { get; } = "GIRDER";


        public bool IsFoundation { get; } = false;

        public bool IsCanti { get; } = false;

        public bool IsOutin { get; } = false;

        /// <inheritdoc/>
        public string StrengthConcrete { get; } = "Fc";

        /// <inheritdoc/>
        public RCBeamCategory Type { get; } = RCBeamCategory.Straight;

        /// <inheritdoc/>
        public string ShapeText { get; } = "RC_Beam";

        /// <inheritdoc/>
        public SectionCategory SectionCategory { get; } = SectionCategory.RCBeam;

        public Straight(XElement xElement)
        {
            this.ID = int.Parse(xElement.Attribute("id").Value);
            this.Name = xElement.Attribute("name").Value;
            this.GUID = xElement.Attribute("guid")?.Value ?? string.Empty;
            this.Floor = xElement.Attribute("floor")?.Value ?? string.Empty;

            this.KindBeam = xElement.Attribute("kind_beam")?.Value ?? "GIRDER";

            // Absent flags read as false; a present flag must be "true" or "false" in any letter
            // case, or bool.Parse throws.
            this.IsFoundation = xElement.Attribute("isFoundation") != null ? bool.Parse(xElement.Attribute("isFoundation").Value) : false;
            this.IsCanti = xElement.Attribute("isCanti") != null ? bool.Parse(xElement.Attribute("isCanti").Value) : false;
            this.IsOutin = xElement.Attribute("isOutin") != null ? bool.Parse(xElement.Attribute("isOutin").Value) : false;

            this.StrengthConcrete = xElement.Attribute("strength_concrete")?.Value ?? "Fc";

            var barArrangeRC = new BarArrangementBeamRC();
            if (xElement.Element(XmlUtil.STBNameSpace + "StbSecBarArrangementBeam_RC") != null)
            {
                // Passing the STB namespace as the default namespace lets the unqualified mappings
                // in BarArrangementBeamRC match the namespaced elements.
                var serializer = new XmlSerializer(typeof(BarArrangementBeamRC), XmlUtil.STBNameSpace.ToString());
                barArrangeRC = (BarArrangementBeamRC)serializer.Deserialize(xElement.Element(XmlUtil.STBNameSpace + "StbSecBarArrangementBeam_RC").CreateReader());
            }

            // Fixed at ten entries read by position: 0 width, 1 depth, 2 top cover, 3 to 6 the top
            // first, top second, bottom first and bottom second bar counts, 7 main bar size, 8
            // stirrup size, 9 stirrup pitch.
            var params_ = Enumerable.Repeat(0d, 10).ToList();

            params_[0] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureBeam_RC").Element(XmlUtil.STBNameSpace + "StbSecBeam_RC_Straight").Attribute("width").Value, CultureInfo.InvariantCulture);
            params_[1] = double.Parse(xElement.Element(XmlUtil.STBNameSpace + "StbSecFigureBeam_RC").Element(XmlUtil.STBNameSpace + "StbSecBeam_RC_Straight").Attribute("depth").Value, CultureInfo.InvariantCulture);
            // Only the top cover goes into Params; the left, right and bottom covers are not
            // stored.
            params_[2] = barArrangeRC.DepthCoverTop;
            // With no bar arrangement element, entries 2 to 9 become 30, 2, 0, 2, 0, 10, 10 and
            // 200.
            params_[3] = barArrangeRC.BarBeamRCSame.NMainTop1st;
            params_[4] = barArrangeRC.BarBeamRCSame.NMainTop2nd;
            params_[5] = barArrangeRC.BarBeamRCSame.NMainBottom1st;
            params_[6] = barArrangeRC.BarBeamRCSame.NMainBottom2nd;
            params_[7] = barArrangeRC.BarBeamRCSame.GetDMainByNumeric();
            params_[8] = barArrangeRC.BarBeamRCSame.GetDStirrupByNumeric();
            params_[9] = barArrangeRC.BarBeamRCSame.PitchStirrup;
            this.Params = params_;
        }
    }
}
