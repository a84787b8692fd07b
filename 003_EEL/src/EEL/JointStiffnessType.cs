/*
 * Joint stiffness kinds; each base kind is a distinct power of two.
 */
namespace EEL
{
    public enum JointStiffnessType
    {
        Pin=1,
        Fix=2,
        Relative=4,
        Absolute=8,
        /// <summary>
        /// Sum of Relative and Absolute (4 + 8).
        /// </summary>
        RelativeAndAbsoluteAreMixed=12,
        PinAndFix=3
    }
}
