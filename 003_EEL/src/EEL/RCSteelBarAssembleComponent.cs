/*
 * Turns an assembled structural model into reinforcing bar geometry for RC rectangular columns,
 * round columns and beams, and totals bar length and weight per bar diameter. SolveInstance reads
 * the model and the RenderLock flag into fields and then calls Render. Render clears and refills
 * the mesh tree and the two per-diameter estimate lists, and SolveInstance then formats those
 * lists as "name,length,weight" strings, so Render must run first. Render also writes each
 * element's main and tie weights back into the model's element objects. RenderLock only skips
 * building pipe meshes; the totals are still computed.
 */
using EEL.Properties;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using MATRIX;
using Matrix = MATRIX.Matrix;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EEL
{
    /// <summary>
    /// Grasshopper component filed under category EEL, subcategory RC. Its working state is held in
    /// the fields below, and Render rebuilds that state on every solve.
    /// </summary>
    public class RCSteelBarAssembleComponent : GH_Component
    {
        /// <summary>
        /// Model taken from input 0 on each solve. Render reads elements, SectionList and Tcompo
        /// from it and writes weight_steelbar_main and weight_steelbar_band back into its elements.
        /// </summary>
        DATA.Data data;
        /// <summary>
        /// Value of the optional RenderLock input. When true, Render still computes every total but
        /// builds no pipe meshes, so output 0 comes out as an empty tree. If the input has no data,
        /// the field keeps its previous value, which starts as false.
        /// </summary>
        bool render_lock;
        /// <summary>
        /// Pipe meshes of the bars, one branch per element index. Within a branch, that element's
        /// main bar meshes come before its tie meshes. The tree is cleared at the top of Render and
        /// sent whole to output 0.
        /// </summary>
        DataTree<Mesh> Steelbar_mesh = new DataTree<Mesh>();
        DataTree<Mesh> Member_mesh = new DataTree<Mesh>();
        /// <summary>
        /// Running main bar totals, with one entry per distinct diameter key such as "D25". The
        /// list is cleared when Render starts and is filled in the order the diameters are first
        /// met. That order is also the line order of output 1.
        /// </summary>
        List<SteelBarEstimate> MainSteelBarEstimate = new List<SteelBarEstimate>();
        /// <summary>
        /// Tie and link bar totals, kept in the same way as MainSteelBarEstimate and written to
        /// output 2.
        /// </summary>
        List<SteelBarEstimate> BandSteelBarEstimate = new List<SteelBarEstimate>();
        /// <summary>
        /// Passes the name, the nickname, the Japanese description and the EEL / RC category pair
        /// to GH_Component. No fields are set here, because each field has its own initialiser.
        /// </summary>
        public RCSteelBarAssembleComponent()
          : base("EEL RC Steel Bar Assemble", "RC Steel Bar Assemble",
              "RC配筋の表示と体積や重量を出力するコンポーネント",
              "EEL", "RC")
        {
        }

        /// <summary>
        /// Adds a separator and three entries after the standard context menu items, each wired to
        /// a WebsiteController click handler. Returning true tells Grasshopper that the menu was
        /// built.
        /// </summary>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The base items are appended first so the standard entries stay above the added
            // links.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenRCSteelBarAssembleComponentHelpMenu_Onclick);
            return true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0, item access. It takes the Model output of the Assemble component as a
            // generic value, which SolveInstance unwraps from a GH_ObjectWrapper and casts to
            // DATA.Data.
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);
            // Input 1 is made optional on the next line, so the component still solves when
            // nothing feeds RenderLock.
            pManager.AddBooleanParameter("RenderLock", "RenderLock", "True時に変形などのレンダリング処理を停止します。計算負荷が減り、処理速度が向上します。", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 uses tree access so that each element's meshes stay in their own branch,
            // keyed by the element's index in data.elements.
            pManager.AddMeshParameter("SteelBarBrep", "SteelBarBrep", "鉄筋モデル(Brep)", GH_ParamAccess.tree);
            // Outputs 1 and 2 are flat text lists, each holding one "name,length,weight" line per
            // diameter.
            pManager.AddTextParameter("MainSteelBarEstimate", "MainSteelBarEstimate", "主筋の径ごとの体積と重量", GH_ParamAccess.list);
            pManager.AddTextParameter("SubSteelBarEstimate", "SubSteelBarEstimate", "配力筋の径ごとの体積と重量", GH_ParamAccess.list);
        }

        /// <summary>
        /// Builds a ComponentInputParamController from this component's document, attributes and
        /// parameter manager. It then asks the controller to add a RenderLockBooleanToggle for
        /// input index 1. That index must match the position of RenderLock in RegisterInputParams.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            var doc1 = OnPingDocument();
            var inputController = new ComponentInputParamController(doc1, Attributes, Params);
            inputController.AddParam(1, AutoGenerateInputParam.RenderLockBooleanToggle);
        }

        /// <summary>
        /// Grasshopper calls this before each solve round, so the toggle request is made again on
        /// every solve.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each solve starts from a freshly constructed Data, so the previous run's model is
            // not reused when the wrapper comes back null.
            data = new DATA.Data();
            GH_ObjectWrapper ObjWrapper = new GH_ObjectWrapper();
            // Without model data the method returns before Render, and none of the three outputs
            // is set for this solve.
            if (!DA.GetData(0, ref ObjWrapper)) { return; }

            // The result of this call is ignored, so an unconnected RenderLock leaves render_lock
            // at its last value.
            DA.GetData(1, ref render_lock);

            if (ObjWrapper != null)
            {
                // The 'as' cast gives null when the wrapped value is not a DATA.Data.
                data = ObjWrapper.Value as DATA.Data;
            }
            // Render fills Steelbar_mesh and both estimate lists, and the loops and SetData calls
            // below read them, so Render has to run first.
            this.Render();

            List<string> MainSteelBarNameLength = new List<string>();
            // Each estimate becomes one comma-separated line. For example, a D25 entry with
            // SumLength 21.6 and SumWeight 85.968 gives "D25,21.6,85.968". The numbers are printed
            // with double.ToString under the current culture.
            for (int i = 0; i < MainSteelBarEstimate.Count; i++)
            {
                string kotonoha = MainSteelBarEstimate[i].SteelBarName + "," + MainSteelBarEstimate[i].SumLength.ToString() + "," + MainSteelBarEstimate[i].SumWeight.ToString();
                MainSteelBarNameLength.Add(kotonoha);
            }
            // The tie and link totals are formatted the same way for output 2.
            List<string> BandSteelBarNameLength = new List<string>();
            for (int i = 0; i < BandSteelBarEstimate.Count; i++)
            {
                string kotonoha = BandSteelBarEstimate[i].SteelBarName + "," + BandSteelBarEstimate[i].SumLength.ToString() + "," + BandSteelBarEstimate[i].SumWeight.ToString();
                BandSteelBarNameLength.Add(kotonoha);
            }

            // The tree and lists are set whole. An element that produced no meshes simply has no
            // branch in output 0.
            DA.SetDataTree(0, Steelbar_mesh);
            DA.SetDataList(1, MainSteelBarNameLength);
            DA.SetDataList(2, BandSteelBarNameLength);
        }
        /// <summary>
        /// Per-diameter tally entry. Render finds entries by SteelBarName and adds each element's
        /// bar length into SumLength and its weight into SumWeight.
        /// </summary>
        public class SteelBarEstimate
        {
            //鉄筋の名称
            public string SteelBarName;
            //鉄筋の長さの合計
            public double SumLength;
            //鉄筋の体積の合計
            public double SumVolume;
            //鉄筋の重量の合計
            public double SumWeight;
            /// <summary>
            /// The parameterless constructor sets an empty name and zeroes every sum.
            /// </summary>
            public SteelBarEstimate()
            {
                SteelBarName = "";
                SumLength = 0;
                SumVolume = 0;
                SumWeight = 0;
            }
            /// <summary>
            /// Used when a diameter is first met. The numeric fields keep the C# default of 0, and
            /// Render sets SumLength and SumWeight right after adding the entry.
            /// </summary>
            public SteelBarEstimate(string Name)
            {
                this.SteelBarName = Name;
            }
        }

        /// <summary>
        /// Rebuilds all bar geometry and totals from data. For each element of a supported RC
        /// section type, it finds the trimmed start and end centres S and E and a section plane. It
        /// then lays out main bar lines and tie curves from the section's p values and
        /// SubBarCounts. Their lengths, multiplied by the per-diameter factor, are summed into the
        /// element and into the estimate lists. Unless render_lock is set, each curve is also piped
        /// into a mesh under the element's branch.
        /// </summary>
        public void Render()
        {
            // Both trees are cleared first, so a solve never carries meshes over from the previous
            // one.
            Member_mesh.Clear();
            Steelbar_mesh.Clear();
            DataTree<Plane> PlaneTree = new DataTree<Plane>();
            DataTree<Surface> SurfaceTree = new DataTree<Surface>();
            Surface Surface;
            List<Line> MainSteelBarCurves = new List<Line>();
            List<Curve> SubSteelBarCurves = new List<Curve>();
            List<Brep> MainCircle = new List<Brep>();
            List<Brep> SubCircle = new List<Brep>();
            List<Mesh> MainSteelBarMesh = new List<Mesh>();
            List<Mesh> SubSteelBarMesh = new List<Mesh>();

            //SteelBarNameLengthリストを初期化
            this.MainSteelBarEstimate.Clear();
            this.BandSteelBarEstimate.Clear();



            int sec_index;
            // Section sizes come from SectionList p entries divided by 1000, so a width entry of
            // 600 becomes 0.6. These locals are declared outside the element loop and keep their
            // values from one element to the next unless a branch overwrites them.
            double width = 0, height = 0, cover = 0;
            int nx_main = 0, ny_main = 0, nx_sub = 0, ny_sub = 0;
            int nx_mid = 0, ny_mid = 0;
            // D_main and D_sub are bar diameters after the same /1000 scaling. D_main_Area and
            // D_sub_Area are the factors that each bar length is multiplied by to get the weight
            // totals.
            double D_main = 0, D_sub = 0;
            double D_main_Area = 0, D_sub_Area = 0;
            double pitch_tie = 0;

            // Diameter keys such as "D25" are built from the raw p entry. The same key picks the
            // weight factor and groups the estimate totals.
            string MainDname="";
            string BandDname="";


            // start_off and end_off hold how far the bar run is pulled back from node A and node
            // B.
            double moveX = 0, moveY = 0, moveZ = 0, start_off = 0, off_main = 0, off_sub = 0;
            double end_off = 0;
            int elementType = 0;
            string type = "";
            bool render_steelbar = true;

            // direction_y starts as a world Y vector and becomes the section's sideways shift. The
            // position chain below replaces it when an element's position matches one of its nine
            // names.
            Vector3d direction_z = new Vector3d(0, 0, 1);
            Vector3d direction_y = new Vector3d(0, 1, 0);

            // One pass per element. The index i also selects the element's matrix in data.Tcompo
            // and names its mesh branch.
            for (int i = 0; i < data.elements.Count; i++)
            {
                // sec_no is one-based, so SectionList is indexed with sec_no - 1.
                sec_index = data.elements[i].sec_no - 1;
                // Elements whose sec_no is 999 are skipped and get no geometry and no totals.
                if (data.elements[i].sec_no != 999)
                {
                    elementType = data.SectionList[data.elements[i].sec_no - 1].elementType;
                    type = data.SectionList[data.elements[i].sec_no - 1].type;
                    // Only these three section types produce bars. Any other type falls through
                    // with nothing added.
                    if (type == "RC_Column_SB" || type == "RC_Column_SR" || type == "RC_Beam")
                    {
                        // Full section height and width, used by the position shift below. Each
                        // branch reads the width again from the same entry.
                        height = data.SectionList[data.elements[i].sec_no - 1].p[1] / 1000;
                        width = data.SectionList[data.elements[i].sec_no - 1].p[0] / 1000;
                        double Ax, Ay, Az;
                        Point3d A;
                        Point3d B;
                        Vector3d unti_vector_1 = new Vector3d();
                        Vector3d unit_vector_2 = new Vector3d();
                        Vector3d unit_vector_3 = new Vector3d();
                        // A and B are the ends of the element's node-to-node line, and the bar run
                        // goes from A towards B.
                        A = data.elements[i].ln.From;
                        B = data.elements[i].ln.To;
                        Ax = B.X - A.X;
                        Ay = B.Y - A.Y;
                        Az = B.Z - A.Z;

                        Vector3d direction_z2;
                        // L is the full node-to-node length. The SR column branch takes the end
                        // offsets off it for the main bar length, as the other branches do
                        // through S and E.
                        double L = Math.Pow(Ax * Ax + Ay * Ay + Az * Az, 0.5);
                        // unti_vector_1 is the unit direction from A to B, used to apply the end
                        // trims along the member.
                        unti_vector_1 = new Vector3d(Ax / L, Ay / L, Az / L);
                        Matrix AA = new Matrix(3, 1);
                        Matrix BB = new Matrix(3, 1);

                        Matrix m = new Matrix(3, 3);
                        Point3d C = new Point3d();
                        // The next steps find the global direction of the element's third local
                        // axis. A is mapped through Tcompo[i], moved one unit along the third
                        // local coordinate, and mapped back through m.Trans().
                        AA[0, 0] = A.X;
                        AA[1, 0] = A.Y;
                        AA[2, 0] = A.Z;

                        BB = data.Tcompo[i] * AA;
                        BB[2, 0] += 1;
                        m = data.Tcompo[i];
                        AA = m.Trans() * BB;
                        C.X = AA[0, 0];
                        C.Y = AA[1, 0];
                        C.Z = AA[2, 0];
                        // When m.Trans() undoes Tcompo[i], C − A is that third local axis as a
                        // unit vector. The code below treats it as the section's height direction.
                        unit_vector_2 = new Vector3d(C.X - A.X, C.Y - A.Y, C.Z - A.Z);
                        // Half-width vector along unit_vector_2, used only to span the helper
                        // surface on the next lines.
                        direction_z2 = width / 2 * unit_vector_2;

                        // Meshes for element i go into branch {i}, so branch numbers follow
                        // element indices rather than a running count of rendered elements.
                        GH_Path Path_Steelbar = new GH_Path(i);


                        Point3d S;
                        Point3d E;



                        // A flat four-corner patch that contains the member line and spreads along
                        // unit_vector_2. Its normal at the centre is perpendicular to both the
                        // member axis and unit_vector_2, and that normal becomes the width
                        // direction unit_vector_3.
                        Surface = NurbsSurface.CreateFromCorners(A + direction_z2, B + direction_z2, B - direction_z2, A - direction_z2);
                        unit_vector_3 = Surface.NormalAt(0.5, 0.5);
                        // The position string moves the section centre away from the node line.
                        // TOP shifts half the height against unit_vector_2 and BOTTOM shifts half
                        // the height along it. CENTER applies no shift. For a 0.8 high section
                        // marked TOP, the centre moves 0.4 against unit_vector_2.
                        if (data.elements[i].position == "TOP")
                        {
                            direction_y = -(height / 2) * unit_vector_2;
                        }
                        else if (data.elements[i].position == "CENTER")
                        {
                            direction_y = new Vector3d(0, 0, 0);
                        }
                        else if (data.elements[i].position == "BOTTOM")
                        {
                            direction_y = height / 2 * unit_vector_2;
                        }
                        else if (data.elements[i].position == "TOP LEFT")
                        {
                            // The LEFT and RIGHT variants add or subtract half the width along
                            // unit_vector_3, combined with the same height shift as their TOP,
                            // CENTER or BOTTOM counterpart.
                            direction_y = -(height / 2) * unit_vector_2 + width / 2 * unit_vector_3;
                        }
                        else if (data.elements[i].position == "CENTER LEFT")
                        {
                            direction_y = +width / 2 * unit_vector_3;
                        }
                        else if (data.elements[i].position == "BOTTOM LEFT")
                        {
                            direction_y = height / 2 * unit_vector_2 + width / 2 * unit_vector_3;
                        }
                        else if (data.elements[i].position == "TOP RIGHT")
                        {
                            direction_y = -(height / 2) * unit_vector_2 - width / 2 * unit_vector_3;
                        }
                        else if (data.elements[i].position == "CENTER RIGHT")
                        {
                            direction_y = -(width / 2) * unit_vector_3;
                        }
                        else if (data.elements[i].position == "BOTTOM RIGHT")
                        {
                            direction_y = height / 2 * unit_vector_2 - width / 2 * unit_vector_3;
                        }
                        if (data.elements[i].JointYI == 1 && data.elements[i].JointYJ == 1)
                        {
                            moveX = 0;
                            start_off = 0;
                            end_off = 0;
                        }
                        else if (data.elements[i].JointYI == 0 && data.elements[i].JointYJ == 1)
                        {
                            start_off = 0.1;
                            end_off = 0;
                        }
                        else if (data.elements[i].JointYI == 1 && data.elements[i].JointYJ == 0)
                        {
                            start_off = 0;
                            end_off = 0.1;
                        }
                        else if (data.elements[i].JointYI == 0 && data.elements[i].JointYJ == 0)
                        {
                            start_off = 0.1;
                            end_off = 0.1;
                        }
                        // The end trims used below are the element's offsetStart[0] and
                        // offsetEnd[0].
                        start_off = data.elements[i].offsetStart[0];
                        end_off = data.elements[i].offsetEnd[0];
                        // offsetStart[1] and offsetStart[2] add a further shift along
                        // unit_vector_3 and unit_vector_2. The same shift is applied at both ends,
                        // so the bar run stays parallel to the node line.
                        direction_y = direction_y +
                                       data.elements[i].offsetStart[1] * unit_vector_3 +
                                       data.elements[i].offsetStart[2] * unit_vector_2;
                        // S and E are the section centres at the two trimmed ends. Example: A at
                        // (0,0,0) and B at (0,0,3), with start trim 0.1, end trim 0.2 and no
                        // shift, give S at (0,0,0.1) and E at (0,0,2.8). Straight main bars are
                        // then 2.7 long.
                        S = A + start_off * unti_vector_1 +
                                    direction_y;
                        E = B - end_off * unti_vector_1 +
                                    direction_y;

                        // Round column: main bars are placed on a circle, with circular ties.
                        if (type == "RC_Column_SR")
                        {
                            // Round column use of p: p[0] is the outer size used as the circle
                            // diameter, p[2] the cover, p[3] the main bar count, p[5] the main bar
                            // diameter, p[6] the tie diameter and p[7] the tie pitch. p[4] is not
                            // read in this branch.
                            width = data.SectionList[sec_index].p[0] / 1000;
                            cover = data.SectionList[sec_index].p[2] / 1000;
                            nx_main = (int)data.SectionList[sec_index].p[3];
                            D_main = data.SectionList[sec_index].p[5] / 1000;
                            D_sub = data.SectionList[sec_index].p[6] / 1000;
                            pitch_tie = data.SectionList[sec_index].p[7] / 1000;
                            // The key is the raw p value printed by ToString, so 25 gives "D25". A
                            // value with a fraction, such as 25.5, gives "D25.5", which no case
                            // below matches.
                            MainDname = "D" + data.SectionList[sec_index].p[5].ToString();
                            BandDname= "D" + data.SectionList[sec_index].p[6].ToString();


                            // Picks the weight factor for the main bar key. A key that matches no
                            // case leaves D_main_Area unchanged: 0 on the first element, otherwise
                            // the factor set by an earlier element.
                            switch (MainDname)
                            {
                                case "D6":
                                    D_main_Area = 0.249;
                                    break;
                                case "D8":
                                    D_main_Area = 0.389;
                                    break;
                                case "D10":
                                    D_main_Area = 0.56;
                                    break;
                                case "D13":
                                    D_main_Area = 0.995;
                                    break;
                                case "D16":
                                    D_main_Area = 1.56;
                                    break;
                                case "D19":
                                    D_main_Area = 2.25;
                                    break;
                                case "D22":
                                    D_main_Area = 3.04;
                                    break;
                                case "D25":
                                    D_main_Area = 3.98;
                                    break;
                                case "D29":
                                    D_main_Area = 5.04;
                                    break;
                                case "D32":
                                    D_main_Area = 6.23;
                                    break;
                                case "D35":
                                    D_main_Area = 7.51;
                                    break;
                                case "D38":
                                    D_main_Area = 8.95;
                                    break;
                                case "D41":
                                    D_main_Area = 10.5;
                                    break;

                            }
                            // Same lookup for the tie key, setting D_sub_Area under the same rule
                            // for unmatched keys.
                            switch (BandDname)
                            {
                                case "D6":
                                    D_sub_Area = 0.249;
                                    break;
                                case "D8":
                                    D_sub_Area = 0.389;
                                    break;
                                case "D10":
                                    D_sub_Area = 0.56;
                                    break;
                                case "D13":
                                    D_sub_Area = 0.995;
                                    break;
                                case "D16":
                                    D_sub_Area = 1.56;
                                    break;
                                case "D19":
                                    D_sub_Area = 2.25;
                                    break;
                                case "D22":
                                    D_sub_Area = 3.04;
                                    break;
                                case "D25":
                                    D_sub_Area = 3.98;
                                    break;
                                case "D29":
                                    D_sub_Area = 5.04;
                                    break;
                                case "D32":
                                    D_sub_Area = 6.23;
                                    break;
                                case "D35":
                                    D_sub_Area = 7.51;
                                    break;
                                case "D38":
                                    D_sub_Area = 8.95;
                                    break;
                                case "D41":
                                    D_sub_Area = 10.5;
                                    break;


                            }

                            // Floors on the section inputs: cover at least 0.04, at least two main
                            // bars, and tie pitch at least 0.05. The pitch floor keeps the tie
                            // count finite when the pitch entry is zero.
                            if (cover < 0.04) { cover = 0.04; }
                            if (nx_main < 2) { nx_main = 2; }

                            if (pitch_tie < 0.05) { pitch_tie = 0.05; }

                            // Section plane at S, with x along unit_vector_3 and y along
                            // unit_vector_2. Its normal zAxis then lies along the member line, and
                            // both the main bar extrusion and the tie spacing use it.
                            Plane plane = new Plane(S, unit_vector_3, unit_vector_2);

                            Vector3d xAxis = plane.XAxis;
                            Vector3d yAxis = plane.YAxis;
                            Vector3d zAxis = plane.ZAxis;



                            // The curve and mesh lists are shared by all elements, so they are
                            // emptied here before this element's bars are added.
                            MainSteelBarCurves.Clear();
                            SubSteelBarCurves.Clear();
                            MainCircle.Clear();
                            SubCircle.Clear();
                            MainSteelBarMesh.Clear();
                            SubSteelBarMesh.Clear();


                            // Diameter of the circle through the main bar centres: the width less
                            // two covers, two tie diameters and one main bar diameter. With width
                            // 0.6, cover 0.04, D_sub 0.01 and D_main 0.025, this is 0.6 − 2 ×
                            // 0.0625 = 0.475.
                            double mainBarCircleD = (width - 2 * (cover + D_sub + D_main / 2));
                            Circle mainBarCircle = new Circle(plane, mainBarCircleD / 2);

                            // Tie centreline circle. With the same numbers its diameter is 0.6 − 2
                            // × 0.045 = 0.51. The two radii differ by 0.0175, half a tie plus half
                            // a main bar, so each main bar touches the inside of the tie.
                            double tieCircleD = (width - 2 * (cover + D_sub / 2));
                            Circle circle_tie = new Circle(plane, tieCircleD / 2);

                            // As in the rectangular branches, render_lock only suppresses the
                            // meshes; SR columns still add to the totals while locked.
                            if (render_steelbar)
                            {
                                // DivideByCount on the closed circle with ends included returns
                                // nx_main parameters. The bottom points are the circle evaluated
                                // at those parameters.
                                double[] divideParam = mainBarCircle.ToNurbsCurve().DivideByCount(nx_main, true);
                                Point3d[] divisionPointsBottom = (divideParam.Select(x => mainBarCircle.PointAt(x))).ToArray();
                                // The top row starts as a copy so that the bottom points stay in
                                // place while the copies are moved.
                                Point3d[] divisionPointsTop = new Point3d[divisionPointsBottom.Length];
                                Array.Copy(divisionPointsBottom, divisionPointsTop, divisionPointsBottom.Length);
                                for (int j = 0; j < divisionPointsTop.Length; j++)
                                {
                                    // The top points are the bottom points moved the trimmed
                                    // length along the plane normal, so each main bar is a
                                    // straight line from the start trim to the end trim.
                                    divisionPointsTop[j].Transform(Transform.Translation(zAxis * (L - start_off - end_off)));
                                }
                                // Each division point gives one straight main bar.
                                for (int j = 0; j < nx_main; j++)
                                {
                                    var l_m = new Line(divisionPointsBottom[j], divisionPointsTop[j]);
                                    MainSteelBarCurves.Add(l_m);
                                }

                                // The tie count is (int)(element Length / pitch) − 1. With Length
                                // 3.0 and pitch 0.25 that is 11 ties, placed 0, 0.25, … 2.5 from S
                                // along zAxis. This uses the element's Length field, not the
                                // trimmed run.
                                for (int j = 0; j < (int)(data.elements[i].Length / pitch_tie) - 1; j++)
                                {
                                    // Circle is a value type, so tieParallel is a fresh copy on
                                    // each pass and Translate leaves circle_tie at S.
                                    Circle tieParallel = circle_tie;
                                    tieParallel.Translate(zAxis * j * pitch_tie);
                                    SubSteelBarCurves.Add(tieParallel.ToNurbsCurve());

                                    // With a first sub-bar count of 3, each tie also gets two
                                    // straight cross links through the centre. One joins the
                                    // points at angles 0 and π, the other the points at π/2 and
                                    // 3π/2.
                                    int nSubbar1 = data.SectionList[sec_index].SubBarCounts[0];
                                    if (nSubbar1 == 3)
                                    {
                                        List<Point3d> SubSteelPoints = new List<Point3d>
                                    {
                                        tieParallel.PointAt(0),
                                        tieParallel.PointAt(Math.PI/2),
                                        tieParallel.PointAt(Math.PI),
                                        tieParallel.PointAt(Math.PI * 3/2)
                                    };
                                        SubSteelBarCurves.Add(new Line(SubSteelPoints[0], SubSteelPoints[2]).ToNurbsCurve());
                                        SubSteelBarCurves.Add(new Line(SubSteelPoints[1], SubSteelPoints[3]).ToNurbsCurve());
                                    }
                                }


                                // The element's main bar weight is reset and rebuilt as the sum of
                                // each bar's length times D_main_Area, while totalLength1 collects
                                // the plain lengths. This runs whether or not render_lock is set.
                                data.elements[i].weight_steelbar_main = 0;
                                double totalLength1 = 0;
                                for (int j = 0; j < MainSteelBarCurves.Count; j++)
                                {
                                    var sub_weight_01 = MainSteelBarCurves[j].Length * D_main_Area;
                                    data.elements[i].weight_steelbar_main = data.elements[i].weight_steelbar_main + sub_weight_01;
                                    totalLength1 = totalLength1 + MainSteelBarCurves[j].Length;

                                    // Meshes are built only when unlocked. Each is an open-ended
                                    // pipe of radius D_main / 2 with 12 segments around, following
                                    // the bar line.
                                    if (!render_lock)
                                    {
                                        var rebar_curve = new NurbsCurve(MainSteelBarCurves[j].ToNurbsCurve());
                                        MainSteelBarMesh.Add(Mesh.CreateFromCurvePipe(rebar_curve, D_main / 2, 12, 1, MeshPipeCapStyle.None, false));
                                    }
                                }

                                //SteelBarNameLength方式で長さを加算していくパターン
                                int SteelindexNum1 = MainSteelBarEstimate.FindIndex(n => n.SteelBarName == MainDname);
                                // FindIndex returns −1 when this diameter has no entry yet. In
                                // that case a new entry starts from this element's sums; otherwise
                                // the sums are added on. Two D25 elements of 10.8 each end up as
                                // one D25 entry with SumLength 21.6.
                                if (SteelindexNum1 == -1)
                                {
                                    MainSteelBarEstimate.Add(new SteelBarEstimate(MainDname));
                                    MainSteelBarEstimate[MainSteelBarEstimate.Count - 1].SumLength = totalLength1;
                                    MainSteelBarEstimate[MainSteelBarEstimate.Count - 1].SumWeight = data.elements[i].weight_steelbar_main;
                                }
                                else
                                {
                                    MainSteelBarEstimate[SteelindexNum1].SumLength += totalLength1;
                                    MainSteelBarEstimate[SteelindexNum1].SumWeight += data.elements[i].weight_steelbar_main;
                                }


                                // Tie totals follow the same pattern using D_sub_Area. GetLength
                                // measures the actual curve, so each tie circle counts its full
                                // circumference.
                                data.elements[i].weight_steelbar_band = 0;
                                double totalLength2 = 0;
                                for (int j = 0; j < SubSteelBarCurves.Count; j++)
                                {
                                    // With a tie circle of diameter 0.51, each tie adds about
                                    // 1.602 to totalLength2, and the cross links add 0.51 each.
                                    var sub_weight_02 = SubSteelBarCurves[j].GetLength() * D_sub_Area;
                                    data.elements[i].weight_steelbar_band = data.elements[i].weight_steelbar_band + sub_weight_02;
                                    totalLength2 = totalLength2 + SubSteelBarCurves[j].GetLength();

                                    if (!render_lock)
                                    {
                                        var rebar_curve = new NurbsCurve(SubSteelBarCurves[j].ToNurbsCurve());
                                        SubSteelBarMesh.Add(Mesh.CreateFromCurvePipe(rebar_curve, D_sub / 2, 12, 1, MeshPipeCapStyle.None, false));
                                    }
                                }
                                //SteelBarNameLength方式で長さを加算していくパターン
                                int SteelindexNum2 = BandSteelBarEstimate.FindIndex(n => n.SteelBarName == BandDname);
                                if (SteelindexNum2 == -1)
                                {
                                    BandSteelBarEstimate.Add(new SteelBarEstimate(BandDname));
                                    BandSteelBarEstimate[BandSteelBarEstimate.Count - 1].SumLength = totalLength2;
                                    BandSteelBarEstimate[BandSteelBarEstimate.Count - 1].SumWeight = data.elements[i].weight_steelbar_band;
                                }
                                else
                                {
                                    BandSteelBarEstimate[SteelindexNum2].SumLength += totalLength2;
                                    BandSteelBarEstimate[SteelindexNum2].SumWeight += data.elements[i].weight_steelbar_band;
                                }

                                // Main meshes are added to branch {i} before the tie meshes, so
                                // the first entries in each branch are the main bars.
                                if (!render_lock)
                                {
                                    Steelbar_mesh.AddRange(MainSteelBarMesh, Path_Steelbar);
                                    Steelbar_mesh.AddRange(SubSteelBarMesh, Path_Steelbar);
                                }

                            }

                        }
                        else if (type == "RC_Column_SB")
                        {
                            // Rectangular column use of p: p[0] width, p[1] height, p[2] cover,
                            // p[3] bars per face along the width, p[4] bars per face along the
                            // height, p[5] main bar diameter, p[6] tie diameter, p[7] tie pitch.
                            // Both bar counts include the corner bars.
                            width = data.SectionList[sec_index].p[0] / 1000;
                            height = data.SectionList[sec_index].p[1] / 1000;
                            cover = data.SectionList[sec_index].p[2] / 1000;
                            nx_main = (int)data.SectionList[sec_index].p[3];
                            ny_main = (int)data.SectionList[sec_index].p[4];
                            D_main = data.SectionList[sec_index].p[5] / 1000;
                            D_sub = data.SectionList[sec_index].p[6] / 1000;
                            pitch_tie = data.SectionList[sec_index].p[7] / 1000;
                            MainDname = "D" + data.SectionList[sec_index].p[5].ToString();
                            BandDname = "D" + data.SectionList[sec_index].p[6].ToString();

                            // Same diameter tables as the round column, with unmatched keys again
                            // keeping the previous factors.
                            switch (MainDname)
                            {
                                case "D6":
                                    D_main_Area = 0.249;
                                    break;
                                case "D8":
                                    D_main_Area = 0.389;
                                    break;
                                case "D10":
                                    D_main_Area = 0.56;
                                    break;
                                case "D13":
                                    D_main_Area = 0.995;
                                    break;
                                case "D16":
                                    D_main_Area = 1.56;
                                    break;
                                case "D19":
                                    D_main_Area = 2.25;
                                    break;
                                case "D22":
                                    D_main_Area = 3.04;
                                    break;
                                case "D25":
                                    D_main_Area = 3.98;
                                    break;
                                case "D29":
                                    D_main_Area = 5.04;
                                    break;
                                case "D32":
                                    D_main_Area = 6.23;
                                    break;
                                case "D35":
                                    D_main_Area = 7.51;
                                    break;
                                case "D38":
                                    D_main_Area = 8.95;
                                    break;
                                case "D41":
                                    D_main_Area = 10.5;
                                    break;

                            }
                            switch (BandDname)
                            {
                                case "D6":
                                    D_sub_Area = 0.249;
                                    break;
                                case "D8":
                                    D_sub_Area = 0.389;
                                    break;
                                case "D10":
                                    D_sub_Area = 0.56;
                                    break;
                                case "D13":
                                    D_sub_Area = 0.995;
                                    break;
                                case "D16":
                                    D_sub_Area = 1.56;
                                    break;
                                case "D19":
                                    D_sub_Area = 2.25;
                                    break;
                                case "D22":
                                    D_sub_Area = 3.04;
                                    break;
                                case "D25":
                                    D_sub_Area = 3.98;
                                    break;
                                case "D29":
                                    D_sub_Area = 5.04;
                                    break;
                                case "D32":
                                    D_sub_Area = 6.23;
                                    break;
                                case "D35":
                                    D_sub_Area = 7.51;
                                    break;
                                case "D38":
                                    D_sub_Area = 8.95;
                                    break;
                                case "D41":
                                    D_sub_Area = 10.5;
                                    break;


                            }

                            // Same floors as the round column, plus at least two bars along the
                            // height.
                            if (cover < 0.04) { cover = 0.04; }
                            if (nx_main < 2) { nx_main = 2; }
                            if (ny_main < 2) { ny_main = 2; }
                            if (pitch_tie < 0.05) { pitch_tie = 0.05; }



                            // Same plane as the round column: x across the width, y across the
                            // height, and the normal along the member.
                            Plane plane = new Plane(S, unit_vector_3, unit_vector_2);
                            MainSteelBarCurves.Clear();
                            SubSteelBarCurves.Clear();
                            MainCircle.Clear();
                            SubCircle.Clear();
                            MainSteelBarMesh.Clear();
                            SubSteelBarMesh.Clear();

                            Vector3d xAxis = plane.XAxis;
                            Vector3d yAxis = plane.YAxis;
                            Vector3d zAxis = plane.ZAxis;
                            // Outer section corners on the start face through S. The names follow
                            // the signs of the offsets, so point_lb is at −x −y and point_rt at +x
                            // +y.
                            Point3d point_lb = new Point3d(S - xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rb = new Point3d(S + xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rt = new Point3d(S + xAxis * width / 2 + yAxis * height / 2);
                            Point3d point_lt = new Point3d(S - xAxis * width / 2 + yAxis * height / 2);

                            // The matching outer corners on the end face through E.
                            Point3d point_lb2 = new Point3d(E - xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rb2 = new Point3d(E + xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rt2 = new Point3d(E + xAxis * width / 2 + yAxis * height / 2);
                            Point3d point_lt2 = new Point3d(E - xAxis * width / 2 + yAxis * height / 2);

                            if (render_steelbar)
                            {
                                // Main bar centres sit cover + D_sub + D_main/2 in from each outer
                                // corner along both x and y; with cover 0.04, D_sub 0.01 and
                                // D_main 0.025 that is 0.0625. The *3 points lie on the start face
                                // and the *4 points on the end face, and each *3 name pairs with
                                // the *4 point of the same name.
                                Point3d point_lt3 = point_lb + (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rt3 = point_rb - (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rb3 = point_rt - (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_lb3 = point_lt + (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_lt4 = point_lb2 + (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rt4 = point_rb2 - (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rb4 = point_rt2 - (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_lb4 = point_lt2 + (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                // The four corner bars run from the start face to the end face.
                                MainSteelBarCurves.Add(new Line(point_lt3, point_lt4));
                                MainSteelBarCurves.Add(new Line(point_rt3, point_rt4));
                                MainSteelBarCurves.Add(new Line(point_rb3, point_rb4));
                                MainSteelBarCurves.Add(new Line(point_lb3, point_lb4));
                                // Intermediate bars are spaced evenly between the corners at
                                // fractions j/(nx_main − 1) on the two faces at −y and +y. With
                                // nx_main 4 the extra bars sit at 1/3 and 2/3, giving four bars
                                // per face. The column totals 4 + 2(nx_main − 2) + 2(ny_main − 2)
                                // main bars.
                                if (nx_main > 2)
                                {
                                    for (int j = 1; j < nx_main - 1; j++)
                                    {
                                        MainSteelBarCurves.Add(new Line(new Line(point_lt3, point_rt3).PointAt(j * 1.0 / (nx_main - 1)), new Line(point_lt4, point_rt4).PointAt(j * 1.0 / (nx_main - 1))));
                                        MainSteelBarCurves.Add(new Line(new Line(point_rb3, point_lb3).PointAt(j * 1.0 / (nx_main - 1)), new Line(point_rb4, point_lb4).PointAt(j * 1.0 / (nx_main - 1))));
                                    }
                                }
                                // The same spacing is applied along the −x and +x faces using
                                // ny_main.
                                if (ny_main > 2)
                                {
                                    for (int j = 1; j < ny_main - 1; j++)
                                    {
                                        MainSteelBarCurves.Add(new Line(new Line(point_rt3, point_rb3).PointAt(j * 1.0 / (ny_main - 1)), new Line(point_rt4, point_rb4).PointAt(j * 1.0 / (ny_main - 1))));
                                        MainSteelBarCurves.Add(new Line(new Line(point_lb3, point_lt3).PointAt(j * 1.0 / (ny_main - 1)), new Line(point_lb4, point_lt4).PointAt(j * 1.0 / (ny_main - 1))));
                                    }
                                }

                                // Four lines run along the member through the tie centreline
                                // corners, inset cover + D_sub/2 from the outer corners. Each tie
                                // layer is taken at the same fraction along all four lines.
                                var LineAB = new Line(point_lb + xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                    point_lb2 + xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2));

                                var LineBC = new Line(point_rb - xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                             point_rb2 - xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2));

                                var LineCD = new Line(point_rt - xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                                   point_rt2 - xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2));

                                var LineDA = new Line(point_lt + xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                                   point_lt2 + xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2));

                                // There are (int)(Length / pitch) − 1 tie layers, at fractions j /
                                // num_rebar_intermediate starting from j = 0. The first layer is
                                // therefore on the start face. Length 3.0 with pitch 0.25 gives 11
                                // layers, at fractions 0, 1/11 … 10/11 of the trimmed run.
                                int num_rebar_intermediate = (int)(data.elements[i].Length / pitch_tie) - 1;

                                // SubBarCounts comes from the section. In this branch, entry 0
                                // sets the tie legs running along x and entry 1 those running
                                // along y.
                                int[] subBarCounts = data.SectionList[sec_index].SubBarCounts;

                                for (int j = 0; j < num_rebar_intermediate; j++)
                                {
                                    // A first count of 1 replaces the whole layer with one
                                    // straight link along x, joining the midpoints of the two
                                    // y-direction side pieces. The continue then skips the hoop
                                    // and entry 1 for this layer.
                                    if (subBarCounts[0] == 1)
                                    {
                                        LineCurve subBarCurve1 = new LineCurve(LineBC.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2),
                                                                                  LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2));
                                        // Setting the domain to 0..1 makes PointAt(0.5) the
                                        // midpoint of the piece.
                                        subBarCurve1.Domain = new Interval(0, 1);
                                        LineCurve subBarCurve2 = new LineCurve(LineDA.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2),
                                                                                  LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2));
                                        subBarCurve2.Domain = new Interval(0, 1);

                                        // With width 0.6 this link runs between the tie corner
                                        // lines, shortened by the 0.0175 pull-back at both ends.
                                        Line subBar = new Line(subBarCurve1.PointAt(0.5), subBarCurve2.PointAt(0.5));
                                        SubSteelBarCurves.Add(subBar.ToNurbsCurve());
                                        continue;
                                    }

                                    // Otherwise a closed hoop is built. Its four straight sides
                                    // run between the corner lines, each pulled back D_main/2 +
                                    // D_sub/2 from both corners.
                                    LineCurve _LineAB = new LineCurve(LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2),
                                                                                         LineBC.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2));

                                    LineCurve _LineBC = new LineCurve(LineBC.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2),
                                                                                         LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2));

                                    LineCurve _LineCD = new LineCurve(LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2),
                                                                                         LineDA.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2));

                                    LineCurve _LineDA = new LineCurve(LineDA.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2),
                                                                                         LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2));

                                    SubSteelBarCurves.Add(_LineAB);
                                    SubSteelBarCurves.Add(_LineBC);
                                    SubSteelBarCurves.Add(_LineCD);
                                    SubSteelBarCurves.Add(_LineDA);

                                    // Fillet arcs of radius r = D_main/2 + D_sub/2 close the
                                    // corners. At a right angle, a fillet of radius r touches each
                                    // side r from the corner, which is exactly where the
                                    // pulled-back sides end. With D_main 0.025 and D_sub 0.01, r
                                    // is 0.0175.
                                    Arc fillet1 = Curve.CreateFillet(_LineAB, _LineBC, D_main / 2 + D_sub / 2, 1, 1);
                                    Arc fillet2 = Curve.CreateFillet(_LineBC, _LineCD, D_main / 2 + D_sub / 2, 1, 1);
                                    Arc fillet3 = Curve.CreateFillet(_LineCD, _LineDA, D_main / 2 + D_sub / 2, 1, 1);
                                    Arc fillet4 = Curve.CreateFillet(_LineDA, _LineAB, D_main / 2 + D_sub / 2, 1, 1);

                                    SubSteelBarCurves.Add(new ArcCurve(fillet1));
                                    SubSteelBarCurves.Add(new ArcCurve(fillet2));
                                    SubSteelBarCurves.Add(new ArcCurve(fillet3));
                                    SubSteelBarCurves.Add(new ArcCurve(fillet4));

                                    // Counts above 2 add inner links parallel to the hoop's x
                                    // sides. The two y sides are each divided into count − 1 equal
                                    // parts, and matching inner points are joined. A count of 4
                                    // gives three parts and two links, which makes four
                                    // x-direction legs together with the hoop.
                                    if (subBarCounts[0] != 2)
                                    {
                                        Curve leftLineCurve = _LineDA.DuplicateCurve();
                                        Curve rightLineCurve = _LineBC.DuplicateCurve();
                                        // The right side is reversed so both sides run the same
                                        // way, and link k joins points at the same height rather
                                        // than crossing.
                                        rightLineCurve.Reverse();
                                        leftLineCurve.Domain = new Interval(0, 1);
                                        rightLineCurve.Domain = new Interval(0, 1);

                                        // On an open line, DivideByCount(count − 1, true) returns
                                        // count parameters, including both ends.
                                        List<double> leftLineParam = leftLineCurve.DivideByCount(subBarCounts[0] - 1, true).ToList();
                                        List<double> rightLineParam = rightLineCurve.DivideByCount(subBarCounts[0] - 1, true).ToList();

                                        // The first and last parameters are the hoop ends, so the
                                        // loop uses only the inner ones.
                                        for (int k = 1; k < leftLineParam.Count - 1; k++)
                                        {
                                            double parameterDA = leftLineParam[k];
                                            double parameterBC = rightLineParam[k];
                                            Line middleBar = new Line(leftLineCurve.PointAt(parameterDA), rightLineCurve.PointAt(parameterBC));
                                            SubSteelBarCurves.Add(middleBar.ToNurbsCurve());
                                        }
                                    }

                                    // Entry 1 sets the y-direction legs. A value of 1 adds one
                                    // straight link along y through the middle of the width,
                                    // joining the midpoints of the two x sides.
                                    if (subBarCounts[1] == 1)
                                    {
                                        LineCurve subBarCurve3 = new LineCurve(LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2),
                                                                                  LineBC.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2));
                                        LineCurve subBarCurve4 = new LineCurve(LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2),
                                                                                  LineDA.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2));
                                        subBarCurve3.Domain = new Interval(0, 1);
                                        subBarCurve4.Domain = new Interval(0, 1);

                                        // This link uses the same pulled-back x sides as the hoop,
                                        // so it ends 0.0175 short of the corner lines.
                                        Line subBar = new Line(subBarCurve3.PointAt(0.5), subBarCurve4.PointAt(0.5));
                                        SubSteelBarCurves.Add(subBar.ToNurbsCurve());
                                    }
                                    else
                                    {
                                        LineCurve _LineAB2 = new LineCurve(LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2),
                                                                                              LineBC.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2));

                                        LineCurve _LineBC2 = new LineCurve(LineBC.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2),
                                                                                              LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2));

                                        LineCurve _LineCD2 = new LineCurve(LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2),
                                                                                              LineDA.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2));

                                        LineCurve _LineDA2 = new LineCurve(LineDA.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2),
                                                                                              LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2));

                                        SubSteelBarCurves.Add(_LineAB2);
                                        SubSteelBarCurves.Add(_LineBC2);
                                        SubSteelBarCurves.Add(_LineCD2);
                                        SubSteelBarCurves.Add(_LineDA2);

                                        Arc fillet5 = Curve.CreateFillet(_LineAB2, _LineBC2, D_main / 2 + D_sub / 2, 1, 1);
                                        Arc fillet6 = Curve.CreateFillet(_LineBC2, _LineCD2, D_main / 2 + D_sub / 2, 1, 1);
                                        Arc fillet7 = Curve.CreateFillet(_LineCD2, _LineDA2, D_main / 2 + D_sub / 2, 1, 1);
                                        Arc fillet8 = Curve.CreateFillet(_LineDA2, _LineAB2, D_main / 2 + D_sub / 2, 1, 1);

                                        SubSteelBarCurves.Add(new ArcCurve(fillet5));
                                        SubSteelBarCurves.Add(new ArcCurve(fillet6));
                                        SubSteelBarCurves.Add(new ArcCurve(fillet7));
                                        SubSteelBarCurves.Add(new ArcCurve(fillet8));

                                        // Counts above 2 add inner links along y between the x
                                        // sides. The division works as for entry 0, with the
                                        // bottom side reversed so the links pair up.
                                        if (subBarCounts[1] != 2)
                                        {
                                            Curve topLineCurve = _LineAB2.DuplicateCurve();
                                            Curve bottomLineCurve = _LineCD2.DuplicateCurve();
                                            bottomLineCurve.Reverse();
                                            topLineCurve.Domain = new Interval(0, 1);
                                            bottomLineCurve.Domain = new Interval(0, 1);

                                            List<double> topLineParam = topLineCurve.DivideByCount(subBarCounts[1] - 1, true).ToList();
                                            List<double> bottomLineParam = bottomLineCurve.DivideByCount(subBarCounts[1] - 1, true).ToList();

                                            for (int k = 1; k < topLineParam.Count - 1; k++)
                                            {
                                                double parameterAB = topLineParam[k];
                                                double parameterCD = bottomLineParam[k];
                                                // Each inner link runs straight across the section
                                                // at one tie layer.
                                                Line middleBar = new Line(topLineCurve.PointAt(parameterAB), bottomLineCurve.PointAt(parameterCD));
                                                SubSteelBarCurves.Add(middleBar.ToNurbsCurve());
                                            }
                                        }
                                    }
                                }

                                // Main bar weight and length totals are gathered exactly as for
                                // the round column.
                                data.elements[i].weight_steelbar_main = 0;
                                double totalLength1 = 0;
                                for (int j = 0; j < MainSteelBarCurves.Count; j++)
                                {
                                    var sub_weight_01 = MainSteelBarCurves[j].Length * D_main_Area;
                                    data.elements[i].weight_steelbar_main = data.elements[i].weight_steelbar_main + sub_weight_01;
                                    totalLength1 = totalLength1 + MainSteelBarCurves[j].Length;

                                    if (!render_lock)
                                    {
                                        var rebar_curve = new NurbsCurve(MainSteelBarCurves[j].ToNurbsCurve());
                                        MainSteelBarMesh.Add(Mesh.CreateFromCurvePipe(rebar_curve, D_main / 2, 12, 1, MeshPipeCapStyle.None, false));
                                    }
                                }

                                //SteelBarNameLength方式で長さを加算していくパターン
                                int SteelindexNum1 = MainSteelBarEstimate.FindIndex(n => n.SteelBarName == MainDname);
                                // The diameter entry is created or added to, in the same way as
                                // for the round column.
                                if (SteelindexNum1 == -1)
                                {
                                    MainSteelBarEstimate.Add(new SteelBarEstimate(MainDname));
                                    MainSteelBarEstimate[MainSteelBarEstimate.Count - 1].SumLength = totalLength1;
                                    MainSteelBarEstimate[MainSteelBarEstimate.Count - 1].SumWeight = data.elements[i].weight_steelbar_main;
                                }
                                else
                                {
                                    MainSteelBarEstimate[SteelindexNum1].SumLength += totalLength1;
                                    MainSteelBarEstimate[SteelindexNum1].SumWeight += data.elements[i].weight_steelbar_main;
                                }


                                // Tie weight covers hoop sides, fillet arcs and links, each
                                // measured with GetLength and multiplied by D_sub_Area.
                                data.elements[i].weight_steelbar_band = 0;
                                double totalLength2 = 0;
                                for (int j = 0; j < SubSteelBarCurves.Count; j++)
                                {
                                    var sub_weight_02 = SubSteelBarCurves[j].GetLength() * D_sub_Area;
                                    data.elements[i].weight_steelbar_band = data.elements[i].weight_steelbar_band + sub_weight_02;
                                    totalLength2 = totalLength2 + SubSteelBarCurves[j].GetLength();

                                    if (!render_lock)
                                    {
                                        var rebar_curve = new NurbsCurve(SubSteelBarCurves[j].ToNurbsCurve());
                                        SubSteelBarMesh.Add(Mesh.CreateFromCurvePipe(rebar_curve, D_sub / 2, 12, 1, MeshPipeCapStyle.None, false));
                                    }
                                }
                                //SteelBarNameLength方式で長さを加算していくパターン
                                int SteelindexNum2 = BandSteelBarEstimate.FindIndex(n => n.SteelBarName == BandDname);
                                if (SteelindexNum2 == -1)
                                {
                                    BandSteelBarEstimate.Add(new SteelBarEstimate(BandDname));
                                    BandSteelBarEstimate[BandSteelBarEstimate.Count - 1].SumLength = totalLength2;
                                    BandSteelBarEstimate[BandSteelBarEstimate.Count - 1].SumWeight = data.elements[i].weight_steelbar_band;
                                }
                                else
                                {
                                    BandSteelBarEstimate[SteelindexNum2].SumLength += totalLength2;
                                    BandSteelBarEstimate[SteelindexNum2].SumWeight += data.elements[i].weight_steelbar_band;
                                }

                                // Meshes for this element go into branch {i}, main bars first.
                                if (!render_lock)
                                {
                                    Steelbar_mesh.AddRange(MainSteelBarMesh, Path_Steelbar);
                                    Steelbar_mesh.AddRange(SubSteelBarMesh, Path_Steelbar);
                                }

                            }

                        }
                        else if (data.SectionList[data.elements[i].sec_no - 1].type == "RC_Beam")
                        {
                            // Beam use of p: p[0] width, p[1] height, p[2] cover, p[3] outer bars
                            // on the face through rb3 and lb3, p[4] second-layer bars on that
                            // face, p[5] outer bars on the face through lt3 and rt3, p[6]
                            // second-layer bars there, p[7] main bar diameter, p[8] tie diameter,
                            // p[9] tie pitch.
                            width = data.SectionList[sec_index].p[0] / 1000;
                            height = data.SectionList[sec_index].p[1] / 1000;
                            cover = data.SectionList[sec_index].p[2] / 1000;
                            nx_main = (int)data.SectionList[sec_index].p[3];
                            nx_mid = (int)data.SectionList[sec_index].p[4];
                            ny_main = (int)data.SectionList[sec_index].p[5];
                            ny_mid = (int)data.SectionList[sec_index].p[6];
                            D_main = data.SectionList[sec_index].p[7] / 1000;
                            D_sub = data.SectionList[sec_index].p[8] / 1000;
                            pitch_tie = data.SectionList[sec_index].p[9] / 1000;
                            MainDname = "D" + data.SectionList[sec_index].p[7].ToString();
                            BandDname = "D" + data.SectionList[sec_index].p[8].ToString();

                            // Same diameter tables, with the same rule for unmatched keys.
                            switch (MainDname)
                            {
                                case "D6":
                                    D_main_Area = 0.249;
                                    break;
                                case "D8":
                                    D_main_Area = 0.389;
                                    break;
                                case "D10":
                                    D_main_Area = 0.56;
                                    break;
                                case "D13":
                                    D_main_Area = 0.995;
                                    break;
                                case "D16":
                                    D_main_Area = 1.56;
                                    break;
                                case "D19":
                                    D_main_Area = 2.25;
                                    break;
                                case "D22":
                                    D_main_Area = 3.04;
                                    break;
                                case "D25":
                                    D_main_Area = 3.98;
                                    break;
                                case "D29":
                                    D_main_Area = 5.04;
                                    break;
                                case "D32":
                                    D_main_Area = 6.23;
                                    break;
                                case "D35":
                                    D_main_Area = 7.51;
                                    break;
                                case "D38":
                                    D_main_Area = 8.95;
                                    break;
                                case "D41":
                                    D_main_Area = 10.5;
                                    break;
                            }
                            switch (BandDname)
                            {
                                case "D6":
                                    D_sub_Area = 0.249;
                                    break;
                                case "D8":
                                    D_sub_Area = 0.389;
                                    break;
                                case "D10":
                                    D_sub_Area = 0.56;
                                    break;
                                case "D13":
                                    D_sub_Area = 0.995;
                                    break;
                                case "D16":
                                    D_sub_Area = 1.56;
                                    break;
                                case "D19":
                                    D_sub_Area = 2.25;
                                    break;
                                case "D22":
                                    D_sub_Area = 3.04;
                                    break;
                                case "D25":
                                    D_sub_Area = 3.98;
                                    break;
                                case "D29":
                                    D_sub_Area = 5.04;
                                    break;
                                case "D32":
                                    D_sub_Area = 6.23;
                                    break;
                                case "D35":
                                    D_sub_Area = 7.51;
                                    break;
                                case "D38":
                                    D_sub_Area = 8.95;
                                    break;
                                case "D41":
                                    D_sub_Area = 10.5;
                                    break;
                            }

                            // The second-layer counts have no floor, so a value of 0 adds no
                            // second-layer bars on that face.
                            if (cover < 0.04) { cover = 0.04; }
                            if (nx_main < 2) { nx_main = 2; }
                            if (ny_main < 2) { ny_main = 2; }
                            if (pitch_tie < 0.05) { pitch_tie = 0.05; }

                            // Same section plane as the columns.
                            Plane plane = new Plane(S, unit_vector_3, unit_vector_2);
                            MainSteelBarCurves.Clear();
                            SubSteelBarCurves.Clear();
                            MainCircle.Clear();
                            SubCircle.Clear();
                            MainSteelBarMesh.Clear();
                            SubSteelBarMesh.Clear();

                            Vector3d xAxis = plane.XAxis;
                            Vector3d yAxis = plane.YAxis;
                            Vector3d zAxis = plane.ZAxis;
                            Point3d point_lb = new Point3d(S - xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rb = new Point3d(S + xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rt = new Point3d(S + xAxis * width / 2 + yAxis * height / 2);
                            Point3d point_lt = new Point3d(S - xAxis * width / 2 + yAxis * height / 2);

                            Point3d point_lb2 = new Point3d(E - xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rb2 = new Point3d(E + xAxis * width / 2 - yAxis * height / 2);
                            Point3d point_rt2 = new Point3d(E + xAxis * width / 2 + yAxis * height / 2);
                            Point3d point_lt2 = new Point3d(E - xAxis * width / 2 + yAxis * height / 2);

                            // Second-layer bars sit 2 × D_main from the outer layer, centre to
                            // centre; with D_main 0.025 that is 0.05.
                            double moveA = 2 * D_main;
                            double moveB = 2 * D_main;
                            if (render_steelbar)
                            {
                                // Same corner insets and four corner bars as the rectangular
                                // column.
                                Point3d point_lt3 = point_lb + (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rt3 = point_rb - (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rb3 = point_rt - (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_lb3 = point_lt + (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_lt4 = point_lb2 + (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rt4 = point_rb2 - (cover + D_main / 2 + D_sub) * xAxis + (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_rb4 = point_rt2 - (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                Point3d point_lb4 = point_lt2 + (cover + D_main / 2 + D_sub) * xAxis - (cover + D_main / 2 + D_sub) * yAxis;
                                MainSteelBarCurves.Add(new Line(point_lt3, point_lt4));
                                MainSteelBarCurves.Add(new Line(point_rt3, point_rt4));
                                MainSteelBarCurves.Add(new Line(point_rb3, point_rb4));
                                MainSteelBarCurves.Add(new Line(point_lb3, point_lb4));

                                // Unlike the column, beam intermediate bars are placed on one face
                                // per count. nx_main counts the bars, corners included, on the +y
                                // face through rb3 and lb3.
                                if (nx_main > 2)
                                {
                                    for (int j = 1; j < nx_main - 1; j++)
                                    {
                                        MainSteelBarCurves.Add(new Line(new Line(point_rb3, point_lb3).PointAt(j * 1.0 / (nx_main - 1)), new Line(point_rb4, point_lb4).PointAt(j * 1.0 / (nx_main - 1))));
                                    }
                                }
                                // ny_main counts the bars on the −y face through lt3 and rt3.
                                if (ny_main > 2)
                                {
                                    for (int j = 1; j < ny_main - 1; j++)
                                    {
                                        MainSteelBarCurves.Add(new Line(new Line(point_lt3, point_rt3).PointAt(j * 1.0 / (ny_main - 1)), new Line(point_lt4, point_rt4).PointAt(j * 1.0 / (ny_main - 1))));
                                    }
                                }

                                // The second-layer count is split between the two ends of the
                                // face. The rb3 end gets nx_mid/2 rounded up and the lb3 end gets
                                // it rounded down, both at the outer spacing 1/(nx_main − 1). The
                                // layer is moved moveB against yAxis, into the section. With
                                // nx_mid 3 and nx_main 4, the bars land at fractions 0 and 1/3
                                // from rb3 and at 1 from the lb3 end.
                                int nx_mid_div_2 = nx_mid / 2;
                                int nx_mid_mod_2 = nx_mid % 2;


                                for (int j = 0; j < (nx_mid_div_2 + nx_mid_mod_2); j++)
                                {
                                    MainSteelBarCurves.Add(new Line(new Line(point_rb3 - moveB * yAxis, point_lb3 - moveB * yAxis).PointAt(j * 1.0 / (nx_main - 1)), new Line(point_rb4 - moveB * yAxis, point_lb4 - moveB * yAxis).PointAt(j * 1.0 / (nx_main - 1))));
                                }
                                // Counting back from fraction 1 puts these bars inside the outer
                                // bars nearest lb3.
                                for (int j = 0; j < (nx_mid_div_2); j++)
                                {
                                    MainSteelBarCurves.Add(new Line(new Line(point_rb3 - moveB * yAxis, point_lb3 - moveB * yAxis).PointAt(1 - j * 1.0 / (nx_main - 1)), new Line(point_rb4 - moveB * yAxis, point_lb4 - moveB * yAxis).PointAt(1 - j * 1.0 / (nx_main - 1))));
                                }


                                // The −y face uses the split the other way round: ny_mid/2 rounded
                                // down from the lt3 end and rounded up from the rt3 end, moved
                                // moveA along yAxis into the section. With ny_mid 2, one bar goes
                                // inside each corner bar.
                                int ny_mid_div_2 = ny_mid / 2;
                                int ny_mid_mod_2 = ny_mid % 2;
                                for (int j = 0; j < (ny_mid_div_2); j++)
                                {
                                    MainSteelBarCurves.Add(new Line(new Line(point_lt3 + moveA * yAxis, point_rt3 + moveA * yAxis).PointAt(j * 1.0 / (ny_main - 1)), new Line(point_lt4 + moveA * yAxis, point_rt4 + moveA * yAxis).PointAt(j * 1.0 / (ny_main - 1))));
                                }
                                for (int j = 0; j < (ny_mid_div_2 + ny_mid_mod_2); j++)
                                {
                                    MainSteelBarCurves.Add(new Line(new Line(point_lt3 + moveA * yAxis, point_rt3 + moveA * yAxis).PointAt(1 - j * 1.0 / (ny_main - 1)), new Line(point_lt4 + moveA * yAxis, point_rt4 + moveA * yAxis).PointAt(1 - j * 1.0 / (ny_main - 1))));
                                }

                                // Tie corner lines, built the same way as for the rectangular
                                // column.
                                var LineAB = new Line(point_lb + xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                    point_lb2 + xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2));

                                var LineBC = new Line(point_rb - xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                             point_rb2 - xAxis * (cover + D_sub / 2) +
                                                                      yAxis * (cover + D_sub / 2));

                                var LineCD = new Line(point_rt - xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                                   point_rt2 - xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2));

                                var LineDA = new Line(point_lt + xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2) +
                                                                      zAxis * off_main,
                                                                   point_lt2 + xAxis * (cover + D_sub / 2) -
                                                                      yAxis * (cover + D_sub / 2));

                                // Same layer count and spacing as the column ties.
                                int num_rebar_intermediate = (int)(data.elements[i].Length / pitch_tie) - 1;

                                int[] subBarCounts = data.SectionList[sec_index].SubBarCounts;

                                for (int j = 0; j < num_rebar_intermediate; j++)
                                {

                                    // For beams, a first count of 1 gives one straight link along
                                    // y through the middle of the width, joining the midpoints of
                                    // the −y and +y sides. Entry 1 is not read in this branch.
                                    if (subBarCounts[0] == 1)
                                    {
                                        LineCurve subBarCurve1 = new LineCurve(LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2),
                                                                                   LineBC.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2));
                                        subBarCurve1.Domain = new Interval(0, 1);
                                        LineCurve subBarCurve2 = new LineCurve(LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2),
                                                                                   LineDA.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2));
                                        subBarCurve2.Domain = new Interval(0, 1);

                                        // The midpoints come from the pulled-back sides, so the
                                        // link ends 0.0175 short of the corner lines for the
                                        // example sizes.
                                        Line subBar = new Line(subBarCurve1.PointAt(0.5),
                                                               subBarCurve2.PointAt(0.5));

                                        SubSteelBarCurves.Add(subBar.ToNurbsCurve());
                                    }
                                    else
                                    {
                                        // Any other count builds the same filleted hoop as the
                                        // column.
                                        LineCurve _LineAB = new LineCurve(LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2),
                                                                                             LineBC.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2));

                                        LineCurve _LineBC = new LineCurve(LineBC.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2),
                                                                                             LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2));

                                        LineCurve _LineCD = new LineCurve(LineCD.PointAt(j * 1.0 / num_rebar_intermediate) - xAxis * (D_main / 2 + D_sub / 2),
                                                                                             LineDA.PointAt(j * 1.0 / num_rebar_intermediate) + xAxis * (D_main / 2 + D_sub / 2));

                                        LineCurve _LineDA = new LineCurve(LineDA.PointAt(j * 1.0 / num_rebar_intermediate) - yAxis * (D_main / 2 + D_sub / 2),
                                                                                             LineAB.PointAt(j * 1.0 / num_rebar_intermediate) + yAxis * (D_main / 2 + D_sub / 2));


                                        SubSteelBarCurves.Add(_LineAB);
                                        SubSteelBarCurves.Add(_LineBC);
                                        SubSteelBarCurves.Add(_LineCD);
                                        SubSteelBarCurves.Add(_LineDA);

                                        Arc fillet1 = Curve.CreateFillet(_LineAB, _LineBC, D_main / 2 + D_sub / 2, 1, 1);
                                        Arc fillet2 = Curve.CreateFillet(_LineBC, _LineCD, D_main / 2 + D_sub / 2, 1, 1);
                                        Arc fillet3 = Curve.CreateFillet(_LineCD, _LineDA, D_main / 2 + D_sub / 2, 1, 1);
                                        Arc fillet4 = Curve.CreateFillet(_LineDA, _LineAB, D_main / 2 + D_sub / 2, 1, 1);

                                        SubSteelBarCurves.Add(new ArcCurve(fillet1));
                                        SubSteelBarCurves.Add(new ArcCurve(fillet2));
                                        SubSteelBarCurves.Add(new ArcCurve(fillet3));
                                        SubSteelBarCurves.Add(new ArcCurve(fillet4));

                                        // Counts above 2 add inner links along y. The ±y sides are
                                        // split into count − 1 parts and inner points are joined,
                                        // with the bottom side reversed so the links do not cross.
                                        if (subBarCounts[0] != 2)
                                        {
                                            Curve topLineCurve = _LineAB.DuplicateCurve();
                                            Curve bottomLineCurve = _LineCD.DuplicateCurve();
                                            bottomLineCurve.Reverse();
                                            topLineCurve.Domain = new Interval(0, 1);
                                            bottomLineCurve.Domain = new Interval(0, 1);

                                            List<double> topLineParam = topLineCurve.DivideByCount(subBarCounts[0] - 1, true).ToList();
                                            List<double> bottomLineParam = bottomLineCurve.DivideByCount(subBarCounts[0] - 1, true).ToList();

                                            for (int k = 1; k < topLineParam.Count - 1; k++)
                                            {
                                                double parameterAB = topLineParam[k];
                                                double parameterCD = bottomLineParam[k];
                                                Line middleBar = new Line(topLineCurve.PointAt(parameterAB), bottomLineCurve.PointAt(parameterCD));
                                                SubSteelBarCurves.Add(middleBar.ToNurbsCurve());
                                            }
                                        }

                                    }
                                }

                                // Weight and length totals and meshing follow the same steps as
                                // the two column branches.
                                data.elements[i].weight_steelbar_main = 0;
                                double totalLength1 = 0;
                                for (int j = 0; j < MainSteelBarCurves.Count; j++)
                                {
                                    var sub_weight_01 = MainSteelBarCurves[j].Length * D_main_Area;
                                    data.elements[i].weight_steelbar_main = data.elements[i].weight_steelbar_main + sub_weight_01;
                                    totalLength1 = totalLength1 + MainSteelBarCurves[j].Length;

                                    if (!render_lock)
                                    {
                                        var rebar_curve = new NurbsCurve(MainSteelBarCurves[j].ToNurbsCurve());
                                        MainSteelBarMesh.Add(Mesh.CreateFromCurvePipe(rebar_curve, D_main / 2, 12, 1, MeshPipeCapStyle.None, false));
                                    }
                                }

                                //SteelBarNameLength方式で長さを加算していくパターン
                                int SteelindexNum1 = MainSteelBarEstimate.FindIndex(n => n.SteelBarName == MainDname);
                                if (SteelindexNum1 == -1)
                                {
                                    MainSteelBarEstimate.Add(new SteelBarEstimate(MainDname));
                                    MainSteelBarEstimate[MainSteelBarEstimate.Count - 1].SumLength = totalLength1;
                                    MainSteelBarEstimate[MainSteelBarEstimate.Count - 1].SumWeight = data.elements[i].weight_steelbar_main;
                                }
                                else
                                {
                                    MainSteelBarEstimate[SteelindexNum1].SumLength += totalLength1;
                                    MainSteelBarEstimate[SteelindexNum1].SumWeight += data.elements[i].weight_steelbar_main;
                                }


                                data.elements[i].weight_steelbar_band = 0;
                                double totalLength2 = 0;
                                for (int j = 0; j < SubSteelBarCurves.Count; j++)
                                {
                                    var sub_weight_02 = SubSteelBarCurves[j].GetLength() * D_sub_Area;
                                    data.elements[i].weight_steelbar_band = data.elements[i].weight_steelbar_band + sub_weight_02;
                                    totalLength2 = totalLength2 + SubSteelBarCurves[j].GetLength();

                                    if (!render_lock)
                                    {
                                        var rebar_curve = new NurbsCurve(SubSteelBarCurves[j].ToNurbsCurve());
                                        SubSteelBarMesh.Add(Mesh.CreateFromCurvePipe(rebar_curve, D_sub / 2, 12, 1, MeshPipeCapStyle.None, false));
                                    }
                                }
                                //SteelBarNameLength方式で長さを加算していくパターン
                                int SteelindexNum2 = BandSteelBarEstimate.FindIndex(n => n.SteelBarName == BandDname);
                                if (SteelindexNum2 == -1)
                                {
                                    BandSteelBarEstimate.Add(new SteelBarEstimate(BandDname));
                                    BandSteelBarEstimate[BandSteelBarEstimate.Count - 1].SumLength = totalLength2;
                                    BandSteelBarEstimate[BandSteelBarEstimate.Count - 1].SumWeight = data.elements[i].weight_steelbar_band;
                                }
                                else
                                {
                                    BandSteelBarEstimate[SteelindexNum2].SumLength += totalLength2;
                                    BandSteelBarEstimate[SteelindexNum2].SumWeight += data.elements[i].weight_steelbar_band;
                                }

                                // Meshes for this element go into branch {i}, main bars first.
                                if (!render_lock)
                                {
                                    Steelbar_mesh.AddRange(MainSteelBarMesh, Path_Steelbar);
                                    Steelbar_mesh.AddRange(SubSteelBarMesh, Path_Steelbar);
                                }


                            }

                        }
                    }
                }
            }
        }






        /// <summary>
        /// Icon taken from the project's embedded resources, shown on the canvas and in the
        /// toolbar.
        /// </summary>
        protected override Bitmap Icon { get { return Resources.RCAssemble; } }
        /// <summary>
        /// Fixed id that Grasshopper uses to match saved definitions to this component. Changing it
        /// means saved files no longer find it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{DBD3B4BC-1A18-40C8-8383-FB0A1978B205}"); } }
    }
}
