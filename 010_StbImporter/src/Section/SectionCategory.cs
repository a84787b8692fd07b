/*
 * Tags every ISection, and ThicknessList casts RCSlab and DeckSlab entries to their Straight
 * classes.
 */
namespace StbImporter.Section
{
    enum SectionCategory
    {
        SteelColumn = 0,
        SteelBeam,
        SteelBrace,
        RCColumn,
        RCBeam,
        RCPile,
        RCWall,
        SRCBeam,
        SRCColumn,
        RCSlab,
        DeckSlab,
        Foundation,
        PileProduct
    }
}
