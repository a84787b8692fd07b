/*
 * Holds the settings and model tables for a structural model: nodes, elements, springs, meshes,
 * walls, materials, sections, thicknesses, boundaries, loads and joints. Each table is a list of
 * generic value-pair structs and has its own integer count. The constructor leaves every list
 * empty, zeroes the counts it names and turns on all output, bake-kind and export switches, but
 * not BakeFlag. It also sets kN and m as both input and output units, builds six CSV list paths
 * under the user's application data folder and creates one instance of each export data holder.
 * The class has no methods, so other code reads and writes these members directly.
 */
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;
using RCBeam;
using RCColumn;
using System;
using Rhino.NodeInCode;
using System.Security.Policy;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace EEL
{
    public class GHtoMIDASCondition
    {
        /// <summary>
        /// The constructor body runs after the property initializers further down. A member given a
        /// value in both places ends with the value set here. Members this body does not touch keep
        /// their initializer value or the language default: false, 0 or null.
        /// </summary>
        public GHtoMIDASCondition()
        {
            // Each table starts as an empty list rather than null, so a caller can Add to it or
            // enumerate it right after construction without a null check. The public setters still
            // let a caller replace a list.
            this.NodeValues = new List<ValuePair4<double, double, double, int>>();
            this.ElementValues = new List<ValuePair9<double, double, string, string, double, double, double, double, double>>();
            this.SpringValues = new List<ValuePair10<double, double, double, double, double, double, double, double, double, double>>();
            this.MeshValues = new List<ValuePair8<double, double, double, double, string, string, double, int>>();
            this.WallElementValues = new List<ValuePair7<double, double, double, double, string, string, string>>();

            this.MaterialValues = new List<ValuePair11<string, string, string, double, double, double, double, double, double, double, double>>();
            this.LoadListValues = new List<ValuePair10<string, string, double, string, string, double, string, string, double, string>>();

            // Section rows use ValueTuple instead of a ValuePair struct. They have seven leading
            // fields and then an eighth type argument that is itself a tuple: six doubles, an int
            // and a further four-field tuple of string, string, int, int.
            this.SectionValues = new List<ValueTuple<string, string, double, double, double, double, double, (double, double, double, double, double, double, int, (string, string, int, int))>>();
            this.ThickValues = new List<ValuePair4<int, double, double, string>>();
            this.WallListValues = new List<ValuePair3<string, double, string>>();
            this.BoundaryValues = new List<ValuePair7<int, int, int, int, int, int, int>>();
            this.GLoadValues = new List<ValuePair4<double, double, double, string>>();
            this.PLoadValues = new List<ValuePair8<int, double, double, double, double, double, double, string>>();
            this.ULoadValues = new List<ValuePair4<int, double, string, string>>();
            this.PresLoadValues = new List<ValuePair4<int, double, string, string>>();
            this.JointListValues = new List<ValuePair23<string, string, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, string>>();

            // WallElementCount, WallListCount, BoundaryCount and the four load counters are not
            // listed here. As int properties they start at 0 anyway, so every counter begins at
            // zero.
            this.NodeCount = 0;
            this.ElementCount = 0;
            this.SpringCount = 0;
            this.MeshCount = 0;
            this.SectionCount = 0;
            this.MaterialCount = 0;
            this.ThickCount = 0;
            this.LoadListCount = 0;
            this.SteelJointCount = 0;

            // All six output switches start true. OutputSeciton is a public name as spelled, so
            // renaming it changes what every caller compiles against.
            this.OutputNode = true;
            this.OutputElement = true;
            this.OutputMaterial = true;
            this.OutputSeciton = true;
            this.OutputBoundary = true;
            this.OutputLoad = true;

            this.OutputForceUnit = "kN";
            this.OutputSizeUnit = "m";
            this.InputForceUnit = "kN";
            this.InputSizeUnit = "m";
            // FontSize 9.0 matches the default that SnapCondition uses for its own FontSize.
            this.CoLength = 0.1;
            this.Offset = 0.0;
            this.FontSize = 9.0;
            // LoadPreviewScalingFactor also has a property initializer of 1.0. This assignment
            // runs later and wins, so changing only the initializer would have no effect.
            this.LoadPreviewScalingFactor = 1.0;

            // Each path is computed once, from the current user's roaming application data folder
            // joined with a fixed relative path. Path.Combine only builds the string, so the file
            // need not exist. A later change of that folder is not picked up unless code
            // overwrites these public fields.
            SectionListFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Grasshopper\Libraries\EEL\SectionList.csv");
            MaterialListFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Grasshopper\Libraries\EEL\MaterialList.csv");
            ThickListFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Grasshopper\Libraries\EEL\ThickList.csv");
            JointListFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Grasshopper\Libraries\EEL\JointList.csv");
            FloorListFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Grasshopper\Libraries\EEL\FloorLoadList.csv");
            WallListFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Grasshopper\Libraries\EEL\WallList.csv");

            // BakeFlag starts false, unlike the four bake-kind switches and the six export
            // switches below it, which all start true.
            this.BakeFlag = false;
            this.BakeLine = true;
            this.Bake3DLine = true;
            this.Bake3DPoint = true;
            this.Bake3DSurface = true;

            this.ExportMGT = true;
            this.ExportS7i = true;
            this.ExportSTB20 = true;
            this.ExportSTB14 = true;
            this.ExportWST = true;
            this.ExportCEDXM = true;

            this.DeleteDuplicationFlag = true;

            // Every export data holder is created here, so none of these five properties is null
            // right after construction.
            this.MidasData = new MidasData();
            this.SNAPData = new SNAPData();
            this.STBData = new STBData();
            this.CEDXMData = new CEDXMData();
            this.WSTData = new WSTData();

        }

        /// <summary>
        /// Starts empty through its initializer rather than the constructor. Each entry is itself a
        /// list of strings.
        /// </summary>
        public List<List<string>> FloorLoadListValues { get; set; } = new List<List<string>>();

        /// <summary>
        /// Typed as IReadOnlyList but backed by a List&lt;string&gt;. Callers cannot add names
        /// through this type, but they can swap in a whole new list through the setter.
        /// </summary>
        public IReadOnlyList<string> RenderLoadCaseNames { get; set; } = new List<string>();
        public IReadOnlyList<string> AssignedLoadCaseNames { get; set; } = new List<string>();

        public bool IsRenderFloorLoadRegion { get; set; } = true;
        public bool IsLoadAutoScaling { get; set; } = true;
        public double LoadPreviewScalingFactor { get; set; } = 1.0;
        public double LoadPreviewBaseValue { get; set; } = 1.0;
        public ColorSetting ColorSetting { get; set; } = new ColorSetting();

        public List<LoadCombination> LoadCombinations { get; set; } = new List<LoadCombination>();

        /// <summary>
        /// Neither flag is set by the constructor or an initializer, so both start false.
        /// </summary>
        public bool CanExportingSTBAndCEDXM { get; set; }
        public bool HasOpenedForm { get; set; }
        /// <summary>
        /// The six list paths are public fields, not properties, and get their values only in the
        /// constructor.
        /// </summary>
        public string SectionListFilePath;
        public string MaterialListFilePath;
        public string ThickListFilePath;
        public string JointListFilePath;
        public string FloorListFilePath;
        public string WallListFilePath;

        public List<ValuePair4<double, double, double, int>> NodeValues { get; set; }
        public List<ValuePair9<double, double, string, string, double, double, double, double, double>> ElementValues { get; set; }
        public List<ValuePair10<double, double, double, double, double, double, double, double, double, double>> SpringValues { get; set; }
        public List<ValuePair8<double, double, double, double, string, string, double, int>> MeshValues { get; set; }
        public List<ValuePair7<double, double, double, double, string, string, string>> WallElementValues { get; set; }

        public List<ValuePair11<string, string, string, double, double, double, double, double, double, double, double>> MaterialValues { get; set; }
        public List<ValuePair10<string, string, double, string, string, double, string, string, double, string>> LoadListValues { get; set; }

        public List<ValueTuple<string, string, double, double, double, double, double, (double, double, double, double, double, double, int, (string, string, int, int))>> SectionValues { get; set; }
        public List<ValuePair4<int, double, double, string>> ThickValues { get; set; }
        public List<ValuePair3<string, double, string>> WallListValues { get; set; }

        public List<ValuePair7<int, int, int, int, int, int, int>> BoundaryValues { get; set; }

        public List<ValuePair4<double, double, double, string>> GLoadValues { get; set; }
        public List<ValuePair8<int, double, double, double, double, double, double, string>> PLoadValues { get; set; }

        public List<ValuePair4<int, double, string, string>> ULoadValues { get; set; }
        public List<ValuePair4<int, double, string, string>> PresLoadValues { get; set; }

        public List<ValuePair23<string, string, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, string>> JointListValues { get; set; }

        /// <summary>
        /// Counts are stored apart from the lists. Nothing in this class keeps a count equal to its
        /// list's length, so code that relies on a count must update it when it adds or removes
        /// rows.
        /// </summary>
        public int NodeCount { get; set; }
        public int ElementCount { get; set; }
        public int SpringCount { get; set; }
        public int MeshCount { get; set; }
        public int WallElementCount { get; set; }
        public int SectionCount { get; set; }
        public int ThickCount { get; set; }
        public int WallListCount { get; set; }
        public int LoadListCount { get; set; }
        public int MaterialCount { get; set; }
        public int BoundaryCount { get; set; }
        public int GLoadCount { get; set; }
        public int PLoadCount { get; set; }
        public int ULoadCount { get; set; }
        public int PresLoadCount { get; set; }
        public int SteelJointCount { get; set; }

        public bool OutputNode { get; set; }
        public bool OutputElement { get; set; }
        public bool OutputMaterial { get; set; }
        public bool OutputSeciton { get; set; }
        public bool OutputBoundary { get; set; }
        public bool OutputLoad { get; set; }

        public bool BakeFlag { get; set; }
        public bool Bake3DPoint { get; set; }
        public bool BakeLine { get; set; }
        public bool Bake3DLine { get; set; }
        public bool Bake3DSurface { get; set; }
        public bool ExportMGT { get; set; }
        public bool ExportS7i { get; set; }
        public bool ExportSTB20 { get; set; }
        public bool ExportSTB14 { get; set; }
        public bool ExportWST { get; set; }
        public bool ExportCEDXM { get; set; }

        // delete the same elements with duplication
        public bool DeleteDuplicationFlag { get; set; }



        public string OutputForceUnit { get; set; }
        public string OutputSizeUnit { get; set; }
        public string InputForceUnit { get; set; }
        public string InputSizeUnit { get; set; }

        public double CoLength { get; set; }
        public double Offset { get; set; }
        public double FontSize { get; set; }

        // Bounds of the output button
        private System.Drawing.Rectangle OutputButtonBounds { get; set; }

        // For EEL-data Export
        // MIDAS
        public MidasData MidasData { get; set; }
        // SNAP
        public SNAPData SNAPData { get; set; }
        // STB
        public STBData STBData { get; set; }
        // CEDXM
        public CEDXMData CEDXMData { get; set; }
        public WSTData WSTData { get; set; }

        /// <summary>
        /// The constructor does not create this object, so it keeps its default until something
        /// assigns it.
        /// </summary>
        public SectionFile sectionFile { get; set; }
    }


}
