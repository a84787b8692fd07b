/*
 * Selects which kind of value list ComponentInputParamController.AddParam attaches to an input.
 */
namespace MgtToGH
{
    public enum AutoGenerateInputParam
    {
        ElementTypeValueList,
        LoadCaseValueList
    }
}
