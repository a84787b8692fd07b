/*
 * Reads a CEDXM XML file whose path comes in on the single text input, and passes the parsed
 * Domain to downstream components through the single generic output. On the first solve of each
 * component instance, a license check sets the tier label on the component and decides whether the
 * importer may run, and the result is cached for later solves. Each permitted solve loads the XML
 * into a Domain and writes its section and material lists as Shift-JIS CSV files beside the input
 * file. The Domain is then set on the output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using EELLicense;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Geometry;
using CEDXMImporter;
using Member = CEDXMImporter.Member.Member;
using System.Xml.Linq;

namespace CEDXMtoGH_RH7
{
    public enum AutoGenerateInputParam
    {
        StructureTypeValueList = 0
    }

    public class ImportComponent : GH_Component
    {
        /// <summary>
        /// Major, Minor and Build from the running assembly form the version text that the
        /// constructor shows as the component Message.
        /// </summary>
        private static readonly Version _assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
        private static string _versionText = string.Format("Version {0}.{1}.{2}β{3}", _assemblyVersion.Major, _assemblyVersion.Minor, _assemblyVersion.Build, _solutionConfigure);
        private static string _solutionConfigure = string.Empty;
        public string cedxmPath;
        public Member cedxmMember;
        /// <summary>
        /// Set together on the first solve: HasLicenseStatus marks that the check has run, and
        /// IsAvailable keeps its outcome so later solves skip the license manager.
        /// </summary>
        internal bool HasLicenseStatus { get; set; } = false;
        internal bool IsAvailable { get; set; } = false;
        public ImportComponent() : base("CEDXM Import", "Import",
            "CEDXMファイル(xml形式)の読み込みとcsvファイルの出力を行うコンポーネント\nExportボタンをクリックするとcsvファイルが出力され、出力先のフォルダのエクスプローラーが表示されます。\ncsvファイルは読み込んでいるCEDXMファイルと同じ場所に出力されます。",
            "EEL", "CEDXM Import")
        {
            Message = _versionText;
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // cedxmのパスを入力とする
            pManager.AddTextParameter("Path", "Path", "読み込みたいファイルパス", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CEDXM", "CEDXM", "CEDXM情報\nBeamコンポーネントなどに接続してください。", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs only once per instance, so a license change takes effect only on a new
            // component instance.
            if (!HasLicenseStatus)
            {
                LicenseManager licenseManager = new LicenseManager();
                licenseManager.ActivateOnlyWithDate();
                var status = licenseManager.ResultStatus;
                var message = licenseManager.Message;

                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, message);
                // Versionに反映させる
                string statusString = "";
                // Any activation result other than the four listed shows as Free.
                switch (status)
                {
                    case ActivationResult.Pro:
                        statusString = "Pro";
                        break;
                    case ActivationResult.Dev:
                        statusString = "Dev";
                        break;
                    case ActivationResult.Academic:
                        statusString = "Lab";
                        break;
                    case ActivationResult.Beta:
                        statusString = "Beta";
                        break;
                    default:
                        statusString = "Free";
                        break;
                }
                // The tier label goes on a second line under the version text.
                this.Message = _versionText + "\n" + statusString;
                // 利用可能かどうかの取得
                IsAvailable = NativeMethods.is_available_cedxm_importer(licenseManager.ResultStatus);
                HasLicenseStatus = true; // ライセンスの判定を終了

            }
            // This check also runs on every cached solve, so a denied license blocks each
            // recompute with the same error.
            if (!IsAvailable)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "認証されているライセンスでは使用できない機能です。");
                return;
            }

            string cedxmFilePath = "";
            // With no path input the solve ends here, before any file is read or written, and no
            // output is set.
            if (!DA.GetData(0, ref cedxmFilePath))
            {
                return;
            }
            // The whole file is loaded into memory before the Domain is built from it.
            var domain = new Domain(XDocument.Load(cedxmFilePath));
            //参照データのパスを取得
            var dirPath = Path.GetDirectoryName(cedxmFilePath);

            //csvファイル書き出し
            var sectionCSVPath = dirPath + "\\SectionList.csv";
            // Both file names are fixed, so each solve overwrites SectionList.csv and
            // MaterialList.csv in the input file's folder.
            ExportCSVList(sectionCSVPath, domain.EELSectionList);
            var materialCSVPath = dirPath + "\\MaterialList.csv";
            ExportCSVList(materialCSVPath, domain.EELMaterialList);

            //cedxmDomainとして出力
            DA.SetData(0, domain);

        }

        /// <summary>
        /// CSVで書き出す
        /// </summary>
        /// <param name="path"></param>
        /// <param name="texts"></param>
        private void ExportCSVList(string path, List<string> texts)
        {
            //csvで書き出し
            using (StreamWriter streamWriter = new StreamWriter(path, false, Encoding.GetEncoding("shift-jis")))
            {
                // Each string becomes one line exactly as given, with no quoting or escaping added
                // here.
                foreach (var text in texts)
                {
                    streamWriter.WriteLine(text);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.cedxmin;
            }
        }

        public override Guid ComponentGuid
        {
            // The GUID stays fixed because saved definitions find this component by it.
            get { return new Guid("C6559641-72BC-42AB-B6EB-BF4CEA9AE64D"); }
        }
    }
}
