/*
 * Builds one comma-separated text line per structural member, describing the section assigned to
 * that member, and writes the lines to a CSV file. The constructor visits the categories in a
 * fixed order: steel columns, beams, girders and braces, then RC, SRC, pile, footing and
 * foundation-column sections. Each helper matches members to section definitions by section ID and
 * returns its own lines. The constructor then removes repeated lines and stores the result in
 * Contents. Export can only write what the constructor has already stored. Each line holds a
 * member name, a shape text or command, the parameter values, a material group, a numeric dim
 * code, a strength and a shape-group key.
 */
using StbImporter.Member;
using StbImporter.Section;
using StbImporter.Section.Foundation;
using StbImporter.Section.PileProduct;
using StbImporter.Section.RCBeam;
using StbImporter.Section.RCColumn;
using StbImporter.Section.SteelBeam;
using StbImporter.Section.SteelBrace;
using StbImporter.Section.SteelColumn;
using StbImporter.Section.SteelSection;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace StbImporter.EEL
{
    /// <summary>
    /// Holds the finished CSV lines for one member set and one section set, and can write them to
    /// disk.
    /// </summary>
    class SectionList
    {
        /// <summary>
        /// Assigned only by the constructor, after repeated lines are removed. Each entry becomes
        /// one line of SectionList.csv, in the field order the helpers use.
        /// </summary>
        public IReadOnlyList<string> Contents { get; private set; }
        /// <summary>
        /// Each block runs only when both the section list and the matching member list are
        /// non-null, so a missing category adds nothing. The order of the blocks sets the order of
        /// the lines before duplicates are removed.
        /// </summary>
        public SectionList(StbMember member, StbSection section)
        {
            List<string> contents = new List<string>();
            {//見出し
                contents = AddHeader(contents);
            }
            // Steel column, beam and brace sections refer to their shape by name, and the steel
            // helpers resolve that name against this shared list.
            IReadOnlyList<ISteelSection> steelSections = section.SteelSections;
            {//鉄骨柱
                IReadOnlyList<ISteelColumn> columns = section.SteelColumn;
                // member.Columns also feeds the RC and SRC column blocks. A column whose IDSection
                // equals an ID in more than one section list gets a line from each block.
                if (columns != null && member.Columns != null) contents.AddRange(GetSteelColumnText(member.Columns, columns, steelSections));
            }
            {//鉄骨梁
                IReadOnlyList<ISteelBeam> beams = section.SteelBeam;
                if (beams != null && member.Beams != null) contents.AddRange(GetSteelBeam(member.Beams, beams, steelSections));
                if (beams != null && member.Girders != null) contents.AddRange(GetSteelGirder(member.Girders, beams, steelSections));
            }
            {//鉄骨ブレース
                IReadOnlyList<ISteelBrace> braces = section.SteelBrace;
                if (braces != null && member.Braces != null) contents.AddRange(GetSteelBraceText(member.Braces, braces, steelSections));
            }
            // Kept in an outer variable so the foundation-column block at the end can look up its
            // sections among the RC column sections.
            IReadOnlyList<IRCColumn> rCColumn = section.RCColumn;
            {//RC柱
                IReadOnlyList<IRCColumn> columns = section.RCColumn;
                if (columns != null && member.Columns != null) contents.AddRange(GetRCColumn(member.Columns, columns));
            }
            {//RC梁・RC大梁
                IReadOnlyList<IRCBeam> rcbeams = section.RCBeam;
                if (rcbeams != null && member.Beams != null) contents.AddRange(GetRCBeam(member.Beams, rcbeams));
                if (rcbeams != null && member.Girders != null) contents.AddRange(GetRCGirder(member.Girders, rcbeams));
            }
            {//SRC梁・SRC大梁
                IReadOnlyList<IRCBeam> srcbeams = section.SRCBeam;
                if (srcbeams != null && member.Beams != null) contents.AddRange(GetSRCBeam(member.Beams, srcbeams));
                if (srcbeams != null && member.Girders != null) contents.AddRange(GetSRCGirder(member.Girders, srcbeams));
            }
            {//SRC柱
                IReadOnlyList<IRCColumn> columns = section.SRCColumn;
                if (columns != null && member.Columns != null) contents.AddRange(GetSRCColumn(member.Columns, columns));
            }
            {//杭
                IReadOnlyList<PileProductAssembe> pileProductAssembes = section.PileProducts;
                // The pile helper works per pile rather than per section, and throws if a pile's
                // IDSection has no product with that ID.
                if (pileProductAssembes != null && member.Piles != null) contents.AddRange(GetPileText(member.Piles, section.PileProducts));
            }
            {//基礎
                IReadOnlyList<IFoundation> footings = section.Foundations;
                // Every foundation is cast to Rect, so a foundation of any other type throws
                // InvalidCastException. Each footing member yields exactly one line.
                if (footings != null && member.Footings != null) contents.AddRange(member.Footings.Select(x => GetFootingText(x, footings.Select(y => (Rect)y).ToList())));
            }
            {//基礎柱
                if (rCColumn != null && member.FoundationColumns != null) contents.AddRange(GetFoundationColumnText(member.FoundationColumns, rCColumn));
            }
            // Removes exactly repeated lines. For example, two members with the same name and the
            // same section produce the same text and are kept once.
            Contents = contents.Distinct().ToList();
        }
        public void Export(string directory)
        {
            // The file name is appended directly to the directory, so the directory needs its own
            // trailing separator. For example, "out/" gives "out/./SectionList.csv". Passing false
            // overwrites an existing file. Encoding.UTF8 makes StreamWriter write a byte order
            // mark.
            StreamWriter writer = new StreamWriter(directory + "./SectionList.csv", false, Encoding.UTF8);
            for (int i = 0; i < Contents.Count; i++)
            {
                writer.WriteLine(Contents[i]);
            }
            // Close flushes the buffered lines to the file. Without it, the file could be left
            // incomplete.
            writer.Close();
        }

        /// <summary>
        /// Returns the list it is given, so no line is added before the member lines.
        /// </summary>
        private List<string> AddHeader(List<string> list)
        {
            return list;
        }

        /// <summary>
        /// Goes through the column sections one by one. For each section, it emits one line per
        /// column member whose IDSection equals that section's ID. Columns get dim code 0, and the
        /// material group is always 0.
        /// </summary>
        private List<string> GetSteelColumnText(IReadOnlyList<Column> members, IReadOnlyList<ISteelColumn> columns, IReadOnlyList<ISteelSection> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < columns.Count; i++)
            {
                // Only member names are kept. A section that no member uses produces no line.
                var matchedMembers = members.Where(x => x.IDSection == columns[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = "";
                List<double> sectionParam = Enumerable.Repeat<Double>(0, 10).ToList();
                double materialGroup = 0;
                int dim = 0;
                string strength = "";
                string shapeGroup = "";
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    // Only the ColumnSame category fills the fields. Any other category adds no
                    // line.
                    if (columns[i].SteelColumnCategory != SteelColumnCategory.ColumnSame) continue;
                    if (columns[i].SteelColumnCategory == SteelColumnCategory.ColumnSame)
                    {
                        // The ColumnSame category is treated as the SColumnSSame type. A section
                        // of that category with another runtime type would throw here.
                        SColumnSSame s = (SColumnSSame)columns[i];
                        // If no steel section has a name equal to the shape, the loop stops. No
                        // line is emitted for any member of this column section.
                        if (sections.Where(x => x.Name == s.Shape).Count() == 0)
                        {
                            break;
                        }
                        // If several steel sections share the shape name, the first one is used.
                        ISteelSection section1 = sections.Where(x => x.Name == s.Shape).ToList()[0];
                        dimension = matchedMembers[j];
                        // Only the first strength entry is written.
                        strength = s.Strength[0];
                        sectionParam = section1.Params.ToList();
                        section = section1.ShapeText;
                        // Zero parameters are dropped from the group key. For example, ShapeText
                        // "X" with params 400, 200, 8, 13, 0, ... gives "X-400*200*8*13".
                        // Numbers use the invariant culture, so the decimal separator is always
                        // a dot.
                        shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                    }
                    // Field order: member name, shape text, every parameter, material group, dim
                    // code, strength, shape group. All the other helpers use the same order.
                    string info =
                       dimension + "," +
                       section + "," +
                       string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                       materialGroup.ToString() + "," +
                       dim.ToString() + "," +
                       strength + "," +
                       shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same matching as the column helper, but only Straight beam sections produce lines. Beams
        /// get dim code 3.
        /// </summary>
        private List<string> GetSteelBeam(IReadOnlyList<Beam> members, IReadOnlyList<ISteelBeam> beams, IReadOnlyList<ISteelSection> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < beams.Count; i++)
            {
                var matchedMembers = members.Where(x => x.IDSection == beams[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = "";
                List<double> sectionParam = Enumerable.Repeat<Double>(0, 10).ToList();
                double materialGroup = 0;
                int dim = 3;
                string strength = "";
                string shapeGroup = "";
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    // Non-Straight categories skip every member, so those beam sections add
                    // nothing.
                    if (beams[i].SteelBeamCategory != SteelBeamCategory.Straight) continue;
                    if (beams[i].SteelBeamCategory == SteelBeamCategory.Straight)
                    {
                        // The Straight category is treated as the SStraight type.
                        SStraight s = (SStraight)beams[i];
                        // A shape name with no matching steel section stops the whole member loop
                        // for this beam section.
                        if (sections.Where(x => x.Name == s.Shape).Count() == 0)
                        {
                            break;
                        }
                        ISteelSection section1 = sections.Where(x => x.Name == s.Shape).ToList()[0];
                        dimension = matchedMembers[j];
                        strength = s.Strength[0];
                        sectionParam = section1.Params.ToList();
                        section = section1.ShapeText;
                        // Built the same way as the column key. Zero parameters are left out, and
                        // numbers use the invariant culture.
                        shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                    }
                    string info =
                       dimension + "," +
                       section + "," +
                       string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                       materialGroup.ToString() + "," +
                       dim.ToString() + "," +
                       strength + "," +
                       shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same as the beam helper, but it matches girder members against the same beam sections
        /// and writes dim code 1. A beam section used by both beams and girders gives lines with
        /// both codes.
        /// </summary>
        private List<string> GetSteelGirder(IReadOnlyList<Girder> members, IReadOnlyList<ISteelBeam> beams, IReadOnlyList<ISteelSection> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < beams.Count; i++)
            {
                var matchedMembers = members.Where(x => x.IDSection == beams[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = "";
                List<double> sectionParam = Enumerable.Repeat<Double>(0, 10).ToList();
                double materialGroup = 0;
                int dim = 1;
                string strength = "";
                string shapeGroup = "";
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    if (beams[i].SteelBeamCategory != SteelBeamCategory.Straight) continue;
                    if (beams[i].SteelBeamCategory == SteelBeamCategory.Straight)
                    {
                        // The Straight category is treated as the SStraight type, as in the beam
                        // helper.
                        SStraight s = (SStraight)beams[i];
                        if (sections.Where(x => x.Name == s.Shape).Count() == 0)
                        {
                            break;
                        }
                        ISteelSection section1 = sections.Where(x => x.Name == s.Shape).ToList()[0];
                        dimension = matchedMembers[j];
                        strength = s.Strength[0];
                        sectionParam = section1.Params.ToList();
                        section = section1.ShapeText;
                        shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                    }
                    string info =
                       dimension + "," +
                       section + "," +
                       string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                       materialGroup.ToString() + "," +
                       dim.ToString() + "," +
                       strength + "," +
                       shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Has no category check. Every brace section that a brace member uses is cast to
        /// SBraceSSame, and a section of another type throws InvalidCastException.
        /// </summary>
        private List<string> GetSteelBraceText(IReadOnlyList<Brace> members, IReadOnlyList<ISteelBrace> braces, IReadOnlyList<ISteelSection> sections)
        {
            List<string> list = new List<string>();
            List<string> lines = new List<string>();
            for (int i = 0; i < braces.Count; i++)
            {
                var matchedMembers = members.Where(x => x.IDSection == braces[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = "";
                List<double> sectionParam = Enumerable.Repeat<Double>(0, 10).ToList();
                double materialGroup = 0;
                // Declared as double, but it only ever holds 2 or 4 (or the initial 0). Its text
                // is therefore "2" or "4".
                double dim = 0;
                string strength = "";
                string shapeGroup = "";
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    SBraceSSame brace = (SBraceSSame)braces[i];
                    // A shape name with no matching steel section stops the member loop for this
                    // brace section.
                    if (sections.Where(x => x.Name == brace.Shape).Count() == 0)
                    {
                        break;
                    }
                    ISteelSection section1 = sections.Where(x => x.Name == brace.Shape).ToList()[0];
                    dimension = matchedMembers[j];
                    strength = brace.Strength[0];
                    sectionParam = section1.Params.ToList();
                    section = section1.ShapeText;
                    shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                    // A Kind whose integer value is 0 gives dim code 2. Any other Kind gives 4.
                    dim = (int)(brace.Kind) == 0 ? 2 : 4;
                    string info = dimension + "," +
                   section + "," +
                   string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                   materialGroup.ToString() + "," +
                   dim.ToString() + "," +
                   strength + "," +
                   shapeGroup;
                    // Lines go into the second list, which is the list the method returns.
                    lines.Add(info);
                }
            }
            return lines;
        }
        /// <summary>
        /// One line per column member that uses each RC column section. The shape text, parameters
        /// and concrete strength come straight from the section. Columns get dim code 0.
        /// </summary>
        private List<string> GetRCColumn(IReadOnlyList<Column> columns, IReadOnlyList<IRCColumn> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                var matchedMembers = columns.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                // ToList copies the parameters, so the swap below leaves the section's own list
                // unchanged.
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 0;
                string strength = sections[i].StrengthConcrete;
                // Built before the swap, so the key keeps the original parameter order. For
                // example, params 600, 800 give the key "X-600*800", while the CSV columns read
                // "800,600,...".
                string shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                double tmp;
                // Exchanges the first two parameters in the written columns. This needs at least
                // two parameters, or indexing throws ArgumentOutOfRangeException.
                tmp = sectionParam[0];
                sectionParam[0] = sectionParam[1];
                sectionParam[1] = tmp;
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    dimension = matchedMembers[j];
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same as the RC column helper, but without the parameter swap, and beams get dim code 3.
        /// </summary>
        private List<string> GetRCBeam(IReadOnlyList<Beam> beams, IReadOnlyList<IRCBeam> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                // Stops the section loop at once when there are no beam members. The constructor
                // already skips this call when the member list is null.
                if (beams == null)
                {
                    break;
                }
                var matchedMembers = beams.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 3;
                string strength = sections[i].StrengthConcrete;
                string shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    dimension = matchedMembers[j];
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same as the RC beam helper, but it matches girder members and writes dim code 1.
        /// </summary>
        private List<string> GetRCGirder(IReadOnlyList<Girder> girder, IReadOnlyList<IRCBeam> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                if (girder == null)
                {
                    break;
                }
                var matchedMembers = girder.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 1;
                string strength = sections[i].StrengthConcrete;
                string shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    dimension = matchedMembers[j];
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same as the RC column helper, including the swap of the first two parameters after the
        /// key is built. The only difference is the key prefix.
        /// </summary>
        private List<string> GetSRCColumn(IReadOnlyList<Column> columns, IReadOnlyList<IRCColumn> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                if (columns == null)
                {
                    break;
                }
                var matchedMembers = columns.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 0;
                string strength = sections[i].StrengthConcrete;
                // The "S" prefix keeps SRC keys apart from RC keys with the same shape text and
                // parameters. For example, "X-600*800" becomes "SX-600*800".
                string shapeGroup = "S" + section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                double tmp;
                tmp = sectionParam[0];
                sectionParam[0] = sectionParam[1];
                sectionParam[1] = tmp;
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    dimension = matchedMembers[j];
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same as the RC beam helper with dim code 3. The shape-group key gets the "S" prefix.
        /// </summary>
        private List<string> GetSRCBeam(IReadOnlyList<Beam> beams, IReadOnlyList<IRCBeam> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                if (beams == null)
                {
                    break;
                }
                var matchedMembers = beams.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 3;
                string strength = sections[i].StrengthConcrete;
                // Built as in the RC beam helper, then prefixed with "S".
                string shapeGroup = "S" + section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    dimension = matchedMembers[j];
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Same as the RC girder helper with dim code 1, but with the "S" key prefix.
        /// </summary>
        private List<string> GetSRCGirder(IReadOnlyList<Girder> girder, IReadOnlyList<IRCBeam> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                if (girder == null)
                {
                    break;
                }
                var matchedMembers = girder.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 1;
                string strength = sections[i].StrengthConcrete;
                string shapeGroup = "S" + section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));

                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    dimension = matchedMembers[j];
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
        /// <summary>
        /// Works per pile, not per section. Each pile gives one line, whose name is the pile's own
        /// name and whose section is the first product with an ID equal to the pile's IDSection.
        /// Repeated lines are removed here before they return to the constructor.
        /// </summary>
        private List<string> GetPileText(IReadOnlyList<Pile> piles, IReadOnlyList<PileProductAssembe> pileProduct)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < piles.Count; i++)
            {
                if (piles == null)
                {
                    break;
                }
                string name = piles[i].Name;
                // ElementAt(0) throws ArgumentOutOfRangeException when no product has this ID.
                PileProductAssembe pileProductAssembe=pileProduct.Where(x=>x.ID==piles[i].IDSection).ElementAt(0);
                string section = pileProductAssembe.Name;
                string dimension = name;
                // A fixed command string is written in the field where other helpers write the
                // shape text.
                string command= "RC_Column_SR";
                // Only two values are taken: repD of the element at index 0 and repT of the
                // element at index 1. The rest are zero, which pads the list to ten values.
                List<double> sectionParam = new List<double>() { pileProductAssembe[0].repD, pileProductAssembe[1].repT, 0, 0, 0, 0, 0 ,0,0,0};
                double materialGroup = 0;
                int dim = 0;
                // A fixed strength text is written for every pile.
                string strength = "Fc";
                // Zero values are left out. For example, repD 600 and repT 100 give
                // "Pile-600*100".
                string shapeGroup =
                    "Pile-"
                    + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                string info =
                   dimension + "," +
                   command + "," +
                   string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                   materialGroup.ToString() + "," +
                   dim.ToString() + "," +
                   strength + "," +
                   shapeGroup;
                lines.Add(info);
            }
            return lines.Distinct().ToList();
        }

        /// <summary>
        /// Builds one line for one footing. The plan size of the matching Rect section is extended
        /// by the footing's added thicknesses, and the footing's Rotate value is written in the
        /// material-group field.
        /// </summary>
        private string GetFootingText(Footing stbFootings, IReadOnlyList<Rect> sections)
        {
            Footing footing = stbFootings;
            // The first section with the footing's IDSection is used. ElementAt(0) throws if there
            // is none.
            Rect section = sections.Where(x => x.ID == stbFootings.IDSection).ElementAt(0);
            double sizeBasicX = section.WidthX;
            double sizeBasicY = section.WidthY;
            double sizeBasicZ = section.Depth;
            double thickness_BottomX = footing.ThicknessAddStartX;
            double thickness_BottomY = footing.ThicknessAddStartY;
            double thickness_UpperX = footing.ThicknessAddEndX;
            double thickness_UpperY = footing.ThicknessAddEndY;
            // For example, WidthX 2000 with added thicknesses of 100 at start and 100 at end gives
            // H = 2200. W is built the same way from the Y values.
            double H = sizeBasicX + thickness_BottomX + thickness_UpperX;
            double W = sizeBasicY + thickness_BottomY + thickness_UpperY;
            // The section name, not the footing name, is written as the line name. Footings that
            // share a section and a rotation therefore give identical lines, and the constructor
            // keeps only one of them.
            string dimension = section.Name;
            string command = "RC_Column_SB";
            // W comes first and H second. For example, W 1500 and H 2200 write "1500,2200,0,..."
            // and give the key "Footing-1500*2200". Depth is read but not written.
            List<double> sectionParam = new List<double>() { W, H, 0, 0, 0, 0, 0, 0, 0, 0 };
            // Rotate is converted with the current culture, unlike the parameter values, which use
            // the invariant culture.
            double materialGroup = footing.Rotate;
            int dim = 0;
            string strength = section.StrengthConcrete;
            string shapeGroup =
                "Footing-"
                + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
            string info =
               dimension + "," +
               command + "," +
               string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
               materialGroup.ToString() + "," +
               dim.ToString() + "," +
               strength + "," +
               shapeGroup;
            return info;
        }
        /// <summary>
        /// Matches foundation columns by IDSectionFD against the RC column sections. The first two
        /// parameters are swapped after the key is built, as in the RC column helper. Foundation
        /// columns get dim code 0.
        /// </summary>
        private List<string> GetFoundationColumnText(IReadOnlyList<FoundationColumn> columns, IReadOnlyList<IRCColumn> sections)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < sections.Count; i++)
            {
                if (columns == null)
                {
                    break;
                }
                // IDSectionFD is compared here, not IDSection. A member can therefore point to a
                // different RC column section for its foundation part.
                var matchedMembers = columns.Where(x => x.IDSectionFD == sections[i].ID).Select(x => x.Name).ToList();
                string dimension = "";
                string section = sections[i].ShapeText;
                List<double> sectionParam = sections[i].Params.ToList();
                double materialGroup = 0;
                int dim = 0;
                string strength = sections[i].StrengthConcrete;
                string shapeGroup = section + "-" + string.Join("*", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)).Where(x => x != "0"));
                double tmp;
                // The swap needs at least two parameters. The key was built before it, in the
                // original order.
                tmp = sectionParam[0];
                sectionParam[0] = sectionParam[1];
                sectionParam[1] = tmp;
                for (int j = 0; j < matchedMembers.Count; j++)
                {
                    // The "_FD" suffix keeps these lines apart from a regular RC column line for a
                    // member with the same name and section.
                    dimension = matchedMembers[j]+"_FD";
                    string info =
                      dimension + "," +
                      section + "," +
                      string.Join(",", sectionParam.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture))) + "," +
                      materialGroup.ToString() + "," +
                      dim.ToString() + "," +
                      strength + "," +
                      shapeGroup;
                    list.Add(info);
                }
            }
            return list;
        }
    }
}
