namespace StbImporter.Member
{
    /// <summary>
    /// Starts at 1: Both=1, Top=2, Bottom=3. A value of 0 is undefined.
    /// </summary>
    internal enum SlabTypeHaunch
    {
        /// <summary>
        /// 両面共に肥大化する
        /// </summary>
        Both = 1,

        /// <summary>
        ///  上端が肥大化する
        /// </summary>
        Top,

        /// <summary>
        ///  下端が肥大化する
        /// </summary>
        Bottom
    }
}
