using System;
using System.Windows.Forms;
using DATA;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper;
using Rhino.Geometry;
using System.Drawing;
using static EEL.AssembleComponent;
using System.Collections.Generic;

namespace EEL
{
    /// <summary>
    /// 重力荷重ベクトルと荷重ケース名を指定し、Assembleコンポーネントに入力する重力荷重（G荷重）を作るコンポーネント
    /// </summary>
    public class GravityLoadComponent : GH_Component
    {
        public GravityLoadComponent()
          : base("EEL Gravity Load", "Gravity Load", "自重荷重を作成するコンポーネント", "EEL", "Load")
        { }

        // コンポーネントを右クリックした時に出てくるパネル部分の項目を追加する
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // The base items are kept, and the separator and three help links are appended after
            // them.
            base.AppendMenuItems(menu);

            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenGravityLoadComponentHelpMenu_Onclick);

            return true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "Vector", "荷重の全体座標系における向きと大きさを示すベクトル", GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", "荷重ケース名", GH_ParamAccess.item);

            // With LoadCase optional, an unconnected input leaves the name as String.Empty in
            // SolveInstance.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Gravity Load", "Load", "荷重情報\nAssembleコンポーネントのLoadインプットに接続してください。", GH_ParamAccess.item);
        }

        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Instances.ActiveCanvas.Document;
            ComponentInputParamController c = new ComponentInputParamController(doc, this.Attributes, this.Params);
            c.AddParam(1, AutoGenerateInputParam.LoadCaseValueList); // LoadCase
        }

        protected override void BeforeSolveInstance()
        {
            // Runs once per solution, before any SolveInstance call, so the LoadCase value list is
            // in place first.
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d Vector = new Vector3d();
            string LoadCase = String.Empty;

            // The return value of GetData is not checked. A missing vector stays (0,0,0) and is
            // then caught by the IsZero test below.
            DA.GetData(0, ref Vector);
            DA.GetData(1, ref LoadCase);

            if (Vector.IsZero)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.ZeroLoadValue); //インプットされたベクトルがゼロベクトルの場合、エラーを出して処理を止める
                return;
            }

            // Only G_Loads is filled here; the other members of the load input keep whatever the
            // constructor gives them.
            Assemble_LoadInput ArLoad = new Assemble_LoadInput();

            // G荷重
            ArLoad.G_Loads = new List<Assemble_GLoad>() { new Assemble_GLoad(Vector, LoadCase) };

            DA.SetData(0, ArLoad);

        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.EEL_Gravity;
            }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper identifies saved components by this GUID, so changing it breaks existing
            // definitions that use this component.
            get => new Guid("{F23499F2-7D56-4131-9DE8-6037DDBC6C20}"); }
    }
}
