/*
 * Exposes the concrete strength as a string rather than a number.
 */
namespace StbImporter.Section
{
    interface IRC
    {
        string StrengthConcrete { get; }
    }
}
