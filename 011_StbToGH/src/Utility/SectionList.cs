/*
 * Builds the rows of a section-list CSV from parsed structural members and their section
 * definitions, and writes them to disk. The constructor goes through the section categories in a
 * fixed order: steel columns, beams, girders and braces, then RC columns, beams and girders, then
 * SRC beams, girders and columns, then piles, footings and foundation columns. For each category
 * it calls one private builder with a member list and a section list, and adds the resulting rows
 * after a two-line header. Each builder joins members to sections by ID and writes comma-separated
 * rows. Export writes Contents as the constructor left them.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections.Generic;

using StbImporter.Section;
using StbImporter.Member;
using StbImporter.Section.SteelSection;
using StbImporter.Section.SteelColumn;
using StbImporter.Section.SteelBeam;
using StbImporter.Section.SteelBrace;
using StbImporter.Section.RCBeam;
using StbImporter.Section.RCColumn;
using StbImporter.Section.PileProduct;
using StbImporter.Section.Foundation;
using Rect = StbImporter.Section.Foundation.Rect;

namespace StbToGH.Utility
{
    internal class SectionList
    {
        /// <summary>
        /// Holds the two header lines followed by the data rows, with exact duplicates removed, and
        /// is fixed once the constructor finishes.
        /// </summary>
        public IReadOnlyList<string> Contents { get; private set; }

        public SectionList(StbMember member, StbSection section)
        {
            var list = new List<string>();

            list = AddHeader(list);

            var steelSection = section.SteelSections;

            var steelList = section.SteelColumn;
            // Rows for a category are built only when both the section list and the member list
            // are non-null. A null on either side skips that category. The same guard repeats for
            // every category below.
            if (steelList != null && member.Columns != null) list.AddRange(GetSteelColumnText(member.Columns, steelList, steelSection));

            var steelBeam = section.SteelBeam;
            if (steelBeam != null && member.Beams != null) list.AddRange(GetSteelBeam(member.Beams, steelBeam, steelSection));
            if (steelBeam != null && member.Girders != null) list.AddRange(GetSteelGirder(member.Girders, steelBeam, steelSection));

            var steelBrace = section.SteelBrace;
            if (steelBrace != null && member.Braces != null) list.AddRange(GetSteelBraceText(member.Braces, steelBrace, steelSection));

            var rcColumn = section.RCColumn;
            // The same Columns list goes to the steel, RC and SRC builders. Each builder writes
            // rows only for members whose IDSection matches an ID in its own section list.
            if (rcColumn != null && member.Columns != null) list.AddRange(GetRCColumn(member.Columns, rcColumn));

            var rcBeam = section.RCBeam;
            if (rcBeam != null && member.Beams != null) list.AddRange(GetRCBeam(member.Beams, rcBeam));
            if (rcBeam != null && member.Girders != null) list.AddRange(GetRCGirder(member.Girders, rcBeam));

            var srcBeams = section.SRCBeam;
            if (srcBeams != null && member.Beams != null) list.AddRange(GetSRCBeam(member.Beams, srcBeams));
            if (srcBeams != null && member.Girders != null) list.AddRange(GetSRCGirder(member.Girders, srcBeams));

            var srcColumns = section.SRCColumn;
            if (srcColumns != null && member.Columns != null) list.AddRange(GetSRCColumn(member.Columns, srcColumns));

            var pileProducts = section.PileProducts;
            if (pileProducts != null && member.Piles != null) list.AddRange(GetPileText(member.Piles, section.PileProducts));

            var footings = section.Foundations;
            // Every foundation section is cast to Rect, so an entry of any other type throws
            // InvalidCastException here. GetFootingText returns one string per footing, so this
            // adds one row per footing before deduplication.
            if (footings != null && member.Footings != null) list.AddRange(member.Footings.Select(x => GetFootingText(x, footings.Select(y => (Rect)y).ToList())));

            var fdColumns = section.RCColumn;
            // Foundation columns reuse the RC column section list, but their builder matches on
            // IDSectionFD instead of IDSection.
            if (fdColumns != null && member.FoundationColumns != null) list.AddRange(GetFoundationColumnText(member.FoundationColumns, fdColumns));

            // Distinct merges identical rows. Examples are footings that share a section and the
            // same add-thicknesses, or the blank default rows written for steel categories that
            // are not read.
            Contents = list.Distinct().ToList();
        }

        public void Export(string directory)
        {
            // The file name is fixed and joined to the directory with a forward slash. Append is
            // false, so an existing SectionList.csv is overwritten, and Encoding.UTF8 writes a
            // byte-order mark.
            var sw = new StreamWriter(directory + "/SectionList.csv", false, Encoding.UTF8);

            for (int i = 0; i < Contents.Count; i++) sw.WriteLine(Contents[i]);

            // Close flushes the buffered lines, so the file is only complete after this call.
            sw.Close();
        }

        private List<string> AddHeader(List<string> list)
        {
            list.Add("SECTION");
            // The 16 header columns match the data rows in this order: name, the section's
            // ShapeText (under Section Type), ten parameters, rotation, structure type code,
            // material, and the label kept in the stirrup variable (under Profile). A row has 16
            // fields only when its parameter list holds ten values.
            list.Add("Name,Section Type,P1,P2,P3,P4,P5,P6,P7,P8,P9,P10,Rotation,Structure Type,Material,Profile");

            return list;
        }

        /// <summary>
        /// For each steel column section, collects the names of the members that use it, looks up
        /// the steel shape by name and writes one row per member. Only the ColumnSame category is
        /// read. For any other category the loop still writes one row per member, filled with the
        /// initial empty name, profile and material and ten zeros. Structure type is 0 here, as in
        /// every column builder.
        /// </summary>
        private List<string> GetSteelColumnText(IReadOnlyList<Column> members, IReadOnlyList<ISteelColumn> columns, IReadOnlyList<ISteelSection> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < columns.Count; i++)
            {
                // Sections that no member references give an empty name list and therefore no
                // rows.
                var nameList = members.Where(x => x.IDSection == columns[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = "";
                // These defaults are set once per section. They are what gets written when the
                // category check below does not match.
                var param = Enumerable.Repeat(0.0, 10).ToList();
                double rotation = 0;
                int structureType = 0;
                string material = "";
                string stirrup = "";


                for (int j = 0; j < nameList.Count; j++)
                {
                    if (columns[i].SteelColumnCategory == SteelColumnCategory.ColumnSame)
                    {
                        var squareColumn = (SColumnSSame)columns[i];
                        // If no steel section has this shape name, break skips every remaining
                        // member of this column section, so none of them gets a row.
                        if (sections.Where(x => x.Name == squareColumn.Shape).Count() == 0) { break; }
                        // When several sections share the shape name, only the first match is
                        // used.
                        var squareSection = sections.Where(x => x.Name == squareColumn.Shape).ToList()[0];

                        name = nameList[j];
                        // Only the first strength entry is written as the material.
                        material = squareColumn.Strength[0];

                        param = squareSection.Params.ToList();

                        profile = squareSection.ShapeText;
                        // The label joins the shape text and the non-zero parameters with '*'.
                        // ShapeText H with params 400, 200, 8, 13 and then zeros gives
                        // "H-400*200*8*13". Zeros are dropped by comparing the converted string
                        // with "0", and Convert.ToString formats with the current culture.
                        stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));
                    }

                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;

                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Uses the same scheme as steel columns, for beams with structure type 3. Only Straight
        /// sections give real data; other categories give default rows. Returns null for a null
        /// member list, but the constructor calls it only when Beams is present.
        /// </summary>
        private List<string> GetSteelBeam(IReadOnlyList<Beam> members, IReadOnlyList<ISteelBeam> beams, IReadOnlyList<ISteelSection> sections)
        {
            if (members == null) { return null; }

            var list = new List<string>();

            for (int i = 0; i < beams.Count; i++)
            {
                var nameList = members.Where(x => x.IDSection == beams[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = "";
                var param = Enumerable.Repeat(0.0, 10).ToList();
                double rotation = 0;
                int structureType = 3;
                string material = "";
                string stirrup = "";


                for (int j = 0; j < nameList.Count; j++)
                {
                    if (beams[i].SteelBeamCategory == SteelBeamCategory.Straight)
                    {
                        var beam = (SStraight)beams[i];
                        if (sections.Where(x => x.Name == beam.Shape).Count() == 0) { break; }
                        var section = sections.Where(x => x.Name == beam.Shape).ToList()[0];

                        name = nameList[j];
                        material = beam.Strength[0];

                        param = section.Params.ToList();

                        profile = section.ShapeText;
                        stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));
                    }

                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;

                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Girder version with structure type 1. Unlike the beam builder, it also reads Joint
        /// sections and looks up their Shape the same way as Straight ones.
        /// </summary>
        private List<string> GetSteelGirder(IReadOnlyList<Girder> members, IReadOnlyList<ISteelBeam> beams, IReadOnlyList<ISteelSection> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < beams.Count; i++)
            {
                var nameList = members.Where(x => x.IDSection == beams[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = "";
                var param = Enumerable.Repeat(0.0, 10).ToList();
                double rotation = 0;
                int structureType = 1;
                string material = "";
                string stirrup = "";


                for (int j = 0; j < nameList.Count; j++)
                {
                    if (beams[i].SteelBeamCategory == SteelBeamCategory.Straight)
                    {
                        var beam = (SStraight)beams[i];
                        if (sections.Where(x => x.Name == beam.Shape).Count() == 0) { break; }
                        var section = sections.Where(x => x.Name == beam.Shape).ToList()[0];

                        name = nameList[j];
                        material = beam.Strength[0];

                        param = section.Params.ToList();

                        profile = section.ShapeText;
                        stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));
                    }
                    else if (beams[i].SteelBeamCategory == SteelBeamCategory.Joint)
                    {
                        var join = (SJoint)beams[i];
                        if (sections.Where(x => x.Name == join.Shape).Count() == 0) { break; }
                        var joinSection = sections.Where(x => x.Name == join.Shape).ToList()[0];

                        name = nameList[j];
                        material = join.Strength[0];

                        param = joinSection.Params.ToList();

                        profile = joinSection.ShapeText;
                        stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));
                    }

                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;

                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Brace rows take their structure type from the brace kind instead of a fixed code. Rows
        /// are collected in braceList, which is the list returned.
        /// </summary>
        private List<string> GetSteelBraceText(IReadOnlyList<Brace> members, IReadOnlyList<ISteelBrace> braces, IReadOnlyList<ISteelSection> sections)
        {
            var list = new List<string>();
            var braceList = new List<string>();

            for (int i = 0; i < braces.Count; i++)
            {
                var nameList = members.Where(x => x.IDSection == braces[i].ID).Select(x => x.Name).ToList();
                string name = "";
                string profile = "";
                List<double> param = Enumerable.Repeat(0.0, 10).ToList();
                double rotation = 0;
                double structureType = 0;
                string material = "";
                string stirrup = "";

                for (int j = 0; j < nameList.Count; j++)
                {
                    // Only SBraceSSame brace sections are read; other categories get no rows.
                    var brace = braces[i] as SBraceSSame;
                    if (brace == null) break;
                    // A brace whose Shape equals this literal is not looked up in the steel
                    // sections. A fixed row is written instead: profile SR, P1 = 12 and the other
                    // parameters zero, which gives the label "SR-12".
                    if (brace.Shape == "断面積入力")
                    {
                        name = nameList[j];
                        material = brace.Strength[0];

                        param = new List<double>(10) { 12, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

                        profile = "SR";
                        stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                        // Vertical braces get type 2 and horizontal braces get 4.
                        structureType = (brace.Kind == KindBrace.Vertical) ? 2 : 4;

                        string tempOutput = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                        braceList.Add(tempOutput);

                        // continue moves to the next member and skips the section lookup below.
                        continue;
                    }

                    // A missing shape ends the member loop for this brace section and drops the
                    // rows for all later member names.
                    if (sections.Where(x => x.Name == brace.Shape).Count() == 0) break;
                    var section = sections.Where(x => x.Name == brace.Shape).ToList()[0];

                    name = nameList[j];
                    material = brace.Strength[0];

                    param = section.Params.ToList();

                    profile = section.ShapeText;
                    stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                    structureType = (brace.Kind == KindBrace.Vertical) ? 2 : 4;

                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    braceList.Add(output);
                }
            }

            return braceList;
        }

        /// <summary>
        /// RC column rows come directly from the section's own ShapeText, Params and
        /// StrengthConcrete. Everything except the name is computed once per section and repeated
        /// for each member that uses it.
        /// </summary>
        private List<string> GetRCColumn(IReadOnlyList<Column> columns, IReadOnlyList<IRCColumn> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                var nameList = columns.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 0;
                string material = sections[i].StrengthConcrete;
                // The label is built before the swap below, so it keeps the section's original
                // parameter order.
                string stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                // For every shape except RC_Column_SR, P1 and P2 are exchanged in the written
                // columns. Params 600, 800 are written as 800, 600, while the label still reads
                // "-600*800". Params needs at least two entries here, otherwise the indexing
                // throws ArgumentOutOfRangeException.
                if (profile != "RC_Column_SR")
                {
                    var c = param[0];
                    param[0] = param[1];
                    param[1] = c;
                }

                for (int j = 0; j < nameList.Count; j++)
                {
                    name = nameList[j];
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// RC beam rows use structure type 3 and keep the section's parameter order, with no swap.
        /// A null beam list breaks out before the first section and returns an empty list.
        /// </summary>
        private List<string> GetRCBeam(IReadOnlyList<Beam> beams, IReadOnlyList<IRCBeam> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                if (beams == null) { break; }

                var nameList = beams.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 3;
                string material = sections[i].StrengthConcrete;
                string stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                for (int j = 0; j < nameList.Count; j++)
                {
                    name = nameList[j];
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Girder counterpart of GetRCBeam with structure type 1. It matches the same IRCBeam
        /// section list against girders instead of beams.
        /// </summary>
        private List<string> GetRCGirder(IReadOnlyList<Girder> girder, IReadOnlyList<IRCBeam> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                if (girder == null) { break; }

                var nameList = girder.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();


                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 1;
                string material = sections[i].StrengthConcrete;
                string stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                for (int j = 0; j < nameList.Count; j++)
                {
                    name = nameList[j];
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// SRC column rows read the SRC sections through the IRCColumn interface and prefix the
        /// label with "S". Unlike GetRCColumn, P1 and P2 are swapped for every shape.
        /// </summary>
        private List<string> GetSRCColumn(IReadOnlyList<Column> columns, IReadOnlyList<IRCColumn> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                if (columns == null) { break; }

                var nameList = columns.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 0;
                string material = sections[i].StrengthConcrete;
                // The label uses the unswapped parameters. A ShapeText T with params 500, 700
                // gives "ST-500*700", while P1 and P2 are written as 700, 500.
                string stirrup = "S" + profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));
                var c = param[0];
                param[0] = param[1];
                param[1] = c;

                for (int j = 0; j < nameList.Count; j++)
                {
                    name = nameList[j];
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Beam rows from SRC sections, with structure type 3, an "S"-prefixed label and no
        /// parameter swap.
        /// </summary>
        private List<string> GetSRCBeam(IReadOnlyList<Beam> beams, IReadOnlyList<IRCBeam> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                if (beams == null) { break; }

                var nameList = beams.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 3;
                string material = sections[i].StrengthConcrete;
                string stirrup = "S" + profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                for (int j = 0; j < nameList.Count; j++)
                {
                    name = nameList[j];
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Girder rows from SRC sections: same as GetSRCBeam except that structure type is 1.
        /// </summary>
        private List<string> GetSRCGirder(IReadOnlyList<Girder> girder, IReadOnlyList<IRCBeam> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                if (girder == null) { break; }

                var nameList = girder.Where(x => x.IDSection == sections[i].ID).Select(x => x.Name).ToList();


                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 1;
                string material = sections[i].StrengthConcrete;
                string stirrup = "S" + profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                for (int j = 0; j < nameList.Count; j++)
                {
                    name = nameList[j];
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }

        /// <summary>
        /// Pile rows are written per pile, not per section. Each row is named after the pile, uses
        /// the fixed profile RC_Column_SR and has the literal material "Fc". Duplicate rows are
        /// removed before returning, and the constructor removes duplicates again.
        /// </summary>
        private List<string> GetPileText(IReadOnlyList<Pile> piles, IReadOnlyList<PileProductAssembe> pileProduct)
        {
            var list = new List<string>();

            for (int i = 0; i < piles.Count; i++)
            {
                if (piles == null)
                {
                    break;
                }

                var name = piles[i].Name;

                // ElementAt(0) takes the first product whose ID equals the pile's IDSection. It
                // throws ArgumentOutOfRangeException when no product matches.
                var pileProductWhereID = pileProduct.Where(x => x.ID == piles[i].IDSection).ElementAt(0);

                string reinforcementName = pileProductWhereID.Name;
                string pileName = name;
                string profile = "RC_Column_SR";
                // P1 and P2 are repD and repT of the product's first element (id_order 1).
                var param = new List<double>() { pileProductWhereID[0].repD, pileProductWhereID[0].repT, 0, 0, 0, 0, 0, 0, 0, 0 };
                double rotation = 0;
                int structureType = 0;
                string material = "Fc";
                // The label prefix is "Pile-" rather than the profile text, so repD 600 and repT
                // 100 give "Pile-600*100".
                string stirrup = "Pile-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

                string output = pileName + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                list.Add(output);
            }

            return list.Distinct().ToList();
        }

        /// <summary>
        /// Builds one footing row from a Rect foundation section, enlarged by the footing's
        /// add-thicknesses. The row is named after the section, not the footing, so footings with
        /// the same section and the same add-thicknesses give identical rows.
        /// </summary>
        private string GetFootingText(Footing stbFootings, IReadOnlyList<Rect> sections)
        {
            var footing = stbFootings;
            // ElementAt(0) throws ArgumentOutOfRangeException when no Rect section has the
            // footing's IDSection.
            var section = sections.Where(x => x.ID == stbFootings.IDSection).ElementAt(0);


            var fdWidthX = section.WidthX;
            var fdWidthY = section.WidthY;
            var fdDepth = section.Depth;

            var fdAddStX = footing.ThicknessAddStartX;
            var fdAddStY = footing.ThicknessAddStartY;
            var fdAddEndX = footing.ThicknessAddEndX;
            var fdAddEndY = footing.ThicknessAddEndY;


            // The size on each axis is the section width plus both add-thicknesses on that axis.
            // WidthX 2000 with start and end adds of 100 and 150 gives 2250.
            var width = fdWidthX + fdAddStX + fdAddEndX;
            var depth = fdWidthY + fdAddStY + fdAddEndY;


            string name = section.Name;
            string profile = "RC_Column_SB";
            // P1 takes the Y-direction size and P2 the X-direction size, and the other eight
            // parameters are zero.
            var param = new List<double>() { depth, width,0,0,0,0,0,0,0,0 };

            double rotation = 0;
            int structureType = 0;
            string material = section.StrengthConcrete;
            // With a Y size of 2500 and an X size of 2250, the label is "Footing-2500*2250".
            string stirrup = "Footing-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));

            string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
            return output;
        }

        /// <summary>
        /// Foundation column rows reuse the RC column sections, matched through IDSectionFD. P1 and
        /// P2 are always swapped after the label is built, whatever the shape.
        /// </summary>
        private List<string> GetFoundationColumnText(IReadOnlyList<FoundationColumn> columns, IReadOnlyList<IRCColumn> sections)
        {
            var list = new List<string>();

            for (int i = 0; i < sections.Count; i++)
            {
                if (columns == null) { break; }

                var nameList = columns.Where(x => x.IDSectionFD == sections[i].ID).Select(x => x.Name).ToList();

                string name = "";
                string profile = sections[i].ShapeText;
                var param = sections[i].Params.ToList();
                double rotation = 0;
                int structureType = 0;
                string material = sections[i].StrengthConcrete;
                string stirrup = profile + "-" + string.Join("*", param.Select(x => Convert.ToString(x)).Where(x => x != "0"));
                var c = param[0];
                param[0] = param[1];
                param[1] = c;

                for (int j = 0; j < nameList.Count; j++)
                {
                    // The "_FD" suffix makes these row names differ from the member's plain name,
                    // so they are not merged with other rows that use that name.
                    name = nameList[j] + "_FD";
                    string output = name + "," + profile + "," + string.Join(",", param) + "," + rotation.ToString() + "," + structureType.ToString() + "," + material + "," + stirrup;
                    list.Add(output);
                }
            }

            return list;
        }
    }
}
