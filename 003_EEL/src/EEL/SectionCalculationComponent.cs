/*
 * Runs a member stress check inside Grasshopper. It reads a model and a solver result, then works
 * out per-element stresses, allowable stresses and check ratios for user (W_SB, W_SR), steel and
 * concrete members. It turns these into coloured quad meshes for the viewport and into data
 * outputs. SolveInstance first copies the radio-button states from the custom attributes; then,
 * unless CalLock is true, it casts the inputs, checks the licence, sizes scResult, copies display
 * settings and calls AllowableStress, DrawStressRatio, DrawAllowableStress and ExportDataGrid in
 * that order, the last three reading what the first fills. The mesh, colour, text and point lists
 * and the output trees are fields that DrawViewportWires and later solves read, so a locked solve
 * re-sends the last results and the views can still be switched.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MATRIX;
using Matrix = MATRIX.Matrix;
using Rhino.Display;
using Grasshopper.Kernel.Types;
using Color = System.Drawing.Color;
using Grasshopper.Kernel.Data;
using EEL.Properties;


namespace EEL
{
    /// <summary>
    /// Holds the model, the solver result and scResult between solves, plus one set of parallel
    /// lists (mesh, colour, label, label point) per view. Each build loop appends one mesh, one
    /// label and one label point per element, so index k in those lists belongs to element k.
    /// </summary>
    public sealed class SectionCalculationComponent : GH_Component
    {

        /// <summary>
        /// Stress views, set from ResultRadioChecked indices 0 to 4 by AssignRadioButtonStatus.
        /// DrawViewportWires draws one set per true flag, so several sets can show at once.
        /// </summary>
        public bool Sigma_axis_view = false;
        public bool Tau_y_view = false;
        public bool Tau_z_view = false;
        public bool Sigma_by_view = false;
        public bool Sigma_bz_view = false;
        /// <summary>
        /// Index 5 of ResultRadioChecked; when true, the stress meshes are also filled with their
        /// vertex colours.
        /// </summary>
        public bool DrawFill = false;
        /// <summary>
        /// Check-ratio views, set from StressRatioRadioButtonChecked indices 0 to 6. Each one picks
        /// one of the seven ratio mesh sets built by DrawAllowableStress.
        /// </summary>
        public bool NA_view = false;
        public bool QyA_view = false;
        public bool QzA_view = false;
        public bool MyA_view = false;
        public bool MzA_view = false;
        public bool NMyMz_view = false;
        public bool Combi_view = false;
        /// <summary>
        /// Indices 7 and 8 of StressRatioRadioButtonChecked: fill the ratio meshes, and write the
        /// rounded ratio labels. DrawValueStressRatio has no initializer and starts false.
        /// </summary>
        public bool DrawByFillStressRatio = false;
        public bool DrawValueStressRatio;
        /// <summary>
        /// Extremes of the raw stresses over the elements, written by DrawStressRatio and used
        /// there for the colour thresholds and the auto scale. N is signed; the shear and bending
        /// values are magnitudes.
        /// </summary>
        public double maxN = 0f;
        public double minN = 0f;
        public double maxQy = 0f;
        public double minQy = 0f;
        public double maxQz = 0f;
        public double minQz = 0f;
        public double maxMx = 0f;
        public double minMx = 0f;
        public double maxMy = 0f;
        public double minMy = 0f;
        public double maxMz = 0f;
        public double minMz = 0f;
        public double displacement_ratio = 0f;
        /// <summary>
        /// Offset per unit stress for the stress meshes. AssignAttributeStatus sets it to
        /// stressDisplay × DisplayParameter; DrawStressRatio reads it as the numerator of its scale
        /// and then overwrites it with the scale it used.
        /// </summary>
        public double stress_ratio = 0f;
        /// <summary>
        /// Seven ratios each, in the order NA, QyA, QzA, MyA, MzA, NMyMz, Combi, as written by
        /// DrawAllowableStress. SolveInstance sends them to outputs 2 and 3.
        /// </summary>
        public List<double> maxAllowableStress = new List<double>();
        public List<double> minAllowableStress = new List<double>();
        /// <summary>
        /// Offset per unit ratio for the ratio meshes. AssignAttributeStatus sets it to
        /// AllowableStressDisplay × DisplayParameter, then DrawAllowableStress divides it in place.
        /// The reset before each calculation keeps the division from compounding over solves.
        /// </summary>
        public double allowable_stress_ratio = 0f;
        /// <summary>
        /// Minimum and maximum of each check ratio over the elements and, for the per-end ratios,
        /// over both ends.
        /// </summary>
        public double maxNA = 0f;
        public double minNA = 0f;
        public double maxQyA = 0f;
        public double minQyA = 0f;
        public double maxQzA = 0f;
        public double minQzA = 0f;
        public double maxMyA = 0f;
        public double minMyA = 0f;
        public double maxMzA = 0f;
        public double minMzA = 0f;
        public double minNMyMz = 0f;
        public double maxNMyMz = 0f;
        public double minCombi = 0f;
        public double maxCombi = 0f;
        /// <summary>
        /// Multiplier on both display scales in AssignAttributeStatus; at 1 the settings from the
        /// attributes pass through unchanged.
        /// </summary>
        public double DisplayParameter { get; set; } = 1d;
        /// <summary>
        /// Label height in screen pixels: the draw methods divide it by the viewport's pixels per
        /// unit. Replaced by Condition.FontSize on each solve that reaches the calculation.
        /// </summary>
        public double DisplayFontSize { get; set; } = 9d;
        /// <summary>
        /// Rounding digits for the ratio labels; the stress labels round to 2 digits regardless of
        /// this value.
        /// </summary>
        public int DiplayDigits { get; set; } = 2;
        /// <summary>
        /// Index 6 of ResultRadioChecked; turns on the numeric labels of the stress views.
        /// </summary>
        public bool Value_view = false;
        readonly double Displacement_text_size = 9;

        /// <summary>
        /// Model cast from input 0. It is replaced only when the calculation runs, so a locked
        /// solve still draws and exports from the last model.
        /// </summary>
        DATA.Data data = new DATA.Data();
        /// <summary>
        /// Solver result cast from input 1; the calculation stops when this cast gives null.
        /// </summary>
        SolverComponent.Result result = new SolverComponent.Result();
        DATA.SectionCalcularionRESULT scResult = new DATA.SectionCalcularionRESULT();
        /// <summary>
        /// Five stress views: axial, two shears and two bending stresses. DrawStressRatio fills the
        /// mesh, colour, text and point lists of one view together.
        /// </summary>
        public List<Mesh> result_Sax = new List<Mesh>();
        public List<Mesh> result_Ty = new List<Mesh>();
        public List<Mesh> result_Tz = new List<Mesh>();
        public List<Mesh> result_Sby = new List<Mesh>();
        public List<Mesh> result_Sbz = new List<Mesh>();
        public List<Color> result_Sax_color = new List<Color>();
        public List<Color> result_Ty_color = new List<Color>();
        public List<Color> result_Tz_color = new List<Color>();
        public List<Color> result_Sby_color = new List<Color>();
        public List<Color> result_Sbz_color = new List<Color>();
        public List<string> result_Sax_text = new List<string>();
        public List<string> result_Ty_text = new List<string>();
        public List<string> result_Tz_text = new List<string>();
        public List<string> result_Sby_text = new List<string>();
        public List<string> result_Sbz_text = new List<string>();
        public List<Point3d> result_Sax_point = new List<Point3d>();
        public List<Point3d> result_Ty_point = new List<Point3d>();
        public List<Point3d> result_Tz_point = new List<Point3d>();
        public List<Point3d> result_Sby_point = new List<Point3d>();
        public List<Point3d> result_Sbz_point = new List<Point3d>();
        public List<Point3d> points = new List<Point3d>();

        public List<Point3d> point_all = new List<Point3d>();

        /// <summary>
        /// Seven ratio views. Each _Limit mesh is offset by the display scale times 1, so it marks
        /// where a ratio of exactly 1 would reach, and the ratio mesh can be compared with it on
        /// screen.
        /// </summary>
        public List<Mesh> result_NA = new List<Mesh>();
        public List<Mesh> result_QyA = new List<Mesh>();
        public List<Mesh> result_QzA = new List<Mesh>();
        public List<Mesh> result_MyA = new List<Mesh>();
        public List<Mesh> result_MzA = new List<Mesh>();
        public List<Mesh> result_NMyMz = new List<Mesh>();
        public List<Mesh> result_Combi = new List<Mesh>();
        public List<Mesh> result_NA_Limit = new List<Mesh>();
        public List<Mesh> result_QyA_Limit = new List<Mesh>();
        public List<Mesh> result_QzA_Limit = new List<Mesh>();
        public List<Mesh> result_MyA_Limit = new List<Mesh>();
        public List<Mesh> result_MzA_Limit = new List<Mesh>();
        public List<Mesh> result_NMyMz_Limit = new List<Mesh>();
        public List<Mesh> result_Combi_Limit = new List<Mesh>();
        public List<Color> result_NA_color = new List<Color>();
        public List<Color> result_QyA_color = new List<Color>();
        public List<Color> result_QzA_color = new List<Color>();
        public List<Color> result_MyA_color = new List<Color>();
        public List<Color> result_MzA_color = new List<Color>();
        public List<Color> result_NMyMz_color = new List<Color>();
        public List<Color> result_Combi_color = new List<Color>();
        public List<string> result_NA_text { get; set; } = new List<string>();
        public List<string> result_QyA_text = new List<string>();
        public List<string> result_QzA_text = new List<string>();
        public List<string> result_MyA_text = new List<string>();
        public List<string> result_MzA_text = new List<string>();
        public List<string> result_NMyMz_text = new List<string>();
        public List<string> result_Combi_text = new List<string>();
        public List<Point3d> result_NA_point = new List<Point3d>();
        public List<Point3d> result_QyA_point = new List<Point3d>();
        public List<Point3d> result_QzA_point = new List<Point3d>();
        public List<Point3d> result_MyA_point = new List<Point3d>();
        public List<Point3d> result_MzA_point = new List<Point3d>();
        public List<Point3d> result_NMyMz_point = new List<Point3d>();
        public List<Point3d> result_Combi_point = new List<Point3d>();
        private List<Line> lines = new List<Line>();

        /// <summary>
        /// Term input, 0 to 3. It is read on every solve that has both a model and a result, even
        /// when locked. If the optional input gives nothing, GetData leaves the earlier value,
        /// which starts at 0.
        /// </summary>
        private int LoadTermNumber;
        /// <summary>
        /// Output trees with one branch per checked element, path {element index}. StressRatioOut
        /// holds 9 stresses per branch and AllowableStressRatioOut holds 13 ratios, in the order
        /// given in the output descriptions.
        /// </summary>
        DataTree<double> StressRatioOut = new DataTree<double>();
        DataTree<double> AllowableStressRatioOut = new DataTree<double>();
        DataTree<double> AllowableStressOut = new DataTree<double>();


        /// <summary>
        /// Passes the component's name, nickname, description, tab ("EEL") and panel ("Analysis")
        /// to GH_Component.
        /// </summary>
        public SectionCalculationComponent() : base("EEL Section Calculation", "Section Calculation", "断面算定を行うコンポーネント", "EEL", "Analysis")
        {
        }



        /// <summary>
        /// Adds the standard component menu, a separator and three items whose click handlers live
        /// on WebsiteController; returning true lets the menu show.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenSectionCalculationComponentHelpMenu_Onclick);
            return true;
        }


        /// <summary>
        /// Model and Result arrive as generic wrappers and are unwrapped by casting in
        /// SolveInstance. Term and CalLock are marked optional, so the component still runs with
        /// only the first two inputs connected.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nSolverコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddGenericParameter("Result", "Result", "解析結果情報\nSolverコンポーネントのResultアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Term", "Term", "検定を行う荷重継続期間", GH_ParamAccess.item);
            pManager.AddBooleanParameter("CalLock", "CalLock", "True時に計算処理を停止します。結果は保持されるため描画の切り替えは有効です。", GH_ParamAccess.item);

            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }
        /// <summary>
        /// The first two outputs get data trees with one branch per checked element; the last two
        /// get flat lists of seven numbers.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("StressRatio", "StressRatio", "各部材の応力度\nパス番号:部材インデックス\n0:軸応力度Sax [N/mm2]\n1:始点側の要素座標系y軸方向のせん断応力度Tyi [N/mm2]\n2:始点側の要素座標系z軸方向のせん断応力度Tzi [N/mm2]\n3:始点側の要素座標系y軸回りの曲げ応力度Sbyi [N/mm2]\n4:始点側の要素座標系z軸回りの曲げ応力度Sbzi [N/mm2]\n5:終点側の要素座標系y軸方向のせん断応力度Tyj [N/mm2]\n6:終点側の要素座標系z軸方向のせん断応力度Tzj [N/mm2]\n7:終点側の要素座標系y軸回りの曲げ応力度Sbyj [N/mm2]\n8:終点側の要素座標系z軸回りの曲げ応力度Sbzj [N/mm2]", GH_ParamAccess.list);
            pManager.AddNumberParameter("AllowableStress", "AllowableStressRatio", "検定比\n0:軸力NA\n1:始点側の要素座標系y軸方向のせん断力QyAi\n2:終点側の要素座標系z軸方向のせん断力QzAi\n3:始点側の要素座標系y軸回りの曲げモーメントMyAi\n4:始点側の要素座標系z軸回りの曲げモーメントMzAi\n5:終点側の要素座標系y軸方向のせん断力QyAj\n6:終点側の要素座標系z軸方向のせん断力QzAj\n7:終点側の要素座標系y軸回りの曲げモーメントMyAj\n8:終点側の要素座標系z軸回りの曲げモーメントMzAj\n9:始点側の軸力+2軸曲げNA+MyAi+MzAi\n10:終点側の軸力+2軸曲げNA+MyAj+MzAj\n11:始点側の組合せ応力度N+Mi+Qi\n12:終点側の組合せ応力度N+Mj+Qj", GH_ParamAccess.list);
            pManager.AddNumberParameter("MaxAllowableStress", "MaxAllowableStressRatio", "最大検定比\n0:軸力NA\n1:要素座標系y軸方向のせん断力QyA\n2:要素座標系z軸方向のせん断力QzA\n3:要素座標系y軸回りの曲げモーメントMyA\n4:要素座標系z軸回りの曲げモーメントMzA\n5:軸力+2軸曲げNA+MyA+MzA\n6:組合せ応力度N+M+Q", GH_ParamAccess.list);
            pManager.AddNumberParameter("MinAllowableStress", "MinAllowableStressRatio", "最大検定比\n0:軸力NA\n1:要素座標系y軸方向のせん断力QyA\n2:要素座標系z軸方向のせん断力QzA\n3:要素座標系y軸回りの曲げモーメントMyA\n4:要素座標系z軸回りの曲げモーメントMzA\n5:軸力+2軸曲げNA+MyA+MzA\n6:組合せ応力度N+M+Q", GH_ParamAccess.list);
        }
        
        /// <summary>
        /// Attaches generated sources to inputs 2 and 3, a value list for Term and a boolean toggle
        /// for CalLock, through ComponentInputParamController on the active canvas document.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Instances.ActiveCanvas.Document;
            ComponentInputParamController pc = new ComponentInputParamController(doc, this.Attributes, this.Params);
            pc.AddParam(2, AutoGenerateInputParam.LoadTermValueLIst);
            pc.AddParam(3, AutoGenerateInputParam.CalLockBooleanToggle);
        }

        /// <summary>
        /// Runs before every solution, so the generated inputs are in place before SolveInstance
        /// reads them.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ObjectWrapper test = new GH_ObjectWrapper();
            GH_ObjectWrapper testResult = new GH_ObjectWrapper();
            bool CalLock = false;
            // Copied before the input checks, so toggling a view takes effect even on a locked
            // solve or on one that returns early.
            AssignRadioButtonStatus();

            // Without a model or a result, the method returns before setting any output.
            if (!DA.GetData(0, ref test))
                return;
            if (!DA.GetData(1, ref testResult))
                return;
            // GetData leaves the ref value alone when an optional input has no data, so CalLock
            // stays false and LoadTermNumber keeps its last value.
            DA.GetData(2, ref LoadTermNumber);
            DA.GetData(3, ref CalLock);


            // With CalLock true, everything inside is skipped. The fields keep the last scResult,
            // meshes and output data, which are re-sent after this block.
            if (!CalLock)
            {
                // The as casts give null for any other wrapped type, and the method then returns
                // without setting outputs.
                data = test?.Value as DATA.Data;
                result = testResult?.Value as SolverComponent.Result;
                if (data == null || result == null)
                    return;

                // Licence gate read from the model data; when it fails, an error message is shown
                // and nothing is calculated.
                if(!data.CurrentLicenseStatus.IsAvailableSectionCalculationComponent)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.NotAvailableForCurrentLicense ?? "");
                    return;
                }

                // Sizes the scResult arrays to nElement. Elements that AllowableStress skips keep
                // the values set here.
                scResult.Initialize(data.nElement);
                // Display scales, font size and digits must be copied before the two draw methods
                // use them.
                AssignAttributeStatus();

                // Order matters: the calculation fills scResult, and both draw methods and the
                // export read it. DrawStressRatio and DrawAllowableStress also seed their extremes
                // from element 0.
                CalculationSection();
                DrawStressRatio();
                DrawAllowableStress();
                ExportDataGrid();
                
            }

            // Sent on locked solves too, giving the results of the last calculation.
            DA.SetDataTree(0, StressRatioOut);
            DA.SetDataTree(1, AllowableStressRatioOut);
            DA.SetDataList(2, maxAllowableStress);
            DA.SetDataList(3, minAllowableStress);

        }

        /// <summary>
        /// Places the component in the secondary group of its panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.EEL_SectionCalculation;
            }
        }

        /// <summary>
        /// Fixed identifier that Grasshopper uses to match saved component instances to this type;
        /// changing it breaks that match.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("F9E90F91-7793-4635-BB70-D5E14C3487DE"); }
        }

        /// <summary>
        /// Creates the custom attributes and keeps a typed reference in attributes, which the
        /// calculation and radio-state methods read.
        /// </summary>
        public override void CreateAttributes()
        {
            m_attributes = new SectionCalculationComponentCustomAttributes(this);
            this.attributes = (SectionCalculationComponentCustomAttributes)m_attributes;
        }

        /// <summary>
        /// Typed view of m_attributes, holding the radio states and the SectionCalculationCondition
        /// settings.
        /// </summary>
        public SectionCalculationComponentCustomAttributes attributes { get; set; }


        /// <summary>
        /// Runs the member check for the Term read from input 2.
        /// </summary>
        void CalculationSection()
        {
            AllowableStress(LoadTermNumber);
        }
        /// <summary>
        /// Maps radio arrays to flags. ResultRadioChecked 0–6 go to the five stress views, fill and
        /// labels; StressRatioRadioButtonChecked 0–8 go to the seven ratio views, fill and labels.
        /// </summary>
        void AssignRadioButtonStatus()
        {
            Sigma_axis_view = attributes.ResultRadioChecked[0];
            Tau_y_view = attributes.ResultRadioChecked[1];
            Tau_z_view = attributes.ResultRadioChecked[2];
            Sigma_by_view = attributes.ResultRadioChecked[3];
            Sigma_bz_view = attributes.ResultRadioChecked[4];
            DrawFill = attributes.ResultRadioChecked[5];
            Value_view = attributes.ResultRadioChecked[6];

            NA_view = attributes.StressRatioRadioButtonChecked[0];
            QyA_view = attributes.StressRatioRadioButtonChecked[1];
            QzA_view = attributes.StressRatioRadioButtonChecked[2];
            MyA_view = attributes.StressRatioRadioButtonChecked[3];
            MzA_view = attributes.StressRatioRadioButtonChecked[4];
            NMyMz_view = attributes.StressRatioRadioButtonChecked[5];
            Combi_view = attributes.StressRatioRadioButtonChecked[6];
            DrawByFillStressRatio = attributes.StressRatioRadioButtonChecked[7];
            DrawValueStressRatio = attributes.StressRatioRadioButtonChecked[8];
        }

        /// <summary>
        /// Copies display settings from the attributes. For example, stressDisplay 2 with
        /// DisplayParameter 1 gives stress_ratio 2, before DrawStressRatio divides it by the stress
        /// scale.
        /// </summary>
        void AssignAttributeStatus()
        {
            stress_ratio = attributes.Condition.stressDisplay * DisplayParameter;
            allowable_stress_ratio = attributes.Condition.AllowableStressDisplay * DisplayParameter;
            DisplayFontSize = attributes.Condition.FontSize;
            DiplayDigits = attributes.Condition.DigitsNumber;
        }


        /// <summary>
        /// Returns true when any of the four strengths lies within eps of zero on either side. With
        /// eps 0.001, a strength of 0.0005 or −0.0005 counts as zero, while 0.002 does not.
        /// </summary>
        bool ContainsZeroStrengthValue(double Fc, double Ft, double Fb, double Fs, double eps)
        {
            if (Math.Abs(Fc) <= eps || Math.Abs(Ft) <= eps || Math.Abs(Fb) <= eps || Math.Abs(Fs) <= eps)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a one-face quad mesh whose vertices 0 to 3 follow the argument order. Callers
        /// pass node I, offset I, offset J, node J, so the face runs around the outline of the
        /// diagram strip.
        /// </summary>
        private Mesh CreateMeshFromPoints(Point3d point1, Point3d point2, Point3d point3, Point3d point4)
        {
            Mesh mesh = new Mesh();
            MeshFace face = default(MeshFace);

            face.A = 0;
            face.B = 1;
            face.C = 2;
            face.D = 3;
            mesh.Vertices.Add(point1);
            mesh.Vertices.Add(point2);
            mesh.Vertices.Add(point3);
            mesh.Vertices.Add(point4);
            mesh.Faces.AddFace(face);

            return mesh;
        }

        /// <summary>
        /// Draws one ratio set: each ratio mesh outlined in its vertex colour, each limit mesh
        /// outlined in black, then optional labels and fill. stress and stressLimit are indexed
        /// together, so both lists need the same length, as DrawAllowableStress builds them.
        /// </summary>
        public void DrawAllowableStressRatio(IGH_PreviewArgs args, List<Color> color, List<Mesh> stress, List<string> textStress, List<Point3d> pointStress, List<Mesh> stressLimit)
        {
            int num = stress.Count;

            for (int i = 0; i < num; i++)
            {
                // VertexColors[0] is the colour SetStressMeshColor painted on every vertex of the
                // mesh.
                args.Display.DrawMeshWires(stress[i], stress[i].VertexColors[0]);
                args.Display.DrawMeshWires(stressLimit[i], stressLimit[i].VertexColors[0]);
            }

            if (DrawValueStressRatio)
            {

                Plane screenPlane;
                // The far plane supplies an orientation facing the screen; only its origin is
                // moved to each label point below.
                args.Viewport.GetFrustumFarPlane(out screenPlane);


                for (int j = 0; j < pointStress.Count; j++)
                {
                    string s = textStress[j];
                    double fontSize = DisplayFontSize;
                    Point3d pt = pointStress[j];
                    screenPlane.Origin = pt;
                    double depth;
                    // GetWorldToScreenScale gives pixels per world unit at the point. Dividing by
                    // it turns the pixel size into world units, so labels keep the same screen
                    // height. For example, 9 pixels at 3 pixels per unit gives a text height of 3
                    // units.
                    args.Viewport.GetWorldToScreenScale(pt, out depth);
                    fontSize /= depth;
                    Text3d t = new Text3d(s, screenPlane, fontSize);
                    args.Display.Draw3dText(t, Color.Black);
                    // A Text3d is created per label on every redraw and disposed right after
                    // drawing.
                    t.Dispose();
                }
            }

            // The false-colour fill uses the vertex colours, so it shows the same colour as the
            // outline.
            if (DrawByFillStressRatio)
            {
                for (int i = 0; i < num; i++)
                {
                    args.Display.DrawMeshFalseColors(stress[i]);
                }
            }


        }
        /// <summary>
        /// Draws nothing while the component is hidden and not selected, or while it is locked.
        /// Otherwise it draws each set whose flag is true, stress sets first, then ratio sets.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {

            if ((Hidden && !Attributes.Selected) || Locked)
            {
                return;
            }
            if (Sigma_axis_view)
            {
                DrawStressRatio(args, result_Sax_color, result_Sax, result_Sax_text, result_Sax_point);
            }
            if (Tau_y_view)
            {
                DrawStressRatio(args, result_Ty_color, result_Ty, result_Ty_text, result_Ty_point);
            }
            if (Tau_z_view)
            {
                DrawStressRatio(args, result_Tz_color, result_Tz, result_Tz_text, result_Tz_point);
            }
            if (Sigma_by_view)
            {
                DrawStressRatio(args, result_Sby_color, result_Sby, result_Sby_text, result_Sby_point);
            }
            if (Sigma_bz_view)
            {
                DrawStressRatio(args, result_Sbz_color, result_Sbz, result_Sbz_text, result_Sbz_point);
            }
            if (NA_view)
            {
                DrawAllowableStressRatio(args, result_NA_color, result_NA, result_NA_text, result_NA_point, result_NA_Limit);
            }
            if (QyA_view)
            {
                DrawAllowableStressRatio(args, result_QyA_color, result_QyA, result_QyA_text, result_QyA_point, result_QyA_Limit);
            }
            if (QzA_view)
            {
                DrawAllowableStressRatio(args, result_QzA_color, result_QzA, result_QzA_text, result_QzA_point, result_QzA_Limit);
            }
            if (MyA_view)
            {
                DrawAllowableStressRatio(args, result_MyA_color, result_MyA, result_MyA_text, result_MyA_point, result_MyA_Limit);
            }
            if (MzA_view)
            {
                DrawAllowableStressRatio(args, result_MzA_color, result_MzA, result_MzA_text, result_MzA_point, result_MzA_Limit);
            }
            if (NMyMz_view)
            {
                DrawAllowableStressRatio(args, result_NMyMz_color, result_NMyMz, result_NMyMz_text, result_NMyMz_point, result_NMyMz_Limit);
            }
            if (Combi_view)
            {
                DrawAllowableStressRatio(args, result_Combi_color, result_Combi, result_Combi_text, result_Combi_point, result_Combi_Limit);
            }
        }

        /// <summary>
        /// Rebuilds the output trees, and the condition tables shown by the attributes, from
        /// scResult. Skipped elements (sec_no −1) get no row and no branch.
        /// </summary>
        public void ExportDataGrid()
        {
            StressRatioOut.Clear();
            AllowableStressRatioOut.Clear();
            AllowableStressOut.Clear();

            // Label written into the table rows for Term 0 to 3; any other Term leaves it empty.
            string LoadTerm = "";

            if (LoadTermNumber == 0)
                LoadTerm = "長期";
            else if (LoadTermNumber == 1)
                LoadTerm = "中長期";
            else if (LoadTermNumber == 2)
                LoadTerm = "中短期";
            else if (LoadTermNumber == 3)
                LoadTerm = "短期";

            // Reached only when m_attributes is the custom type; the tables live on its Condition
            // object.
            if (m_attributes is SectionCalculationComponentCustomAttributes)
            {
                attributes = (SectionCalculationComponentCustomAttributes)m_attributes;

                SectionCalculationCondition con = attributes.Condition;

                con.NodeCount = data.nNode;
                con.ElementCount = data.nElement;
                // Filled from every element here, then cleared in the block below when nElement >
                // 0 and refilled per checked element, so each entry lines up with a table row.
                con.ElementMaterialTypes = data.elements.Select(x => x.Mat).ToList();

                if (data.nElement > 0)
                {
                    // Clearing keeps rows from the previous solve from piling up.
                    con.StressRatioValues.Clear();
                    con.AllowableStressRatioValues.Clear();
                    con.AllowableStressValues.Clear();
                    con.AllowableStressValuesRC.Clear();
                    con.AllowableStressRatioSteelComb.Clear();
                    con.ElementMaterialTypes.Clear();
                    for (int i = 0; i < data.nElement; i++)
                    {
                        // The path number is the element index i, so skipped elements leave gaps
                        // in the branch numbers.
                        GH_Path path = new GH_Path(i);


                        if (data.elements[i].sec_no != -1)
                        {

                            // Element numbers are shown as No + 1. The three tables together carry
                            // the same values as the output trees below.
                            con.StressRatioValues.Add(new(data.elements[i].No + 1, LoadTerm, data.SectionList[data.elements[i].sec_no - 1].type, scResult.sigma_c[i], scResult.tau_x[i][0], scResult.tau_y[i][0], scResult.sigma_bx[i][0], scResult.sigma_by[i][0], scResult.tau_x[i][1], scResult.tau_y[i][1], scResult.sigma_bx[i][1], scResult.sigma_by[i][1]));
                            con.AllowableStressRatioValues.Add(new(data.elements[i].No + 1, LoadTerm, data.SectionList[data.elements[i].sec_no - 1].type, scResult.AllowableStressN[i], scResult.AllowableStressQy[i][0], scResult.AllowableStressQz[i][0], scResult.AllowableStressMy[i][0], scResult.AllowableStressMz[i][0], scResult.AllowableStressQy[i][1], scResult.AllowableStressQz[i][1], scResult.AllowableStressMy[i][1], scResult.AllowableStressMz[i][1]));
                            con.AllowableStressRatioSteelComb.Add(new(data.elements[i].No + 1, LoadTerm, data.SectionList[data.elements[i].sec_no - 1].type, scResult.AllowableStressRatioNM[i][0], scResult.AllowableStressRatioNM[i][1], scResult.AllowableStressRatioNMQ[i][0], scResult.AllowableStressRatioNMQ[i][1]));



                            // Nine values in the order of the StressRatio output description:
                            // axial, then shear y, shear z, bending y and bending z at the start,
                            // then the same four at the end.
                            List<double> stressRatioOut = new List<double>();
                            stressRatioOut.Add(scResult.sigma_c[i]);
                            stressRatioOut.Add(scResult.tau_x[i][0]);
                            stressRatioOut.Add(scResult.tau_y[i][0]);
                            stressRatioOut.Add(scResult.sigma_bx[i][0]);
                            stressRatioOut.Add(scResult.sigma_by[i][0]);
                            stressRatioOut.Add(scResult.tau_x[i][1]);
                            stressRatioOut.Add(scResult.tau_y[i][1]);
                            stressRatioOut.Add(scResult.sigma_bx[i][1]);
                            stressRatioOut.Add(scResult.sigma_by[i][1]);
                            StressRatioOut.AddRange(stressRatioOut, path);


                            // Thirteen values: NA, the eight per-end shear and bending ratios,
                            // then the NM ratios and the NMQ ratios for start and end.
                            List<double> allowableStressRatioOut = new List<double>();
                            allowableStressRatioOut.Add(scResult.AllowableStressN[i]);
                            allowableStressRatioOut.Add(scResult.AllowableStressQy[i][0]);
                            allowableStressRatioOut.Add(scResult.AllowableStressQz[i][0]);
                            allowableStressRatioOut.Add(scResult.AllowableStressMy[i][0]);
                            allowableStressRatioOut.Add(scResult.AllowableStressMz[i][0]);
                            allowableStressRatioOut.Add(scResult.AllowableStressQy[i][1]);
                            allowableStressRatioOut.Add(scResult.AllowableStressQz[i][1]);
                            allowableStressRatioOut.Add(scResult.AllowableStressMy[i][1]);
                            allowableStressRatioOut.Add(scResult.AllowableStressMz[i][1]);
                            allowableStressRatioOut.Add(scResult.AllowableStressRatioNM[i][0]);
                            allowableStressRatioOut.Add(scResult.AllowableStressRatioNM[i][1]);
                            allowableStressRatioOut.Add(scResult.AllowableStressRatioNMQ[i][0]);
                            allowableStressRatioOut.Add(scResult.AllowableStressRatioNMQ[i][1]);
                            AllowableStressRatioOut.AddRange(allowableStressRatioOut, path);

                            // Concrete values are scaled for the table: shear by 1/1000 and moment
                            // capacities by 1/1000000. These are the same factors AllowableStress
                            // applies to forces and moments before passing them to the RC
                            // calculators. For example, an fbx of 250000000 is shown as 250.
                            if (MaterialType.IsConcrete(data.MaterialList[data.elements[i].mat_no - 1].type))
                            {
                                con.AllowableStressValues.Add(new(data.elements[i].No + 1, LoadTerm, data.SectionList[data.elements[i].sec_no - 1].type, scResult.fc[i][0], scResult.ft[i], scResult.fs[i] / 1000.0, scResult.fs[i] / 1000.0, scResult.fbx[i][0] / 1000000, scResult.fby[i][0] / 1000000));


                                List<double> allowableStressOut = new List<double>();
                                allowableStressOut.Add(scResult.fc[i][0]);
                                allowableStressOut.Add(scResult.ft[i]);
                                allowableStressOut.Add(scResult.fs[i] / 1000.0);
                                allowableStressOut.Add(scResult.fs[i] / 1000.0);
                                allowableStressOut.Add(scResult.fbx[i][0] / 1000000);
                                allowableStressOut.Add(scResult.fby[i][0] / 1000000);
                                AllowableStressOut.AddRange(allowableStressOut, path);


                                // RC rows carry the start values (fsx, fsy, fbx, fby), followed by
                                // a nested tuple of the end values scaled the same way.
                                con.AllowableStressValuesRC.Add((data.elements[i].No + 1, LoadTerm, data.SectionList[data.elements[i].sec_no - 1].type, scResult.fsx[i][0] / 1000.0, scResult.fsy[i][0] / 1000.0, scResult.fbx[i][0] / 1000000, scResult.fby[i][0] / 1000000, (scResult.fsx[i][1] / 1000.0, scResult.fsy[i][1] / 1000.0, scResult.fbx[i][1] / 1000000, scResult.fby[i][1] / 1000000)));

                            }

                            else
                            {
                                // Other materials write fs twice to fill both shear columns, and
                                // write the bending allowables unscaled.
                                con.AllowableStressValues.Add(new(data.elements[i].No + 1, LoadTerm, data.SectionList[data.elements[i].sec_no - 1].type, scResult.fc[i][0], scResult.ft[i], scResult.fs[i], scResult.fs[i], scResult.fbx[i][0], scResult.fby[i][0]));


                                List<double> allowableStressOut = new List<double>();
                                allowableStressOut.Add(scResult.fc[i][0]);
                                allowableStressOut.Add(scResult.ft[i]);
                                allowableStressOut.Add(scResult.fs[i]);
                                allowableStressOut.Add(scResult.fs[i]);
                                allowableStressOut.Add(scResult.fbx[i][0]);
                                allowableStressOut.Add(scResult.fby[i][0]);
                                AllowableStressOut.AddRange(allowableStressOut, path);

                            }


                            // Added per checked row, keeping ElementMaterialTypes aligned with the
                            // table rows.
                            con.ElementMaterialTypes.Add(data.MaterialList[data.elements[i].mat_no - 1].type);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Fills scResult for each element that has a section and non-zero strengths. Three
        /// material branches (user, steel, concrete) compute stresses from the end forces and
        /// section properties, allowable stresses scaled by Term, and their ratios. Section type
        /// strings pick the formulas inside a branch.
        /// </summary>
        private void AllowableStress(int Term)
        {
            // Fc, Ft, Fb and Fs persist across loop iterations. Each branch sets them only for the
            // Term values it handles, and the steel branch reads them after its Term block.
            int i, j;
            double Fc = 0d;
            double Ft = 0d;
            double Fb = 0d;
            double Fs = 0d;//許容せん断応力度の短期値
            double Awy, Awx, Zy, Zx, A, p, axial_lambda_x, axial_lambda_y, Youngratio = 0d, Pai = 0d;

            for (i = 0; i < data.nElement; i++)
            {
                // Elements without a section (sec_no −1) or with a strength near zero are
                // skipped. This avoids dividing by zero. Their results keep whatever Initialize
                // set. Concrete needs only Fc; the steel and user branches divide by all four.
                bool concrete = data.elements[i].sec_no != -1 && MaterialType.IsConcrete(data.MaterialList[data.elements[i].mat_no - 1].type);
                // Example: a steel material with Ft 0.0008 fails the 0.001 test and is skipped. A
                // concrete material with Ft 0 and a non-zero Fc passes, because 1 is tested in
                // place of Ft.
                if (data.elements[i].sec_no != -1 && !ContainsZeroStrengthValue(data.materials[data.elements[i].mat_no - 1].Fc,
                                                concrete ? 1 : data.materials[data.elements[i].mat_no - 1].Ft,
                                                concrete ? 1 : data.materials[data.elements[i].mat_no - 1].Fb,
                                                concrete ? 1 : data.materials[data.elements[i].mat_no - 1].Fs,
                                                0.001))
                {

                    // Section type strings are compared exactly, case included.
                    string secType = data.SectionList[data.elements[i].sec_no - 1].type;
                    // User materials get results only for W_SB and W_SR sections.
                    if (MaterialType.IsUser(data.MaterialList[data.elements[i].mat_no - 1].type))
                    {


                        // Term scales the material strengths by 1.1/3, 1.43/3, 1.6/3 or 2/3. For
                        // example, Fc 30 gives 11.0 for Term 0 and 20.0 for Term 3.
                        if (secType == "W_SB" || secType == "W_SR")
                        {
                            //長期
                            if (Term == 0)
                            {
                                Fc = 1.1d * data.materials[data.elements[i].mat_no - 1].Fc / 3.0d;
                                Ft = 1.1d * data.materials[data.elements[i].mat_no - 1].Ft / 3.0d;
                                Fb = 1.1d * data.materials[data.elements[i].mat_no - 1].Fb / 3.0d;
                                Fs = 1.1d * data.materials[data.elements[i].mat_no - 1].Fs / 3.0d;
                            }
                            //中長期
                            else if (Term == 1)
                            {
                                Fc = 1.43d * data.materials[data.elements[i].mat_no - 1].Fc / 3.0d;
                                Ft = 1.43d * data.materials[data.elements[i].mat_no - 1].Ft / 3.0d;
                                Fb = 1.43d * data.materials[data.elements[i].mat_no - 1].Fb / 3.0d;
                                Fs = 1.43d * data.materials[data.elements[i].mat_no - 1].Fs / 3.0d;
                            }
                            //中短期
                            else if (Term == 2)
                            {
                                Fc = 1.6d * data.materials[data.elements[i].mat_no - 1].Fc / 3.0d;
                                Ft = 1.6d * data.materials[data.elements[i].mat_no - 1].Ft / 3.0d;
                                Fb = 1.6d * data.materials[data.elements[i].mat_no - 1].Fb / 3.0d;
                                Fs = 1.6d * data.materials[data.elements[i].mat_no - 1].Fs / 3.0d;
                            }
                            else if (Term == 3)
                            {
                                Fc = 2.0d * data.materials[data.elements[i].mat_no - 1].Fc / 3.0d;
                                Ft = 2.0d * data.materials[data.elements[i].mat_no - 1].Ft / 3.0d;
                                Fb = 2.0d * data.materials[data.elements[i].mat_no - 1].Fb / 3.0d;
                                Fs = 2.0d * data.materials[data.elements[i].mat_no - 1].Fs / 3.0d;
                            }

                            A = data.sections[data.elements[i].sec_no - 1].A;
                            // Axial stress comes from the end-J axial force, and its sign chooses
                            // the compression or tension branch. For example, N −60000 on A 12000
                            // gives −5, a compression case.
                            scResult.sigma_c[i] = data.elements[i].Stress.N.JValue / A;


                            //圧縮検定
                            if (scResult.sigma_c[i] < 0)
                            {
                                double ix = data.sections[data.elements[i].sec_no - 1].ix;
                                double iy = data.sections[data.elements[i].sec_no - 1].iy;

                                // Slenderness does not depend on j, so both ends get the same fc.
                                for (j = 0; j < 2; j++)
                                {
                                    // Slenderness is the buckling parameter × 1000 over the radius
                                    // of gyration, and the larger of the two axes governs. For
                                    // example, 3.0 × 1000 / 30 gives 100.
                                    axial_lambda_x = data.elements[i].bucklingParamter[0] * 1000.0 / ix;
                                    axial_lambda_y = data.elements[i].bucklingParamter[1] * 1000.0 / iy;
                                    p = Math.Max(axial_lambda_x, axial_lambda_y);

                                    // Timber buckling in three ranges. p ≤ 30 gives the full Fc. p
                                    // = 50 gives (1.3 − 0.5)·Fc = 0.8·Fc. p = 110 gives
                                    // 3000/12100·Fc ≈ 0.248·Fc.
                                    if (p <= 30)
                                    {
                                        scResult.fc[i][j] = Fc;
                                    }
                                    //長期圧縮、短期圧縮
                                    else if (p > 30 && p <= 100)
                                    {
                                        scResult.fc[i][j] = (1.3d - 0.01 * p) * Fc;
                                    }
                                    else
                                    {
                                        // At p = 100, the middle range gives 0.3·Fc and this
                                        // formula gives 3000/10000·Fc = 0.3·Fc, so the curve is
                                        // continuous there.
                                        scResult.fc[i][j] = 3000d * Fc / (Math.Pow(p, 2.0d));
                                    }
                                }

                            }
                            else
                            {
                                // Zero or tensile axial stress takes Ft as fc at both ends.
                                for (j = 0; j < 2; j++)
                                {
                                    scResult.fc[i][j] = Ft;
                                }
                            }

                            // Only the start value fc[i][0] enters the axial ratio.
                            scResult.AllowableStressN[i] = Math.Abs(scResult.sigma_c[i]) / scResult.fc[i][0];

                            //曲げ検定
                            Zx = data.sections[data.elements[i].sec_no - 1].Zx;
                            // sigma_bx holds the My stress and sigma_by the Mz stress, matching
                            // the My and Mz ratio columns. The end-J moment is negated before the
                            // absolute value, which leaves the magnitude unchanged.
                            scResult.sigma_bx[i][0] = Math.Abs(data.elements[i].Stress.My.IValue) / Zx;
                            scResult.sigma_bx[i][1] = Math.Abs(-data.elements[i].Stress.My.JValue) / Zx;
                            Zy = data.sections[data.elements[i].sec_no - 1].Zy;
                            scResult.sigma_by[i][0] = Math.Abs(data.elements[i].Stress.Mz.IValue) / Zy;
                            scResult.sigma_by[i][1] = Math.Abs(-data.elements[i].Stress.Mz.JValue) / Zy;
                            for (j = 0; j < 2; j++)
                            {
                                scResult.fbx[i][j] = Fb;
                                scResult.fby[i][j] = Fb;
                            }

                            //せん断検定
                            Awx = data.sections[data.elements[i].sec_no - 1].Awx;
                            // tau_x comes from Qy over Awx and tau_y from Qz over Awy; these feed
                            // the QyA and QzA ratios.
                            scResult.tau_x[i][0] = Math.Abs(-data.elements[i].Stress.Qy.IValue) / Awx;
                            scResult.tau_x[i][1] = Math.Abs(data.elements[i].Stress.Qy.JValue) / Awx;

                            Awy = data.sections[data.elements[i].sec_no - 1].Awy;
                            scResult.tau_y[i][0] = Math.Abs(-data.elements[i].Stress.Qz.IValue) / Awy;
                            scResult.tau_y[i][1] = Math.Abs(data.elements[i].Stress.Qz.JValue) / Awy;

                            scResult.fs[i] = Fs;

                            for (j = 0; j < 2; j++)
                            {
                                // Ratio = stress / allowable per end; for example, sigma_bx 8
                                // against fbx 10 gives 0.8. The NM and NMQ ratios are not set in
                                // this branch and keep the values Initialize set.
                                scResult.AllowableStressMy[i][j] = scResult.sigma_bx[i][j] / scResult.fbx[i][j];
                                scResult.AllowableStressMz[i][j] = scResult.sigma_by[i][j] / scResult.fby[i][j];
                                scResult.AllowableStressQy[i][j] = scResult.tau_x[i][j] / scResult.fs[i];
                                scResult.AllowableStressQz[i][j] = scResult.tau_y[i][j] / scResult.fs[i];
                            }
                        }
                    }
                    else if (MaterialType.IsSteel(data.MaterialList[data.elements[i].mat_no - 1].type))
                    {
                        var CurrentSection = data.sections[data.elements[i].sec_no - 1];
                        // Pai uses the material Ft before the Term scaling below. For example,
                        // YoungRatio 205000 and Ft 235 give π·√(205000/141) ≈ 119.8.
                        Youngratio = (double)data.materials[data.elements[i].mat_no - 1].YoungRatio;
                        Pai = Math.PI * Math.Sqrt(Youngratio / (0.6 * data.materials[data.elements[i].mat_no - 1].Ft));//限界細長比の式母
                        // Term 0 and 1 divide the material strengths by 1.5; Term 2 and 3 use them
                        // as given. For example, Ft 235 becomes 156.7 for Term 0 and stays 235 for
                        // Term 2.
                        if (Term == 0 || Term == 1)
                        {
                            Fc = (double)data.materials[data.elements[i].mat_no - 1].Fc / 1.5d;
                            Ft = (double)data.materials[data.elements[i].mat_no - 1].Ft / 1.5d;
                            Fb = (double)data.materials[data.elements[i].mat_no - 1].Fb / 1.5d;
                            Fs = (double)data.materials[data.elements[i].mat_no - 1].Fs / 1.5d;
                        }
                        else if (Term == 2 || Term == 3)
                        {
                            Fc = (double)data.materials[data.elements[i].mat_no - 1].Fc;
                            Ft = (double)data.materials[data.elements[i].mat_no - 1].Ft;
                            Fb = (double)data.materials[data.elements[i].mat_no - 1].Fb;
                            Fs = (double)data.materials[data.elements[i].mat_no - 1].Fs;//短期許容せん断応力度
                        }

                        scResult.ft[i] = Ft;

                        A = data.sections[data.elements[i].sec_no - 1].A;
                        scResult.sigma_c[i] = data.elements[i].Stress.N.JValue / A;

                        //圧縮検定
                        double fc = Fc;


                        if (scResult.sigma_c[i] < 0)
                        {
                            double ix = data.sections[data.elements[i].sec_no - 1].ix;
                            double iy = data.sections[data.elements[i].sec_no - 1].iy;

                            for (j = 0; j < 2; j++)
                            {
                                axial_lambda_x = data.elements[i].bucklingParamter[0] * 1000.0 / ix;
                                axial_lambda_y = data.elements[i].bucklingParamter[1] * 1000.0 / iy;

                                p = Math.Max(axial_lambda_x, axial_lambda_y);

                                // x is (p/Pai)², and v grows from 1.5 with it. For example, p 60
                                // with Pai 120 gives x 0.25, v ≈ 1.667 and fc = 0.9/1.667 × 1.5 ≈
                                // 0.81·fc.
                                double x = (p * p) / (Pai * Pai);//限界細長比
                                double v = 1.5d + (x * 2d / 3d);

                                if (p <= Pai)
                                {
                                    // For Term 0 and 1, fc was divided by 1.5, so the trailing ×
                                    // 1.5 cancels and the result is (1 − 0.4x)·Fc/v of the
                                    // material value.
                                    scResult.fc[i][j] = ((1 - 0.4d * x) * fc) / (v) * 1.5d;
                                }
                                else
                                {
                                    // Beyond Pai, the value falls with 1/x. At p = Pai, x = 1 and
                                    // both formulas give about 0.415·fc (0.6/2.167 × 1.5 and 0.277
                                    // × 1.5), so the switch is nearly continuous.
                                    scResult.fc[i][j] = 0.277 * fc / x * 1.5d;
                                }
                            }
                        }
                        else
                        {
                            // Zero or tensile axial stress uses Ft at both ends.
                            for (j = 0; j < 2; j++)
                            {
                                scResult.fc[i][j] = Ft;
                            }
                        }

                        scResult.AllowableStressN[i] = Math.Abs(scResult.sigma_c[i]) / scResult.fc[i][0];

                        //曲げ検定
                        if (secType == "H")
                        {
                            // For H sections, Condition.IncludeWeb chooses between the moduli with
                            // and without the web; the same switch applies to Zy and to the
                            // lateral buckling properties below.
                            Zx = attributes.Condition.IncludeWeb ? CurrentSection.Zx : CurrentSection.ZxNotIncludeWeb;
                        }
                        else
                        {
                            Zx = CurrentSection.Zx;
                        }

                        scResult.sigma_bx[i][0] = Math.Abs(data.elements[i].Stress.My.IValue) / Zx;
                        scResult.sigma_bx[i][1] = Math.Abs(-data.elements[i].Stress.My.JValue) / Zx;

                        if (secType == "H")
                        {
                            Zy = attributes.Condition.IncludeWeb ? CurrentSection.Zy : CurrentSection.ZyNotIncludeWeb;
                        }
                        else
                        {
                            Zy = CurrentSection.Zy;
                        }
                        scResult.sigma_by[i][0] = Math.Abs(data.elements[i].Stress.Mz.IValue) / Zy;
                        scResult.sigma_by[i][1] = Math.Abs(-data.elements[i].Stress.Mz.JValue) / Zy;


                        // Mmax is the end moment of larger magnitude and Mmin the other, both in
                        // the I-end sign convention (the J value negated). With equal magnitudes,
                        // the J end becomes Mmax.
                        double Mmax = 0d;
                        double Mmin = 0d;
                        // sign stays 0 in this method, so the divisor (sign + 1) below is 1.
                        int sign = 0;
                        if (Math.Abs(data.elements[i].Stress.My.IValue) > Math.Abs(-data.elements[i].Stress.My.JValue))
                        {
                            Mmax = data.elements[i].Stress.My.IValue;
                            Mmin = -data.elements[i].Stress.My.JValue;
                        }
                        else
                        {
                            Mmax = -data.elements[i].Stress.My.JValue;
                            Mmin = data.elements[i].Stress.My.IValue;
                        }

                        double alpha;
                        // When both end moments are below 0.1 in magnitude, alpha is 1 and psi is
                        // not computed. So Mmax is at least 0.1 in magnitude whenever it is
                        // divided by.
                        if (Math.Abs(Mmax) < 0.1 && Math.Abs(Mmin) < 0.1)
                        {
                            alpha = 1.0;
                        }
                        else
                        {
                            // Examples: Mmin = −Mmax gives psi 1 and alpha 1.0; Mmin 0 gives 1.75;
                            // Mmin = Mmax gives psi −1 and 3.1, which is capped to 2.3.
                            double psi = -Mmin / Mmax;
                            alpha = 1.75d - 1.05d * psi + 0.3d * psi * psi;
                            if (alpha > 2.3) alpha = 2.3;
                        }

                        double ap, aw, Mp, Aw;
                        for (j = 0; j < 2; j++)
                        {
                            if (secType == "H")
                            {
                                if (attributes.Condition.EmployFb2019)
                                {
                                    // Fb2019 receives YoungRatio, the constant 79e3, the
                                    // Term-scaled fc, the section properties, the length lt, and
                                    // three moments: ABSMax, the I-end moment and the negated
                                    // J-end moment.
                                    double M_max = data.elements[i].Stress.My.ABSMax;
                                    double Mb = data.elements[i].Stress.My.IValue;
                                    double Mm = -data.elements[i].Stress.My.JValue;

                                    double Iy = attributes.Condition.IncludeWeb ? CurrentSection.Iy : CurrentSection.IyNotIncludeWeb;
                                    double zeta = attributes.Condition.IncludeWeb ? CurrentSection.K : CurrentSection.KNotIncludeWeb;
                                    double Iw = attributes.Condition.IncludeWeb ? CurrentSection.Iw : CurrentSection.IwNotIncludeWeb;

                                    double lt = data.elements[i].bucklingParamter[1] * 1000.0;
                                    double G = 79e3;

                                    scResult.fbx[i][j] = SectionProperty.Calculator.Fb2019(Youngratio, G, fc, Iy, Zx, zeta, Iw, lt, M_max, Mb, Mm);
                                }
                                else
                                {
                                    // ib and eta follow the IncludeWeb switch like the moduli
                                    // above.
                                    double ib = attributes.Condition.IncludeWeb ? CurrentSection.ib : CurrentSection.ibNotIncludeWeb;
                                    double eta = attributes.Condition.IncludeWeb ? CurrentSection.eta : CurrentSection.EtaNotIncludeWeb;

                                    //曲げねじりを行っていないため、横座屈のみ適用
                                    aw = data.elements[i].bucklingParamter[1] * 1000.0 / (sign + 1);
                                    // Worked example: aw 3000, ib 50, alpha 1 and Pai 120 give ap
                                    // 60 and Mp = (1 − 0.4·0.25)·Ft = 0.9·Ft. With eta 3, Aw =
                                    // 8900/(3000·3/500) ≈ 494. The larger of Mp and Aw is taken,
                                    // then capped at Fb.
                                    ap = aw / (ib * Math.Sqrt(alpha));
                                    Mp = (1 - 0.4 * ap * ap / (Pai * Pai)) * Ft;
                                    Aw = aw * eta / (ib * 10);
                                    Aw = 8900d / Aw;
                                    scResult.fbx[i][j] = Math.Max(Mp, Aw);

                                    if (scResult.fbx[i][j] > Fb)
                                    {
                                        scResult.fbx[i][j] = Fb;
                                    }
                                }

                                // For H sections, the Mz bending allowable is Fb whichever method
                                // set fbx.
                                scResult.fby[i][j] = Fb;




                            }
                            else if (secType == "C")
                            {
                                // C sections use Fb2019 only when EmployFb2019 is set, with the
                                // plain section properties; otherwise both axes take Fb.
                                if (attributes.Condition.EmployFb2019)
                                {
                                    double M_max = data.elements[i].Stress.My.ABSMax;
                                    double Mb = data.elements[i].Stress.My.IValue;
                                    double Mm = -data.elements[i].Stress.My.JValue;

                                    double Iy = CurrentSection.Iy;
                                    double zeta = CurrentSection.K;
                                    double Iw = CurrentSection.Iw;
                                    double lt = data.elements[i].bucklingParamter[1] * 1000.0;
                                    double G = 79e3;

                                    scResult.fbx[i][j] = SectionProperty.Calculator.Fb2019(Youngratio, G, fc, Iy, Zx, zeta, Iw, lt, M_max, Mb, Mm);
                                    scResult.fby[i][j] = Fb;
                                }
                                else
                                {
                                    scResult.fbx[i][j] = Fb;
                                    scResult.fby[i][j] = Fb;
                                }
                            }
                            else if (secType == "SB" || secType == "SR" || secType == "B" || secType == "CB" || secType == "P")
                            {
                                scResult.fbx[i][j] = Fb;
                                scResult.fby[i][j] = Fb;
                            }
                            else if (secType == "T" || secType == "SB" || secType == "L" || secType == "2L" || secType == "2C")
                            {
                                scResult.fbx[i][j] = Fb;
                                scResult.fby[i][j] = Fb;
                            }
                        }


                        //せん断検定
                        Awx = data.sections[data.elements[i].sec_no - 1].Awx;
                        scResult.tau_x[i][0] = Math.Abs(-data.elements[i].Stress.Qy.IValue) / Awx;
                        scResult.tau_x[i][1] = Math.Abs(data.elements[i].Stress.Qy.JValue) / Awx;

                        Awy = data.sections[data.elements[i].sec_no - 1].Awy;
                        scResult.tau_y[i][0] = Math.Abs(-data.elements[i].Stress.Qz.IValue) / Awy;
                        scResult.tau_y[i][1] = Math.Abs(data.elements[i].Stress.Qz.JValue) / Awy;

                        scResult.fs[i] = Fs;

                        for (j = 0; j < 2; j++)
                        {
                            scResult.AllowableStressMy[i][j] = scResult.sigma_bx[i][j] / scResult.fbx[i][j];
                            scResult.AllowableStressMz[i][j] = scResult.sigma_by[i][j] / scResult.fby[i][j];
                            scResult.AllowableStressQy[i][j] = scResult.tau_x[i][j] / scResult.fs[i];
                            scResult.AllowableStressQz[i][j] = scResult.tau_y[i][j] / scResult.fs[i];


                            // Pipe sections (P) combine the two bending stresses into one
                            // resultant, checked against fbx; for example, 3 and 4 give 5.
                            if (secType == "P")
                            {
                                double stressBMax = Math.Sqrt(Math.Pow( scResult.sigma_bx[i][j], 2) + Math.Pow(scResult.sigma_by[i][j], 2));

                                // Compression adds the axial and bending ratios; tension divides
                                // the summed stresses by Ft.
                                if (scResult.sigma_c[i] < 0)
                                {
                                    double NPa = Math.Abs(scResult.sigma_c[i]);
                                    double NFc = scResult.fc[i][j];
                                    double MFb = scResult.fbx[i][j];
                                    scResult.AllowableStressRatioNM[i][j] = NPa / NFc + stressBMax / MFb;
                                }
                                else
                                {
                                    double NPc = Math.Abs(scResult.sigma_c[i]);
                                    double NFt = Ft;
                                    scResult.AllowableStressRatioNM[i][j] = (NPc + stressBMax) / NFt;
                                }
                            }
                            else
                            {
                                if (scResult.sigma_c[i] < 0)
                                {
                                    double NPa = Math.Abs(scResult.sigma_c[i]);
                                    double MPbx = Math.Abs(scResult.sigma_bx[i][j]);
                                    double MPby = Math.Abs(scResult.sigma_by[i][j]);
                                    double NFc = scResult.fc[i][j];
                                    double MFbx = scResult.fbx[i][j];
                                    double MFby = scResult.fby[i][j];

                                    // Example: axial 5 over fc 100, and bending 60 and 20 over 150
                                    // each, give 0.05 + 0.4 + 0.133 ≈ 0.583.
                                    scResult.AllowableStressRatioNM[i][j] = NPa / NFc + MPbx / MFbx + MPby / MFby;
                                }
                                else
                                {
                                    double NPc = Math.Abs(scResult.sigma_c[i]);
                                    double MPbx = Math.Abs(scResult.sigma_bx[i][j]);
                                    double MPby = Math.Abs(scResult.sigma_by[i][j]);
                                    double NFt = Ft;

                                    scResult.AllowableStressRatioNM[i][j] = (NPc + MPbx + MPby) / NFt;
                                }
                            }


                            // Combined stress for H sections: the My bending stress is scaled by
                            // (P1 − 2·P4)/P1, added to the axial stress and combined with the Qz
                            // shear stress tau_y as √(σ² + 3τ²)/Ft.
                            if (secType == "H")
                            {
                                double NPc = Math.Abs(scResult.sigma_c[i]);
                                double MPbx = Math.Abs(scResult.sigma_bx[i][j]);
                                double P1 = data.sections[data.elements[i].sec_no - 1].P1;
                                double P4 = data.sections[data.elements[i].sec_no - 1].P4;

                                // For example, P1 300 and P4 12 give a factor 276/300 = 0.92.
                                // Axial 5 plus bending 100·0.92 gives 97; with tau 20, the root is
                                // √(9409 + 1200) = 103, so Ft 156.7 gives about 0.66.
                                MPbx *= (P1 - 2 * P4) / P1;

                                double tauQy = scResult.tau_y[i][j];
                                double Ftc = Ft;

                                scResult.AllowableStressRatioNMQ[i][j] = ((Math.Sqrt(Math.Pow(NPc + MPbx, 2) + 3 * tauQy * tauQy)) / (Ftc));
                            }
                            else if (secType == "P")
                            {
                                double NPc = Math.Abs(scResult.sigma_c[i]);
                                double tauQ = Math.Sqrt(Math.Pow(scResult.tau_x[i][j], 2) + Math.Pow(scResult.tau_y[i][j], 2));
                                double Ftc = Ft;

                                scResult.AllowableStressRatioNMQ[i][j] = ((Math.Sqrt(NPc * NPc + 3 * tauQ * tauQ)) / (Ftc));
                            }
                            else
                            {
                                double NPc = Math.Abs(scResult.sigma_c[i]);
                                double MPbx = Math.Abs(scResult.sigma_bx[i][j]);
                                double MPby = Math.Abs(scResult.sigma_by[i][j]);
                                double tauQ = Math.Sqrt(Math.Pow(scResult.tau_x[i][j], 2) + Math.Pow(scResult.tau_y[i][j], 2));
                                double Ftc = Ft;

                                scResult.AllowableStressRatioNMQ[i][j] = ((Math.Sqrt(Math.Pow(NPc + MPbx + MPby, 2) + 3 * tauQ * tauQ)) / (Ftc));
                            }
                        }

                    }
                    else if (MaterialType.IsConcrete(data.MaterialList[data.elements[i].mat_no - 1].type))
                    {
                        // Declared inside the loop, so it restarts at 0 per element. Term 0 and 1
                        // pass 0 to the RC calculators, and Term 2 and 3 pass 1.
                        int Referstrength = 0;
                        // Section dimensions and bar data are read by position from the section's
                        // p array and SubBarCounts; the RC calls below depend on this order.
                        double d1_Ci = data.SectionList[data.elements[i].sec_no - 1].p[0];
                        double d1_Cj = data.SectionList[data.elements[i].sec_no - 1].p[1];

                        double J12Y = data.SectionList[data.elements[i].sec_no - 1].p[2];
                        double I12X = data.SectionList[data.elements[i].sec_no - 1].p[3];
                        double J12X = data.SectionList[data.elements[i].sec_no - 1].p[4];

                        double J12Yf = data.SectionList[data.elements[i].sec_no - 1].p[5];
                        double I12Xf = data.SectionList[data.elements[i].sec_no - 1].p[6];
                        double J12Xf = data.SectionList[data.elements[i].sec_no - 1].p[7];
                        double I22XS = data.SectionList[data.elements[i].sec_no - 1].p[8];
                        double J22XS = data.SectionList[data.elements[i].sec_no - 1].p[9];
                        int[] sectionned = data.SectionList[data.elements[i].sec_no - 1].SubBarCounts;


                        // The concrete strength is taken unscaled; the Term enters only through
                        // Referstrength.
                        Fc = data.materials[data.elements[i].mat_no - 1].Fc;

                        //荷重継続期間
                        if (Term == 0 || Term == 1)
                        {
                            Referstrength = 0;
                        }
                        else if (Term == 2 || Term == 3)
                        {
                            Referstrength = 1;
                        }

                        // The plain stresses are computed as in the other branches for the stress
                        // views and the StressRatio output. The RC checks below use the forces
                        // directly.
                        A = data.sections[data.elements[i].sec_no - 1].A;
                        scResult.sigma_c[i] = data.elements[i].Stress.N.JValue / A;

                        //曲げ検定
                        Zx = data.sections[data.elements[i].sec_no - 1].Zx;
                        scResult.sigma_bx[i][0] = Math.Abs(data.elements[i].Stress.My.IValue) / Zx;
                        scResult.sigma_bx[i][1] = Math.Abs(-data.elements[i].Stress.My.JValue) / Zx;



                        Zy = data.sections[data.elements[i].sec_no - 1].Zy;
                        scResult.sigma_by[i][0] = Math.Abs(data.elements[i].Stress.Mz.IValue) / Zy;
                        scResult.sigma_by[i][1] = Math.Abs(-data.elements[i].Stress.Mz.JValue) / Zy;

                        //せん断検定
                        Awx = data.sections[data.elements[i].sec_no - 1].Awx;
                        scResult.tau_x[i][0] = Math.Abs(-data.elements[i].Stress.Qy.IValue) / Awx;
                        scResult.tau_x[i][1] = Math.Abs(data.elements[i].Stress.Qy.JValue) / Awx;

                        Awy = data.sections[data.elements[i].sec_no - 1].Awy;
                        scResult.tau_y[i][0] = Math.Abs(-data.elements[i].Stress.Qz.IValue) / Awy;
                        scResult.tau_y[i][1] = Math.Abs(data.elements[i].Stress.Qz.JValue) / Awy;


                        if (secType == "RC_Column_SB" || secType == "RC_Column_SR")
                        {
                            string main_bar_grade = "";
                            // The main bar name is "D" plus the integer part of J12Yf; for
                            // example, 22.4 gives "D22". Values under 19 pick SD295, values from
                            // 19 up to but not including 39 pick SD345 (two branches give the same
                            // string), and 39 or more pick SD390.
                            string main_bar_name = "D" + ((int)J12Yf).ToString();

                            if (J12Yf < 19)
                            {
                                main_bar_grade = "SD295";
                            }
                            else if (J12Yf >= 19 && J12Yf < 32)
                            {
                                main_bar_grade = "SD345";
                            }
                            else if (J12Yf >= 32 && J12Yf < 39)
                            {
                                main_bar_grade = "SD345";
                            }
                            else
                            {
                                main_bar_grade = "SD390";
                            }

                            string shear_bar_grade = "";
                            // The shear bar name and grade follow the same rule, applied to I12Xf.
                            string shear_bar_name = "D" + ((int)I12Xf).ToString();

                            if (I12Xf < 19)
                            {
                                shear_bar_grade = "SD295";
                            }
                            else if (I12Xf >= 19 && I12Xf < 32)
                            {
                                shear_bar_grade = "SD345";
                            }
                            else if (I12Xf >= 32 && I12Xf < 39)
                            {
                                shear_bar_grade = "SD345";
                            }
                            else
                            {
                                shear_bar_grade = "SD390";
                            }


                            // Forces are rescaled for the RC calculators: axial and shear divided
                            // by 1000, moments by 1000000. The axial force is negated, so a
                            // compressive −500000 becomes P 500. Q1x comes from Qy and Q1y from
                            // Qz.
                            double P = -data.elements[i].Stress.N.IValue / 1000.0;
                            double M1x = Math.Abs(data.elements[i].Stress.My.IValue) / 1000000.0;
                            double M1y = Math.Abs(data.elements[i].Stress.Mz.IValue) / 1000000.0;
                            double Q1x = Math.Abs(-data.elements[i].Stress.Qy.IValue) / 1000.0;
                            double Q1y = Math.Abs(-data.elements[i].Stress.Qz.IValue) / 1000.0;

                            // Same scaling for end J; P2 negates the J axial force as P does for
                            // I.
                            double P2 = data.elements[i].Stress.N.JValue / 1000.0 * (-1);
                            double M2x = Math.Abs(-data.elements[i].Stress.My.JValue) / 1000000.0;
                            double M2y = Math.Abs(-data.elements[i].Stress.Mz.JValue) / 1000000.0;
                            double Q2x = Math.Abs((data.elements[i].Stress.Qy.JValue)) / 1000.0;
                            double Q2y = Math.Abs((data.elements[i].Stress.Qz.JValue)) / 1000.0;

                            double[] x_rcResultResults_first = new double[2];
                            double[] y_rcResultResults_first = new double[2];
                            double[] x_rcResultResults_second = new double[2];
                            double[] y_rcResultResults_second = new double[2];

                            // Rectangular columns: the x calls pair the My moment with the Qz
                            // shear and use d1_Ci, d1_Cj, I12X and sectionned[1]. The y calls swap
                            // the two dimensions and use J12X and sectionned[0] with Mz and Qy.
                            // The first two calls are for end I, the second two for end J.
                            if (secType == "RC_Column_SB")
                            {
                                x_rcResultResults_first = RCColumn.Rectangle.ColumnRectangleCalculation(d1_Ci, d1_Cj, main_bar_grade, main_bar_name, (int)I12X, 0, shear_bar_grade, shear_bar_name, sectionned[1], J12Xf, J12Y, Fc, Referstrength, P, M1x, Q1y, 0);
                                y_rcResultResults_first = RCColumn.Rectangle.ColumnRectangleCalculation(d1_Cj, d1_Ci, main_bar_grade, main_bar_name, (int)J12X, 0, shear_bar_grade, shear_bar_name, sectionned[0], J12Xf, J12Y, Fc, Referstrength, P, M1y, Q1x, 0);
                                x_rcResultResults_second = RCColumn.Rectangle.ColumnRectangleCalculation(d1_Ci, d1_Cj, main_bar_grade, main_bar_name, (int)I12X, 0, shear_bar_grade, shear_bar_name, sectionned[1], J12Xf, J12Y, Fc, Referstrength, P2, M2x, Q2y, 0);
                                y_rcResultResults_second = RCColumn.Rectangle.ColumnRectangleCalculation(d1_Cj, d1_Ci, main_bar_grade, main_bar_name, (int)J12X, 0, shear_bar_grade, shear_bar_name, sectionned[0], J12Xf, J12Y, Fc, Referstrength, P2, M2y, Q2x, 0);
                            }
                            else
                            {
                                // Circular columns pass the same section data to all four calls;
                                // only the forces differ between axes and ends.
                                x_rcResultResults_first = RCColumn.Circle.ColumnCircleCalculation(d1_Ci, main_bar_grade, main_bar_name, (int)I12X, 0, shear_bar_grade, shear_bar_name, sectionned[0], J12Xf, J12Y, Fc, Referstrength, P, M1x, Q1y, 0);
                                y_rcResultResults_first = RCColumn.Circle.ColumnCircleCalculation(d1_Ci, main_bar_grade, main_bar_name, (int)I12X, 0, shear_bar_grade, shear_bar_name, sectionned[0], J12Xf, J12Y, Fc, Referstrength, P, M1y, Q1x, 0);
                                x_rcResultResults_second = RCColumn.Circle.ColumnCircleCalculation(d1_Ci, main_bar_grade, main_bar_name, (int)I12X, 0, shear_bar_grade, shear_bar_name, sectionned[0], J12Xf, J12Y, Fc, Referstrength, P2, M2x, Q2y, 0);
                                y_rcResultResults_second = RCColumn.Circle.ColumnCircleCalculation(d1_Ci, main_bar_grade, main_bar_name, (int)I12X, 0, shear_bar_grade, shear_bar_name, sectionned[0], J12Xf, J12Y, Fc, Referstrength, P2, M2y, Q2x, 0);
                            }

                            // Element 0 of each returned array is used as the allowable moment and
                            // element 1 as the allowable shear. fbx comes from the x calls and fby
                            // from the y calls; fs takes the start x shear, fsx takes the y shears
                            // and fsy takes the x shears.
                            scResult.fbx[i][0] = x_rcResultResults_first[0];
                            scResult.fbx[i][1] = x_rcResultResults_second[0];
                            scResult.fby[i][0] = y_rcResultResults_first[0];
                            scResult.fby[i][1] = y_rcResultResults_second[0];
                            scResult.fs[i] = x_rcResultResults_first[1];
                            scResult.fsx[i][0] = y_rcResultResults_first[1];
                            scResult.fsx[i][1] = y_rcResultResults_second[1];
                            scResult.fsy[i][0] = x_rcResultResults_first[1];
                            scResult.fsy[i][1] = x_rcResultResults_second[1];

                            // Ratios divide the unscaled end forces by the returned values.
                            scResult.AllowableStressMy[i][0] = Math.Abs(data.elements[i].Stress.My.IValue) / scResult.fbx[i][0];
                            scResult.AllowableStressMy[i][1] = Math.Abs(-data.elements[i].Stress.My.JValue) / scResult.fbx[i][1];
                            scResult.AllowableStressMz[i][0] = Math.Abs(data.elements[i].Stress.Mz.IValue) / scResult.fby[i][0];
                            scResult.AllowableStressMz[i][1] = Math.Abs(-data.elements[i].Stress.Mz.JValue) / scResult.fby[i][1];

                            // QyA divides by the y-call shear values (those stored in fsx), and
                            // QzA by the x-call values (those stored in fsy).
                            scResult.AllowableStressQy[i][0] = Math.Abs(-data.elements[i].Stress.Qy.IValue) / y_rcResultResults_first[1];
                            scResult.AllowableStressQy[i][1] = Math.Abs(data.elements[i].Stress.Qy.JValue) / y_rcResultResults_second[1];
                            scResult.AllowableStressQz[i][0] = Math.Abs(-data.elements[i].Stress.Qz.IValue) / x_rcResultResults_first[1];
                            scResult.AllowableStressQz[i][1] = Math.Abs(data.elements[i].Stress.Qz.JValue) / x_rcResultResults_second[1];

                            // NaN results become 0; for example, 0/0 from a zero force over a zero
                            // capacity.
                            scResult.fsx[i][0] = double.IsNaN(scResult.fsx[i][0]) ? 0 : scResult.fsx[i][0];
                            scResult.fsx[i][1] = double.IsNaN(scResult.fsx[i][1]) ? 0 : scResult.fsx[i][1];
                            scResult.fsy[i][0] = double.IsNaN(scResult.fsy[i][0]) ? 0 : scResult.fsy[i][0];
                            scResult.fsy[i][1] = double.IsNaN(scResult.fsy[i][1]) ? 0 : scResult.fsy[i][1];
                            scResult.AllowableStressMy[i][0] = double.IsNaN(scResult.AllowableStressMy[i][0]) ? 0 : scResult.AllowableStressMy[i][0];
                            scResult.AllowableStressMy[i][1] = double.IsNaN(scResult.AllowableStressMy[i][1]) ? 0 : scResult.AllowableStressMy[i][1];
                            scResult.AllowableStressMz[i][0] = double.IsNaN(scResult.AllowableStressMz[i][0]) ? 0 : scResult.AllowableStressMz[i][0];
                            scResult.AllowableStressMz[i][1] = double.IsNaN(scResult.AllowableStressMz[i][1]) ? 0 : scResult.AllowableStressMz[i][1];
                            scResult.AllowableStressQy[i][0] = double.IsNaN(scResult.AllowableStressQy[i][0]) ? 0 : scResult.AllowableStressQy[i][0];
                            scResult.AllowableStressQy[i][1] = double.IsNaN(scResult.AllowableStressQy[i][1]) ? 0 : scResult.AllowableStressQy[i][1];
                            scResult.AllowableStressQz[i][0] = double.IsNaN(scResult.AllowableStressQz[i][0]) ? 0 : scResult.AllowableStressQz[i][0];
                            scResult.AllowableStressQz[i][1] = double.IsNaN(scResult.AllowableStressQz[i][1]) ? 0 : scResult.AllowableStressQz[i][1];

                            // Infinite results also become 0; for example, a non-zero moment over
                            // a zero capacity.
                            scResult.fsx[i][0] = double.IsInfinity(scResult.fsx[i][0]) ? 0 : scResult.fsx[i][0];
                            scResult.fsx[i][1] = double.IsInfinity(scResult.fsx[i][1]) ? 0 : scResult.fsx[i][1];
                            scResult.fsy[i][0] = double.IsInfinity(scResult.fsy[i][0]) ? 0 : scResult.fsy[i][0];
                            scResult.fsy[i][1] = double.IsInfinity(scResult.fsy[i][1]) ? 0 : scResult.fsy[i][1];
                            scResult.AllowableStressMy[i][0] = double.IsInfinity(scResult.AllowableStressMy[i][0]) ? 0 : scResult.AllowableStressMy[i][0];
                            scResult.AllowableStressMy[i][1] = double.IsInfinity(scResult.AllowableStressMy[i][1]) ? 0 : scResult.AllowableStressMy[i][1];
                            scResult.AllowableStressMz[i][0] = double.IsInfinity(scResult.AllowableStressMz[i][0]) ? 0 : scResult.AllowableStressMz[i][0];
                            scResult.AllowableStressMz[i][1] = double.IsInfinity(scResult.AllowableStressMz[i][1]) ? 0 : scResult.AllowableStressMz[i][1];
                            scResult.AllowableStressQy[i][0] = double.IsInfinity(scResult.AllowableStressQy[i][0]) ? 0 : scResult.AllowableStressQy[i][0];
                            scResult.AllowableStressQy[i][1] = double.IsInfinity(scResult.AllowableStressQy[i][1]) ? 0 : scResult.AllowableStressQy[i][1];
                            scResult.AllowableStressQz[i][0] = double.IsInfinity(scResult.AllowableStressQz[i][0]) ? 0 : scResult.AllowableStressQz[i][0];
                            scResult.AllowableStressQz[i][1] = double.IsInfinity(scResult.AllowableStressQz[i][1]) ? 0 : scResult.AllowableStressQz[i][1];
                        }
                        else if (secType == "RC_Beam")
                        {
                            string main_bar_grade = "";
                            string main_bar_name = "D" + ((int)J12Xf).ToString();

                            if (J12Xf < 19)
                            {
                                main_bar_grade = "SD295";
                            }
                            else if (J12Xf >= 19 && J12Xf < 32)
                            {
                                main_bar_grade = "SD345";
                            }
                            else if (J12Xf >= 32 && J12Xf < 39)
                            {
                                main_bar_grade = "SD345";
                            }
                            else
                            {
                                main_bar_grade = "SD390";
                            }

                            string shear_bar_grade = "";
                            string shear_bar_name = "D" + ((int)I22XS).ToString();

                            if (I22XS < 19)
                            {
                                shear_bar_grade = "SD295";
                            }
                            else if (I22XS >= 19 && I22XS < 32)
                            {
                                shear_bar_grade = "SD345";
                            }
                            else if (I22XS >= 32 && I22XS < 39)
                            {
                                shear_bar_grade = "SD345";
                            }
                            else
                            {
                                shear_bar_grade = "SD390";
                            }

                            // One call covers the whole beam, with the last three arguments fixed
                            // at −1, −1 and 0. The result gives two moment capacities in elements
                            // 0 and 1 and a shear capacity in element 2.
                            double[] RCBeamResult = RCBeam.Beam.BeamCalculation(
                                d1_Ci,
                                d1_Cj,
                                main_bar_grade, main_bar_name, (int)I12X, (int)J12X, (int)J12Yf, (int)I12Xf, shear_bar_grade, shear_bar_name, sectionned[0], J22XS, J12Y, Fc, Referstrength, -1, -1, 0);
                            double Ma_min = RCBeamResult[0];
                            double Ma_max = RCBeamResult[1];
                            double M1 = data.elements[i].Stress.My.IValue;
                            double M2 = -data.elements[i].Stress.My.JValue;

                            scResult.fbx[i][0] = M1 > 0 ? Ma_max : Ma_min;
                            scResult.fbx[i][1] = M2 > 0 ? Ma_min : Ma_max;
                            // Beams get only the My and Qz ratios; the Mz and Qy ratios, fsx and
                            // fby keep the values Initialize set.
                            scResult.fs[i] = RCBeamResult[2];
                            scResult.fsy[i][0] = RCBeamResult[2];
                            scResult.fsy[i][1] = RCBeamResult[2];
                            scResult.AllowableStressMy[i][0] = Math.Abs(data.elements[i].Stress.My.IValue) / scResult.fbx[i][0];
                            scResult.AllowableStressMy[i][1] = Math.Abs(-data.elements[i].Stress.My.JValue) / scResult.fbx[i][1];
                            scResult.AllowableStressQz[i][0] = Math.Abs(-data.elements[i].Stress.Qz.IValue) / scResult.fs[i];
                            scResult.AllowableStressQz[i][1] = Math.Abs(data.elements[i].Stress.Qz.JValue) / scResult.fs[i];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the seven check-ratio mesh sets from scResult, plus the max and min lists. Per
        /// element, each set draws a strip offset from the member in its local frame by the display
        /// scale times the ratio, a black limit strip at the scale times 1, a colour for the ratio
        /// and a rounded label.
        /// </summary>
        public void DrawAllowableStress()
        {
            // Lists are cleared first because each loop below appends per element and the draw
            // code indexes them by position.
            result_NA.Clear();
            result_QyA.Clear();
            result_QzA.Clear();
            result_MyA.Clear();
            result_MzA.Clear();
            result_NMyMz.Clear();
            result_Combi.Clear();
            result_NA_Limit.Clear();
            result_QyA_Limit.Clear();
            result_QzA_Limit.Clear();
            result_MyA_Limit.Clear();
            result_MzA_Limit.Clear();
            result_NMyMz_Limit.Clear();
            result_Combi_Limit.Clear();
            result_NA_color.Clear();
            result_QyA_color.Clear();
            result_QzA_color.Clear();
            result_MyA_color.Clear();
            result_MzA_color.Clear();
            result_NMyMz_color.Clear();
            result_Combi_color.Clear();
            result_NA_text.Clear();
            result_QyA_text.Clear();
            result_QzA_text.Clear();
            result_MyA_text.Clear();
            result_MzA_text.Clear();
            result_NMyMz_text.Clear();
            result_Combi_text.Clear();
            result_NA_point.Clear();
            result_QyA_point.Clear();
            result_QzA_point.Clear();
            result_MyA_point.Clear();
            result_MzA_point.Clear();
            result_NMyMz_point.Clear();
            result_Combi_point.Clear();
            maxAllowableStress.Clear();
            minAllowableStress.Clear();
            int I, J, i;
            double QyA_i, QyA_j, QzA_i, QzA_j, MyA_i, MyA_j, MzA_i, MzA_j, Verification_NA;
            double[] Color_level = new double[6];
            Matrix Start_node_n_i = new Matrix(3, 1);
            Matrix End_node_n_j = new Matrix(3, 1);
            Matrix Start_node_nst_i = new Matrix(3, 1);
            Matrix End_node_nst_j = new Matrix(3, 1);
            Matrix Extend_Start_node_n_i = new Matrix(3, 1);
            Matrix Extend_End_node_n_j = new Matrix(3, 1);
            Matrix T = new Matrix(3, 3);
            Matrix T_T = new Matrix(3, 3);
            Point3d pt1 = new Point3d();
            Point3d pt2 = new Point3d();
            Point3d pt3 = new Point3d();
            Point3d pt4 = new Point3d();

            // Defaults, replaced by the autoScale choice below.
            double Allowable_stress_ratio = 1.0;
            double Allowable_stress_ratio_dis = 1.0;



            for (i = 0; i < 6; i++)
            {
                // Six thresholds at k/7: 0.143, 0.286, 0.429, 0.571, 0.714, 0.857. A ratio of 0.5
                // falls between 0.429 and 0.571 and is yellow; above 0.857, such as 1.2, it is
                // red; 0.143 or less is blue.
                Color_level[i] = ((double)1 / (double)7) * (i + 1);
            }

            // Extremes start from element 0 (the start end for per-end ratios) and are widened by
            // the loop below.
            maxNA = scResult.AllowableStressN[0];
            minNA = scResult.AllowableStressN[0];
            maxQyA = scResult.AllowableStressQy[0][0];
            minQyA = scResult.AllowableStressQy[0][0];
            maxQzA = scResult.AllowableStressQz[0][0];
            minQzA = scResult.AllowableStressQz[0][0];
            maxMyA = scResult.AllowableStressMy[0][0];
            minMyA = scResult.AllowableStressMy[0][0];
            maxMzA = scResult.AllowableStressMz[0][0];
            minMzA = scResult.AllowableStressMz[0][0];
            minNMyMz = scResult.AllowableStressRatioNM[0][0];
            maxNMyMz = scResult.AllowableStressRatioNM[0][0];
            minCombi = scResult.AllowableStressRatioNMQ[0][0];
            maxCombi = scResult.AllowableStressRatioNMQ[0][0];


            // Scans each element; the per-end ratios compare both ends against the running
            // extremes.
            for (i = 0; i < data.nElement; i++)
            {
                if (maxNA < scResult.AllowableStressN[i])
                {
                    maxNA = scResult.AllowableStressN[i];
                }
                if (minNA > scResult.AllowableStressN[i])
                {
                    minNA = scResult.AllowableStressN[i];
                }
                if (maxQyA < scResult.AllowableStressQy[i][0])
                {
                    maxQyA = scResult.AllowableStressQy[i][0];
                }
                if (maxQyA < scResult.AllowableStressQy[i][1])
                {
                    maxQyA = scResult.AllowableStressQy[i][1];
                }
                if (minQyA > scResult.AllowableStressQy[i][0])
                {
                    minQyA = scResult.AllowableStressQy[i][0];
                }
                if (minQyA > scResult.AllowableStressQy[i][1])
                {
                    minQyA = scResult.AllowableStressQy[i][1];
                }
                if (maxQzA < scResult.AllowableStressQz[i][0])
                {
                    maxQzA = scResult.AllowableStressQz[i][0];
                }
                if (maxQzA < scResult.AllowableStressQz[i][1])
                {
                    maxQzA = scResult.AllowableStressQz[i][1];
                }
                if (minQzA > scResult.AllowableStressQz[i][0])
                {
                    minQzA = scResult.AllowableStressQz[i][0];
                }
                if (minQzA > scResult.AllowableStressQz[i][1])
                {
                    minQzA = scResult.AllowableStressQz[i][1];
                }
                if (maxMyA < scResult.AllowableStressMy[i][0])
                {
                    maxMyA = scResult.AllowableStressMy[i][0];
                }
                if (maxMyA < scResult.AllowableStressMy[i][1])
                {
                    maxMyA = scResult.AllowableStressMy[i][1];
                }
                if (minMyA > scResult.AllowableStressMy[i][0])
                {
                    minMyA = scResult.AllowableStressMy[i][0];
                }
                if (minMyA > scResult.AllowableStressMy[i][1])
                {
                    minMyA = scResult.AllowableStressMy[i][1];
                }
                if (maxMzA < scResult.AllowableStressMz[i][0])
                {
                    maxMzA = scResult.AllowableStressMz[i][0];
                }
                if (maxMzA < scResult.AllowableStressMz[i][1])
                {
                    maxMzA = scResult.AllowableStressMz[i][1];
                }
                if (minMzA > scResult.AllowableStressMz[i][0])
                {
                    minMzA = scResult.AllowableStressMz[i][0];
                }
                if (minMzA > scResult.AllowableStressMz[i][1])
                {
                    minMzA = scResult.AllowableStressMz[i][1];
                }
                // The combined ratios track the minimum and the maximum over both ends.
                minNMyMz = Math.Min(minNMyMz, Math.Min(scResult.AllowableStressRatioNM[i][0], scResult.AllowableStressRatioNM[i][1]));
                maxNMyMz = Math.Max(maxNMyMz, Math.Max(scResult.AllowableStressRatioNM[i][0], scResult.AllowableStressRatioNM[i][1]));
                minCombi = Math.Min(minCombi, Math.Min(scResult.AllowableStressRatioNMQ[i][0], scResult.AllowableStressRatioNMQ[i][1]));
                maxCombi = Math.Max(maxCombi, Math.Max(scResult.AllowableStressRatioNMQ[i][0], scResult.AllowableStressRatioNMQ[i][1]));
            }

            // Order matches the MaxAllowableStress and MinAllowableStress output descriptions: NA,
            // QyA, QzA, MyA, MzA, NMyMz, Combi.
            maxAllowableStress.Add(maxNA);
            maxAllowableStress.Add(maxQyA);
            maxAllowableStress.Add(maxQzA);
            maxAllowableStress.Add(maxMyA);
            maxAllowableStress.Add(maxMzA);
            maxAllowableStress.Add(maxNMyMz);
            maxAllowableStress.Add(maxCombi);
            minAllowableStress.Add(minNA);
            minAllowableStress.Add(minQyA);
            minAllowableStress.Add(minQzA);
            minAllowableStress.Add(minMyA);
            minAllowableStress.Add(minMzA);
            minAllowableStress.Add(minNMyMz);
            minAllowableStress.Add(minCombi);


            // With autoScale the divisor is 1, so the offset scale is AllowableStressDisplay ×
            // DisplayParameter as is; otherwise it is divided by AllowableStressValueDisplay.
            if (attributes.Condition.autoScale)
            {
                Allowable_stress_ratio = 1;
            }
            else
            {
                Allowable_stress_ratio = attributes.Condition.AllowableStressValueDisplay;
            }

            double O = 1.0 * allowable_stress_ratio;

            // For example, display 2, DisplayParameter 1 and value display 4 give 0.5 units of
            // offset per unit ratio, and the limit strip then sits 0.5 units out. The field is
            // overwritten, and AssignAttributeStatus resets it before the next calculation.
            Allowable_stress_ratio_dis = O / Allowable_stress_ratio;

            allowable_stress_ratio = Allowable_stress_ratio_dis;

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                // Node coordinates are rotated into the element's local frame by Tcompo[i], offset
                // along a local axis, and rotated back by the transpose.
                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                // Two copies of the local coordinates: the nst pair becomes the ratio strip, and
                // the Extend pair becomes the limit strip.
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                Verification_NA = scResult.AllowableStressN[i];
                // A zero ratio still gets a 0.001 offset so the strip has width and can be drawn;
                // the limit strip is offset by the scale alone.
                if (Verification_NA == 0)
                {
                    Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + 0.001;
                    End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + 0.001;
                    Extend_Start_node_n_i[2, 0] = Extend_Start_node_n_i[2, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[2, 0] = Extend_End_node_n_j[2, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    // The axial ratio is one value per element, so both ends move the same amount
                    // along local z. For example, scale 0.5 and ratio 0.8 move them 0.4 units.
                    Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + allowable_stress_ratio * Verification_NA;
                    End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + allowable_stress_ratio * Verification_NA;
                    Extend_Start_node_n_i[2, 0] = Extend_Start_node_n_i[2, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[2, 0] = Extend_End_node_n_j[2, 0] + allowable_stress_ratio * 1;
                }

                // T and T_T hold the same matrix. Its transpose maps the offset local points back
                // to world coordinates, which undoes the rotation when Tcompo[i] is orthonormal.
                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                // pt1 and pt2 are the ratio strip's offset ends; pt3 and pt4 are the limit
                // strip's.
                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                // Colours run from red above Color_level[5] down to blue at or below
                // Color_level[0].
                if (Verification_NA > Color_level[5])
                {
                    result_NA_color.Add(Color.Red);
                }
                else if (Verification_NA > Color_level[4] && Verification_NA <= Color_level[5])
                {
                    result_NA_color.Add(Color.OrangeRed);
                }
                else if (Verification_NA > Color_level[3] && Verification_NA <= Color_level[4])
                {
                    result_NA_color.Add(Color.Orange);
                }
                else if (Verification_NA > Color_level[2] && Verification_NA <= Color_level[3])
                {
                    result_NA_color.Add(Color.Yellow);
                }
                else if (Verification_NA > Color_level[1] && Verification_NA <= Color_level[2])
                {
                    result_NA_color.Add(Color.LightGreen);
                }
                else if (Verification_NA > Color_level[0] && Verification_NA <= Color_level[1])
                {
                    result_NA_color.Add(Color.Green);
                }
                else if (Verification_NA <= Color_level[0])
                {
                    result_NA_color.Add(Color.Blue);
                }

                // The strip's base uses data.points at the element's nodes; the label sits midway
                // between the offset ends.
                result_NA.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_NA_text.Add((Math.Round(Verification_NA, DiplayDigits)).ToString());
                result_NA_point.Add((pt1 + pt2) / 2);
                result_NA_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                // Indexing by i works because the list was cleared and gets one mesh per element;
                // the limit strip is painted black.
                result_NA_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);
            }
            // Colours are painted after the loop, pairing colour k with mesh k.
            SetStressMeshColor(result_NA_color, result_NA);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                // Shear ratios differ per end, so each end moves by its own ratio along local y,
                // while the colour and label use the larger end.
                QyA_i = scResult.AllowableStressQy[i][0];
                QyA_j = scResult.AllowableStressQy[i][1];
                double Verification_QyA = Math.Max(QyA_i, QyA_j);
                // When the larger end is zero, the 0.001 offset applies to both ends.
                if (Verification_QyA == 0)
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + 0.001;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + 0.001;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + allowable_stress_ratio * QyA_i;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + allowable_stress_ratio * QyA_j;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                if (Verification_QyA > Color_level[5])
                {
                    result_QyA_color.Add(Color.Red);
                }
                else if (Verification_QyA > Color_level[4] && Verification_QyA <= Color_level[5])
                {
                    result_QyA_color.Add(Color.OrangeRed);
                }
                else if (Verification_QyA > Color_level[3] && Verification_QyA <= Color_level[4])
                {
                    result_QyA_color.Add(Color.Orange);
                }
                else if (Verification_QyA > Color_level[2] && Verification_QyA <= Color_level[3])
                {
                    result_QyA_color.Add(Color.Yellow);
                }
                else if (Verification_QyA > Color_level[1] && Verification_QyA <= Color_level[2])
                {
                    result_QyA_color.Add(Color.LightGreen);
                }
                else if (Verification_QyA > Color_level[0] && Verification_QyA <= Color_level[1])
                {
                    result_QyA_color.Add(Color.Green);
                }
                else if (Verification_QyA <= Color_level[0])
                {
                    result_QyA_color.Add(Color.Blue);
                }

                result_QyA.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_QyA_text.Add(Math.Round(Verification_QyA, DiplayDigits).ToString());
                result_QyA_point.Add((pt1 + pt2) / 2);
                result_QyA_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                result_QyA_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);

            }
            SetStressMeshColor(result_QyA_color, result_QyA);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                // Qz ratios move the strip along local z, per end as for Qy.
                QzA_i = scResult.AllowableStressQz[i][0];
                QzA_j = scResult.AllowableStressQz[i][1];
                double Verification_QzA = Math.Max(QzA_i, QzA_j);
                if (Verification_QzA == 0)
                {
                    Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + 0.001;
                    End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + 0.001;
                    Extend_Start_node_n_i[2, 0] = Extend_Start_node_n_i[2, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[2, 0] = Extend_End_node_n_j[2, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + allowable_stress_ratio * QzA_i;
                    End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + allowable_stress_ratio * QzA_j;
                    Extend_Start_node_n_i[2, 0] = Extend_Start_node_n_i[2, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[2, 0] = Extend_End_node_n_j[2, 0] + allowable_stress_ratio * 1;
                }

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                if (Verification_QzA > Color_level[5])
                {
                    result_QzA_color.Add(Color.Red);
                }
                else if (Verification_QzA > Color_level[4] && Verification_QzA <= Color_level[5])
                {
                    result_QzA_color.Add(Color.OrangeRed);
                }
                else if (Verification_QzA > Color_level[3] && Verification_QzA <= Color_level[4])
                {
                    result_QzA_color.Add(Color.Orange);
                }
                else if (Verification_QzA > Color_level[2] && Verification_QzA <= Color_level[3])
                {
                    result_QzA_color.Add(Color.Yellow);
                }
                else if (Verification_QzA > Color_level[1] && Verification_QzA <= Color_level[2])
                {
                    result_QzA_color.Add(Color.LightGreen);
                }
                else if (Verification_QzA > Color_level[0] && Verification_QzA <= Color_level[1])
                {
                    result_QzA_color.Add(Color.Green);
                }
                else if (Verification_QzA <= Color_level[0])
                {
                    result_QzA_color.Add(Color.Blue);
                }

                result_QzA.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_QzA_text.Add(Math.Round(Verification_QzA, DiplayDigits).ToString());
                result_QzA_point.Add((pt1 + pt2) / 2);
                result_QzA_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                result_QzA_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);

            }
            SetStressMeshColor(result_QzA_color, result_QzA);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                // My ratios move the strip along local z, like Qz.
                MyA_i = scResult.AllowableStressMy[i][0];
                MyA_j = scResult.AllowableStressMy[i][1];
                double Verification_MyA = Math.Max(MyA_i, MyA_j);
                if (Verification_MyA == 0)
                {
                    Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + 0.001;
                    End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + 0.001;
                    Extend_Start_node_n_i[2, 0] = Extend_Start_node_n_i[2, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[2, 0] = Extend_End_node_n_j[2, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + allowable_stress_ratio * MyA_i;
                    End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + allowable_stress_ratio * MyA_j;
                    Extend_Start_node_n_i[2, 0] = Extend_Start_node_n_i[2, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[2, 0] = Extend_End_node_n_j[2, 0] + allowable_stress_ratio * 1;
                }

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                if (Verification_MyA > Color_level[5])
                {
                    result_MyA_color.Add(Color.Red);
                }
                else if (Verification_MyA > Color_level[4] && Verification_MyA <= Color_level[5])
                {
                    result_MyA_color.Add(Color.OrangeRed);
                }
                else if (Verification_MyA > Color_level[3] && Verification_MyA <= Color_level[4])
                {
                    result_MyA_color.Add(Color.Orange);
                }
                else if (Verification_MyA > Color_level[2] && Verification_MyA <= Color_level[3])
                {
                    result_MyA_color.Add(Color.Yellow);
                }
                else if (Verification_MyA > Color_level[1] && Verification_MyA <= Color_level[2])
                {
                    result_MyA_color.Add(Color.LightGreen);
                }
                else if (Verification_MyA > Color_level[0] && Verification_MyA <= Color_level[1])
                {
                    result_MyA_color.Add(Color.Green);
                }
                else if (Verification_MyA <= Color_level[0])
                {
                    result_MyA_color.Add(Color.Blue);
                }

                result_MyA.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_MyA_text.Add(Math.Round(Verification_MyA, DiplayDigits).ToString());
                result_MyA_point.Add((pt1 + pt2) / 2);
                result_MyA_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                result_MyA_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);

            }
            SetStressMeshColor(result_MyA_color, result_MyA);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                // Mz ratios move the strip along local y, like Qy.
                MzA_i = scResult.AllowableStressMz[i][0];
                MzA_j = scResult.AllowableStressMz[i][1];
                double Verification_MzA = Math.Max(MzA_i, MzA_j);
                if (Verification_MzA == 0)
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + 0.001;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + 0.001;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + allowable_stress_ratio * MzA_i;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + allowable_stress_ratio * MzA_j;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                if (Verification_MzA > Color_level[5])
                {
                    result_MzA_color.Add(Color.Red);
                }
                else if (Verification_MzA > Color_level[4] && Verification_MzA <= Color_level[5])
                {
                    result_MzA_color.Add(Color.OrangeRed);
                }
                else if (Verification_MzA > Color_level[3] && Verification_MzA <= Color_level[4])
                {
                    result_MzA_color.Add(Color.Orange);
                }
                else if (Verification_MzA > Color_level[2] && Verification_MzA <= Color_level[3])
                {
                    result_MzA_color.Add(Color.Yellow);
                }
                else if (Verification_MzA > Color_level[1] && Verification_MzA <= Color_level[2])
                {
                    result_MzA_color.Add(Color.LightGreen);
                }
                else if (Verification_MzA > Color_level[0] && Verification_MzA <= Color_level[1])
                {
                    result_MzA_color.Add(Color.Green);
                }
                else if (Verification_MzA <= Color_level[0])
                {
                    result_MzA_color.Add(Color.Blue);
                }

                result_MzA.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_MzA_text.Add(Math.Round(Verification_MzA, DiplayDigits).ToString());
                result_MzA_point.Add((pt1 + pt2) / 2);
                result_MzA_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                result_MzA_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);

            }
            SetStressMeshColor(result_MzA_color, result_MzA);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                // The MyA_i and MyA_j variables are reused here for the axial plus two-axis
                // bending ratios; the strip moves along local y.
                MyA_i = scResult.AllowableStressRatioNM[i][0];
                MyA_j = scResult.AllowableStressRatioNM[i][1];
                double Verification_NMyMz = Math.Max(MyA_i, MyA_j);
                if (Verification_NMyMz == 0)
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + 0.001;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + 0.001;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + allowable_stress_ratio * MyA_i;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + allowable_stress_ratio * MyA_j;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                if (Verification_NMyMz > Color_level[5])
                {
                    result_NMyMz_color.Add(Color.Red);
                }
                else if (Verification_NMyMz > Color_level[4] && Verification_NMyMz <= Color_level[5])
                {
                    result_NMyMz_color.Add(Color.OrangeRed);
                }
                else if (Verification_NMyMz > Color_level[3] && Verification_NMyMz <= Color_level[4])
                {
                    result_NMyMz_color.Add(Color.Orange);
                }
                else if (Verification_NMyMz > Color_level[2] && Verification_NMyMz <= Color_level[3])
                {
                    result_NMyMz_color.Add(Color.Yellow);
                }
                else if (Verification_NMyMz > Color_level[1] && Verification_NMyMz <= Color_level[2])
                {
                    result_NMyMz_color.Add(Color.LightGreen);
                }
                else if (Verification_NMyMz > Color_level[0] && Verification_NMyMz <= Color_level[1])
                {
                    result_NMyMz_color.Add(Color.Green);
                }
                else if (Verification_NMyMz <= Color_level[0])
                {
                    result_NMyMz_color.Add(Color.Blue);
                }

                result_NMyMz.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_NMyMz_text.Add(Math.Round(Verification_NMyMz, DiplayDigits).ToString());
                result_NMyMz_point.Add((pt1 + pt2) / 2);
                result_NMyMz_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                result_NMyMz_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);

            }
            SetStressMeshColor(result_NMyMz_color, result_NMyMz);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;
                Extend_Start_node_n_i = data.Tcompo[i] * Start_node_n_i;
                Extend_End_node_n_j = data.Tcompo[i] * End_node_n_j;

                // The N+M+Q ratios, again held in MyA_i and MyA_j, are drawn along local y.
                MyA_i = scResult.AllowableStressRatioNMQ[i][0];
                MyA_j = scResult.AllowableStressRatioNMQ[i][1];
                double Verification_Combi = Math.Max(MyA_i, MyA_j);
                if (Verification_Combi == 0)
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + 0.001;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + 0.001;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }
                else
                {
                    Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + allowable_stress_ratio * MyA_i;
                    End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + allowable_stress_ratio * MyA_j;
                    Extend_Start_node_n_i[1, 0] = Extend_Start_node_n_i[1, 0] + allowable_stress_ratio * 1;
                    Extend_End_node_n_j[1, 0] = Extend_End_node_n_j[1, 0] + allowable_stress_ratio * 1;
                }

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                T_T = data.Tcompo[i];
                Start_node_nst_i = T_T.Trans() * Extend_Start_node_n_i;
                End_node_nst_j = T_T.Trans() * Extend_End_node_n_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];
                pt3.X = Start_node_nst_i[0, 0];
                pt3.Y = Start_node_nst_i[1, 0];
                pt3.Z = Start_node_nst_i[2, 0];
                pt4.X = End_node_nst_j[0, 0];
                pt4.Y = End_node_nst_j[1, 0];
                pt4.Z = End_node_nst_j[2, 0];

                if (Verification_Combi > Color_level[5])
                {
                    result_Combi_color.Add(Color.Red);
                }
                else if (Verification_Combi > Color_level[4] && Verification_Combi <= Color_level[5])
                {
                    result_Combi_color.Add(Color.OrangeRed);
                }
                else if (Verification_Combi > Color_level[3] && Verification_Combi <= Color_level[4])
                {
                    result_Combi_color.Add(Color.Orange);
                }
                else if (Verification_Combi > Color_level[2] && Verification_Combi <= Color_level[3])
                {
                    result_Combi_color.Add(Color.Yellow);
                }
                else if (Verification_Combi > Color_level[1] && Verification_Combi <= Color_level[2])
                {
                    result_Combi_color.Add(Color.LightGreen);
                }
                else if (Verification_Combi > Color_level[0] && Verification_Combi <= Color_level[1])
                {
                    result_Combi_color.Add(Color.Green);
                }
                else if (Verification_Combi <= Color_level[0])
                {
                    result_Combi_color.Add(Color.Blue);
                }

                result_Combi.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_Combi_text.Add(Math.Round(Verification_Combi, DiplayDigits).ToString());
                result_Combi_point.Add((pt1 + pt2) / 2);
                result_Combi_Limit.Add(CreateMeshFromPoints(data.points[I], pt3, pt4, data.points[J]));
                result_Combi_Limit[i].VertexColors.CreateMonotoneMesh(Color.Black);

            }
            SetStressMeshColor(result_Combi_color, result_Combi);

        }





        /// <summary>
        /// Builds the five stress mesh sets (axial, two shears, two bending stresses) from
        /// scResult. Each strip is offset from the member in its local frame by a scale times the
        /// stress. Colours come from eight thresholds between the largest and smallest value of
        /// that quantity, and labels round to 2 digits.
        /// </summary>
        public void DrawStressRatio()
        {
            // Cleared first because each loop appends per element.
            result_Sax.Clear();
            result_Ty.Clear();
            result_Tz.Clear();
            result_Sby.Clear();
            result_Sbz.Clear();
            result_Sax_color.Clear();
            result_Ty_color.Clear();
            result_Tz_color.Clear();
            result_Sby_color.Clear();
            result_Sbz_color.Clear();
            result_Sax_text.Clear();
            result_Ty_text.Clear();
            result_Tz_text.Clear();
            result_Sby_text.Clear();
            result_Sbz_text.Clear();
            result_Sax_point.Clear();
            result_Ty_point.Clear();
            result_Tz_point.Clear();
            result_Sby_point.Clear();
            result_Sbz_point.Clear();
            int I, J, i;
            double sigma_axis_ratio = 0f;
            double max_M = 0f;
            double max_StressValue = 0f;
            double[] Color_level = new double[8];
            double[] Color_level_Qy = new double[8];
            double[] Color_level_Qz = new double[8];
            double[] Color_level_My = new double[8];
            double[] Color_level_Mz = new double[8];
            double sigma_a, tau_yi, tau_yj, tau_zi, tau_zj, sigma_by, sigma_bi, sigma_bj;
            Matrix Start_node_n_i = new Matrix(3, 1);
            Matrix End_node_n_j = new Matrix(3, 1);
            Matrix Start_node_nst_i = new Matrix(3, 1);
            Matrix End_node_nst_j = new Matrix(3, 1);
            Matrix T = new Matrix(3, 3);
            Point3d pt1 = new Point3d();
            Point3d pt2 = new Point3d();




            double d = 0;
            double d1 = 0.0;

            // Extremes start from element 0 (the start end for the per-end arrays).
            maxN = scResult.sigma_c[0];
            minN = scResult.sigma_c[0];
            maxQy = scResult.tau_x[0][0];
            minQy = scResult.tau_x[0][0];
            maxQz = scResult.tau_y[0][0];
            minQz = scResult.tau_y[0][0];
            maxMy = scResult.sigma_bx[0][0];
            minMy = scResult.sigma_bx[0][0];
            maxMz = scResult.sigma_by[0][0];
            minMz = scResult.sigma_by[0][0];
            for (i = 0; i < data.nElement; i++)
            {
                if (maxN < scResult.sigma_c[i])
                {
                    maxN = scResult.sigma_c[i];
                }
                if (minN > scResult.sigma_c[i])
                {
                    minN = scResult.sigma_c[i];
                }
                if (maxQy < scResult.tau_x[i][0])
                {
                    maxQy = scResult.tau_x[i][0];
                }
                if (maxQy < scResult.tau_x[i][1])
                {
                    maxQy = scResult.tau_x[i][1];
                }
                if (minQy > scResult.tau_x[i][0])
                {
                    minQy = scResult.tau_x[i][0];
                }
                if (minQy > scResult.tau_x[i][1])
                {
                    minQy = scResult.tau_x[i][1];
                }
                if (maxQz < scResult.tau_y[i][0])
                {
                    maxQz = scResult.tau_y[i][0];
                }
                if (maxQz < scResult.tau_y[i][1])
                {
                    maxQz = scResult.tau_y[i][1];
                }
                if (minQz > scResult.tau_y[i][0])
                {
                    minQz = scResult.tau_y[i][0];
                }
                if (minQz > scResult.tau_y[i][1])
                {
                    minQz = scResult.tau_y[i][1];
                }
                if (maxMy < scResult.sigma_bx[i][0])
                {
                    maxMy = scResult.sigma_bx[i][0];
                }
                if (maxMy < scResult.sigma_bx[i][1])
                {
                    maxMy = scResult.sigma_bx[i][1];
                }
                if (minMy > scResult.sigma_bx[i][0])
                {
                    minMy = scResult.sigma_bx[i][0];
                }
                if (minMy > scResult.sigma_bx[i][1])
                {
                    minMy = scResult.sigma_bx[i][1];
                }
                if (maxMz < scResult.sigma_by[i][0])
                {
                    maxMz = scResult.sigma_by[i][0];
                }
                if (maxMz < scResult.sigma_by[i][1])
                {
                    maxMz = scResult.sigma_by[i][1];
                }
                if (minMz > scResult.sigma_by[i][0])
                {
                    minMz = scResult.sigma_by[i][0];
                }
                if (minMz > scResult.sigma_by[i][1])
                {
                    minMz = scResult.sigma_by[i][1];
                }
            }
            // O is stress_ratio from AssignAttributeStatus. With autoScale, the axial and shear
            // strips share a scale based on their largest magnitude, and the bending strips use
            // the largest bending magnitude; otherwise both divide by stressValueDisplay. For
            // example, O 2 with a largest stress of 10 gives 0.2 units per stress unit.
            double O = 1.0 * stress_ratio;
            if (attributes.Condition.autoScale)
            {
                max_StressValue = Math.Max(Math.Max(Math.Max(Math.Abs(maxQy), Math.Abs(minQy)), Math.Max(Math.Abs(maxQz), Math.Abs(minQz))), Math.Max(Math.Abs(maxN), Math.Abs(minN)));
                max_M = Math.Max(Math.Abs(maxMy), Math.Abs(minMy));
                d = Math.Max(max_M, Math.Max(Math.Abs(maxMz), Math.Abs(minMz)));
            }
            else
            {
                max_StressValue = attributes.Condition.stressValueDisplay;
                d = attributes.Condition.stressValueDisplay;
            }
            sigma_axis_ratio = O / max_StressValue;
            d1 = O / d;


            // Thresholds step from the maximum toward the minimum in ninths; for maxN 9 and minN 0
            // they are 8, 7, … 1. Shear and bending thresholds use magnitudes.
            for (i = 0; i < 8; i++)
            {
                Color_level[i] = maxN + (minN - maxN) / 9.0 * (i + 1);
                Color_level_Qy[i] = Math.Abs(maxQy) + (Math.Abs(minQy) - Math.Abs(maxQy)) / 9.0 * (i + 1);
                Color_level_Qz[i] = Math.Abs(maxQz) + (Math.Abs(minQz) - Math.Abs(maxQz)) / 9.0 * (i + 1);
                Color_level_My[i] = Math.Abs(maxMy) + (Math.Abs(minMy) - Math.Abs(maxMy)) / 9.0 * (i + 1);
                Color_level_Mz[i] = Math.Abs(maxMz) + (Math.Abs(minMz) - Math.Abs(maxMz)) / 9.0 * (i + 1);
            }




            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;


                sigma_a = scResult.sigma_c[i];
                // The stress_ratio field is overwritten with the scale in use; ss1 carries it into
                // the offsets.
                stress_ratio = sigma_axis_ratio;
                double ss1 = stress_ratio;
                // A stress below 0.001 in magnitude is replaced by 0.001 so the strip has width.
                // This also changes the value that is coloured and labelled, which then rounds to
                // "0".
                if (Math.Abs(sigma_a) < 0.001)
                {
                    sigma_a = 0.001;
                }
                // Axial stress is one value per element, so both ends move the same distance along
                // local z; for example, 0.2 × −5 moves them 1 unit in the negative direction.
                Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + ss1 * sigma_a;
                End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + ss1 * sigma_a;

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];


                // Magnitudes under 0.01 are blue first. Otherwise, with thresholds 8 … 1, a stress
                // of 8.5 is red, and 3.5 falls between 3 and 4 and is light green.
                if (Math.Abs(sigma_a) < 0.01)
                {
                    result_Sax_color.Add(Color.Blue);
                }
                else if (sigma_a > Color_level[0])
                {
                    result_Sax_color.Add(Color.Red);
                }
                else if (sigma_a > Color_level[1] && sigma_a <= Color_level[0])
                {
                    result_Sax_color.Add(Color.OrangeRed);
                }
                else if (sigma_a > Color_level[2] && sigma_a <= Color_level[1])
                {
                    result_Sax_color.Add(Color.Orange);
                }
                else if (sigma_a > Color_level[3] && sigma_a <= Color_level[2])
                {
                    result_Sax_color.Add(Color.Yellow);
                }
                else if (sigma_a > Color_level[4] && sigma_a <= Color_level[3])
                {
                    result_Sax_color.Add(Color.GreenYellow);
                }
                else if (sigma_a > Color_level[5] && sigma_a <= Color_level[4])
                {
                    result_Sax_color.Add(Color.LightGreen);
                }
                else if (sigma_a > Color_level[6] && sigma_a <= Color_level[5])
                {
                    result_Sax_color.Add(Color.Green);
                }
                else if (sigma_a > Color_level[7] && sigma_a <= Color_level[6])
                {
                    result_Sax_color.Add(Color.SkyBlue);
                }
                else if (sigma_a <= Color_level[7])
                {
                    result_Sax_color.Add(Color.Blue);
                }

                result_Sax.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_Sax_text.Add(Math.Round(sigma_a, 2).ToString());
                result_Sax_point.Add((pt1 + pt2) / 2);

            }
            SetStressMeshColor(result_Sax_color, result_Sax);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;

                tau_yi = scResult.tau_x[i][0];
                tau_yj = scResult.tau_x[i][1];
                stress_ratio = sigma_axis_ratio;
                double ss1 = stress_ratio;
                // yp is taken before the 0.001 replacement below, so the colour and label use the
                // raw larger end, while the offsets use the replaced values.
                double yp = Math.Max(tau_yi, tau_yj);
                if (Math.Abs(tau_yi) < 0.001)
                {
                    tau_yi = 0.001;
                }
                if (Math.Abs(tau_yj) < 0.001)
                {
                    tau_yj = 0.001;
                }
                // Each end moves by its own shear stress along local y.
                Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + ss1 * tau_yi;
                End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + ss1 * tau_yj;

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];


                if (Math.Abs(yp) < 0.01)
                {
                    result_Ty_color.Add(Color.Blue);
                }
                else if (yp > Color_level_Qy[0])
                {
                    result_Ty_color.Add(Color.Red);
                }
                else if (yp > Color_level_Qy[1] && yp <= Color_level_Qy[0])
                {
                    result_Ty_color.Add(Color.OrangeRed);
                }
                else if (yp > Color_level_Qy[2] && yp <= Color_level_Qy[1])
                {
                    result_Ty_color.Add(Color.Orange);
                }
                else if (yp > Color_level_Qy[3] && yp <= Color_level_Qy[2])
                {
                    result_Ty_color.Add(Color.Yellow);
                }
                else if (yp > Color_level_Qy[4] && yp <= Color_level_Qy[3])
                {
                    result_Ty_color.Add(Color.GreenYellow);
                }
                else if (yp > Color_level_Qy[5] && yp <= Color_level_Qy[4])
                {
                    result_Ty_color.Add(Color.LightGreen);
                }
                else if (yp > Color_level_Qy[6] && yp <= Color_level_Qy[5])
                {
                    result_Ty_color.Add(Color.Green);
                }
                else if (yp > Color_level_Qy[7] && yp <= Color_level_Qy[6])
                {
                    result_Ty_color.Add(Color.SkyBlue);
                }
                else if (yp <= Color_level_Qy[7])
                {
                    result_Ty_color.Add(Color.Blue);
                }

                result_Ty.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_Ty_text.Add(Math.Round(yp, 2).ToString());
                result_Ty_point.Add((pt1 + pt2) / 2);

            }
            SetStressMeshColor(result_Ty_color, result_Ty);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;

                tau_zi = scResult.tau_y[i][0];
                tau_zj = scResult.tau_y[i][1];

                // zp is taken before the replacement, as yp is above; the offsets go along local
                // z.
                double zp = Math.Max(tau_zi, tau_zj);
                stress_ratio = sigma_axis_ratio;
                double ss1 = stress_ratio;
                if (Math.Abs(tau_zi) < 0.001)
                {
                    tau_zi = 0.001;
                }
                if (Math.Abs(tau_zj) < 0.001)
                {
                    tau_zj = 0.001;
                }
                Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + ss1 * tau_zi;
                End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + ss1 * tau_zj;

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];

                if (Math.Abs(zp) < 0.01)
                {
                    result_Tz_color.Add(Color.Blue);
                }
                else if (zp > Color_level_Qz[0])
                {
                    result_Tz_color.Add(Color.Red);
                }
                else if (zp > Color_level_Qz[1] && zp <= Color_level_Qz[0])
                {
                    result_Tz_color.Add(Color.OrangeRed);
                }
                else if (zp > Color_level_Qz[2] && zp <= Color_level_Qz[1])
                {
                    result_Tz_color.Add(Color.Orange);
                }
                else if (zp > Color_level_Qz[3] && zp <= Color_level_Qz[2])
                {
                    result_Tz_color.Add(Color.Yellow);
                }
                else if (zp > Color_level_Qz[4] && zp <= Color_level_Qz[3])
                {
                    result_Tz_color.Add(Color.GreenYellow);
                }
                else if (zp > Color_level_Qz[5] && zp <= Color_level_Qz[4])
                {
                    result_Tz_color.Add(Color.LightGreen);
                }
                else if (zp > Color_level_Qz[6] && zp <= Color_level_Qz[5])
                {
                    result_Tz_color.Add(Color.Green);
                }
                else if (zp > Color_level_Qz[7] && zp <= Color_level_Qz[6])
                {
                    result_Tz_color.Add(Color.SkyBlue);
                }
                else if (zp <= Color_level_Qz[7])
                {
                    result_Tz_color.Add(Color.Blue);
                }

                result_Tz.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_Tz_text.Add(Math.Round(zp, 2).ToString());
                result_Tz_point.Add((pt1 + pt2) / 2);

            }
            SetStressMeshColor(result_Tz_color, result_Tz);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;

                sigma_bi = scResult.sigma_bx[i][0];
                sigma_bj = scResult.sigma_bx[i][1];
                if (Math.Abs(sigma_bi) < 0.001)
                {
                    sigma_bi = 0.001;
                }
                if (Math.Abs(sigma_bj) < 0.001)
                {
                    sigma_bj = 0.001;
                }
                // Here the larger end is taken after the 0.001 replacement. The bending strips use
                // the bending scale d1 and move along local z.
                sigma_by = Math.Max(sigma_bi, sigma_bj);
                stress_ratio = d1;
                double ss1 = d1;
                Start_node_nst_i[2, 0] = Start_node_nst_i[2, 0] + ss1 * sigma_bi;
                End_node_nst_j[2, 0] = End_node_nst_j[2, 0] + ss1 * sigma_bj;

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];

                if (Math.Abs(sigma_by) < 0.01)
                {
                    result_Sby_color.Add(Color.Blue);
                }
                else if (sigma_by > Color_level_My[0])
                {
                    result_Sby_color.Add(Color.Red);
                }
                else if (sigma_by > Color_level_My[1] && sigma_by <= Color_level_My[0])
                {
                    result_Sby_color.Add(Color.OrangeRed);
                }
                else if (sigma_by > Color_level_My[2] && sigma_by <= Color_level_My[1])
                {
                    result_Sby_color.Add(Color.Orange);
                }
                else if (sigma_by > Color_level_My[3] && sigma_by <= Color_level_My[2])
                {
                    result_Sby_color.Add(Color.Yellow);
                }
                else if (sigma_by > Color_level_My[4] && sigma_by <= Color_level_My[3])
                {
                    result_Sby_color.Add(Color.GreenYellow);
                }
                else if (sigma_by > Color_level_My[5] && sigma_by <= Color_level_My[4])
                {
                    result_Sby_color.Add(Color.LightGreen);
                }
                else if (sigma_by > Color_level_My[6] && sigma_by <= Color_level_My[5])
                {
                    result_Sby_color.Add(Color.Green);
                }
                else if (sigma_by > Color_level_My[7] && sigma_by <= Color_level_My[6])
                {
                    result_Sby_color.Add(Color.SkyBlue);
                }
                else if (sigma_by <= Color_level_My[7])
                {
                    result_Sby_color.Add(Color.Blue);
                }

                result_Sby.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_Sby_text.Add(Math.Round(sigma_by, 2).ToString());
                result_Sby_point.Add((pt1 + pt2) / 2);

            }
            SetStressMeshColor(result_Sby_color, result_Sby);

            for (i = 0; i < data.nElement; i++)
            {
                I = data.elements[i].I;
                J = data.elements[i].J;

                Start_node_n_i[0, 0] = data.nodes[I].X;
                Start_node_n_i[1, 0] = data.nodes[I].Y;
                Start_node_n_i[2, 0] = data.nodes[I].Z;
                End_node_n_j[0, 0] = data.nodes[J].X;
                End_node_n_j[1, 0] = data.nodes[J].Y;
                End_node_n_j[2, 0] = data.nodes[J].Z;
                Start_node_nst_i = data.Tcompo[i] * Start_node_n_i;
                End_node_nst_j = data.Tcompo[i] * End_node_n_j;


                sigma_bi = scResult.sigma_by[i][0];
                sigma_bj = scResult.sigma_by[i][1];
                if (Math.Abs(sigma_bi) < 0.001)
                {
                    sigma_bi = 0.001;
                }
                if (Math.Abs(sigma_bj) < 0.001)
                {
                    sigma_bj = 0.001;
                }
                // Mz bending uses the same replacement and scale d1 as above, but the strip moves
                // along local y.
                double bzp = Math.Max(sigma_bi, sigma_bj);
                stress_ratio = d1;
                double ss1 = d1;
                Start_node_nst_i[1, 0] = Start_node_nst_i[1, 0] + ss1 * sigma_bi;
                End_node_nst_j[1, 0] = End_node_nst_j[1, 0] + ss1 * sigma_bj;

                T = data.Tcompo[i];
                Start_node_n_i = T.Trans() * Start_node_nst_i;
                End_node_n_j = T.Trans() * End_node_nst_j;

                pt1.X = Start_node_n_i[0, 0];
                pt1.Y = Start_node_n_i[1, 0];
                pt1.Z = Start_node_n_i[2, 0];
                pt2.X = End_node_n_j[0, 0];
                pt2.Y = End_node_n_j[1, 0];
                pt2.Z = End_node_n_j[2, 0];

                if (Math.Abs(bzp) < 0.01)
                {
                    result_Sbz_color.Add(Color.Blue);
                }
                else if (bzp > Color_level_Mz[0])
                {
                    result_Sbz_color.Add(Color.Red);
                }
                else if (bzp > Color_level_Mz[1] && bzp <= Color_level_Mz[0])
                {
                    result_Sbz_color.Add(Color.OrangeRed);
                }
                else if (bzp > Color_level_Mz[2] && bzp <= Color_level_Mz[1])
                {
                    result_Sbz_color.Add(Color.Orange);
                }
                else if (bzp > Color_level_Mz[3] && bzp <= Color_level_Mz[2])
                {
                    result_Sbz_color.Add(Color.Yellow);
                }
                else if (bzp > Color_level_Mz[4] && bzp <= Color_level_Mz[3])
                {
                    result_Sbz_color.Add(Color.GreenYellow);
                }
                else if (bzp > Color_level_Mz[5] && bzp <= Color_level_Mz[4])
                {
                    result_Sbz_color.Add(Color.LightGreen);
                }
                else if (bzp > Color_level_Mz[6] && bzp <= Color_level_Mz[5])
                {
                    result_Sbz_color.Add(Color.Green);
                }
                else if (bzp > Color_level_Mz[7] && bzp <= Color_level_Mz[6])
                {
                    result_Sbz_color.Add(Color.SkyBlue);
                }
                else if (bzp <= Color_level_Mz[7])
                {
                    result_Sbz_color.Add(Color.Blue);
                }

                result_Sbz.Add(CreateMeshFromPoints(data.points[I], pt1, pt2, data.points[J]));
                result_Sbz_text.Add(Math.Round(bzp, 2).ToString());
                result_Sbz_point.Add((pt1 + pt2) / 2);



            }
            SetStressMeshColor(result_Sbz_color, result_Sbz);

        }

        /// <summary>
        /// Draws one stress set: outlines in each mesh's painted colour, labels when Value_view is
        /// set, and a false-colour fill when DrawFill is set. Unlike the ratio overload, it has no
        /// limit strips.
        /// </summary>
        public void DrawStressRatio(IGH_PreviewArgs args, List<Color> color, List<Mesh> stress, List<string> textStress, List<Point3d> pointStress)
        {
            int num = stress.Count;

            for (int i = 0; i < num; i++)
            {
                args.Display.DrawMeshWires(stress[i], stress[i].VertexColors[0]);
            }

            if (Value_view)
            {
                // Labels face the screen and keep a fixed pixel height, as in the ratio overload.
                Plane screenPlane;
                args.Viewport.GetFrustumFarPlane(out screenPlane);


                for (int j = 0; j < pointStress.Count; j++)
                {
                    string s = textStress[j];
                    double fontSize = DisplayFontSize;
                    Point3d pt = pointStress[j];
                    screenPlane.Origin = pt;
                    double depth;
                    args.Viewport.GetWorldToScreenScale(pt, out depth);
                    fontSize /= depth;
                    Text3d t = new Text3d(s, screenPlane, fontSize);
                    args.Display.Draw3dText(t, Color.Black);
                    t.Dispose();
                }
            }

            if (DrawFill)
            {
                for (int i = 0; i < num; i++)
                {
                    args.Display.DrawMeshFalseColors(stress[i]);
                }
            }


        }


        /// <summary>
        /// Paints each non-null mesh with one colour on every vertex, pairing color[k] with
        /// stress[k]; color needs at least as many entries as stress has meshes.
        /// </summary>
        public void SetStressMeshColor(List<Color> color, List<Mesh> stress)
        {
            int num = stress.Count;

            for (int i = 0; i < num; i++)
            {
                if (stress[i] != null)
                {
                    stress[i].VertexColors.CreateMonotoneMesh(color[i]);
                }
            }

        }


    }
}
