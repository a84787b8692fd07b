namespace StbImporter.Model
{
    /// <summary>
    /// Starts at 0 and follows the declaration order, so Other is 7.
    /// </summary>
    public enum NodeKind 
    { 
        /// <summary>
        /// 梁上
        /// </summary>
        Girder = 0,

        /// <summary>
        /// 小梁上
        /// </summary>
        Beam, 

        /// <summary>
        /// 柱上　
        /// </summary>
        Column, 

        /// <summary>
        /// 間柱上　
        /// </summary>
        Post, 

        /// <summary>
        /// 通り芯
        /// </summary>
        Grid,

        /// <summary>
        /// ｷｬﾝﾃｨ端点
        /// </summary>
        Canti, 

        /// <summary>
        /// スラブ境界点
        /// </summary>
        Slab, 

        /// <summary>
        /// その他
        /// </summary>
        Other 
    }
}
