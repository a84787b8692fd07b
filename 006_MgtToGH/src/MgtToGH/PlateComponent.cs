/*
 * Grasshopper component that turns the plate elements of an imported MGT model into Rhino meshes,
 * plus parallel lists of thickness number, material name, thickness type, a fixed rotation and
 * element number, shaped for EEL's MeshElement inputs. SolveInstance reads the model, resolves
 * each plate's node numbers to coordinates and its material number to a registered name, and
 * writes all six lists in the same plate order. A model with no plate list only produces a warning
 * and leaves the outputs empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using MgtImporter;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using MgtImporter.Element;
using MgtImporter.Material;
using MgtImporter.Model;

namespace MgtToGH
{
    public class PlateComponent : GH_Component
    {
        /// <summary>
        /// Registers the component under the EEL tab and MGT Import panel; the Japanese description
        /// says it outputs plate element information.
        /// </summary>
        public PlateComponent()
            : base("MGT Plate",
                  "Plate",
                  "板要素の情報を出力するコンポーネント",
                  "EEL",
                  "MGT Import")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("MGT", "MGT", "MGT情報" +
                    "\nImportコンポーネントのMGTアウトプットを接続してください。" +
                    "", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "板要素形状を表すメッシュ [m]" +
                    "\nEELに接続する場合はEEL MeshElementコンポーネントのMeshインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddIntegerParameter("ThickNo", "ThickNo", "板厚番号" +
                    "\nEELに接続する場合はEEL MeshElementコンポーネントのThickNoインプットに接続してください。" +
                    "", GH_ParamAccess.list);
            pManager.AddTextParameter("MaterialName", "MaterialName", "材料名" +
                    "\nEELに接続する場合はEEL MeshElementコンポーネントのMaterialNameインプットに接続してください。" +
                    "", GH_ParamAccess.list);
            pManager.AddIntegerParameter("ThickType", "ThickType", "板要素タイプ" +
                    "\nEELに接続する場合はEEL MeshElementコンポーネントのThickTypeインプットに接続してください。" +
                    "", GH_ParamAccess.list);
            pManager.AddTextParameter("Rotation", "Rotation", "使用しないアウトプットです。" +
                    "\nEELに接続する場合はEEL MeshElementコンポーネントのRotationインプットに接続してください。" +
                    "", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementID", "ElementID", "Midasファイル内での要素番号", GH_ParamAccess.list);

            // Every output is flattened and simplified into one list; because all lists are filled
            // in one loop, index k of each output refers to the same plate.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager[2].DataMapping = GH_DataMapping.Flatten;
            pManager[3].DataMapping = GH_DataMapping.Flatten;
            pManager[4].DataMapping = GH_DataMapping.Flatten;
            pManager[5].DataMapping = GH_DataMapping.Flatten;

            pManager[0].Simplify = true;
            pManager[1].Simplify = true;
            pManager[2].Simplify = true;
            pManager[3].Simplify = true;
            pManager[4].Simplify = true;
            pManager[5].Simplify = true;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Domain? domain = null;
            // If the model input holds no value, the solve ends here with every output empty.
            if (!DA.GetData(0, ref domain)) { return; }

            IReadOnlyList<MgtImporter.Model.Node> mgtNodes = domain.Nodes;

            IReadOnlyList<PlateElement> mgtPlates = domain.Plates;

            IReadOnlyList<IMaterial> mgtMaterials = domain.Materials;

            // 板要素未登録の場合
            if (mgtPlates == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "板要素は登録されていません。");
            }
            else
            {
                List<Mesh> rhinoMeshes = new List<Mesh>();
                List<string> thicknessNoList = new List<string>();
                List<string> thicknessTypeList = new List<string>();
                List<string> materialNoList = new List<string>();
                List<string> rotationList = new List<string>();
                List<string> elementIDList = new List<string>();

                // Each plate adds one entry to every list, so all six outputs end up the same
                // length as mgtPlates.
                for (var i = 0; i < mgtPlates.Count; i++)
                {
                    GH_Path path = new GH_Path(i);

                    var nodeNos = mgtPlates[i].NodeNo;

                    List<Point3d> meshPts = new List<Point3d>();
                    // Node numbers are resolved in the plate's own order, which becomes the mesh
                    // vertex order and so the face winding; a number with no matching node makes
                    // ElementAt(0) throw.
                    for (var j = 0; j < nodeNos.Count; j++)
                    {
                        Node node = mgtNodes.Where(x => x.No == nodeNos[j])
                                       .ElementAt(0);
                        meshPts.Add(new Point3d(node.X, node.Y, node.Z));
                    }

                    // Vertices are added in node order so face indices address the plate's nodes
                    // directly; three nodes give a triangular face, otherwise the first four
                    // vertices form a quad face.
                    Mesh mesh = new Mesh();
                    mesh.Vertices.AddVertices(meshPts);

                    // 三角形の場合と四辺形の場合でFaceの要素数を変える
                    if (meshPts.Count == 3)
                        mesh.Faces.AddFace(0, 1, 2);
                    else
                        mesh.Faces.AddFace(0, 1, 2, 3);

                    rhinoMeshes.Add(mesh);

                    // ThickNo and SUB are written as strings into the integer ThickNo and
                    // ThickType outputs.
                    thicknessNoList.Add(mgtPlates[i].ThickNo.ToString());
                    thicknessTypeList.Add(mgtPlates[i].SUB.ToString());
                    // The material number is replaced by the registered name of the first material
                    // with that number; no match makes ElementAt(0) throw.
                    materialNoList.Add(
                        mgtMaterials
                        .Where(x => x.No == mgtPlates[i].MaterialNo)
                        .ElementAt(0)
                        .NameRegistered
                        );
                    // Rotation is always "0"; the output's description marks it as unused, and it
                    // only fills EEL's Rotation input.
                    rotationList.Add("0");
                    elementIDList.Add(mgtPlates[i].ElementNo.ToString());
                }

                // Port order differs from the list declaration order: materialNoList goes to port
                // 2 (MaterialName) and thicknessTypeList to port 3 (ThickType), matching
                // RegisterOutputParams.
                DA.SetDataList(0, rhinoMeshes);
                DA.SetDataList(1, thicknessNoList);
                DA.SetDataList(2, materialNoList);
                DA.SetDataList(3, thicknessTypeList);
                DA.SetDataList(4, rotationList);
                DA.SetDataList(5, elementIDList);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return MgtToGH7.Properties.Resources.mgtPlate;
            }
        }

        /// <summary>
        /// Identifies the component in saved definitions, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("8a44c9e0-6a2f-4999-8def-45d2d65086a0"); }
        }
    }
}
