namespace StbImporter.Member
{
    /// <summary>
    /// Numbering starts at 1, so default(KindWall) is 0, which is not a named value.
    /// </summary>
    internal enum KindWall
    {
        /// <summary>
        /// 普通壁
        /// </summary>
        Normal= 1,

        /// <summary>
        /// 面内方向抵抗あり(方杖付きなど)
        /// </summary>
        Shear,

    }
}
