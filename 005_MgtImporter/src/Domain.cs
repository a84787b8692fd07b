using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MgtImporter.Boundary;
using MgtImporter.Element;
using MgtImporter.Load;
using MgtImporter.Material;
using MgtImporter.Model;
using MgtImporter.Section;

namespace MgtImporter
{
    /// <summary>
    /// A MIDAS .mgt model. The constructor keeps the path; Read parses the file. Lists of parts the
    /// file lacks are null (plates, thicknesses, supports, releases, loads) except nodes, frames,
    /// sections and materials, which are then empty.
    /// </summary>
    public class Domain
    {
        /// <summary>
        /// The existing load readers look for these exact header lines.
        /// </summary>
        private const string ConLoadHeader = "*CONLOAD    ; Nodal Loads";
        private const string BeamLoadHeader = "*BEAMLOAD    ; Element Beam Loads";

        private readonly string _path;

        public string Message { get; private set; } = string.Empty;
        public IReadOnlyList<Node> Nodes { get; private set; } = new List<Node>();
        public IReadOnlyList<BeamElement> Beams { get; private set; } = new List<BeamElement>();
        public IReadOnlyList<IFrameElement> Frames => Beams;
        public IReadOnlyList<PlateElement> Plates { get; private set; }
        public IReadOnlyList<ISection> Sections { get; private set; } = new List<ISection>();
        public IReadOnlyList<Thickness> Thicknesses { get; private set; }
        public IReadOnlyList<IMaterial> Materials { get; private set; } = new List<IMaterial>();
        public IReadOnlyList<Constrain> Constrains { get; private set; }
        public IReadOnlyList<BeamEndRelease> BeamEndReleases { get; private set; }
        public IReadOnlyList<NodalLoad> NodalLoads { get; private set; }
        public IReadOnlyList<BeamLoad> BeamLoads { get; private set; }

        /// <summary>
        /// The static load cases of *STLDCASE, in their order, that carry nodal or beam loads.
        /// </summary>
        public IEnumerable<string> AssignedLoadCaseNames { get; private set; } = new List<string>();

        /// <summary>
        /// SectionList.csv rows (no header) for the DB/USER sections that frames use:
        /// Name,Section Type,P1..P10,Rotation,Structure Type,Material,Profile, with the material of
        /// the first frame using the section.
        /// </summary>
        public IEnumerable<string> EELSectionList => Sections.OfType<IDBUSERSection>()
            .Select(s => (s, frame: Beams.FirstOrDefault(x => x.ProNo == s.No)))
            .Select(x => (x.s, mat: x.frame == null ? null : Materials.FirstOrDefault(m => m.No == x.frame.MatNo)))
            .Where(x => x.mat != null)
            .Select(x => $"{x.s.NameRegistered},{x.s.Shape},{x.s.GetParams(x.mat.Type.ToString())},0,1,{x.mat.NameRegistered},{x.s.GetProfile(x.mat.Type.ToString())}")
            .ToList();

        public Domain(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Reads the file. Returns false with Message set when the file is missing, is not an mgt
        /// model, uses units other than kN and m, or has a line that can't be read.
        /// </summary>
        public bool Read()
        {
            if (!File.Exists(_path))
            {
                Message = $"ファイルが見つかりません: {_path}";
                return false;
            }

            var nodes = new List<Node>();
            var beams = new List<BeamElement>();
            var plates = new List<PlateElement>();
            var sections = new List<ISection>();
            var materials = new List<IMaterial>();
            List<Thickness> thicknesses = null;
            List<string> constrainTexts = null;
            List<string> releaseTexts = null;
            var nodalLoads = new List<NodalLoad>();
            var beamLoads = new List<BeamLoad>();
            var caseNames = new List<string>();
            string loadCase = null;
            bool hasNode = false;

            string key = string.Empty;
            try
            {
                foreach (var block in SplitSections(File.ReadAllLines(_path)))
                {
                    key = block.Key;
                    var rows = block.Lines.Select(Items).ToList();
                    switch (key)
                    {
                        case "*UNIT":
                            if (rows.Count > 0 && (rows[0][0] != "KN" || rows[0][1] != "M"))
                            {
                                Message = $"単位系 {rows[0][0]}, {rows[0][1]} には対応していません。KN, M で出力したmgtファイルを指定してください。";
                                return false;
                            }
                            break;
                        case "*NODE":
                            hasNode = true;
                            nodes.AddRange(rows.Select(x => new Node(int.Parse(x[0]), ToDouble(x[1]), ToDouble(x[2]), ToDouble(x[3]))));
                            break;
                        case "*ELEMENT":
                            // Other element kinds (WALL, SOLID ...) are not read.
                            beams.AddRange(rows.Where(x => Enum.IsDefined(typeof(ElementType), x[1])).Select(x => new BeamElement(x)));
                            plates.AddRange(rows.Where(x => x[1] == "PLATE").Select(x => new PlateElement(x)));
                            break;
                        case "*MATERIAL":
                            // SRC materials are not read; their frames show as unsupported.
                            materials.AddRange(rows.Where(x => Enum.IsDefined(typeof(MaterialType), x[1])).Select(x => new MgtMaterial(x)));
                            break;
                        case "*SECTION":
                            sections.AddRange(ExtractSections(rows));
                            break;
                        case "*THICKNESS":
                            thicknesses = thicknesses ?? new List<Thickness>();
                            thicknesses.AddRange(rows.Where(x => x[1] == "VALUE").Select(x => new Thickness(x)));
                            break;
                        case "*CONSTRAINT":
                            constrainTexts = constrainTexts ?? new List<string>();
                            constrainTexts.AddRange(block.Lines);
                            break;
                        case "*FRAME-RLS":
                            releaseTexts = releaseTexts ?? new List<string>();
                            releaseTexts.AddRange(block.Lines);
                            break;
                        case "*STLDCASE":
                            caseNames.AddRange(rows.Select(x => x[0]));
                            break;
                        case "*USE-STLD":
                            loadCase = block.Argument;
                            if (!caseNames.Contains(loadCase))
                            {
                                Message = $"荷重ケース {loadCase} は *STLDCASE に登録されていません。";
                                return false;
                            }
                            break;
                        case "*CONLOAD":
                            nodalLoads.AddRange(NodalLoad.Extract(new[] { ConLoadHeader }.Concat(block.Lines).ToList(), loadCase));
                            break;
                        case "*BEAMLOAD":
                            beamLoads.AddRange(BeamLoad.Extract(new[] { BeamLoadHeader }.Concat(block.Lines).ToList(), loadCase));
                            break;
                    }
                }
                key = "*CONSTRAINT";
                Constrains = Constrain.Extract(constrainTexts);
                key = "*FRAME-RLS";
                BeamEndReleases = BeamEndRelease.Extract(releaseTexts);
            }
            catch (Exception e)
            {
                Message = $"{key} を読み込めません: {e.Message}";
                return false;
            }

            if (!hasNode)
            {
                Message = $"*NODE がありません。MIDASのmgtファイルを指定してください: {_path}";
                return false;
            }

            Nodes = nodes;
            Beams = beams;
            Plates = plates.Count == 0 ? null : plates;
            Sections = sections;
            Materials = materials;
            Thicknesses = thicknesses;
            NodalLoads = nodalLoads.Count == 0 ? null : nodalLoads;
            BeamLoads = beamLoads.Count == 0 ? null : beamLoads;
            AssignedLoadCaseNames = caseNames.Where(x => nodalLoads.Any(l => l.LoadCase == x) || beamLoads.Any(l => l.LoadCase == x)).ToList();
            return true;
        }

        /// <summary>
        /// DBUSER rows and four-line VALUE records. A record starts with its number and a type
        /// word; records of other types (SRC, TAPERED, COMBINED ...) and their further lines are
        /// skipped, so frames using them show as unsupported.
        /// </summary>
        private static IEnumerable<ISection> ExtractSections(IReadOnlyList<string[]> rows)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i][1] == "DBUSER")
                    yield return new DBUSERSection(rows[i]);
                else if (rows[i][1] == "VALUE")
                {
                    yield return new ValueSection(rows.Skip(i).Take(4).ToList());
                    i += 3;
                }
            }
        }

        /// <summary>
        /// Groups the lines under each "*KEY" line (the part before ',' or ';', upper case; the
        /// text after the comma is the argument, e.g. the case of "*USE-STLD, DL"). Empty lines and
        /// ';' comments are dropped, and each line is trimmed.
        /// </summary>
        private static List<(string Key, string Argument, List<string> Lines)> SplitSections(IEnumerable<string> lines)
        {
            var blocks = new List<(string Key, string Argument, List<string> Lines)>();
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";")) continue;
                if (line.StartsWith("*"))
                {
                    var head = line.Split(';')[0].Split(',');
                    blocks.Add((head[0].Trim().ToUpperInvariant(), head.Length > 1 ? head[1].Trim() : string.Empty, new List<string>()));
                }
                else if (blocks.Count > 0)
                    blocks[blocks.Count - 1].Lines.Add(line);
            }
            return blocks;
        }

        private static string[] Items(string line)
        {
            return line.Split(',').Select(x => x.Trim()).ToArray();
        }

        internal static double ToDouble(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static string ToText(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
