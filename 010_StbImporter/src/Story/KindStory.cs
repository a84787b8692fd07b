namespace StbImporter.Story
{
    /// <summary>
    /// 階の種類
    /// </summary>
    enum KindStory
    {
        /// <summary>
        /// 一般階
        /// </summary>
        General = 0,
        /// <summary>
        /// 地下階
        /// </summary>
        Basement = 1,
        /// <summary>
        /// 屋上階
        /// </summary>
        Roof = 2,
        /// <summary>
        /// 塔屋階
        /// </summary>
        PentHouse = 3,
        /// <summary>
        ///免震階
        /// </summary>
        Isolation = 4,
        /// <summary>
        /// 従地下階 
        /// </summary>
        Dependence = 5

    }
}
