/*
 * Runs a free-vibration eigenvalue analysis inside a Grasshopper component. SolveInstance reads a
 * model object, a load-case expression, the number of modes and a lock flag. Unless locked, it
 * numbers the degrees of freedom, builds the stiffness matrix K and a lumped diagonal mass vector
 * M, and solves for natural modes. The numbering is shared state: SetIndex writes data.dIndex with
 * -1 for restrained freedoms, SetFreedom filters it by the enabled directions into FreeIndexes,
 * and SetMass and EigenSolver address M and the eigenvectors through that same numbering. Results
 * stay in fields between solves, so a locked run still redraws and outputs the last results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RCColumn;
using Rhino;
using System.Windows.Forms;

namespace EEL
{
    public partial class EigenSolverComponent : GH_Component
    {
        private EigenSolverComponentCustomAttributes attributes;
        /// <summary>
        /// Replaced on each solve by the object wrapped in the Model input; the methods below read
        /// its nodes, elements, shells and boundaries and write numbering such as dIndex and
        /// nFreedomD back into it.
        /// </summary>
        private DATA.Data data = new DATA.Data();

        //Model
        private int SectionCount;
        private int MaterialCount;

        //Result
        public List<Point3d> points = new List<Point3d>();
        public List<Point3d> point_all = new List<Point3d>();
        private List<Line> lines = new List<Line>();

        //Resultカスタマイズ
        public double modesDisplayRatio;
        public double modesFontSize;
        public int modesDigits;
        public double massDisplayRatio;
        public double massFontSize;
        public int massDigits;
        /// <summary>
        /// Display switches copied on every solve from the eight entries of
        /// attributes.ResultRadioChecked, in the order DX, DY, DZ, DXY, DXZ, DYZ, DXYZ, Value.
        /// </summary>
        public bool DX_view = false, DY_view = false, DZ_view = false;
        public bool DXY_view = false, DXZ_view = false, DYZ_view = false, DXYZ_view = false, Value_view = false;
        /// <summary>
        /// When true, SolveInstance skips all assembly and solving and only redraws and re-outputs
        /// the results kept in the fields from the last unlocked solve.
        /// </summary>
        public bool callock = false;
        /// <summary>
        /// Factor applied only to the three rotational components (RX, RY, RZ) of each output
        /// eigenvector; translational components go out unscaled.
        /// </summary>
        private double dimension = 1000;

        //Drawuld
        public List<Point3d> result_points = new List<Point3d>();
        public List<Line> result_lines = new List<Line>();
        public Mesh result_mesh = new Mesh();

        public string LoadCase = "";
        public List<string> LoadCaseList = new List<string>();
        /// <summary>
        /// Parallel to LoadCaseList: entry i is the factor for load case i, 1.0 when the expression
        /// gave none.
        /// </summary>
        public List<double> LoadCaseParamterList = new List<double>();
        private List<FEM_CMQ> CMQload = new List<FEM_CMQ>();

        //modetext
        public List<string> modesText = new List<string>();

        //input_EigenSolve
        private List<double> Lambda = new List<double>();

        //input
        private int NModes = 1;  //Ex:3  (3次まで)
        /// <summary>
        /// Number of modes actually extracted. SetFreedom sets it to the smaller of NModes and the
        /// count of free translational freedoms, e.g. NModes 5 with only 3 free translational
        /// freedoms gives 3.
        /// </summary>
        private int NModesMax = 1;
        /// <summary>
        /// Six flags for DX, DY, DZ, RX, RY, RZ; 1 lets that direction take part at every node, 0
        /// removes it from FreeIndexes, M and K for the whole model.
        /// </summary>
        private int[] direction;
        private int DisplayModeNo = 1; //Ex:1   (1次のみ)

        /// <summary>
        /// Both are sized FreeIndsCount and indexed by FreeIndexes. M is a plain vector because the
        /// mass matrix is lumped, which lets EigenSolver scale K entry by entry with 1/sqrt(M).
        /// </summary>
        private Eigen.SSMx K;
        double[] M; //係数マトリクスと係数ベクトル

        //FreedomIndexes
        private int[] FreeIndexes;
        /// <summary>
        /// Number of freedoms left after boundary conditions and direction flags; it sets the size
        /// of K and M.
        /// </summary>
        private int FreeIndsCount;

        //output_EigenSolve
        private List<double> AngularFrequencies = new List<double>();
        private List<double> Frequencies = new List<double>();
        private List<double> Periods = new List<double>();
        private DataTree<double> EigenVectors = new DataTree<double>();
        /// <summary>
        /// One branch {i} per extracted mode holding angular frequency, frequency and period;
        /// SolveInstance calls DisplayModes only when this tree has branches.
        /// </summary>
        private DataTree<double> EigenValues = new DataTree<double>();

        public EigenSolverComponent() : base("EEL Eigen Solver(WIP)", "Eigen Solver(WIP)", "固有値解析を行うコンポーネント\n※開発中のコンポーネントです。", "EEL", "Analysis") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddTextParameter("LoadCase", "LoadCase", "荷重を質量に変換する荷重ケース\n並進方向荷重のみ対応", GH_ParamAccess.item);
            pManager.AddIntegerParameter("NumModes", "NumModes", "固有値解析の最大次数", GH_ParamAccess.item);
            pManager.AddIntegerParameter("DisplayModeNo", "DisplayModeNo", "固有モードを表示する次数", GH_ParamAccess.item);
            pManager.AddBooleanParameter("CalLock", "CalLock", "True時に計算処理を停止します。結果は保持されるため描画の切り替えは有効です。", GH_ParamAccess.item);
            // The Model input is flattened so a single item reaches SolveInstance whatever tree it
            // comes from.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            // LoadCase and CalLock are optional, and index 1 and 4 are where AddAutoGenerateInputs
            // attaches its generated sources.
            pManager[1].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output order here fixes the indices 0 to 3 used by the DA.SetData calls at the end
            // of SolveInstance.
            pManager.AddNumberParameter("AngularFrequencies", "AngularFrequencies", "固有円振動数 [rad/s]\nインデックス=次数-1", GH_ParamAccess.list);
            pManager.AddNumberParameter("Frequencies", "Frequencies", "固有振動数 [Hz]\nインデックス=次数-1", GH_ParamAccess.list);
            pManager.AddNumberParameter("Periods", "Periods", "固有周期 [s]\nインデックス=次数-1", GH_ParamAccess.list);
            pManager.AddNumberParameter("EigenVectors", "EigenVectors", "固有ベクトル\nパス番号:{次数;節点インデックス}\n0:DX成分\n1:DY成分\n2:DZ成分\n3:RX成分\n4:RY成分\n5:RZ成分", GH_ParamAccess.tree);
        }
        /// <summary>
        /// Called from BeforeSolveInstance, so it runs ahead of every solve, against the active
        /// canvas document.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            var document = Grasshopper.Instances.ActiveCanvas.Document;
            var controller = new ComponentInputParamController(document, Attributes, Params);
            controller.AddParam(1, AutoGenerateInputParam.LoadCaseValueList);
            controller.AddParam(4, AutoGenerateInputParam.CalLockBooleanToggle);
        }

        protected override void BeforeSolveInstance()
        {
            // 自動入力パラメータの生成
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ObjectWrapper ghw = new GH_ObjectWrapper();
            // Without a Model value the solve returns at once and the stored results are left
            // untouched.
            if (!DA.GetData(0, ref ghw)) return;//Data.ghｍからData.csへ

            //Attributesの取得
            if (ghw != null)
            {
                data = ghw.Value as DATA.Data;
            }
            DA.GetData(1, ref LoadCase);
            // Each of these three inputs must deliver a value, or the solve returns before any
            // analysis or output.
            if (!DA.GetData(2, ref NModes)) return;
            if (!DA.GetData(3, ref DisplayModeNo)) return;
            if (!DA.GetData(4, ref callock)) return;

            #region アンロック判定

            // Without the component license, models with more than 20 beam elements or more than
            // 50 shell elements are rejected. Both checks run so both warnings can show, and the
            // solve returns only after both.
            if (!data.CurrentLicenseStatus.IsAvailableEigenSolverComponent)
            {
                // EigenSolver評価制限：部材数20以下
                bool cantUnlock = false;

                if (data.elements.Count > 20)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelErrorMessage.ExceedBeamElementLimit(20));
                    cantUnlock = true;
                }

                // EigenSolver評価制限：要素数50以下
                if (data.meshelements.Count > 50)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelErrorMessage.ExceedShellElementLimit(50));
                    cantUnlock = true;
                }

                // 評価版の制限を超えた場合
                if (cantUnlock)
                    return;
            }

            #endregion

            // ここから計算処理
            attributes = (EigenSolverComponentCustomAttributes)m_attributes;
            // The freedom switches in Condition come from the custom attributes, so they are read
            // on every solve, locked or not.
            FEMEigenCondition condition = attributes.Condition;

            // View flags are refreshed even when locked, which is what lets a locked component
            // switch its drawing.
            DX_view = attributes.ResultRadioChecked[0];
            DY_view = attributes.ResultRadioChecked[1];
            DZ_view = attributes.ResultRadioChecked[2];
            DXY_view = attributes.ResultRadioChecked[3];
            DXZ_view = attributes.ResultRadioChecked[4];
            DYZ_view = attributes.ResultRadioChecked[5];
            DXYZ_view = attributes.ResultRadioChecked[6];
            Value_view = attributes.ResultRadioChecked[7];

            if (callock == false)
            {
                //Modelのリセット
                data.sections = new List<DATA.Section>();
                data.materials = new List<DATA.Material>();
                data.forces = new List<DATA.Force>();
                data.T = new List<MATRIX.Matrix>();
                data.eke = new List<MATRIX.Matrix>();
                data.eke_local = new List<MATRIX.Matrix>();
                points = data.points;
                lines = data.lines;

                LoadCaseList.Clear();
                LoadCaseParamterList.Clear();
                //CMQloadの削除
                CMQload.Clear();


                // The load-case expression is split into terms on '+', and each term on '*'. For
                // example "DL+LL*0.5" gives LoadCaseList ["DL", "LL"] and factors [1.0, 0.5]. An
                // empty LoadCase yields one empty name with factor 1.0.
                var loadCaseStrArray = LoadCase.Split('+');

                foreach (var load in loadCaseStrArray)
                {
                    var lc_p = load.Split('*');
                    if (lc_p.Length == 1)//lc_p[0]だけしかない = 1という係数が省かれている。
                    {
                        LoadCaseList.Add(lc_p[0]);
                        LoadCaseParamterList.Add(1.0);
                    }
                    // Terms with more than one '*' match neither branch and are dropped; a factor
                    // that is not a number makes Double.Parse throw.
                    if (lc_p.Length == 2)
                    {
                        LoadCaseList.Add(lc_p[0]);
                        LoadCaseParamterList.Add(Double.Parse(lc_p[1]));
                    }
                }

                // solutionClear
                AngularFrequencies.Clear();
                Frequencies.Clear();
                Periods.Clear();
                EigenValues.Clear();
                EigenVectors.Clear();

                // 剛性マトリクスの組み立て
                SetNodes();
                SetSection();
                SetMaterial();
                SetIndex();//節点変位・・・の番号をはく
                direction = new int[6];
                if (condition.FreedomDX) direction[0] = 1;
                if (condition.FreedomDY) direction[1] = 1;
                if (condition.FreedomDZ) direction[2] = 1;
                if (condition.FreedomRX) direction[3] = 1;
                if (condition.FreedomRY) direction[4] = 1;
                if (condition.FreedomRZ) direction[5] = 1;
                SetFreedom();

                // K and M can only be allocated after SetFreedom, because FreeIndsCount is its
                // result.
                K = new Eigen.SSMx(FreeIndsCount);
                M = new double[FreeIndsCount];
                SetCMQ2();
                SetLoad();//荷重を登録
                // SetMass writes into M through FreeIndexes, so it needs both SetFreedom and the
                // allocation of M above.
                SetMass();
                Make_tke();         // 剛性行列の組み立て
                Make_tke_Shell();   // 剛性行列の組み立て

                // 固有値解析
                EigenSolver();//Eigen Solver

                // データをグライド上で見やすくする
                ExportDataGrid();
            } 
            // Get*されたEigenVectorsから描画
            if (EigenValues.BranchCount != 0) { DisplayModes(); }//モードの描画

            //Output
            DA.SetDataList(0, AngularFrequencies);
            DA.SetDataList(1, Frequencies);
            DA.SetDataList(2, Periods);
            DA.SetDataTree(3, EigenVectors);
        }

        /// <summary>
        /// Solves the generalized problem K x = λ M x for the lowest modes and fills the output
        /// lists and trees. Because M is diagonal, it is first turned into a standard symmetric
        /// problem. Lanczos reduction and the QR method then give the eigenvalues, EigenVec gives
        /// the vectors, and these are scaled back and spread over all six freedoms of every node.
        /// </summary>
        public void EigenSolver()
        {
            #region 一般化固有値問題を標準固有値問題に変換            
            // 剛性マトリクスを[K]=[1/sqrt(m)]*[k]*[1/sqrt(m)]という感じで
            double[] rM = M.Select(m => Math.Sqrt(m)).ToArray();
            // KK = M^-1/2 K M^-1/2 keeps the sparse pattern of K, so only the stored entries of
            // each row, listed in K.Indices, are visited.
            Eigen.SSMx KK = new Eigen.SSMx(M.Length);
            for (int i = 0; i < M.Length; i++)
            {
                var idx = K.Indices[i];
                for (int j = 0; j < idx.Length; j++)
                {
                    // Example: K entry 200 between freedoms with masses 4 and 1 becomes 200 / (2 ×
                    // 1) = 100.
                    KK[i, idx[j]] = K.Values[i][j] / (rM[i] * rM[idx[j]]);
                }
            }
            #endregion

            #region 固有値を求める K                        
            // Lanczos returns the tridiagonal diagonal (alpha), off-diagonal (beta) and the basis
            // Q, and the same three are passed back into EigenVec below.
            var QT = KK.Lanczos();
            var alpha = QT.Item1;
            var beta = QT.Item2;
            var Q = QT.Item3;
            // 固有値を求める

            double[] lambda = KK.QRMethod(alpha, beta);//←ここで固有値は求め終わり
            // 昇順に並び替えて、NModesMax次までを抽出
            lambda = lambda.OrderBy(x => x).Take(NModesMax).ToArray();
            // lambda is already sorted ascending and cut to NModesMax, so index 0 is the lowest
            // mode. ω = sqrt(λ), f = ω/2π, T = 1/f; e.g. λ = 400 gives ω = 20 rad/s, f ≈ 3.183 Hz,
            // T ≈ 0.314 s.
            Lambda = lambda.ToList();
            AngularFrequencies = lambda.Select(l => Math.Sqrt(l)).ToList();
            Frequencies = AngularFrequencies.Select(l => l / (2 * Math.PI)).ToList();
            Periods = Frequencies.Select(l => 1 / l).ToList();

            DataTree<double> temp = new DataTree<double>();
            for (int i = 0; i < Lambda.Count; i++)
            {
                // Each EigenValues branch {i} holds [ω, f, T] for mode i, in that order.
                double[] vs = { AngularFrequencies[i], Frequencies[i], Periods[i] };
                temp.AddRange(vs, new GH_Path(i));
            }

            EigenValues = temp;

            #endregion

            #region 固有値解析結果および表示用データの作成
            // k[x]=w^2[m][x]より、x=w^2[m]^{-1}[k][x]
            // x_new=w^2[m]^{0.5}[k][x]としてもよい。

            lambda = lambda.Take(NModes).ToArray();

            // Vectors come out for the standard problem in the KK basis and are not yet
            // displacement shapes.
            List<double[]> EigenVector = KK.EigenVec(lambda, alpha, beta, Q);

            // x = [m]^-0.5 x_new        
            for (int i = 0; i < EigenVector.Count; i++)     // 0次から順に宣言
            {
                for (int j = 0; j < EigenVector[i].Length; j++)
                {
                    // x = M^-1/2 y turns each standard-problem vector back into a shape of the
                    // original K x = λ M x problem.
                    EigenVector[i][j] = EigenVector[i][j] / rM[j];
                }
            }

            #region GHOutPutに格納

            var T = new DataTree<double>();
            for (int i = 0; i < lambda.Length; i++)
            {
                // eigenNo counts every freedom skipped so far across all earlier nodes, so
                // j*6+k-eigenNo equals the compact FreeIndexes number. It uses the same test as
                // SetFreedom, which keeps the two numberings aligned.
                int eigenNo = 0;
                for (int j = 0; j < data.nNode; j++)
                {
                    List<double> result = new List<double>();
                    for (int k = 0; k < 6; k++)
                    {
                        //条件に合わなければ
                        if (direction[k] == 0 || data.dIndex[j * 6 + k] == -1) 
                        {
                            //0を入れる。
                            result.Add(0.0);
                            eigenNo++;//それらの数をシフトの値としてeigenNoに入れる。                            
                        }
                        else
                        {
                            // Example: node 0 fully fixed skips 6 freedoms, so node 1 DX (j = 1, k
                            // = 0) reads entry 6 − 6 = 0.
                            var eigen = EigenVector[i][j * 6 + k - eigenNo];
                   
                            // The first three components go out as they are; the rotational ones
                            // are multiplied by dimension.
                            if (k == 0)
                                result.Add(eigen);
                            else if (k == 1)
                                result.Add(eigen);
                            else if (k == 2)
                                result.Add(eigen);
                            else if (k == 3)
                                result.Add((eigen * dimension));
                            else if (k == 4)
                                result.Add((eigen * dimension));
                            else
                                result.Add((eigen * dimension));
                        }
                    }
                    // Path {mode; node} always holds six values in DX, DY, DZ, RX, RY, RZ order,
                    // with 0.0 for fixed or disabled freedoms.
                    var path = new GH_Path(i, j);
                    T.AddRange(result, path);
                }
            }
            EigenVectors = T;
            #endregion
            #endregion
        }

        /// <summary>
        /// Builds the compact numbering used by K, M and the eigenvectors. A freedom gets the next
        /// number only if its direction is enabled and dIndex is not -1. For example, with only DX
        /// and DY enabled and node 0 fully fixed, node 1 gets [0, 1, -1, -1, -1, -1] and
        /// FreeIndsCount is 2.
        /// </summary>
        public void SetFreedom()
        {
            // This local array shadows the field and is stored into it only at the end.
            int[] FreeIndexes = new int[data.nNode * 6];
            int c = 0;//FreedomCountの値
            int c2 = 0;
            for (int i = 0; i < data.nNode; i++)
            {
                for (int idx = 0; idx < 6; idx++)
                {
                    if (direction[idx] == 0 || data.dIndex[i * 6 + idx] == -1)
                    {
                        FreeIndexes[i*6+idx] = -1;
                    }
                    else
                    {
                        FreeIndexes[i*6+idx] = c;
                        c++;
                        // c2 counts free translational freedoms only; it is the bound used for
                        // NModesMax.
                        if(idx==0||idx==1||idx==2) c2++;
                    }
                }
            }
            FreeIndsCount = c; // NModesがFreeDomsCountを上回っていた場合に
            // Caps the number of modes so that no more modes are asked for than there are free
            // translational freedoms.
            NModesMax = c2 < NModes ? c2 : NModes;//振動モードの次数の最大値。自由度数と比べて小さい方の値を入れる。NullReferenceExceptionへの対応。
            this.FreeIndexes = FreeIndexes;
        }
        /// <summary>
        /// Builds the lumped mass vector M. Beam self-weight and rotary inertia, shell self-weight
        /// and nodal loads are collected per node into a translational total (massNodeL) and a
        /// rotational total (massNodeR). They are then added to each free freedom of the node.
        /// </summary>
        public void SetMass()
        {
            // 例)等分布荷重 q[kN/m^2] = 密度 w[kg/m^3] × 重力加速度 g[m/s^2] × 経間 l[m] / 
            // 1000[kg/t] × 重力加速度 g[m/s^2] × 経間 l[m]
            #region 自重計算
            //節点数
            double[] massNodeL = new double[data.nNode];
            double[] massNodeR = new double[data.nNode];
            double l;
            double eps = 1e-10;//Minの対応   

            //梁の自重計算
            for (int i = 0; i < data.nElement; i++)
            {
                // Beam mass is length × section area × material Rho, divided by 9806650; section
                // and material numbers are 1-based, hence the −1.
                int n = i;
                //梁長さ(m)
                l = data.elements[n].ln.Length;
                //梁重量(kN) = 梁長(m) × 断面積(mm^2) × 比重(kg/m^3) / 9806(m/s^2) / 1000
                double mass = l * data.sections[data.elements[n].sec_no - 1].A * data.materials[data.elements[n].mat_no - 1].Rho / 9806650;

                //梁モーメントイナーシャ(kNm^2)
                double I = mass * l * l / 12;
                //节点半分
                massNodeL[data.elements[n].I] = massNodeL[data.elements[n].I] + mass / 2;
                massNodeL[data.elements[n].J] = massNodeL[data.elements[n].J] + mass / 2;
                // Each end gets half the mass and half of mass × l² / 12, the rotary inertia of a
                // uniform bar about its centre.
                massNodeR[data.elements[n].I] = massNodeR[data.elements[n].I] + I / 2;
                massNodeR[data.elements[n].J] = massNodeR[data.elements[n].J] + I / 2;
            }

            #region シェルの自重計算追加
            for (int i = 0; i < data.nMesh; i++)
            {
                // Thickness is taken from the first ThickList entry whose thickNo matches; with no
                // match, ToList()[0] throws.
                double thickM = data.ThickList.Where(x => x.thickNo == data.meshelements[i].thick_no).ToList()[0].thickM;
                double dens = data.materials[data.meshelements[i].mat_no - 1].Rho;

                DATA.MeshElement me = data.meshelements[i];
                //シェルの重量 3節点メッシュ
                if (me.ms.Faces[0].IsTriangle)
                {

                    // Triangle area is half the length of the cross product of two edge vectors
                    // built from nodes A, B and C.
                    double[] ns = { data.nodes[me.indexA].X, data.nodes[me.indexA].Y, data.nodes[me.indexA].Z };
                    double[] ib = { data.nodes[me.indexB].X, data.nodes[me.indexB].Y, data.nodes[me.indexB].Z };
                    double[] ia = { data.nodes[me.indexC].X, data.nodes[me.indexC].Y, data.nodes[me.indexC].Z };

                    double[] dxs = new double[3];
                    double[] dxi = new double[3];
                    double[] dxa = new double[3];
                    for (int j = 0; j < 3; j++)
                    {
                        dxs[j] = ia[j] - ib[j];
                        dxi[j] = ns[j] - ia[j];
                        dxa[j] = ib[j] - ns[j];
                    }

                    var V = new double[3];
                    {
                        V[0] = -dxa[1] * dxi[2] + dxi[1] * dxa[2];
                        V[1] = -dxa[2] * dxi[0] + dxi[2] * dxa[0];
                        V[2] = -dxa[0] * dxi[1] + dxi[0] * dxa[1];
                    }
                    double A = Math.Sqrt(V[0] * V[0] + V[1] * V[1] + V[2] * V[2]) * 0.5;
                    // Weight is area × thickness × Rho, and the division by 9806.65 matches the
                    // divisor used for nodal loads below.
                    double Sw = A * thickM * dens / 9806.65;

                    massNodeL[me.indexA] += Sw / 3;
                    massNodeL[me.indexB] += Sw / 3;
                    massNodeL[me.indexC] += Sw / 3;
                    // Shells add no rotary inertia, so each node's rotational mass gets eps to
                    // keep the later division by sqrt(M) finite.
                    massNodeR[me.indexA] += eps;
                    massNodeR[me.indexB] += eps;
                    massNodeR[me.indexC] += eps;
                }
                //シェルの重量 4節点メッシュ
                if (me.ms.Faces[0].IsQuad)
                {
                    int[] v123 = { 0, 1, 2 };
                    // Element type is decided by the first face of the element's mesh; a quad is
                    // handled as the two triangles ABC and CDA.
                    double[] TESTA = { data.nodes[me.indexA].X, data.nodes[me.indexA].Y, data.nodes[me.indexA].Z };
                    double[] TESTB = { data.nodes[me.indexB].X, data.nodes[me.indexB].Y, data.nodes[me.indexB].Z };
                    double[] TESTC = { data.nodes[me.indexC].X, data.nodes[me.indexC].Y, data.nodes[me.indexC].Z };
                    double[] TESTD = { data.nodes[me.indexD].X, data.nodes[me.indexD].Y, data.nodes[me.indexD].Z };

                    List<double> dx = v123.Select(ii => TESTB[ii] - TESTA[ii]).ToList();//BA
                    List<double> dy = v123.Select(ii => TESTC[ii] - TESTB[ii]).ToList();//CB
                    List<double> dz = v123.Select(ii => TESTD[ii] - TESTC[ii]).ToList();//DC
                    List<double> ea = v123.Select(ii => TESTA[ii] - TESTD[ii]).ToList();//AD

                    //2つの面積
                    double area1 = Math.Sqrt(Math.Pow(dx[1] * dy[2] - dx[2] * dy[1], 2) +
                                           Math.Pow(dx[2] * dy[0] - dx[0] * dy[2], 2) +
                                           Math.Pow(dx[0] * dy[1] - dx[1] * dy[0], 2)) / 2;
                    // Second triangle C, D, A, from edges DC and AD; the sum of the two triangle
                    // areas is the quad area.
                    double area2 = Math.Sqrt(Math.Pow(dz[1] * ea[2] - dz[2] * ea[1], 2) +
                                           Math.Pow(dz[2] * ea[0] - dz[0] * ea[2], 2) +
                                           Math.Pow(dz[0] * ea[1] - dz[1] * ea[0], 2)) / 2;
                    double area_one = area1 + area2;

                    var area = area_one;

                    double Sw = area * thickM * dens / 9806.65;

                    // Quad weight is split equally over its four nodes, as the triangle weight is
                    // split over three.
                    massNodeL[me.indexA] += Sw / 4;
                    massNodeL[me.indexB] += Sw / 4;
                    massNodeL[me.indexC] += Sw / 4;
                    massNodeL[me.indexD] += Sw / 4;
                    massNodeR[me.indexA] += eps;
                    massNodeR[me.indexB] += eps;
                    massNodeR[me.indexC] += eps;
                    massNodeR[me.indexD] += eps;
                }
            }
            #endregion
            #endregion
        
            #region massMatrixに落とし込み

            for (int i = 0; i < data.nNode; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Nodes with disabled or fixed freedoms drop their mass there; indexes 0 to 2
                    // take translational mass, 3 to 5 rotational.
                    var idx = FreeIndexes[i * 6 + j];
                    if (idx == -1) continue;
                    if (j < 3)
                        M[idx] += massNodeL[i];
                    else
                        M[idx] += massNodeR[i];
                }
            }

            // 荷重も質量に加算            
            for (int i = 0; i < data.nForce; i++)
            {
                // Each nodal force adds its magnitude, divided by 9806.65, to every free
                // translational freedom of its node.
                var f = data.forces[i];
                //その節点に対する自由度に割り当てられた番号を変数idxX/Y/Zに格納する。
                int idxX = FreeIndexes[f.No * 6];
                int idxY = FreeIndexes[f.No * 6 + 1];
                int idxZ = FreeIndexes[f.No * 6 + 2];
                // Example: force (3, 4, 0) gives w = 5, so each free DX, DY and DZ entry of that
                // node gets 5 / 9806.65.
                double w = Math.Sqrt(f.X * f.X + f.Y * f.Y + f.Z * f.Z);
                // 接点荷重を質量に反映
                if (idxX != -1)
                    M[idxX] += w / 9806.65;
                if (idxY != -1)
                    M[idxY] += w / 9806.65;
                if (idxZ != -1)
                    M[idxZ] += w / 9806.65;
            }
            #endregion

        }

        /// <summary>
        /// Sizes dIndex to six freedoms per node; SetIndex must come after this call.
        /// </summary>
        public void SetNodes()
        {
            data.nFreedom = data.nNode * 6;
            data.dIndex = new int[data.nFreedom];
        }

        /// <summary>
        /// Numbers all freedoms 0 to 6n−1 node by node, marks restrained ones -1, then closes the
        /// gaps. For one node with X fixed, [0, 1, 2, 3, 4, 5] becomes [-1, 1, 2, 3, 4, 5] and then
        /// [-1, 0, 1, 2, 3, 4], with nFreedomD = 5.
        /// </summary>
        private void SetIndex()
        {
            int i, j;       // 反復変数
            int c = 0;      // FreeDomの値
                            // 自由度に関する一連の番号付け
            for (i = 0; i < data.nNode; i++)
            {
                data.dIndex[6 * i] = c++;
                data.dIndex[6 * i + 1] = c++;
                data.dIndex[6 * i + 2] = c++;
                data.dIndex[6 * i + 3] = c++;
                data.dIndex[6 * i + 4] = c++;
                data.dIndex[6 * i + 5] = c++;
            }
            // nFreedomD starts at the full count and loses one for each -1 found by the
            // renumbering loop.
            data.nFreedomD= c;       //全体方程式に関与する未知変数の数を設定する
                                    // 境界条件による番号の修正
            for (i = 0; i < data.nBound; i++)
            {

                for (j = 0; j < 6; j++)
                {
                    // A boundary flag equal to 1 fixes that freedom of node No; other values leave
                    // it free.
                    if (data.boundaries[i].X == 1) data.dIndex[data.boundaries[i].No * 6]     = -1;
                    if (data.boundaries[i].Y == 1) data.dIndex[data.boundaries[i].No * 6 + 1] = -1;
                    if (data.boundaries[i].Z == 1) data.dIndex[data.boundaries[i].No * 6 + 2] = -1;
                    if (data.boundaries[i].RX == 1) data.dIndex[data.boundaries[i].No * 6 + 3] = -1;
                    if (data.boundaries[i].RY == 1) data.dIndex[data.boundaries[i].No * 6 + 4] = -1;
                    if (data.boundaries[i].RZ == 1) data.dIndex[data.boundaries[i].No * 6 + 5] = -1;

                }
            }

            // dIndex[i] = -1 の部分は本来の方程式数から削除されたことを意味しているので、修正する
            // 追加荷重による変位の算定においても適用
            for (i = 0; i < data.nFreedom; i++)            
            {
                // Every later numbered freedom moves down by one, so after the pass the free
                // freedoms are numbered 0 to nFreedomD−1 without gaps.
                if (data.dIndex[i] == -1)    // 以降の番号を一つずつ減らす
                {
                    for (j = i + 1; j < data.nFreedom; j++)
                        if (data.dIndex[j] != -1) data.dIndex[j]--;
                    data.nFreedomD -= 1;
                }
            }

            // A model with every freedom restrained cannot be solved, so an exception stops the
            // solve here.
            if(data.nFreedomD == 0)
            {
                throw new Exception(EelErrorMessage.DegreeOfFreedomIsZero);
            }
        }
    }
}
