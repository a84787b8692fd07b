/*
 * RC pile sections add pipe length, thickness and strength to concrete strength.
 */
namespace StbImporter.Section.RCPile
{
    internal interface IRCPile : ISection
    {
        double PipeLength { get; }
        double PipeThickness { get; }
        string PipeStrength { get; }
        string StrengthConcrete { get; }
    }
}
