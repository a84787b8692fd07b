/*
 * Lists 33 input parameter kinds, most named as value lists and three as boolean toggles, each
 * with an explicit integer from 0 to 32. Because every number is written out, a member keeps its
 * integer even if others are added or reordered. Code or data that stores these as integers
 * therefore keeps matching.
 */
namespace EEL
{
    public enum AutoGenerateInputParam
    {
        ElementTypeValueList = 0,
        StructureTypeValueList = 1,
        JointTypeValueList = 2,
        CoFlagBooleanToggle = 3,
        RefTypeValueList = 4,
        PositionValueListForBeamElement = 5,
        PositionValueListForJointElement = 6,
        DivideTypeValueList = 7,
        BucklingLengthValueList = 8,
        MaterialTypeValueList = 9,
        ConcreteStrengthValueList = 10,
        MeshElementTypeValueList = 11,
        SpringElementTypeValueList = 12,
        SectionTypeValueList = 13,
        SectionTypeValueListForSectonDefinition = 14,
        SectionTypeValueListForSteelJointDisplay = 15,
        SteelStandardNameValueList = 16,
        WallSlabTypeValueList = 17,
        WallSlabPositionValueList = 18,
        LoadCaseValueList = 19,
        LoadDirectionValueList = 20,
        LoadTermValueLIst = 21,
        FloorLoadDistributionTypeValueList = 22,
        BeamArrangementTypeValueList = 23,
        JointTypeAssignmentTypeValueList = 24,
        SelectPointOrLineTypeValueList = 25,
        RenderLockBooleanToggle = 26,
        CalLockBooleanToggle = 27,
        FilterKeysValueList = 28,
        FilterValuesMemberTypeValueList = 29,
        FilterValuesSectionTypeValueList = 30,
        FilterValuesPositionValueList = 31,
        FilterValuesBeamElementType = 32,
    }
}
