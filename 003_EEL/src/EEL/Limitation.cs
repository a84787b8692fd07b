namespace EEL
{
    /// <summary>
    /// Upper limits on element counts for beam and shell models.
    /// </summary>
    public class Limitation
    {
        /// <summary>
        /// ビーム要素の最大数
        /// </summary>
        public const int MaxBeamElementCount = 20;

        /// <summary>
        /// シェル要素の最大数
        /// </summary>
        public const int MaxShellElementCount = 50;
    }
}
