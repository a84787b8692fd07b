/*
 * Defines the contract for line members exposing a section and its code.
 */
namespace CEDXMImporter.Member
{
    public interface IEELLineMember
    {
        EELSection Section { get; }

        /// <summary>
        /// セクションコードを取得する
        /// </summary>
        string GetSectionCode();

    }
}
