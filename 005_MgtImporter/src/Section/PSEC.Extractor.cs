/*
 * Declares section contracts: each section has a number, registered name and category. User or
 * database sections add a shape, parameter list, and profile and parameter strings built per
 * material type text. SectionMaterial fixes codes USER 0, CONC 1, STEEL 2.
 */
using MgtImporter.Section;
using System.Collections.Generic;

namespace MgtImporter.Section
{
    public interface ISection
    {
        int No { get; }
        string NameRegistered { get; }
        SectionCategory Category { get; }
    }
    public interface IDBUSERSection : ISection
    {
        string Shape { get; }
        IReadOnlyList<double> P { get; }       
        string GetProfile(string matType);
        string GetParams(string matType);
    }
    public enum SectionCategory
    {
        DB,
        USER,
        VALUE,
        TAPERED
    }

    public enum SectionMaterial
    {
        USER = 0, CONC = 1, STEEL = 2
    }
}
