/*
 * Grasshopper component that lists the nodal loads of one load case from an imported MGT model as
 * points, six force and moment component lists and the case name, in the form EEL's PointLoad
 * component takes. Before each solve it asks ComponentInputParamController to attach a load-case
 * value list at input 1. During the solve it reads the model and chosen case, hands the value list
 * sources to LoadComponentUtility, then filters loads by case name and locates each loaded node.
 * Empty results produce warnings instead of output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using MgtImporter;
using MgtToGH7;
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using MgtImporter.Load;
using MgtImporter.Model;

namespace MgtToGH
{
    public class PointLoadComponent : GH_Component
    {
        /// <summary>
        /// Registered under the EEL tab and MGT Import panel; the description says it outputs nodal
        /// load information.
        /// </summary>
        public PointLoadComponent()
            : base("MGT PointLoad",
                  "PointLoad",
                  "節点荷重の情報を出力するコンポーネント",
                  "EEL",
                  "MGT Import")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("MGT", "MGT", "MGT情報" +
                    "\nImportコンポーネントのMGTアウトプットを接続してください。" +
                    "", GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", "出力したい荷重ケース名" +
                    "\nValue Listコンポーネントから選択してください。", GH_ParamAccess.item);

            // The load case is optional at registration, but SolveInstance returns early when it
            // is absent, so nothing is output until a case is chosen.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Point", "荷重が作用している点 [m]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのPointインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddNumberParameter("X", "X", "全体座標系X軸方向の荷重値 [kN]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのXインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddNumberParameter("Y", "Y", "全体座標系Y軸方向の荷重値 [kN]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのYインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddNumberParameter("Z", "Z", "全体座標系Z軸方向の荷重値 [kN]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのZインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddNumberParameter("MX", "MX", "全体座標系X軸回りのモーメント荷重値 [kNm]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのMXインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddNumberParameter("MY", "MY", "全体座標系Y軸回りのモーメント荷重値 [kNm]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのMYインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddNumberParameter("MZ", "MZ", "全体座標系Z軸回りのモーメント荷重値 [kNm]" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのMZインプットに接続してください。"
                    , GH_ParamAccess.list);
            pManager.AddTextParameter("LoadCase", "LoadCase", "荷重ケース名" +
                    "\nEELに接続する場合はEEL PointLoadコンポーネントのLoadCaseインプットに接続してください。"
                    , GH_ParamAccess.list);

            // All eight outputs become flat lists filled in the same loop, so index k of each
            // belongs to the same load.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager[2].DataMapping = GH_DataMapping.Flatten;
            pManager[3].DataMapping = GH_DataMapping.Flatten;
            pManager[4].DataMapping = GH_DataMapping.Flatten;
            pManager[5].DataMapping = GH_DataMapping.Flatten;
            pManager[6].DataMapping = GH_DataMapping.Flatten;
            pManager[7].DataMapping = GH_DataMapping.Flatten;

            pManager[0].Simplify = true;
            pManager[1].Simplify = true;
            pManager[2].Simplify = true;
            pManager[3].Simplify = true;
            pManager[4].Simplify = true;
            pManager[5].Simplify = true;
            pManager[6].Simplify = true;
            pManager[7].Simplify = true;
        }

        /// <summary>
        /// Uses the document on the active canvas and passes this component's attributes and
        /// parameters; AddParam(1, LoadCaseValueList) targets input index 1.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Instances.ActiveCanvas.Document;
            var ctrl = new ComponentInputParamController(doc, Attributes, Params);
            ctrl.AddParam(1, AutoGenerateInputParam.LoadCaseValueList);
        }

        /// <summary>
        /// Grasshopper calls this before SolveInstance, so the value list is requested before the
        /// inputs are read.
        /// </summary>
        protected override void BeforeSolveInstance()
{
    AddAutoGenerateInputs();
}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Domain? domain = null;
            string loadCase = string.Empty;
            if (!DA.GetData(0, ref domain)) { return; }
            // Both inputs must be present; a missing load case stops the solve before
            // ReplaceLoadCaseValueListContents runs.
            if (!DA.GetData(1, ref loadCase)) { return; }

            // The components wired into the LoadCase input are passed, with the model, to
            // ReplaceLoadCaseValueListContents on every solve that has both inputs.
            IList<IGH_Param> loadCaseSources = Params.Input[1].Sources;
            LoadComponentUtility.ReplaceLoadCaseValueListContents(in domain, in loadCaseSources);

            IReadOnlyList<Node> mgtNodes = domain.Nodes;

            IReadOnlyList<NodalLoad> mgtNodalLoads = domain.NodalLoads;

            // 節点荷重未登録の場合
            if (mgtNodalLoads == null)
            {
                // A model with no nodal load list only warns and outputs nothing.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "節点荷重は登録されていません。");
            }
            else
            {
                List<Point3d> rhinoPoints = new List<Point3d>();
                List<string> fXList = new List<string>();
                List<string> fYList = new List<string>();
                List<string> fZList = new List<string>();
                List<string> mXList = new List<string>();
                List<string> mYList = new List<string>();
                List<string> mZList = new List<string>();
                List<string> loadCaseList = new List<string>();

                for (var i = 0; i < mgtNodalLoads.Count; i++)
                {
                    // Loads are kept only when LoadCase equals the chosen name exactly, as an
                    // ordinal case-sensitive comparison; choosing "DL" skips loads in "dl".
                    if (mgtNodalLoads[i].LoadCase != loadCase) { continue; }

                    // The loaded node is the first node whose No equals NodeNo; if none matches,
                    // ElementAt(0) throws and the solve fails.
                    int nodeNo = mgtNodalLoads[i].NodeNo;
                    Point3d point = MgtToRhino.ToPoint3d(
                                  mgtNodes
                                  .Where(x => x.No == nodeNo)
                                  .ElementAt(0)
                              );
                    rhinoPoints.Add(point);

                    // Components are formatted with ToString and passed as text to number outputs,
                    // so Grasshopper must parse them back.
                    fXList.Add(mgtNodalLoads[i].Fx.ToString());
                    fYList.Add(mgtNodalLoads[i].Fy.ToString());
                    fZList.Add(mgtNodalLoads[i].Fz.ToString());
                    mXList.Add(mgtNodalLoads[i].Mx.ToString());
                    mYList.Add(mgtNodalLoads[i].My.ToString());
                    mZList.Add(mgtNodalLoads[i].Mz.ToString());
                    // Every row repeats the chosen case name, so this list is as long as the
                    // others.
                    loadCaseList.Add(loadCase.ToString());
                }

                // Listの要素が無い場合はwarningを出す
                if (rhinoPoints.Count() == 0)
                {
                    // When no load matches, a warning names the case and all outputs stay empty
                    // instead of receiving empty lists.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "荷重ケース" + loadCase + "の節点荷重は登録されていません。");
                }
                else
                {
                    DA.SetDataList(0, rhinoPoints);
                    DA.SetDataList(1, fXList);
                    DA.SetDataList(2, fYList);
                    DA.SetDataList(3, fZList);
                    DA.SetDataList(4, mXList);
                    DA.SetDataList(5, mYList);
                    DA.SetDataList(6, mZList);
                    DA.SetDataList(7, loadCaseList);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return (MgtToGH7.Properties.Resources.mgtPointLoad);
            }
        }

        /// <summary>
        /// Stays fixed so saved definitions can find this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("b831e818-6215-4cec-b266-753e9b25375a"); }
        }
    }
}
