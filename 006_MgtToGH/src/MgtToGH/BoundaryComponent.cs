/*
 * Reads the boundary conditions held in an MGT model object and outputs, for each restraint, the
 * node's location and its six restraint flags. SolveInstance takes the model from the single
 * input, looks up the node for each restraint by its number and fills seven parallel lists. Item k
 * of every output list refers to the same restraint, in the model's own order. All seven outputs
 * are flattened and simplified, so they arrive as plain lists whatever tree structure they would
 * otherwise carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using MgtImporter;
using System.Runtime.CompilerServices;

namespace MgtToGH
{
    /// <summary>
    /// MGT ComponentClass which handling Boundary conditions.
    /// </summary>
    public class BoundaryComponent : GH_Component
    {
        /// <summary> Creates new instance. </summary>
        public BoundaryComponent()
          : base("MGT Boundary", "Boundary",
              "境界条件の情報を出力するコンポーネント",
              "EEL", "MGT Import")
        {
        }

        /// <summary> Registers input parameter to controller. </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Item access: the input must carry the model object produced by the import
            // component's MGT output.
            pManager.AddGenericParameter("MGT", "MGT", "MGT情報\nImportコンポーネントのMGTアウトプットを接続してください。", GH_ParamAccess.item);
        }

        /// <summary> Registers output parameter to controller. </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Point", "境界条件が設定されている点 [m]\nEELに接続する場合はEEL BoundaryコンポーネントのPointインプットに接続してください。", GH_ParamAccess.list);
            // The six flag outputs are filled in SolveInstance in the same loop as the Point
            // output, so they stay index-aligned with it.
            pManager.AddIntegerParameter("Dx", "Dx", "全体座標系X軸方向の並進自由度の拘束条件\nFalse:拘束しない　True:拘束する\nEELに接続する場合はEEL BoundaryコンポーネントのDXインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Dy", "Dy", "全体座標系Y軸方向の並進自由度の拘束条件\nFalse:拘束しない　True:拘束する\nEELに接続する場合はEEL BoundaryコンポーネントのDYインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Dz", "Dz", "全体座標系Z軸方向の並進自由度の拘束条件\nFalse:拘束しない　True:拘束する\nEELに接続する場合はEEL BoundaryコンポーネントのDZインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Rx", "Rx", "全体座標系X軸回りの回転自由度の拘束条件\nFalse:拘束しない　True:拘束する\nEELに接続する場合はEEL BoundaryコンポーネントのRXインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Ry", "Ry", "全体座標系Y軸回りの回転自由度の拘束条件\nFalse:拘束しない　True:拘束する\nEELに接続する場合はEEL BoundaryコンポーネントのRYインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Rz", "Rz", "全体座標系Z軸回りの回転自由度の拘束条件\nFalse:拘束しない　True:拘束する\nEELに接続する場合はEEL BoundaryコンポーネントのRZインプットに接続してください。", GH_ParamAccess.list);

            // Flatten collapses each output into a single list, so downstream EEL inputs get one
            // list per output.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager[2].DataMapping = GH_DataMapping.Flatten;
            pManager[3].DataMapping = GH_DataMapping.Flatten;
            pManager[4].DataMapping = GH_DataMapping.Flatten;
            pManager[5].DataMapping = GH_DataMapping.Flatten;
            pManager[6].DataMapping = GH_DataMapping.Flatten;

            // Simplify strips shared leading path indices from each output's tree.
            pManager[0].Simplify = true;
            pManager[1].Simplify = true;
            pManager[2].Simplify = true;
            pManager[3].Simplify = true;
            pManager[4].Simplify = true;
            pManager[5].Simplify = true;
            pManager[6].Simplify = true;
        }

        /// <summary> SolveInstance. </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Domain norbevia = null;
            // If no value arrives, the method returns without setting any output.
            if (!DA.GetData("MGT", ref norbevia)) { return; }

            // preparing data
            IReadOnlyList<MgtImporter.Model.Node> nodes = norbevia.Nodes;

            // Only a null list triggers the warning. An empty list passes through and produces
            // seven empty outputs.
            IReadOnlyList < MgtImporter.Boundary.Constrain> constrains = norbevia.Constrains;
            if (constrains == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "境界条件は登録されていません。");
                return;
            }

            List<Point3d> nodalPoints = new List<Point3d> ();

            List<string> lTx = new List<string>();
            List<string> lTy = new List<string>();
            List<string> lTz = new List<string>();

            List<string> lRx = new List<string>();
            List<string> lRy = new List<string>();
            List<string> lRz = new List<string>();

            // One pass over the restraints appends exactly one item to each of the seven lists,
            // keeping them the same length.
            for (int i = 0; i < constrains.Count; i++)
            {
                var nodeNo = constrains[i].No;
                // Linear search of all nodes for each restraint. If several nodes share the
                // number, the first wins; if none matches, ElementAt(0) throws
                // ArgumentOutOfRangeException and the solve fails.
                var node = nodes.Where(x => x.No == nodeNo).ElementAt(0);
                // Coordinates are copied as stored in the model; no unit conversion happens here.
                nodalPoints.Add(new Point3d(node.X, node.Y, node.Z));

                // Each flag is emitted as the text of its ToString value.
                lTx.Add(constrains[i].Tx.ToString());
                lTy.Add(constrains[i].Ty.ToString());
                lTz.Add(constrains[i].Tz.ToString());

                lRx.Add(constrains[i].Rx.ToString());
                lRy.Add(constrains[i].Ry.ToString());
                lRz.Add(constrains[i].Rz.ToString());
            }

            // The output indices 0 to 6 must match the registration order in RegisterOutputParams.
            DA.SetDataList(0, nodalPoints);
            DA.SetDataList(1, lTx);
            DA.SetDataList(2, lTy);
            DA.SetDataList(3, lTz);

            DA.SetDataList(4, lRx);
            DA.SetDataList(5, lRy);
            DA.SetDataList(6, lRz);
        }

        /// <summary> Provides an Icon for every component that will be visible in the User Interface. </summary>
        protected override System.Drawing.Bitmap Icon => MgtToGH7.Properties.Resources.mgtBoundary;

        /// <summary> Gets the unique ID for this component. Do not change this ID after release. </summary>
        public override Guid ComponentGuid => new Guid("29665a10-9d3b-41d5-9dc6-1548fc62e8fc");
    }
}
