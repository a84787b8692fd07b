/*
 * Builds a Grasshopper component that turns a name, a material type and either a standard code or
 * typed-in properties into one comma-separated material record on its single text output, which
 * feeds the Assemble component's Material input. Before every solve, BeforeSolveInstance asks
 * ComponentInputParamController to attach value lists to the type and code inputs. SolveInstance
 * then reads all thirteen inputs, picks a branch by comparing the type string, and writes the
 * record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using static EEL.AssembleComponent;

namespace EEL
{
    public class MaterialDefinitionComponent : GH_Component
    {
        /// <summary>
        /// Standard GH_Component arguments: name, nickname, description, then category "EEL" and
        /// subcategory "Model", which decide where the component appears on the ribbon.
        /// </summary>
        public MaterialDefinitionComponent() : base("EEL Material Definition", "Material Definition", "材料情報を定義するコンポーネント", "EEL", "Model") { }
        /// <summary>
        /// Keeps the base menu items, then adds a separator and four documentation links. Each
        /// handler is a static WebsiteController method whose (object, EventArgs) signature lets it
        /// be passed directly; returning true tells Grasshopper the menu was filled.
        /// </summary>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenMaterialDefinitionComponentHelpMenu_Onclick);
            Menu_AppendItem(menu, "Open EEL Material List Page", WebsiteController.OpenMaterialListPageMenu_Onclick);
            return true;
        }
        /// <summary>
        /// The order of these calls fixes the input indices 0 to 12 that the Optional flags below
        /// and the GetData calls in SolveInstance rely on, so inserting or reordering a parameter
        /// means renumbering both places.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "材料名称", GH_ParamAccess.item);
            pManager.AddTextParameter("MaterialType", "MaterialType", "材料種別", GH_ParamAccess.item);
            pManager.AddTextParameter("SteelCode", "SteelCode", "鉄骨の規格名\nMaterialTypeで鉄骨を選んだ場合に使用します。", GH_ParamAccess.item);
            pManager.AddTextParameter("RCCode", "RCCode", "コンクリートの規格名\nMaterialTypeでRCを選んだ場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("E[N/mm2]", "E[N/mm2]", "ヤング係数\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Poisson", "Poisson", "ポワソン比\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("LinearExpansion", "LinearExpansion", "線膨張係数\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpecificGravity[kN/m3]", "SpecificGravity[kN/m3]", "比重\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("MassDensity[kN/m3/g]", "MassDensity[kN/m3/g]", "質量密度\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fc[N/mm2]", "Fc[N/mm2]", "基準圧縮強度\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Ft[N/mm2]", "Ft[N/mm2]", "基準引張強度\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fb[N/mm2]", "Fb[N/mm2]", "基準曲げ強度\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fs[N/mm2]", "Fs[N/mm2]", "基準せん断強度\n※MaterialTypeでその他を選択した場合に使用します。", GH_ParamAccess.item);

            // Only Name (index 0) stays required; every other input may be left unconnected.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
            pManager[11].Optional = true;
            pManager[12].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Material", "Material", "材料情報\nAssembleコンポーネントのMaterialインプットに接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// Indices 1, 2 and 3 must match MaterialType, SteelCode and RCCode in RegisterInputParams;
        /// the controller is built from the active canvas document plus this component's attributes
        /// and parameters.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;

            var paramController = new ComponentInputParamController(doc, Attributes, Params);

            paramController.AddParam(1, AutoGenerateInputParam.MaterialTypeValueList);
            paramController.AddParam(2, AutoGenerateInputParam.SteelStandardNameValueList);
            paramController.AddParam(3, AutoGenerateInputParam.ConcreteStrengthValueList);
            
        }

        /// <summary>
        /// Runs before every SolveInstance, so the auto-generate request is repeated on each
        /// recompute, not only when the component is first placed.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These defaults stand in for unconnected optional inputs: GetData returns false and
            // leaves the variable unchanged, so a missing number stays 0 and a missing text stays
            // empty.
            string name = "";
            string materialType = "";
            string steelCode = "";
            string rcCode = "";
            string resultString = "";

            double e = 0;
            double poisson = 0;
            double linearExpansion = 0;
            double specificGravity = 0;
            double massDensity = 0;
            double fc = 0;
            double ft = 0;
            double fb = 0;
            double fs = 0;

            // Without a Name the method returns before SetData, so the output receives no data for
            // this solve.
            if (!DA.GetData(0, ref name)) { return; }
            DA.GetData(1, ref materialType);
            DA.GetData(2, ref steelCode);
            DA.GetData(3, ref rcCode);
            DA.GetData(4, ref e);
            DA.GetData(5, ref poisson);
            DA.GetData(6, ref linearExpansion);
            DA.GetData(7, ref specificGravity);
            DA.GetData(8, ref massDensity);
            DA.GetData(9, ref fc);
            DA.GetData(10, ref ft);
            DA.GetData(11, ref fb);
            DA.GetData(12, ref fs);

            // Type comparisons are exact and case-sensitive; any other value, including an empty
            // one, skips every branch and the empty resultString is output.
            if(materialType == "STEEL")
            {
                // Each recognised code group sets Fc, Ft and Fb to one shared value and Fs to that
                // value divided by √3, e.g. SS400 gives fs = 235 / 1.7320508 ≈ 135.68. A steel
                // code in none of these lists keeps the fc, ft, fb and fs read from inputs 9 to
                // 12, which are 0 when unconnected.
                if (steelCode == "SS400" || steelCode == "SN400" || steelCode == "STK400" || steelCode == "STKN400" || steelCode == "STKR400" || steelCode == "SSC400")
                {
                    fc = 235;
                    ft = 235;
                    fb = 235;
                    fs = 235 / Math.Sqrt(3);
                }
                else if (steelCode == "SN490" || steelCode == "STKN490" || steelCode == "BCP325")
                {
                    fc = 325;
                    ft = 325;
                    fb = 325;
                    fs = 325 / Math.Sqrt(3);
                }
                else if (steelCode == "BCR295")
                {
                    fc = 295;
                    ft = 295;
                    fb = 295;
                    fs = 295 / Math.Sqrt(3);
                }

                // Eleven fields: type, name, steel code, four literal 0 fields, then fc, ft, fb
                // and fs in invariant-culture form so no value can contain a comma-like separator.
                resultString = materialType + "," + name + "," + steelCode + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + fc.ToString(CultureInfo.InvariantCulture) + "," + ft.ToString(CultureInfo.InvariantCulture) + "," + fb.ToString(CultureInfo.InvariantCulture) + "," + fs.ToString(CultureInfo.InvariantCulture);
            }
            else if(materialType == "CONC")
            {
                // Concrete records carry only type, name and RCCode; the remaining eight fields
                // are literal 0 and every numeric input is ignored. An unconnected RCCode leaves
                // the third field empty.
                resultString = materialType + "," + name + "," + rcCode + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + 0;
            }
            else if(materialType == "USER")
            {
                // USER records have no code field, so E moves into the third field and all eleven
                // values come from the inputs. ToString uses the invariant culture, so the decimal
                // separator is the same on every machine.
                resultString = materialType + "," + name + "," + e.ToString(CultureInfo.InvariantCulture) + "," + poisson.ToString(CultureInfo.InvariantCulture) + "," + linearExpansion.ToString(CultureInfo.InvariantCulture) + "," + specificGravity.ToString(CultureInfo.InvariantCulture) + "," + massDensity.ToString(CultureInfo.InvariantCulture) + "," + fc.ToString(CultureInfo.InvariantCulture) + "," + ft.ToString(CultureInfo.InvariantCulture) + "," + fb.ToString(CultureInfo.InvariantCulture) + "," + fs.ToString(CultureInfo.InvariantCulture);
            }
            // Reached by every branch that passed the Name check, so an unrecognised type outputs
            // an empty string rather than no data.
            DA.SetData(0, resultString);
        }

        /// <summary>
        /// Places the component in the third section of its subcategory's ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.Materilal; }

        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{0B0044BD-F286-407B-B459-7FD714E2AE13}"); }
        }
    }
}
