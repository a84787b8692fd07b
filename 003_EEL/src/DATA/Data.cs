/*
 * Gathers the whole model and its preview state into one mutable object shared by the components:
 * input lists such as nodes, elements, meshes, springs, sections, materials, boundaries, forces,
 * floors and grids, assembled matrices and vectors, stress results, and the text, point, line,
 * mesh and color lists used for display. Counts such as nNode or nFreedom live in their own
 * fields, apart from the lists, so any code that fills a list must set the matching count itself.
 * Display lists and settings start empty or at fixed defaults. Model lists, matrices and skyline
 * arrays declared without an initializer stay null until something assigns them.
 */
using static EEL.AssembleComponent;
using static EEL.SolverComponent;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using System.Drawing;
using MATRIX;
using Rhino;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Rhino.Input.Gumball;
using EEL.Analysis;
using System.Linq.Expressions;

namespace DATA
{
    public class Data
    {
        //number of element , node and boundary
        private int n_node, n_jointNode;
        private int n_element, n_jointElement;
        private int n_mesh;
        private int n_spring;
        private int n_section;
        private int n_material;
        private int n_boundary;
        private int n_force;
        private int n_floor;

        /// <summary>
        /// The constructor does not set the two freedom counts, so they keep the default 0 until
        /// assigned through nFreedom and nFreedomD.
        /// </summary>
        private int n_freedom;
        private int n_freedomD;

        /// <summary>
        /// Declared without initializers, so tk, tks, tf and tu are null after construction and
        /// must be created, with their sizes, before use.
        /// </summary>
        public MATRIX.Matrix tk;
        public MATRIX.Vector tks;
        public MATRIX.Vector tf;
        public MATRIX.Vector tu;

        /// <summary>
        /// jointPoints and jointLines start null, unlike points and lines further down, which start
        /// as empty lists.
        /// </summary>
        public List<Point3d> jointPoints;
        public List<Line> jointLines;

        /// <summary>
        /// The group, load, section, joint, thick, wall, material and load-case lists also start
        /// null, so callers must assign them before adding to them.
        /// </summary>
        public List<Group> FloorGroup;
        public List<Group> StructureGroup;
        public List<Group> GridXGroup;
        public List<Group> GridYGroup;
        public List<Assemble_GLoad> Gload;
        public List<Assemble_FLoad> Fload;
        public List<Assemble_ULoad> Uload;
        public List<Assemble_PLoad> Pload;
        public List<Assemble_PresLoad> Presload;
        public List<EEL.AssembleComponent.Section> SectionList;
        public List<SteelJoint> JointList;
        public List<Thick> ThickList;
        public List<Wall> WallList;
        public List<EEL.AssembleComponent.Material> MaterialList;
        public List<EEL.AssembleComponent.Load> LoadList;

        /// <summary>
        /// These model lists start null as well, and nothing in this class ties their lengths to
        /// nNode, nElement or the other count properties, so a list and its count must be updated
        /// together.
        /// </summary>
        public List<Node> nodes;
        public List<Node> jointNodes;
        public List<Element> elements;
        public List<Element> jointElements;
        public List<MeshElement> meshelements;
        public List<SpringElement> springelements;
        public List<WallElement> wallelements;
        public List<Section> sections;
        public List<Boundary> boundaries;
        public Point3d GridOrigin;
        public List<Force> forces;
        public List<Material> materials;

        
        /// <summary>
        /// These matrix lists start null and are never sized here, so code that reads them must
        /// first assign them.
        /// </summary>
        public List<MATRIX.Matrix> mat;
        public List<MATRIX.Matrix> Tcompo;
        public List<MATRIX.Matrix> TcompoJoint;
        public List<MATRIX.Matrix> TcompoSpring;
        public List<MATRIX.Matrix> T;
        public List<MATRIX.Matrix> Tspring;
        public List<MATRIX.Matrix> eke;
        public List<MATRIX.Matrix> eke_local;
        public List<MATRIX.Matrix> displacement_global;
        public List<MATRIX.Matrix> displacement_local;

        //stress
        public List<MATRIX.Matrix> stress;
        public List<MATRIX.Matrix> springStress;
        /// <summary>
        /// membranestress and bendingstress are DataTrees that start null, unlike the Member_*
        /// trees below, which are created empty.
        /// </summary>
        public Grasshopper.DataTree<double> membranestress;
        public Grasshopper.DataTree<double> bendingstress;
        public List<double> Moy;
        public List<double> Moz;

        // Skyline
        public int nSkylineArray;
        public int[] SkylineHeight;
        public int[] SkylineIndex;
        public int[] dIndex; // restrain
        //view setting
        public bool node_view;
        public bool element_view, spring_view;
        public bool material_view;
        public bool section_view;
        public bool boundary_view;
        public bool floor_view;
        private bool cordinate_view;
        public bool render_view;
        /// <summary>
        /// This auto-property starts false, like the view fields declared without an initializer.
        /// </summary>
        public bool IsRenderFloorLoadRegion { get; set; }
        public Rhino.Geometry.Plane alignPlane; // assemble alginPlane
        public double AssembleOffset { get; set; }
        public EEL.LoadPreviewState LoadPreviewState { get; set; }
        /// <summary>
        /// Each of these properties is created inline, so it is non-null right after construction
        /// unless later set to null.
        /// </summary>
        public EEL.LicenseStatus CurrentLicenseStatus { get; set; } = new EEL.LicenseStatus();
        public IReadOnlyList<string> RenderLoadCaseNames { get; set; } = new List<string>();
        public IReadOnlyList<string> AssignedLoadCaseNames { get; set; } = new List<string>();
        public List<EEL.SolverComponent.FEM_CMQ> CMQLoads { get; set; } = new List<EEL.SolverComponent.FEM_CMQ>();
        /// <summary>
        /// Display and solver settings start at these fixed values, and SolverAutoScale is the only
        /// one among them that starts true.
        /// </summary>
        public double AssembleCoLength{ get; set; } = 0.1;
        public double AssembleFontSize{ get; set; } = 9.0;
        public double AssembleLoadRange{ get; set; } = 1.0;
        public bool SolverAutoScale{ get; set; } = true;
        public double SolverFontSize { get; set; } = 9.0;
        public int SolverDigitNumber{ get; set; } = 2;
        public double SolverStressValueDisplay{ get; set; } = 1.0;
        public double SolverDeformationValueDisplay{ get; set; } = 1.0;
        public double SolverStressDisplay{ get; set; } = 1.0;
        public double SolverStressVectorDisplay{ get; set; } = 1.0;
        public double SolverDeformationDisplay{ get; set; } = 1.0;
        public double SolverDisplayParameter{ get; set; } = 1.0;
        public EEL.ColorSetting ColorSetting { get; set; } = new EEL.ColorSetting();
        public List<Point3d> points = new List<Point3d>();
        public List<Line> lines = new List<Line>();

        /// <summary>
        /// Keyed by string: Add on an existing key throws, while the indexer replaces that entry.
        /// </summary>
        public Dictionary<string, Group> BoundaryGroup { get; set; } = new Dictionary<string, Group>();
  
        /// <summary>
        /// Three section lists kept apart from SectionList; each starts empty.
        /// </summary>
        public List<EEL.AssembleComponent.Section> SectionColumnListSTB = new List<EEL.AssembleComponent.Section>();
        public List<EEL.AssembleComponent.Section> SectionBeamListSTB = new List<EEL.AssembleComponent.Section>();
        public List<EEL.AssembleComponent.Section> SectionBraceListSTB = new List<EEL.AssembleComponent.Section>();

        public List<Floor> floors = new List<Floor>();

        public List<Grid> GridX = new List<Grid>();
        public List<Grid> GridY = new List<Grid>();


        //First Display
        // Color, Mesh, Springs, Str, Joint, 
        public List<System.Drawing.Color> linesColor = new List<System.Drawing.Color>();
        public List<Mesh> meshes = new List<Mesh>();
        public List<System.Drawing.Color> meshesColor = new List<System.Drawing.Color>();
        public List<Line> springs = new List<Line>();
        public List<double> lineColorH = new List<double>();

        public List<System.Drawing.Color> jointLinesColor = new List<System.Drawing.Color>();

        //  Model : Node - Element - Spring - material - Section - Boundary - Joint - Floor - Output
        // number = list Text and its locations -> display
        // Model
        public bool model_view = true;

        // Node
        public List<String> node_text = new List<string>();
        /// <summary>
        /// Each text list here is paired with a point list of locations, as the note above
        /// describes, but no code in this class keeps a pair the same length, so whoever fills one
        /// must fill the other.
        /// </summary>
        public List<Point3d> node_point = new List<Point3d>();
        public double node_size = 13;

        // Element
        public List<String> element_text = new List<string>();
        public List<Point3d> element_point = new List<Point3d>();
        public double element_size = 13;
        public List<string> ElementTypeTexts { get; set; } = new List<string>();
        public List<Point3d> ElementTypePositions { get; set; } = new List<Point3d>();

        // Spring
        public List<String> spring_text = new List<string>();
        public List<Point3d> spring_point = new List<Point3d>();
        public double spring_size = 13;

        // Material
        public List<String> material_text = new List<string>();
        public List<Point3d> material_point = new List<Point3d>();
        public double material_size = 13;

        // Section
        public List<String> section_text = new List<string>();
        public List<Point3d> section_point = new List<Point3d>();
        public double section_size = 13;
        
        // Boundary
        public List<String> boundary_text = new List<string>();
        public List<Point3d> boundary_point = new List<Point3d>();
        public double boundary_size = 20;

        // Joint
        public bool joint_view = true;
        public List<String> joint_text = new List<string>();
        public List<Point3d> joint_point = new List<Point3d>();
        public double joint_size = 15;

        // Floor
        public List<String> floor_text = new List<string>();
        public List<Point3d> floor_point = new List<Point3d>();
        public double floorNo_size = 13;

        // Output
        public List<String> OutputText = new List<string>();
        public List<Point3d> OutputPoint = new List<Point3d>();

        // Cordinate
        public List<Line> Xcordinate = new List<Line>();
        public List<Line> Ycordinate = new List<Line>();
        public List<Line> Zcordinate = new List<Line>();

        // Wall
        public List<Surface> walls = new List<Surface>();
        public List<System.Drawing.Color> wallsColor = new List<System.Drawing.Color>();


        // dispalcement, exclusion
        public bool[] exclusionBools = new bool[0];
        /// <summary>
        /// reactionForces, like exclusionBools above, starts as a zero-length array rather than
        /// null, so loops over either run zero times before results are stored.
        /// </summary>
        public double[] reactionForces = new double[0];

        //Load
        public bool load_view;
        public List<Line> XPload = new List<Line>();
        public List<Line> YPload = new List<Line>();
        public List<Line> ZPload = new List<Line>();
        public List<Point3d> PointsPload = new List<Point3d>();
        public List<Surface> UloadDisplay = new List<Surface>();
        public List<Brep> FloadDisplay = new List<Brep>();
        public List<Mesh> FloadMeshDisplay = new List<Mesh>();
        public List<Line> FloadBeamDisplay = new List<Line>();
        public List<Line> FloadDivideDisplay = new List<Line>();
        /// <summary>
        /// The arrow lists are auto-properties created empty, so Add works right after
        /// construction.
        /// </summary>
        public List<EEL.PreviewForceArrow> ForceArrows { get; set; } = new List<EEL.PreviewForceArrow>();
        public List<EEL.PreviewMomentArrow> MomentArrows { get; set; } = new List<EEL.PreviewMomentArrow>();

        /// <summary>
        /// These trees are created empty, so code can add branches to them without creating the
        /// tree first.
        /// </summary>
        public DataTree<Brep> Member_brep = new DataTree<Brep>();
        public DataTree<Mesh> Member_mesh = new DataTree<Mesh>();

        public DataTree<Brep> Member_brep_disp = new DataTree<Brep>();
        public DataTree<Mesh> Member_mesh_disp = new DataTree<Mesh>();
        public DataTree<System.Drawing.Color> Member_color = new DataTree<System.Drawing.Color>();
        /// <summary>
        /// Resets only six counters. Every list, matrix and array keeps whatever its initializer
        /// gives, so members without an initializer stay null.
        /// </summary>
        public Data()
        {
            n_node = n_element = n_boundary = n_floor = 0;
            n_jointNode = 0;
            n_jointElement = 0;

        }



        /// <summary>
        /// Each count property reads and writes its backing field directly, with no check, so a
        /// negative count or one that disagrees with its list is stored as given.
        /// </summary>
        public int nNode { get { return n_node; } set { n_node = value; } }
        public int nElement { get { return n_element; } set { n_element = value; } }
        public int nJointNode { get { return n_jointNode; } set { n_jointNode = value; } }
        public int nJointElement { get { return n_jointElement; } set { n_jointElement = value; } }
        public int nMesh { get { return n_mesh; } set { n_mesh = value; } }
        public int nSpring { get { return n_spring; } set { n_spring = value; } }
        public int nSection { get { return n_section; } set { n_section = value; } }
        public int nMaterial { get { return n_material; } set { n_material = value; } }
        public int nFloor { get { return n_floor; } set { n_floor = value; } }
        public int nBound { get { return n_boundary; } set { n_boundary = value; } }
        public int nFreedomD { get { return n_freedomD; } set { n_freedomD = value; } }
        public int nFreedom { get { return n_freedom; } set { n_freedom = value; } }
        public int nForce { get { return n_force; } set { n_force = value; } }
    }
}
