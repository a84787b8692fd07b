/*
 * Holds the state of a Grasshopper component that assembles a structural model: a shared model
 * object, label text and point lists, load and member geometry, and lists of sections, materials,
 * walls and loads. It registers the component's inputs, outputs and context menu. It also adds
 * helpers that fill the shared model. SetUniLoadNumber maps uniform loads onto beam segments and
 * then onto model elements, and replaces the load list. SetElements appends wall and slab elements
 * after resolving their names and corner nodes. CreateMember extrudes a section curve into a Brep.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Shared model container: SetUniLoadNumber reads its elements and writes its Uload, while
        /// SetElements reads nNode and nodes and appends to wallelements, so nodes and elements
        /// must be in place before either helper is called.
        /// </summary>
        private DATA.Data data = new DATA.Data();
        private bool model_view = true;
        private double dimension = 1000.0;
        public double NodeNumberOffsetDistance { get; } = 0.5;
        private double fontSize = 13.0;
        private string path = "";

        public DataTree<Point3d> PointJoint = new DataTree<Point3d>();
        public DataTree<Line> LineJoint = new DataTree<Line>();

        private readonly List<string> node_text = new List<string>();
        private readonly List<Point3d> node_point = new List<Point3d>();
        private readonly double node_size = 13.0;
        private readonly List<string> element_text = new List<string>();
        private readonly List<Point3d> element_point = new List<Point3d>();
        private readonly double element_size = 13.0;
        private readonly List<string> spring_text = new List<string>();
        private readonly List<Point3d> spring_point = new List<Point3d>();
        private readonly double spring_size = 13.0;
        private readonly List<string> material_text = new List<string>();
        private readonly List<Point3d> material_point = new List<Point3d>();
        private readonly double material_size = 13.0;
        private readonly List<string> section_text = new List<string>();
        private readonly List<Point3d> section_point = new List<Point3d>();
        private readonly double section_size = 13.0;
        private readonly List<string> boundary_text = new List<string>();
        private readonly List<Point3d> boundary_point = new List<Point3d>();
        private readonly double boundary_size = 20.0;
        private readonly List<string> backlingLength_text = new List<string>();
        private readonly List<Point3d> backlingLength_point = new List<Point3d>();
        private readonly double backlingLength_size = 13.0;
        private bool joint_view = true;
        private readonly List<string> joint_text = new List<string>();
        private readonly List<Point3d> joint_point = new List<Point3d>();
        private readonly double joint_size = 15.0;
        private readonly List<string> floor_text = new List<string>();
        private readonly List<Point3d> floor_point = new List<Point3d>();
        private readonly double floorNo_size = 13.0;

        public List<Line> Xcordinate = new List<Line>();
        public List<Line> Ycordinate = new List<Line>();
        public List<Line> Zcordinate = new List<Line>();
        public List<Point3d> points = new List<Point3d>();
        public List<Surface> walls = new List<Surface>();
        public List<Point3d> jointPoints = new List<Point3d>();
        private List<Color> wallsColor = new List<Color>();

        public List<Line> XPload = new List<Line>();
        public List<Line> YPload = new List<Line>();
        public List<Line> ZPload = new List<Line>();
        public List<Point3d> PointsPload = new List<Point3d>();
        private readonly List<string> XPload_text = new List<string>();
        private readonly List<string> YPload_text = new List<string>();
        private readonly List<string> ZPload_text = new List<string>();
        private readonly List<Point3d> XPload_point = new List<Point3d>();
        private readonly List<Point3d> YPload_point = new List<Point3d>();
        private readonly List<Point3d> ZPload_point = new List<Point3d>();
        public List<Surface> UloadDisplay = new List<Surface>();
        private readonly List<string> Uload_text = new List<string>();
        private readonly List<Point3d> Uload_point = new List<Point3d>();
        public List<Brep> FloadDisplay = new List<Brep>();
        private readonly List<string> Fload_text = new List<string>();
        private readonly List<Point3d> Fload_point = new List<Point3d>();
        public List<Mesh> PressureLoadDisplay = new List<Mesh>();
        private readonly List<string> PressureLoad_text = new List<string>();
        public List<Line> FloadBeamDisplay = new List<Line>();
        public List<Mesh> FloadMeshDisplay = new List<Mesh>();
        public List<Line> FloadDivideDisplay = new List<Line>();

        private DataTree<Mesh> Member_mesh = new DataTree<Mesh>();
        private DataTree<Brep> Member_brep = new DataTree<Brep>();
        private List<bool> hasFinish = new List<bool>();
        private DataTree<Brep> Member_modelpipe = new DataTree<Brep>();
        private DataTree<Brep> Member_wall = new DataTree<Brep>();
        private DataTree<Mesh> Member_wall_mesh = new DataTree<Mesh>();
        private List<Brep> Member_3dpoint = new List<Brep>();
        private DataTree<string> Member_property = new DataTree<string>();
        private DataTree<string> Member_name = new DataTree<string>();
        private DataTree<string> Member_material = new DataTree<string>();
        private DataTree<Color> Member_color = new DataTree<Color>();
        private DataTree<Line> Member_line = new DataTree<Line>();
        private DataTree<Brep> Steelbar_brep = new DataTree<Brep>();
        private DataTree<Brep> Joint_brep = new DataTree<Brep>();

        private SectionFile sectionFile = new SectionFile();
        private List<Line> lines = new List<Line>();
        private List<Color> linesColor = new List<Color>();
        private List<Mesh> meshes { get; set; } = new List<Mesh>();
        private List<Color> meshesColor = new List<Color>();
        private List<Line> springs = new List<Line>();
        private List<Line> jointLines = new List<Line>();
        private List<Color> jointLinesColor = new List<Color>();

        private List<Section> SectionList = new List<Section>();
        private List<Section> SectionInput = new List<Section>();
        private List<Section> SectionColumnListSTB = new List<Section>();
        private List<Section> SectionBeamListSTB = new List<Section>();
        private List<Section> SectionBraceListSTB = new List<Section>();
        private List<Thick> ThickList = new List<Thick>();
        private List<SteelJoint> JointList = new List<SteelJoint>();
        /// <summary>
        /// SetElements reads this list and takes the no of the first entry whose WallName equals a
        /// wall's elementName.
        /// </summary>
        private List<Wall> WallList = new List<Wall>();
        public List<DATA.Floor> floors = new List<DATA.Floor>();
        public List<DATA.Grid> GridX = new List<DATA.Grid>();
        public List<DATA.Grid> GridY = new List<DATA.Grid>();
        private List<MATRIX.Matrix> T = new List<MATRIX.Matrix>();
        private List<MATRIX.Matrix> Tjoint = new List<MATRIX.Matrix>();
        private List<MATRIX.Matrix> Tspring = new List<MATRIX.Matrix>();
        public List<string> DistanceLog = new List<string>();
        private List<Load> LoadList = new List<Load>();
        /// <summary>
        /// SetElements resolves material numbers here by the first entry whose name equals the
        /// wall's mat.
        /// </summary>
        private List<Material> MaterialList = new List<Material>();
        private List<Assemble_GLoad> Gload = new List<Assemble_GLoad>();
        private List<Assemble_FLoad> Fload = new List<Assemble_FLoad>();
        /// <summary>
        /// SetUniLoadNumber replaces this list with the element-matched loads and assigns the same
        /// list object to data.Uload.
        /// </summary>
        private List<Assemble_ULoad> Uload = new List<Assemble_ULoad>();
        private List<Assemble_ULoad> UloadDivide = new List<Assemble_ULoad>();
        private List<Assemble_ULoad> UloadFload = new List<Assemble_ULoad>();
        private List<Assemble_PLoad> Pload = new List<Assemble_PLoad>();
        private List<Assemble_PresLoad> Presload = new List<Assemble_PresLoad>();

        public LicenseStatus CurrentLicenseStatus { get; set; } = new LicenseStatus();

        public AssembleComponent()
          : base("EEL Assemble", "Assemble",
              "モデルデータを統合するコンポーネント\nInput Dataボタンをクリックするとモデル情報を確認できるフォームが表示されます。\nModel Displayボタンをクリックして表示されるラジオボタンで符号などのモデル情報を表示できます。\nBakeボタンをクリックすると属性付きのモデルがRhinocerosにBakeされます。",
              "EEL", "Assemble")
        {
            // Shows the version text beneath the component on the canvas.
            Message = _versionText;
        }

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Calling the base first keeps Grasshopper's standard items above the separator and
            // the three links added after it.
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenAssembleComponentHelpMenu_Onclick);
            // Returning true tells Grasshopper that the menu was filled and should be shown.
            return true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs are indexed by the order of these Add calls, from 0 for Element to 11 for
            // RenderLock; the two loops below depend on that numbering.
            pManager.AddGenericParameter("Element", "Element", "要素情報\n～ElementコンポーネントのElementアウトプットの接続してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("Section", "Section", "断面情報\nSectionListと同じフォーマットの文字列を入力してください。\nSectionList.csvで定義した断面を使用する場合は不要です。\nSectionDefinitionコンポーネントのSectionアウトプットを接続できます。", GH_ParamAccess.list);
            pManager.AddTextParameter("Thick", "Thick", "板厚情報\nThickListと同じフォーマットの文字列を入力してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("Material", "Material", "材料情報\nMaterialListと同じフォーマットの文字列を入力してください。\nMaterialList.csvで定義した断面を使用する場合は不要です。\nMaterialDefinitionコンポーネントのMaterialアウトプットを接続できます。", GH_ParamAccess.list);
            pManager.AddGenericParameter("Boundary", "Boundary", "境界条件情報\nBoundaryコンポーネントのBoundaryアウトプットを接続してください。", GH_ParamAccess.list);
            pManager.AddGenericParameter("Load", "Load", "荷重情報\n～LoadコンポーネントのLoadアウトプットを接続してください。", GH_ParamAccess.list);
            pManager.AddGenericParameter("Joint", "Joint", "鉄骨継手情報\nJoint ElementコンポーネントのJointアウトプットを接続してください。", GH_ParamAccess.list);
            pManager.AddNumberParameter("GridXList", "GridXList[m]", "X軸の座標値 [m]", GH_ParamAccess.list);
            pManager.AddNumberParameter("GridYList", "GridYList[m]", "Y軸の座標値 [m]", GH_ParamAccess.list);
            pManager.AddNumberParameter("FloorList", "FloorList[m]", "層のZ座標値 [m]", GH_ParamAccess.list);
            pManager.AddBooleanParameter("CalLock", "CalLock", "True時に計算処理を停止します。結果は保持されるため描画の切り替えは有効です。", GH_ParamAccess.item);
            pManager.AddBooleanParameter("RenderLock", "RenderLock", "True時に変形などのレンダリング処理を停止します。計算負荷が減り、処理速度が向上します。", GH_ParamAccess.item);

            // Indices 1 to 11 become optional, so Element at index 0 is the only input that must
            // be connected.
            for (int i = 1; i <= 11; i++)
            {
                pManager[i].Optional = true;
            }
            // Indices 0 to 6, Element through Joint, are flattened so that any connected tree
            // arrives as one list; the grid, floor and lock inputs keep their default mapping.
            for (int i = 0; i <= 6; i++)
            {
                pManager[i].DataMapping = GH_DataMapping.Flatten;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The order of the Add calls fixes output indices 0 to 6; Model and Log are single
            // items, and the geometry, property and color outputs are trees.
            pManager.AddGenericParameter("Model", "Model", "モデル情報\nSolver, Export, SteelBarAssemble, RCSteelBarAssemble, ModelViewコンポーネントのModelインプットに接続してください。", GH_ParamAccess.item);
            pManager.AddBrepParameter("SectionBrep", "SectionBrep", "部材モデル(Brep)", GH_ParamAccess.tree);
            pManager.AddBrepParameter("WallSlabBrep", "WallSlabBrep", "壁・床のモデル(Brep)", GH_ParamAccess.tree);
            pManager.AddLineParameter("Line", "Line", "部材線分(Line)", GH_ParamAccess.tree);
            pManager.AddTextParameter("Property", "Property", "部材の属性情報", GH_ParamAccess.tree);
            pManager.AddColourParameter("SectionColor", "SectionColor", "部材の表示色", GH_ParamAccess.tree);
            pManager.AddTextParameter("Log", "Log", "ログ情報", GH_ParamAccess.item);
        }

        /// <summary>
        /// Update Load information (UNIFORM LOADS)
        /// </summary>
        /// <param name="line_input">Line</param>
        public void SetUniLoadNumber(List<Assemble_BeamModel> line_input)
        {
            // Tolerance for the second pass: two points count as the same when each of X, Y and Z
            // differs by less than 0.001.
            double e = 0.001;
            List<Assemble_ULoad> ULoads1 = new List<Assemble_ULoad>();

            // Both parallel passes use this lock when they merge per-thread results into the
            // shared lists.
            object lockobj = new object();
            // First pass, one iteration per uniform load: each beam segment whose two ends
            // PointOnLine accepts on the load's line becomes a new load. The new load keeps the
            // original point numbers, value, case, direction and isFload flag but takes the
            // segment as its line. Each worker fills its own list, so the order of ULoads1 can
            // vary between runs.
            Parallel.For(0, Uload.Count, () => new List<Assemble_ULoad>(), (ii, loopstate, temp) =>
            {
                for (int i = 0; i < line_input.Count; i++)
                {
                    
                    Line ll = Uload[ii].Ln;
                    Line l = line_input[i].ln;

                    if (PointOnLine(ll, l.From)==true && PointOnLine(ll, l.To)==true)
                    {
                        // Copies of the segment's ends become the new load's coordinate pair.
                        List<Point3d> cor = new List<Point3d>();
                        cor.Add(new Point3d(l.From));
                        cor.Add(new Point3d(l.To));
                        temp.Add(new Assemble_ULoad(l, cor, Uload[ii].PointNumber
                            , 0, Uload[ii].Value, Uload[ii].LoadCase, Uload[ii].dir, Uload[ii].isFload));
                    }

                }

                // Returning temp passes the same worker list to that thread's next iteration, so
                // segments from several loads build up before the merge.
                return temp;
            }, temp =>
            {
                // Merging happens under the lock because several workers can finish at once and
                // List.Add is not thread-safe.
                lock (lockobj)
                {
                    for (int i = 0; i < temp.Count; i++)
                    {
                        ULoads1.Add(temp[i]);
                    }
                }
            });

            List<Assemble_ULoad> ULoads2 = new List<Assemble_ULoad>();
            // Second pass, one iteration per split load: it finds the first non-null element whose
            // two ends match the segment's two ends in either order. Each match is stored as five
            // integers in this order: load index, element index, node I, node J and element ID.
            Parallel.For(0, ULoads1.Count, () => new List<int>(), (ii, loopstate, temp) =>
            {
                Line ll = ULoads1[ii].Ln;
                // The ends go into a list so that the check below can walk both of them with one
                // index.
                List<Point3d> cor = new List<Point3d> { ll.From, ll.To };

                // A segment whose ends coincide within the tolerance is dropped here and never
                // reaches ULoads2.
                if (Math.Abs(ll.From.X - ll.To.X) < e && Math.Abs(ll.From.Y - ll.To.Y) < e && Math.Abs(ll.From.Z - ll.To.Z) < e) { return temp; }

                for (int j = 0; j < data.elements.Count; j++)
                {
                    if (data.elements[j] == null) { continue; }
                    Line l = data.elements[j].ln;
                    bool onLine = true;

                    // Each segment end must coincide with the element's From or its To, and one
                    // unmatched end rejects the element. Example: segment (3,0,0)-(6,0,0) matches
                    // element ends (6,0,0.0005) and (3,0,0), because reversed order is allowed and
                    // 0.0005 is under 0.001.
                    for (int k = 0; k < 2; k++)
                    {
                        if (Math.Abs(cor[k].X - l.From.X) < e && Math.Abs(cor[k].Y - l.From.Y) < e && Math.Abs(cor[k].Z - l.From.Z) < e) { continue; }
                        if (Math.Abs(cor[k].X - l.To.X) < e && Math.Abs(cor[k].Y - l.To.Y) < e && Math.Abs(cor[k].Z - l.To.Z) < e) { continue; }

                        onLine = false;
                        break;
                    }

                    if (onLine == true)
                    {
                        temp.Add(ii);
                        temp.Add(j);
                        temp.Add(data.elements[j].I);
                        temp.Add(data.elements[j].J);
                        temp.Add(data.elements[j].ID);
                        // The search stops at the first matching element, so a segment yields at
                        // most one load even if several elements share its ends.
                        break;
                    }
                }

                return temp;
            }, temp =>
            {
                lock (lockobj)
                {
                    // temp.Count / 5 is the number of matches this worker recorded, and iii = 5 *
                    // ii is the start of each five-value record.
                    for (int ii = 0; ii < temp.Count / 5; ii++)
                    {
                        int iii = 5 * ii;
                        int Ules = temp[iii];
                        Line l = data.elements[temp[iii + 1]].ln;
                        List<Point3d> cor = new List<Point3d> { l.From, l.To };
                        List<int> no = new List<int> { temp[iii + 2], temp[iii + 3] };
                        Assemble_ULoad lo = new Assemble_ULoad(l, cor, no,
                            0, ULoads1[Ules].Value, ULoads1[Ules].LoadCase, ULoads1[Ules].dir, ULoads1[Ules].isFload);
                        // The element index is stored one-based in both LineNumber and LineID, so
                        // an element at index 7 gives 8.
                        lo.LineNumber = temp[iii + 1] + 1;
                        lo.LineID = temp[iii + 1] + 1;
                        ULoads2.Add(lo);
                    }
                }
            });


            // Sorting by LineNumber gives a repeatable order after the parallel merges. OrderBy is
            // stable, but loads on the same element keep their merge order, which can vary.
            ULoads2 = ULoads2.OrderBy(x => x.LineNumber).ToList();
            // The field and the model now refer to the same list, so a change made through one is
            // seen through the other.
            Uload = ULoads2;
            data.Uload = ULoads2;
        }

        /// <summary>
        /// Update Wall/Slab information
        /// </summary>
        /// <param name="wall_input">Wall/Slab data</param>
        /// <param name="name">"W""S"</param>
        /// <param name="ecount">extruded value</param>
        /// <returns></returns>
        public List<string> SetElements(List<Assemble_WallModel> wall_input, string name, ref int ecount)
        {
            // Gathers one warning per missing section name and one per missing material name for
            // each wall, so the same message can appear many times.
            List<string> log = new List<string>();
            int ei, nLocal, nID;
            Point3d p;
            int I_p = 0, J_p = 0, I_u = 0, J_u = 0;
            double height;
            const double e = 1e-3;
            double z1 = 0, z2 = 0;
            int floor3 = 0;         //壁単体として、歪度検定での計算条件で使用
            // ei is both the element number passed to WallElement and the index used on
            // data.wallelements below. data.wallelements must therefore be empty on entry, or
            // sec_no and mat_no land on an earlier element instead of the one just added.
            for (ei = 0; ei < wall_input.Count; ei++)
            {
                int sNum = -1;
                // Without a match, sNum stays -1; it is logged and is still stored on the element.
                for (int j = 0; j < WallList.Count; j++)
                {
                    if (wall_input[ei].elementName == WallList[j].WallName)
                    {
                        sNum = WallList[j].no;
                        break;
                    }
                }
                if (sNum == -1)
                {
                    log.Add(EelWarningMessage.NotAssignedSectionNameInWallSlabElement);
                }

                int mNum = -1;
                // The material number is resolved the same way, and -1 is stored when no name
                // matches.
                for (int j = 0; j < MaterialList.Count; j++)
                {
                    if (wall_input[ei].mat == MaterialList[j].name)
                    {
                        mNum = MaterialList[j].no;
                        break;
                    }
                }
                if (mNum == -1)
                {
                    log.Add(EelWarningMessage.NotAssignedMaterialNameInWallSlabElement);
                }



                // The four corner indices are reset for each wall; without this reset, a corner
                // that matches no node would keep the previous wall's node.
                I_p = 0; J_p = 0; I_u = 0; J_u = 0;
                p = wall_input[ei].baseLine.From;
                // Each corner scans all nNode nodes with no early exit, so the last node within
                // 0.001 on every axis wins. A corner that matches no node maps to node 0.
                for (int k = 0; k < data.nNode; k++)
                {
                    if (Math.Abs(p.X - data.nodes[k].X) < e && Math.Abs(p.Y - data.nodes[k].Y) < e && Math.Abs(p.Z - data.nodes[k].Z) < e) I_p = k;
                }
                p = wall_input[ei].baseLine.To;
                for (int k = 0; k < data.nNode; k++)
                {
                    if (Math.Abs(p.X - data.nodes[k].X) < e && Math.Abs(p.Y - data.nodes[k].Y) < e && Math.Abs(p.Z - data.nodes[k].Z) < e) J_p = k;
                }
                p = wall_input[ei].topLine.From;
                for (int k = 0; k < data.nNode; k++)
                {
                    if (Math.Abs(p.X - data.nodes[k].X) < e && Math.Abs(p.Y - data.nodes[k].Y) < e && Math.Abs(p.Z - data.nodes[k].Z) < e) I_u = k;
                }
                p = wall_input[ei].topLine.To;
                for (int k = 0; k < data.nNode; k++)
                {
                    if (Math.Abs(p.X - data.nodes[k].X) < e && Math.Abs(p.Y - data.nodes[k].Y) < e && Math.Abs(p.Z - data.nodes[k].Z) < e) J_u = k;
                }
                // The length of the base line is the value passed as height.
                height = wall_input[ei].baseLine.Length;
                // floor3 is the larger floor number of the base-line From node and the top-line
                // From node; z1 and z2 are the Z values of those same two nodes.
                floor3 = Math.Max(data.nodes[I_p].floorNo, data.nodes[I_u].floorNo);
                z1 = data.nodes[I_p].Z;
                z2 = data.nodes[I_u].Z;
                data.wallelements.Add(new DATA.WallElement(ei, I_p, J_p, I_u, J_u, height, wall_input[ei].mat, wall_input[ei].elementName, z1, z2, 0, 
                    wall_input[ei].baseLine, wall_input[ei].srf, wall_input[ei].position, wall_input[ei].group, floor3, wall_input[ei].userText));
                data.wallelements[ei].sec_no = sNum;
                data.wallelements[ei].mat_no = mNum;
            }

            return log;
        }

        public void WriteEPS()
        {

        }

        /// <summary>
        /// Create Brep of memeber
        /// </summary>
        /// <param name="position">Position of perpendicular foot</param>
        /// <param name="length">Member length</param>
        /// <param name="direction">Axis direction</param>
        /// <param name="section">Section geometry</param>
        private Brep CreateMember(Point3d position, double length, Vector3d direction, Curve section)
        {
            Brep brep;

            // The extrusion starts where the section curve lies, so the curve must already sit at
            // the member's start. The vector length * direction sets both the extent and the
            // direction: length 3000 with a unit direction gives a 3000-long extrusion, and a
            // direction vector of length 2 would double it.
            var s = Surface.CreateExtrusion(section, length * direction);
            brep = s.ToBrep();

            return brep;
        }
    }
}
