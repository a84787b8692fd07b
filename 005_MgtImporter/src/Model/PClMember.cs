/*
 * Defines frame element kinds and a settable contract for a two-node element with material number,
 * property number, node numbers and angle.
 */
namespace MgtImporter.Model
{
    public enum ElementType
    {
        BEAM,
        TRUSS,
        TENSTR,
        COMPTR
    }
    public interface IFrameElement
    {
        int No { get; set; }
        ElementType Type { get; set; }
        int MatNo { get; set; }
        int ProNo { get; set; }
        int NodeNo1 { get; set; }
        int NodeNo2 { get; set; }
        double Angle { get; set; }
    }
}
