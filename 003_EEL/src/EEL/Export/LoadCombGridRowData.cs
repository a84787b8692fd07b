/*
 * Holds a load combination's name and description as a row of two strings, set only by the
 * constructor.
 */
namespace EEL.Export
{
    public sealed class LoadCombGridRowData
    {
        public LoadCombGridRowData(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; } = string.Empty;
        public string Description { get; private set; } = string.Empty;
    }
}
