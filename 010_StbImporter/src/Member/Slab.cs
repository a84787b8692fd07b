/*
 * Builds an immutable slab record from one StbSlab XML element. The scalar attributes are parsed
 * first. The StbNodeIdOrder child then gives the ordered node ids, and an optional
 * StbSlabOffsetList gives per-node offsets as Offset objects. Three private switch helpers turn
 * the kind_slab, direction_load and type_haunch strings into enums, and each falls back to a
 * default for unknown text. The structure kind goes through GetKindStructure from AbstractMember.
 * StbMember creates one Slab for each StbSlab element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Member
{
    /// <summary>
    ///     Slabクラス
    /// </summary>
    class Slab : AbstractMember, IPlateMember
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public MemberCategory Category { get; } = MemberCategory.Slab;

        public int IDSection { get; }

        public KindStructure KindStructure { get; }

        public double ThicknessAddTop { get; private set; } = 0;

        public double ThicknessAddBottom { get; private set; } = 0;


        //床組条件
        public SlabLoadDirection DirectionLoad { get; private set; } = SlabLoadDirection.OneWay;

        public double AngleLoad { get; private set; } = 0;

        public double AngleMainBarDirection { get; private set; } = 0;

        public bool IsFoundation { get; private set; } = false;

        public SlabTypeHaunch TypeHaunch { get; private set; } = SlabTypeHaunch.Both;


        public int StartNodeID { get; }

        public int EndNodeID { get; }

        public IReadOnlyList<int> NodeIdOrder { get; }

        public double Rotate { get; } = 0;

        /// <summary>
        /// Offsets is assigned only inside the StbSlabOffsetList branch, so it is null, not an
        /// empty list, when that child is absent.
        /// </summary>
        public IReadOnlyList<Offset> Offsets { get; }

        public KindSlab KindSlab { get; private set; } = KindSlab.Normal;

        public Slab(XElement xElement)
        {
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            IDSection = int.Parse(xElement.Attribute("id_section").Value);
            KindStructure = GetKindStructure(xElement.Attribute("kind_structure").Value);
            // Unlike in Girder, isFoundation is required here. A missing attribute throws
            // NullReferenceException, and any text other than true or false (in any case) throws
            // FormatException.
            IsFoundation = bool.Parse(xElement.Attribute("isFoundation").Value);

            KindSlab = xElement.Attribute("kind_slab") != null
                ? GetKindSlab(xElement.Attribute("kind_slab").Value)
                : KindSlab.Normal;

            GUID = xElement.Attribute("guid")?.Value ?? string.Empty;

            ThicknessAddTop = xElement.Attribute("thickness_add_top") != null
                ? double.Parse(xElement.Attribute("thickness_add_top").Value, CultureInfo.InvariantCulture)
                : 0;

            ThicknessAddBottom = xElement.Attribute("thickness_add_bottom") != null
                ? double.Parse(xElement.Attribute("thickness_add_bottom").Value, CultureInfo.InvariantCulture)
                : 0;

            // When direction_load is absent, the result is TwoWay, which replaces the OneWay
            // initializer. Text that is present maps through GetSlabLoadDirection.
            DirectionLoad = xElement.Attribute("direction_load") != null
                ? GetSlabLoadDirection(xElement.Attribute("direction_load").Value)
                : SlabLoadDirection.TwoWay;

            AngleLoad = xElement.Attribute("angle_load") != null
                ? double.Parse(xElement.Attribute("angle_load").Value, CultureInfo.InvariantCulture)
                : 0;

            AngleMainBarDirection = xElement.Attribute("angle_main_bar_direction") != null
                ? double.Parse(xElement.Attribute("angle_main_bar_direction").Value, CultureInfo.InvariantCulture)
                : 0;

            TypeHaunch = xElement.Attribute("type_haunch") != null
                ? GetSlabTypeHaunch(xElement.Attribute("type_haunch").Value)
                : SlabTypeHaunch.Both;

            // The StbNodeIdOrder child is required. If it is missing, Element returns null and
            // .Value throws.
            var ids = xElement.Element(XmlUtil.STBNameSpace + "StbNodeIdOrder").Value;
            // The string is split on single spaces and file order is kept: "1 2 3 4" gives [1, 2,
            // 3, 4]. A doubled, leading or trailing space leaves an empty entry that int.Parse
            // rejects with FormatException.
            NodeIdOrder = ids.Split(' ').Select(x => int.Parse(x)).ToList();

            if (xElement.Element(XmlUtil.STBNameSpace + "StbSlabOffsetList") != null)
            {
                var xOffsets = new List<Offset>();
                var xOffset = xElement.Element(XmlUtil.STBNameSpace + "StbSlabOffsetList")
                    .Elements(XmlUtil.STBNameSpace + "StbSlabOffset").ToList();

                // Every StbSlabOffset must carry id_node and all three offsets, because no
                // defaults apply here and one missing attribute throws. Entries keep file order
                // and are not checked against NodeIdOrder.
                for (var j = 0; j < xOffset.Count; j++)
                {
                    var xEle = xOffset[j];
                    var id = int.Parse(xEle.Attribute("id_node").Value);
                    var x = double.Parse(xEle.Attribute("offset_X").Value, CultureInfo.InvariantCulture);
                    var y = double.Parse(xEle.Attribute("offset_Y").Value, CultureInfo.InvariantCulture);
                    var z = double.Parse(xEle.Attribute("offset_Z").Value, CultureInfo.InvariantCulture);
                    var xOffst = new Offset(id, x, y, z);
                    xOffsets.Add(xOffst);
                }

                Offsets = xOffsets;
            }
        }


        /// <summary>
        /// The match is case-sensitive: only exact "CANTI" gives Canti, while "canti" or any other
        /// text gives Normal.
        /// </summary>
        private KindSlab GetKindSlab(string kind_slab)
        {
            switch ((kind_slab))
            {
                case ("CANTI"):
                    return KindSlab.Canti;
                default:
                    return KindSlab.Normal;
            }
        }

        /// <summary>
        /// Only exact "1WAY" gives OneWay. Every other string, including "1way", gives TwoWay.
        /// </summary>
        private SlabLoadDirection GetSlabLoadDirection(string direction_load)
        {
            switch ((direction_load))
            {
                case ("1WAY"):
                    return SlabLoadDirection.OneWay;

                default:
                    return SlabLoadDirection.TwoWay;
            }
        }

        /// <summary>
        /// Exact "TOP" or "BOTTOM" selects that one side. Anything else, lowercase included, gives
        /// Both, the same result as an absent attribute.
        /// </summary>
        private SlabTypeHaunch GetSlabTypeHaunch(string type_haunch)
        {
            switch ((type_haunch))
            {
                case ("TOP"):
                    return SlabTypeHaunch.Top;

                case ("BOTTOM"):
                    return SlabTypeHaunch.Bottom;

                default:
                    return SlabTypeHaunch.Both;
            }
        }
    }
}
