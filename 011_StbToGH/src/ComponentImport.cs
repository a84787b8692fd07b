/*
 * Reads an ST-Bridge XML file into an StBridge model for the other components, and adds an Export
 * button that writes csv lists next to that file. On the first solve, SolveInstance asks
 * LicenseManager for a status, shows the edition in the component message and caches whether the
 * importer may run, so later solves skip the check. Each successful solve keeps the path, sections
 * and members in fields. The button handler in ImportComponentAttribute reads those fields, so
 * exports always reflect the most recently loaded file. Each export method takes the target folder
 * from the file path and stops with an error when that folder does not exist.
 */
using EELLicense;
using Grasshopper.Kernel;
using StbImporter;
using StbImporter.Member;
using StbImporter.Model;
using StbImporter.Section;
using StbImporter.Section.PileProduct;
using StbToGH.Properties;
using StbToGH.Utility;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace StbToGH
{
    public class ImportComponent : GH_Component
    {
        private static readonly Version _assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
        private static string _versionText = string.Format("Version {0}.{1}.{2}β{3}", _assemblyVersion.Major, _assemblyVersion.Minor, _assemblyVersion.Build, _solutionConfigure);
        private static string _solutionConfigure = "d";
        /// <summary>
        /// Set once the license has been checked and never reset, so the check and its remark run
        /// only on the first solve of this component.
        /// </summary>
        internal bool HasLicenseStatus { get; set; } = false;
        /// <summary>
        /// Result of the license check; while false, every solve stops with a warning before
        /// reading any input.
        /// </summary>
        internal bool IsAvailable { get; set; } = false;
        /// <summary>
        /// Path, sections and members of the last file that loaded; the Export button reads these
        /// instead of reading the input again.
        /// </summary>
        internal string StbPath;
        internal StbSection StbSection;
        internal StbMember StbMember;

        public ImportComponent() : base("STB Import", "Import", "ST-Bridgeファイルの読み込みとcsvファイルの出力を行うコンポーネント\nExportボタンをクリックするとcsvファイルが出力され、出力先のフォルダのエクスプローラーが表示されます。\ncsvファイルは読み込んでいるST-Bridgeファイルと同じ場所に出力されます。", "EEL", "STB Import")
        {
            // Shows only the version text until the first solve replaces it with version plus
            // edition.
            Message = _versionText;
        }
        public override void CreateAttributes()
        {
            m_attributes = new ImportComponentAttribute(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "Path", "読み込みたいファイルパス", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\nNodeコンポーネントなどに接続してください。", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The check runs only while no status is cached, and its message is added as a remark
            // each time it runs.
            if (!HasLicenseStatus)
            {
                LicenseManager license = new LicenseManager();
                license.ActivateOnlyWithDate();

                ActivationResult activationResult = license.ResultStatus;

                var licenseStatus = license.Message;

                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, licenseStatus);

                var versionString = "";
                // Maps the activation result to an edition label: Academic shows as Lab, and any
                // result not listed falls back to Free.
                switch (activationResult)
                {
                    case ActivationResult.Pro:
                        versionString = "Pro";
                        break;
                    case ActivationResult.Dev:
                        versionString = "Dev";
                        break;
                    case ActivationResult.Academic:
                        versionString = "Lab";
                        break;
                    case ActivationResult.Beta:
                        versionString = "Beta";
                        break;
                    default:
                        versionString = "Free";
                        break;
                }

                Message = _versionText + "\n" + versionString;
                // Availability is decided from the raw activation result, not from the label
                // chosen above.
                IsAvailable = NativeMethods.is_available_stb_importer(license.ResultStatus);
                HasLicenseStatus = true;
            }
            if (!IsAvailable)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "認証されているライセンスでは使用できない機能です。");
                return;
            }

            var path = "";
            // Without a path the solve ends with no output and leaves the stored fields from an
            // earlier load unchanged.
            if (!DA.GetData(0, ref path)) return;
            // The whole XML file is loaded and parsed here, and the fields below are assigned only
            // after this succeeds, so a failed load keeps the last good model for Export.
            var stbBridge = new StBridge(XDocument.Load(path));
            StbPath = path;
            StbSection = stbBridge.Sections;
            StbMember = stbBridge.Members;
            // The full model goes out as one generic item, which the Node, Grid, Pile and Slab
            // components take as their STB input.
            DA.SetData(0, stbBridge);
        }
        /// <summary>
        /// The csv goes into the folder that holds the ST-Bridge file; for a path ending in
        /// proj\model.stb the folder is proj.
        /// </summary>
        internal void ExportSectionList(StbMember member, StbSection section, string path)
        {
            var directoryPath = System.IO.Path.GetDirectoryName(path);

            if (!Directory.Exists(directoryPath))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR:出力先のディレクトリが存在しません。");
                return;
            }

            SectionList list = new SectionList(member, section);
            list.Export(directoryPath);
        }

        internal void ExportThickList(StbSection section, string path)
        {
            var directoryPath = System.IO.Path.GetDirectoryName(path);

            if (!Directory.Exists(directoryPath))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR:出力先のディレクトリが存在しません。");
                return;
            }

            ThickList list = new ThickList(section);
            list.Export(directoryPath);
        }

        internal void ExportWallList(StbMember member, StbSection section, string path)
        {
            var directoryPath = System.IO.Path.GetDirectoryName(path);

            if (!Directory.Exists(directoryPath))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR:出力先のディレクトリが存在しません。");
                return;
            }

            // No wall list is written when the model has no walls.
            if (member.Walls.Count == 0)
            {
                return;
            }

            WallList list = new WallList(member.Walls, section);
            list.Export(directoryPath);

        }
        internal void ExportSlabList(StbMember member, StbSection section, string path)
        {
            var directoryPath = System.IO.Path.GetDirectoryName(path);

            if (!Directory.Exists(directoryPath))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR:出力先のディレクトリが存在しません。");
                return;
            }

            // Same rule as for walls: a model without slabs produces no slab list.
            if (member.Slabs.Count == 0)
            {
                return;
            }
            SlabList list = new SlabList(member.Slabs, section);
            list.Export(directoryPath);
        }

        protected override Bitmap Icon => Resources.stbIn;
        public override Guid ComponentGuid => new Guid("6dd61c72-f64e-4d2b-a286-e65288834fa2");
    }

    public class ImportComponentAttribute : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
    {
        public ImportComponentAttribute(ImportComponent owner) : base(owner)
        {
        }

        /// <summary>
        /// Rectangle of the Export strip below the standard component body, recomputed on every
        /// layout.
        /// </summary>
        private RectangleF ExportButtonBounds { get; set; }

        protected override void Layout()
        {
            base.Layout();
            // The button starts at the body's old bottom edge, is inset 2 px on each side and is
            // 18 px tall; for a body 120 px wide starting at x=0 it spans x 2 to 118.
            ExportButtonBounds = new RectangleF(Bounds.X + 2, Bounds.Bottom, Bounds.Width - 4, 18);
            // Bounds grows by 20 px, 2 px more than the button, so the button lies inside the
            // component outline and clicks on it reach this object.
            Bounds = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height + 20);
        }
        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            switch (channel)
            {
                case Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects:
                    // The component capsule is drawn before the button so the button paints over
                    // the added lower strip.
                    RenderComponentCapsule(canvas, graphics, true, true, false, true, true, true);

                    var component = Owner as ImportComponent;
                    var exportButtonCapsule = Grasshopper.GUI.Canvas.GH_Capsule.CreateCapsule(ExportButtonBounds, Grasshopper.GUI.Canvas.GH_Palette.Black);

                    exportButtonCapsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
                    // A new capsule is created on every paint, so it is disposed right after
                    // rendering.
                    exportButtonCapsule.Dispose();
                    graphics.DrawString("Export", Grasshopper.Kernel.GH_FontServer.Standard, Brushes.White, ExportButtonBounds, Grasshopper.GUI.GH_TextRenderingConstants.CenterCenter);

                    break;
                default:
                    base.Render(canvas, graphics, channel);
                    break;
            }
        }
        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDown(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                var component = Owner as ImportComponent;
                // Only left clicks inside the strip export; any other click goes to the default
                // handling, which keeps selecting and dragging working.
                if (ExportButtonBounds.Contains(e.CanvasLocation))
                {
                    // Section, wall and slab lists are written in this order from the fields
                    // stored by the last solve, and then Explorer opens on the file's folder.
                    component.ExportSectionList(component.StbMember, component.StbSection, component.StbPath);
                    component.ExportWallList(component.StbMember, component.StbSection, component.StbPath);
                    component.ExportSlabList(component.StbMember, component.StbSection, component.StbPath);
                    Process.Start("EXPLORER.EXE", Path.GetDirectoryName(component.StbPath));
                    // Returning Handled stops the canvas from also treating the click as a
                    // selection or a drag.
                    return Grasshopper.GUI.Canvas.GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseDown(sender, e);
        }
    }
}
