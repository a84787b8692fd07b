/*
 * Subclasses turn a member's kind_structure text into a KindStructure value with an exact,
 * case-sensitive match.
 */
namespace StbImporter.Member
{
    internal abstract class AbstractMember
    {
        protected KindStructure GetKindStructure(string kind)
        {
            switch (kind)
            {
                case "S":
                    return KindStructure.S;

                case "SRC":
                    return KindStructure.SRC;

                case "CFT":
                    return KindStructure.CFT;

                case "DECK":
                    return KindStructure.DECK;

                case "PRECAST":
                    return KindStructure.PRECAST;

                // Any other text, such as lowercase "s", yields RC instead of throwing.
                default:
                    return KindStructure.RC;
            }
        }
    }
}
