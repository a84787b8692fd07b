/*
 * Runs a linear elastic analysis of a 3D beam frame inside a Grasshopper component and turns the
 * result into outputs, viewport drawings and optional baked meshes. SolveInstance reads a model
 * object built upstream and parses the load-combination text. It then calls the steps in a fixed
 * order: section and material properties, freedom numbering with restrained freedoms removed,
 * stiffness assembly into a skyline vector, fixed-end and nodal loads, the native skyline solve,
 * member end forces, support reactions, output trees, and finally drawing data. Every step reads
 * and writes the shared DATA.Data instance in the data field, so each one depends on the ones
 * before it. Result lists and view flags kept in fields outlive the solve, so DrawViewportWires,
 * UpdateRender and BakeModel can redraw or bake without solving again, and CalLock keeps the last
 * results. Nested classes at the end are plain records for inputs, loads and results.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using MATRIX;
using Rhino.DocObjects;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using EEL.Analysis;
using System.Linq;
using SectionProperty;
using Rhino.Display;
using Grasshopper.Kernel.Attributes;
using Matrix = MATRIX.Matrix;

namespace EEL
{
    public class SolverComponent : GH_Component
    {
        /// <summary>
        /// SectionCount and MaterialCount are refreshed from the sizes of data.SectionList and
        /// data.MaterialList by SetSection and SetMaterial on each unlocked solve.
        /// </summary>
        private int SectionCount = 0;
        private int LoadCount = 0;
        private int MaterialCount = 0;

        /// <summary>
        /// 解析計算停止フラグ
        /// </summary>
        private bool solver_lock = false;

        /// <summary>
        /// 描画停止フラグ
        /// </summary>
        private bool render_lock = false;

        /// <summary>
        /// Typed reference to the custom attributes, assigned in CreateAttributes and again in
        /// ExportDataGrid; SolveInstance reads ResultRadioChecked and Condition from it before any
        /// input is fetched, so it must exist before the first solve.
        /// </summary>
        private SolverComponentCustomAttributes attributes;

        /// <summary>
        /// 断面情報格納リスト
        /// </summary>
        private List<SectionInput> SectionList = new List<SectionInput>();

        /// <summary>
        /// 荷重情報格納リスト
        /// </summary>
        private List<LoadInput> LoadList = new List<LoadInput>();

        /// <summary>
        /// 材料情報格納リスト
        /// </summary>
        private List<MaterialInput> MaterialList = new List<MaterialInput>();

        /// <summary>
        /// 出力用のResult変数
        /// </summary>
        private Result result = new Result();

        /// <summary>
        /// 境界条件に関する情報
        /// </summary>
        private List<BoundaryComponent.EEL_Boundary> Boundaries = new List<BoundaryComponent.EEL_Boundary>();

        /// <summary>
        /// 等分布荷重に関する情報
        /// </summary>
        private List<FEM_FLoad> Fload = new List<FEM_FLoad>();

        /// <summary>
        /// 集中荷重に関する情報
        /// </summary>
        private List<FEM_ULoad> Uload = new List<FEM_ULoad>();

        /// <summary>
        /// 節点荷重に関する情報
        /// </summary>
        private List<FEM_PLoad> Pload = new List<FEM_PLoad>();

        /// <summary>
        /// モデル情報
        /// </summary>
        private DATA.Data data = new DATA.Data();

        /// <summary>
        /// 反力の表示倍率
        /// </summary>
        public double ReactionForceDisplayRatio { get; set; } = 1;

        /// <summary>
        /// 計算結果をデータに書き出すための変数
        /// </summary>
        public DataTree<double> StressOut = new DataTree<double>();

        /// <summary>
        /// One branch per node (path = node position in data.nodes) holding DX, DY, DZ, RX, RY, RZ;
        /// ExportDataGrid clears and refills it for the Displacement output, and restrained
        /// components appear as 0.
        /// </summary>
        public DataTree<double> DeformationOut = new DataTree<double>();

        /// <summary>
        /// 解析作業時に解析対象にしている荷重ケース
        /// </summary>
        public string LoadCase = "";

        /// <summary>
        /// 解析作業時に解析対象にしている荷重ケース（リスト構造）
        /// 例えば，LoadCaseが『DL+LL*2』であれば，LoadCaseListは{"DL", "LL"}
        /// </summary>
        public List<string> LoadCaseList = new List<string> { };
        
        /// <summary>
        /// 解析作業時に, 解析対象にしている荷重ケースの係数をリスト構造式する。
        /// 例えば，LoadCaseが『DL+LL*2』であれば，LoadCaseParameterListは{1.0, 2.0}
        ///      LoadCaseが『DL+LL-WX』であれば，LoadCaseParameterListは{1.0, 1.0, -1.0}
        /// </summary>
        public List<double> LoadCaseParameterList = new List<double> { };

        /// <summary>
        /// m単位を方程式に適用する場合に, 値を1000で割る. 結果をm表記で出力する場合も１００で割る.
        /// それ以外はそのままの次元で計算
        /// </summary>
        private double dimension = 1000; 

        /// <summary>
        /// 表示倍率
        /// </summary>
        private double displayParameter = 1.0;

        /// <summary>
        /// 文字サイズ
        /// </summary>
        private double fontSize = 9d;

        /// <summary>
        /// 桁数
        /// </summary>
        private int digitsNumber = 2;

        /// <summary>
        /// 表示形状
        /// </summary>
        private DataTree<Brep> Member_brep_disp = new DataTree<Brep>();

        /// <summary>
        /// 表示形状(メッシュ)
        /// </summary>
        private DataTree<Mesh> Member_mesh_disp = new DataTree<Mesh>();

        /// <summary>
        /// 表示形状(Bake用)
        /// </summary>
        private DataTree<Mesh> Member_mesh_dispBake = new DataTree<Mesh>();

        /// <summary>
        /// 集計結果
        /// </summary>
        private List<Estimate> MaterialEstimate = new List<Estimate>();

        /// <summary>
        /// 各点に入力されている拘束値xyz, Rx Ry , Rzの反力を出力する, 計算方法 反力 = [K_Membersの足し算]x[節点変位Disp] - [境界条件に寄与する荷重f]
        /// </summary>
        public double[] ReactionForces = new double[0];

        /// <summary>
        /// 支点にある要素に対する剛性の足し合わせの値
        /// </summary>
        public List<List<double>> StiffnessValuesOnFix = new List<List<double>>();

        /// <summary>
        /// 支点にある要素に対する剛性の足し合わせの値に対応するインデックス
        /// </summary>
        public List<List<int>> StiffnessIndexOnFix = new List<List<int>>();

        /// <summary>
        /// 節点の固定されている自由度を計算する。支点以外は情報を格納しない。
        /// 例えば IndexOfFix[0]に格納されている28という数字は 28/6 = 4 余り 4。つまり4番目の節点におけるRyで支持されているとわかる。
        /// </summary>
        public List<int> IndexOfFixDegree = new List<int>();

        /// <summary>
        /// Registers name, nickname, description and the EEL / Analysis ribbon placement; all other
        /// setup happens in the parameter registration overrides and CreateAttributes.
        /// </summary>
        public SolverComponent() : base("EEL Solver", "Solver", "梁要素の弾性応力解析を行うコンポーネント\n Result Displayボタンをクリックすると表示されるラジオボタンから応力図などを表示することができます。", "EEL", "Analysis") { }

        // コンポーネントが展開された際に, 下図に表示されている内容がプルダウンで表示される仕様  以下の部分に開きたいサイトヘのリンクなどを記述する
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // Keeps the standard Grasshopper items, then adds a separator and three items whose
            // click handlers live in WebsiteController; returning true tells Grasshopper the menu
            // has content to show.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSolverComponentHelpMenu_Onclick);
            return true;
        }

        // インプットパラメータ
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input order is fixed: SolveInstance reads indices 0 to 4 by number and
            // AddAutoGenerateInputs attaches helpers to indices 1, 3 and 4, so inserting a
            // parameter here shifts all of them.
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", "解析を行う荷重ケース名称\nDL+EX*1.5のように荷重組合せを設定することもできます。", GH_ParamAccess.item);
            pManager.AddNumberParameter("DisplayParameter", "DisplayParameter", "変形や応力の表示倍率", GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter("CalLock", "CalLock", "True時に計算処理を停止します。結果は保持されるため描画の切り替えは有効です。", GH_ParamAccess.item);
            pManager.AddBooleanParameter("RenderLock", "RenderLock", "True時に変形などのレンダリング処理を停止します。計算負荷が減り、処理速度が向上します。", GH_ParamAccess.item);

            // Only Model is required; when an optional input is empty, DA.GetData leaves the
            // matching field unchanged, so LoadCase, displayParameter and the two locks keep their
            // values from the previous solve.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;

            // Flattening turns any tree on Model into one list, so this item-access component runs
            // once per model item rather than once per branch.
            pManager[0].DataMapping = GH_DataMapping.Flatten;

        }

        // アウトプットプラメータ
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output order must match the DA.SetData indices 0 to 8 at the end of SolveInstance;
            // Displacement and Stress use one branch per node and per element, and
            // ReactionForceInfo one branch per support record.
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nSection Calculation, Model View, Solver ViewコンポーネントのModelインプットに接続してください。", GH_ParamAccess.item);
            pManager.AddGenericParameter("Result", "Result", "解析結果情報\nSection CalculationコンポーネントのResultインプットに接続してください。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Displacement", "Displacement", "各節点の変形量 [mm]\nパス番号：節点のインデックス\n0:DX\n1:DY\n2:DZ\n3:RX\n4:RY\n5:RZ", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Stress", "Stress", "各部材の断面力\nパス番号：要素のインデックス\n0:始点側軸力Ni [kN]\n1:始点側要素座標系y軸方向せん断力Qyi [kN]\n2:始点側要素座標系z軸方向せん断力Qzi [kN]\n3:始点側ねじりモーメントMxi [kNm]\n4:始点側要素座標系y軸回りモーメントMyi [kNm]\n5:始点側要素座標系z軸回りモーメントMzi [kNm]\n6:終点側軸力Ni [kN]\n7:終点側要素座標系y軸方向せん断力Qyi [kN]\n8:終点側要素座標系z軸方向せん断力Qzi [kN]\n9:終点側ねじりモーメントMxi [kNm]\n10:終点側要素座標系y軸回りモーメントMyi [kNm]\n11:終点側要素座標系z軸回りモーメントMzi [kNm]", GH_ParamAccess.tree);
            pManager.AddLineParameter("DisplacementLine", "D lines", "変形後のモデル線分 [mm]\n変形倍率が反映された形状で出力されます。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("DisplacementColor", "D Colors", "変形後のモデル線分に対応する色情報", GH_ParamAccess.list);
            pManager.AddTextParameter("SectionProperty", "SectionProperty", "符号名と断面性能をまとめた文字列\n符号名,A,Asx,Asy,Ix,Iy,K,Zx,Zy,ix,iy\nA:断面積 [mm2]\nAsx:要素座標系y軸方向のせん断力検討用断面積 [mm2]\nAsy:要素座標系z軸方向のせん断力検討用断面積 [mm2]\nIx:要素座標系y軸回りの断面2次モーメント [mm4]\nIy:要素座標系z軸回りの断面2次モーメント [mm4]\nK:サンブナンのねじり定数\nZx:要素座標系y軸回りの断面係数 [mm3]\nZy:要素座標系z軸回りの断面係数 [mm3]\nix:要素座標系y軸回りの断面2次半径 [mm]\niy:要素座標系z軸回りの断面2次半径 [mm]", GH_ParamAccess.list);
            pManager.AddTextParameter("Estimate", "Estimate", "材料別に長さや体積等を集計した文字列\n符号名,長さ [m],体積 [m3],重量 [ton]", GH_ParamAccess.list);
            pManager.AddGenericParameter("ReactionForceInfo", "ReactionForceInfo", "反力情報\n0:支持点(Point) [m]\n1:FX [kN]\n2:FY [kN]\n3:FZ [kN]\n4:RX [kNm]\n5:RY [kNm]\n6:RZ [kNm]", GH_ParamAccess.tree);
        }

        /// <summary>
        /// Passes input indices 1, 3 and 4 to ComponentInputParamController with one
        /// AutoGenerateInputParam kind each; it works on the active canvas document, so a canvas
        /// must exist when a solve starts.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;
            var controller = new ComponentInputParamController(doc, this.Attributes, this.Params);

            controller.AddParam(1, AutoGenerateInputParam.LoadCaseValueList);
            controller.AddParam(3, AutoGenerateInputParam.CalLockBooleanToggle);
            controller.AddParam(4, AutoGenerateInputParam.RenderLockBooleanToggle);
        }

        /// <summary>
        /// Runs before every solve, so the helper inputs are requested each time the component
        /// recomputes, not only when it is first placed.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        // 解析本体
        protected override void SolveInstance(IGH_DataAccess DA)
        {


            List<string> inputSectionLine = new List<string>();
            List<string> inputMaterialLine = new List<string>();
            List<bool> inputLock = new List<bool> { };
            List<string> sectionOut = new List<string>();
            List<string> estimateOut = new List<string>();

            // Filled from input 0; its Value is cast to DATA.Data inside the unlocked branch
            // below.
            GH_ObjectWrapper Model = new GH_ObjectWrapper();

            // Copies the 24 radio states into the view flags in a fixed index order that
            // UpdateRender repeats; any change to the order of ResultRadioChecked must be mirrored
            // in both places.
            N_view = attributes.ResultRadioChecked[0];
            Qy_view = attributes.ResultRadioChecked[1];
            Qz_view = attributes.ResultRadioChecked[2];
            My_view = attributes.ResultRadioChecked[3];
            Mz_view = attributes.ResultRadioChecked[4];
            StressValue_view = attributes.ResultRadioChecked[5];
            StressFill_view = attributes.ResultRadioChecked[6];
            DX_view = attributes.ResultRadioChecked[7];
            DY_view = attributes.ResultRadioChecked[8];
            DZ_view = attributes.ResultRadioChecked[9];
            DXY_view = attributes.ResultRadioChecked[10];
            DYZ_view = attributes.ResultRadioChecked[11];
            DXZ_view = attributes.ResultRadioChecked[12];
            DXYZ_view = attributes.ResultRadioChecked[13];
            ND_view = attributes.ResultRadioChecked[14];
            DisplacementValue_view = attributes.ResultRadioChecked[15];
            DisplacementRender_view = attributes.ResultRadioChecked[16];
            ReactionForceFX_view = attributes.ResultRadioChecked[17];
            ReactionForceFY_view = attributes.ResultRadioChecked[18];
            ReactionForceFZ_view = attributes.ResultRadioChecked[19];
            ReactionForceRX_view = attributes.ResultRadioChecked[20];
            ReactionForceRY_view = attributes.ResultRadioChecked[21];
            ReactionForceRZ_view = attributes.ResultRadioChecked[22];
            ReactionForceValue_view = attributes.ResultRadioChecked[23];

            // Without a model the method returns before any DA.SetData, so every output stays
            // empty for this solve.
            if (!DA.GetData(0, ref Model)) return;
            DA.GetData(1, ref LoadCase);
            DA.GetData(2, ref displayParameter);
            DA.GetData(3, ref solver_lock);
            DA.GetData(4, ref render_lock);

            // With CalLock on, the whole analysis is skipped and the code after this block
            // re-emits the results still held in data, the result fields and the output trees from
            // the last unlocked solve.
            if (solver_lock == false)
            {
                // モデルデータGHObjectからデータ変換
                if (Model != null) data = Model.Value as DATA.Data;

                // Copies the current display settings onto the model so the Model output carries
                // them to downstream view components.
                data.SolverAutoScale = attributes.Condition.autoScale;
                data.SolverStressValueDisplay = attributes.Condition.stressValueDisplay;
                data.SolverStressDisplay = attributes.Condition.stressDisplay;
                data.SolverDisplayParameter = displayParameter;
                data.SolverDeformationDisplay = attributes.Condition.deformationDisplay;
                data.SolverDeformationValueDisplay = attributes.Condition.deformationValueDisplay;
                data.SolverFontSize = attributes.Condition.FontSize;
                data.SolverDigitNumber = attributes.Condition.DigitsNumber;

                

                //　板要素はソルバーでは使わないので止める
                if (data.meshelements.Count > 0)
                {
                    // Plate (mesh) elements have no path through this beam solver, so their
                    // presence ends the solve with an error rather than analysing only the beams.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.ContainsPlateElement);
                    return;
                }

                // Without the solver licence flag, models with more than 20 beam elements are
                // refused; 20 or fewer still run.
                if (!data.CurrentLicenseStatus.IsAvailableSolverComponent && data.elements.Count > 20)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.ExceedBeamElementLimit(20));
                    return;
                }

                // 各条件係数を取得する
                displacement_ratio = attributes.Condition.deformationDisplay * displayParameter;
                // Each display ratio is a dialog factor times the DisplayParameter input;
                // deformationDisplay 50 with DisplayParameter 2 gives 100, which DrawDisplacement
                // uses as the drawn length of the largest displacement when auto scale is on.
                stress_ratio = attributes.Condition.stressDisplay * displayParameter;
                ReactionForceDisplayRatio = attributes.Condition.ReactionForceDisplay * displayParameter;
                fontSize = attributes.Condition.FontSize;
                digitsNumber = attributes.Condition.DigitsNumber;

                // The coefficient list is parallel to the case-name list: SetCMQ and SetLoad find
                // a case's position in LoadCaseList and read the same position in
                // LoadCaseParameterList, so both must keep the same length and order.
                LoadCaseList.Clear();
                LoadCaseParameterList.Clear();
                (LoadCaseList, LoadCaseParameterList) = Parser.ParseLoadCombination(LoadCase);

                // These lists are filled with Add by SetSection, SetMaterial, Make_tke and Stress
                // and then read by element position, so they are recreated on each solve; old
                // entries would pair element i with matrices from an earlier run.
                data.sections = new List<DATA.Section>();
                data.materials = new List<DATA.Material>();
                data.forces = new List<DATA.Force>();
                data.T = new List<Matrix>();
                data.eke = new List<Matrix>();
                data.eke_local = new List<Matrix>();
                data.displacement_global = new List<Matrix>();
                data.displacement_local = new List<Matrix>();
                data.stress = new List<Matrix>();
                data.Moy = new List<double>();
                data.Moz = new List<double>();
                // Statistics appends one entry per material type, so the list is emptied first to
                // keep lengths from summing across solves.
                MaterialEstimate.Clear();

                // Rebuilt by SetIndex and Add_tks; emptied here for the same reason as the data
                // lists.
                StiffnessValuesOnFix.Clear();
                StiffnessIndexOnFix.Clear();
                IndexOfFixDegree.Clear();

                int tmp_j = 0;

                // モデルビュー用のデータを代入
                points = data.points;
                // points and lines are the undeformed node positions and member lines, compared
                // with the displaced ones in DrawDisplacement and divided there for coloring.
                lines = data.lines;

                // SetNodes sizes dIndex from nNode before SetIndex fills it; SetSection and
                // SetMaterial turn section and material names into sec_no and mat_no, which the
                // error check right after depends on.
                SetNodes();
                SetSection();
                SetMaterial();

                //例外処理でエラーメッセージを表示するためのリストを作成する
                var errorMessages = RaiseSectionMaterialErrorMessages();
                // Stops before Statistics and Make_tke, which index sections[sec_no - 1] and
                // materials[mat_no - 1] and cannot handle the -1 left by an unmatched name.
                if (errorMessages.Count > 0)
                {
                    for(int i = 0; i < errorMessages.Count; i++)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, errorMessages[i]);
                    }

                    return;
                }

                // 各材料別に集計を行う
                Statistics();

                //自由度にインデックスを振る
                SetIndex();
                // One stiffness list pair per restrained freedom; their count, nFreedom -
                // nFreedomD, is known only after SetIndex, and Add_tks finds a freedom's pair by
                // its position in IndexOfFixDegree.
                for (int i = 0; i < data.nFreedom - data.nFreedomD; i++)
                {
                    StiffnessValuesOnFix.Add(new List<double>());
                    StiffnessIndexOnFix.Add(new List<int>());
                }

                // 以下の3条件が設定されていない場合は計算を終了する
                // => Boundaryの計算など, 荷重値が上で定義されていないことによる数値計算の不具合を防止する。
                Make_tke();
                // SetCMQ needs EIy, EIz and the joint stiffnesses kyi to kzj that Make_tke stores
                // on each element, and SetLoad needs the CMQ lists SetCMQ builds, so these three
                // calls keep this order.
                SetCMQ();
                SetLoad();

                // These refusals run after stiffness and loads are already built but before the
                // solve; the dir 0 code is the one the error message names as a uniform load along
                // local x.
                if(data.Uload.Any(n => n.dir == 0))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.LocalXUniformLoadIsUsed);
                    return;
                }

                // Any floor load whose BeamCount is 1 or more stops the solve with an error.
                if (data.Fload.Any(q => q.BeamCount >= 1))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.BeamCountOnFloorLoadIsNotZero);
                    return;
                }

                // nForce counts records from nodal loads and element CMQ alike; zero means no load
                // of the chosen cases reached any node or element, leaving nothing to solve for.
                if (data.nForce == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.AnyLoadNotAssigned);
                    return;
                }

                // SolverCPlus fills data.tu; Stress turns it into element end forces and
                // ReactionForce into support reactions, so both must follow the solve.
                SolverCPlus();
                Stress();
                
                ReactionForce();

                // ExportDataGrid needs the displacements, end forces and ReactionForces just
                // computed, and fills the StressOut and DeformationOut trees sent to outputs 2 and
                // 3.
                ExportDataGrid();
                
                // Passing render_lock makes the method build no new diagram data when RenderLock
                // is on, leaving the previous LineElementStressPostProcessingData in place for
                // drawing.
                SetLineElementStressPostProcessing(render_lock);

                // DrawDisplacement builds the colored segment lists that AssignDisplacementResult
                // converts to colors and Render reads by path, so the three run in this order.
                if (!render_lock)
                {
                    DrawDisplacement();
                    AssignDisplacementResult();
                    Render();
                }

                // Baking reads the meshes and color tree made by Render; with RenderLock on, those
                // are the ones left from the last unlocked render.
                if (attributes.BakeFlag)
                {
                    BakeModel();
                }

            }

            // セクションとマテリアルの計算書をStringのListにする(Openしてない場合もその過程で計算されているのでStringを作る）
            List<string> s_out = new List<string>();
            // Runs whether or not the solver is locked, so the section and estimate text always
            // reflect the data currently held.
            foreach (DATA.Section d in data.sections)
            {
                s_out.Add(d.ToString());
            }
            List<string> me_out = new List<string>();
            // Each line is material name, summed length, volume and weight joined by commas, in
            // the column order the Estimate output description lists.
            for (int k = 0; k < MaterialEstimate.Count; k++)
            {
                string tmpEstimate = MaterialEstimate[k].MaterialName + "," + MaterialEstimate[k].SumLength.ToString() + "," + MaterialEstimate[k].SumVolume.ToString() + "," + MaterialEstimate[k].SumWeight.ToString();
                me_out.Add(tmpEstimate);
            }

            // Indices follow RegisterOutputParams; the D lines and D Colors outputs take the flat
            // lists from the last DrawDisplacement run.
            DA.SetData(0, data);
            DA.SetData(1, result);
            DA.SetDataTree(2, DeformationOut);
            DA.SetDataTree(3, StressOut);
            DA.SetDataList(4, result_lines_conta);
            DA.SetDataList(5, result_displacement_color);
            DA.SetDataList(6, s_out);
            DA.SetDataList(7, me_out);
            DA.SetDataTree(8, GetReactionForceInfo());
        }
        /// <summary>
        /// 節点（Node）の自由度を6（x, y, z, rotx, roty, rotz）とセットしている。
        /// nodeの数は随時増やされるが, 自由度 = 6 * node増加とする事ができない。
        /// なぜなら6自由度全てが拘束されているノードは計算対象から外さないといけないから。
        /// nNode[[int]]で全体で何本の要素が存在しているか格納
        /// Nodeは要素の形状情報から増えていくので自由度の見直しは各ソルバー相対でやること。
        /// </summary>
        public void SetNodes()
        {
            // Six freedoms per node in the order X, Y, Z, RX, RY, RZ, so node n owns slots 6n to
            // 6n + 5; SetIndex later writes equation numbers or -1 into these slots.
            data.nFreedom = 6 * data.nNode;
            data.dIndex = new int[data.nFreedom];
        }

        /// <summary>
        /// 要素節点が入力された近く内容と被らないかチェックする関数。
        /// parameters
        /// [int] tmp_i: 入力された要素節点1
        /// [int] tmp_j: 入力された要素節点2
        /// return
        /// [bool] 入力された情報と被りが無ければTrue, あったらFalse
        /// </summary>
        public bool CheckElementInput(int tmp_i, int tmp_j)
        {
            // Scans every element and returns false when one already has this exact ordered pair;
            // the reversed pair (tmp_j, tmp_i) does not count as a match, and the scan continues
            // past the first hit without changing the result.
            int c;
            bool tmp_flag = true;
            for (c = 0; c < data.elements.Count; c++)
            {
                if (tmp_i == data.elements[c].I && tmp_j == data.elements[c].J)
                {
                    tmp_flag = false;
                }
            }

            return tmp_flag;
        }

        /// <summary>
        /// Maps each of the 6·nNode freedoms to an equation number, or -1 when restrained, then
        /// sizes the skyline storage from element connectivity. Restrained freedoms drop out of the
        /// system, nFreedomD ends as the count of free ones, and tu, tf and tks are allocated at
        /// that size. For two nodes with node 0 fully fixed, dIndex becomes six -1 entries followed
        /// by 0 to 5, nFreedomD is 6 and IndexOfFixDegree holds 0 to 5.
        /// </summary>
        private void SetIndex()
        {
            int i, j, k;
            int tmp_i = 0, tmp_j = 0, tmp_k = 0;
            int ti, tj;
            int[] index = new int[12];  

            // まずindexとして0, 1, 2, 3, 4, 5, 6, 7 ...を格納しておく
            for (i = 0; i < data.nNode; i++)
            {
                // Start with identity numbering; tmp_i ends at 6·nNode, which seeds nFreedomD
                // before restraints are taken out.
                data.dIndex[6 * i] = tmp_i++;
                data.dIndex[6 * i + 1] = tmp_i++;
                data.dIndex[6 * i + 2] = tmp_i++;
                data.dIndex[6 * i + 3] = tmp_i++;
                data.dIndex[6 * i + 4] = tmp_i++;
                data.dIndex[6 * i + 5] = tmp_i++;
            }

            data.nFreedomD = tmp_i;

            // 支点に値が定義されている場合は -1を格納する
            for (i = 0; i < data.nBound; i++)
            {

                // A flag equal to exactly 1 marks that component of boundary node No as
                // restrained; any other value leaves the freedom free. No is a 0-based node index
                // here.
                for (j = 0; j < 6; j++)
                {
                    if (data.boundaries[i].X == 1)
                    {
                        data.dIndex[(data.boundaries[i].No * 6)] = -1;
                    }

                    if (data.boundaries[i].Y == 1)
                    {
                        data.dIndex[((data.boundaries[i].No * 6) + 1)] = -1;
                    }

                    if (data.boundaries[i].Z == 1)
                    {
                        data.dIndex[((data.boundaries[i].No * 6) + 2)] = -1;
                    }

                    if (data.boundaries[i].RX == 1)
                    {
                        data.dIndex[((data.boundaries[i].No * 6) + 3)] = -1;
                    }

                    if (data.boundaries[i].RY == 1)
                    {
                        data.dIndex[((data.boundaries[i].No * 6) + 4)] = -1;
                    }

                    if (data.boundaries[i].RZ == 1)
                    {
                        data.dIndex[((data.boundaries[i].No * 6) + 5)] = -1;
                    }
                }
            }


            // -1が格納されていた場合は、他の自由度のインデックス値を -1する。
            // 例 0, 1, -1, 2, 3, 4, -1 のような値の配列になっていたら,
            //    0, 1, -1, 2, 3, 4, -1
            //         ↓    ↓     ↓
            //    0, 1, -1, 1, 2, 3, -1 に置き換える
            for (i = 0; i < data.nFreedom; i++)
            {
                // Each -1 found shifts every later free number down by one, so free freedoms end
                // numbered 0 to nFreedomD - 1 without gaps and in their original order.
                if (data.dIndex[i] == -1)
                {
                    for (j = i + 1; j < data.nFreedom; j++)
                    {
                        if (data.dIndex[j] != -1)
                        {
                            data.dIndex[j] = data.dIndex[j] - 1;
                        }
                    }

                    data.nFreedomD = data.nFreedomD - 1;
                    // Indices are appended while scanning upward, so IndexOfFixDegree is sorted
                    // ascending and its length equals nFreedom - nFreedomD.
                    IndexOfFixDegree.Add(i);
                }
            }

            // もし自由度が0になっていた場合は例外エラーを吐く
            if(data.nFreedomD == 0)
            {
                // With every freedom restrained there is nothing to solve and SkylineIndex[0]
                // below would not exist, so the solve ends with an exception here.
                throw new System.Exception(EelErrorMessage.DegreeOfFreedomIsZero);
            }

            // 不良条件解消の為にスカイラインのベクトルを変形させる
            data.SkylineHeight = new int[data.nFreedomD];
            data.SkylineIndex = new int[data.nFreedomD];

            for (i = 0; i < data.nFreedomD; i++)
            {
                // A height of 1 is the diagonal alone; the element loop below widens a row
                // whenever an element couples it to a lower-numbered free freedom.
                data.SkylineHeight[i] = 1;
            }

            for (k = 0; k < data.nElement; k++)
            {
                // ti and tj are 0-based node indices; their 12 equation numbers are gathered in
                // the same local order as the element stiffness matrix uses.
                ti = data.elements[k].I;
                tj = data.elements[k].J;

                // 自由度のインデックスをもとに配列を作成するとKmemberの大きさは12x12になるのでindexに12の配列を作成する。
                index[0] = data.dIndex[ti * 6 + 0];
                index[1] = data.dIndex[ti * 6 + 1];
                index[2] = data.dIndex[ti * 6 + 2];
                index[3] = data.dIndex[ti * 6 + 3];
                index[4] = data.dIndex[ti * 6 + 4];
                index[5] = data.dIndex[ti * 6 + 5];
                index[6] = data.dIndex[tj * 6 + 0];
                index[7] = data.dIndex[tj * 6 + 1];
                index[8] = data.dIndex[tj * 6 + 2];
                index[9] = data.dIndex[tj * 6 + 3];
                index[10] = data.dIndex[tj * 6 + 4];
                index[11] = data.dIndex[tj * 6 + 5];

                // 部材のスカイラインベクトル
                for (i = 0; i < 12; i++)
                {
                    for (j = 0; j < 12; j++)
                    {
                        tmp_i = index[i];
                        tmp_j = index[j];

                        // For a free pair with row tmp_i above column tmp_j, the row must store
                        // every entry from tmp_j up to the diagonal, so its height becomes tmp_i -
                        // tmp_j + 1 when that is larger. An element linking free freedoms 2 and 7
                        // makes row 7 at least 6 tall.
                        if (tmp_i != -1 && tmp_j != -1 && tmp_i - tmp_j > 0 && (tmp_i - tmp_j) >= data.SkylineHeight[tmp_i])
                        {
                            data.SkylineHeight[tmp_i] = (tmp_i - tmp_j) + 1;
                        }
                    }
                }
            }

            data.SkylineIndex[0] = 0;

            for (i = 1; i < data.nFreedomD; i++)
            {
                // SkylineIndex[i] is the position of row i's diagonal in the packed vector, the
                // previous diagonal plus this row's height; heights 1, 2, 3 put diagonals at 0, 2
                // and 5.
                data.SkylineIndex[i] = data.SkylineIndex[i - 1] + data.SkylineHeight[i];
            }

            // The last diagonal position plus one is the number of stored entries; diagonals at 0,
            // 2 and 5 give a vector of 6 values.
            data.nSkylineArray = data.SkylineIndex[data.nFreedomD - 1] + 1;

            // 全体剛性方程式の係数行列の初期化 ※スカイライン法
            data.tks = new Vector(data.nSkylineArray);
            //全体変位, 全体荷重ベクトルの初期化
            data.tu = new Vector(data.nFreedomD);
            // tu and tf are indexed by equation number, not raw freedom, so every reader goes
            // through dIndex first and treats -1 as a zero displacement.
            data.tf = new Vector(data.nFreedomD);
        }

        /// <summary>
        /// Builds each element's list of fixed-end load terms (CMQ) for the active load cases, in
        /// element axes. Gravity cases load every element with its own weight; uniform loads apply
        /// to the one element named by LineNumber. SetLoad later rotates these terms to global axes
        /// and adds them to the end nodes.
        /// </summary>
        public void SetCMQ()
        {
            var elements = data.elements;

            // 各要素のCMQ計算で初期化として CMQ情報を保持するndarrayを定義する。
            foreach (var element in elements)
            {
                // The lists are replaced, not cleared, so no CMQ from an earlier solve survives on
                // the element objects data still holds.
                element.CMQ = new List<EEL.Analysis.CMQ>();
            }

            for (int eachGLoad = 0; eachGLoad < data.Gload.Count; eachGLoad++)
            {
                // A gravity case outside the parsed combination is ignored; inside it, the
                // coefficient comes from the first position where the case name appears in
                // LoadCaseList.
                if (LoadCaseList.Contains(data.Gload[eachGLoad].LoadCase))
                {
                    for (int eachEleInd = 0; eachEleInd < elements.Count; eachEleInd++)
                    {
                        var element = elements[eachEleInd];
                        // Model lengths are multiplied by dimension, so a line of length 6.0
                        // becomes 6000 in solver units.
                        var L = element.ln.Length * dimension;
                        var A = data.sections[element.sec_no - 1].A;
                        // sec_no and mat_no are 1-based positions, hence the -1; the density is
                        // scaled by 1/1,000,000 before it multiplies the area.
                        var Rho = data.materials[element.mat_no - 1].Rho / 1000000;
                        var coef = LoadCaseParameterList[LoadCaseList.IndexOf(data.Gload[eachGLoad].LoadCase)];
                        // Self-weight per unit length on each global axis is gravity component × A
                        // × scaled density × case coefficient, so a combination term DL*1.2 raises
                        // it by 20 %.
                        var gravityX = data.Gload[eachGLoad].GravityVector.X * A * Rho * coef;
                        var gravityY = data.Gload[eachGLoad].GravityVector.Y * A * Rho * coef;
                        var gravityZ = data.Gload[eachGLoad].GravityVector.Z * A * Rho * coef;
                        var Tcompo = data.Tcompo[eachEleInd];
                        var tmp1 = new Matrix(3, 1);
                        tmp1[0, 0] = gravityX;
                        tmp1[1, 0] = gravityY;
                        tmp1[2, 0] = gravityZ;
                        // Tcompo rotates the global load vector into element axes; it is the same
                        // 3×3 matrix Make_t expands into the 12×12 T.
                        var gl = Tcompo * tmp1;

                        var CMQforGlobal = new double[3].Select((x, d) => gl[d, 0]).ToArray();

                        // Elements of non-zero type get zero joint factors and stiffnesses, the
                        // same type ExportDataGrid reports with axial force only; type 0 elements
                        // pass their real joint data.
                        if (element.type != 0)
                        {
                            element.CMQ.Add(new EEL.Analysis.CMQforUniformLoad(CMQforGlobal, 0, 0, 0, 0, 0, 0, 0, 0,
                                                                                            element.EIy, element.EIz, L));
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
            }

            // Assemble に定義されている generalUniformload をもとに CMQを計算する
            // for文で回して要素のスパンに対する等分布荷重の影響をdataモデルの要素情報（CMQに格納）
            for (int eachUload = 0; eachUload < data.Uload.Count; eachUload++)
            {
                var hoge = data.Uload[eachUload];
                // LineNumber is 1-based; 0 marks a load attached to no element, which is skipped.
                if (LoadCaseList.Contains(hoge.LoadCase) & hoge.LineNumber != 0)
                {
                    int index = hoge.LineNumber - 1;
                    var element = elements[index];

                    // Only type 0 elements take distributed loads here; a load placed on another
                    // type adds nothing.
                    if (element.type == 0)
                    {
                        // とりあえず単位をmにしているため mmで入力された長さを > m単位に変換
                        var L = element.ln.Length * dimension;

                        var T = data.Tcompo[index];
                        var gl = new Matrix(3, 1);
                        var coef = LoadCaseParameterList[LoadCaseList.IndexOf(hoge.LoadCase)];
                        var value = hoge.Value * coef;
                        // dir 0 to 2 place the value directly on that element axis; dir 3 to 5
                        // place it on axis dir - 3 of the same frame as the gravity vector and
                        // rotate it with Tcompo, so dir 5 with value -10 is rotated into element
                        // axes first.
                        if(hoge.dir < 3)
                        {
                            gl[hoge.dir, 0] = value;
                        }
                        else
                        {
                            //部材軸直交方向に対して定義された等分布のとき
                            var tmp1 = new Matrix(3, 1);
                            tmp1[hoge.dir - 3, 0] = value;
                            gl = T * tmp1;
                        }

                        var cmqForGlobal = new double[3].Select((x, d) => gl[d, 0]).ToArray();

                        element.CMQ.Add(new EEL.Analysis.CMQforUniformLoad(cmqForGlobal,
                                                                                element.JointYI,
                                                                                element.JointYJ,
                                                                                element.JointZI,
                                                                                element.JointZJ,
                                                                                element.kyi,
                                                                                element.kyj,
                                                                                element.kzi,
                                                                                element.kzj,
                                                                                element.EIy,
                                                                                element.EIz,
                                                                                L));
                    }
                }
            }
        }

        /// <summary>
        /// Builds data.forces from nodal loads and element CMQ terms, then sums them into the load
        /// vector tf by equation number. Records on restrained freedoms are left out of tf but stay
        /// in data.forces, where ReactionForce picks them up.
        /// </summary>
        public void SetLoad()
        {
            int i, j, tmp_k, ii, jj;
            // A load point within 0.1 of a node on all three axes, after both are multiplied by
            // dimension, is taken to act on that node.
            double tmp_TolerangeNo = 0.1;

            var pload = data.Pload;
            Rhino.Geometry.Point3d DraftPoint;
            int num_pload = pload.Count;

            //　節点荷重の計算処理
            for (i = 0; i < num_pload; i++)
            {
                for (j = 0; j < LoadCaseList.Count; j++)
                {
                    if (data.Pload[i].LoadCase == LoadCaseList[j])
                    {
                        DraftPoint = new Rhino.Geometry.Point3d();

                        // Load point and node coordinates are both scaled by dimension before the
                        // comparison, so the tolerance is in the solver's length unit.
                        DraftPoint.X = pload[i].Points.X * dimension;
                        DraftPoint.Y = pload[i].Points.Y * dimension;
                        DraftPoint.Z = pload[i].Points.Z * dimension;

                        for (tmp_k = 0; tmp_k < data.nodes.Count; tmp_k++)
                        {
                            // Every node inside the tolerance box receives the load, and a point
                            // with no node nearby adds nothing.
                            if (Math.Abs(DraftPoint.X - data.nodes[tmp_k].X * dimension) < tmp_TolerangeNo && Math.Abs(DraftPoint.Y - data.nodes[tmp_k].Y * dimension) < tmp_TolerangeNo && Math.Abs(DraftPoint.Z - data.nodes[tmp_k].Z * dimension) < tmp_TolerangeNo)
                            {
                                // PointNumber records the 1-based node index of the match.
                                data.Pload[i].PointNumber = tmp_k + 1;
                                // Forces scale by dimension and moments by dimension², so 10 in X
                                // becomes 10,000 and a moment of 2 becomes 2,000,000, each then
                                // multiplied by the coefficient of the matching case entry.
                                data.forces.Add(new DATA.Force(
                                    tmp_k,
                                    data.Pload[i].X * dimension * LoadCaseParameterList[j],
                                    data.Pload[i].Y * dimension * LoadCaseParameterList[j],
                                    data.Pload[i].Z * dimension * LoadCaseParameterList[j],
                                    data.Pload[i].MX * dimension * dimension * LoadCaseParameterList[j],
                                    data.Pload[i].MY * dimension * dimension * LoadCaseParameterList[j], 
                                    data.Pload[i].MZ * dimension * dimension * LoadCaseParameterList[j]
                                    ));
                            }
                        }
                    }
                }
            }

            //　節点荷重　要素荷重
            for (i = 0; i < data.elements.Count; i++)
            {
                var tmpElements = data.elements[i];
                // モデル要素内に格納されているTcomponentを<Matrix>を転置する処理
                var tmp_Tcompo = data.Tcompo[i].Trans();
                ii = tmpElements.I;
                jj = tmpElements.J;

                for (j = 0; j < tmpElements.CMQ.Count; j++)
                {
                    var cmqsList = tmpElements.CMQ[j].TransformToGlobal(tmp_Tcompo);
                    data.forces.Add(new DATA.Force(ii, cmqsList[0][0], cmqsList[0][1], cmqsList[0][2], cmqsList[0][3], cmqsList[0][4], cmqsList[0][5]));
                    // At end J the three moment components enter with reversed sign while the
                    // forces keep theirs.
                    data.forces.Add(new DATA.Force(jj, cmqsList[1][0], cmqsList[1][1], cmqsList[1][2], -cmqsList[1][3], -cmqsList[1][4], -cmqsList[1][5]));
                }
            }

            // nForce counts all records, nodal and element alike, and is checked in SolveInstance
            // before solving.
            data.nForce = data.forces.Count;

            for (j = 0; j < data.nForce; j++)
            {
                // 荷重を荷重ベクトル tfの列へ文字列で入力していく処理
                // 節点荷重を付与したいときはData.forces に Forceクラスを使ってリストを格納する。
                // Force クラスは引数で NodeNoの値 [int]
                // NodeNoの値で入力しているので何番目のノードに力を入れるのか情報がある
                // Force.X Force.Y Force.Z [double]
                // Force.RX Force.RY Force.RZ [double]
                // 上記で力を入れる強さを合わせて一次元荷重ベクトルに作成する。Tfに格納される。

                // RX RY RZを計算する [double]
                tmp_k = data.forces[j].No * 6;

                // Each of the six components is added only when its freedom is free; several
                // records on one node accumulate in the same tf slot.
                if (data.dIndex[tmp_k + 0] != -1)
                {
                    data.tf[data.dIndex[tmp_k + 0]] += data.forces[j].X;
                }

                if (data.dIndex[tmp_k + 1] != -1)
                {
                    data.tf[data.dIndex[tmp_k + 1]] += data.forces[j].Y;
                }

                if (data.dIndex[tmp_k + 2] != -1)
                {
                    data.tf[data.dIndex[tmp_k + 2]] += data.forces[j].Z;
                }

                if (data.dIndex[tmp_k + 3] != -1)
                {
                    data.tf[data.dIndex[tmp_k + 3]] += data.forces[j].RX;
                }

                if (data.dIndex[tmp_k + 4] != -1)
                {
                    data.tf[data.dIndex[tmp_k + 4]] += data.forces[j].RY;
                }

                if (data.dIndex[tmp_k + 5] != -1)
                {
                    data.tf[data.dIndex[tmp_k + 5]] += data.forces[j].RZ;
                }
            }


        }

        //Sectionを定義する
        public void SetSection()
        {

            // Computes area, shear areas, second moments, torsion constant, section moduli and
            // radii of gyration for each entry of data.SectionList, writing them to a new
            // DATA.Section at the same position, then links elements to sections by name. Simple
            // shapes use closed formulas here, while rolled and composite shapes take their values
            // from Calculator.
            int i, j;
            double A, Awx, Awy, Ix, Iy, tw, tf, r, tmp_b, tmp_d, tmp_l, tmp_m, tmp_n;
            double K = 0.0;
            SectionCount = data.SectionList.Count;

            
            data.nSection = data.SectionList.Count;
            for (i = 0; i < data.SectionList.Count; i++)
            {
                // Slots are read in a fixed order: p[0] into tmp_d, p[1] into tmp_b, p[2] into tf,
                // p[3] into r, p[4] into tw and p[5] to p[7] into tmp_l, tmp_m and tmp_n; each
                // shape reuses these slots in its own way.
                tmp_d = data.SectionList[i].p[0];
                tmp_b = data.SectionList[i].p[1];
                tf = data.SectionList[i].p[2];
                r = data.SectionList[i].p[3];
                tw = data.SectionList[i].p[4];
                tmp_l = data.SectionList[i].p[5];
                tmp_m = data.SectionList[i].p[6];
                tmp_n = data.SectionList[i].p[7];

                // Sections are appended in list order, so data.sections[i] matches
                // data.SectionList[i] in the branches below; the Type each branch sets is the
                // shape code other readers see.
                DATA.Section local_section = new DATA.Section(data.SectionList[i].no, data.SectionList[i].name, (int)0, tmp_d, tmp_b, tf, r, tw, tmp_l, tmp_m, tmp_n);
                local_section.SubBarCounts = data.SectionList[i].SubBarCounts;
                data.sections.Add(local_section);

                // 断面が矩形の時

                if (data.SectionList[i].type == "SB" || data.SectionList[i].type == "RC_Column_SB" || data.SectionList[i].type == "RC_Beam" || data.SectionList[i].type == "W_SB")
                {
                    // Rectangle, worked for tmp_d 600 and tmp_b 300: A = 180,000, both shear areas
                    // 5/6·A = 150,000, Ix = 600·300³/12 = 1.35e9 and Iy = 300·600³/12 = 5.4e9.
                    data.sections[i].Type = 0;
                    data.sections[i].A = tmp_d * tmp_b;

                    Awx = 5.0 / 6.0 * tmp_d * tmp_b;
                    data.sections[i].Awx = Awx;
                    data.sections[i].Awy = Awx;
                    // データ上 Iy -> Zz, Ix -> Zy
                    data.sections[i].Ix = tmp_d * Math.Pow(tmp_b, 3) / 12;
                    data.sections[i].Iy = tmp_b * Math.Pow(tmp_d, 3) / 12;

                    // サンブナンのねじり定数Kの算出
                    double max = Math.Max(tmp_d, tmp_b);
                    double min = Math.Min(tmp_d, tmp_b);
                    // The torsion coefficient is chosen by the ratio of the long side to the short
                    // side, each band including its lower bound; a 600 × 300 section has ratio
                    // 2.0, falls in the 2.0 to 2.5 band and takes 0.2287.
                    if ((max / min >= 1.0) && (max / min < 1.1))
                    {
                        K = 0.1406;
                    }
                    else if ((max / min >= 1.1) && (max / min < 1.2))
                    {
                        K = 0.154;
                    }
                    else if ((max / min >= 1.2) && (max / min < 1.3))
                    {
                        K = 0.1661;
                    }
                    else if ((max / min >= 1.3) && (max / min < 1.4))
                    {
                        K = 0.1771;
                    }
                    else if ((max / min >= 1.4) && (max / min < 1.5))
                    {
                        K = 0.1839;
                    }
                    else if ((max / min >= 1.5) && (max / min < 1.6))
                    {
                        K = 0.1958;
                    }
                    else if ((max / min >= 1.6) && (max / min < 1.7))
                    {
                        K = 0.2037;
                    }
                    else if ((max / min >= 1.7) && (max / min < 1.8))
                    {
                        K = 0.2108;
                    }
                    else if ((max / min >= 1.8) && (max / min < 1.9))
                    {
                        K = 0.2174;
                    }
                    else if ((max / min >= 1.9) && (max / min < 2.0))
                    {
                        K = 0.2231;
                    }
                    else if ((max / min >= 2.0) && (max / min < 2.5))
                    {
                        K = 0.2287;
                    }
                    else if ((max / min >= 2.5) && (max / min < 3.0))
                    {
                        K = 0.2494;
                    }
                    else if ((max / min >= 3.0) && (max / min < 3.5))
                    {
                        K = 0.2633;
                    }
                    else if ((max / min >= 3.5) && (max / min < 4.0))
                    {
                        K = 0.2733;
                    }
                    else if ((max / min >= 4.0) && (max / min < 5.0))
                    {
                        K = 0.2808;
                    }
                    else if ((max / min >= 5.0) && (max / min < 6.0))
                    {
                        K = 0.2913;
                    }
                    else if ((max / min >= 6.0) && (max / min < 7.0))
                    {
                        K = 0.2983;
                    }
                    else if ((max / min >= 7.0) && (max / min < 8.0))
                    {
                        K = 0.3033;
                    }
                    else if ((max / min >= 8.0) && (max / min < 9.0))
                    {
                        K = 0.3071;
                    }
                    else if ((max / min >= 9.0) && (max / min < 10.0))
                    {
                        K = 0.3100;
                    }
                    else if ((max / min >= 10.0) && (max / min < 1000.0))
                    {
                        K = 0.3123;
                    }
                    else if (max / min >= 1000.0)
                    {
                        K = 0.333;
                    }

                    // K = coefficient × long side × short side³, so 600 × 300 gives 0.2287 × 600 ×
                    // 300³ ≈ 3.70e9.
                    data.sections[i].K = K * Math.Max(tmp_d, tmp_b) * Math.Min(tmp_d, tmp_b) * Math.Min(tmp_d, tmp_b) * Math.Min(tmp_d, tmp_b);

                    // 断面係数
                    data.sections[i].Zx = tmp_d * Math.Pow(tmp_b, 2) / 6.0;
                    // Section moduli are tmp_d·tmp_b²/6 and tmp_b·tmp_d²/6, which is 9.0e6 and
                    // 1.8e7 for 600 × 300.
                    data.sections[i].Zy = tmp_b * Math.Pow(tmp_d, 2) / 6.0;

                    // 断面二次半径
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                // 断面が円の時
                else if (data.SectionList[i].type == "SR" || data.SectionList[i].type == "W_SR" || data.SectionList[i].type == "RC_Column_SR")
                {
                    // Solid circle: A = πd²/4, both second moments πd⁴/64 and K the polar value
                    // πd⁴/32; each shear area is 0.9 of the full area.
                    data.sections[i].Type = 1;
                    data.sections[i].A = Math.PI * Math.Pow(tmp_d, 2) / 4;

                    Awx = 0.9 * Math.PI * Math.Pow(tmp_d / 2, 2);
                    data.sections[i].Awx = Awx;
                    data.sections[i].Awy = Awx;
                    data.sections[i].Ix = Math.PI * Math.Pow(tmp_d, 4) / 64;
                    data.sections[i].Iy = Math.PI * Math.Pow(tmp_d, 4) / 64;
                    data.sections[i].K = Math.PI * Math.Pow(tmp_d, 4) / 32;
                    data.sections[i].Zx = Math.PI * Math.Pow(tmp_d, 3) / 32;
                    data.sections[i].Zy = Math.PI * Math.Pow(tmp_d, 3) / 32;

                    // 断面二次半径
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                // 断面がBOXの時
                else if (data.SectionList[i].type == "B")
                {
                    // Hollow rectangle: tf reduces the width and r the depth to give the hole
                    // tmp_m × tmp_n. For 200 × 200 with tf and r both 10, the hole is 180 × 180
                    // and A = 40,000 - 32,400 = 7,600.
                    tmp_m = tmp_b - 2 * tf;
                    tmp_n = tmp_d - 2 * r;

                    data.sections[i].Type = 2;
                    data.sections[i].A = tmp_d * tmp_b - tmp_m * tmp_n;
                    // Each shear area takes two walls: Awx = 2·r·(tmp_b - 2tf) and Awy =
                    // 2·tf·(tmp_d - 2r), 3,600 each in the 200 × 200 × 10 example.
                    data.sections[i].Awx = r * (tmp_b - tf * 2) * 2;
                    data.sections[i].Awy = tf * (tmp_d - r * 2) * 2;
                    data.sections[i].Ix = (tmp_b * Math.Pow(tmp_d, 3) - tmp_m * Math.Pow(tmp_n, 3)) / 12;
                    data.sections[i].Iy = (tmp_d * Math.Pow(tmp_b, 3) - tmp_n * Math.Pow(tmp_m, 3)) / 12;
                    // K uses the thin-walled closed form 2·tf·r·(b - tf)²·(d - r)² / (tf·(b - tf)
                    // + r·(d - r)); the 200 × 200 × 10 example gives 200 × 190⁴ / 3,800 ≈ 6.86e7.
                    data.sections[i].K = 2 * r * tf * Math.Pow(tmp_b - tf, 2) * Math.Pow(tmp_d - r, 2) / (tf * (tmp_b - tf) + r * (tmp_d - r));
                    data.sections[i].Zx = data.sections[i].Ix / (tmp_d / 2);
                    data.sections[i].Zy = data.sections[i].Iy / (tmp_b / 2);

                    // 断面二次半径
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                // 断面が角型鋼管の時
                else if (data.SectionList[i].type == "CB")
                {
                    // Properties come whole from Calculator.B with tf and r as its thickness
                    // inputs; this shape shares Type 2 with the built-up box above.
                    var sp = Calculator.B(tmp_d, tmp_b, tf, r);
                    data.sections[i].Type = 2;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;

                }
                // 断面が円型鋼管の時
                else if (data.SectionList[i].type == "P")
                {
                    // Here tmp_b is read as the wall thickness, so the inner diameter is tmp_d -
                    // 2·tmp_b; a 100 × 5 pipe has inner diameter 90 and A = π(10,000 - 8,100)/4 ≈
                    // 1,492.
                    tmp_n = tmp_d - 2.0 * tmp_b;

                    data.sections[i].Type = 3;
                    data.sections[i].A = Math.PI * (Math.Pow(tmp_d, 2) - Math.Pow(tmp_n, 2)) / 4.0;

                    // Each shear area is π·t·(d - t)/2, half the mean-diameter ring area, about
                    // 746 for the 100 × 5 pipe.
                    Awx = Math.PI * tmp_b * (tmp_d - tmp_b) / 2.0;
                    data.sections[i].Awx = Awx;
                    data.sections[i].Awy = Awx;
                    data.sections[i].Ix = Math.PI * (Math.Pow(tmp_d, 4) - Math.Pow(tmp_n, 4)) / 64.0;
                    data.sections[i].Iy = Math.PI * (Math.Pow(tmp_d, 4) - Math.Pow(tmp_n, 4)) / 64.0;
                    data.sections[i].K = Math.PI * (Math.Pow(tmp_d, 4) - Math.Pow(tmp_n, 4)) / 32.0;
                    data.sections[i].Zx = data.sections[i].Ix / (tmp_d / 2.0);
                    data.sections[i].Zy = data.sections[i].Zx;

                    // 断面二次半径
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                // 断面がH型の時
                else if (data.SectionList[i].type == "H")
                {
                    // H shapes take their main properties from Calculator.H and add two
                    // Calculator.SteelH sets: the call with false fills every NotIncludeWeb field,
                    // and from the call with true only Iw is kept.
                    var sp = Calculator.H(tmp_d, tmp_b, tf, r, tmp_m);

                    data.sections[i].Type = 4;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                    data.sections[i].ib = sp.ib;
                    data.sections[i].eta = sp.Eta;

                    SectionProperty.SectionProperty Sp_NotIncludeWeb = Calculator.SteelH(tmp_d, tmp_b, tf, r, tmp_m, false);
                    data.sections[i].IxNotIncludeWeb = Sp_NotIncludeWeb.Ix;
                    data.sections[i].IyNotIncludeWeb = Sp_NotIncludeWeb.Iy;
                    data.sections[i].KNotIncludeWeb = Sp_NotIncludeWeb.J;
                    data.sections[i].IwNotIncludeWeb = Sp_NotIncludeWeb.Iw;
                    data.sections[i].ZxNotIncludeWeb = Sp_NotIncludeWeb.Zx;
                    data.sections[i].ZyNotIncludeWeb = Sp_NotIncludeWeb.Zy;
                    data.sections[i].ixNotIncludeWeb = Sp_NotIncludeWeb.ix;
                    data.sections[i].iyNotIncludeWeb = Sp_NotIncludeWeb.iy;
                    data.sections[i].ibNotIncludeWeb = Sp_NotIncludeWeb.ib;
                    data.sections[i].EtaNotIncludeWeb = Sp_NotIncludeWeb.Eta;

                    SectionProperty.SectionProperty Sp_IncludeWeb = Calculator.SteelH(tmp_d, tmp_b, tf, r, tmp_m, true);
                    data.sections[i].Iw = Sp_IncludeWeb.Iw;
                }
                // 断面がT型の時
                else if (data.SectionList[i].type == "T")
                {
                    // T copies all its properties from Calculator.T, which takes tw instead of
                    // tmp_m.
                    var sp = Calculator.T(tmp_d, tmp_b, tf, r, tw);
                    data.sections[i].Type = 5;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                // 断面がC型の時
                else if (data.SectionList[i].type == "C")
                {
                    // C passes tmp_m and tmp_n to Calculator.C and, like H, also stores Iw.
                    var sp = Calculator.C(tmp_d, tmp_b, tf, r, tmp_m, tmp_n);
                    data.sections[i].Type = 6;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Iw = sp.Iw;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                // 断面が組C型の時
                else if (data.SectionList[i].type == "2C")
                {
                    // Paired sections double every property of one C or L except the radii of
                    // gyration, which stay those of one member.
                    var sp = Calculator.C(tmp_d, tmp_b, tf, r, tmp_m, tmp_n);
                    data.sections[i].Type = 7;
                    data.sections[i].A = 2 * sp.A;
                    data.sections[i].Awx = 2 * sp.Asx;
                    data.sections[i].Awy = 2 * sp.Asy;
                    data.sections[i].Ix = 2 * sp.Ix;
                    data.sections[i].Iy = 2 * sp.Iy;
                    data.sections[i].K = 2 * sp.J;
                    data.sections[i].Zx = 2 * sp.Zx;
                    data.sections[i].Zy = 2 * sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                // 断面がL型の時
                else if (data.SectionList[i].type == "L")
                {
                    // L passes tmp_m and tmp_n but not r to Calculator.L; the paired 2L below
                    // builds on the same call.
                    SectionProperty.SectionProperty Sp = Calculator.L(tmp_d, tmp_b, tf, tmp_m, tmp_n);
                    data.sections[i].Type = 8;
                    data.sections[i].A = Sp.A;
                    data.sections[i].Awx = Sp.Asx;
                    data.sections[i].Awy = Sp.Asy;
                    data.sections[i].Ix = Sp.Ix;
                    data.sections[i].Iy = Sp.Iy;
                    data.sections[i].K = Sp.J;
                    data.sections[i].Zx = Sp.Zx;
                    data.sections[i].Zy = Sp.Zy;
                    data.sections[i].ix = Sp.ix;
                    data.sections[i].iy = Sp.iy;
                }
                // 断面が組L型の時（試験段階であるため、施作試用する場合は必ず正しい解析値とあっているかチェックしてください。）
                else if (data.SectionList[i].type == "2L")
                {
                    SectionProperty.SectionProperty Sp = Calculator.L(tmp_d, tmp_b, tf, tmp_m, tmp_n);
                    data.sections[i].Type = 9;
                    data.sections[i].A = 2 * Sp.A;
                    data.sections[i].Awx = 2 * Sp.Asx;
                    data.sections[i].Awy = 2 * Sp.Asy;
                    data.sections[i].Ix = 2 * Sp.Ix;
                    data.sections[i].Iy = 2 * Sp.Iy;
                    data.sections[i].K = 2 * Sp.J;
                    data.sections[i].Zx = 2 * Sp.Zx;
                    data.sections[i].Zy = 2 * Sp.Zy;
                    data.sections[i].ix = Sp.ix;
                    data.sections[i].iy = Sp.iy;
                }
            }

            // エレメントの要素データに断面No.と一致するところに対応する断面リストの番号を格納する
            for (i = 0; i < data.nElement; i++)
            {
                // sec_no stays -1 when no section name matches, and with duplicate names the last
                // match wins. The stored value is the section's No while other methods read
                // sections[sec_no - 1], so No must equal list position plus one.
                data.elements[i].sec_no = -1;

                for (j = 0; j < data.nSection; j++)
                {
                    // 部材データに割り当てられた断面名が　断面データリストに格納されている名前リストと一致する時 部材データに対して
                    // 対応する断面リストの番号を格納する
                    if (data.elements[i].Sec == data.sections[j].Name)
                    {
                        data.elements[i].sec_no = data.sections[j].No;
                    }
                }
            }
        }

        /// <summary>
        /// Converts each Boundaries entry into a DATA.Boundary on every node within 1e-4 of the
        /// point on all three axes, after the point is multiplied by dimension. Flags dx to rz
        /// become integers, and SetIndex treats 1 as restrained; a point near no node adds nothing,
        /// and nBound is recounted from the whole list.
        /// </summary>
        public void SetBoundary()
        {
            Point3d tmp_pt;
            double TolerangeNo = 0.0001;

            for (int i = 0; i < Boundaries.Count; i++)
            {
                tmp_pt = new Point3d();

                tmp_pt.X = Boundaries[i].pt.X * dimension;
                tmp_pt.Y = Boundaries[i].pt.Y * dimension;
                tmp_pt.Z = Boundaries[i].pt.Z * dimension;

                for (int j = 0; j < data.nodes.Count; j++)
                {
                    if (Math.Abs(tmp_pt.X - data.nodes[j].X) < TolerangeNo && Math.Abs(tmp_pt.Y - data.nodes[j].Y) < TolerangeNo && Math.Abs(tmp_pt.Z - data.nodes[j].Z) < TolerangeNo)
                        data.boundaries.Add(new DATA.Boundary(j, Convert.ToInt32(Boundaries[i].dx), Convert.ToInt32(Boundaries[i].dy), Convert.ToInt32(Boundaries[i].dz), Convert.ToInt32(Boundaries[i].rx), Convert.ToInt32(Boundaries[i].ry), Convert.ToInt32(Boundaries[i].rz)));
                }
            }

            data.nBound = data.boundaries.Count;
        }

        /// <summary>
        /// 材料物性について読み込む
        /// </summary>
        public void SetMaterial()
        {
            // Steel and concrete take fixed elastic constants, steel strengths coming from
            // SteelValidator and concrete modulus and Fc from the grade name in p[0]; user
            // materials parse every value from their text slots. Elements are then linked by name
            // exactly as SetSection links sections.
            MaterialCount = data.MaterialList.Count;

            data.nMaterial = data.MaterialList.Count;

            int i, j;
            double tmpYoungRatio = 0.0, tmpPoisson = 0.0, tmpRho = 0.0;
            double tmpFc = 0.0, tmpFt = 0.0, tmpFs = 0.0, tmpFb = 0.0;
            string tmpType = "";

            for (i = 0; i < data.MaterialList.Count; i++)
            {
                // ヤング係数、ポアソン比、バルク密度は例として追加しているが、本来は自動に決まる値ではない。

                // 鉄骨部材
                if (MaterialType.IsSteel(data.MaterialList[i].type))
                {
                    // Modulus, Poisson ratio and density are constants for every steel; only the
                    // design strengths come from SteelValidator after Validate has run on the
                    // material record.
                    tmpYoungRatio = 205000;
                    tmpPoisson = 0.3;
                    tmpRho = 76.9822025;
                    tmpType = MaterialType.Steel;
                    var sv = new SteelValidator(data.MaterialList[i]);
                    sv.Validate();
                    tmpFc = sv.Fc;
                    tmpFt = sv.Ft;
                    tmpFb = sv.Fb;
                    tmpFs = sv.Fs;
                }
                // コンクリート部材
                else if (MaterialType.IsConcrete(data.MaterialList[i].type))
                {
                    // The grade text picks both YoungRatio and Fc, so "Fc24" gives Fc 24.0;
                    // Poisson 0.2 and density 24.0 below apply to every grade.
                    switch (data.MaterialList[i].p[0])
                    {
                        case "Fc18":
                            tmpYoungRatio = 20596.1;
                            tmpFc = 18.0;
                            break;
                        case "Fc21":
                            tmpYoungRatio = 21682.07;
                            tmpFc = 21.0;
                            break;
                        case "Fc24":
                            tmpYoungRatio = 22668.95;
                            tmpFc = 24.0;
                            break;
                        case "Fc27":
                            tmpYoungRatio = 23576.65;
                            tmpFc = 27.0;
                            break;
                        case "Fc30":
                            tmpYoungRatio = 24419.38;
                            tmpFc = 30.0;
                            break;
                        case "Fc33":
                            tmpYoungRatio = 25207.64;
                            tmpFc = 33.0;
                            break;
                        case "Fc36":
                            tmpYoungRatio = 25949.47;
                            tmpFc = 36.0;
                            break;
                        case "Fc39":
                            tmpYoungRatio = 27822.48;
                            tmpFc = 39.0;
                            break;
                        case "Fc42":
                            tmpYoungRatio = 28518.33;
                            tmpFc = 42.0;
                            break;
                        case "Fc45":
                            tmpYoungRatio = 29181.78;
                            tmpFc = 45.0;
                            break;
                        case "Fc48":
                            tmpYoungRatio = 29816.37;
                            tmpFc = 48.0;
                            break;
                        case "Fc51":
                            tmpYoungRatio = 31733.49;
                            tmpFc = 51.0;
                            break;
                        case "Fc54":
                            tmpYoungRatio = 32343.89;
                            tmpFc = 54.0;
                            break;
                        case "Fc57":
                            tmpYoungRatio = 32932.09;
                            tmpFc = 57.0;
                            break;
                        case "Fc60":
                            tmpYoungRatio = 33500.0;
                            tmpFc = 60.0;
                            break;
                    }

                    tmpPoisson = 0.2;
                    tmpRho = 24.0;
                    tmpType = MaterialType.Concrete;
                }
                else if (MaterialType.IsUser(data.MaterialList[i].type))
                {
                    // Values are parsed with the invariant culture, so decimals need a point; text
                    // that does not parse throws a FormatException and ends the solve. Slots 2 and
                    // 4 are not read here.
                    tmpYoungRatio = Double.Parse(data.MaterialList[i].p[0], CultureInfo.InvariantCulture);
                    tmpPoisson = Double.Parse(data.MaterialList[i].p[1], CultureInfo.InvariantCulture);
                    tmpRho = Double.Parse(data.MaterialList[i].p[3], CultureInfo.InvariantCulture);
                    tmpType = MaterialType.User;
                    tmpFc = Double.Parse(data.MaterialList[i].p[5], CultureInfo.InvariantCulture);
                    tmpFt = Double.Parse(data.MaterialList[i].p[6], CultureInfo.InvariantCulture);
                    tmpFb = Double.Parse(data.MaterialList[i].p[7], CultureInfo.InvariantCulture);
                    tmpFs = Double.Parse(data.MaterialList[i].p[8], CultureInfo.InvariantCulture);
                }

                // Materials are appended in list order; mat_no below stores the material's No and
                // other code reads materials[mat_no - 1].
                data.materials.Add(new DATA.Material(data.MaterialList[i].no, data.MaterialList[i].name, tmpYoungRatio, tmpPoisson, tmpRho, tmpType, tmpFc, tmpFt, tmpFs, tmpFb));
            }

            for (i = 0; i < data.nElement; i++)
            {
                // mat_no stays -1 without a name match, which RaiseSectionMaterialErrorMessages
                // turns into an error before stiffness is built; duplicate names resolve to the
                // last match.
                data.elements[i].mat_no = -1;

                for (j = 0; j < data.nMaterial; j++)
                {
                    // 部材Noと部材に割り当てられているマテリアル名が一致するものを対応づける
                    if (data.elements[i].Mat == data.materials[j].Name)
                    {
                        data.elements[i].mat_no = data.materials[j].No;
                    }
                }
            }
        }

        /// <summary>
        /// Builds each element's local and global stiffness and adds it to the skyline vector tks.
        /// For every element it derives axial, torsion and two bending stiffnesses from E, G, A,
        /// Ix, Iy and K, works out end-joint factors from JointYI to JointZJ, then calls Make_t,
        /// Make_ekeR3 and Add_tks in that order, since each reads what the previous one appended.
        /// It needs SetIndex done so dIndex and SkylineIndex are ready.
        /// </summary>
        public void Make_tke()
        {
            {
                int i, j;
                int tmp_j = 0;

                for (tmp_j = 0; tmp_j < data.nElement; tmp_j++)
                {
                    double tmp_EA, tmp_EIy, tmp_EIz, tmp_GK, tmp_Gs;
                    double tmp_dx, tmp_dy, tmp_dz;
                    double tmp_L2, tmp_L1, tmp_dZX, tmp_Cx1, tmp_Cx2, tmp_Sx;
                    double jyri, jyrj, jzri, jzrj;

                    double RotateAxis = data.elements[tmp_j].RotateAxis;
                    i = data.elements[tmp_j].I;
                    j = data.elements[tmp_j].J;

                    // Element vector in solver units; node coordinates are multiplied by
                    // dimension, so nodes 3.0 apart become 3000 apart.
                    tmp_dx = (data.nodes[j].X - data.nodes[i].X) * dimension;
                    tmp_dy = (data.nodes[j].Y - data.nodes[i].Y) * dimension;
                    tmp_dz = (data.nodes[j].Z - data.nodes[i].Z) * dimension;

                    // tmp_L1 is the element length and tmp_Cx1 its plan projection; tmp_L2 is
                    // reused below to hold the section area once the squared length is no longer
                    // needed.
                    tmp_L2 = (tmp_dx * tmp_dx) + (tmp_dy * tmp_dy) + (tmp_dz * tmp_dz);
                    tmp_L1 = Math.Sqrt(tmp_L2);
                    tmp_dZX = (tmp_dx * tmp_dx) + (tmp_dy * tmp_dy);
                    tmp_Cx1 = Math.Sqrt(tmp_dZX);

                    // 材料と断面のいずれかがインポートされていない、未定義である時は正しく計算できないので強制的に設定しておく、K_memberが0に近い値の固有ベクトルが作られるSkyline法を採用していると剛性方程式を正しく
                    // 解けないので値が小さい値が生じるが剛性ゼロにはならないように念のため0の近い値を格納する
                    if (data.elements[tmp_j].mat_no != -1)
                    {
                        // E goes into tmp_EA and G is derived as E / (2(1 + ν)), so E 200,000 with
                        // ν 0.3 gives G ≈ 76,923.
                        tmp_EA = data.materials[data.elements[tmp_j].mat_no - 1].YoungRatio;
                        tmp_Gs = tmp_EA / (2.0 * (1.0 + data.materials[data.elements[tmp_j].mat_no - 1].Poisson));
                    }
                    else
                    {
                        // Unit values are used when mat_no is -1 so the products below stay
                        // finite.
                        tmp_EA = 1;
                        tmp_Gs = 1;
                    }

                    if (data.elements[tmp_j].sec_no != -1)
                    {
                        // From here tmp_L2 is the area A; EIy uses the section's Ix and EIz its
                        // Iy, following the axis naming noted in SetSection.
                        tmp_L2 = data.sections[data.elements[tmp_j].sec_no - 1].A;
                        tmp_EIy = tmp_EA * data.sections[data.elements[tmp_j].sec_no - 1].Ix;
                        tmp_EIz = tmp_EA * data.sections[data.elements[tmp_j].sec_no - 1].Iy;
                        tmp_GK = data.sections[data.elements[tmp_j].sec_no - 1].K;
                    }
                    else
                    {
                        tmp_L2 = 1;
                        tmp_EIy = 1;
                        tmp_EIz = 1;
                        tmp_GK = 1;
                    }

                    // EIy and EIz are stored on the element because SetCMQ, which runs after this
                    // method, builds fixed-end terms from them.
                    data.elements[tmp_j].EIy = tmp_EIy;
                    data.elements[tmp_j].EIz = tmp_EIz;

                    // After these lines tmp_EA is E·A, tmp_Gs is G·A and tmp_GK is G·K; tmp_Cx2
                    // and tmp_Sx are the plan and vertical direction cosines.
                    tmp_EA = tmp_EA * tmp_L2;
                    tmp_Cx2 = tmp_Cx1 / tmp_L1;
                    tmp_Sx = tmp_dz / tmp_L1;

                    tmp_GK = tmp_Gs * tmp_GK;
                    tmp_Gs = tmp_Gs * tmp_L2;

                    // 材料力学と剛接骨組構造解析 を参考にパラメータ設定とそれに基づいて接点の変形を取得するための
                    // ベクトル


                    // 剛域長さ[m] 剛域長さ0の時は藤本・武藤の方法(分配率考慮)の1を入れる, 0~1の間は剛域長さを直接入力

                    if (data.elements[tmp_j].JointYI == 1)
                    {
                        // Each end's joint value has three meanings: exactly 1 is rigid (factor 1,
                        // stiffness 4EI/L); above 1 is a rotational spring scaled by dimension²
                        // (500 becomes 5e8) and passed on as stiffness; 0 up to below 1 is the
                        // factor itself, with kyi = v/(1 - v)·4EI/L, so 0.5 gives 4EI/L and 0
                        // gives 0.
                        jyri = 1;
                        data.elements[tmp_j].kyi = 4.0 * tmp_EIy / tmp_L1;
                    }
                    else if (data.elements[tmp_j].JointYI > 1)
                    {
                        // お互いaxisがmまで計算されているためymをmmになっていないといけない
                        jyri = data.elements[tmp_j].JointYI * dimension * dimension;
                        data.elements[tmp_j].kyi = jyri;
                    }
                    else
                    {
                        jyri = data.elements[tmp_j].JointYI;
                        data.elements[tmp_j].kyi = data.elements[tmp_j].JointYI / (1 - data.elements[tmp_j].JointYI) * 4.0 * tmp_EIy / tmp_L1;
                    }


                    // End J and the two z-direction ends below repeat the same three-way rule, the
                    // z pair using EIz.
                    if (data.elements[tmp_j].JointYJ == 1)
                    {
                        jyrj = 1;
                        data.elements[tmp_j].kyj = 4.0 * tmp_EIy / tmp_L1;
                    }
                    else if (data.elements[tmp_j].JointYJ > 1)
                    {
                        // お互いaxisがmまで計算されているためymをmmになっていないといけない
                        jyrj = data.elements[tmp_j].JointYJ * dimension * dimension;
                        data.elements[tmp_j].kyj = jyrj;
                    }
                    else {
                        jyrj = data.elements[tmp_j].JointYJ;
                        data.elements[tmp_j].kyj = data.elements[tmp_j].JointYJ / (1 - data.elements[tmp_j].JointYJ) * 4.0 * tmp_EIy / tmp_L1;
                    }


                    if (data.elements[tmp_j].JointZI == 1)
                    {
                        jzri = 1;
                        data.elements[tmp_j].kzi = 4.0 * tmp_EIz / tmp_L1;
                    }
                    else if (data.elements[tmp_j].JointZI > 1)
                    {
                        // お互いaxisがmまで計算されているためymをmmになっていないといけない
                        jzri = data.elements[tmp_j].JointZI * dimension * dimension;
                        data.elements[tmp_j].kzi = jzri;
                    }
                    else
                    {
                        jzri = data.elements[tmp_j].JointZI;
                        data.elements[tmp_j].kzi = data.elements[tmp_j].JointZI / (1 - data.elements[tmp_j].JointZI) * 4.0 * tmp_EIz / tmp_L1;
                    }


                    if (data.elements[tmp_j].JointZJ == 1)
                    {
                        jzrj = 1;
                        data.elements[tmp_j].kzj = 4.0 * tmp_EIz / tmp_L1;
                    }
                    else if (data.elements[tmp_j].JointZJ > 1)
                    {
                        // お互いaxisがmまで計算されているためymをmmになっていないといけない
                        jzrj = data.elements[tmp_j].JointZJ * dimension * dimension;
                        data.elements[tmp_j].kzj = jzrj;
                    }
                    else
                    {
                        jzrj = data.elements[tmp_j].JointZJ;
                        data.elements[tmp_j].kzj = data.elements[tmp_j].JointZJ / (1 - data.elements[tmp_j].JointZJ) * 4.0 * tmp_EIz / tmp_L1;
                    }

                    //パラメータ設定
                    Make_t(tmp_dx, tmp_dy, tmp_dz, tmp_L1, tmp_Cx1, tmp_Cx2, tmp_Sx, tmp_j);
                    // Make_t appends T, Make_ekeR3 appends eke_local and eke, and Add_tks reads
                    // eke[tmp_j]; list position equals element position only because SolveInstance
                    // emptied the lists first.
                    Make_ekeR3(tmp_EA, tmp_EIy, tmp_EIz, tmp_Gs, tmp_GK, jyri, jyrj, jzri, jzrj, tmp_j, tmp_L1);
                    Add_tks(i, j, tmp_j);
                }
            }
        }

        // 部材座標系から全体座標系への回転させるための座標変換行列をTに格納する
        private void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l)
        {
            double theta;
            Matrix t1 = new Matrix(3, 3);
            Matrix t2 = new Matrix(3, 3);
            Matrix tFull = new Matrix(12, 12);

            theta = Math.Acos(-1);

            tFull[0, 0] = data.Tcompo[l][0, 0];
            tFull[0, 1] = data.Tcompo[l][0, 1];
            tFull[0, 2] = data.Tcompo[l][0, 2];
            tFull[1, 0] = data.Tcompo[l][1, 0];
            tFull[1, 1] = data.Tcompo[l][1, 1];
            tFull[1, 2] = data.Tcompo[l][1, 2];
            tFull[2, 0] = data.Tcompo[l][2, 0];
            tFull[2, 1] = data.Tcompo[l][2, 1];
            tFull[2, 2] = data.Tcompo[l][2, 2];

            tFull[3, 3] = data.Tcompo[l][0, 0];
            tFull[3, 4] = data.Tcompo[l][0, 1];
            tFull[3, 5] = data.Tcompo[l][0, 2];
            tFull[4, 3] = data.Tcompo[l][1, 0];
            tFull[4, 4] = data.Tcompo[l][1, 1];
            tFull[4, 5] = data.Tcompo[l][1, 2];
            tFull[5, 3] = data.Tcompo[l][2, 0];
            tFull[5, 4] = data.Tcompo[l][2, 1];
            tFull[5, 5] = data.Tcompo[l][2, 2];

            tFull[6, 6] = data.Tcompo[l][0, 0];
            tFull[6, 7] = data.Tcompo[l][0, 1];
            tFull[6, 8] = data.Tcompo[l][0, 2];
            tFull[7, 6] = data.Tcompo[l][1, 0];
            tFull[7, 7] = data.Tcompo[l][1, 1];
            tFull[7, 8] = data.Tcompo[l][1, 2];
            tFull[8, 6] = data.Tcompo[l][2, 0];
            tFull[8, 7] = data.Tcompo[l][2, 1];
            tFull[8, 8] = data.Tcompo[l][2, 2];

            tFull[9, 9] = data.Tcompo[l][0, 0];
            tFull[9, 10] = data.Tcompo[l][0, 1];
            tFull[9, 11] = data.Tcompo[l][0, 2];
            tFull[10, 9] = data.Tcompo[l][1, 0];
            tFull[10, 10] = data.Tcompo[l][1, 1];
            tFull[10, 11] = data.Tcompo[l][1, 2];
            tFull[11, 9] = data.Tcompo[l][2, 0];
            tFull[11, 10] = data.Tcompo[l][2, 1];
            tFull[11, 11] = data.Tcompo[l][2, 2];



            data.T.Add(tFull);
        }

        // RAHMEN 斜めはりの剛性を算出する
        private void Make_ekeR3(double ea, double eiy, double eiz, double ga, double gk,
                              double kyri, double kyrj, double kzri, double kzrj, int l, double length)
        {
            // スパンに対する剛性定義の変数　1次元を計算するのみで良い
            double k1, k2, k3, k4;

            // 12x12行列を仮置きして計算
            Matrix k_member_part = new Matrix(5, 5);
            // Builds the 12×12 local stiffness of a beam whose end rotations may be semi-rigid,
            // then rotates it to global axes. Local order is ux, uy, uz, rx, ry, rz at end I, then
            // the same at end J; bending in the local xy plane (rows 1, 5, 7, 11) uses EIz with
            // factors C3 and C4, and bending in the xz plane (rows 2, 4, 8, 10) uses EIy with C1
            // and C2.
            Matrix k_memberRigid_part = new Matrix(5, 10);
            Matrix k_memberAllana_part = new Matrix(10, 10);
            Matrix k_memberRigid = new Matrix(12, 12);
            Matrix k_member = new Matrix(12, 12);

            // k1 and k2 are axial EA/L and torsional GK/L; k3 and k4 are EI/L, used only to turn a
            // spring stiffness into a fixity factor.
            k1 = ea / length;
            k2 = gk / length;
            k3 = eiy / length;
            k4 = eiz / length;

            // Each n is the ratio of an end spring stiffness to the member's own 4EI/L.
            double n1 = kyri / (k3 * 4.0);
            double n2 = kyrj / (k3 * 4.0);

            double n3 = kzri / (k4 * 4.0);
            double n4 = kzrj / (k4 * 4.0);

            double C1, C2, C3, C4;
            // A value from 0 to 1 is already a fixity factor; a larger one is a spring and becomes
            // n/(1 + n), so a spring equal to 4EI/L gives n = 1 and C = 0.5, and a very stiff
            // spring approaches 1.
            if(kyri >= 0 && kyri <= 1)
            {
                C1 = kyri;
            }
            else
            {
                C1 = n1 / (1 + n1);
            }

            if(kyrj >= 0 && kyrj <= 1)
            {
                C2 = kyrj;
            }
            else
            {
                C2 = n2 / (1 + n2);
            }

            if (kzri >= 0 && kzri <= 1)
            {
                C3 = kzri;
            }
            else
            {
                C3 = n3 / (1 + n3);
            }

            if (kzrj >= 0 && kzrj <= 1)
            {
                C4 = kzrj;
            }
            else
            {
                C4 = n4 / (1 + n4);
            }

            // With C3 = C4 = 1, w1 = 4 and the terms reduce to 12EI/L³, 6EI/L², 4EI/L and 2EI/L;
            // with C3 = 0 and C4 = 1, w1 is again 4 and w2, w3, w4, w8, w11 become 3EI/L³, 0, 0,
            // 3EI/L² and 3EI/L, the pinned-fixed beam.
            double w1 = 3 + C3 + C4 - C3 * C4;
            double w2 = 12 * eiz / (Math.Pow(length, 3)) * (C3 + C4 + 2.0 * C3 * C4) / w1;
            double w3 = 6 * eiz / (Math.Pow(length, 2)) * (2.0 * C3 * (C4 + 1) / w1);
            double w4 = 4 * eiz / length * C3 * (C4 + 3) / w1;
            double w5 = -w2;
            double w6 = -w3;
            double w7 = w2;
            double w8 = 6 * eiz / (Math.Pow(length, 2)) * (2.0 * C4 * (C3 + 1) / w1);
            double w9 = 2 * eiz / length * (4 * C3 * C4 / w1);
            double w10 = -w8;
            double w11 = 4 * eiz / length * (C4 * (C3 + 3) / w1);

            // The xz-plane set mirrors the xy one with EIy, C1 and C2, but its rotation coupling
            // terms w14 and w19 carry the opposite sign, the usual convention when uz pairs with
            // ry.
            double w12 = 3 + C1 + C2 - C1 * C2;
            double w13 = 12 * eiy / (Math.Pow(length, 3)) * (C1 + C2 + 2.0 * C1 * C2) / w12;
            double w14 = -6 * eiy / (Math.Pow(length, 2)) * (2.0 * C1 * (C2 + 1) / w12);
            double w15 = 4 * eiy / length * C1 * (C2 + 3) / w12;
            double w16 = -w13;
            double w17 = -w14;
            double w18 = w13;
            double w19 = -6 * eiy / (Math.Pow(length, 2)) * (2.0 * C2 * (C1 + 1) / w12);
            double w20 = 2 * eiy / length * (4 * C1 * C2 / w12);
            double w21 = -w19;
            double w22 = 4 * eiy / length * (C2 * (C1 + 3) / w12);


            // The lower limit value established for the calculation to work
            double eps = 0.000001;

            // Any term smaller in magnitude than the floor is replaced by +1e-6, so a pinned end
            // keeps a tiny positive stiffness instead of an exact zero.
            if (k2 < eps)
            {
                k2 = eps;
            }
            if (Math.Abs(w2) < eps)
            {
                w2 = eps;
            }
            if (Math.Abs(w3) < eps)
            {
                w3 = eps;
            }
            if (Math.Abs(w4) < eps)
            {
                w4 = eps;
            }
            if (Math.Abs(w8) < eps)
            {
                w8 = eps;
            }
            if (Math.Abs(w9) < eps)
            {
                w9 = eps;
            }
            if (Math.Abs(w11) < eps)
            {
                w11 = eps;
            }
            if (Math.Abs(w13) < eps)
            {
                w13 = eps;
            }
            if (Math.Abs(w14) < eps)
            {
                w14 = eps;
            }
            if (Math.Abs(w15) < eps)
            {
                w15 = eps;
            }
            if (Math.Abs(w19) < eps)
            {
                w19 = eps;
            }
            if (Math.Abs(w20) < eps)
            {
                w20 = eps;
            }
            if (Math.Abs(w22) < eps)
            {
                w22 = eps;
            }

            // Axial terms link ux at both ends (0 and 6) and torsion links rx (3 and 9), each as
            // +k on the diagonal and -k across.
            k_memberRigid[0, 0] = k1;
            k_memberRigid[0, 6] = -k1;
            k_memberRigid[6, 0] = -k1;
            k_memberRigid[6, 6] = k1;

            k_memberRigid[3, 3] = k2;
            k_memberRigid[3, 9] = -k2;
            k_memberRigid[9, 3] = -k2;
            k_memberRigid[9, 9] = k2;

            // The xy bending block is placed symmetrically; a symmetric matrix is what lets
            // Add_tks store only the lower triangle.
            k_memberRigid[1, 1] = w2;
            k_memberRigid[1, 5] = w3;
            k_memberRigid[1, 7] = -w2;
            k_memberRigid[1, 11] = w8;
            k_memberRigid[5, 1] = w3;
            k_memberRigid[5, 5] = w4;
            k_memberRigid[5, 7] = -w3;
            k_memberRigid[5, 11] = w9;
            k_memberRigid[7, 1] = -w2;
            k_memberRigid[7, 5] = -w3;
            k_memberRigid[7, 7] = w2;
            k_memberRigid[7, 11] = -w8;
            k_memberRigid[11, 1] = w8;
            k_memberRigid[11, 5] = w9;
            k_memberRigid[11, 7] = -w8;
            k_memberRigid[11, 11] = w11;

            // The xz bending block follows the same symmetric pattern with its own terms.
            k_memberRigid[2, 2] = w13;
            k_memberRigid[2, 4] = w14;
            k_memberRigid[2, 8] = -w13;
            k_memberRigid[2, 10] = w19;
            k_memberRigid[4, 2] = w14;
            k_memberRigid[4, 4] = w15;
            k_memberRigid[4, 8] = -w14;
            k_memberRigid[4, 10] = w20;
            k_memberRigid[8, 2] = -w13;
            k_memberRigid[8, 4] = -w14;
            k_memberRigid[8, 8] = w13;
            k_memberRigid[8, 10] = -w19;
            k_memberRigid[10, 2] = w19;
            k_memberRigid[10, 4] = w20;
            k_memberRigid[10, 10] = w22;
            k_memberRigid[10, 8] = -w19;

            // 部材剛性を算出する
            k_member = data.T[l].Trans() * k_memberRigid * data.T[l];

            // The local matrix is kept for Stress, which multiplies it by local end displacements;
            // the rotated one in eke feeds assembly.
            data.eke_local.Add(k_memberRigid);

            // 実際に部材剛性に座標変換行列を反映させた部材剛性を代入する。
            data.eke.Add(k_member);
        }


        /// <summary>
        /// Dense counterpart of Add_tks: adds element l into data.tk at raw freedom numbers 6·node
        /// + component, restrained ones included, with no equation renumbering.
        /// </summary>
        private void Add_tk(int ni, int nj, int l)
        {
            int i, j;
            // node番号と部材剛性の割り当
            int[] index = new int[12];

            index[0] = 6 * ni + 0;
            index[1] = 6 * ni + 1;
            index[2] = 6 * ni + 2;
            index[3] = 6 * ni + 3;
            index[4] = 6 * ni + 4;
            index[5] = 6 * ni + 5;
            index[6] = 6 * nj + 0;
            index[7] = 6 * nj + 1;
            index[8] = 6 * nj + 2;
            index[9] = 6 * nj + 3;
            index[10] = 6 * nj + 4;
            index[11] = 6 * nj + 5;

            for (i = 0; i < 12; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    data.tk[index[i], index[j]] = data.tk[index[i], index[j]] + data.eke[l][i, j];
                }
            }
        }

        /// <summary>
        /// Adds element l's global stiffness into the skyline vector and records the rows of
        /// restrained freedoms for ReactionForce. k holds equation numbers (-1 when restrained) and
        /// index the raw freedom numbers, both in the element's 12-slot order.
        /// </summary>
        private void Add_tks(int ni, int nj, int l)
        {
            int i, j, jS;
            int[] k = new int[12];
            int[] index = new int[12];

            k[0] = data.dIndex[ni * 6 + 0];
            k[1] = data.dIndex[ni * 6 + 1];
            k[2] = data.dIndex[ni * 6 + 2];
            k[3] = data.dIndex[ni * 6 + 3];
            k[4] = data.dIndex[ni * 6 + 4];
            k[5] = data.dIndex[ni * 6 + 5];
            k[6] = data.dIndex[nj * 6 + 0];
            k[7] = data.dIndex[nj * 6 + 1];
            k[8] = data.dIndex[nj * 6 + 2];
            k[9] = data.dIndex[nj * 6 + 3];
            k[10] = data.dIndex[nj * 6 + 4];
            k[11] = data.dIndex[nj * 6 + 5];

            index[0] = ni * 6 + 0;
            index[1] = ni * 6 + 1;
            index[2] = ni * 6 + 2;
            index[3] = ni * 6 + 3;
            index[4] = ni * 6 + 4;
            index[5] = ni * 6 + 5;
            index[6] = nj * 6 + 0;
            index[7] = nj * 6 + 1;
            index[8] = nj * 6 + 2;
            index[9] = nj * 6 + 3;
            index[10] = nj * 6 + 4;
            index[11] = nj * 6 + 5;

            for (i = 0; i < 12; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    int tmp_ik = k[i];
                    int tmp_jk = k[j];
                    double tmp_tkL = data.eke[l][i, j];

                    // Only the lower triangle of free freedoms is stored: entry (row, col) with
                    // row ≥ col sits at SkylineIndex[row] - row + col, so with diagonals at 0, 2
                    // and 5 entry (2, 1) goes to 4 and (2, 0) to 3. The heights from SetIndex keep
                    // col inside the stored part of the row.
                    if (tmp_ik >= tmp_jk && tmp_ik != -1 && tmp_jk != -1)
                    {
                        jS = data.SkylineIndex[tmp_ik] - tmp_ik + tmp_jk;
                        data.tks[jS] += tmp_tkL;
                    }

                    // A row of a restrained freedom is kept separately as (raw column freedom,
                    // stiffness) pairs, which ReactionForce multiplies by the solved
                    // displacements.
                    if (tmp_ik == -1 && tmp_tkL != 0)
                    {
                        // IndexOfFixDegree is sorted and lists every restrained freedom, so the
                        // position found here selects that freedom's list pair.
                        int tmp_IndexOfFix = IndexOfFixDegree.IndexOf(index[i]);
                        var tmp_StiffnessIndexList = StiffnessIndexOnFix[tmp_IndexOfFix];
                        if (tmp_StiffnessIndexList.Contains(index[j]))
                        {
                            StiffnessValuesOnFix[tmp_IndexOfFix][tmp_StiffnessIndexList.IndexOf(index[j])] += (double)tmp_tkL;
                        }
                        else
                        {
                            int k2;
                            // New columns are inserted before the first larger one, keeping each
                            // index list ascending; an existing column accumulates instead, so
                            // elements sharing a node sum their stiffness.
                            for (k2 = 0; k2 < tmp_StiffnessIndexList.Count; k2++)
                            {
                                if (index[j] < tmp_StiffnessIndexList[k2])
                                {
                                    StiffnessIndexOnFix[tmp_IndexOfFix].Insert(k2, index[j]);
                                    StiffnessValuesOnFix[tmp_IndexOfFix].Insert(k2, tmp_tkL);
                                    break;
                                }
                            }
                            // Reaching the end of the loop means the column is larger than every
                            // stored one, so it is appended.
                            if (k2 == tmp_StiffnessIndexList.Count)
                            {
                                StiffnessIndexOnFix[tmp_IndexOfFix].Add(index[j]);
                                StiffnessValuesOnFix[tmp_IndexOfFix].Add((double)tmp_tkL);
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Imposes a zero displacement on freedom k of the dense system: row and column k are
        /// zeroed, the diagonal set to 1 and the load to 0, so the solution at k comes out 0 and
        /// the other equations no longer see that column.
        /// </summary>
        private void FixerSet(int k)
        {
            int i = 0;

            for (i = 0; i < data.nFreedom; i++)
            {
                data.tk[k, i] = 0.0;
                data.tk[i, k] = 0.0;
            }

            data.tk[k, k] = 1.0;
            data.tf[k] = 0.0;
        }

        // 変位算出ソルバー
        private void Solver()
        {
            // Managed skyline solve of tks · tu = tf over the nFreedomD free equations, using the
            // height and diagonal-position arrays from SetIndex.
            data.tu = Matrix.Skyline(data.tks, data.tf, data.nFreedomD, ref data.SkylineIndex, ref data.SkylineHeight);
        }

        // 変位算出ソルバー
        private void SolverCPlus()
        {
            // Same solve done by EELCppSolver.SkyLine: the packed matrix, load vector and both
            // skyline arrays are copied into CoTaskMem buffers, the routine returns a pointer to
            // nFreedomD doubles, and those are copied into tu. The four input buffers are freed
            // only after the result has been copied out.
            int size1 = data.tks.vec.Count();
            int COPYSIZE1 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(double)) * size1;

            var p1 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(COPYSIZE1);
            System.Runtime.InteropServices.Marshal.Copy(data.tks.vec, 0, p1, size1);

            int size2 = data.tf.vec.Count();
            int COPYSIZE2 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(double)) * size2;

            var p2 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(COPYSIZE2);
            System.Runtime.InteropServices.Marshal.Copy(data.tf.vec, 0, p2, size2);

            int size3 = data.SkylineIndex.Count();
            int COPYSIZE3 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(double)) * size3;

            var p3 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(COPYSIZE3);
            System.Runtime.InteropServices.Marshal.Copy(data.SkylineIndex, 0, p3, size3);

            int size4 = data.SkylineHeight.Count();
            int COPYSIZE4 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(double)) * size4;
            var p4 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(COPYSIZE4);
            System.Runtime.InteropServices.Marshal.Copy(data.SkylineHeight, 0, p4, size4);

            // Each buffer goes with its element count, and nFreedomD gives the routine the system
            // size.
            var p5 = EELCppSolver.SkyLine(
                p1, size1,
                p2, size2,
                p3, size3,
                p4, size4, data.nFreedomD);

            double[] doubleArray = new double[data.nFreedomD];

            // Exactly nFreedomD values are read back, one per free equation, in equation-number
            // order.
            System.Runtime.InteropServices.Marshal.Copy(p5, doubleArray, 0, doubleArray.Length);
            data.tu.vec = doubleArray;

            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p1);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p2);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p3);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p4);
        }



        /// <summary>
        /// Computes six reaction components for each boundary record as the restrained row of
        /// stiffness times the solved free displacements, minus any load applied directly on that
        /// freedom, then converts to output units. It uses the lists Add_tks filled, so it must run
        /// after assembly and the solve.
        /// </summary>
        public void ReactionForce()
        {
            int i, j;
            int tmp_k;
            int dof = data.nFreedom;
            // Flat result with six slots per boundary record in data.boundaries order; a component
            // not restrained on that record keeps 0.
            double[] Reactions = new double[data.boundaries.Count * 6];
            double[] Fs = new double[dof];

            // Fs collects, per raw freedom, the loads SetLoad kept out of tf because they act on
            // restrained freedoms.
            for (i = 0; i < data.forces.Count; i++)
            {
                tmp_k = data.forces[i].No * 6;

                // 境界条件に寄与する荷重リスト（値が 0とは限らない、境界条件に設定されているところに設定されている荷重がたまたま0だったりするケースはごく稀）から支持としている部位の荷重を抽出する
                // 基本的に値が 0ではない場合に支持部位に置いて荷重値が0ではない場合がありうる
                if (data.dIndex[tmp_k + 0] == -1)
                {
                    Fs[tmp_k + 0] += data.forces[i].X;
                }
                if (data.dIndex[tmp_k + 1] == -1)
                {
                    Fs[tmp_k + 1] += data.forces[i].Y;
                }
                if (data.dIndex[tmp_k + 2] == -1)
                {
                    Fs[tmp_k + 2] += data.forces[i].Z;
                }
                if (data.dIndex[tmp_k + 3] == -1)
                {
                    Fs[tmp_k + 3] += data.forces[i].RX;
                }
                if (data.dIndex[tmp_k + 4] == -1)
                {
                    Fs[tmp_k + 4] += data.forces[i].RY;
                }
                if (data.dIndex[tmp_k + 5] == -1)
                {
                    Fs[tmp_k + 5] += data.forces[i].RZ;
                }
            }

            // 反力を正負逆にして出力する。また、単位を考慮して変位として格納する
            for (i = 0; i < data.boundaries.Count; i++)
            {
                for (j = 0; j < 6; j++)
                {
                    tmp_k = data.boundaries[i].No * 6 + j;

                    if (data.dIndex[tmp_k] == -1)
                    {
                        // Restrained columns add nothing because their displacement is zero, so
                        // only entries whose column is free are multiplied in.
                        var tmpIndex = IndexOfFixDegree.IndexOf(tmp_k);
                        for (int k = 0; k < StiffnessIndexOnFix[tmpIndex].Count; k++)
                        {
                            if (data.dIndex[StiffnessIndexOnFix[tmpIndex][k]] != -1)
                            {
                                Reactions[i * 6 + j] += StiffnessValuesOnFix[tmpIndex][k] * data.tu[data.dIndex[StiffnessIndexOnFix[tmpIndex][k]]];
                            }
                        }
                        // A row holding 500 against a free freedom displaced 2 gives 1000; a load
                        // of 200 applied on the support leaves 800, reported as 0.8 after division
                        // by dimension.
                        Reactions[i * 6 + j] -= Fs[tmp_k];
                    }
                }
                //　座標がmで出力されているが単位を変換する
                for (int l = 0; l < 6; l++)
                {
                    // Forces divide by dimension and moments by dimension², so 3,000,000 in solver
                    // units becomes 3.
                    if( l < 3)
                    {
                        Reactions[i * 6 + l] = Reactions[i * 6 + l] / dimension;
                    }
                    else
                    {
                        Reactions[i * 6 + l] = Reactions[i * 6 + l] / (dimension * dimension);
                    }
                }
            }

            // The same array is kept on the component for drawing and export and on data for
            // downstream components.
            ReactionForces = Reactions;
            data.reactionForces = Reactions;
        }

        /// <summary>
        /// Builds one branch per boundary record (path i) holding the support point followed by FX,
        /// FY, FZ, RX, RY and RZ, read from ReactionForces at 6i + component. Node coordinates are
        /// used as stored, without dimension scaling.
        /// </summary>
        private DataTree<GH_ObjectWrapper> GetReactionForceInfo()
        {
            List<DATA.Node> nodes = new List<DATA.Node>(data.nodes);
            List<DATA.Boundary> boundaries = new List<DATA.Boundary>(data.boundaries);
            List<double> reactions = new List<double>(ReactionForces);

            DataTree<GH_ObjectWrapper> outputs = new DataTree<GH_ObjectWrapper>();
            for (int i = 0; i < boundaries.Count; i++)
            {
                var node = nodes[boundaries[i].No];
                Point3d pt = new Point3d(node.X, node.Y, node.Z);

                outputs.AddRange(new List<GH_ObjectWrapper>() {
                    new GH_ObjectWrapper(new GH_Point(pt)),
                    new GH_ObjectWrapper(new GH_Number(reactions[6 * i + 0])),
                    new GH_ObjectWrapper(new GH_Number(reactions[6 * i + 1])),
                    new GH_ObjectWrapper(new GH_Number(reactions[6 * i + 2])),
                    new GH_ObjectWrapper(new GH_Number(reactions[6 * i + 3])),
                    new GH_ObjectWrapper(new GH_Number(reactions[6 * i + 4])),
                    new GH_ObjectWrapper(new GH_Number(reactions[6 * i + 5])),
                }, new GH_Path(i));
            }

            return outputs;
        }

        // 各部材の有する応力度を計算する
        private void Stress()
        {
            // Recovers end forces for every element: gathers its 12 global displacements, rotates
            // them with T into element axes and multiplies by the local stiffness. The raw values
            // and the element's CMQ list go to BeamStress, whose N, Qy, Qz, Mx, My and Mz
            // ExportDataGrid later reads.
            int i, j;
            int ti, tj;
            Matrix u = new Matrix(12, 1);

            for (i = 0; i < data.nElement; i++)
            {
                var tmpElements = data.elements[i];
                // A fresh matrix per element matters because the object is stored in
                // displacement_global; reusing one would leave every stored entry holding the last
                // element's values.
                u = new Matrix(12, 1);
                ti = tmpElements.I;
                tj = tmpElements.J;

                for (j = 0; j < 6; j++)
                {
                    // Restrained components are set to 0 because only free freedoms have entries
                    // in tu.
                    if (data.dIndex[6 * ti + j] != -1)
                    {
                        u[j, 0] = data.tu[data.dIndex[6 * ti + j]];
                    }
                    else
                    {
                        u[j, 0] = 0.0;
                    }

                    if (data.dIndex[6 * tj + j] != -1)
                    {
                        u[6 + j, 0] = data.tu[data.dIndex[6 * tj + j]];
                    }
                    else
                    {
                        u[6 + j, 0] = 0.0;
                    }
                }

                data.displacement_global.Add(u);
                // displacement_global[i] is read right after its Add, which holds only because the
                // list was empty when the loop began.
                data.displacement_local.Add(data.T[i] * data.displacement_global[i]);
                Matrix stress = data.eke_local[i] * data.displacement_local[i];
                tmpElements.Stress = new EEL.Analysis.BeamStress(new double[12].Select((x, d) => stress[d, 0]).ToArray()
                                                                 , tmpElements.CMQ);
            }
        }


        /// <summary>
        /// Builds the displaced geometry and color codes for the displacement views. It first finds
        /// the largest node movement from all three translations, then places nodes using only the
        /// translations the view shows, once at true size and once scaled, and finally splits each
        /// element into 10 segments coded 0 (small) to 6 (large). Paths i·10 to i·10 + 9 belong to
        /// element i, a layout Render and BakeModel depend on.
        /// </summary>
        public void DrawDisplacement()
        {
            // Everything is rebuilt from scratch because UpdateRender calls this again without a
            // new solve.
            result_displacement.Clear();
            result_points.Clear();
            result_points_scaled.Clear();
            result_lines.Clear();
            result_lines_scaled.Clear();
            result_displacement_color.Clear();
            result_displacement_colorTree.Clear();
            result_lines_conta.Clear();
            result_lines_contaTree.Clear();

            Displacement_text.Clear();
            Displacement_text_point.Clear();

            int i, j;
            int k;
            int tmp_n = 10;
            double tmpX, tmpY, tmpZ;
            int run2 = 0;

            Rhino.Geometry.Line tmpLine;

            double TolerangeNo = 0.001;

            bool str_localX_view, str_localY_view, str_localZ_view;

            // A translation axis is on when the selected view includes it, e.g. DXY turns on X and
            // Y; rotations never move the drawing.
            if (DX_view || DXY_view || DXZ_view || DXYZ_view)
            {
                str_localX_view = true;
            }
            else
            {
                str_localX_view = false;
            }

            if (DY_view || DXY_view || DYZ_view || DXYZ_view)
            {
                str_localY_view = true;
            }
            else
            {
                str_localY_view = false;
            }

            if (DZ_view || DXZ_view || DYZ_view || DXYZ_view)
            {
                str_localZ_view = true;
            }
            else
            {
                str_localZ_view = false;
            }

            // First pass: full translation on every axis, used only to find the largest movement.
            for (i = 0; i < data.nNode; i++)
            {
                k = data.nodes[i].No;

                if (data.dIndex[6 * k + 0] != -1)
                {
                    tmpX = data.nodes[i].X + data.tu[data.dIndex[6 * k + 0]];
                }
                else
                {
                    tmpX = data.nodes[i].X;
                }

                if (data.dIndex[6 * k + 1] != -1)
                {
                    tmpY = data.nodes[i].Y + data.tu[data.dIndex[6 * k + 1]];
                }
                else
                {
                    tmpY = data.nodes[i].Y;
                }

                if (data.dIndex[6 * k + 2] != -1)
                {
                    tmpZ = data.nodes[i].Z + data.tu[data.dIndex[6 * k + 2]];
                }
                else
                {
                    tmpZ = data.nodes[i].Z;
                }

                // Coordinates within 0.001 of zero are snapped to 0 after the displacement is
                // added.
                if (Math.Abs(tmpX) < TolerangeNo)
                {
                    tmpX = 0.0;
                }

                if (Math.Abs(tmpY) < TolerangeNo)
                {
                    tmpY = 0.0;
                }

                if (Math.Abs(tmpZ) < TolerangeNo)
                {
                    tmpZ = 0.0;
                }

                result_points.Add(new Point3d(tmpX, tmpY, tmpZ));
            }

            // min starts at 0 and lengths are never negative, so minDisplacement stays 0 and only
            // the maximum shapes the color bands.
            maxDisplacement = 0;
            minDisplacement = 0;

            //計算後の点と計算前の点から変位量の最大・最小を求める
            for (j = 0; j < data.nNode; j++)
            {
                // Distances run between undeformed points and fully displaced ones, before any
                // axis filtering or scaling.
                tmpLine = new Rhino.Geometry.Line(points[j], result_points[j]);

                if (maxDisplacement < tmpLine.Length)
                {
                    maxDisplacement = tmpLine.Length;
                }

                if (minDisplacement > tmpLine.Length)
                {
                    minDisplacement = tmpLine.Length;
                }
            }

            // Second pass rebuilds result_points with only the axes the view shows, so labels and
            // colors follow the selected components.
            result_points.Clear();

            for (i = 0; i < data.nNode; i++)
            {
                k = data.nodes[i].No;

                if (data.dIndex[6 * k + 0] != -1 && str_localX_view == true)
                {
                    tmpX = data.nodes[i].X + data.tu[data.dIndex[6 * k + 0]];
                }
                else
                {
                    tmpX = data.nodes[i].X;
                }

                if (data.dIndex[6 * k + 1] != -1 && str_localY_view == true)
                {
                    tmpY = data.nodes[i].Y + data.tu[data.dIndex[6 * k + 1]];
                }
                else
                {
                    tmpY = data.nodes[i].Y;
                }

                if (data.dIndex[6 * k + 2] != -1 && str_localZ_view == true)
                {

                    tmpZ = data.nodes[i].Z + data.tu[data.dIndex[6 * k + 2]];
                }
                else
                {
                    tmpZ = data.nodes[i].Z;
                }

                if (Math.Abs(tmpX) < TolerangeNo)
                {
                    tmpX = 0.0;
                }

                if (Math.Abs(tmpY) < TolerangeNo)
                {
                    tmpY = 0.0;
                }

                if (Math.Abs(tmpZ) < TolerangeNo)
                {
                    tmpZ = 0.0;
                }

                result_points.Add(new Point3d(tmpX, tmpY, tmpZ));
            }
            double[] tmpValue = new double[6];
            for (i = 0; i < 6; i++)
            {
                // Six thresholds split the range into seven bands; with min 0 they fall at 6/7
                // down to 1/7 of the maximum, so a maximum of 7 gives 6, 5, 4, 3, 2 and 1.
                tmpValue[i] = maxDisplacement + (minDisplacement - maxDisplacement) / 7 * (i + 1);
            }

            //　値が多いほど赤系で少ないほど青系になる

            // autoScaleがチェックされているsliderパラメータ無視でスケール
            double scaleValue;
            // With auto scale the largest displacement is the reference; otherwise the dialog
            // value is.
            if( attributes.Condition.autoScale == true)
            {
                scaleValue = Math.Max(maxDisplacement, minDisplacement);
            }
            else
            {
                scaleValue = attributes.Condition.deformationValueDisplay;
            }

            double ds = 1.0 * (double)(displacement_ratio);
            double com;
            com = (double)0.0f;

            // 0除算はよくないので対応する(AutoScaleがOffで0.0が入力されていると0で除算することが発生する。)
            if(scaleValue != 0.0)
            {
                // com makes a displacement equal to scaleValue appear displacement_ratio long, so
                // a maximum of 7 with ratio 100 multiplies every displacement by 100/7; a zero
                // reference leaves com 0 and draws the undeformed shape.
                com = (double)ds / (double)(scaleValue);
            }

            double tmp_dimX2 = 0, tmp_dimY2 = 0, tmp_dimZ2 = 0;

            for (j = 0; j < data.nNode; j++)
            {
                k = data.nodes[j].No;
                // Third pass places scaled points with the same axis filter, while tmp_dimX2 to
                // tmp_dimZ2 keep the true translations for the text list.
                if (data.dIndex[6 * k + 0] != -1 && str_localX_view == true)
                {
                    tmpX = data.nodes[j].X + com * data.tu[data.dIndex[6 * k + 0]];
                    tmp_dimX2 = data.tu[data.dIndex[6 * k + 0]];
                }
                else
                {
                    tmpX = data.nodes[j].X;
                    tmp_dimX2 = 0.0;
                }

                if (data.dIndex[6 * k + 1] != -1 && str_localY_view == true)
                {
                    tmpY = data.nodes[j].Y + com * data.tu[data.dIndex[6 * k + 1]];
                    tmp_dimY2 = data.tu[data.dIndex[6 * k + 1]];

                }
                else
                {
                    tmpY = data.nodes[j].Y;
                    tmp_dimY2 = 0.0;
                }

                if (data.dIndex[6 * k + 2] != -1 && str_localZ_view == true)
                {
                    tmpZ = data.nodes[j].Z + com * data.tu[data.dIndex[6 * k + 2]];
                    tmp_dimZ2 = data.tu[data.dIndex[6 * k + 2]];

                }
                else
                {
                    tmpZ = data.nodes[j].Z;
                    tmp_dimZ2 = 0.0;
                }

                result_points_scaled.Add(new Point3d(tmpX, tmpY, tmpZ));
                // result_displacement stores the unscaled translations as comma-joined text, one
                // line per node.
                result_displacement.Add(tmp_dimX2.ToString() + "," + tmp_dimY2.ToString() + "," + tmp_dimZ2.ToString());
            }

            for (i = 0; i < data.nElement; i++)
            {
                k = data.elements[i].No;
                int tmp_i = data.elements[i].I;
                int tmp_j = data.elements[i].J;

                result_lines_scaled.Add(new Rhino.Geometry.Line(result_points_scaled[tmp_i], result_points_scaled[tmp_j]));
                result_lines.Add(new Rhino.Geometry.Line(result_points[tmp_i], result_points[tmp_j]));
            }


            Point3d[] pointON = new Point3d[] { };
            Point3d[] points2 = new Point3d[] { };
            Point3d[] points3 = new Point3d[] { };

            for (i = 0; i < data.nElement; i++)
            {
                //要素を分割して各分割線分に色を割り当てる
                var crvON = new LineCurve(lines[i]);
                var crv = new LineCurve(result_lines[i]);
                var crvScaled = new LineCurve(result_lines_scaled[i]);
                // Dividing into 10 gives 11 points; the original, displaced and scaled lines are
                // divided alike, so point j corresponds across all three.
                crvON.DivideByCount(tmp_n, true, out pointON);
                crv.DivideByCount(tmp_n, true, out points2);
                crvScaled.DivideByCount(tmp_n, true, out points3);

                // Segments 1 to 9 end at point j; the tenth segment, ending at point 10, is
                // handled after the loop with the same banding.
                for (j = 1; j < tmp_n; j++)
                {
                    GH_Path path = new GH_Path(i * tmp_n + j - 1);
                    Point3d tmpPt;
                    Rhino.Geometry.Line tmpLine2;
                    double jl2;

                    tmpLine2 = new Rhino.Geometry.Line(pointON[j], points2[j]);
                    jl2 = tmpLine2.Length;

                    // The code comes from the distance between point j on the original and
                    // displaced lines: with thresholds 6, 5, 4, 3, 2, 1, a move of 4.5 gets 4 and
                    // anything above 6 gets 6.
                    if (jl2 > tmpValue[0])
                    {
                        result_displacement_color.Add(6);
                        result_displacement_colorTree.Add(6, path);
                    }
                    else if (jl2 > tmpValue[1] && jl2 <= tmpValue[0])
                    {
                        result_displacement_color.Add(5);
                        result_displacement_colorTree.Add(5, path);
                    }
                    else if (jl2 > tmpValue[2] && jl2 <= tmpValue[1])
                    {
                        result_displacement_color.Add(4);
                        result_displacement_colorTree.Add(4, path);
                    }
                    else if (jl2 > tmpValue[3] && jl2 <= tmpValue[2])
                    {
                        result_displacement_color.Add(3);
                        result_displacement_colorTree.Add(3, path);
                    }
                    else if (jl2 > tmpValue[4] && jl2 <= tmpValue[3])
                    {
                        result_displacement_color.Add(2);
                        result_displacement_colorTree.Add(2, path);
                    }
                    else if (jl2 > tmpValue[5] && jl2 <= tmpValue[4])
                    {
                        result_displacement_color.Add(1);
                        result_displacement_colorTree.Add(1, path);
                    }
                    else if (jl2 <= tmpValue[5])
                    {
                        result_displacement_color.Add(0);
                        result_displacement_colorTree.Add(0, path);
                    }

                    // The drawn segment uses the scaled division points, so it shows the
                    // exaggerated shape while its code reflects the true movement.
                    result_lines_conta.Add(new Rhino.Geometry.Line(tmpPt = points3[j - 1], points3[j])); //result_lines_scaled defo_ratioで倍率をかける
                    result_lines_contaTree.Add(new Rhino.Geometry.Line(tmpPt = points3[j - 1], points3[j]), path);
                }

                // Last segment of element i, on path i·10 + 9.
                GH_Path path2 = new GH_Path(i * tmp_n + tmp_n - 1);
                Point3d tmpPt2;
                Rhino.Geometry.Line tmpLine3;
                double lenC = 0.0;

                tmpLine3 = new Rhino.Geometry.Line(pointON[tmp_n], points2[tmp_n]);
                lenC = tmpLine3.Length;
                if (lenC > tmpValue[0])
                {
                    result_displacement_color.Add(6);
                    result_displacement_colorTree.Add(6, path2);
                }
                else if (lenC > tmpValue[1] && lenC <= tmpValue[0])
                {
                    result_displacement_color.Add(5);
                    result_displacement_colorTree.Add(5, path2);
                }
                else if (lenC > tmpValue[2] && lenC <= tmpValue[1])
                {
                    result_displacement_color.Add(4);
                    result_displacement_colorTree.Add(4, path2);
                }
                else if (lenC > tmpValue[3] && lenC <= tmpValue[2])
                {
                    result_displacement_color.Add(3);
                    result_displacement_colorTree.Add(3, path2);
                }
                else if (lenC > tmpValue[4] && lenC <= tmpValue[3])
                {
                    result_displacement_color.Add(2);
                    result_displacement_colorTree.Add(2, path2);
                }
                else if (lenC > tmpValue[5] && lenC <= tmpValue[4])
                {
                    result_displacement_color.Add(1);
                    result_displacement_colorTree.Add(1, path2);
                }
                else if (lenC <= tmpValue[5])
                {
                    result_displacement_color.Add(0);
                    result_displacement_colorTree.Add(0, path2);
                }

                result_lines_conta.Add(new Rhino.Geometry.Line(tmpPt2 = points3[tmp_n - 1], points3[tmp_n])); //result_lines_scaled defo_ratioで倍率をかける
                result_lines_contaTree.Add(new Rhino.Geometry.Line(tmpPt2 = points3[tmp_n - 1], points3[tmp_n]), path2);
            }

            //　表示文字列に変位量を格納する
            for (run2 = 0; run2 < data.nNode; run2++)
            {
                // Label text is the true displacement length rounded to digitsNumber places,
                // anchored halfway between the original and scaled positions.
                var a = new Rhino.Geometry.Line(points[run2], result_points[run2]);
                var b = new Rhino.Geometry.Line(points[run2], result_points_scaled[run2]);

                string ToS_str = Math.Round(a.Length, digitsNumber) + "mm";
                Displacement_text.Add(ToS_str);
                double fsize = fontSize;

                Point3d mp = (points[run2] + result_points_scaled[run2]) / 2.0;
                Displacement_text_point.Add(mp);
            }
        }


        /// <summary>
        /// Draws reaction arrows and optional values for the components switched on in the view.
        /// Forces are three lines from the support node along the axis, scaled by ratio; moments
        /// are an arc of 1.8π with a two-line head. Under auto scale the largest force and the
        /// largest moment each set their own scale.
        /// </summary>
        public void DrawReactionForce(IGH_PreviewArgs args)
        {
            // Nothing to draw before the first solve, and the Max calls below need at least one
            // value in each list.
            if (ReactionForces.Length == 0) { return; }

            List<double> FX = new List<double>();
            List<double> FY = new List<double>();
            List<double> FZ = new List<double>();
            List<double> RX = new List<double>();
            List<double> RY = new List<double>();
            List<double> RZ = new List<double>();

            // The flat array is split by position mod 6, so FX[i] to RZ[i] belong to boundary
            // record i.
            for (int i = 0; i < ReactionForces.Length; i++)
            {
                int n = i % 6;
                if (n == 0)
                {
                    FX.Add(ReactionForces[i]);
                }
                if (n == 1)
                {
                    FY.Add(ReactionForces[i]);
                }
                if (n == 2)
                {
                    FZ.Add(ReactionForces[i]);
                }
                if (n == 3)
                {
                    RX.Add(ReactionForces[i]);
                }
                if (n == 4)
                {
                    RY.Add(ReactionForces[i]);
                }
                if (n == 5)
                {
                    RZ.Add(ReactionForces[i]);
                }
            }

            double maxFX = FX.Select(x => Math.Abs(x)).Max();
            double maxFY = FY.Select(x => Math.Abs(x)).Max();
            double maxFZ = FZ.Select(x => Math.Abs(x)).Max();
            double maxRX = RX.Select(x => Math.Abs(x)).Max();
            double maxRY = RY.Select(x => Math.Abs(x)).Max();
            double maxRZ = RZ.Select(x => Math.Abs(x)).Max();

            double maxF = (new List<double> { maxFX, maxFY, maxFZ }).Max();
            double maxR = (new List<double> { maxRX, maxRY, maxRZ }).Max();

            double ratio = ReactionForceDisplayRatio;

            // Auto scale divides by the largest absolute force, so that force is drawn
            // ReactionForceDisplayRatio × len1 or len2 long.
            if (attributes.Condition.autoScale == true)
            {
                ratio = ratio / maxF;
            }

            Color color = Color.Purple;
            double fsize = (double)fontSize;
            var viewport = args.Viewport;
            
            //ここで使われるviewはスクリーン座標系である。
            //args.Viewportプロパティを使うとViewの表示機関に応じて、座標系、regionとcameraが定まる
            args.Viewport.GetFrustumFarPlane(out Plane plane);
            
            var len1 = 1.0;
            var len2 = 5.0;
            var len3 = 5.0;
            var len4 = 2.0;

            for (var i = 0; i < data.boundaries.Count; i++)
            {
                Rhino.Geometry.Line line = new Rhino.Geometry.Line();

                Rhino.Geometry.Point3d node = data.points[data.boundaries[i].No];

                if (ReactionForceFX_view && FX[i] != 0.0)
                {
                    // Each line starts at the node with length -value × len × ratio, so the sign
                    // of the reaction decides which way the arrow points; the two short lines form
                    // its head.
                    line = new Rhino.Geometry.Line(node, new Vector3d(0.5, 0, 0.5), -FX[i] * len1 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(node, new Vector3d(0.5, 0, -0.5), -FX[i] * len1 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(node, new Vector3d(1, 0, 0), -FX[i] * len2 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    if (ReactionForceValue_view == true)
                    {
                        // Text height is fontSize divided by the world-to-screen scale at the
                        // arrow tip, keeping the label near fontSize on screen at any zoom.
                        var str = Math.Round(FX[i], 2).ToString() + "kN";
                        plane.Origin = line.To;
                        var scale = 1.0;
                        viewport.GetWorldToScreenScale(line.To, out scale);
                        fsize = fontSize / scale;

                        // テキスト3D情報を作成
                        var text = new Text3d(str, plane, fsize);

                        // 描画
                        args.Display.Draw3dText(text, Color.Black);

                        // オブジェクトの解放
                        text.Dispose();
                    }
                }
                if (ReactionForceFY_view && FY[i] != 0.0)
                {
                    line = new Rhino.Geometry.Line(node, new Vector3d(0, 0.5, 0.5), -FY[i] * len1 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(node, new Vector3d(0, 0.5, -0.5), -FY[i] * len1 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(node, new Vector3d(0, 1, 0), -FY[i] * len2 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    if (ReactionForceValue_view == true)
                    {
                        var str = Math.Round(FY[i], 2).ToString() + "kN";
                        var scale = 1.0;
                        plane.Origin = line.To;
                        viewport.GetWorldToScreenScale(line.To, out scale);
                        fsize = fontSize / scale;

                        // テキスト3D情報を作成
                        var text = new Text3d(str, plane, fsize);

                        // 描画
                        args.Display.Draw3dText(text, Color.Black);

                        // オブジェクトの解放
                        text.Dispose();
                    }

                }
                if (ReactionForceFZ_view && FZ[i] != 0.0)
                {
                    line = new Rhino.Geometry.Line(node, new Vector3d(0.5, 0, 0.5), -FZ[i] * len1 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(node, new Vector3d(-0.5, 0, 0.5), -FZ[i] * len1 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(node, new Vector3d(0, 0, 1), -FZ[i] * len2 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    if (ReactionForceValue_view == true)
                    {
                        var str = Math.Round(FZ[i], 2).ToString() + "kN";
                        var scale = 1.0;
                        plane.Origin = line.To;
                        viewport.GetWorldToScreenScale(line.To, out scale);
                        fsize = fontSize / scale;

                        // テキスト3D情報を作成
                        var text = new Text3d(str, plane, fsize);

                        // 描画
                        args.Display.Draw3dText(text, Color.Black);

                        // オブジェクトの解放
                        text.Dispose();
                    }
                }
            }

            // Moments get their own scale, the display ratio divided by the largest absolute
            // moment.
            if (attributes.Condition.autoScale == true)
            {
                ratio = ReactionForceDisplayRatio / maxR;
            }

            for (var i = 0; i < data.boundaries.Count; i++)
            {
                Rhino.Geometry.Line line = new Rhino.Geometry.Line();

                Rhino.Geometry.Point3d node = data.points[data.boundaries[i].No];


                if (ReactionForceRX_view && RX[i] != 0.0)
                {

                    // Each moment arc lies on a plane just off the node, sweeping 1.8π with the
                    // sign of the moment; the two lines at its start form the head.
                    var point = new Point3d(-0.5, 0, 0) + node;
                    var plane2 = new Plane(point, -Vector3d.YAxis, Vector3d.ZAxis);
                    var arc = new Arc(plane2, len3 * ratio, Math.Sign(RX[i]) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, color, 2);

                    line = new Rhino.Geometry.Line(point + new Point3d(0, -len3 * ratio, 0), new Vector3d(0, 0.5, 0.5), Math.Sign(RX[i]) * len4 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(point + new Point3d(0, -len3 * ratio, 0), new Vector3d(0, -0.5, 0.5), Math.Sign(RX[i]) * len4 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    if (ReactionForceValue_view == true)
                    {
                        var str = Math.Round(RX[i], 2).ToString() + "kNm";
                        var scale = 1.0;
                        plane.Origin = arc.EndPoint;
                        viewport.GetWorldToScreenScale(line.To, out scale);
                        fsize = fontSize / scale;

                        // テキスト3D情報を作成
                        var text = new Text3d(str, plane, fsize);

                        // 描画
                        args.Display.Draw3dText(text, Color.Black);

                        // オブジェクトの解放
                        text.Dispose();
                    }
                }
                if (ReactionForceRY_view && RY[i] != 0.0)
                {
                    var point = new Point3d(0, -0.5, 0) + node;
                    var plane2 = new Plane(point, Vector3d.XAxis, Vector3d.ZAxis);
                    var arc = new Arc(plane2, len3 * ratio, Math.Sign(RY[i]) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, color, 2);

                    line = new Rhino.Geometry.Line(point + new Point3d(len3 * ratio, 0, 0), new Vector3d(0.5, 0, 0.5), Math.Sign(RY[i]) * len4 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(point + new Point3d(len3 * ratio, 0, 0), new Vector3d(-0.5, 0, 0.5), Math.Sign(RY[i]) * len4 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    if (ReactionForceValue_view == true)
                    {
                        var str = Math.Round(RY[i], 2).ToString() + "kNm";
                        var scale = 1.0;
                        plane.Origin = arc.EndPoint;
                        viewport.GetWorldToScreenScale(line.To, out scale);
                        fsize = fontSize / scale;

                        // テキスト3D情報を作成
                        var text = new Text3d(str, plane, fsize);

                        // 描画
                        args.Display.Draw3dText(text, Color.Black);

                        // オブジェクトの解放
                        text.Dispose();
                    }
                }
                if (ReactionForceRZ_view && RZ[i] != 0.0)
                {
                    // RZ uses a horizontal plane lifted 0.5 × ratio above the node and negates the
                    // sign, so its arc turns the other way in plan.
                    var point = new Point3d(0, 0, 0.5) * ratio + node;
                    var plane2 = new Plane(point, Vector3d.XAxis, Vector3d.YAxis);
                    var arc = new Arc(plane2, len3 * ratio, -Math.Sign(RZ[i]) * Math.PI * 1.8);
                    args.Display.DrawArc(arc, color, 2);

                    line = new Rhino.Geometry.Line(point + new Point3d(len3 * ratio, 0, 0), new Vector3d(0.5, 0.5, 0), -Math.Sign(RZ[i]) * len4 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    line = new Rhino.Geometry.Line(point + new Point3d(len3 * ratio, 0, 0), new Vector3d(-0.5, 0.5, 0), -Math.Sign(RZ[i]) * len4 * ratio);
                    args.Display.DrawLine(line, color, 2);

                    if (ReactionForceValue_view == true)
                    {
                        var str = Math.Round(RZ[i], 2).ToString() + "kNm";
                        var scale = 1.0;
                        plane.Origin = arc.EndPoint;
                        viewport.GetWorldToScreenScale(line.To, out scale);
                        fsize = fontSize / scale;

                        // テキスト3D情報を作成
                        var text = new Text3d(str, plane, fsize);

                        // 描画
                        args.Display.Draw3dText(text, Color.Black);

                        // オブジェクトの解放
                        text.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Prepares stress-diagram data for all elements from their BeamStress results, lines,
        /// lengths and transposed Tcompo; it does nothing when isRenderLock is true or there are no
        /// elements.
        /// </summary>
        public void SetLineElementStressPostProcessing(bool isRenderLock)
        {
            if (!isRenderLock)
            {
                var lineElementStresses = data.elements.Select(e => e.Stress).ToList();
                var lines = data.elements.Select(e => e.ln).ToList();
                var lengths = data.elements.Select(e => e.Length).ToList();
                var Ts = data.Tcompo.Select(T => T.Trans()).ToList();

                //現状では長さが0のものはないと想定しているが、結果描画だけ行わないように対処する
                if (lineElementStresses.Count != 0)
                {
                    // Auto scale uses stress_ratio; otherwise the scale is DisplayParameter
                    // divided by the dialog's stressValueDisplay, so a larger dialog value shrinks
                    // the diagram.
                    var scaleDimension = attributes.Condition.autoScale == true ? stress_ratio : displayParameter / attributes.Condition.stressValueDisplay;
                    LineElementStressPostProcessingData = new LineElementStressPostProcessing(lineElementStresses, lines, lengths, Ts, scaleDimension, digitsNumber, dimension);
                }
            }
        }

        /// <summary>
        /// Refreshes the output trees and the values the component's table view shows. Beyond the
        /// two clears, nothing runs unless the attributes are the custom type; then counts,
        /// per-node displacements, per-element forces in kN and kNm, reactions, section properties
        /// and estimates are copied into attributes.Condition.
        /// </summary>
        public void ExportDataGrid()
        {
            
            StressOut.Clear();
            DeformationOut.Clear();
            if (m_attributes is SolverComponentCustomAttributes customAttributes)
            {
                attributes = (SolverComponentCustomAttributes)m_attributes;

                FEMCondition Condition = attributes.Condition;
                Condition.NodeCount = data.nNode;
                Condition.ElementCount = data.nElement;
                Condition.SectionCount = data.sections.Count;
                Condition.EstimateCount = MaterialEstimate.Count;
                // Six slots per boundary record, so this counts records rather than distinct
                // nodes; RForceNo lists the distinct node numbers.
                Condition.RForceCount = ReactionForces.Length / 6;
                Condition.RForceNo = data.boundaries.Select(x => x.No).Distinct().ToArray();

                if (data.nNode > 0)
                {
                    Condition.DeformationValues.Clear();
                    double tmpX = 0.0;
                    double tmpY = 0.0;
                    double tmpZ = 0.0;
                    double tmpRX = 0.0;
                    double tmpRY = 0.0;
                    double tmpRZ = 0.0;
                    int k = 0;

                    for (int i = 0; i < data.nNode; i++)
                    {
                        k = data.nodes[i].No;
                        // Restrained components report 0; free ones read tu through dIndex.
                        if (data.dIndex[6 * k + 0] != -1)
                        {
                            tmpX = data.tu[data.dIndex[6 * k + 0]];
                        }
                        else
                        {
                            tmpX = 0.0;
                        }

                        if (data.dIndex[6 * k + 1] != -1)
                        {
                            tmpY = data.tu[data.dIndex[6 * k + 1]];
                        }
                        else
                        {
                            tmpY = 0.0;
                        }

                        if (data.dIndex[6 * k + 2] != -1)
                        {
                            tmpZ = data.tu[data.dIndex[6 * k + 2]];
                        }
                        else
                        {
                            tmpZ = 0.0;
                        }

                        if (data.dIndex[6 * k + 3] != -1)
                        {
                            tmpRX = data.tu[data.dIndex[6 * k + 3]];
                        }
                        else
                        {
                            tmpRX = 0.0;
                        }

                        if (data.dIndex[6 * k + 4] != -1)
                        {
                            tmpRY = data.tu[data.dIndex[6 * k + 4]];
                        }
                        else
                        {
                            tmpRY = 0.0;
                        }

                        if (data.dIndex[6 * k + 5] != -1)
                        {
                            tmpRZ = data.tu[data.dIndex[6 * k + 5]];
                        }
                        else
                        {
                            tmpRZ = 0.0;
                        }

                        Condition.DeformationValues.Add(new ValuePair6<double, double, double, double, double, double>(tmpX, tmpY, tmpZ, tmpRX, tmpRY, tmpRZ));
                        GH_Path path = new GH_Path(i);

                        List<double> list = new List<double>();
                        list.Add(tmpX);
                        list.Add(tmpY);
                        list.Add(tmpZ);
                        list.Add(tmpRX);
                        list.Add(tmpRY);
                        list.Add(tmpRZ);
                        DeformationOut.AddRange(list, path);
                    }
                }

                // Dividing by these converts from solver units: 12,000 becomes 12 kN and 3,500,000
                // becomes 3.5 kNm.
                var Newton = dimension;
                var NewtonMeter = dimension * dimension;

                if (data.nElement > 0)
                {
                    Condition.StressValues.Clear();
                    Condition.ElementEstimateValues.Clear();
                    for (int i = 0; i < data.nElement; i++)
                    {
                        // 要素の応力値から12項目の断面力を作成する
                        var eachElementType = data.elements[i].type;

                        var tmpStress = new double[12];
                        // Type 0 elements report all twelve end forces; other types report only N
                        // at both ends and leave the rest 0.
                        if (eachElementType == 0)
                        {
                            tmpStress[0] = data.elements[i].Stress.N.IValue / Newton;
                            tmpStress[1] = data.elements[i].Stress.Qy.IValue / Newton;
                            tmpStress[2] = data.elements[i].Stress.Qz.IValue / Newton;
                            tmpStress[3] = data.elements[i].Stress.Mx.IValue / NewtonMeter;
                            tmpStress[4] = data.elements[i].Stress.My.IValue / NewtonMeter;
                            tmpStress[5] = data.elements[i].Stress.Mz.IValue / NewtonMeter;
                            
                            tmpStress[6] = data.elements[i].Stress.N.JValue / Newton;
                            tmpStress[7] = data.elements[i].Stress.Qy.JValue / Newton;
                            tmpStress[8] = data.elements[i].Stress.Qz.JValue / Newton;
                            tmpStress[9] = data.elements[i].Stress.Mx.JValue / NewtonMeter;
                            tmpStress[10] = data.elements[i].Stress.My.JValue / NewtonMeter;
                            tmpStress[11] = data.elements[i].Stress.Mz.JValue / NewtonMeter;
                        }
                        else
                        {
                            tmpStress[0] = data.elements[i].Stress.N.IValue / Newton;
                            tmpStress[6] = data.elements[i].Stress.N.JValue / Newton;
                        }

                        Condition.StressValues.Add(new ValuePair12<double, double, double, double, double, double, double, double, double, double, double, double>(tmpStress[0], tmpStress[1], tmpStress[2], tmpStress[3], tmpStress[4], tmpStress[5], tmpStress[6], tmpStress[7], tmpStress[8], tmpStress[9], tmpStress[10], tmpStress[11]));
                        // The estimate row uses a 1-based element number and the material type of
                        // the element's section.
                        Condition.ElementEstimateValues.Add(new ValuePair6<int, string, string, double, double, double>(i + 1, data.elements[i].Sec, data.SectionList[data.elements[i].sec_no - 1].materialType, data.elements[i].Length, data.elements[i].volume, data.elements[i].weight));
                        GH_Path path = new GH_Path(i);
                        StressOut.AddRange(tmpStress, path);
                    }
                }

                if (data.boundaries.Count > 0)
                {
                    Condition.ReactionForceValues.Clear();
                    // One row per boundary record, in data.boundaries order.
                    for (int i = 0; i < ReactionForces.Length / 6; i++)
                    {
                        Condition.ReactionForceValues.Add(new ValuePair6<double, double, double, double, double, double>(ReactionForces[i * 6], ReactionForces[i * 6 + 1], ReactionForces[i * 6 + 2], ReactionForces[i * 6 + 3], ReactionForces[i * 6 + 4], ReactionForces[i * 6 + 5]));
                    }
                }

                if (data.sections.Count > 0)
                {
                    Condition.SectionsValues.Clear();
                    for (int i = 0; i < data.sections.Count; i++)
                    {
                        Condition.SectionsValues.Add((data.sections[i].Name, data.sections[i].A, data.sections[i].Awx, data.sections[i].Awy, data.sections[i].Ix, data.sections[i].Iy, data.sections[i].K, (data.sections[i].Zx, data.sections[i].Zy, data.sections[i].ix, data.sections[i].iy)));
                    }
                }

                if (MaterialEstimate.Count > 0)
                {
                    Condition.MaterialEstimateValues.Clear();
                    for (int i = 0; i < MaterialEstimate.Count; i++)
                    {
                        Condition.MaterialEstimateValues.Add(new ValuePair4<string, double, double, double>(MaterialEstimate[i].MaterialName, MaterialEstimate[i].SumLength, MaterialEstimate[i].SumVolume, MaterialEstimate[i].SumWeight));
                    }
                }

            }

        }

        //ドロー
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Skips drawing when the component is hidden and not selected, or when it is locked.
            if (
                (Hidden && !Attributes.Selected)
                || Locked
            )
            {
                return;
            }

            // Each selected view draws from data prepared in the last unlocked solve or
            // UpdateRender; the displacement views pair result_displacement_color with
            // result_lines_conta index for index.
            if (!render_lock)
            {
                if (N_view)
                {
                    LineElementStressPostProcessingData.N.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
                }

                if (Qy_view)
                {
                    LineElementStressPostProcessingData.Qy.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
                }

                if (Qz_view)
                {
                    LineElementStressPostProcessingData.Qz.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
                }

                if (My_view)
                {
                    LineElementStressPostProcessingData.My.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
                }

                if (Mz_view)
                {
                    LineElementStressPostProcessingData.Mz.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
                }

                if (DX_view || DY_view || DZ_view || DXY_view || DYZ_view || DXZ_view || DXYZ_view)
                {
                    DrawDisplacementConta(args, result_displacement_color, result_lines_conta);

                }

                if (ND_view)
                {
                    DrawND(args, data.lines);
                }

                if (ReactionForceFX_view || ReactionForceFY_view || ReactionForceFZ_view || ReactionForceRX_view || ReactionForceRY_view || ReactionForceRZ_view)
                {
                    DrawReactionForce(args);
                }
            }
        }

        /// <summary>
        /// Converts hue in degrees and saturation and value on a 0 to 255 scale to RGB by the
        /// six-sector method. h 120, s 255, v 255 gives sector 2 with p = 0 and t = 0, i.e. (0,
        /// 255, 0). Zero saturation gives gray v, and a hue of 360 or more falls to the last branch
        /// and returns (v, v, v).
        /// </summary>
        public Color GetColorFromHSV(double h, double s, double v)
        {
            double r, g, b;
            if (s == 0)
            {
                r = (int)v;
                g = (int)v;
                b = (int)v;
            }
            else
            {
                var d_temp = Math.Floor(h / 60);
                var f_temp = h / 60 - d_temp;
                var p_temp = v * (1 - s / 255);
                var q_temp = v * (1 - (s / 255) * f_temp);
                var t_temp = v * (1 - (s / 255) * (1 - f_temp));

                if (d_temp == 0)
                {
                    r = v;
                    g = t_temp;
                    b = p_temp;
                }
                else if (d_temp == 1)
                {
                    r = q_temp;
                    g = v;
                    b = p_temp;
                }
                else if (d_temp == 2)
                {
                    r = p_temp;
                    g = v;
                    b = t_temp;
                }
                else if (d_temp == 3)
                {
                    r = p_temp;
                    g = q_temp;
                    b = v;
                }
                else if (d_temp == 4)
                {
                    r = t_temp;
                    g = p_temp;
                    b = v;
                }
                else if (d_temp == 5)
                {
                    r = v;
                    g = p_temp;
                    b = q_temp;
                }
                else
                {
                    r = v;
                    g = v;
                    b = v;
                }
            }
            r = Math.Round(r, MidpointRounding.AwayFromZero);
            g = Math.Round(g, MidpointRounding.AwayFromZero);
            b = Math.Round(b, MidpointRounding.AwayFromZero);
            return Color.FromArgb((int)r, (int)g, (int)b);
        }

        // 計算結果をResultクラスに格納する
        public void AssignDisplacementResult()
        {
            // Copies display data into result for the Result output; these are reference
            // assignments, so the next DrawDisplacement clears and refills the same lists that
            // result holds.
            result.result_lines_conta = result_lines_conta;
            result.Member_brep_disp = Member_brep_disp;
            result.Member_mesh_disp = Member_mesh_disp;


            result_displacement_colorRGB.Clear();
            for (int i = 0; i < result_displacement_color.Count; i++)
            {
                // Codes without a case add nothing; DrawDisplacement emits only 0 to 6, so each
                // segment gets exactly one color.
                switch (result_displacement_color[i])
                {
                    case 0:
                        result_displacement_colorRGB.Add(Color.Blue);
                        continue;
                    case 1:
                        result_displacement_colorRGB.Add(Color.SkyBlue);
                        continue;
                    case 2:
                        result_displacement_colorRGB.Add(Color.Green);
                        continue;
                    case 3:
                        result_displacement_colorRGB.Add(Color.LightGreen);
                        continue;
                    case 4:
                        result_displacement_colorRGB.Add(Color.GreenYellow);
                        continue;
                    case 5:
                        result_displacement_colorRGB.Add(Color.Yellow);
                        continue;
                    case 6:
                        result_displacement_colorRGB.Add(Color.Orange);
                        continue;
                    case 7:
                        result_displacement_colorRGB.Add(Color.OrangeRed);
                        continue;
                    case 8:
                        result_displacement_colorRGB.Add(Color.Red);
                        continue;
                    default:
                        continue;
                }
            }

            result_displacement_colorRGBTree.Clear();
            // Branches are read as paths 0 to BranchCount - 1, which holds because
            // DrawDisplacement numbers them i·10 + j without gaps; this palette matches the one
            // DrawDisplacementConta draws lines with.
            for (int i = 0; i < result_displacement_colorTree.BranchCount; i++)
            {
                GH_Path path = new GH_Path(i);

                for (int j = 0; j < result_displacement_colorTree.Branch(i).Count; j++)
                {
                    switch (result_displacement_colorTree[path, j])
                    {
                        case 0:
                            result_displacement_colorRGBTree.Add(Color.Blue, path);
                            continue;
                        case 1:
                            result_displacement_colorRGBTree.Add(Color.SkyBlue, path);
                            continue;
                        case 2:
                            result_displacement_colorRGBTree.Add(Color.Green, path);
                            continue;
                        case 3:
                            result_displacement_colorRGBTree.Add(Color.GreenYellow, path);
                            continue;
                        case 4:
                            result_displacement_colorRGBTree.Add(Color.Yellow, path);
                            continue;
                        case 5:
                            result_displacement_colorRGBTree.Add(Color.Orange, path);
                            continue;
                        case 6:
                            result_displacement_colorRGBTree.Add(Color.Red, path);
                            continue;
                        default:
                            continue;
                    }
                }
            }

            // レンダリングメッシュ用データ
            result.result_displacement_colorRGBTree = result_displacement_colorRGBTree;

            // モデルビュー用の数値
            result.result_displacement_color = result_displacement_colorRGB;
            result.Displacement_text_point = Displacement_text_point;
            result.Displacement_text = Displacement_text;
        }


        /// <summary>
        /// Draws each given line dotted in black, used for the undeformed model.
        /// </summary>
        public void DrawND(IGH_PreviewArgs args, List<Rhino.Geometry.Line> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                args.Display.DrawDottedLine(lines[i], Color.Black);
            }
        }

        /// <summary>
        /// Draws each displaced segment in the color its code maps to, then optionally the shaded
        /// member meshes and displacement labels; color and displacementLine must have the same
        /// length, item i of one matching item i of the other.
        /// </summary>
        public void DrawDisplacementConta(IGH_PreviewArgs args, List<int> color, List<Rhino.Geometry.Line> displacementLine)
        {
            int weight = 2;

            for (int i = 0; i < color.Count; i++)
            {
                var line = displacementLine[i];
                switch (color[i])
                {
                    case 0:
                        args.Display.DrawLine(displacementLine[i], Color.Blue, weight);
                        continue;
                    case 1:
                        args.Display.DrawLine(displacementLine[i], Color.SkyBlue, weight);
                        continue;
                    case 2:
                        args.Display.DrawLine(displacementLine[i], Color.Green, weight);
                        continue;
                    case 3:
                        args.Display.DrawLine(displacementLine[i], Color.GreenYellow, weight);
                        continue;
                    case 4:
                        args.Display.DrawLine(displacementLine[i], Color.Yellow, weight);
                        continue;
                    case 5:
                        args.Display.DrawLine(displacementLine[i], Color.Orange, weight);
                        continue;
                    case 6:
                        args.Display.DrawLine(displacementLine[i], Color.Red, weight);
                        continue;
                    default:
                        continue;
                }
            }


            // Meshes are drawn semi-transparent, each in the color at the same path and item of
            // result_displacement_colorRGBTree.
            if (DisplacementRender_view)
            {
                int num = Member_mesh_disp.BranchCount;
                if (Member_mesh_disp.DataCount != 0)
                {
                    for (int j = 0; j < num; j++)
                    {
                        GH_Path path = new GH_Path(j);

                        int numM = Member_mesh_disp.Branch(j).Count;
                        for (int k = 0; k < numM; k++)
                        {
                            Color tmpColor = result_displacement_colorRGBTree[path, k];
                            DisplayMaterial material = new DisplayMaterial();
                            material.Diffuse = tmpColor;
                            material.IsTwoSided = true;

                            args.Display.EnableLighting(true);
                            material.Transparency = 0.3;

                            args.Display.DrawMeshShaded(Member_mesh_disp[path, k], material);
                            // Wires come from item 0 of the branch; Render stores at most one mesh
                            // per path, so item 0 is that mesh.
                            args.Display.DrawMeshWires(Member_mesh_disp[path, 0], result_displacement_colorRGBTree[path, k]);
                        }
                    }
                }
            }

            // Each label sits at the midpoint computed in DrawDisplacement, with a dotted line
            // from the original node to its scaled position.
            if (DisplacementValue_view)
            {
                args.Viewport.GetFrustumFarPlane(out Plane plane);
                for (int i = 0; i < data.nNode; i++)
                {
                    var line = new Rhino.Geometry.Line(points[i], result_points_scaled[i]);
                    args.Display.DrawDottedLine(line, Color.Black);
                    double fsize = (double)fontSize;

                    Point3d mp = Displacement_text_point[i];
                    string str = Displacement_text[i];

                    plane.Origin = Displacement_text_point[i];
                    double scale = 1.0;
                    var viewport = args.Viewport;
                    // Dividing by the world-to-screen scale keeps the text near fontSize on
                    // screen.
                    viewport.GetWorldToScreenScale(mp, out scale);
                    fsize = fsize / scale;

                    // テキスト3D情報を作成
                    var text = new Text3d(str, plane, fsize);

                    // 描画
                    args.Display.Draw3dText(text, Color.Black);

                    // オブジェクトの解放
                    text.Dispose();
                }
            }
        }


        // 変形後の部材形状メッシュを作成する
        public void Render()
        {
            // Builds a 3D mesh of each member's cross-section along its displaced, scaled
            // segments, one mesh per path i·10 + j to match the color tree. For each segment it
            // derives a local frame with Make_t_Disp, reads the section size from SectionList,
            // converts mm to m, and sweeps the section outline along the segment.
            Matrix t = new Matrix(3, 3);

            // Member_mesh_disp is rebuilt on every call and then shared with data and result.
            Member_brep_disp.Clear();
            Member_mesh_disp.Clear();

            List<Mesh> meshD = new List<Mesh>();

            int num = 10;
            int i, j;

            Surface surf;
            Vector3d vp;

            double lx = 0;
            double ly = 0;
            double lz = 0;
            double lt = 0.0;

            double l1 = 0.0;
            double l2 = 0.0;
            double l3 = 0.0;
            double tmp_cx1 = 0.0;
            double tmp_cx2 = 0.0;

            //初期化
            double jl1 = offset; //オフセット部分を点の座標から差し引いている
            double jl2 = 0.0;
            double jl3 = 0.0;

            string selectType = "";

            double a = 0;
            double c1 = 0;
            // Elements without a section are skipped and leave their ten paths empty.
            for (i = 0; i < data.elements.Count; i++)
            {
                if (data.elements[i].sec_no != -1)
                {
                    Point3d sp = data.elements[i].ln.From;
                    Point3d ep = data.elements[i].ln.To;

                    //要素方向のベクトル
                    Rhino.Geometry.Vector3d vec = new Rhino.Geometry.Vector3d(0, 0, 0);
                    vec.X = ep.X - sp.X;
                    vec.Y = ep.Y - sp.Y;
                    vec.Z = ep.Z - sp.Z;

                    for (j = 0; j < num; j++)
                    {
                        meshD.Clear();

                        // Path of segment j of element i, as laid out by DrawDisplacement.
                        GH_Path gp = new GH_Path(i * num + j);

                        // 変形後の分割線分
                        Rhino.Geometry.Point3d sp2 = result_lines_contaTree[gp, 0].From;
                        Rhino.Geometry.Point3d ep2 = result_lines_contaTree[gp, 0].To;

                        // ベクトル演算
                        lx = ep2.X - sp2.X;
                        ly = ep2.Y - sp2.Y;
                        lz = ep2.Z - sp2.Z;
                        lt = lx * lx + ly * ly + lz * lz;
                        l1 = Math.Sqrt(lt);
                        tmp_cx1 = lx * lx + ly * ly;
                        l2 = Math.Sqrt(tmp_cx1);
                        tmp_cx2 = l2 / l1;
                        tmp_cx1 = lz / l1;

                        double x_dir = 0.0001;
                        // For a vertical member, a tilted segment gets RotateAxis - 90 with the
                        // general frame, while a still-vertical one passes RotateAxis and
                        // Make_t_Disp subtracts 90 in its vertical frame, so both cases end with
                        // the same -90 offset.
                        if (Math.Abs(vec.X) < x_dir && Math.Abs(vec.Y) < x_dir)
                        {
                            if (Math.Abs(lx) < x_dir && Math.Abs(ly) < x_dir)
                            {
                                t = Make_t_Disp(lx, ly, lz, l1, l2, tmp_cx2, tmp_cx1, i, data.elements[i].RotateAxis);
                            }
                            else
                            {
                                t = Make_t_Disp(lx, ly, lz, l1, l2, tmp_cx2, tmp_cx1, i, data.elements[i].RotateAxis - 90);
                            }
                        }
                        else
                        {
                            t = Make_t_Disp(lx, ly, lz, l1, l2, tmp_cx2, tmp_cx1, i, data.elements[i].RotateAxis);
                        }

                        // セクションの形状判定
                        selectType = data.SectionList[data.elements[i].sec_no - 1].type;

                        // Rectangular types store size in p[0] and p[1] the other way round, so a
                        // and c1 swap here; a sets the depth direction and c1 the width, both
                        // divided from mm to m.
                        if (selectType == "SB" || selectType == "RC_Column_SB" || selectType == "RC_Beam" || selectType == "W_SB")
                        {
                            //矩形梁でサイズ入力から始まるもの
                            a = data.SectionList[data.elements[i].sec_no - 1].p[1] / 1000;
                            c1 = data.SectionList[data.elements[i].sec_no - 1].p[0] / 1000;
                        }
                        else
                        {
                            a = data.SectionList[data.elements[i].sec_no - 1].p[0] / 1000;
                            c1 = data.SectionList[data.elements[i].sec_no - 1].p[1] / 1000;
                        }

                        // tw is read from p[3] and tf from p[2], both in m.
                        double tw = data.SectionList[data.elements[i].sec_no - 1].p[3] / 1000;
                        double tf = data.SectionList[data.elements[i].sec_no - 1].p[2] / 1000;

                        Point3d sp3 = sp2;
                        Point3d ep3 = ep2;

                        lx = ep3.X - sp3.X;
                        ly = ep3.Y - sp3.Y;
                        lz = ep3.Z - sp3.Z;

                        l3 = Math.Pow(lx * lx + ly * ly + lz * lz, 0.5);

                        // 梁unitベクトルの算出
                        var meshDir = new Vector3d((lx / l3), (ly / l3), (lz / l3));

                        Matrix m1 = new Matrix(3, 1);
                        Matrix m11 = new Matrix(3, 1);
                        Matrix m2 = new Matrix(3, 3);

                        Rhino.Geometry.Point3d tmp_point3 = new Rhino.Geometry.Point3d();

                        // 部材座標系に座標変換を施す
                        m1[0, 0] = sp3.X;
                        m1[1, 0] = sp3.Y;
                        m1[2, 0] = sp3.Z;

                        // Mapping the start point to local axes, adding 1 along local z and
                        // mapping back yields tᵀ·e3, the local z axis in global coordinates, which
                        // becomes the depth direction.
                        m11 = t * m1;

                        m11[2, 0] += 1.0;

                        m2 = t;

                        m1 = m2.Trans() * m11;

                        tmp_point3.X = m1[0, 0];
                        tmp_point3.Y = m1[1, 0];
                        tmp_point3.Z = m1[2, 0];

                        //　部材座標系の成方向ベクトル
                        Vector3d mesh_over_axis2 = new Vector3d(tmp_point3.X - sp3.X, tmp_point3.Y - sp3.Y, tmp_point3.Z - sp3.Z);
                        // halfDepth is a/2 along local z; adding and subtracting it reaches the
                        // two depth faces of the outline.
                        Vector3d halfDepth = a / 2.0 * mesh_over_axis2;

                        Vector3d triangleOffset;

                        // TOP shifts the section down by half its depth so its top face lies on
                        // the member line; BOTTOM shifts it up; CENTER and any other value leave
                        // it centred.
                        if (data.elements[i].position == "TOP")
                        {
                            triangleOffset = -(a / 2.0) * mesh_over_axis2;
                        }
                        else if (data.elements[i].position == "CENTER")
                        {
                            triangleOffset = new Vector3d(0, 0, 0);
                        }
                        else if (data.elements[i].position == "BOTTOM")
                        {
                            triangleOffset = a / 2.0 * mesh_over_axis2;
                        }
                        else
                        {
                            triangleOffset = new Vector3d(0, 0, 0);
                        }

                        // Every branch sets the trims to 0, so the segment ends are used as they
                        // are apart from triangleOffset.
                        if (data.elements[i].JointYI == 1.0 && data.elements[i].JointYJ == 1.0)
                        {
                            jl1 = 0.0f;
                            jl2 = 0.0f;
                            jl3 = 0.0f;
                        }
                        else if (data.elements[i].JointYI == 0.0 && data.elements[i].JointYJ == 1.0)
                        {
                            jl2 = 0.0f;
                            jl3 = 0.0f;
                        }
                        else if (data.elements[i].JointYI == 1.0 && data.elements[i].JointYJ == 0.0)
                        {
                            jl2 = 0.0f;
                            jl3 = 0.0f;
                        }
                        else if (data.elements[i].JointYI == 0.0 && data.elements[i].JointYJ == 0.0)
                        {
                            jl2 = 0.0f;
                            jl3 = 0.0f;
                        }

                        // Start and end of the sweep after trims and offset; ve is the full
                        // segment vector used to copy the outline to the far end.
                        Point3d updateSp = sp3 + jl2 * meshDir + triangleOffset;
                        Point3d updateEp = (ep3 - jl3 * meshDir) + triangleOffset;
                        Rhino.Geometry.Line line_x = new Rhino.Geometry.Line(updateSp, updateEp);
                        Vector3d ve = new Vector3d(updateEp - updateSp);

                        // Round shapes become a circle of diameter a in a plane spanned by vp and
                        // the depth axis, extruded along the segment, capped and meshed with
                        // minimal settings.
                        if (selectType == "P" || selectType == "SR" || selectType == "W_SR" || selectType == "RC_Column_SR")
                        {
                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);

                            Plane sp4 = new Rhino.Geometry.Plane(updateSp, vp, mesh_over_axis2);

                            Curve arc_curve = new Rhino.Geometry.ArcCurve(new Circle(sp4, a / 2.0));

                            //Extrusionを作る
                            Rhino.Geometry.Brep extrusion_brep_curve = CreateMember(updateSp, line_x.Length, meshDir, arc_curve);

                            meshD.AddRange(Mesh.CreateFromBrep(extrusion_brep_curve.CapPlanarHoles(0.001), Rhino.Geometry.MeshingParameters.Minimal));

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            // Flip reverses vertex normals, face normals and face orientation
                            // together, as every branch here does before storing its mesh.
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                        else if (selectType == "B" || selectType == "SB" || selectType == "CB" || selectType == "W_SB" || selectType == "RC_Column_SB" || selectType == "RC_Beam")
                        {
                            //矩形梁の座標指定方法(四角柱を定義するという動作に変更する)
                            var dPoint = new List<Point3d>();

                            // vp is the normal of a surface spanned by the depth direction and the
                            // segment, i.e. the width direction; rectangles and both box types are
                            // drawn as a solid block c1 wide and a deep.
                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);

                            var radius = c1 / 2.0 * vp;

                            // Five points close the outline back on its first corner, so the loop
                            // gives four side faces; the two caps use the same four corners at
                            // each end.
                            dPoint.Add(new Point3d(updateSp + halfDepth - radius));
                            dPoint.Add(new Point3d(updateSp + halfDepth + radius));
                            dPoint.Add(new Point3d(updateSp - halfDepth + radius));
                            dPoint.Add(new Point3d(updateSp - halfDepth - radius));
                            dPoint.Add(new Point3d(updateSp + halfDepth - radius));

                            for (int n = 0; n < 4; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                            }
                            //端部の面
                            meshD.Add(CreateMeshFromPoints(dPoint[0], dPoint[1], dPoint[2], dPoint[3]));
                            meshD.Add(CreateMeshFromPoints(dPoint[0] + ve, dPoint[1] + ve, dPoint[2] + ve, dPoint[3] + ve));

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                        else if (selectType == "H")
                        {
                            var dPoint = new List<Point3d>();
                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);
                            var sideVec = c1 / 2.0 * vp;

                            var topBottomOffsetVec = tf / 2.0 * vp;
                            var offsetVec = tw * mesh_over_axis2;

                            // The H outline is 12 points plus a closing repeat, giving 12 side
                            // faces with open ends; tf offsets along the width axis and tw along
                            // the depth axis.
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + topBottomOffsetVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth + topBottomOffsetVec + offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth + sideVec + offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth + sideVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - sideVec + offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - topBottomOffsetVec + offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - topBottomOffsetVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));

                            for (int n = 0; n < 12; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                            }

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                        else if (selectType == "L")
                        {
                            // The L outline is 6 points plus a closing repeat, giving 6 side
                            // faces.
                            var dPoint = new List<Point3d>();

                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);
                            var sideVec = c1 / 2.0 * vp;

                            var topBottomOffsetVec = tf / 2.0 * vp;
                            var offsetVec = tw * mesh_over_axis2;

                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec + topBottomOffsetVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - sideVec + topBottomOffsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));

                            for (int n = 0; n < 6; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                            }

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                        else if (selectType == "2L")
                        {
                            // Two L outlines mirrored about the member line, each moved 0.01 along
                            // the width axis so the pair has a 0.02 gap; the second outline starts
                            // at point 7.
                            var dPoint = new List<Point3d>();

                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);
                            var sideVec = c1 / 2.0 * vp;

                            var topBottomOffsetVec = tf / 2.0 * vp;
                            var offsetVec = tw * mesh_over_axis2;

                            var d1 = 0.01 * vp;

                            dPoint.Add(new Point3d(updateSp + halfDepth + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + 2d * sideVec + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + 2d * sideVec - offsetVec + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + topBottomOffsetVec - offsetVec + d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth + topBottomOffsetVec + d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + d1));

                            dPoint.Add(new Point3d(updateSp + halfDepth - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - 2d * sideVec - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - 2d * sideVec - offsetVec - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - topBottomOffsetVec - offsetVec - d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth - topBottomOffsetVec - d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - d1));

                            for (int n = 0; n < 6; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                                meshD.Add(CreateMeshFromPoints(dPoint[n + 7], dPoint[n + 8], dPoint[n + 8] + ve, dPoint[n + 7] + ve));
                            }

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                        else if (selectType == "T")
                        {
                            // The T outline is 8 points plus a closing repeat, giving 8 side
                            // faces.
                            var dPoint = new List<Point3d>();

                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);
                            var sideVec = (c1) / 2.0 * vp;
                            var topBottomOffsetVec = tf / 2.0 * vp;
                            var offsetVec = (tw) * mesh_over_axis2;

                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + topBottomOffsetVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth + topBottomOffsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - topBottomOffsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - topBottomOffsetVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));

                            for (int n = 0; n < 8; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                            }

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                        else if (selectType == "C")
                        {

                            // The C outline is 8 points plus a closing repeat, giving 8 side
                            // faces.
                            var dPoint = new List<Point3d>();

                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);
                            var sideVec = c1 / 2.0 * vp;

                            var topBottomOffsetVec = tf / 2.0 * vp;
                            var offsetVec = (tw) * mesh_over_axis2;

                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth + sideVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec + topBottomOffsetVec - offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - sideVec + topBottomOffsetVec + offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth + sideVec + offsetVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth + sideVec));
                            dPoint.Add(new Point3d(updateSp - halfDepth - sideVec));
                            dPoint.Add(new Point3d(updateSp + halfDepth - sideVec));

                            for (int n = 0; n < 8; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                            }

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);

                        }
                        else if (selectType == "2C")
                        {
                            // Two C outlines back to back with the same 0.01 shift each way as 2L;
                            // the second outline starts at point 9.
                            var dPoint = new List<Point3d>();

                            surf = Rhino.Geometry.NurbsSurface.CreateFromCorners(updateSp + halfDepth, updateEp + halfDepth, updateEp - halfDepth, updateSp - halfDepth);
                            vp = surf.NormalAt(0.5, 0.5);
                            var sideVec = c1 / 2.0 * vp;

                            var topBottomOffsetVec = tf / 2.0 * vp;
                            var offsetVec = (tw) * mesh_over_axis2;

                            var d1 = 0.01 * vp;

                            dPoint.Add(new Point3d(updateSp + halfDepth + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + 2d * sideVec + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + 2d * sideVec - offsetVec + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + topBottomOffsetVec - offsetVec + d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth + topBottomOffsetVec + offsetVec + d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth + 2d * sideVec + offsetVec + d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth + 2d * sideVec + d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth + d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth + d1));

                            dPoint.Add(new Point3d(updateSp + halfDepth - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - 2d * sideVec - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - 2d * sideVec - offsetVec - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - topBottomOffsetVec - offsetVec - d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth - topBottomOffsetVec + offsetVec - d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth - 2d * sideVec + offsetVec - d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth - 2d * sideVec - d1));
                            dPoint.Add(new Point3d(updateSp - halfDepth - d1));
                            dPoint.Add(new Point3d(updateSp + halfDepth - d1));

                            for (int n = 0; n < 8; n++)
                            {
                                meshD.Add(CreateMeshFromPoints(dPoint[n], dPoint[n + 1], dPoint[n + 1] + ve, dPoint[n] + ve));
                                meshD.Add(CreateMeshFromPoints(dPoint[n + 9], dPoint[n + 10], dPoint[n + 10] + ve, dPoint[n + 9] + ve));
                            }

                            Mesh mesh = new Mesh();
                            mesh.Append(meshD);
                            mesh.Normals.ComputeNormals();
                            mesh.FaceNormals.ComputeFaceNormals();
                            mesh.Compact();
                            mesh.Flip(true, true, true);
                            Member_mesh_disp.Add(mesh, gp);
                        }
                    }
                }
            }
            // The tree is shared with data so the Model output carries the rendered meshes.
            data.Member_mesh_disp = Member_mesh_disp;
        }

        public void BakeModel()
        {
            // Adds the rendered meshes of each sectioned element to the active Rhino document, one
            // set per segment path, with user text describing the member and a color and material
            // per segment. Layers are named 3DSurface_ followed by the section name, under a
            // 3DSurface parent, and are created when missing.
            Rhino.RhinoDoc currentDoc = Rhino.RhinoDoc.ActiveDoc;

            // One timestamp for the whole bake, written into every object's History text.
            DateTime dt = DateTime.Now;
            int num = 10;
            int I = 0;
            int J = 0;

            string secType = "";
            string matType = "";
            string profile = "";

            for (int i = 0; i < data.elements.Count; i++)
            {
                // The parent layer index is looked up per element; the first lookup creates it
                // when missing.
                int parentLayerNum = GetParentLayerNumber(currentDoc, "3DSurface");

                I = data.elements[i].I;
                J = data.elements[i].J;

                secType = "";
                matType = "";
                profile = "";

                if (data.elements[i].sec_no != -1)
                {
                    // elementType 0 to 7 selects a member category label; any other value leaves
                    // it empty.
                    int eleType = data.SectionList[data.elements[i].sec_no - 1].elementType;
                    switch (eleType)
                    {
                        case 0:
                            secType = "柱";
                            break;
                        case 1:
                            secType = "大梁";
                            break;
                        case 2:
                            secType = "垂直ブレース";
                            break;
                        case 3:
                            secType = "小梁";
                            break;
                        case 4:
                            secType = "水平ブレース";
                            break;
                        case 5:
                            secType = "間柱";
                            break;
                        case 6:
                            secType = "胴縁";
                            break;
                        case 7:
                            secType = "母屋";
                            break;
                    }

                    matType = data.SectionList[data.elements[i].sec_no - 1].materialType;
                    profile = data.SectionList[data.elements[i].sec_no - 1].profile;

                    double[] Sec_P = data.SectionList[data.elements[i].sec_no - 1].p;
                    GH_Path gp = new GH_Path(i);
                    ObjectAttributes attribute = new ObjectAttributes();
                    ObjectAttributes attribute2 = new ObjectAttributes();
                    // User text records 1-based element and node numbers, geometry in mm, section
                    // and material data and grouping fields, so baked objects can be traced back
                    // to the model.
                    attribute.SetUserString("Name", data.elements[i].Sec);
                    attribute.SetUserString("Element No", (data.elements[i].No + 1).ToString());
                    attribute.SetUserString("Node No I", (data.elements[i].I + 1).ToString());
                    attribute.SetUserString("Node No J", (data.elements[i].J + 1).ToString());
                    // Coordinates and length are stored in mm, rounded to one decimal with halves
                    // away from zero.
                    attribute.SetUserString("iX[mm]", Math.Round(data.nodes[I].X * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("iY[mm]", Math.Round(data.nodes[I].Y * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("iZ[mm]", Math.Round(data.nodes[I].Z * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("jX[mm]", Math.Round(data.nodes[J].X * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("jY[mm]", Math.Round(data.nodes[J].Y * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("jZ[mm]", Math.Round(data.nodes[J].Z * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("Length[mm]", Math.Round(data.elements[i].Length * dimension, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("Material", matType);
                    attribute.SetUserString("Profile", profile);
                    attribute.SetUserString("Member Type", secType);
                    attribute.SetUserString("Section Type", data.SectionList[data.elements[i].sec_no - 1].type);
                    attribute.SetUserString("Group", data.elements[i].group.ToString());
                    attribute.SetUserString("FloorNo", data.elements[i].floorNo.ToString());
                    attribute.SetUserString("Position", data.elements[i].position.ToString());
                    attribute.SetUserString("Rotation", Math.Round(data.elements[i].RotateAxis, 1, MidpointRounding.AwayFromZero).ToString());
                    attribute.SetUserString("UserText", data.elements[i].userText);
                    attribute.SetUserString("History", dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString() + " " + dt.Hour.ToString() + ":" + dt.Minute.ToString());

                    attribute.SetUserString("P", string.Join(";", Sec_P.Select(p => p.ToString()).ToArray()));
                    attribute.SetUserString("Plugin", "GHEEL");

                    // A copy is made so per-segment color, material and layer settings leave
                    // attribute untouched; attribute2 is then overwritten for each segment.
                    attribute2 = attribute.Duplicate();
                    for (int j = 0; j < num; j++)
                    {
                        gp = new GH_Path(i * num + j);

                        // Color is the first entry on the segment's path in the color tree, so
                        // baking needs AssignDisplacementResult to have run for the same segments.
                        attribute2.ColorSource = ObjectColorSource.ColorFromObject;
                        attribute2.ObjectColor = result_displacement_colorRGBTree[gp, 0];
                        // Materials are looked up by the color's text name, so segments of one
                        // color share one document material.
                        attribute2.MaterialIndex = GetMaterialNumber(currentDoc, (result_displacement_colorRGBTree[gp, 0]).ToString(), result_displacement_colorRGBTree[gp, 0]);
                        attribute2.MaterialSource = ObjectMaterialSource.MaterialFromObject;
                        attribute2.LayerIndex = GetLayerNumber(ref currentDoc, "3DSurface", data.elements[i].Sec);
                        // The section layer is put under the 3DSurface parent every time,
                        // including a layer GetLayerNumber has just created at top level.
                        currentDoc.Layers[attribute2.LayerIndex].ParentLayerId = currentDoc.Layers[parentLayerNum].Id;
                        attribute2.SetUserString("DataType", "3DSurface");

                        // Every mesh on the segment's path is added with the same attributes.
                        for (int k = 0; k < Member_mesh_disp.Branch(gp).Count; k++)
                        {
                            currentDoc.Objects.AddMesh(Member_mesh_disp.Branch(gp)[k], attribute2);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Bakeモデルデータの指定したレイヤーの親レイヤー番号取得
        /// 親レイヤーが無ければ作成を行う
        /// </summary>
        /// <param name="rd">RhinoDocインスタンス</param>
        /// <param name="parentName">親レイヤーの文字列データ</param>
        /// <returns>子レイヤーに対する親レイヤー番号</returns>
        public int GetParentLayerNumber(Rhino.RhinoDoc rd, string parentName)
        {
            // Returns the index of the layer at this full path, adding a top-level black layer of
            // that name when none is found.
            int m = rd.Layers.FindByFullPath(parentName, true);
            if (m == -1)
            {
                m = rd.Layers.Add(parentName, Color.Black);
            }
            return m;
        }

        /// <summary>
        /// Bakeモデルデータに対して指定した部材データレイヤーの番号取得
        /// 部材データレイヤーが無ければ作成を行う
        /// </summary>
        /// <param name="rd">RhinoDocインスタンス</param>
        /// <param name="parentName">親レイヤーの文字列データ</param>
        /// <param name="layerName">表示文字データ</param>
        /// <returns>レイヤー番号</returns>
        public int GetLayerNumber(ref Rhino.RhinoDoc rd, string parentName, string layerName)
        {
            // For parentName 3DSurface and layerName G1 it searches 3DSurface::3DSurface_G1; a
            // missing layer is added at top level as 3DSurface_G1 and becomes a child only when
            // BakeModel sets its parent.
            string parentLayerName = parentName + "::" + parentName + "_" + layerName;
            int n = rd.Layers.FindByFullPath(parentLayerName, true);
            if (n == -1)
            {
                n = rd.Layers.Add(parentName + "_" + layerName, Color.Black);
            }
            return n;
        }

        /// <summary>
        /// Bakeモデルデータ内の色指定に対して対象となる材料番号取得
        /// 材料番号が無ければ作成を行う
        /// </summary>
        /// <param name="rd">RhinoDocインスタンス</param>
        /// <param name="materialName">色の指定を示す名称（文字列指定）</param>
        /// <param name="color">色情報</param>
        /// <returns>材料番号</returns>
        public int GetMaterialNumber(Rhino.RhinoDoc rd, string materialName, Color color)
        {
            // Returns the material of this name, or adds one whose diffuse and specular colors are
            // the given color, names it and commits the change.
            int m = rd.Materials.Find(materialName, true);
            if (m == -1)
            {
                int o = rd.Materials.Add();
                Rhino.DocObjects.Material tmp_mat = rd.Materials[o];
                tmp_mat.Name = materialName;
                tmp_mat.DiffuseColor = color;
                tmp_mat.SpecularColor = color;
                tmp_mat.CommitChanges();
                m = o;
            }
            return m;
        }

        // 部材座標系から全体座標系への回転ベクトルを計算･
        private Matrix Make_t_Disp(double dx, double dy, double dz, double l1,
                              double l2, double c, double s, int l, double r)
        {
            // Returns the 3×3 rotation taking global vectors into a segment's local axes, used by
            // Render to place the section. Local x runs along the segment, local y is horizontal
            // and local z is x × y; t2 then turns y and z about x by r degrees.
            double l3;
            double theta;
            double C_theta, S_theta;

            Matrix E = new Matrix(3, 3);
            Matrix t2 = new Matrix(3, 3);
            Matrix t = new Matrix(3, 3);

            // 角度ベクトルを計算
            theta = Math.Acos(-1);

            // 全体座標系での座標を部材座標系の座標に変換する
            E[0, 0] = dx / l1;
            E[0, 1] = dy / l1;
            E[0, 2] = dz / l1;
            // Local y is (-dy, dx, 0)/l2, perpendicular to x in plan; with c = l2/l1 and s = dz/l1
            // passed in, the third row works out to x × y. A segment along +X gives rows (1, 0,
            // 0), (0, 1, 0), (0, 0, 1).
            E[1, 0] = -dy / l2;
            E[1, 1] = dx / l2;
            E[1, 2] = 0.0;
            E[2, 0] = -dx * s / l2;
            E[2, 1] = -dy * s / l2;
            E[2, 2] = c;

            double tmpTolarange = 0.0001;
            // A near-vertical segment has no plan direction, so a fixed frame is used instead,
            // with x along ±Z, y along ±X and z along +Y, and the rotation becomes r - 90 degrees.
            if (Math.Abs(dx) < tmpTolarange && Math.Abs(dy) < tmpTolarange)
            {
                //X = 0および Y = 0のとき（Z軸方向を向いているとき）
                E[0, 0] = 0.0;
                E[0, 1] = 0.0;
                E[0, 2] = dz / l1;
                E[1, 0] = dz / l1;
                E[1, 1] = 0.0;
                E[1, 2] = 0.0;
                E[2, 0] = 0.0;
                E[2, 1] = 1.0;
                E[2, 2] = 0.0;

                // theta holds π from Acos(-1) and converts degrees to radians; r = 90 in this
                // branch gives no rotation.
                theta = (r - 90) * theta / 180;
            }
            else
            {
                theta = r * theta / 180;
            }

            // t2 turns the y and z rows about local x by theta, leaving the member axis unchanged.
            t2[0, 0] = 1.0;
            t2[0, 1] = 0.0;
            t2[0, 2] = 0.0;
            t2[1, 0] = 0.0;
            t2[1, 1] = Math.Cos(theta);
            t2[1, 2] = Math.Sin(theta);
            t2[2, 0] = 0.0;
            t2[2, 1] = -Math.Sin(theta);
            t2[2, 2] = Math.Cos(theta);

            // The roll is applied after the base frame, so r turns the section about its own axis.
            t = t2 * E;

            return t;
        }

        // 単部材に対する集計を行う
        private void Statistics()
        {
            // セクション・部材の配置単位からなる断面積と長さの積で部材体積を算出
            for (int i = 0; i < data.nElement; i++)
            {
                // Volume is A in mm² divided by 10⁶ times the line length in model units; 180,000
                // mm² along a line of length 6.0 gives 1.08.
                double volume = data.sections[data.elements[i].sec_no - 1].A / (1000 * 1000) * (double)data.elements[i].ln.Length;
                // Weight is volume × density / 9.80665, stored on the element and summed per
                // material type below.
                double weight = volume * data.materials[data.elements[i].mat_no - 1].Rho / 9.80665d;

                // 以下の値はデータモデルに加工情報を付与している
                data.elements[i].volume = volume;
                data.elements[i].weight = weight;

                // Totals are grouped by the section's materialType text; the first element of a
                // type creates its entry and later ones add to it.
                var index = MaterialEstimate.FindIndex(n => n.MaterialName == data.SectionList[data.elements[i].sec_no - 1].materialType);

                // 集計に使用するために材料リストを格納する。
                if (index == -1)
                {
                    MaterialEstimate.Add(new Estimate(data.SectionList[data.elements[i].sec_no - 1].materialType));
                    MaterialEstimate[MaterialEstimate.Count - 1].SumLength = data.elements[i].ln.Length;
                    MaterialEstimate[MaterialEstimate.Count - 1].SumVolume = volume;
                    MaterialEstimate[MaterialEstimate.Count - 1].SumWeight = weight;
                }
                else
                {
                    MaterialEstimate[index].SumLength += data.elements[i].ln.Length;
                    MaterialEstimate[index].SumVolume += volume;
                    MaterialEstimate[index].SumWeight += weight;
                }

            }
        }

        /// <summary>
        /// Builds a one-face quad mesh whose vertices follow the argument order, so the face winds
        /// point1 to point4; Render passes corners in a consistent order so all faces of a member
        /// wind alike.
        /// </summary>
        private Mesh CreateMeshFromPoints(Rhino.Geometry.Point3d point1, Rhino.Geometry.Point3d point2, Rhino.Geometry.Point3d point3, Rhino.Geometry.Point3d point4)
        {
            Rhino.Geometry.Mesh mesh = new Rhino.Geometry.Mesh();
            Rhino.Geometry.MeshFace meshface;

            meshface = new Rhino.Geometry.MeshFace();
            int[] quad1 = { 0, 1, 0, 1 };
            int[] tri1 = { 0, 0, 1 };
            int[] quad2 = { 0, 1, 0, 1 };
            int[] tri2 = { 0, 0, 1 };

            meshface.A = 0;
            meshface.B = 1;
            meshface.C = 2;
            meshface.D = 3;

            mesh.Vertices.Add(point1);
            mesh.Vertices.Add(point2);
            mesh.Vertices.Add(point3);
            mesh.Vertices.Add(point4);
            mesh.Faces.AddFace(meshface);

            return mesh;
        }

        /// <summary>
        /// Triangle version: one face over the three points in the given order.
        /// </summary>
        private Mesh CreateMeshFrom3Points(Rhino.Geometry.Point3d point1, Rhino.Geometry.Point3d point2, Rhino.Geometry.Point3d point3)
        {
            Rhino.Geometry.Mesh mesh = new Rhino.Geometry.Mesh();
            Rhino.Geometry.MeshFace meshface;

            meshface = new Rhino.Geometry.MeshFace();

            meshface.A = 0;
            meshface.B = 1;
            meshface.C = 2;

            mesh.Vertices.Add(point1);
            mesh.Vertices.Add(point2);
            mesh.Vertices.Add(point3);
            mesh.Faces.AddFace(meshface);

            return mesh;
        }

        /// <summary>
        /// Refreshes ratios, font settings and view flags from the attributes and redraws without a
        /// new solve. While RenderLock is off it rebuilds the displacement lines, rebuilds colors
        /// and meshes only when the mesh view is on, and redraws the active document's views.
        /// </summary>
        public void UpdateRender()
        {
            displacement_ratio = attributes.Condition.deformationDisplay * displayParameter;
            stress_ratio = attributes.Condition.stressDisplay * displayParameter;
            ReactionForceDisplayRatio = attributes.Condition.ReactionForceDisplay * displayParameter;
            fontSize = attributes.Condition.FontSize;
            digitsNumber = attributes.Condition.DigitsNumber;

            N_view = attributes.ResultRadioChecked[0];
            Qy_view = attributes.ResultRadioChecked[1];
            Qz_view = attributes.ResultRadioChecked[2];
            My_view = attributes.ResultRadioChecked[3];
            Mz_view = attributes.ResultRadioChecked[4];
            StressValue_view = attributes.ResultRadioChecked[5];
            StressFill_view = attributes.ResultRadioChecked[6];
            DX_view = attributes.ResultRadioChecked[7];
            DY_view = attributes.ResultRadioChecked[8];
            DZ_view = attributes.ResultRadioChecked[9];
            DXY_view = attributes.ResultRadioChecked[10];
            DYZ_view = attributes.ResultRadioChecked[11];
            DXZ_view = attributes.ResultRadioChecked[12];
            DXYZ_view = attributes.ResultRadioChecked[13];
            ND_view = attributes.ResultRadioChecked[14];
            DisplacementValue_view = attributes.ResultRadioChecked[15];
            DisplacementRender_view = attributes.ResultRadioChecked[16];
            ReactionForceFX_view = attributes.ResultRadioChecked[17];
            ReactionForceFY_view = attributes.ResultRadioChecked[18];
            ReactionForceFZ_view = attributes.ResultRadioChecked[19];
            ReactionForceRX_view = attributes.ResultRadioChecked[20];
            ReactionForceRY_view = attributes.ResultRadioChecked[21];
            ReactionForceRZ_view = attributes.ResultRadioChecked[22];
            ReactionForceValue_view = attributes.ResultRadioChecked[23];

            if (render_lock == false)
            {
                DrawDisplacement();
                if (DisplacementRender_view)
                {
                    AssignDisplacementResult();
                    Render();
                }
                Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        /// <summary>
        /// Returns one message per element per missing link, so ten elements with an unknown
        /// section give ten copies of the same message.
        /// </summary>
        private List<string> RaiseSectionMaterialErrorMessages()
        {
            List<string> errorMessages = new List<string>();
            
            foreach (var el in data.elements)
            {
                if (el.sec_no == -1)
                {
                    errorMessages.Add(EelErrorMessage.NotAssignedSectionNameInBeamElement);
                }

                if (el.mat_no == -1)
                {
                    errorMessages.Add(EelErrorMessage.NotAssignedMaterialNameInBeamElement);
                }
            }

            return errorMessages;
        }

        /// <summary>
        /// Extrudes the section curve by length along direction and returns it as an open Brep,
        /// which the caller caps; position does not enter the result.
        /// </summary>
        private Rhino.Geometry.Brep CreateMember(Rhino.Geometry.Point3d position, double length, Vector3d direction, Curve section)
        {
            Brep brep;
            var surf = Rhino.Geometry.Surface.CreateExtrusion(
                section,
                length * direction);

            brep = surf.ToBrep();
            return brep;
        }

        /// <summary>
        /// Running totals for one material type, created and summed by Statistics and formatted for
        /// the Estimate output.
        /// </summary>
        public class Estimate
        {
            public string MaterialName;
            public double SumLength;
            public double SumVolume;
            public double SumWeight;

            public Estimate()
            {
                MaterialName = "";
                SumLength = 0;
                SumVolume = 0;
                SumWeight = 0;
            }

            /// <summary>
            /// The sums stay at their default 0, and Statistics sets them right after creating the
            /// entry.
            /// </summary>
            public Estimate(string Name)
            {
                MaterialName = Name;
            }
        }

        /// <summary>
        /// Uniform line load record; SetCMQ reads LineNumber (1-based element, 0 for none), Value,
        /// LoadCase and dir from items of data.Uload.
        /// </summary>
        public class FEM_ULoad
        {
            public Line Ln;
            public List<Point3d> LinePoints;
            public List<int> PointNumber;
            public int LineNumber;
            public double Value;
            public string LoadCase;
            public int dir;

            public FEM_ULoad()
            {
                Value = 0;
                LoadCase = "";
                dir = 0;
            }

            public FEM_ULoad(Line ln, List<Point3d> pts, List<int> num, int lnum, double v, string lc, int d)
            {
                Ln = ln;
                LinePoints = pts;
                PointNumber = num;
                LineNumber = lnum;
                Value = v;
                LoadCase = lc;
                dir = d;
            }
        }

        /// <summary>
        /// Nodal load record located by Points; SetLoad matches the point to nodes, writes the
        /// 1-based node into PointNumber and scales X to MZ into solver units.
        /// </summary>
        public class FEM_PLoad
        {
            public Point3d Points;
            public int PointNumber;
            public double X;
            public double Y;
            public double Z;
            public double MX;
            public double MY;
            public double MZ;
            public string LoadCase;

            public FEM_PLoad()
            {
                LoadCase = "";
            }

            public FEM_PLoad(Point3d pts, int num, double x, double y, double z, double mx, double my, double mz, string lc)
            {
                Points = pts;
                PointNumber = num;
                X = x;
                Y = y;
                Z = z;
                MX = mx;
                MY = my;
                MZ = mz;
                LoadCase = lc;
            }
        }

        /// <summary>
        /// Floor load record holding a surface, its points and two direction codes; the
        /// parameterless constructor leaves Sur, the lists and fdir at their defaults.
        /// </summary>
        public class FEM_FLoad
        {
            public Surface Sur;
            public List<Rhino.Geometry.Point3d> FloorPoints;
            public List<int> PointNumber;
            public string LoadName;
            public string LoadCase;
            public int dir;
            public int fdir;

            public FEM_FLoad()
            {
                LoadName = "";
                LoadCase = "";
                dir = 0;
            }

            public FEM_FLoad(Surface s, List<Point3d> pts, List<int> num, string ln, string lc, int d, int fd)
            {
                Sur = s;
                FloorPoints = pts;
                PointNumber = num;
                LoadName = ln;
                LoadCase = lc;
                dir = d;
                fdir = fd;
            }
        }

        /// <summary>
        /// Fixed-end values for both ends of an element; the first-end fields use the plain names
        /// and the second-end ones end in 2.
        /// </summary>
        public class FEM_CMQ
        {
            public int ElementNo;
            public int direction;
            public double C;
            public double M;
            public double Q;
            public double N;
            public double X;
            public double Y;
            public double Z;
            public double MX;
            public double MY;
            public double MZ;

            public double C2;
            public double Q2;
            public double N2;
            public double X2;
            public double Y2;
            public double Z2;
            public double MX2;
            public double MY2;
            public double MZ2;

            public FEM_CMQ()
            {
                ElementNo = 0;
                direction = 0;

                C = 0;
                M = 0;
                Q = 0;
                N = 0;
                X = 0;
                Y = 0;
                Z = 0;
                MX = 0;
                MY = 0;
                MZ = 0;

                C2 = 0;
                Q2 = 0;
                N2 = 0;
                X2 = 0;
                Y2 = 0;
                Z2 = 0;
                MX2 = 0;
                MY2 = 0;
                MZ2 = 0;
            }

            /// <summary>
            /// This twelve-argument constructor fills only the first end and leaves every
            /// second-end field at 0.
            /// </summary>
            public FEM_CMQ(int eNo, int dir, double c, double m, double q, double n, double x, double y, double z, double mx, double my,
                    double mz)
            {
                ElementNo = eNo;
                direction = dir;

                C = c;
                M = m;
                Q = q;
                N = n;
                X = x;
                Y = y;
                Z = z;
                MX = mx;
                MY = my;
                MZ = mz;
            }

            public FEM_CMQ(int eNo, int dir, double c, double m, double q, double n, double x, double y, double z, double mx, double my,
                    double mz, double c2, double q2, double n2, double x2, double y2, double z2, double mx2, double my2, double mz2)
            {
                ElementNo = eNo;
                direction = dir;

                C = c;
                M = m;
                Q = q;
                N = n;
                X = x;
                Y = y;
                Z = z;
                MX = mx;
                MY = my;
                MZ = mz;

                C2 = c2;
                Q2 = q2;
                N2 = n2;
                X2 = x2;
                Y2 = y2;
                Z2 = z2;
                MX2 = mx2;
                MY2 = my2;
                MZ2 = mz2;
            }
        }

        /// <summary>
        /// Section definition with eleven numeric slots in p.
        /// </summary>
        public class SectionInput
        {
            public int no;
            public string name;
            public string type;
            public int elementType;
            public double[] p = new double[11];

            public SectionInput()
            {
                no = 0;
                name = "";
                type = "";
                elementType = 0;
                for (int i = 0; i < 11; i++)
                {
                    p[i] = 0.0;
                }
            }

            public SectionInput(int no_in, string name_in, string type_in, double[] p_in, int elementType_in)
            {
                no = no_in;
                name = name_in;
                type = type_in;
                // CopyTo copies p_in into p, so more than 11 values throws and fewer leave the
                // tail at 0.
                p_in.CopyTo(p, 0);
                elementType = elementType_in;
            }
        }

        /// <summary>
        /// Load definition with nine text slots, copied the same way as SectionInput.
        /// </summary>
        public class LoadInput
        {
            public int no;
            public string name;
            public string[] p = new string[9];

            public LoadInput()
            {
                no = 0;
                name = "";
                for (int i = 0; i < 9; i++)
                {
                    p[i] = "";
                }
            }
            public LoadInput(int no_in, string name_in, string[] p_in)
            {
                no = no_in;
                name = name_in;
                p_in.CopyTo(p, 0);
            }
        }

        /// <summary>
        /// Material definition with five text slots.
        /// </summary>
        public class MaterialInput
        {
            public int no;
            public string name;
            public string type;
            public string[] p = new string[5];

            public MaterialInput()
            {
                no = 0;
                name = "";
                type = "";
                for (int i = 0; i < 5; i++)
                {
                    p[i] = "";
                }
            }
            /// <summary>
            /// The constructor takes type before name, unlike the field order.
            /// </summary>
            public MaterialInput(int no_in, string type_in, string name_in, string[] p_in)
            {
                no = no_in;
                name = name_in;
                type = type_in;
                p_in.CopyTo(p, 0);
            }
        }

        /// <summary>
        /// Bundle sent to the Result output. AssignDisplacementResult assigns result_lines_conta,
        /// the two member trees, the color list and tree and the displacement labels; no other
        /// field is assigned in this component.
        /// </summary>
        public class Result
        {
            public bool N_view;
            public bool My_view;
            public bool Mz_view;
            public bool Qy_view;
            public bool Qz_view;
            public bool DrawFill;

            public double maxN;
            public double minN;
            public double maxQy;
            public double minQy;
            public double maxQz;
            public double minQz;
            public double maxMx;
            public double minMx;
            public double maxMy;
            public double minMy;
            public double maxMz;
            public double minMz;
            public double maxDisplacement;
            public double minDisplacement;

            public bool Displacement_view;
            public bool DisplacementRender_view;
            public bool Value_view;
            private readonly double Stress_text_size = 9.0;
            public List<Rhino.Geometry.Point3d> result_points = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_points_scaled = new List<Point3d>();
            public List<Rhino.Geometry.Line> result_lines = new List<Rhino.Geometry.Line>();
            public List<Rhino.Geometry.Line> result_lines_scaled = new List<Rhino.Geometry.Line>();
            public List<Rhino.Geometry.Line> result_lines_conta = new List<Rhino.Geometry.Line>();



            public List<Rhino.Geometry.Surface> result_N = new List<Rhino.Geometry.Surface>();
            public List<Rhino.Geometry.Surface> result_Qy = new List<Rhino.Geometry.Surface>();
            public List<Rhino.Geometry.Surface> result_Qz = new List<Rhino.Geometry.Surface>();
            public List<Rhino.Geometry.Surface> result_Mx = new List<Rhino.Geometry.Surface>();
            public List<Rhino.Geometry.Surface> result_My = new List<Rhino.Geometry.Surface>();
            public List<Rhino.Geometry.Surface> result_Mz = new List<Rhino.Geometry.Surface>();
            public List<Rhino.Geometry.Surface> result_StressAll = new List<Rhino.Geometry.Surface>();

            public List<Rhino.Geometry.Mesh> result_N_Mesh = new List<Rhino.Geometry.Mesh>();
            public List<Rhino.Geometry.Mesh> result_Qy_Mesh = new List<Rhino.Geometry.Mesh>();
            public List<Rhino.Geometry.Mesh> result_Qz_Mesh = new List<Rhino.Geometry.Mesh>();
            public List<Rhino.Geometry.Mesh> result_Mx_Mesh = new List<Rhino.Geometry.Mesh>();
            public List<Rhino.Geometry.Mesh> result_My_Mesh = new List<Rhino.Geometry.Mesh>();
            public List<Rhino.Geometry.Mesh> result_Mz_Mesh = new List<Rhino.Geometry.Mesh>();
            public List<Rhino.Geometry.Mesh> result_StressAll_Mesh = new List<Rhino.Geometry.Mesh>();


            public List<Color> result_N_color = new List<Color>();
            public List<Color> result_Qy_color = new List<Color>();
            public List<Color> result_Qz_color = new List<Color>();
            public List<Color> result_Mx_color = new List<Color>();
            public List<Color> result_My_color = new List<Color>();
            public List<Color> result_Mz_color = new List<Color>();
            public List<Color> result_Stress_colorAll = new List<Color>();

            public List<string> result_N_text = new List<string>();
            public List<string> result_Qy_text = new List<string>();
            public List<string> result_Qz_text = new List<string>();
            public List<string> result_Mx_text = new List<string>();
            public List<string> result_My_text = new List<string>();
            public List<string> result_Mz_text = new List<string>();
            public List<string> result_Stress_textAll = new List<string>();

            public List<Rhino.Geometry.Point3d> result_N_point = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_Qy_point = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_Qz_point = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_Mx_point = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_My_point = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_Mz_point = new List<Point3d>();
            public List<Rhino.Geometry.Point3d> result_Stress_pointAll = new List<Point3d>();

            public List<string> Displacement_text = new List<string>();
            public List<Rhino.Geometry.Point3d> Displacement_text_point = new List<Rhino.Geometry.Point3d>();

            public DataTree<Rhino.Geometry.Brep> Member_brep_disp = new DataTree<Brep>();
            public DataTree<Rhino.Geometry.Mesh> Member_mesh_disp = new DataTree<Mesh>();
            public DataTree<System.Drawing.Color> result_displacement_colorRGBTree = new DataTree<System.Drawing.Color>();

            private readonly double Displacement_text_size = 9.0;
            public List<string> result_displacement = new List<string>();
            public List<System.Drawing.Color> result_displacement_color = new List<System.Drawing.Color>();
            public List<string> result_stress = new List<string>();
        }

        /// <summary>
        /// Groups the three load lists, each created empty so callers can add to them directly.
        /// </summary>
        public class FEM_LoadInput
        {
            public FEM_LoadInput()
            {
                F_Loads = new List<FEM_FLoad>();
                U_Loads = new List<FEM_ULoad>();
                P_Loads = new List<FEM_PLoad>();
            }

            public List<FEM_FLoad> F_Loads { get; set; }

            public List<FEM_ULoad> U_Loads { get; set; }

            public List<FEM_PLoad> P_Loads { get; set; }
        }

        /// <summary>
        /// Places the component in the primary section of its ribbon panel.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Solver;
            }
        }

        /// <summary>
        /// Fixed identifier Grasshopper uses to match saved definitions to this component, so it
        /// must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2DE05315-A508-4A08-85C2-626F4D500A8C}");

        /// <summary>
        /// Stores the custom attributes both in m_attributes, which Grasshopper uses, and in the
        /// typed field the solve and drawing code read.
        /// </summary>
        public override void CreateAttributes()
        {
            attributes = new SolverComponentCustomAttributes(this);
            m_attributes = attributes;
        }

        /// <summary>
        /// View flags copied from attributes.ResultRadioChecked by SolveInstance and UpdateRender
        /// and read by DrawViewportWires and the draw helpers.
        /// </summary>
        public bool N_view;
        public bool My_view;
        public bool Mz_view;
        public bool Qy_view;
        public bool Qz_view;
        public bool StressValue_view;
        public bool StressFill_view;

        public bool ReactionForceFX_view;
        public bool ReactionForceFY_view;
        public bool ReactionForceFZ_view;
        public bool ReactionForceRX_view;
        public bool ReactionForceRY_view;
        public bool ReactionForceRZ_view;
        public bool ReactionForceValue_view;


        /// <summary>
        /// Result ranges; in this component only maxDisplacement and minDisplacement are written,
        /// by DrawDisplacement.
        /// </summary>
        public double maxN;
        public double minN;
        public double maxQy;
        public double minQy;
        public double maxQz;
        public double minQz;
        public double maxMx;
        public double minMx;
        public double maxMy;
        public double minMy;
        public double maxMz;
        public double minMz;
        public double maxDisplacement;
        public double minDisplacement;

        /// <summary>
        /// DX, DY, DZ and the combined flags choose which translations DrawDisplacement applies; ND
        /// draws the undeformed lines, and the last two turn on meshes and labels.
        /// </summary>
        public bool DX_view;
        public bool DY_view;
        public bool DZ_view;
        public bool DXY_view;
        public bool DYZ_view;
        public bool DXZ_view;
        public bool DXYZ_view;
        public bool ND_view;
        public bool DisplacementRender_view;
        public bool DisplacementValue_view;
        
        //node が加工された値だが、実質手付かずで取得している。
        //その代わり、変形情報を生成している。
        public List<Rhino.Geometry.Point3d> result_points = new List<Rhino.Geometry.Point3d>();       // 各節点に対する variation
        /// <summary>
        /// Scaled node positions and the true and scaled element lines, aligned by index with
        /// data.nodes and data.elements.
        /// </summary>
        public List<Rhino.Geometry.Point3d> result_points_scaled = new List<Point3d>();
        public List<Rhino.Geometry.Line> result_lines = new List<Rhino.Geometry.Line>();
        public List<Rhino.Geometry.Line> result_lines_scaled = new List<Rhino.Geometry.Line>();
        public List<Rhino.Geometry.Line> result_lines_conta = new List<Rhino.Geometry.Line>();
        /// <summary>
        /// Displaced segments keyed by path i·10 + j, one line per path, read by Render.
        /// </summary>
        public DataTree<Rhino.Geometry.Line> result_lines_contaTree = new DataTree<Rhino.Geometry.Line>();


        //要素[始点側]x,y,z, Mx, My, Mz, [終点側]x,y,z,Mx,My,Mz要素の状態を与える。DataTree形式の要素だが、Branchパスの要素数が要素のインデックスナンバーが
        // 本モジュールではイテレーションループにかけることでBranchパスが0～6～12の値が格納される。
        public DataTree<int> result_displacement_colorTree = new DataTree<int>();
        /// <summary>
        /// Colors per segment path, built by AssignDisplacementResult and read by
        /// DrawDisplacementConta and BakeModel.
        /// </summary>
        public DataTree<System.Drawing.Color> result_displacement_colorRGBTree = new DataTree<System.Drawing.Color>();

        //解析作業時に解析対象とした結果
        public LineElementStressPostProcessing LineElementStressPostProcessingData = new LineElementStressPostProcessing();

        private bool output_flag;
        private bool render_view;
        private double offset;
        /// <summary>
        /// Dialog factors times DisplayParameter, set in SolveInstance and UpdateRender.
        /// </summary>
        public double displacement_ratio;
        public double stress_ratio;

        private string midas_pth;
        public List<string> result_displacement = new List<string>();
        public List<System.Drawing.Color> result_displacement_colorRGB = new List<System.Drawing.Color>();

        /// <summary>
        /// One code from 0 to 6 per displayed segment, in element then segment order, paired index
        /// for index with result_lines_conta.
        /// </summary>
        public List<int> result_displacement_color = new List<int>();
        public List<string> result_stress = new List<string>();

        /// <summary>
        /// Undeformed node positions taken from data.points, indexed by node position in
        /// DrawDisplacement.
        /// </summary>
        public List<Rhino.Geometry.Point3d> points = new List<Point3d>();
        public List<Rhino.Geometry.Point3d> point_all = new List<Point3d>();

        /// <summary>
        /// Undeformed member lines from data.lines, divided in DrawDisplacement for comparison with
        /// the displaced lines.
        /// </summary>
        private List<Rhino.Geometry.Line> lines = new List<Rhino.Geometry.Line>();

        /// <summary>
        /// Displacement labels and their anchors, one per node, filled by DrawDisplacement.
        /// </summary>
        public List<string> Displacement_text = new List<string>();
        public List<Rhino.Geometry.Point3d> Displacement_text_point = new List<Rhino.Geometry.Point3d>();
        private readonly double Displacement_text_size = 9.0;

        private readonly double Stress_text_size = 9.0;
    }

}
