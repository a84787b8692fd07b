/*
 * Holds the shell solver's state and its main solve. SolveInstance reads the model and options,
 * copies display settings from the attributes' condition onto the model data, resets the per-run
 * lists and then runs the analysis in a fixed order. That order is: equation numbering (SetNodes,
 * SetIndex), element stiffness, fixed-end forces and loads, solve, stresses, re-solve, reactions,
 * and finally the tables and drawing. The public result fields outlive a solution, so when CalLock
 * is on the block is skipped and the previous results are sent out again. SetIndex builds the
 * skyline profile that sizes tks, tu and tf, and SetCMQ fills each member's CMQ list from the
 * active load combination.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using MATRIX;
using EEL.Analysis;
using Matrix = MATRIX.Matrix;

namespace EEL
{
    /// <summary>
    /// The core of the shell solver: its fields, its parameters and the solve, in the order of
    /// SolverComponent, with the plate (mesh) elements and the one-sided members added.
    /// </summary>
    public partial class ShellSolverComponent : GH_Component
    {
        private int SectionCount = 0;
        private int MaterialCount = 0;

        /// <summary>解析計算停止フラグ</summary>
        private bool solver_lock = false;

        /// <summary>描画停止フラグ</summary>
        private bool render_lock = false;

        /// <summary>
        /// Read unconditionally at the start of every solve for the radio flags, and in the
        /// unlocked branch for Condition and BakeFlag.
        /// </summary>
        private EELShellSolverCustomAttributes attributes;

        /// <summary>出力用のResult変数</summary>
        private SolverComponent.Result result = new SolverComponent.Result();

        /// <summary>境界条件に関する情報 (SetBoundary)</summary>
        private List<BoundaryComponent.EEL_Boundary> Boundaries = new List<BoundaryComponent.EEL_Boundary>();

        /// <summary>
        /// Each unlocked solve recomputes these as the condition's ratio times displayParameter, so
        /// the 1 only stands until the first solve.
        /// </summary>
        public double ReactionForceDisplayRatio { get; set; } = 1;
        public double StressVectorDisplayRatio { get; set; } = 1;

        /// <summary>
        /// These trees persist between solutions and are output at indices 3, 2 and elsewhere even
        /// when CalLock skips the calculation.
        /// </summary>
        public DataTree<double> StressOut = new DataTree<double>();
        public DataTree<double> SpringStressOut = new DataTree<double>();
        public DataTree<double> DeformationOut = new DataTree<double>();

        /// <summary>板要素の面内応力 (膜応力) と面外応力 (曲げ応力)。パス番号は板要素のインデックス</summary>
        public DataTree<double> MembraneStress = new DataTree<double>();
        /// <summary>
        /// Output under the BendingStress parameter, at index 5.
        /// </summary>
        public DataTree<double> FiberStress = new DataTree<double>();
        public DataTree<double> NodeMoment = new DataTree<double>();
        public DataTree<double> NodalMoment = new DataTree<double>();

        /// <summary>
        /// Parsed into LoadCaseList and LoadCaseParameterList, which run in parallel: the
        /// coefficient of a case sits at the same index as its name, which is how SetCMQ looks it
        /// up.
        /// </summary>
        public string LoadCase = "";
        public List<string> LoadCaseList = new List<string>();
        public List<double> LoadCaseParameterList = new List<double>();

        /// <summary>m単位の座標をmmに直す係数</summary>
        private double dimension = 1000;
        /// <summary>
        /// Matches the input default of 1, so without a DisplayParameter input every display ratio
        /// equals the condition value.
        /// </summary>
        private double displayParameter = 1.0;
        private double fontSize = 9d;
        private int digitsNumber = 2;

        /// <summary>応力ベクトルの表示方向を指定する平面 (未入力なら要素の主軸方向)</summary>
        private Plane AlignPlane = Plane.Unset;

        private DataTree<Brep> Member_brep_disp = new DataTree<Brep>();
        private DataTree<Mesh> Member_mesh_disp = new DataTree<Mesh>();
        /// <summary>
        /// Cleared on every unlocked run and output as "name,length,volume,weight" strings.
        /// </summary>
        private List<Estimate> MaterialEstimate = new List<Estimate>();
        public double[] ReactionForces = new double[0];

        /// <summary>ひずみエネルギー (CalStrainEnergy)</summary>
        public double StrainEnergy;
        public List<double> AxialEnergy = new List<double>();
        public List<double> BendingEnergy = new List<double>();

        /// <summary>
        /// Rewritten from the attribute radio array on every solve, locked or not.
        /// </summary>
        public bool N_view, My_view, Mz_view, Qy_view, Qz_view, StressValue_view, StressFill_view, FVector_view, MVector_view, Positive_view, Negative_view;
        public bool PlateStressValue_view;
        public bool ReactionForceFX_view, ReactionForceFY_view, ReactionForceFZ_view, ReactionForceRX_view, ReactionForceRY_view, ReactionForceRZ_view, ReactionForceValue_view;
        public bool DX_view, DY_view, DZ_view, DXY_view, DYZ_view, DXZ_view, DXYZ_view, ND_view, DisplacementRender_view, DisplacementValue_view;

        public double maxDisplacement;
        public double minDisplacement;

        public List<Point3d> result_points = new List<Point3d>();
        public List<Point3d> result_points_scaled = new List<Point3d>();
        public List<Line> result_lines = new List<Line>();
        public List<Line> result_lines_scaled = new List<Line>();
        public List<Line> result_lines_conta = new List<Line>();
        public DataTree<Line> result_lines_contaTree = new DataTree<Line>();
        public DataTree<int> result_displacement_colorTree = new DataTree<int>();
        public DataTree<Color> result_displacement_colorRGBTree = new DataTree<Color>();
        public List<string> result_displacement = new List<string>();
        public List<Color> result_displacement_colorRGB = new List<Color>();
        public List<int> result_displacement_color = new List<int>();
        public List<string> Displacement_text = new List<string>();
        public List<Point3d> Displacement_text_point = new List<Point3d>();

        public LineElementStressPostProcessing LineElementStressPostProcessingData = new LineElementStressPostProcessing();
        private double offset;
        public double displacement_ratio;
        public double stress_ratio;

        /// <summary>
        /// After SolveInstance assigns data.points, this names the same list object as the model,
        /// not a copy.
        /// </summary>
        public List<Point3d> points = new List<Point3d>();
        private List<Line> lines = new List<Line>();

        // 板要素の変形図と凡例
        public Mesh MergedMesh = new Mesh();
        public Mesh DisplacementMesh = new Mesh();
        public int maxColor;
        public int minColor = 240;
        public List<double> colors = new List<double>();
        public List<Color> legendColor = new List<Color>();
        public List<string> legendNumber = new List<string>();
        public Rectangle3d legendPosition;

        // 板要素の応力ベクトル
        public List<List<Line>> result_FV_arrow = new List<List<Line>>();
        public List<List<Line>> result_MV_arrow = new List<List<Line>>();
        public List<Point3d> result_FV_point = new List<Point3d>();
        public List<Point3d> result_MV_point = new List<Point3d>();
        public List<string> result_FV_text = new List<string>();
        public List<string> result_MV_text = new List<string>();
        public List<Color> result_FV_color = new List<Color>();
        public List<Color> result_MV_color = new List<Color>();
        public DataTree<Line> result_FV_arrow_out = new DataTree<Line>();
        public DataTree<Line> result_MV_arrow_out = new DataTree<Line>();

        public ShellSolverComponent() : base("EEL Shell Solver(WIP)", "ShellSolver(WIP)", ComponentDescription.ShellSolver.Description, "EEL", "Analysis") { }

        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenShellSolverComponentHelpMenu_Onclick);
            return true;
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "Model", ComponentDescription.Solver.ModelInput, GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", ComponentDescription.Solver.LoadCase, GH_ParamAccess.item);
            pManager.AddNumberParameter("DisplayParameter", "DisplayParameter", ComponentDescription.Solver.DisplayParameter, GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter("CalLock", "CalLock", ComponentDescription.Solver.CalLock, GH_ParamAccess.item);
            pManager.AddBooleanParameter("RenderLock", "RenderLock", ComponentDescription.Solver.RenderLock, GH_ParamAccess.item);
            pManager.AddGenericParameter("AlignPlane", "AlignPlane", ComponentDescription.ShellSolver.AlignPlane, GH_ParamAccess.item);

            // Only Model (index 0) is required; the LoadCase, display, lock and plane inputs are
            // all optional.
            for (int i = 1; i < 6; i++) pManager[i].Optional = true;
            // Flattening feeds the model input as a single list regardless of tree structure.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "Model", ComponentDescription.Solver.ModelOutput, GH_ParamAccess.item);
            pManager.AddGenericParameter("Result", "Result", ComponentDescription.Solver.Result, GH_ParamAccess.item);
            pManager.AddNumberParameter("Displacement", "Displacement", ComponentDescription.Solver.Displacement, GH_ParamAccess.tree);
            pManager.AddNumberParameter("Stress", "Stress", ComponentDescription.Solver.Stress, GH_ParamAccess.tree);
            pManager.AddNumberParameter("MembraneStress", "MembraneStress", ComponentDescription.ShellSolver.MembraneStress, GH_ParamAccess.tree);
            pManager.AddNumberParameter("BendingStress", "BendingStress", ComponentDescription.ShellSolver.BendingStress, GH_ParamAccess.tree);
            pManager.AddMeshParameter("DispMesh", "DispMesh", ComponentDescription.ShellSolver.DispMesh, GH_ParamAccess.item);
            pManager.AddLineParameter("AxialVec", "AxialVec", ComponentDescription.ShellSolver.AxialVec, GH_ParamAccess.tree);
            pManager.AddLineParameter("MomentVec", "MomentVec", ComponentDescription.ShellSolver.MomentVec, GH_ParamAccess.tree);
            pManager.AddTextParameter("SectionProperty", "SectionProperty", ComponentDescription.Solver.SectionProperty, GH_ParamAccess.list);
            pManager.AddTextParameter("Estimate", "Estimate", ComponentDescription.ShellSolver.Estimate, GH_ParamAccess.list);
            pManager.AddGenericParameter("ReactionForceInfo", "ReactionForceInfo", ComponentDescription.Solver.ReactionForceInfo, GH_ParamAccess.tree);
            pManager.AddColourParameter("LegendColor", "LegendColor", ComponentDescription.ShellSolver.LegendColor, GH_ParamAccess.list);
            pManager.AddTextParameter("LegendNumber", "LegendNumber", ComponentDescription.ShellSolver.LegendNumber, GH_ParamAccess.list);
            pManager.AddGenericParameter("LegendPosition", "LegendPosition", ComponentDescription.ShellSolver.LegendPosition, GH_ParamAccess.item);
        }

        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;
            var controller = new ComponentInputParamController(doc, this.Attributes, this.Params);

            // Indices 1, 3 and 4 are LoadCase, CalLock and RenderLock in RegisterInputParams.
            controller.AddParam(1, AutoGenerateInputParam.LoadCaseValueList);
            controller.AddParam(3, AutoGenerateInputParam.CalLockBooleanToggle);
            controller.AddParam(4, AutoGenerateInputParam.RenderLockBooleanToggle);
        }

        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ObjectWrapper Model = new GH_ObjectWrapper();

            // The view flags follow the order of ResultRadioName in the attributes (29 entries).
            bool[] radio = attributes.ResultRadioChecked;
            // Indices 0 to 28 are mapped in order. Reordering either the attribute names or these
            // assignments silently swaps what each view flag shows.
            N_view = radio[0]; Qy_view = radio[1]; Qz_view = radio[2]; My_view = radio[3]; Mz_view = radio[4];
            StressValue_view = radio[5]; StressFill_view = radio[6];
            FVector_view = radio[7]; MVector_view = radio[8]; Positive_view = radio[9]; Negative_view = radio[10]; PlateStressValue_view = radio[11];
            DX_view = radio[12]; DY_view = radio[13]; DZ_view = radio[14]; DXY_view = radio[15]; DYZ_view = radio[16]; DXZ_view = radio[17]; DXYZ_view = radio[18];
            ND_view = radio[19]; DisplacementValue_view = radio[20]; DisplacementRender_view = radio[21];
            ReactionForceFX_view = radio[22]; ReactionForceFY_view = radio[23]; ReactionForceFZ_view = radio[24];
            ReactionForceRX_view = radio[25]; ReactionForceRY_view = radio[26]; ReactionForceRZ_view = radio[27]; ReactionForceValue_view = radio[28];

            // The view flags above are already updated, so a missing model still changes what a
            // redraw shows.
            if (!DA.GetData(0, ref Model)) return;
            DA.GetData(1, ref LoadCase);
            DA.GetData(2, ref displayParameter);
            DA.GetData(3, ref solver_lock);
            DA.GetData(4, ref render_lock);
            DA.GetData(5, ref AlignPlane);

            // With CalLock true none of this runs, and the outputs below reuse data and the result
            // fields from the last unlocked solve.
            if (solver_lock == false)
            {
                // Model.Value is expected to hold a DATA.Data, and every later step works on that
                // object.
                if (Model != null) data = Model.Value as DATA.Data;

                // Copies the display settings onto the model so components downstream of the Model
                // output receive them.
                data.SolverAutoScale = attributes.Condition.autoScale;
                data.SolverStressValueDisplay = attributes.Condition.stressValueDisplay;
                data.SolverStressDisplay = attributes.Condition.stressDisplay;
                data.SolverStressVectorDisplay = attributes.Condition.StressVectorDisplay;
                data.SolverDisplayParameter = displayParameter;
                data.SolverDeformationDisplay = attributes.Condition.deformationDisplay;
                data.SolverDeformationValueDisplay = attributes.Condition.deformationValueDisplay;
                data.SolverFontSize = attributes.Condition.FontSize;
                data.SolverDigitNumber = attributes.Condition.DigitsNumber;

                // Without the shell-solver licence, models above the evaluation limits are refused.
                if (!data.CurrentLicenseStatus.IsAvailableShellSolverComponent)
                {
                    // Both limits are checked before any list is reset or any calculation starts,
                    // so a refused model leaves the previous results in place.
                    if (data.elements.Count > Limitation.MaxBeamElementCount)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.ExceedBeamElementLimit(Limitation.MaxBeamElementCount));
                        return;
                    }
                    if (data.meshelements.Count > Limitation.MaxShellElementCount)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.ExceedShellElementLimit(Limitation.MaxShellElementCount));
                        return;
                    }
                }

                // Example: deformationDisplay 100 with displayParameter 0.5 gives
                // displacement_ratio 50; the other three ratios are scaled the same way.
                displacement_ratio = attributes.Condition.deformationDisplay * displayParameter;
                stress_ratio = attributes.Condition.stressDisplay * displayParameter;
                ReactionForceDisplayRatio = attributes.Condition.ReactionForceDisplay * displayParameter;
                StressVectorDisplayRatio = attributes.Condition.StressVectorDisplay * displayParameter;
                fontSize = attributes.Condition.FontSize;
                digitsNumber = attributes.Condition.DigitsNumber;
                maxIteration = attributes.Condition.MaxIteration;

                (LoadCaseList, LoadCaseParameterList) = Parser.ParseLoadCombination(LoadCase);

                // Per-run lists are rebuilt empty: T, Tspring, eke and eke_local are appended in
                // element order (springs after the members), so list index equals element index.
                data.sections = new List<DATA.Section>();
                data.materials = new List<DATA.Material>();
                data.forces = new List<DATA.Force>();
                data.T = new List<Matrix>();
                data.Tspring = new List<Matrix>();
                data.eke = new List<Matrix>();
                data.eke_local = new List<Matrix>();
                data.displacement_global = new List<Matrix>();
                data.displacement_local = new List<Matrix>();
                data.Moy = new List<double>();
                data.Moz = new List<double>();
                MaterialEstimate.Clear();

                // Rebuilt each run. After SetIndex, the loop below adds one empty list per fixed
                // DOF.
                StiffnessValuesOnFix = new List<List<double>>();
                StiffnessIndexOnFix = new List<List<int>>();
                IndexOfFixDegree = new List<int>();

                points = data.points;
                lines = data.lines;

                // All section and material errors are reported together before returning.
                var errorMessages = RaiseSectionMaterialErrorMessages();
                if (errorMessages.Count > 0)
                {
                    foreach (var message in errorMessages) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                    return;
                }

                // SetNodes must come first because SetIndex sizes its arrays from nFreedom.
                // SetSection and SetMaterial fill data.sections and data.materials, which SetCMQ
                // indexes by sec_no − 1 and mat_no − 1.
                SetNodes();
                SetSection();
                SetMaterial();
                Statistics();

                SetIndex();
                // nFreedom − nFreedomD is the number of fixed DOFs, e.g. 60 − 54 = 6 when one node
                // is fully fixed.
                for (int i = 0; i < data.nFreedom - data.nFreedomD; i++)
                {
                    StiffnessValuesOnFix.Add(new List<double>());
                    StiffnessIndexOnFix.Add(new List<int>());
                }

                Make_tke();
                Make_tke_Shell();
                // SetCMQ must follow SetSection and SetMaterial, and SetLoad reads the CMQ lists
                // it builds.
                SetCMQ();
                SetLoad();

                // Checked over every uniform load, including those whose case is not in the active
                // combination, so any direction-0 load blocks the solve.
                if (data.Uload.Any(n => n.dir == 0))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.LocalXUniformLoadIsUsed);
                    return;
                }

                // Stops here when no load from the combination reached the nodes, before the
                // stiffness system is solved.
                if (data.nForce == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.AnyLoadNotAssigned);
                    return;
                }

                // ReSolve re-solves while compression- or tension-only members change state, up
                // to maxIteration times. ReactionForce reads the final tks lists and tu.
                // No member or spring is left out until ReSolve finds one acting against its rule.
                ExclusionBools = new bool[data.nElement];
                ExclusionSpringBools = new bool[data.nSpring];
                // At this point data.exclusionBools and ExclusionBools are the same array object,
                // so a change made through one shows through the other.
                data.exclusionBools = ExclusionBools;
                SolverCPlus();
                Stress();
                ReSolve();
                ReactionForce();

                ExportDataGrid();

                // Post-processing runs even when RenderLock is on; the flag is passed in for it to
                // consult.
                SetLineElementStressPostProcessing(render_lock);

                // DrawDisplacement fills result_points, which CalStrainEnergy reads.
                if (!render_lock)
                {
                    DrawDisplacement();
                    AssignDisplacementResult();
                    Render();
                    DrawPlateStress(render_lock);
                    CalStrainEnergy();
                }

                // Baking only happens in an unlocked solve.
                if (attributes.BakeFlag)
                {
                    BakeModel();
                }
            }

            // Built from the current lists, so a locked solve repeats the last section and
            // estimate output.
            List<string> s_out = data.sections.Select(d => d.ToString()).ToList();
            List<string> me_out = MaterialEstimate.Select(m => m.MaterialName + "," + m.SumLength.ToString() + "," + m.SumVolume.ToString() + "," + m.SumWeight.ToString()).ToList();

            // Output indices follow the order of RegisterOutputParams.
            DA.SetData(0, data);
            DA.SetData(1, result);
            DA.SetDataTree(2, DeformationOut);
            DA.SetDataTree(3, StressOut);
            DA.SetDataTree(4, MembraneStress);
            DA.SetDataTree(5, FiberStress);
            DA.SetData(6, DisplacementMesh);
            DA.SetDataTree(7, result_FV_arrow_out);
            DA.SetDataTree(8, result_MV_arrow_out);
            DA.SetDataList(9, s_out);
            DA.SetDataList(10, me_out);
            DA.SetDataTree(11, GetReactionForceInfo());
            DA.SetDataList(12, legendColor);
            DA.SetDataList(13, legendNumber);
            DA.SetData(14, legendPosition);
        }

        /// <summary>Six DOFs per node: X, Y, Z, RX, RY, RZ. Fixed DOFs are removed in SetIndex.</summary>
        public void SetNodes()
        {
            // Example: 10 nodes give 60 DOFs. dIndex starts zeroed and SetIndex fills it.
            data.nFreedom = 6 * data.nNode;
            data.dIndex = new int[data.nFreedom];
        }

        /// <summary>
        /// Builds the reduced equation numbering (dIndex, -1 for a fixed DOF, listed in
        /// IndexOfFixDegree) and the skyline layout over the members, springs and plates.
        /// </summary>
        private void SetIndex()
        {
            int i, j;
            int c = 0;

            for (i = 0; i < data.nFreedom; i++)
            {
                // At first every DOF keeps its own number, so nFreedomD equals nFreedom.
                data.dIndex[i] = c++;
            }
            data.nFreedomD = c;

            for (i = 0; i < data.nBound; i++)
            {
                // Boundary No is a zero-based node index, and only the value 1 fixes a DOF.
                // Listing the same node twice just sets −1 again.
                int no = data.boundaries[i].No * 6;
                if (data.boundaries[i].X == 1) data.dIndex[no] = -1;
                if (data.boundaries[i].Y == 1) data.dIndex[no + 1] = -1;
                if (data.boundaries[i].Z == 1) data.dIndex[no + 2] = -1;
                if (data.boundaries[i].RX == 1) data.dIndex[no + 3] = -1;
                if (data.boundaries[i].RY == 1) data.dIndex[no + 4] = -1;
                if (data.boundaries[i].RZ == 1) data.dIndex[no + 5] = -1;
            }

            for (i = 0; i < data.nFreedom; i++)
            {
                // Each fixed DOF shifts every later free number down by one. Example with 6 DOFs
                // and DOFs 1 and 3 fixed: {0,−1,2,−1,4,5} becomes {0,−1,1,−1,2,3}, nFreedomD
                // becomes 4 and IndexOfFixDegree becomes {1,3}.
                if (data.dIndex[i] == -1)
                {
                    for (j = i + 1; j < data.nFreedom; j++)
                    {
                        if (data.dIndex[j] != -1) data.dIndex[j]--;
                    }
                    data.nFreedomD--;
                    IndexOfFixDegree.Add(i);
                }
            }

            // A fully fixed model throws here instead of adding a runtime message.
            if (data.nFreedomD == 0)
            {
                throw new System.Exception(EelErrorMessage.DegreeOfFreedomIsZero);
            }

            // Every row starts with height 1 to hold its own diagonal term.
            data.SkylineHeight = Enumerable.Repeat(1, data.nFreedomD).ToArray();
            data.SkylineIndex = new int[data.nFreedomD];

            // The nodes of every element that adds stiffness: members, springs, then plates
            // (indexD -1 marks a triangle).
            var elementNodes = data.elements.Select(e => new[] { e.I, e.J })
                .Concat(data.springelements.Select(s => new[] { s.I, s.J }))
                .Concat(data.meshelements.Select(m => m.indexD == -1 ? new[] { m.indexA, m.indexB, m.indexC } : new[] { m.indexA, m.indexB, m.indexC, m.indexD }));

            foreach (var nodes in elementNodes)
            {
                // Collects the six reduced numbers of each node of the element, with −1 for fixed
                // DOFs, so each pair (ti, tj) is a stiffness coupling.
                int[] index = nodes.SelectMany(n => Enumerable.Range(0, 6).Select(k => data.dIndex[n * 6 + k])).ToArray();
                foreach (int ti in index)
                {
                    foreach (int tj in index)
                    {
                        // The height of row ti reaches back to its lowest coupled column. Example:
                        // ti 7 coupled to tj 3 needs height 7 − 3 + 1 = 5.
                        if (ti != -1 && tj != -1 && ti - tj >= data.SkylineHeight[ti])
                        {
                            data.SkylineHeight[ti] = ti - tj + 1;
                        }
                    }
                }
            }

            // Cumulative diagonal positions: heights {1, 2, 3} give {0, 2, 5}.
            data.SkylineIndex[0] = 0;
            for (i = 1; i < data.nFreedomD; i++)
            {
                data.SkylineIndex[i] = data.SkylineIndex[i - 1] + data.SkylineHeight[i];
            }
            // The array size is one past the last diagonal position, e.g. 5 + 1 = 6 entries for
            // heights {1, 2, 3}.
            data.nSkylineArray = data.SkylineIndex[data.nFreedomD - 1] + 1;

            // tks holds one value per stored skyline entry; tu and tf hold one value per free DOF.
            data.tks = new Vector(data.nSkylineArray);
            data.tu = new Vector(data.nFreedomD);
            data.tf = new Vector(data.nFreedomD);
        }

        /// <summary>
        /// Fixed-end forces (CMQ) of the members for self-weight and member uniform loads in the
        /// active load combination, as SolverComponent.SetCMQ. SetLoad adds them to the nodes.
        /// </summary>
        public void SetCMQ()
        {
            var elements = data.elements;

            foreach (var element in elements)
            {
                // Resetting each list stops CMQ entries from earlier runs from piling up.
                element.CMQ = new List<EEL.Analysis.CMQ>();
            }

            for (int eachGLoad = 0; eachGLoad < data.Gload.Count; eachGLoad++)
            {
                // Self-weight only applies when its case is in the active combination, and then it
                // applies to every member.
                if (!LoadCaseList.Contains(data.Gload[eachGLoad].LoadCase)) continue;

                for (int eachEleInd = 0; eachEleInd < elements.Count; eachEleInd++)
                {
                    var element = elements[eachEleInd];
                    // Member length in m is turned into mm through dimension (1000).
                    var L = element.ln.Length * dimension;
                    var A = data.sections[element.sec_no - 1].A;
                    var Rho = data.materials[element.mat_no - 1].Rho / 1000000;
                    // The coefficient of a case sits at the same index in LoadCaseParameterList as
                    // its name in LoadCaseList.
                    var coef = LoadCaseParameterList[LoadCaseList.IndexOf(data.Gload[eachGLoad].LoadCase)];
                    var tmp1 = new Matrix(3, 1);
                    tmp1[0, 0] = data.Gload[eachGLoad].GravityVector.X * A * Rho * coef;
                    tmp1[1, 0] = data.Gload[eachGLoad].GravityVector.Y * A * Rho * coef;
                    tmp1[2, 0] = data.Gload[eachGLoad].GravityVector.Z * A * Rho * coef;
                    // Tcompo is indexed by element position, the same index used for elements.
                    var gl = data.Tcompo[eachEleInd] * tmp1;

                    // Copies the 3×1 result into a plain three-element array, as the CMQ
                    // constructor takes.
                    var CMQforGlobal = new double[3].Select((x, d) => gl[d, 0]).ToArray();

                    // Members whose type is not 0 get all joint and spring terms as 0; type 0
                    // passes its own JointY/JointZ and k values.
                    if (element.type != 0)
                    {
                        element.CMQ.Add(new EEL.Analysis.CMQforUniformLoad(CMQforGlobal, 0, 0, 0, 0, 0, 0, 0, 0, element.EIy, element.EIz, L));
                    }
                    else
                    {
                        element.CMQ.Add(new EEL.Analysis.CMQforUniformLoad(CMQforGlobal,
                            element.JointYI, element.JointYJ, element.JointZI, element.JointZJ,
                            element.kyi, element.kyj, element.kzi, element.kzj,
                            element.EIy, element.EIz, L));
                    }
                }
            }

            for (int eachUload = 0; eachUload < data.Uload.Count; eachUload++)
            {
                var uload = data.Uload[eachUload];
                // LineNumber is one-based, and 0 marks a load with no member, which is skipped.
                if (!LoadCaseList.Contains(uload.LoadCase) || uload.LineNumber == 0) continue;

                int index = uload.LineNumber - 1;
                var element = elements[index];
                // Only type 0 members receive a uniform load CMQ; loads on other types are dropped
                // here.
                if (element.type != 0) continue;

                var L = element.ln.Length * dimension;
                var gl = new Matrix(3, 1);
                // Example: value 2 in a case with coefficient 1.5 gives 3.
                var value = uload.Value * LoadCaseParameterList[LoadCaseList.IndexOf(uload.LoadCase)];
                // Directions 0 to 2 are global axes; 3 to 5 are local axes, rotated through Tcompo.
                if (uload.dir < 3)
                {
                    // For example, dir 1 puts the whole value on global Y.
                    gl[uload.dir, 0] = value;
                }
                else
                {
                    var tmp1 = new Matrix(3, 1);
                    // For example, dir 4 puts the value on local axis index 1 before rotation.
                    tmp1[uload.dir - 3, 0] = value;
                    gl = data.Tcompo[index] * tmp1;
                }

                var cmqForGlobal = new double[3].Select((x, d) => gl[d, 0]).ToArray();

                element.CMQ.Add(new EEL.Analysis.CMQforUniformLoad(cmqForGlobal,
                    element.JointYI, element.JointYJ, element.JointZI, element.JointZJ,
                    element.kyi, element.kyj, element.kzi, element.kzj,
                    element.EIy, element.EIz, L));
            }
        }
    }
}
