/*
 * Grasshopper component that reads an MGT file from a path into a model object and outputs it for
 * other components. It also keeps the last successfully read model and its path for CSV export.
 * SolveInstance performs a license check once per instance, which sets the message tag and the
 * availability flag. It then builds the model from the path and reads it. The four export methods
 * each write one UTF-8 CSV file into a given directory, overwriting any file of the same name. The
 * custom attributes call all four from their Export button, using the stored model and the folder
 * of the stored path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using EELLicense;
using Grasshopper.Kernel;
using MgtImporter;
using MgtImporter.Element;
using MgtImporter.Material;
using MgtImporter.Model;
using MgtImporter.Section;
using MgtToGH7.Properties;

namespace MgtToGH
{
    /// <summary>
    /// MGT ComponentClass which import mgt file.
    /// </summary>
    public class ImportComponent : GH_Component
    {
        /// <summary>
        /// Last successfully read model; null until the first read succeeds, and kept unchanged
        /// after a failed read.
        /// </summary>
        internal Domain Norbevia { get; private set; }

        /// <summary>
        /// This is set together with Norbevia and is used only to find the folder for the exported
        /// CSV files.
        /// </summary>
        internal string Path { get; private set; }

        /// <summary>
        /// Builds a new list on each access and needs Norbevia to be set; ExportSectionList writes
        /// these entries as rows.
        /// </summary>
        internal List<string> EELSections => Norbevia.EELSectionList.ToList();

        /// <summary>
        /// Once true, later solves of this instance skip the license check.
        /// </summary>
        internal bool HasLicenseStatus { get; set; } = false;

        /// <summary>
        /// Must be true for SolveInstance to get past the license gate and read the file.
        /// </summary>
        internal bool IsAvailable { get; set; } = false;

        /// <summary> Creates new instance. </summary>
        public ImportComponent()
          : base("MGT Import", "Import",
              "mgtファイルの読み込みとcsvファイルの出力を行うコンポーネント\nExportボタンをクリックするとcsvファイルが出力され、出力先のフォルダのエクスプローラーが表示されます。\ncsvファイルは読み込んでいるmgtファイルと同じ場所に出力されます。",
              "EEL", "MGT Import")
        {
            // Shows only the version until the first solve appends the license tag.
            Message = _versionText;
        }

        /// <summary> We need this to create the attributes for that component.</summary>
        public override void CreateAttributes()
        {
            // Replaces the default attributes with ones that draw and handle the Export button.
            m_attributes = new ImportComponentAttribute(this);
        }

        /// <summary> Registers input parameter to controller. </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "Path", "読み込みたいファイルパス", GH_ParamAccess.item);
        }

        /// <summary> Registers output parameter to controller. </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MGT", "MGT", "MGT情報\nBeamコンポーネントなどに接続してください。", GH_ParamAccess.item);

            // Hides the wire leaving the MGT output on the canvas.
            pManager[0].WireDisplay = GH_ParamWireDisplay.hidden;
        }

        /// <summary> SolveInstance. </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs on the first solve only, because HasLicenseStatus is set at the end of the
            // block.
            if (!HasLicenseStatus)
            {
                LicenseManager manager = new LicenseManager();
                manager.ActivateOnlyWithDate();
                ActivationResult status = manager.ResultStatus;
                string msg = manager.Message;
                // The license manager's message is shown as a Blank-level runtime message.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, msg);

                // tag
                string tag = "";
                // Maps the status to a short tag; for example, Academic becomes "Lab", and any
                // status not listed becomes "Free".
                switch (status)
                {
                    case ActivationResult.Pro:
                        tag = "Pro";
                        break;
                    case ActivationResult.Dev:
                        tag = "Dev";
                        break;
                    case ActivationResult.Academic:
                        tag = "Lab";
                        break;
                    case ActivationResult.Beta:
                        tag = "Beta";
                        break;
                    default:
                        tag = "Free";
                        break;
                }

                // The tag goes on a second line under the version text.
                Message = _versionText + "\n" + tag;

                // IsAvailable is set to true here whatever status was returned.
                IsAvailable = true;
                HasLicenseStatus = true;
            }

            if (!IsAvailable) 
            {
                // Clears the license message, so only the error shows.
                ClearRuntimeMessages();
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "認証されているライセンスでは使用できない機能です。");
                return; 
            }

            string path = "";
            // With no path, the method returns with no output, and Norbevia and Path keep their
            // earlier values.
            if (!DA.GetData("Path", ref path)) { return; }

            // Construction only takes the path; Read() does the parsing and reports success.
            Domain norbevia = new Domain(path);

            // If the read fails, Path and Norbevia are left unchanged, so Export still uses the
            // previous model.
            if (!norbevia.Read())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, norbevia.Message);
                return;
            }

            // Path and Norbevia are stored only after a successful read, which keeps the two
            // consistent.
            Path = path;
            Norbevia = norbevia;

            // The output is the same object stored in Norbevia, so downstream components and
            // Export work from one model.
            DA.SetData(0, norbevia);
        }

        /// <summary>
        /// EEL Exportアイコンによって呼び出されるメソッドで、文字列群をcsvで出力するメソッド(mgtに記載されている材料)
        /// </summary>
        /// <param name="materials">mgtに記載されている材料</param>
        /// <param name="directory">MGTファイルのパスから取得したディレクトリ</param>
        internal void ExportMaterialList(
            IReadOnlyList<IMaterial> materials, string directory)
        {
            // A null list writes no file at all, so any older MaterialList.csv in the folder is
            // left as it was.
            if (materials == null) { return; }

            // The file name is joined with "/", and false means overwrite. Encoding.UTF8 makes
            // StreamWriter write a byte-order mark at the start of the file.
            StreamWriter writer = new StreamWriter(
                directory + "/MaterialList.csv", false, Encoding.UTF8);

            // Each file starts with a tag line, then a header line, then the data rows.
            writer.WriteLine("MATERIAL");
            writer.WriteLine(
                "Type,Name,Code/YoungRatio[N/mm2],ポワソン比,線膨張係数,比重,質量密度,Fc,Ft,Fb,Fs");

            // One row per material, taken whole from GetProperty. Those rows must follow the
            // column order of the header above.
            for (int i = 0; i < materials.Count; i++)
                writer.WriteLine(materials[i].GetProperty());

            writer.Close();
        }

        /// <summary>
        /// EEL Exportアイコンによって呼び出されるメソッドで、文字列群をcsvで出力するメソッド(mgtに記載されている梁要素同士を包絡するSection)
        /// </summary>
        /// <param name="beamElements">mgtに記載されている梁要素</param>
        /// <param name="sections">mgtに記載されているSection</param>
        /// <param name="materials">mgtに記載されている材料</param>
        /// <param name="directory">MGTファイルのパスから取得したディレクトリ</param>
        internal void ExportSectionList(
            IReadOnlyList<IFrameElement> beamElements, IReadOnlyList<ISection> sections, 
            IReadOnlyList<IMaterial> materials, string directory)
        {
            // Either list being null skips the file. Apart from these checks, the three list
            // parameters do not affect the rows.
            if (beamElements == null) { return; }
            if (sections == null) { return; }

            StreamWriter writer = new StreamWriter(
                directory + "/SectionList.csv", false, Encoding.UTF8);

            writer.WriteLine("SECTION");
            writer.WriteLine("Name,Section Type,P1,P2,P3,P4,P5,P6,P7,P8,P9,P10,Rotation,Structure Type,Material,Profile");

            // Rows come from EELSections, that is from the stored model, not from the sections
            // argument.
            foreach (var sectionName in EELSections)
            {
                writer.WriteLine(sectionName);
            }

            writer.Close();
        }

        /// <summary>
        /// EEL Exportアイコンによって呼び出されるメソッドで、文字列群をcsvで出力するメソッド(mgtに記載されている梁要素同士を包絡するSectionの詳細)
        /// </summary>
        /// <param name="beamElements">mgtに記載されている梁要素</param>
        /// <param name="sections">mgtに記載されているSection</param>
        /// <param name="materials">mgtに記載されている材料</param>
        /// <param name="directory">MGTファイルのパスから取得したディレクトリ</param>
        internal void ExportSectionList2(
            IReadOnlyList<IFrameElement> beamElements, IReadOnlyList<ISection> sections, 
            IReadOnlyList<IMaterial> materials, string directory)
        {
            if (beamElements == null) { return; }
            if (sections == null) { return; }

            StreamWriter writer = new StreamWriter(
                directory + "/SectionList2.csv", false, Encoding.UTF8);

            writer.WriteLine("SECTION2");
            // The header names seven D columns, so rows line up with it only when D has seven
            // entries.
            writer.WriteLine("Name,Section Type,D1,D2,D3,D4,D5,D6,D7,S8,AREA,ASy,ASz,Ixx,Iyy,Izz,CyP,CyM,CzP,CzM,QyB,QzB,PeriO,PeriI,Center:y,Center:z,y1,z1,y2,z2,y3,z3,y4,z4,Zyy,Zzz");

            // Only sections of the VALUE category produce rows. Other categories are left out of
            // this file.
            for (int i = 0; i < sections.Count; i++)
            {
                ISection section = sections[i];
                // Only VALUE sections produce rows; other categories are left out of this file.
                if (section.Category == SectionCategory.VALUE)
                {
                    // The cast relies on VALUE-category sections being ValueSection instances.
                    // Each row then joins every D entry, 6 area and inertia values, 10 modulus,
                    // perimeter and centroid values, and 10 corner and modulus values.
                    ValueSection section2 = (ValueSection)section;
                    //修正要素剛性を直接指定した場合
                    writer.WriteLine($"" +
                        $"{section2.NameRegistered}," +//名称
                        $"Value," +//Section Type
                        $"{string.Join(",", section2.D.Select(x => x.ToString()))}," +//D1~D7
                        $"{string.Format("{0},{1},{2},{3},{4},{5},", section2.AREA, section2.ASy, section2.ASz, section2.Ixx, section2.Iyy, section2.Izz)}" +
                        //Sectionの面積、Sectionのy軸方向のせん断面積、Sectionのz軸方向のせん断面積、Sectionのx軸回りの断面二次モーメント、Sectionのy軸回りの断面二次モーメント、Sectionのz軸回りの断面二次モーメント
                        $"{string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},", section2.CyP, section2.CyM, section2.CzP, section2.CzM, section2.QyB, section2.QzB, section2.PERI_OUT, section2.PERI_IN, section2.Cy, section2.Cz)}" +
                        //Sectionのy軸方向の断面係数(正曲げ)、Sectionのy軸方向の断面係数(負曲げ)、Sectionのz軸方向の断面係数(正曲げ)、Sectionのz軸方向の断面係数(負曲げ)、Sectionのy軸方向の塑性断面係数、Sectionのz軸方向の塑性断面係数、Sectionの外周長さ、Sectionの外周長さ(2重格子軸組解析用)、Sectionの図心位置のy座標、Sectionの図心位置のz座標
                        $"{string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}", section2.Y1, section2.Z1, section2.Y2, section2.Z2, section2.Y3, section2.Z3, section2.Y4, section2.Z4, section2.Zyy, section2.Zzz)}");//Sectionを囲む外形肩掛のy座標1~4、Sectionを囲む外形肩掛のz座標1~4、Sectionの円周内側に沿った等価z座標、Sectionの円周内側に沿った等価z座標
                }
            }

            writer.Close();
        }

        /// <summary>
        /// EEL Exportアイコンによって呼び出されるメソッドで、文字列群をcsvで出力するメソッド(mgtに記載されているPlateElement同士を包絡するThickness)
        /// </summary>
        /// <param name="plates">mgtに記載されているPlateElement</param>
        /// <param name="thicknesses">mgtに記載されているThickness</param>
        /// <param name="materials">mgtに記載されている材料</param>
        /// <param name="directory">MGTファイルのパスから取得したディレクトリ</param>
        internal void ExportThicknessList(
            IReadOnlyList<PlateElement> plates, IReadOnlyList<Thickness> thicknesses,
            IReadOnlyList<IMaterial> materials, string directory)
        {
            // Either list being null skips the file.
            if (plates == null) { return; }
            if (thicknesses == null) { return; }

            StreamWriter writer = new StreamWriter(
                directory + "/ThickList.csv", false, Encoding.UTF8);

            writer.WriteLine("THICK");
            writer.WriteLine("No,Thick In,Thick Out,Material");

            // One row per thickness, in list order. Example: if thickness 3 is used by plates
            // whose first match has material 2, the row ends in the registered name of material 2.
            // A thickness used by no plate ends in "NotUsed".
            foreach (var thick in thicknesses)
            {
                if (plates.Where(x => x.ThickNo == thick.No).Count() != 0)
                {
                    // Only the first plate using this thickness decides the material column.
                    var plate = plates.Where(x => x.ThickNo == thick.No).ToList()[0];
                    // The materials list is not null-checked here. If no material has the plate's
                    // number, ToList()[0] throws ArgumentOutOfRangeException.
                    string materialName = materials.Where(x => x.No == plate.MaterialNo).ToList()[0].NameRegistered;
                    writer.WriteLine($"{thick.No},{thick.ThickIn},{thick.ThickOut},{materialName}");
                }
                else
                {
                    writer.WriteLine($"{thick.No},{thick.ThickIn},{thick.ThickOut},{"NotUsed"}");
                }
            }

            writer.Close();
        }

        /// <summary>
        /// Read once from the running assembly.
        /// </summary>
        private static readonly Version _assemblyVersion =
            Assembly.GetExecutingAssembly().GetName().Version;
        /// <summary>
        /// Static fields initialize in textual order, so _solutionConfigure is still null here.
        /// string.Format renders null as empty, so assembly version 1.2.3.x gives "Version 1.2.3β".
        /// </summary>
        private static string _versionText =
            string.Format("Version {0}.{1}.{2}β{3}",
            _assemblyVersion.Major, _assemblyVersion.Minor, _assemblyVersion.Build, _solutionConfigure);
        private static string _solutionConfigure = string.Empty;

        /// <summary> Provides an Icon for every component that will be visible in the User Interface. </summary>
        protected override System.Drawing.Bitmap Icon => MgtToGH7.Properties.Resources.mgtIn;

        /// <summary> Gets the unique ID for this component. Do not change this ID after release. </summary>
        public override Guid ComponentGuid => new Guid("7d94e65b-391d-47f4-8c3c-33d9b4dc0307");
    }
}
