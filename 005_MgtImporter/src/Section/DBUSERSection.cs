using System.Collections.Generic;
using System.Linq;

namespace MgtImporter.Section
{
    /// <summary>
    /// A DBUSER row of *SECTION: iSEC, DBUSER, SNAME, [OFFSET x7], bSD, bWE, SHAPE, then either
    /// "1, DB, NAME" (a catalogue section, Category DB) or "2, D1..D10" (dimensions, Category USER).
    /// </summary>
    public class DBUSERSection : IDBUSERSection
    {
        public int No { get; }
        public string NameRegistered { get; }
        public SectionCategory Category { get; }
        public string Shape { get; }
        /// <summary>
        /// D1..D10 as written in the file [m]; empty for a catalogue section.
        /// </summary>
        public IReadOnlyList<double> P { get; }
        /// <summary>
        /// The catalogue's name of the section (e.g. "H 400x200x8/13"); empty for USER.
        /// </summary>
        public string DBName { get; }

        /// <param name="items">the comma fields of the row, trimmed</param>
        public DBUSERSection(IReadOnlyList<string> items)
        {
            No = int.Parse(items[0]);
            NameRegistered = items[2];
            Shape = items[12];
            Category = items[13] == "1" ? SectionCategory.DB : SectionCategory.USER;
            DBName = Category == SectionCategory.DB ? items[15] : string.Empty;
            P = Category == SectionCategory.DB ? new List<double>()
                : items.Skip(14).Take(10).Select(x => x.Length == 0 ? 0 : Domain.ToDouble(x)).ToList();
        }

        /// <summary>
        /// The ten P columns of EEL's SectionList in mm (EEL takes MIDAS's D1..D10 in the same
        /// order); zeros for a catalogue section.
        /// </summary>
        public string GetParams(string matType)
        {
            var mm = P.Select(x => x * 1000).Concat(Enumerable.Repeat(0.0, 10)).Take(10);
            return string.Join(",", mm.Select(x => Domain.ToText(x)));
        }

        /// <summary>
        /// The product name of a steel section: the catalogue name, or the shape and its non-zero
        /// dimensions in mm (e.g. "H-400*200*8*13"). Other materials have none.
        /// </summary>
        public string GetProfile(string matType)
        {
            if (matType != "STEEL") return string.Empty;
            if (Category == SectionCategory.DB) return DBName;
            return Shape + "-" + string.Join("*", P.Where(x => x != 0).Select(x => Domain.ToText(x * 1000)));
        }
    }
}
