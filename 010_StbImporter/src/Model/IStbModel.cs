/*
 * Identity contract of ID, GUID and Name, which ParallelAxis implements.
 */
namespace StbImporter.Model
{
    internal interface IStbModel
    {
        int ID { get; }
        string GUID { get; }
        string Name { get; }
    }
}
