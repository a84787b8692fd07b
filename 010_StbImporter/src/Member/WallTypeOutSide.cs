namespace StbImporter.Member
{
    /// <summary>
    /// The sign gives the side: -1 is the inner side and +1 the outer side. 0 has no name.
    /// </summary>
    internal enum WallTypeOutSide
    {
        /// <summary>
        /// (-)内側
        /// </summary>
        Minus = -1,

        /// <summary>
        ///  (+)外側
        /// </summary>
        Plus = 1
    }
}
