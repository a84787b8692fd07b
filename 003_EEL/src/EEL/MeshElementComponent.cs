/*
 * A Grasshopper component that turns one mesh into plate elements for Assemble. SolveInstance
 * reads the mesh and the optional plate settings, splits the mesh with FaceMeshes into one mesh
 * per face, and puts an Assemble_MeshModel for each face, all with the same settings, into a
 * single Assemble_Input output. Before each solve, AddAutoGenerateInputs asks
 * ComponentInputParamController to place a value list on the ThickType input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using static EEL.AssembleComponent;

namespace EEL
{
    /// <summary>
    /// 板要素コンポーネント
    /// </summary>
    public class MeshElementComponent : GH_Component
    {
        /// <summary>
        /// Registers under "EEL" / "Model" beside the beam, spring and wall elements.
        /// </summary>
        public MeshElementComponent()
          : base("EEL Mesh Element",
                 "Mesh Element",
                 ComponentDescription.MeshElement.Description,
                 "EEL", "Model")
        { }

        /// <summary>
        /// 自作コンポーネント右クリック時の処理
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenMeshElementComponentHelpMenu_Onclick);
            Menu_AppendItem(menu, "Open EEL Thick List Page", WebsiteController.OpenThickListPageMenu_Onclick);
            Menu_AppendItem(menu, "Open EEL Material List Page", WebsiteController.OpenMaterialListPageMenu_Onclick);
            return true;
        }

        /// <summary>
        /// インプット情報の登録
        /// Item access throughout, so the lists of MGT Plate (one mesh and one value of each kind per plate) pair up
        /// item by item.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", ComponentDescription.MeshElement.Mesh, GH_ParamAccess.item);
            pManager.AddIntegerParameter("ThickNo", "ThickNo", ComponentDescription.MeshElement.ThickNo, GH_ParamAccess.item);
            pManager.AddTextParameter("MaterialName", "MaterialName", ComponentDescription.MeshElement.MaterialName, GH_ParamAccess.item);
            pManager.AddIntegerParameter("ThickType", "ThickType", ComponentDescription.MeshElement.ThickType, GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", ComponentDescription.MeshElement.Rotation, GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "Color", ComponentDescription.MeshElement.Color, GH_ParamAccess.item);
            pManager.AddTextParameter("Group", "Group", ComponentDescription.MeshElement.Group, GH_ParamAccess.item);
            pManager.AddTextParameter("UserText", "UserText", ComponentDescription.MeshElement.UserText, GH_ParamAccess.item);
            // Only Mesh, index 0, is required; inputs 1 to 7 may stay empty, and SolveInstance
            // then keeps its starting values for them.
            for (int i = 1; i < 8; i++)
            {
                pManager[i].Optional = true;
            }
        }

        /// <summary>
        /// アウトプット情報の登録
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Mesh Element", "Element", ComponentDescription.MeshElement.Element, GH_ParamAccess.item);
        }

        /// <summary>
        /// このコンポーネントが入力を受け付けている場所（キャンパス）にコンポーネントを追加する
        /// Index 3 is ThickType in RegisterInputParams.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document GH_Document = Instances.ActiveCanvas.Document;
            ComponentInputParamController inputParamController = new ComponentInputParamController(GH_Document, Attributes, Params);

            //バリューリストコンポーネントを左側に追加する
            inputParamController.AddParam(3, AutoGenerateInputParam.MeshElementTypeValueList);
        }

        protected override void BeforeSolveInstance()
        {
            //コンポーネントを最初から入力していない場合のみ追加する
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These starting values stand for any optional input that is left empty; Gray is the
            // colour for an element with no colour of its own.
            Mesh mesh = null;
            int thickNo = 0;
            string materialName = "";
            int thickType = 0;
            double rotation = 0;
            Color color = Color.Gray;
            string group = string.Empty;
            string userText = "";

            // Without a mesh the component returns before setting its output, so nothing goes
            // downstream for that solve.
            if (!DA.GetData(0, ref mesh)) { return; }
            DA.GetData(1, ref thickNo);
            DA.GetData(2, ref materialName);
            DA.GetData(3, ref thickType);
            DA.GetData(4, ref rotation);
            // Assemble draws the element in this colour only when one was given.
            bool isColorSpecified = DA.GetData(5, ref color);
            DA.GetData(6, ref group);
            DA.GetData(7, ref userText);

            // Assemble reads the first face of each element's mesh, so every face becomes an element of its own.
            var input = new Assemble_Input();
            // Every face shares the one rotation, thickness, material, colour, group and user text
            // given here. For example, a mesh of two quads and one triangle gives three
            // Assemble_MeshModel entries with identical settings.
            foreach (Mesh face in FaceMeshes(mesh))
            {
                input.Meshes.Add(new Assemble_MeshModel(face, rotation, thickType, materialName, thickNo, color, group, userText, isColorSpecified));
            }

            // All the faces leave as a single Assemble_Input item, matching the item access of the
            // output.
            DA.SetData(0, input);
        }

        /// <summary>
        /// One mesh for each face of the given mesh, holding that face's three or four corners.
        /// </summary>
        internal static List<Mesh> FaceMeshes(Mesh mesh)
        {
            var faceMeshes = new List<Mesh>();
            // Faces are taken in index order, so the n-th face mesh in the result comes from face
            // n of the input mesh.
            for (int i = 0; i < mesh.Faces.Count; i++)
            {
                MeshFace f = mesh.Faces[i];
                var faceMesh = new Mesh();
                // Each corner is looked up through the face's vertex index and added to the new
                // mesh, which numbers it 0, 1, 2 and then 3. A vertex shared by several faces is
                // therefore added again to each face mesh that uses it.
                faceMesh.Vertices.Add(mesh.Vertices[f.A]);
                faceMesh.Vertices.Add(mesh.Vertices[f.B]);
                faceMesh.Vertices.Add(mesh.Vertices[f.C]);
                // For a quad, D is the fourth corner. A quad with A=4, B=5, C=9 and D=8 becomes
                // vertices 4, 5, 9 and 8 of the source mesh, joined by the face 0, 1, 2, 3. A
                // triangle gets only the first three corners and the face 0, 1, 2.
                if (f.IsQuad)
                {
                    faceMesh.Vertices.Add(mesh.Vertices[f.D]);
                    faceMesh.Faces.AddFace(0, 1, 2, 3);
                }
                else
                {
                    faceMesh.Faces.AddFace(0, 1, 2);
                }
                faceMeshes.Add(faceMesh);
            }
            // A mesh with no faces gives an empty list, so the output then holds no plate
            // elements.
            return faceMeshes;
        }

        public override GH_Exposure Exposure
        {
            // Primary places the component in the first section of the Model panel.
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Mesh_Element; }
        }

        //コンポーネント固有のGUID
        public override Guid ComponentGuid
        {
            // The GUID identifies the component in saved files and must never change.
            get { return new Guid("{5E0C2D4A-8B7F-4C61-9A3E-2F1D6B8C4E07}"); }
        }
    }
}
