namespace StbImporter.Section
{
    /// <summary>
    /// The numbers 0 and 1 are set explicitly to match Column and Post.
    /// </summary>
    enum KindColumn
    {
        /// <summary>
        /// 柱 column
        /// </summary>
        Column = 0,

        /// <summary>
        /// 間柱 post
        /// </summary>
        Post = 1,
    }
}
