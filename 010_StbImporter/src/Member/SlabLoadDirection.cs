namespace StbImporter.Member
{
    /// <summary>
    /// Starts at 1, so a zero default is not a defined direction.
    /// </summary>
    internal enum SlabLoadDirection
    {
        /// <summary>
        /// 1㎡あたり荷重配分方向(一方向)
        /// </summary>
        OneWay = 1,

        /// <summary>
        /// 支配面積(二方向)
        /// </summary>
        TwoWay,
    }
}
