namespace EEL
{
    /// <summary>
    /// Selection modes for points, with the same members and order as LineSelectType.
    /// </summary>
    internal enum PointSelectType
    {
        X,
        Y,
        Z,
        Surface,
        RangeX,
        RangeY,
        RangeZ,
    }
}
