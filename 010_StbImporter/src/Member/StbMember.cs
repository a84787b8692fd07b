/*
 * Gathers every member type under one StbMembers XML element into typed read-only lists. The
 * constructor looks up each optional container element, such as StbColumns or StbSlabs. When a
 * container is present, it builds one object per matching child by passing the child to that
 * type's constructor. Lists start empty and are replaced only for containers that exist, so an
 * absent section yields an empty list, never null. GetLineMember then joins girders and beams into
 * one ILineMember list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Member
{
    /// <summary>
    ///     StbMemberクラス
    /// </summary>
    class StbMember
    {
        /// <summary>
        ///     柱
        /// </summary>
        public IReadOnlyList<Column> Columns { get; private set; } = new List<Column>();

        /// <summary>
        ///     大梁
        /// </summary>
        public IReadOnlyList<Girder> Girders { get; private set; } = new List<Girder>();

        /// <summary>
        ///     小梁
        /// </summary>
        public IReadOnlyList<Beam> Beams { get; private set; } = new List<Beam>();

        /// <summary>
        ///     筋かい
        /// </summary>
        public IReadOnlyList<Brace> Braces { get; private set; } = new List<Brace>();

        /// <summary>
        ///     床
        /// </summary>
        public IReadOnlyList<Slab> Slabs { get; private set; } = new List<Slab>();

        /// <summary>
        ///     壁
        /// </summary>
        public IReadOnlyList<Wall> Walls { get; private set; } = new List<Wall>();

        /// <summary>
        ///     杭
        /// </summary>
        public IReadOnlyList<Pile> Piles { get; private set; } = new List<Pile>();

        /// <summary>
        ///     布基礎
        /// </summary>
        public IReadOnlyList<Footing> Footings { get; private set; } = new List<Footing>();

        /// <summary>
        ///     独立フーチング
        /// </summary>
        public IReadOnlyList<FoundationColumn> FoundationColumns { get; private set; } = new List<FoundationColumn>();

        /// <summary>
        ///     開口
        /// </summary>
        public IReadOnlyList<Open> Opens { get; private set; } = new List<Open>();

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="xMembers"></param>
        public StbMember(XElement xMembers)
        {
            // Element names are qualified with XmlUtil.STBNameSpace. A container or child written
            // without that namespace is not matched, and its list stays empty.
            var xColumns = xMembers.Element(XmlUtil.STBNameSpace + "StbColumns");
            // ToList runs each member constructor at once. A malformed child therefore throws from
            // this constructor, and no partly filled StbMember is returned.
            if (xColumns != null)
                Columns = xColumns
                    .Elements(XmlUtil.STBNameSpace + "StbColumn")
                    .Select(x => new Column(x))
                    .ToList();

            // Only direct children with the exact child name are taken. Other elements inside a
            // container are ignored.
            var xGirders = xMembers.Element(XmlUtil.STBNameSpace + "StbGirders");
            if (xGirders != null)
                Girders = xGirders
                    .Elements(XmlUtil.STBNameSpace + "StbGirder")
                    .Select(x => new Girder(x))
                    .ToList();

            var xBeams = xMembers.Element(XmlUtil.STBNameSpace + "StbBeams");
            if (xBeams != null)
                Beams = xBeams
                    .Elements(XmlUtil.STBNameSpace + "StbBeam")
                    .Select(x => new Beam(x))
                    .ToList();

            var xBraces = xMembers.Element(XmlUtil.STBNameSpace + "StbBraces");
            if (xBraces != null)
                Braces = xBraces
                    .Elements(XmlUtil.STBNameSpace + "StbBrace")
                    .Select(x => new Brace(x))
                    .ToList();

            // Slab construction also reads nested node-order and offset elements, so one slab with
            // a bad StbNodeIdOrder makes the whole construction fail.
            var xSlabs = xMembers.Element(XmlUtil.STBNameSpace + "StbSlabs");
            if (xSlabs != null)
                Slabs = xSlabs
                    .Elements(XmlUtil.STBNameSpace + "StbSlab")
                    .Select(x => new Slab(x))
                    .ToList();

            var xWalls = xMembers.Element(XmlUtil.STBNameSpace + "StbWalls");
            if (xWalls != null)
                Walls = xWalls
                    .Elements(XmlUtil.STBNameSpace + "StbWall")
                    .Select(x => new Wall(x))
                    .ToList();

            var xPiles = xMembers.Element(XmlUtil.STBNameSpace + "StbPiles");
            if (xPiles != null)
                Piles = xPiles
                    .Elements(XmlUtil.STBNameSpace + "StbPile")
                    .Select(x => new Pile(x))
                    .ToList();

            // A container that is present but has no matching children produces a new empty list,
            // the same result as an absent container.
            var xFootings = xMembers.Element(XmlUtil.STBNameSpace + "StbFootings");
            if (xFootings != null)
                Footings = xFootings.Elements(XmlUtil.STBNameSpace + "StbFooting")
                    .Select(x => new Footing(x))
                    .ToList();

            var xFoundationColumns = xMembers.Element(XmlUtil.STBNameSpace + "StbFoundationColumns");
            if (xFoundationColumns != null)
                FoundationColumns = xFoundationColumns.Elements(XmlUtil.STBNameSpace + "StbFoundationColumn")
                    .Select(x => new FoundationColumn(x))
                    .ToList();

            // Each block fills only its own list, so the order of the blocks does not change the
            // result.
            var xOpens = xMembers.Element(XmlUtil.STBNameSpace + "StbOpens");
            if (xOpens != null)
                Opens = xOpens
                    .Elements(XmlUtil.STBNameSpace + "StbOpen")
                    .Select(x => new Open(x))
                    .ToList();
        }


        /// <summary>
        ///     梁と大梁をILineMemberとして返す
        /// </summary>
        public List<ILineMember> GetLineMember()
        {
            // A new list is built on each call, so changing it never affects Girders or Beams.
            // Girders come first, then beams, each in file order. For example, 3 girders and 2
            // beams give 5 entries, with the girders at indices 0 to 2. Columns are not added,
            // even though Column implements ILineMember.
            var members = new List<ILineMember>();
            members.AddRange(Girders);
            members.AddRange(Beams);
            return members;
        }
    }
}
