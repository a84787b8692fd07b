namespace StbImporter.Member
{
    /// <summary>
    /// The first value is explicitly 0, so the others follow as 1 and 2.
    /// </summary>
    internal enum KindLayout
    {
        /// <summary>
        /// 梁伏せ
        /// </summary>
        OnGirder = 0,

        /// <summary>
        /// 梁掛け
        /// </summary>
        OnBeam,

        /// <summary>
        /// スラブ間
        /// </summary>
        OnSlab,
    }
}
