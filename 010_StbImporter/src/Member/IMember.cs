/*
 * Identity, section reference, structure kind and category shared by line and plate members.
 */
namespace StbImporter.Member
{
    internal interface IMember
    {
        int ID { get; }
        string GUID { get; }
        string Name { get; }
        int IDSection { get; }
        KindStructure KindStructure { get; }
        MemberCategory Category { get; }
    }
}
