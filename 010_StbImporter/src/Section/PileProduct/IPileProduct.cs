/*
 * Ready-made pile products report order, maker, code, length, kind, category and repD and repT
 * values, and get concrete strength through IRC.
 */
namespace StbImporter.Section.PileProduct
{
    /// <summary>
    /// 既製杭(PileProduct)
    /// </summary>
    internal interface IPileProduct : IRC
    {
        int IDOrder { get; }
        string ProductCompany { get; }
        string ProductCode { get; }
        double LengthPile { get; }
        string Kind { get; }
        PileProductCategory Category { get; }
        double repD { get; }
        double repT { get; }
    }
}
