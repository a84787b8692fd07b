/*
 * Exposes the DPC, NPC and StrengthPC values of a pile section.
 */
namespace StbImporter.Section.PileProduct
{
    internal interface IPCPile
    {
        double DPC { get; }
        int NPC { get; }
        string StrengthPC { get; }
    }
}
