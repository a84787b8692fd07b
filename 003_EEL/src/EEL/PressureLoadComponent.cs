/*
 * Grasshopper component that turns meshes into pressure loads. It reads meshes, a load value, a
 * direction and a load case, splits each mesh into one mesh per face through
 * MeshElementComponent.FaceMeshes, and wraps one Assemble_PresLoad per face in a single
 * Assemble_LoadInput output. Before each solution, ComponentInputParamController attaches
 * value-list sources to the Direction and LoadCase inputs. A zero load value stops the solve with
 * a warning and leaves the output unset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using static EEL.AssembleComponent;

namespace EEL
{
    /// <summary>
    /// 圧力荷重情報コンポーネント
    /// </summary>
    public class PressureLoadComponent : GH_Component
    {
        /// <summary>
        /// Registers under "EEL" / "Load" beside the uniform load component.
        /// </summary>
        public PressureLoadComponent()
          : base("EEL Pressure Load",
                 "Pressure Load",
                 ComponentDescription.PressureLoad.Description,
                 "EEL", "Load")
        { }

        /// <summary>
        /// 自作コンポーネント右クリック時の処理
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Keeps the base menu entries first, then adds a separator and three documentation
            // links.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenPressureLoadComponentHelpMenu_Onclick);
            return true;
        }

        /// <summary>
        /// インプット情報の登録
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", ComponentDescription.PressureLoad.Mesh, GH_ParamAccess.list);
            pManager.AddNumberParameter("Value", "Value", ComponentDescription.PressureLoad.Value, GH_ParamAccess.item);
            pManager.AddIntegerParameter("Direction", "Direction", ComponentDescription.PressureLoad.Direction, GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", ComponentDescription.PressureLoad.LoadCase, GH_ParamAccess.item);

            // Only Mesh is required. A missing Value leaves loadValue at 0, so the zero check
            // below stops the solve; a missing Direction gives 0 and a missing LoadCase gives "".
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        /// <summary>
        /// アウトプット情報の登録
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pressure Load", "Load", ComponentDescription.PressureLoad.Load, GH_ParamAccess.item);
        }

        /// <summary>
        /// このコンポーネントが入力を受け付けている場所（キャンパス）にコンポーネントを追加する
        /// Indices 2 and 3 are Direction and LoadCase in RegisterInputParams.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            // Works on the document of the active canvas, which is where the value-list sources
            // are placed.
            GH_Document GH_Document = Instances.ActiveCanvas.Document;
            ComponentInputParamController inputParamController = new ComponentInputParamController(GH_Document, Attributes, Params);

            //バリューリストコンポーネントを左側に追加する
            inputParamController.AddParam(2, AutoGenerateInputParam.LoadDirectionValueList);
            inputParamController.AddParam(3, AutoGenerateInputParam.LoadCaseValueList);
        }

        /// <summary>
        /// Grasshopper calls this once per solution, before SolveInstance runs for each data
        /// iteration.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            //コンポーネントを最初から入力していない場合のみ追加する
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Mesh> meshes = new List<Mesh>();
            double loadValue = 0;
            int direction = 0;
            string caseName = "";

            // Without mesh data the component returns with no output. The other inputs ignore a
            // failed read and keep the defaults above.
            if (!DA.GetDataList(0, meshes)) { return; }
            DA.GetData(1, ref loadValue);
            DA.GetData(2, ref direction);
            DA.GetData(3, ref caseName);

            //値が0.0 が入力されていたら、RunTimeMessageを表示して処理を中断する
            if (loadValue == 0.0)
            {
                // This is an exact comparison, so negative and very small values pass through as
                // loads.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelErrorMessage.ZeroLoadValue);
                return;
            }

            // One load a face, as Mesh Element makes one element a face; the mesh number is 0 until Assemble finds
            // the element with the same corners.
            var assemble_Loads = new Assemble_LoadInput();
            // Loads follow mesh order and then face order. For example, meshes with 3 and 2 faces
            // give 5 loads, all sharing one value, direction and case.
            foreach (Mesh mesh in meshes)
            {
                foreach (Mesh face in MeshElementComponent.FaceMeshes(mesh))
                {
                    assemble_Loads.Pres_Loads.Add(new Assemble_PresLoad(face, 0, loadValue, caseName, direction));
                }
            }

            // All loads leave as one item, however many meshes came in.
            DA.SetData(0, assemble_Loads);
        }

        public override GH_Exposure Exposure
        {
            // Places the component in the secondary group of its panel.
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Pressure_Load; }
        }

        //コンポーネント固有のGUID
        public override Guid ComponentGuid
        {
            // Saved documents find the component by this GUID, so it has to stay fixed.
            get { return new Guid("{9B3F6E21-4D8A-4F0C-B5E7-1C2A7D9E3F58}"); }
        }
    }
}
