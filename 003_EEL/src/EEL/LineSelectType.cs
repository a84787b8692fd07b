/*
 * Selection modes for lines, numbered implicitly from X = 0 to RangeZ = 6.
 */
namespace EEL
{
    internal enum LineSelectType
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
