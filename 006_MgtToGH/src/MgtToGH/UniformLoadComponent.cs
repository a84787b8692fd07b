/*
 * Grasshopper component that lists the uniform beam loads of one load case from an imported MGT
 * model as lines, load values, direction codes and the case name, in the form EEL's UniformLoad
 * component takes. It attaches a load-case value list before each solve and hands that list's
 * sources with the model to LoadComponentUtility. It then keeps only UNILOAD entries of the chosen
 * case that pass IsUniformShape and draws each between its beam's two end nodes.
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
    public class UniformLoadComponent : GH_Component
    {
        /// <summary>
        /// Registered under the EEL tab and MGT Import panel; the description says it outputs
        /// uniform distributed load information.
        /// </summary>
        public UniformLoadComponent()
            : base("MGT Uniform Load",
                  "Uniform Load",
                  "等分布荷重の情報を出力するコンポーネント",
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

            // Optional at registration, yet the solve returns early without a load case.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "Line", "荷重が作用している線分 [m]" +
                  "\nEELに接続する場合はEEL UniformLoadコンポーネントのLineインプットに接続してください。"
                  , GH_ParamAccess.list);
            pManager.AddNumberParameter("Value", "Value", "等分布荷重値 [kN/m]" +
                  "\nEELに接続する場合はEEL UniformLoadコンポーネントのValueインプットに接続してください。"
                  , GH_ParamAccess.list);
            pManager.AddIntegerParameter("Direction", "Direction", "荷重作用方向" +
                  "\nEELに接続する場合はEEL UniformLoadコンポーネントのDirectionインプットに接続してください。"
                  , GH_ParamAccess.list);
            pManager.AddTextParameter("LoadCase", "LoadCase", "荷重ケース名" +
                  "\nEELに接続する場合はEEL UniformLoadコンポーネントのLoadCaseインプットに接続してください。"
                  , GH_ParamAccess.list);

            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager[2].DataMapping = GH_DataMapping.Flatten;
            pManager[3].DataMapping = GH_DataMapping.Flatten;

            pManager[0].Simplify = true;
            pManager[1].Simplify = true;
            pManager[2].Simplify = true;
            pManager[3].Simplify = true;
        }

        private void AddAutoGenerateInputs()
        {
            // Uses the document that owns this component; AddParam(1, LoadCaseValueList) targets
            // input index 1.
            var doc = this.OnPingDocument();
            var ctrl = new ComponentInputParamController(doc, Attributes, Params);
            ctrl.AddParam(1, AutoGenerateInputParam.LoadCaseValueList);
        }

        protected override void BeforeSolveInstance()
{
    AddAutoGenerateInputs();
}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Domain? domain = null;
            string loadCase = string.Empty;
            if (!DA.GetData(0, ref domain)) { return; }
            if (!DA.GetData(1, ref loadCase)) { return; }

            // The parameters wired into the LoadCase input are passed with the model to
            // ReplaceLoadCaseValueListContents on every solve that has both inputs.
            IList<IGH_Param> loadCaseSources = Params.Input[1].Sources;
            LoadComponentUtility.ReplaceLoadCaseValueListContents(in domain, in loadCaseSources);

            IReadOnlyList<Node> mgtNodes = domain.Nodes;
            IReadOnlyList<BeamElement> mgtBeams = domain.Beams;
            // Beams and beam loads are separate lists linked by element number: each load's ElemNo
            // selects a beam, whose NodeNo1 and NodeNo2 select the line's end points.
            IReadOnlyList<BeamLoad> mgtBeamLoads = domain.BeamLoads;

            // 等分布荷重未登録の場合
            if (mgtBeamLoads == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "等分布荷重は登録されていません。");
            }
            else
            {
                List<Line> rhinoLines = new List<Line>();
                List<string> pList = new List<string>();
                List<string> dirList = new List<string>();
                List<string> loadCaseList = new List<string>();

                for (var i = 0; i < mgtBeamLoads.Count; i++)
                {
                    // Three filters apply in order: the type must be exactly "UNILOAD", the case
                    // name must match exactly, and IsUniformShape must return true; any other load
                    // is skipped without a message.
                    if (mgtBeamLoads[i].Type != "UNILOAD") { continue; }
                    if (mgtBeamLoads[i].LoadCase != loadCase) { continue; }
                    if (!mgtBeamLoads[i].IsUniformShape()) { continue; }

                    int elemNo = mgtBeamLoads[i].ElemNo;
                    // The first beam with the load's element number supplies both end nodes; a
                    // missing beam or node makes ElementAt(0) throw.
                    int iNodeNo = mgtBeams.Where(x => x.No == elemNo).ElementAt(0).NodeNo1;
                    int jNodeNo = mgtBeams.Where(x => x.No == elemNo).ElementAt(0).NodeNo2;

                    Point3d iPt = MgtToRhino.ToPoint3d(
                                  mgtNodes
                                  .Where(x => x.No == iNodeNo)
                                  .ElementAt(0)
                              );

                    Point3d jPt = MgtToRhino.ToPoint3d(
                                  mgtNodes
                                  .Where(x => x.No == jNodeNo)
                                  .ElementAt(0)
                              );

                    // The line runs from the i-end node to the j-end node, so its direction
                    // follows the beam's node order.
                    rhinoLines.Add(new Line(iPt, jPt));


                    // Only the first P value is output, as text for the number port; the direction
                    // below is shifted down by one, so a Dir of 6 becomes 5.
                    pList.Add(mgtBeamLoads[i].P.ElementAt(0).ToString());
                    // Dir is numbered from 1; EEL's directions run from 0 (LocalX) to 5 (GlobalZ).
                    dirList.Add((Convert.ToInt32(mgtBeamLoads[i].Dir) - 1).ToString());
                    loadCaseList.Add(loadCase);
                }

                // Listの要素が無い場合はwarningを出す
                if (rhinoLines.Count() == 0)
                {
                    // A warning names the case when no load survives the filters, and the outputs
                    // stay empty.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "荷重ケース" + loadCase + "の等分布荷重は登録されていません。");
                }
                else
                {
                    DA.SetDataList(0, rhinoLines);
                    DA.SetDataList(1, pList);
                    DA.SetDataList(2, dirList);
                    DA.SetDataList(3, loadCaseList);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return (MgtToGH7.Properties.Resources.mgtUniload);
            }
        }

        /// <summary>
        /// Fixed so saved definitions keep finding this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("75d1aa08-abba-4a14-9b11-e21dd97b44ab"); }
        }
    }
}
