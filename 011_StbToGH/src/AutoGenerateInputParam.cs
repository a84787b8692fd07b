/*
 * Names three kinds of value-list input as plain enumeration values.
 */
namespace StbToGH
{
    public enum AutoGenerateInputParam
    {
        StructureTypeValueList,
        WallTypeValueList,
        HorizontalGridValueList,
    }
}
