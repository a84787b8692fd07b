/*
 * Shape families returned by ISteelSection.Category, starting with RollH as 0.
 */
namespace StbImporter.Section
{
    public enum SteelSectionCategory
    {
        RollH = 0,
        BuildH,
        RollBox,
        BuildBox,
        Pipe,
        RollT,
        RollC,
        RollL,
        LipC,
        FlatBar,
        RoundBar,
    }
}
