namespace StbImporter.Member
{
    /// <remarks>  https://www.building-smart.or.jp/wp/sdapsb/stbdll_syo_3-6/#Para_type_row_span_2-1 </remarks>
    internal enum KindSlab
    {
        /// <summary>
        /// 普通スラブ
        /// </summary>
        Normal=0,
        /// <summary>
        /// キャンティスラブ
        /// </summary>
        Canti,
    }
}
