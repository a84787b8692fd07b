/*
 * Takes an assembled model from the Model input and writes it to one or more structural-analysis
 * file formats (MIDAS, STB 2.0/1.4, SNAP, CEDXM, Wallstat), either during a solve or from an
 * Export button on the canvas. On each solve, ExportComponent copies the model's collections into
 * the per-format data holders of a GHtoMIDASCondition settings object. That object is owned by
 * ExportCustomAttributes and shared with the Setting form and the Export button. CreateAttributes
 * must run before SolveInstance, because the solver casts m_attributes to reach that shared
 * object. The Export button writes whatever the last solve left in the settings object, so it
 * relies on at least one prior solve with a model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using EEL.Properties;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;


namespace EEL
{
    /// <summary>
    /// モデルの情報を基にして出力するコンポーネント
    /// </summary>
    public class ExportComponent : GH_Component
    {
        // 出力用のモデルデータ(ユーザが扱いそうな概念の単位に分割しているので一番大きなクラス)
        private DATA.Data data = new DATA.Data();

        // ユーザが出力設定を保持するクラス
        private GHtoMIDASCondition condition;

        // アトリビュートにユーザ入力を渡すために保持するインスタンス
        private ExportCustomAttributes attributes;

        // ファイルを出力するか?
        private bool outputFlag;

        // ファイルの出力先
        private string path = "";

        /// <summary>
        /// コンテクストメニューを上書きしてメニューにURLへのリンクを追加します。
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Standard Grasshopper items are added first, so the EEL links appear below them after
            // a separator.
            base.AppendMenuItems(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenExportComponentHelpMenu_Onclick);

            // Returning true tells Grasshopper the menu was populated and should be shown.
            return true;
        }

        /// <summary>
        /// コンポーネントのログを格納するリスト
        /// </summary>
        public List<string> Log = new List<string>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExportComponent() : base("EEL Export", "Export", "モデル情報をファイル出力するコンポーネント\nSettingボタンをクリックして表示されるフォームから出力時の設定を変更することができます。\nExportボタンをクリックするとファイルの保存先を選択してファイルを出力することができます。", "EEL", "Export")
        { }

        /// <summary>
        /// このコンポーネントの属性の位置（Sleder、Panelなど）
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// インプットを設定
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Generic item access, because the model arrives wrapped in a GH_ObjectWrapper and is
            // unwrapped with an as-cast in SolveInstance.
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Output", "Output", "ファイルを出力するか?\nFalse:出力しない\nTrue:出力する", GH_ParamAccess.item);
            pManager.AddTextParameter("Path", "Path", "ファイルの保存先\nOutputインプットを使って出力するときは設定してください。", GH_ParamAccess.item);
            // Output and Path are optional so the component can still solve and feed the Export
            // button when only Model is connected. When nothing is connected, GetData leaves
            // outputFlag and path as they were, which starts as false and "".
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        /// <summary>
        /// アウトプットを設定
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Single item at index 0; SolveInstance sets it from the model object at the end of
            // every solve that received a model.
            pManager.AddTextParameter("Log", "Log", "ログ情報", GH_ParamAccess.item);
        }

        /// <summary>
        /// コンポーネントのソルバー
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // An empty wrapper is the target for GetData. If the Model input has no data, the
            // method returns before touching outputs or the shared settings.
            GH_ObjectWrapper wrap = new GH_ObjectWrapper();
            if (!DA.GetData(0, ref wrap))
                return;
            // Return values are ignored here, so missing optional inputs keep the field values
            // from the previous solve.
            DA.GetData(1, ref outputFlag);
            DA.GetData(2, ref path);

            if (wrap != null)
            {
                // The as-cast yields null when the wrapped value is not a DATA.Data, and the lines
                // below read its members directly.
                data = wrap.Value as DATA.Data;

                // The settings object lives on the attributes, not on this component, so the
                // Setting form and the Export button see the same instance this solve fills.
                var att = (ExportCustomAttributes)m_attributes;
                var condition = att.Condition;

                // The license flag is copied onto the settings object because the Export button
                // path has no access to the model and checks this copied value instead.
                condition.CanExportingSTBAndCEDXM = data.CurrentLicenseStatus.CanExportingSTBAndCEDXM;

                // Hands the model's node, element, section, material, boundary, load and group
                // collections to the MIDAS writer's data holder.
                condition.MidasData.Nodes = data.nodes;
                condition.MidasData.Elements = data.elements;
                condition.MidasData.MeshElements = data.meshelements;
                condition.MidasData.SpringElements = data.springelements;
                condition.MidasData.Sections = data.SectionList;
                condition.MidasData.ThickList = data.ThickList;
                condition.MidasData.Materials = data.MaterialList;
                condition.MidasData.Boundaries = data.boundaries;
                condition.MidasData.Loads = data.LoadList;
                condition.MidasData.GLoads = data.Gload;
                condition.MidasData.PLoads = data.Pload;
                condition.MidasData.ULoads = data.Uload;
                condition.MidasData.FLoads = data.Fload;
                condition.MidasData.PresLoads = data.Presload;
                condition.MidasData.FloorGroup = data.FloorGroup;
                condition.MidasData.StructureGroup = data.StructureGroup;
                condition.MidasData.BoundaryGroup = data.BoundaryGroup;
                condition.MidasData.GridXGroup = data.GridXGroup;
                condition.MidasData.GridYGroup = data.GridYGroup;
                // Load combinations are taken from the settings object itself rather than from the
                // model.
                condition.MidasData.LoadCombinations = condition.LoadCombinations;

                // STB holder; Sections and SectionList both receive the same SectionList from the
                // model.
                condition.STBData.Nodes = data.nodes;
                condition.STBData.Elements = data.elements;
                condition.STBData.WallElements = data.wallelements;
                condition.STBData.Sections = data.SectionList;
                condition.STBData.SectionList = data.SectionList;
                condition.STBData.Floors = data.floors;
                condition.STBData.GridX = data.GridX;
                condition.STBData.GridY = data.GridY;
                condition.STBData.GridOrigin = data.GridOrigin;
                condition.STBData.FloorGroup = data.FloorGroup;
                condition.STBData.GridXGroup = data.GridXGroup;
                condition.STBData.GridYGroup = data.GridYGroup;
                condition.STBData.SectionColumnListSTB = data.SectionColumnListSTB;
                condition.STBData.SectionBeamListSTB = data.SectionBeamListSTB;
                condition.STBData.SectionBraceListSTB = data.SectionBraceListSTB;
                condition.STBData.WallList = data.WallList;

                // CEDXM holder; it is filled on every solve, but only the Export button path ever
                // writes it.
                condition.CEDXMData.Nodes = data.nodes;
                condition.CEDXMData.Elements = data.elements;
                condition.CEDXMData.MeshElements = data.meshelements;
                condition.CEDXMData.SpringElements = data.springelements;
                condition.CEDXMData.WallElements = data.wallelements;
                condition.CEDXMData.Sections = data.SectionList;
                condition.CEDXMData.ThickList = data.ThickList;
                condition.CEDXMData.Materials = data.MaterialList;
                condition.CEDXMData.Boundaries = data.boundaries;
                condition.CEDXMData.Loads = data.LoadList;
                condition.CEDXMData.PLoads = data.Pload;
                condition.CEDXMData.ULoads = data.Uload;
                condition.CEDXMData.FLoads = data.Fload;
                condition.CEDXMData.PresLoads = data.Presload;
                condition.CEDXMData.SectionList = data.SectionList;
                condition.CEDXMData.Floors = data.floors;
                condition.CEDXMData.GridX = data.GridX;
                condition.CEDXMData.GridY = data.GridY;
                condition.CEDXMData.GridOrigin = data.GridOrigin;
                condition.CEDXMData.FloorGroup = data.FloorGroup;
                condition.CEDXMData.GridXGroup = data.GridXGroup;
                condition.CEDXMData.GridYGroup = data.GridYGroup;
                condition.CEDXMData.SectionColumnListSTB = data.SectionColumnListSTB;
                condition.CEDXMData.SectionBeamListSTB = data.SectionBeamListSTB;
                condition.CEDXMData.SectionBraceListSTB = data.SectionBraceListSTB;

                // The SNAP holder receives the STB column, beam and brace section lists under its
                // SNAP-named properties.
                condition.SNAPData.Nodes = data.nodes;
                condition.SNAPData.Elements = data.elements;
                condition.SNAPData.MeshElements = data.meshelements;
                condition.SNAPData.SpringElements = data.springelements;
                condition.SNAPData.SectionList = data.SectionList;
                condition.SNAPData.ThickList = data.ThickList;
                condition.SNAPData.Materials = data.MaterialList;
                condition.SNAPData.Boundaries = data.boundaries;
                condition.SNAPData.Loads = data.LoadList;
                condition.SNAPData.PLoads = data.Pload;
                condition.SNAPData.ULoads = data.Uload;
                condition.SNAPData.FLoads = data.Fload;
                condition.SNAPData.SectionColumnListSNAP = data.SectionColumnListSTB;
                condition.SNAPData.SectionBeamListSNAP = data.SectionBeamListSTB;
                condition.SNAPData.SectionBraceListSNAP = data.SectionBraceListSTB;


                // Wallstat needs only nodes, elements, wall elements, sections and materials.
                condition.WSTData.Nodes = data.nodes;
                condition.WSTData.Elements = data.elements;
                condition.WSTData.WallElements = data.wallelements;
                condition.WSTData.SectionList = data.SectionList;
                condition.WSTData.Materials = data.MaterialList;

                // Collects a remark line for each requested format the current license does not
                // allow.
                string logStr = string.Empty;

                // Writing during a solve happens only while Output is true. Every enabled format
                // is written to the same Path value, so with Output held true the files are
                // rewritten on each solve.
                if (outputFlag)
                {
                    // MIDAS export has no license check and receives the input and output force
                    // and size units from the settings.
                    if (condition.ExportMGT)
                    {
                        condition.MidasData.WriteMidas(path,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        condition.InputForceUnit,
                        condition.InputSizeUnit,
                        condition.OutputForceUnit,
                        condition.OutputSizeUnit,
                        true);
                    }
                    // STB 2.0 is written only when the model's license allows it. Otherwise, if it
                    // was requested, a warning text is appended instead of writing.
                    if (condition.ExportSTB20 && data.CurrentLicenseStatus.CanExportingSTBAndCEDXM)
                    {
                        condition.STBData.WriteSTB(path,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        condition.InputForceUnit,
                        condition.InputSizeUnit,
                        condition.OutputForceUnit,
                        condition.OutputSizeUnit,
                        true);
                    }
                    else if (condition.ExportSTB20 && !data.CurrentLicenseStatus.CanExportingSTBAndCEDXM)
                    {
                        logStr += EelWarningMessage.NotAvailableSTB20Export + "\n";
                    }

                    // STB 1.4 follows the same license rule as STB 2.0, with its own warning text.
                    if (condition.ExportSTB14 && data.CurrentLicenseStatus.CanExportingSTBAndCEDXM)
                    {
                        condition.STBData.WriteSTB14(path,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        condition.InputForceUnit,
                        condition.InputSizeUnit,
                        condition.OutputForceUnit,
                        condition.OutputSizeUnit,
                        true);
                    }
                    else if (condition.ExportSTB14 && !data.CurrentLicenseStatus.CanExportingSTBAndCEDXM)
                    {
                        logStr += EelWarningMessage.NotAvailableSTB14Export + "\n";
                    }
                    // SNAP and Wallstat writers take no unit arguments and are not
                    // license-checked.
                    if (condition.ExportS7i)
                    {
                        condition.SNAPData.WriteSNAP(path,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        true);
                    }
                    if (condition.ExportWST)
                    {
                        condition.WSTData.WriteWallstat(path,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        true);
                    }

                    // Remark-level message, so a refused format does not turn the component orange
                    // or red.
                    if (logStr != string.Empty)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, logStr);
                    }
                }

            }

            // Passes the model object through to output index 0.
            DA.SetData(0, data);
        }

        /// <summary>
        /// UIのアイコンを制御
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                // Icon bitmap comes from the project's embedded resources.
                return Resources.EEL_Export;
            }
        }

        /// <summary>
        /// コンポーネントのGUIDを設定
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper identifies this component in saved definitions by this GUID;
                // changing it stops existing files from finding the component.
                return new Guid("{07AF6467-8FE4-48D6-95A0-95F24C2694DA}");
            }
        }

        /// <summary>
        /// コンポーネントにアトリビュートを設定
        /// </summary>
        public override void CreateAttributes()
        {
            // Keeps a typed reference and also assigns m_attributes, which SolveInstance later
            // casts back to ExportCustomAttributes.
            attributes = new ExportCustomAttributes(this);
            m_attributes = attributes;
        }
    }

    /// <summary>
    /// コンポーネントにボタンを表示するようにアトリビュートをカスタマイズ
    /// </summary>
    public class ExportCustomAttributes : GH_ComponentAttributes
    {
        // ボタンの表示枠
        private Rectangle OutputButtonBounds { get; set; }
        /// <summary>
        /// Hit-test and drawing rectangle of the Setting button, recomputed in every Layout.
        /// </summary>
        private Rectangle showButtonBounds;
        // フォーム
        public EELExportForm exportForm;
        // 出力設定
        private GHtoMIDASCondition condition;
        /// <summary>
        /// Read-only access; the instance is created once in the constructor and lives as long as
        /// these attributes.
        /// </summary>
        public GHtoMIDASCondition Condition
        {
            get { return condition; }
        }

        /// <summary>
        /// フォームのオーナー
        /// </summary>
        public Form CanvasOwner { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner"></param>
        public ExportCustomAttributes(GH_Component owner) : base(owner)
        {
            // CanvasOwner starts null and is filled lazily on the first Render.
            condition = new GHtoMIDASCondition();
            CanvasOwner = null;
        }

        /// <summary>
        /// オーバーロードされたアトリビュートをレイアウトするデフォルトの実装
        /// </summary>
        protected override void Layout()
        {
            // Grows the component twice, by 22 px for the Setting button and again by 22 px for
            // the Export button. Example with a base height of 60 at Y=0: rec0 becomes 82 high.
            // The Setting strip is Y=58, height 24, which the inflate makes Y=60, height 20. rec1
            // becomes 104 high and the Export strip is Y=82, height 22, inflated to Y=84, height
            // 18.
            base.Layout();
            Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
            rec0.Height += 22;
            showButtonBounds = rec0;

            showButtonBounds.Y = showButtonBounds.Bottom - 24;
            showButtonBounds.Height = 24;
            showButtonBounds.Inflate(-2, -2);
            // Bounds must be written back before rec1 is read, otherwise the Export strip would
            // overlap the Setting strip.
            Bounds = rec0;

            Rectangle rec1 = GH_Convert.ToRectangle(Bounds);
            rec1.Height += 22;
            Rectangle rec2 = rec1;
            rec2.Y = rec2.Bottom - 22;
            rec2.Height = 22;
            rec2.Inflate(-2, -2);
            OutputButtonBounds = rec2;
            Bounds = rec1;
        }

        /// <summary>
        /// デフォルトの表示処理にボタンを追加
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="graphics"></param>
        /// <param name="channel"></param>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Caches the canvas's containing form once; the settings form is later owned by a form
            // found the same way.
            if (CanvasOwner == null)
            {
                CanvasOwner = canvas.FindForm();
            }
            base.Render(canvas, graphics, channel);
            // Buttons are drawn only in the Objects channel so they appear once per frame, on top
            // of the base component body.
            if (channel == GH_CanvasChannel.Objects)
            {
                // Each capsule is created, rendered and disposed within the same frame, so no GDI
                // resources are kept between redraws.
                GH_Capsule button = GH_Capsule.CreateTextCapsule(showButtonBounds, showButtonBounds, GH_Palette.Black, "Setting", 2, 0);
                button.Render(graphics, Selected, Owner.Locked, false);
                button.Dispose();

                GH_Capsule button2 = GH_Capsule.CreateTextCapsule(OutputButtonBounds, OutputButtonBounds, GH_Palette.Grey, "Export", 2, 0);
                button2.Render(graphics, Selected, Owner.Locked, false);
                button2.Dispose();
            }
        }

        /// <summary>
        /// 左クリックされたときにフォームをオーナー付きで表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only left clicks are hit-tested; other buttons, and clicks outside both strips, fall
            // through to the default handling.
            if (e.Button == MouseButtons.Left)
            {
                RectangleF rec = showButtonBounds;
                if (rec.Contains(e.CanvasLocation))
                {
                    // The form is reused across clicks and recreated only if it was never made or
                    // the user closed and disposed it.
                    if (this.exportForm == null || this.exportForm.IsDisposed)
                    {
                        this.exportForm = new EELExportForm(this);
                        // Setting an owner keeps the modeless form above the Grasshopper window
                        // and minimises it along with that window.
                        this.exportForm.Owner = sender.FindForm();
                    }
                    // A form that is already open is brought forward instead of being opened a
                    // second time.
                    if (!this.exportForm.Visible)
                    {
                        this.exportForm.Show();
                    }
                    else
                    {
                        this.exportForm.BringToFront();
                    }
                    // Handled stops the click from also selecting or dragging the component.
                    return GH_ObjectResponse.Handled;
                }

                RectangleF outputRec = OutputButtonBounds;
                if (outputRec.Contains(e.CanvasLocation))
                {
                    // Export writes immediately using the settings object's current data, without
                    // triggering a new solve.
                    OnClickOutputButton();
                    return GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseDown(sender, e);
        }

        /// <summary>
        /// Asks for a target file and writes every enabled format to the chosen name. It also
        /// writes CEDXM, which the solve path does not. License checks use the flag SolveInstance
        /// copied onto the settings object.
        /// </summary>
        private void OnClickOutputButton()
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.FileName = "EEL出力";

            // はじめのフォルダを指定する
            sf.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // タイトルを設定する
            sf.Title = "ファイルを指定してください。";
            // ダイアログボックスを閉じる前に現在のディレクトリを復元するようにする
            sf.RestoreDirectory = true;

            //ダイアログを表示する
            DialogResult DR = sf.ShowDialog();

            // Cancel or close writes nothing and shows no message.
            if (DR == DialogResult.OK)
            {
                // Writing is skipped entirely when there is no MIDAS data holder.
                if (condition.MidasData != null)
                {
                    string logStr = string.Empty;
                    if (condition.ExportMGT)
                    {
                        condition.MidasData.WriteMidas(sf.FileName,
                      condition.OutputNode,
                      condition.OutputElement,
                      condition.OutputMaterial,
                      condition.OutputSeciton,
                      condition.OutputBoundary,
                      condition.OutputLoad,
                      condition.InputForceUnit,
                      condition.InputSizeUnit,
                      condition.OutputForceUnit,
                      condition.OutputSizeUnit,
                      true);
                    }
                    // The license flag here is the copy from the last solve, not the model's own
                    // status.
                    if (condition.ExportSTB20 && condition.CanExportingSTBAndCEDXM)
                    {
                        condition.STBData.WriteSTB(sf.FileName,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        condition.InputForceUnit,
                        condition.InputSizeUnit,
                        condition.OutputForceUnit,
                        condition.OutputSizeUnit,
                        true);
                    }
                    else if (condition.ExportSTB20 && !condition.CanExportingSTBAndCEDXM)
                    {
                        // Remark text is built inline here, unlike the solve path, which uses the
                        // EelWarningMessage resources.
                        logStr += "認証されているライセンスではSTB(ver2.0)ファイル出力機能は利用できません。\n";
                    }
                    if (condition.ExportSTB14 && condition.CanExportingSTBAndCEDXM)
                    {
                        condition.STBData.WriteSTB14(sf.FileName,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        condition.InputForceUnit,
                        condition.InputSizeUnit,
                        condition.OutputForceUnit,
                        condition.OutputSizeUnit,
                        true);
                    }
                    else if (condition.ExportSTB14 && !condition.CanExportingSTBAndCEDXM)
                    {
                        logStr += "認証されているライセンスではSTB(ver1.4)ファイル出力機能は利用できません。\n";
                    }
                    if (condition.ExportS7i)
                    {
                        condition.SNAPData.WriteSNAP(sf.FileName,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        true);
                    }
                    // CEDXM is produced through its holder's WriteSTB method, under the same
                    // license condition as STB.
                    if (condition.ExportCEDXM && condition.CanExportingSTBAndCEDXM)
                    {
                        condition.CEDXMData.WriteSTB(sf.FileName,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        condition.InputForceUnit,
                        condition.InputSizeUnit,
                        condition.OutputForceUnit,
                        condition.OutputSizeUnit,
                        true);
                    }
                    else if (condition.ExportCEDXM && !condition.CanExportingSTBAndCEDXM)
                    {
                        logStr += "認証されているライセンスではCEDXMファイル出力機能は利用できません。\n";
                    }
                    if (condition.ExportWST)
                    {
                        condition.WSTData.WriteWallstat(sf.FileName,
                        condition.OutputNode,
                        condition.OutputElement,
                        condition.OutputMaterial,
                        condition.OutputSeciton,
                        condition.OutputBoundary,
                        condition.OutputLoad,
                        true);
                    }
                    // The confirmation appears whenever the dialog was accepted, including when
                    // every requested format was refused for license reasons.
                    System.Windows.Forms.MessageBox.Show("出力しました。");

                    if (logStr != string.Empty)
                    {
                        // Remarks go to the owning component, so they appear on the canvas the
                        // same way as in the solve path.
                        Owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, logStr);
                    }
                }


            }
        }
    }
}
