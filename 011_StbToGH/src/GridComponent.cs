using Grasshopper.Kernel;
using StbToGH.Properties;
using System;
using System.Drawing;
using System.Linq;

namespace StbToGH
{
    public class GridComponent : GH_Component
    {

        public GridComponent() : base("STB Grid", "Grid", "通り芯情報を出力するコンポーネント", "EEL", "STB Import")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\nImportコンポーネントのSTBアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddTextParameter("Direction", "Direction", "出力したい通り\nSTBインプットを入力すると生成されるValue Listコンポーネントから選択してください。", GH_ParamAccess.item);
            // Optional so the component can sit unconnected until the generated value list
            // supplies a direction; without one the solve ends with no output.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Values", "Values", "通りの座標値 [m]", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "Name", "通り名称", GH_ParamAccess.list);
            pManager.AddPointParameter("Point", "Point", "通りを示す点 [m]", GH_ParamAccess.item);
        }
        private void AddAutoGenerateInputs()
        {
            GH_Document GrasshopperDocument = Grasshopper.Instances.ActiveCanvas.Document;
            ComponentInputParamController componentInputParamController = new ComponentInputParamController(GrasshopperDocument, Attributes, Params);
            componentInputParamController.AddParam(1, AutoGenerateInputParam.HorizontalGridValueList);
        }
        /// <summary>
        /// Runs before every solve, so the generated input is in place whenever the component is
        /// about to compute.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StbImporter.StBridge stbData = null;
            if (!DA.GetData(0, ref stbData)) return;

            var direction = "";
            if (!DA.GetData(1, ref direction)) return;

            var axesCotainer = stbData.Axes.ParallelAxes;
            // Names are compared exactly, and when no group matches, all three outputs stay empty.
            var selectresult = axesCotainer.Where(item => item.GroupName == direction);

            if  (selectresult != null && selectresult.Count() > 0)
            {
                var results = selectresult.ElementAt(0);
                // Distances are stored in millimetres, and dividing by 1000 gives metres, so 7200
                // becomes 7.2.
                var distances = results.Axes.Select(x => x.Distance / 1000d);
                var names = results.Axes.Select(x => x.Name);
                // The group's X and Y are scaled to metres like the distances.
                var Point = new Rhino.Geometry.Point3d(results.X / 1000d, results.Y / 1000d,0);
                DA.SetDataList(0, distances);
                DA.SetDataList(1, names);
                DA.SetData(2, Point);
            }
        }

        protected override Bitmap Icon => Resources.stbGrid;

        public override Guid ComponentGuid => new Guid("538a7c90-57ed-44e5-b66f-4dcd9bdfee79");
    }
}
