namespace StbImporter.Member
{
    /// <summary>
    /// Numbering starts at 0 and follows the declaration order. Stored or compared integer values
    /// depend on this order.
    /// </summary>
    internal enum MemberCategory
    {
        /// <summary>
        /// 柱
        /// </summary>
        Column = 0,

        /// <summary>
        /// 間柱
        /// </summary>
        Post,

        /// <summary>
        /// 梁
        /// </summary>
        Girder,

        /// <summary>
        /// 小梁
        /// </summary>
        Beam,

        /// <summary>
        /// ブレース
        /// </summary>
        Brace,

        /// <summary>
        /// スラブ
        /// </summary>
        Slab,

        /// <summary>
        /// 壁
        /// </summary>
        Wall,

        /// <summary>
        /// 開口
        /// </summary>
        Open,

        /// <summary>
        /// 独立フーチング
        /// </summary>
        Footing,

        /// <summary>
        /// 連続フーチング
        /// </summary>
        StripFooting,

        /// <summary>
        /// 杭
        /// </summary>
        Pile,

        /// <summary>
        /// 基礎柱
        /// </summary>
        FoundationColumn,

        /// <summary>
        /// パラペット
        /// </summary>
        Parapet
    }

}
