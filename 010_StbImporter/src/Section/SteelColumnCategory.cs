/*
 * Steel column layouts returned by ISteelColumn.SteelColumnCategory, numbered from zero.
 */
namespace StbImporter.Section
{
    public enum SteelColumnCategory
    {
        //柱脚なし
        ColumnSame = 0,
        ColumnNotSame,
        ColumnThreeTypes,

        //柱脚あり
        BaseProduct,
        BasePlate,
        BaseAnchor,
        BaseRib
    }
}
