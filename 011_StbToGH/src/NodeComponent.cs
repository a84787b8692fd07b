/*
 * Converts every node of the imported model into a Rhino point and outputs the points as one list.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using StbToGH.Properties;
using StbToGH.Utility;
using System;
using System.Drawing;
using System.Linq;

namespace StbToGH
{
    public class NodeComponent : GH_Component
    {

        public NodeComponent() : base("STB Node", "Node", "節点情報を出力するコンポーネント", "EEL", "STB Import")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\nImportコンポーネントのSTBアウトプットを接続してください。", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Pts", "Pts", "節点 [m]", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StbImporter.StBridge stbData = null;
            if (!DA.GetData(0, ref stbData)) return;

            // The output order follows the model's node list, and the scale comes from the shared
            // Setting.ScaleFactor, so the points' unit changes with that setting.
            var pts = stbData.Nodes.Select(x => RhinoConvert.ToPoint3d(x, Setting.ScaleFactor)).ToList();
            DA.SetDataList(0, pts);
        }

        protected override Bitmap Icon => Resources.stbNode;

        public override Guid ComponentGuid => new Guid("d1a3d215-c7ab-43c0-936e-9ab1717f85f3");
    }
}
