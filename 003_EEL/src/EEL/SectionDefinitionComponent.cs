/*
 * Collects a section's name, shape type, ten shape parameters, rotation, structure type, material
 * and a free profile string, all as text. It emits them as one comma-separated line for the
 * Assemble component's Section input. Before each solve, a ComponentInputParamController is asked
 * to place value lists at the SectionType and StructureType inputs. SolveInstance reads the inputs
 * and relabels the P1 to P10 descriptions to match the chosen shape type through
 * SectionDefinitionComponentInputSetting. It then joins the sixteen fields and rejects the result
 * if the field count comes out wrong.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;


namespace EEL
{
    /// <summary>
    /// 断面情報コンポーネント
    /// </summary>
    public class SectionDefinitionComponent : GH_Component
    {
        public SectionDefinitionComponent()
          : base("EEL Section Definition",
                 "Section Definition",
                 "断面情報を定義するコンポーネント",
                 "EEL", "Model")
        { }

        /// <summary>
        /// 自作コンポーネント右クリック時の処理
        /// 自作コンポーネント上でマウス右クリック時に
        /// 標準で出るメニューに項目を追加する
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Calling the base first keeps the standard menu entries. Besides the shared
            // documentation links, this component adds a link to the section list page. Returning
            // true lets the menu be shown.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSectionDefinitionComponentHelpMenu_Onclick);
            Menu_AppendItem(menu, "Open EEL Section List Page", WebsiteController.OpenSectionListPageMenu_Onclick);
            return true;
        }

        /// <summary>
        /// インプット情報の登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Every input is text, so shape parameters and rotation reach the output exactly as
            // typed, with no parsing or unit conversion in this component.
            pManager.AddTextParameter("Name", "Name", "断面名称", GH_ParamAccess.item);
            pManager.AddTextParameter("SectionType", "SectionType", "形状タイプ", GH_ParamAccess.item);
            pManager.AddTextParameter("P1", "P1", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P2", "P2", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P3", "P3", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P4", "P4", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P5", "P5", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P6", "P6", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P7", "P7", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P8", "P8", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P9", "P9", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("P10", "P10", "断面形状パラメータ", GH_ParamAccess.item);
            pManager.AddTextParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            pManager.AddTextParameter("StructureType", "StructureType", "構造タイプ", GH_ParamAccess.item);
            pManager.AddTextParameter("Material", "Material", "材料名称", GH_ParamAccess.item);
            pManager.AddTextParameter("Profile", "Profile", "任意の文字列を入力してください。", GH_ParamAccess.item);

            // Only Name is required. The registration order here fixes the field order of the
            // joined output and the indices used elsewhere: 1 SectionType, 2 to 11 P1 to P10, 12
            // Rotation, 13 StructureType, 14 Material and 15 Profile.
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
            pManager[13].Optional = true;
            pManager[14].Optional = true;
            pManager[15].Optional = true;
        }


        /// <summary>
        /// アウトプット情報の登録
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The output is the joined text line itself, not a structured object.
            pManager.AddTextParameter("Section", "Section", "断面情報" + "\n" + "AssembleコンポーネントのSectionインプットに入力してください。", GH_ParamAccess.item);
        }
        /// <summary>
        /// このコンポーネントが入力を受け付けている場所（キャンパス）にコンポーネントを追加する
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document GH_Document = Instances.ActiveCanvas.Document;
            ComponentInputParamController inputParamController = new ComponentInputParamController(GH_Document, Attributes, Params);

            //バリューリストコンポーネントを左側に追加する
            inputParamController.AddParam(1, AutoGenerateInputParam.SectionTypeValueList);
            // Index 13 is StructureType and index 1 above is SectionType. If the inputs are
            // reordered in RegisterInputParams, these indices must follow.
            inputParamController.AddParam(13, AutoGenerateInputParam.StructureTypeValueList);
        }

        /// <summary>
        /// Grasshopper calls this before solving, so both value-list insertions are attempted on
        /// every recompute. The controller decides whether anything is actually added.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            //コンポーネントを最初から入力していない場合のみ追加する
            AddAutoGenerateInputs();
        }

        //コンポーネントを置いたら、最初に実行される
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These defaults decide what an unconnected optional input contributes: "0.0" for P1
            // to P10 and Rotation, and empty text for the rest. With only Name set, the output is
            // Name, an empty SectionType, eleven "0.0" fields and three trailing empty fields.
            string name = "";
            string sectionType = "";
            string p1 = "0.0";
            string p2 = "0.0";
            string p3 = "0.0";
            string p4 = "0.0";
            string p5 = "0.0";
            string p6 = "0.0";
            string p7 = "0.0";
            string p8 = "0.0";
            string p9 = "0.0";
            string p10 = "0.0";
            string rotation = "0.0";
            string structureType = "";
            string material = "";
            string profile = "";

            //インプット
            if (!DA.GetData(0, ref name)) { return; }
            // Name gates everything else, because the method has already returned with no output
            // when it could not be read. Each later GetData leaves its default in place when its
            // input is unset.
            DA.GetData(1, ref sectionType);
            DA.GetData(2, ref p1);
            DA.GetData(3, ref p2);
            DA.GetData(4, ref p3);
            DA.GetData(5, ref p4);
            DA.GetData(6, ref p5);
            DA.GetData(7, ref p6);
            DA.GetData(8, ref p7);
            DA.GetData(9, ref p8);
            DA.GetData(10, ref p9);
            DA.GetData(11, ref p10);
            DA.GetData(12, ref rotation);
            DA.GetData(13, ref structureType);
            DA.GetData(14, ref material);
            DA.GetData(15, ref profile);

            //入力した断面タイプによって、コンポーネント説明文を変更する
            this.UpdateInputDescriptions(sectionType);

            // Fields are joined with commas and never escaped, so an input that contains a comma
            // (for example Profile "A,B") is rejected rather than shifting later positions. Sixteen
            // fields result, for example "S1,H,0.0,...,0.0,0.0,,,".
            string inputsString = name + "," + sectionType + "," + p1 + "," + p2 + "," + p3 + "," + p4 + "," + p5 + "," + p6 + "," + p7 + "," + p8 + "," + p9 + "," + p10 + "," + rotation + "," + structureType + "," + material + "," + profile;
            // A comma inside any field adds an extra element, so Material "X,Y" gives 17 elements
            // instead of 16. In that case the output stays unset for this run, but the
            // descriptions were already updated above.
            if (inputsString.Split(',').Length != 16)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Inputs must not contain commas.");
                return;
            }

            // What is set is the same string that passed the field-count check.
            DA.SetData(0, inputsString);
        }

        /// <summary>
        /// Fetches one settings object for the shape type and copies its ten texts onto inputs 2 to
        /// 11, which are P1 to P10. The other inputs keep their registered descriptions. This runs
        /// on every solve, so changing SectionType relabels the parameter tooltips at once.
        /// </summary>
        private void UpdateInputDescriptions(string sectionType)
        {
            SectionDefinitionComponentInputSetting ins = SectionDefinitionComponentInputSetting.GetInstance(sectionType);

            Params.Input[2].Description = ins.P1Description;
            Params.Input[3].Description = ins.P2Description;
            Params.Input[4].Description = ins.P3Description;
            Params.Input[5].Description = ins.P4Description;
            Params.Input[6].Description = ins.P5Description;
            Params.Input[7].Description = ins.P6Description;
            Params.Input[8].Description = ins.P7Description;
            Params.Input[9].Description = ins.P8Description;
            Params.Input[10].Description = ins.P9Description;
            Params.Input[11].Description = ins.P10Description;
        }

        /// <summary>
        /// 露出設定
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Quarternary places the component in the fourth group of the EEL Model tab.
            get { return GH_Exposure.quarternary; }
        }

        /// <summary>
        /// 自作コンポーネントのアイコン
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Section; }
        }

        //コンポーネント固有のGUID
        public override Guid ComponentGuid
        {
            // Grasshopper matches saved components by this GUID, so changing it stops existing
            // files from finding this component.
            get { return new Guid("{360A654C-0988-42D1-A8D2-6493BA68000C}"); }
        }
    }
}
