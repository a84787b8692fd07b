using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using DATA;
using EEL.Midas;
using static EEL.AssembleComponent;
using Section = EEL.AssembleComponent.Section;
using Material = EEL.AssembleComponent.Material;

namespace EEL
{
    /// <summary>
    /// MIDAS出力用のデータ (MIDAS/Gen text model, .mgt)
    /// </summary>
    public class MidasData
    {
        public List<Node> Nodes { get; set; } = new List<Node>();
        public List<Element> Elements { get; set; } = new List<Element>();
        public List<MeshElement> MeshElements { get; set; } = new List<MeshElement>();
        public List<SpringElement> SpringElements { get; set; } = new List<SpringElement>();
        public List<Section> Sections { get; set; } = new List<Section>();
        public List<Thick> ThickList { get; set; } = new List<Thick>();
        public List<Material> Materials { get; set; } = new List<Material>();
        public List<Boundary> Boundaries { get; set; } = new List<Boundary>();
        public List<AssembleComponent.Load> Loads { get; set; } = new List<AssembleComponent.Load>();
        public List<Assemble_GLoad> GLoads { get; set; } = new List<Assemble_GLoad>();
        public List<Assemble_PLoad> PLoads { get; set; } = new List<Assemble_PLoad>();
        public List<Assemble_ULoad> ULoads { get; set; } = new List<Assemble_ULoad>();
        public List<Assemble_FLoad> FLoads { get; set; } = new List<Assemble_FLoad>();
        public List<Assemble_PresLoad> PresLoads { get; set; } = new List<Assemble_PresLoad>();
        public List<Group> FloorGroup { get; set; } = new List<Group>();
        public List<Group> StructureGroup { get; set; } = new List<Group>();
        public List<Group> GridXGroup { get; set; } = new List<Group>();
        public List<Group> GridYGroup { get; set; } = new List<Group>();
        public Dictionary<string, Group> BoundaryGroup { get; set; } = new Dictionary<string, Group>();
        public List<LoadCombination> LoadCombinations { get; set; } = new List<LoadCombination>();

        /// <summary>
        /// Load directions 0 to 5 of EEL's uniform, pressure and floor loads.
        /// </summary>
        private static readonly string[] Directions = { "LX", "LY", "LZ", "GX", "GY", "GZ" };

        /// <summary>
        /// MGTの出力. Writes fileName + ".mgt". Coordinates and load values are taken in the input
        /// units (kN or N, m, cm or mm) and written in the output units, which *UNIT names; section
        /// sizes and thicknesses are held in mm. Undefined sections and materials (-1) are written as
        /// 999. Steel grades MIDAS does not know stop the export before the file is written; a USER
        /// material whose Young's modulus is not a number is reported after the file is written.
        /// </summary>
        public void WriteMidas(string fileName, bool outputNode, bool outputElement, bool outputMaterial, bool outputSection, bool outputBoundary, bool outputLoad, string inputForceUnit, string inputSizeUnit, string outputForceUnit, string outputSizeUnit, bool outputJoint)
        {
            if (outputMaterial)
            {
                var (isValid, invalidNames) = MidasDataUtility.IsValidSteelStandardName(Materials);
                if (!isValid)
                {
                    throw new Exception(EelErrorMessage.InvalidSteelNamesForMidas(invalidNames.ToList()));
                }
            }
            // Scale factors from the input units to the output units (N and m as base).
            Func<string, double> forceN = u => u == "N" ? 1.0 : 1000.0;
            Func<string, double> lengthM = u => u == "mm" ? 0.001 : u == "cm" ? 0.01 : 1.0;
            double fF = forceN(inputForceUnit) / forceN(outputForceUnit);
            double fL = lengthM(inputSizeUnit) / lengthM(outputSizeUnit);
            double fMm = 0.001 / lengthM(outputSizeUnit);
            double fStress = forceN(outputForceUnit) / Math.Pow(lengthM(outputSizeUnit), 2);
            var errors = new List<string>();

            using (var sw = new StreamWriter(fileName + ".mgt", false, Encoding.GetEncoding("shift_jis")))
            {
                sw.WriteLine(";---------------------------------------------------------------------------");
                sw.WriteLine(";  midas Gen TEXT(MGT) FILE. (EEL)");
                sw.WriteLine(";---------------------------------------------------------------------------");
                sw.WriteLine();
                sw.WriteLine("*UNIT    ; Unit System");
                sw.WriteLine("; FORCE, LENGTH, HEAT, TEMPER");
                sw.WriteLine("   " + outputForceUnit.ToUpper() + ", " + outputSizeUnit.ToUpper() + ", " + (outputForceUnit == "N" ? "J" : "KJ") + ", C");
                sw.WriteLine();

                if (outputNode)
                {
                    sw.WriteLine("*NODE    ; Nodes");
                    sw.WriteLine("; iNO, X, Y, Z");
                    foreach (var node in Nodes)
                    {
                        sw.WriteLine(Row(node.No + 1, node.X * fL, node.Y * fL, node.Z * fL));
                    }
                    sw.WriteLine();
                }

                if (outputElement)
                {
                    // Frame types 0 to 3 are BEAM, TRUSS, TENSTR and COMPTR. Plates continue the
                    // numbering after the frames (No + 1).
                    string[] frameTypes = { "BEAM", "TRUSS", "TENSTR", "COMPTR" };
                    sw.WriteLine("*ELEMENT    ; Elements");
                    sw.WriteLine("; iEL, TYPE, iMAT, iPRO, iN1, iN2, ANGLE, iSUB                   ; Frame  Element");
                    sw.WriteLine("; iEL, TYPE, iMAT, iTHK, iN1, iN2, iN3, iN4, iSUB, iWID          ; Planar Element");
                    foreach (var e in Elements)
                    {
                        sw.WriteLine(Row(e.No + 1, frameTypes[e.type], e.mat_no == -1 ? 999 : e.mat_no, e.sec_no == -1 ? 999 : e.sec_no,
                            e.I + 1, e.J + 1, e.RotateAxis, 0));
                    }
                    // Plate types 0 to 3 are thick, thin, thick with and thin with the in-plane
                    // rotation: iSUB 1 (thick) or 2 (thin), iWID 1 with the rotation. A triangle's
                    // indexD of -1 is written as iN4 = 0.
                    foreach (var m in MeshElements)
                    {
                        sw.WriteLine(Row(m.No + 1, "PLATE", m.mat_no, m.thick_no, m.indexA + 1, m.indexB + 1, m.indexC + 1,
                            m.indexD + 1, m.type % 2 + 1, m.type / 2));
                    }
                    sw.WriteLine();

                    // 構造グループ
                    var groups = FloorGroup.Concat(GridXGroup).Concat(GridYGroup).Concat(StructureGroup).ToList();
                    if (groups.Count > 0)
                    {
                        sw.WriteLine("*GROUP    ; Group");
                        sw.WriteLine("; NAME, NODE_LIST, ELEM_LIST, PLANE_TYPE");
                        foreach (var g in groups)
                        {
                            sw.WriteLine("   " + g.Name + ", " + string.Join(" ", g.NodeGroup) + ", " + string.Join(" ", g.ElementGroup) + ", 0");
                        }
                        sw.WriteLine();
                    }
                }

                if (outputMaterial)
                {
                    sw.WriteLine("*MATERIAL    ; Material");
                    sw.WriteLine("; iMAT, TYPE, MNAME, SPHEAT, HEATCO, PLAST, TUNIT, bMASS, DAMPRATIO, [DATA1]           ; STEEL, CONC, USER");
                    sw.WriteLine("; [DATA1] : 1, DB, NAME, CODE, USEELAST, ELAST");
                    sw.WriteLine("; [DATA1] : 2, ELAST, POISN, THERMAL, DEN, MASS");
                    foreach (var mat in Materials)
                    {
                        // The catalogue grade (p[0]) is written for steel and concrete; USER gives
                        // the values: Young's modulus p[0] [N/mm2], Poisson p[1], thermal p[2],
                        // weight p[3] and mass p[4] density.
                        string head = mat.no + ", ";
                        if (MaterialType.IsSteel(mat.type))
                        {
                            sw.WriteLine("   " + head + "STEEL, " + mat.name + ", 0, 0, , C, NO, " + MidasDataUtility.GetDefaultDampRatio("STEEL") + ", 1, JIS(S), , " + mat.p[0] + ", NO, 0");
                        }
                        else if (MaterialType.IsConcrete(mat.type))
                        {
                            sw.WriteLine("   " + head + "CONC, " + mat.name + ", 0, 0, , C, NO, " + MidasDataUtility.GetDefaultDampRatio("CONC") + ", 1, JIS(RC), , " + mat.p[0] + ", NO, 0");
                        }
                        else if (MaterialType.IsUser(mat.type))
                        {
                            if (!double.TryParse(mat.p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double young))
                            {
                                errors.Add(MidasDataUtility.GetMaterialCodeErrorMessage(mat.no, new List<string> { mat.name }));
                            }
                            sw.WriteLine("   " + head + "USER, " + mat.name + ", 0, 0, , C, NO, " + MidasDataUtility.GetDefaultDampRatio("USER") + ", 2, " +
                                string.Join(", ", new[] { young * 1e6 / fStress, Number(mat.p[1]), Number(mat.p[2]), Number(mat.p[3]) * fF / Math.Pow(fL, 3), Number(mat.p[4]) * fF / Math.Pow(fL, 4) }.Select(Text)));
                        }
                        else
                        {
                            errors.Add(MidasDataUtility.GetMaterialTypeErrorMessage(mat.no, MaterialType.GetValidTypes()));
                        }
                    }
                    sw.WriteLine();
                }

                if (outputSection)
                {
                    sw.WriteLine("*SECTION    ; Section");
                    sw.WriteLine("; iSEC, TYPE, SNAME, [OFFSET], bSD, bWE, SHAPE, [DATA1], [DATA2]                    ; 1st line - DB/USER");
                    sw.WriteLine("; [DATA2] : 2, D1, D2, D3, D4, D5, D6, D7, D8, D9, D10");
                    foreach (var sec in Sections)
                    {
                        // User sections: EEL's P1..P10 [mm] become D1..D10 in the same order.
                        sw.WriteLine(Row(sec.no, "DBUSER", sec.name, "CC", 0, 0, 0, 0, 0, 0, "YES", "NO", Shape(sec.type), 2) + ", " +
                            string.Join(", ", sec.p.Take(10).Select(x => Text(x * fMm))));
                    }
                    sw.WriteLine();

                    sw.WriteLine("*THICKNESS    ; Thickness");
                    sw.WriteLine("; iTHK, TYPE, bSAME, THIK-IN, THIK-OUT, bOFFSET, OFFTYPE, VALUE ; TYPE=VALUE");
                    foreach (var thick in ThickList)
                    {
                        sw.WriteLine(Row(thick.thickNo, "VALUE", "NO", thick.thickM * fMm, thick.thickB * fMm, "NO", 0, 0));
                    }
                    sw.WriteLine();
                }

                if (outputBoundary)
                {
                    sw.WriteLine("*CONSTRAINT    ; Supports");
                    sw.WriteLine("; NODE_LIST, CONST(Dx,Dy,Dz,Rx,Ry,Rz), GROUP");
                    foreach (var b in Boundaries)
                    {
                        sw.WriteLine("   " + (b.No + 1) + ", " + b.X + b.Y + b.Z + b.RX + b.RY + b.RZ + ", ");
                    }
                    sw.WriteLine();

                    if (BoundaryGroup.Count > 0)
                    {
                        sw.WriteLine("*BNDR-GROUP    ; Boundary Group");
                        sw.WriteLine("; NAME, AUTOTYPE");
                        foreach (var name in BoundaryGroup.Keys)
                        {
                            sw.WriteLine("   " + name + ", 0");
                        }
                        sw.WriteLine();
                    }

                    // Spring types 0 to 2 are general, tension-only and compression-only links.
                    // Stiffnesses are [kN/m] along and [kNm/rad] about the element axes.
                    string[] linkTypes = { "GEN", "TENS", "COMP" };
                    sw.WriteLine("*ELASTICLINK    ; Elastic Link");
                    sw.WriteLine("; iNO, iNODE1, iNODE2, LINK, ANGLE, SDx, SDy, SDz, SRx, SRy, SRz, bSHEAR, DRy, DRz, GROUP ; GEN");
                    sw.WriteLine("; iNO, iNODE1, iNODE2, LINK, ANGLE, SDx, bSHEAR, DRy, DRz, GROUP                          ; TENS, COMP");
                    foreach (var s in SpringElements)
                    {
                        var k = s.Stiffness;
                        var values = new object[] { k[0] * fF / fL, k[1] * fF / fL, k[2] * fF / fL, k[3] * fF * fL, k[4] * fF * fL, k[5] * fF * fL }.Take(s.type == 0 ? 6 : 1);
                        sw.WriteLine(Row(new object[] { s.No + 1, s.I + 1, s.J + 1, linkTypes[s.type], s.RotateAxis }.Concat(values).Concat(new object[] { "NO", 0.5, 0.5, s.group ?? "" }).ToArray()));
                    }
                    sw.WriteLine();
                }

                if (outputJoint)
                {
                    // End releases: a fixity of 1 is rigid. Any other value releases the moment
                    // about the local y (JointY) or z (JointZ) axis and keeps that value as the
                    // relative fixity (0 for a pin).
                    sw.WriteLine("*FRAME-RLS    ; Beam End Release");
                    sw.WriteLine("; ELEM_LIST, bVALUE, FLAG-i, Fxi, Fyi, Fzi, Mxi, Myi, Mzi        ; 1st line");
                    sw.WriteLine(";                    FLAG-j, Fxj, Fyj, Fzj, Mxj, Myj, Mzj, GROUP ; 2nd line");
                    foreach (var e in Elements.Where(x => x.JointYI != 1 || x.JointZI != 1 || x.JointYJ != 1 || x.JointZJ != 1))
                    {
                        sw.WriteLine("   " + (e.No + 1) + ", NO, " + Release(e.JointYI, e.JointZI) + ",");
                        sw.WriteLine("           " + Release(e.JointYJ, e.JointZJ) + ", ");
                    }
                    sw.WriteLine();
                }

                if (outputLoad)
                {
                    // Load cases in the order they first appear. Floor loads take theirs from the
                    // load list (case, load, bSBU per case).
                    var floorLoadNames = FLoads.Select(x => x.LoadName).ToList();
                    var usedLoads = Loads.Where(x => floorLoadNames.Contains(x.name)).ToList();
                    var caseNames = GLoads.Select(x => x.LoadCase).Concat(PLoads.Select(x => x.LoadCase)).Concat(ULoads.Select(x => x.LoadCase))
                        .Concat(PresLoads.Select(x => x.LoadCase)).Concat(usedLoads.SelectMany(x => x.p.Where((v, n) => n % 3 == 0))).Distinct().ToList();

                    sw.WriteLine("*STLDCASE    ; Static Load Cases");
                    sw.WriteLine("; LCNAME, LCTYPE, DESC");
                    foreach (var name in caseNames)
                    {
                        sw.WriteLine("   " + name + ", " + CaseType(name) + ", ");
                    }
                    sw.WriteLine();

                    // Floor load types name their load cases, and the floor loads are not given per
                    // case, so both follow *STLDCASE ahead of the case blocks.
                    if (FLoads.Count > 0)
                    {
                        sw.WriteLine("*FLOADTYPE    ; Define Floor Load Type");
                        sw.WriteLine("; NAME, DESC                                                    ; 1st line");
                        sw.WriteLine("; LCNAME1, FLOAD1, bSBU1, ..., LCNAME10, FLOAD10, bSBU10        ; 2nd line");
                        foreach (var load in usedLoads)
                        {
                            sw.WriteLine("   " + load.name + ", ");
                            sw.WriteLine("   " + string.Join(", ", load.p.Select((v, n) => n % 3 == 1 ? Text(Number(v) * fF / (fL * fL)) : v)));
                        }
                        sw.WriteLine();

                        // FloorType 0 is two-way (iDIST 2); 1 and 2 are one-way at 90 and 0 degrees.
                        // BeamDirection 1 puts the sub-beams at 0 degrees, otherwise at 90.
                        sw.WriteLine("*FLOORLOAD    ; Floor Loads");
                        sw.WriteLine("; LTNAME, iDIST, ANGLE, iSBEAM, SBANG, SBUW, DIR, bPROJ, DESC, bEX, bAL, GROUP, NODE1, ..., NODEn  ; iDIST=1,2");
                        foreach (var f in FLoads)
                        {
                            sw.WriteLine(Row(f.LoadName, f.FloorType == 0 ? 2 : 1, f.FloorType == 1 ? 90 : 0, f.BeamCount, f.BeamDirection == 1 ? 0 : 90,
                                f.BeamLoad * fF / fL, Directions[f.fdir], "NO", "", "NO", "NO", "") + ", " + string.Join(", ", f.PointNumber));
                        }
                        sw.WriteLine();
                    }

                    foreach (var name in caseNames)
                    {
                        sw.WriteLine("*USE-STLD, " + name);
                        sw.WriteLine();
                        foreach (var g in GLoads.Where(x => x.LoadCase == name))
                        {
                            sw.WriteLine("; *SELFWEIGHT, X, Y, Z, GROUP");
                            sw.WriteLine("*SELFWEIGHT, " + Text(g.GravityVector.X) + ", " + Text(g.GravityVector.Y) + ", " + Text(g.GravityVector.Z) + ", ");
                            sw.WriteLine();
                        }
                        // PointNumber and LineNumber are 1-based; 0 means the load found no node or
                        // element and is left out.
                        var pLoads = PLoads.Where(x => x.LoadCase == name && x.PointNumber != 0).ToList();
                        if (pLoads.Count > 0)
                        {
                            sw.WriteLine("*CONLOAD    ; Nodal Loads");
                            sw.WriteLine("; NODE_LIST, FX, FY, FZ, MX, MY, MZ, GROUP");
                            foreach (var p in pLoads)
                            {
                                sw.WriteLine(Row(p.PointNumber, p.X * fF, p.Y * fF, p.Z * fF, p.MX * fF * fL, p.MY * fF * fL, p.MZ * fF * fL) + ", ");
                            }
                            sw.WriteLine();
                        }
                        var uLoads = ULoads.Where(x => x.LoadCase == name && x.LineNumber != 0).ToList();
                        if (uLoads.Count > 0)
                        {
                            sw.WriteLine("*BEAMLOAD    ; Element Beam Loads");
                            sw.WriteLine("; ELEM_LIST, CMD, TYPE, DIR, bPROJ, [ECCEN], [VALUE], GROUP");
                            sw.WriteLine(";     [VALUE]       : D1, P1, D2, P2, D3, P3, D4, P4");
                            sw.WriteLine(";     [ECCEN]       : bECCEN, ECCDIR, I-END, J-END, bJ-END");
                            foreach (var u in uLoads)
                            {
                                // A uniform load over the whole member: relative D1 = 0 to D2 = 1.
                                string value = Text(u.Value * fF / fL);
                                sw.WriteLine("   " + (Elements[u.LineNumber - 1].No + 1) + ", BEAM   , UNILOAD, " + Directions[u.dir] + ", NO , NO, aDir[1], , , , 0, " +
                                    value + ", 1, " + value + ", 0, 0, 0, 0, , NO, 0, 0, NO,");
                            }
                            sw.WriteLine();
                        }
                        var presLoads = PresLoads.Where(x => x.LoadCase == name && x.MeshNumber != 0).ToList();
                        if (presLoads.Count > 0)
                        {
                            sw.WriteLine("*PRESSURE    ; Pressure Loads");
                            sw.WriteLine("; ELEM_LIST, CMD, ETYP, LTYP, DIR, VX, VY, VZ, bPROJ, PU, P1, P2, P3, P4, GROUP");
                            foreach (var p in presLoads)
                            {
                                sw.WriteLine("   " + p.MeshNumber + ", PRES, PLATE, FACE, " + Directions[p.dir] + ", 0, 0, 0, NO, " + Text(p.Value * fF / (fL * fL)) + ", 0, 0, 0, 0, ");
                            }
                            sw.WriteLine();
                        }
                    }

                    if (LoadCombinations.Count > 0)
                    {
                        sw.Write(MidasDataUtility.LoadCombHeader);
                        foreach (var comb in LoadCombinations)
                        {
                            sw.WriteLine("   NAME=" + comb.CombName + ", GEN, ACTIVE, 0, 0, " + comb.Description + ", 0, 0, 0");
                            sw.WriteLine("        " + string.Join(", ", comb.CaseNames.Select((c, n) => "ST, " + c + ", " + Text(comb.Coefficients[n]))));
                        }
                        sw.WriteLine();
                    }
                }

                sw.WriteLine("*ENDDATA");
            }

            if (errors.Count > 0)
            {
                throw new Exception(string.Join("\n", errors));
            }
        }

        /// <summary>
        /// One data row: the values joined by ", ", numbers in invariant culture.
        /// </summary>
        private static string Row(params object[] values)
        {
            return "   " + string.Join(", ", values.Select(v => v is double d ? Text(d) : v.ToString()));
        }

        private static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number kept as text in a list; 0 when it is no number.
        /// </summary>
        private static double Number(string text)
        {
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value);
            return value;
        }

        /// <summary>
        /// FLAG and the six values of one end: only My (JointY) and Mz (JointZ) are released.
        /// </summary>
        private static string Release(double jointY, double jointZ)
        {
            return "0000" + (jointY != 1 ? "1" : "0") + (jointZ != 1 ? "1" : "0") + ", 0, 0, 0, 0, " +
                Text(jointY != 1 ? jointY : 0) + ", " + Text(jointZ != 1 ? jointZ : 0);
        }

        /// <summary>
        /// MIDAS shape of an EEL section type: RC and timber rectangles and circles are SB and SR,
        /// a cold-formed box (CB) is B, D1 is SB; the steel shapes keep their names.
        /// </summary>
        private static string Shape(string type)
        {
            switch (type)
            {
                case "RC_Column_SB":
                case "RC_Beam":
                case "W_SB":
                case "D1":
                    return "SB";
                case "RC_Column_SR":
                case "W_SR":
                    return "SR";
                case "CB":
                    return "B";
                default:
                    return type;
            }
        }

        /// <summary>
        /// MIDAS load case type from the first letter of the name: D dead, L live, W wind,
        /// E earthquake, S snow; any other name is USER.
        /// </summary>
        private static string CaseType(string name)
        {
            string first = name.Length > 0 ? name.Substring(0, 1).ToUpper() : "";
            return "DLWES".Contains(first) && first != "" ? first : "USER";
        }
    }
}
