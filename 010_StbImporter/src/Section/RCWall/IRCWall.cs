namespace StbImporter.Section.RCWall
{
    /// <summary>
    /// The RC wall section and its concrete grade.
    /// </summary>
    interface IRCWall : ISection
    {
        string StrengthConcrete { get; }
        double Depth { get; }
    }
}
