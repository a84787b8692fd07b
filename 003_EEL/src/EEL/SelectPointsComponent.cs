using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EEL
{
    public class SelectPointsComponent : GH_Component
    {
        public SelectPointsComponent()
          : base("EEL Select Points", "Select Points", "指定した座標値あるいは平面上にある点を抽出するコンポーネント", "EEL", "Utility")
        {
        }

        /// <summary>
        /// Keeps the default Grasshopper menu, then adds a separator and three links handled by
        /// WebsiteController.
        /// </summary>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSelectPointsComponentHelpMenu_Onclick);
            return true;
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "Points", "点 [m]", GH_ParamAccess.list);
            pManager.AddIntegerParameter("SelectType", "SelectType",
                "抽出したい座標値あるいは平面\n" +
                "X座標[m], Y座標[m], Z座標[m] : 指定した座標値の節点を選択します。\n" +
                "サーフェス : 指定したサーフェス上に存在する節点を選択します。\n" +
                "X座標範囲[m], Y座標範囲[m], Z座標範囲[m] : 指定した範囲内の節点を選択します。", GH_ParamAccess.item);
            pManager.AddGenericParameter("Value", "Values", "座標値 [m]\n数値を入力してください。", GH_ParamAccess.list);
            pManager.AddSurfaceParameter("Surface", "Surfaces", "参照サーフェス [m]\nSelectTypeインプットでサーフェスを指定した場合に使用します。", GH_ParamAccess.list);
            // Only Points is required; when SelectType has no data, selectTypeValue keeps its
            // initial 0.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Select Points", "SelectPoints", "抽出された点 [m]", GH_ParamAccess.list);
            pManager.AddPointParameter("Not Select Points", "NotSelectPoints", "抽出されなかった点 [m]", GH_ParamAccess.list);
            // The not-selected points are still output, but their preview is hidden in the
            // viewport.
            pManager.HideParameter(1);
        }
        private void AddAutoGenerateInputs()
        {
            var ghDocument = Instances.ActiveCanvas.Document;
            var autoGenerateController = new ComponentInputParamController(ghDocument, Attributes, Params);
            autoGenerateController.AddParam(1, AutoGenerateInputParam.SelectPointOrLineTypeValueList);
        }
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input Param
            var inputPoints = new List<Point3d>();
            var selectTypeValue = 0;
            var valueList = new List<GH_ObjectWrapper>();
            var surfaceList = new List<Surface>();
            // Without input points, the method ends here and both outputs stay empty.
            if (!DA.GetDataList(0, inputPoints)) { return; }
            DA.GetData(1, ref selectTypeValue);
            DA.GetDataList(2, valueList);
            DA.GetDataList(3, surfaceList);

            // Input Validation
            var isValueSelectType = selectTypeValue == (int)PointSelectType.X || selectTypeValue == (int)PointSelectType.Y || selectTypeValue == (int)PointSelectType.Z;
            if (isValueSelectType)
            {
                // The Value input's tooltip is rewritten on each solve, so it shows numbers or
                // domains to match the current SelectType.
                Params.Input[2].Description = "座標値 [m]\n数値を入力してください。";
                // All returns true for an empty list, so an empty Value input passes this check.
                var isInvalidGhObject = !valueList.All(x => x.Value is GH_Number);
                if (isInvalidGhObject) { throw new Exception(EelErrorMessage.InvalidNumberToValueInput); }
            }
            var isValueRangeSelectType = selectTypeValue == (int)PointSelectType.RangeX || selectTypeValue == (int)PointSelectType.RangeY || selectTypeValue == (int)PointSelectType.RangeZ;
            if (isValueRangeSelectType)
            {
                Params.Input[2].Description = "座標値の範囲 [m]\nDomainを入力してください。";
                var isInvalidGhObject = !valueList.All(x => x.Value is GH_Interval);
                if (isInvalidGhObject) { throw new Exception(EelErrorMessage.InvalidDomainToValueInput); }
            }

            // Preprocess
            var uniquePoints = new List<Point3d>();
            // One flag per input point; a flag is set once a point has been absorbed as a
            // duplicate of an earlier kept point.
            var removedInputPoints = Enumerable.Repeat(false, inputPoints.Count).ToArray();
            for (var i = 0; i < inputPoints.Count; ++i)
            {
                if (removedInputPoints[i]) { continue; }
                for (var j = i + 1; j < inputPoints.Count; ++j)
                {
                    // Each kept point flags every later point within the threshold. For example,
                    // with A, B, C where only B is near A, i=0 flags B, i=1 is skipped and C is
                    // kept, so the output is A, C, in input order.
                    if (EelGeometry.IsDuplicatedPoints(inputPoints[i], inputPoints[j], Constants.DuplicateJudgeDefaultThreshold))
                    {
                        removedInputPoints[j] = true;
                    }
                }
                if (removedInputPoints[i]) { continue; }
                uniquePoints.Add(inputPoints[i]);
            }

            // Solve
            var selectType = (PointSelectType)selectTypeValue;
            // For the surface rule only surfaceList is used and any Value items are ignored.
            var isSurface = selectType == PointSelectType.Surface;
            var isValueOrPlaneType = selectType == PointSelectType.X || selectType == PointSelectType.Y || selectType == PointSelectType.Z;
            PointSelecter pointSelecter;
            if (isSurface) { pointSelecter = new PointSelecter(uniquePoints, surfaceList); }
            else if (isValueOrPlaneType)
            {
                // This cast cannot yield null here, because the validation above has already
                // required every item to be a GH_Number for these types.
                var numberList = valueList.Select(x => x.Value as GH_Number).Select(x => x.Value).ToList();
                pointSelecter = new PointSelecter(uniquePoints, selectType, numberList);
            }
            else
            {
                // Range types reach this branch, and their items have been checked to be
                // GH_Interval above.
                var intervalList = valueList.Select(x => x.Value as GH_Interval).Select(x => x.Value).ToList();
                pointSelecter = new PointSelecter(uniquePoints, selectType, intervalList);
            }
            // SelectedPoints and NotSelectedPoints are read only after this call, which fills
            // them.
            pointSelecter.Solve();

            // Output
            DA.SetDataList(0, pointSelecter.SelectedPoints);
            DA.SetDataList(1, pointSelecter.NotSelectedPoints);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.SelectPoints; } }
        /// <summary>
        /// Grasshopper uses this GUID to find the component in saved definitions, so changing it
        /// breaks existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{5766559A-B2FC-44CC-A345-5E6ED25AAF5B}"); } }
    }
}
