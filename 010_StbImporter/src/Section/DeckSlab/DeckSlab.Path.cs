namespace StbImporter.Section.DeckSlab
{
    /// <summary>
    /// Flat is 0 and Composite is 1.
    /// </summary>
    enum ProductType
    {
        /// <summary>
        /// フラットデッキ
        /// </summary>
        Flat = 0,

        /// <summary>
        /// コンポジットデッキ
        /// </summary>
        Composite

    }
}
