namespace StbImporter.Member
{
    /// <summary>
    /// The numeric values follow the declaration order from 0, so inserting a member in the middle
    /// shifts the later ones.
    /// </summary>
    internal enum KindStructure
    {
        /// <summary>
        /// RC
        /// </summary>
        RC = 0,

        /// <summary>
        /// S
        /// </summary>
        S,

        /// <summary>
        /// SRC
        /// </summary>
        SRC,

        /// <summary>
        /// CFT
        /// </summary>
        CFT,

        /// <summary>
        /// デッキスラブ
        /// </summary>
        DECK,

        /// <summary>
        /// プレキャスト
        /// </summary>
        PRECAST ,

        /// <summary>
        /// コンポジット
        /// </summary>
        PC 
    }
}
