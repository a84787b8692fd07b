/*
 * Builds a read-only RC wall record from one STB wall XML element. The constructor reads the
 * required attributes and the optional guid and kind_wall attributes, then reads three child
 * elements: the node order, the per-node offsets and the opening ids. GetKindLayout maps the
 * layout text, and the inherited GetKindStructure maps the structure text. The thickness, slit,
 * outer-edge and PC flags are never assigned by the constructor, so they keep their default
 * values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Member
{
    class Wall : AbstractMember, IPlateMember
    {
        public int ID { get; }

        public string GUID { get; }

        public string Name { get; }

        public int StartNodeID { get; }

        public int EndNodeID { get; }

        public double Rotate { get; }

        public int IDSection { get; }

        public IReadOnlyList<int> NodeIdOrder { get; }

        public IReadOnlyList<Offset> Offsets { get; }

        /// <summary>
        /// The constructor overwrites this RC default with the parsed kind_structure value, so the
        /// default holds only until that assignment runs.
        /// </summary>
        public KindStructure KindStructure { get; } = KindStructure.RC;

        public MemberCategory Category { get; } = MemberCategory.Wall;

        // 表示位置
        public KindLayout KindLayout { get; private set; }

        // 右厚増減分
        public double ThicknessAddRight { get; private set; }

        // 左厚増減分
        public double ThicknessAddLeft { get; private set; }

        // 壁の種類
        public KindWall KindWall { get; private set; }

        // 上スリット
        public double SlitUpper { get; private set; }

        // 下スリット
        public double SlitBottom { get; private set; }

        // 右スリット
        public double SlitRight { get; private set; }

        // 左スリット
        public double SlitLeft { get; private set; }

        // 開口の外周部
        public WallTypeOutSide TypeOutSide { get; private set; }

        // PC合成壁
        public bool IsPress { get; private set; }

        // 開口
        public IReadOnlyList<int> OpenID { get; }

        public Wall(XElement xElement)
        {
            // The id, name, id_section, kind_layout and kind_structure attributes are required: a
            // missing one makes .Value throw on null, and non-numeric text makes int.Parse throw.
            this.ID = int.Parse(xElement.Attribute("id").Value);

            this.Name = xElement.Attribute("name").Value;

            this.IDSection = int.Parse(xElement.Attribute("id_section").Value);

            this.KindLayout = this.GetKindLayout(xElement.Attribute("kind_layout").Value);

            this.KindStructure = this.GetKindStructure(xElement.Attribute("kind_structure").Value);

            // The guid attribute is optional, and when it is absent GUID is an empty string.
            this.GUID = xElement.Attribute("guid")?.Value ?? string.Empty;

            // When kind_wall is absent, KindWall keeps its enum default, and any value other than
            // exactly "WALL_NORMAL" becomes Shear.
            var kindWall = xElement.Attribute("kind_wall");

            if (kindWall != null)
            {
                if (kindWall.Value == "WALL_NORMAL")
                {
                    this.KindWall = KindWall.Normal;
                }
                else
                {
                    this.KindWall = KindWall.Shear;
                }
            }

            // StbNodeIdOrder
            {
                // StbNodeIdOrder is required, because a missing element makes .Value throw.
                var temp = xElement.Element(XmlUtil.STBNameSpace + "StbNodeIdOrder").Value;

                // The text is split on single spaces, so "1 2 3" gives [1, 2, 3], but doubled,
                // leading or trailing spaces leave empty entries that make int.Parse throw.
                this.NodeIdOrder = temp.Split(' ').Select(x => int.Parse(x)).ToList();
            }

            // StbWallOffset
            if (xElement.Element(XmlUtil.STBNameSpace + "StbWallOffsetList") != null)
            {
                // Offsets stays null when StbWallOffsetList is absent, unlike OpenID, which is
                // always a list.
                var list = new List<Offset>();

                var xoffsets = xElement.Element(XmlUtil.STBNameSpace + "StbWallOffsetList").Elements(XmlUtil.STBNameSpace + "StbWallOffset").ToList();

                for (var i = 0; i < xoffsets.Count; i++)
                {
                    var temp = xoffsets[i];

                    // Each offset is keyed by its id_node and kept in document order, and
                    // duplicate node ids are not merged.
                    var id = int.Parse(temp.Attribute("id_node").Value);
                    // double.Parse uses the invariant culture, so values written like "12.5"
                    // read the same under any locale.
                    var x = double.Parse(temp.Attribute("offset_X").Value, CultureInfo.InvariantCulture);
                    var y = double.Parse(temp.Attribute("offset_Y").Value, CultureInfo.InvariantCulture);
                    var z = double.Parse(temp.Attribute("offset_Z").Value, CultureInfo.InvariantCulture);

                    list.Add(new Offset(id, x, y, z));
                }

                this.Offsets = list;
            }

            // OpenIdList
            {
                // OpenID is never null and is empty when StbOpenIdList is missing or has no
                // StbOpenId children.
                var list = new List<int>();

                if (xElement.Element(XmlUtil.STBNameSpace + "StbOpenIdList") != null)
                {
                    var xOpenIdList = xElement.Element(XmlUtil.STBNameSpace + "StbOpenIdList").Elements(XmlUtil.STBNameSpace + "StbOpenId").ToList();

                    for (var i = 0; i < xOpenIdList.Count; i++)
                    {
                        list.Add(int.Parse(xOpenIdList[i].Attribute("id").Value));
                    }
                }

                this.OpenID = list;
            }
        }

        /// <summary>
        /// Only "ON_BEAM" and "ON_SLAB" get their own values, so "ON_GIRDER" and any unmatched
        /// text, such as "on_beam", fall through to OnGirder.
        /// </summary>
        KindLayout GetKindLayout(string kind_layout)
        {
            switch (kind_layout)
            {
                case "ON_BEAM":
                    return KindLayout.OnBeam;
                case "ON_SLAB":
                    return KindLayout.OnSlab;
                case "ON_GIRDER":
                default:
                    return KindLayout.OnGirder;
            }
        }
    }
}
