namespace StbImporter.Section.PileProduct
{
    /// <summary>
    /// PHC is 0, NodularPHC 1, SC 2, CPRC 3.
    /// </summary>
    enum PileProductCategory
    {
        PHC = 0,
        NodularPHC,
        SC,
        CPRC
    }
}
