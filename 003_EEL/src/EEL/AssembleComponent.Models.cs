/*
 * Defines the Grasshopper assemble component's identity and display settings, plus the nested data
 * classes that carry a structural model through it. The version label is built once, at type
 * initialization, from the running assembly's version. CreateAttributes builds the custom
 * attributes object and hands it the component's lines and meshes. The nested classes fall into
 * three groups. Property records are Group, Section, SteelJoint, Material, Thick, Wall and Load.
 * Element models are beam, joint, mesh, spring and wall, and Assemble_Input and
 * Assemble_JointInput bundle them into lists. Load models are gravity, floor, line, point and
 * pressure, collected in Assemble_LoadInput.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Collections;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.ConstrainedExecution;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;
using Microsoft.SqlServer.Server;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Kept with its concrete type so CreateAttributes can set lines and meshes on it. The base
        /// field m_attributes holds the same object through the IGH_Attributes interface.
        /// </summary>
        private AssembleCustomAttributes attributes;

        /// <summary>
        /// Read once from the executing assembly's name. Only Major, Minor and Build are used
        /// below; the revision part never appears in the label.
        /// </summary>
        private static readonly Version _assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
        private static string _solutionConfigure = string.Empty;
        private static string _versionText = string.Format("Version {0}.{1}.{2}β{3}", _assemblyVersion.Major, _assemblyVersion.Minor, _assemblyVersion.Build, _solutionConfigure);

        public override GH_Exposure Exposure
        {
            get
            {
                // Primary exposure places the component in the primary section of its Grasshopper
                // ribbon tab.
                return GH_Exposure.primary;
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Assembler;
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper identifies the component by this fixed GUID in saved definitions.
                // Changing it stops existing files from resolving to this component.
                return new Guid("{B6DDDFEC-B31B-49F5-AD30-EF188B28B35F}");
            }
        }

        public override void CreateAttributes()
        {
            // Grasshopper calls this when it needs attributes. The attributes object is stored in
            // both fields so the component and the canvas share one instance.
            this.attributes = new AssembleCustomAttributes(this);
            this.m_attributes = (IGH_Attributes)this.attributes;

            // The attributes receive whatever lines and meshes hold at this call. If the component
            // later assigns new objects to those fields, the attributes keep the earlier ones
            // unless this runs again.
            this.attributes.lines = this.lines;
            this.attributes.meshes = this.meshes;
        }

        /// <summary>
        /// A named set of node indices and element indices. Both constructors create empty lists,
        /// so callers can Add to them right away without null checks.
        /// </summary>
        public class Group
        {
            public string Name;
            public List<int> NodeGroup;
            public List<int> ElementGroup;

            public Group()
            {
                this.Name = "";
                this.NodeGroup = new List<int>();
                this.ElementGroup = new List<int>();
            }

            public Group(string name)
            {
                this.Name = name;
                this.NodeGroup = new List<int>();
                this.ElementGroup = new List<int>();
            }
        }

        /// <summary>
        /// A cross-section record with a number, names, an element type, a material type, a profile
        /// and eleven numeric parameters in p.
        /// </summary>
        public class Section
        {
            public string name;
            public string type;
            public int elementType;
            public string materialType;
            public string profile;
            /// <summary>
            /// Each instance gets its own {2, 2} array. Neither constructor sets this property or
            /// stb_no, so the full constructor leaves them at {2, 2} and 0.
            /// </summary>
            public int[] SubBarCounts { get; set; } = new int[] { 2, 2 };
            public int stb_no;
            public double[] p = new double[11];

            public int no;

            public Section()
            {
                this.no = 0;
                this.name = "";
                this.type = "";
                this.elementType = 0;
                this.materialType = "";
                this.profile = "";
                this.stb_no = 0;

                // The array is already zero from its initializer. The loop makes the all-zero
                // default explicit.
                for (int a = 0; a < 11; a++)
                    this.p[a] = 0;
            }

            public Section(int no_in, string name_in, string type_in, double[] p_in, int elementType_in, string materialType_in, string profile_in)
            {
                this.no = no_in;
                this.name = name_in;
                this.type = type_in;
                // Copies values into the section's own 11-element array, so later changes to p_in
                // do not reach it. A longer array throws ArgumentException. A shorter one fills
                // the front and leaves the rest zero; for example, 4 values fill p[0] to p[3] and
                // p[4] to p[10] stay 0.
                p_in.CopyTo(this.p, 0);
                this.elementType = elementType_in;
                this.materialType = materialType_in;
                this.profile = profile_in;
            }
        }

        /// <summary>
        /// A steel joint record shaped like Section, but with twenty numeric parameters and an
        /// IsStaggered flag instead of a profile.
        /// </summary>
        public class SteelJoint
        {
            public string name;
            public string type;
            public int elementType;
            public string materialType;
            public double[] p = new double[20];

            public int no;
            public bool IsStaggered;

            public SteelJoint()
            {
                this.no = 0;
                this.name = "";
                this.type = "";
                this.elementType = 0;
                this.materialType = "";
                this.IsStaggered = false;

                for (int a = 0; a < 20; a++)
                    this.p[a] = 0;
            }

            public SteelJoint(int no_in, string name_in, string type_in, double[] p_in, int elementType_in, string materialType_in, bool staggered_in)
            {
                this.no = no_in;
                this.name = name_in;
                this.type = type_in;
                // Same copy rule as Section, with capacity 20: more than 20 values throws, fewer
                // leave trailing zeros.
                p_in.CopyTo(this.p, 0);
                this.elementType = elementType_in;
                this.materialType = materialType_in;
                this.IsStaggered = staggered_in;
            }
        }

        /// <summary>
        /// A material record whose nine parameters are kept as strings, not numbers.
        /// </summary>
        public class Material
        {
            public string name;
            public string type;
            public string[] p = new string[9];

            public int no;

            public Material()
            {
                this.no = 0;
                this.name = "";
                this.type = "";

                // Filling with empty strings means a default material never has null entries in p.
                for (int a = 0; a < 9; a++)
                    this.p[a] = "";
            }

            public Material(int no_in, string type_in, string name_in, string[] p_in)
            {
                this.no = no_in;
                this.name = name_in;
                this.type = type_in;
                // Copies into the fixed nine-slot array, so more than nine entries throws. Any
                // null entries in p_in are copied as they are.
                p_in.CopyTo(this.p, 0);
            }
        }

        /// <summary>
        /// A thickness record with two values, thickM and thickB, and two separate identifiers, no
        /// and thickNo.
        /// </summary>
        public class Thick
        {
            public double thickM;
            public double thickB;

            public int no;
            public int thickNo;
            public string materialType;

            public Thick()
            {
                this.no = 0;
                this.thickNo = 0;
                this.materialType = "";

                this.thickM = 0;
                this.thickB = 0;
            }

            public Thick(int no_in, int thickNo_in, double ThickM, double ThickB, string materialType_in)
            {
                this.no = no_in;
                this.thickNo = thickNo_in;
                this.materialType = materialType_in;

                this.thickM = ThickM;
                this.thickB = ThickB;
            }
        }

        public class Wall
        {
            public string WallName;
            public double thick;
            public string materialType;

            public int no;

            public Wall()
            {
                this.no = 0;
                this.WallName = "";
                this.thick = 0;
                this.materialType = "";
            }

            /// <summary>
            /// The second argument, despite its name thickNo_in, is stored as WallName.
            /// </summary>
            public Wall(int no_in, string thickNo_in, double thick_in, string materialType_in)
            {
                this.no = no_in;
                this.WallName = thickNo_in;
                this.thick = thick_in;
                this.materialType = materialType_in;
            }
        }

        /// <summary>
        /// A named load entry whose parameters are a list of strings.
        /// </summary>
        public class Load
        {
            public List<string> p = new List<string>();
            public string name;

            public int no;

            public Load()
            {
                this.no = 0;
                this.name = "";

                // A default load starts with exactly ten empty-string parameters.
                for (int a = 0; a < 10; a++)
                    this.p.Add("");
            }

            public Load(int no_in, string name_in, IEnumerable<string> p_in)
            {
                this.no = no_in;
                this.name = name_in;
                // ToList builds a new list, so later changes to the source sequence do not affect
                // the load. A null p_in throws.
                this.p = p_in.ToList();
            }
        }

        /// <summary>
        /// One line element: geometry, local Z direction, length, section and material references,
        /// display color and position, group, user text, and per-element lists for joint stiffness,
        /// offsets, finishing and buckling parameters.
        /// </summary>
        public class Assemble_BeamModel
        {
            public Line ln;
            public Vector3d localZ;
            public double length;
            public double rad;
            public int type;
            public int structure_type;
            public string mat;
            public int joint;
            public int ID;
            public string name;
            public System.Drawing.Color color;
            public string position;
            public string group;
            public string userText;
            public List<double> jointStiffness;
            public List<Vector3d> Offset;
            public List<double> Finishing;
            public List<double> BucklingParameter;

            /// <summary>
            /// The default constructor leaves color as Color.Empty and position as null. ID starts
            /// at -1.
            /// </summary>
            public Assemble_BeamModel()
            {
                this.ln = new Line();
                this.localZ = new Vector3d();
                this.length = 0;
                this.rad = 0;
                this.type = 0;
                this.structure_type = 0;
                this.mat = "";
                this.joint = 0;
                this.name = "";
                this.group = string.Empty;
                this.userText = "";
                this.jointStiffness = new List<double>();
                this.Offset = new List<Vector3d>();
                this.Finishing = new List<double>();
                this.BucklingParameter = new List<double>();
                this.ID = -1;
            }

            /// <summary>
            /// The lists are stored by reference, not copied. Changes the caller makes to them
            /// afterwards show up in the beam. A null argument leaves that field null.
            /// </summary>
            public Assemble_BeamModel(Line line, Vector3d normal, double l, double r, int t, int st, string m, int j, string n, System.Drawing.Color color_in, string position_in, string groupIn,
                                      string usertext, List<double> jointstiffness, List<Vector3d> offset, List<double> finishing, List<double> buckling, int id)
            {
                this.ln = line;
                this.localZ = normal;
                this.length = l;
                this.rad = r;
                this.type = t;
                this.structure_type = st;
                this.mat = m;
                this.joint = j;
                this.name = n;
                this.color = color_in;
                this.position = position_in;
                this.group = groupIn;
                this.userText = usertext;
                this.jointStiffness = jointstiffness;
                this.Offset = offset;
                this.Finishing = finishing;
                this.BucklingParameter = buckling;
                this.ID = id;
            }
        }

        /// <summary>
        /// Bundles the four element lists of one assembly. The constructor starts each as an empty
        /// list, so an input with no elements enumerates as empty rather than null.
        /// </summary>
        public class Assemble_Input
        {
            public Assemble_Input()
            {
                Beams = new List<Assemble_BeamModel>();
                Meshes = new List<Assemble_MeshModel>();
                Springs = new List<Assemble_SpringModel>();
                Walls = new List<Assemble_WallModel>();
            }

            public List<Assemble_BeamModel> Beams { get; set; }
            public List<Assemble_MeshModel> Meshes { get; set; }
            public List<Assemble_SpringModel> Springs { get; set; }
            public List<Assemble_WallModel> Walls { get; set; }
        }

        /// <summary>
        /// Has the same per-element fields as the beam model, except for ID and the stiffness,
        /// offset, finishing and buckling lists.
        /// </summary>
        public class Assemble_JointModel
        {
            public Line ln;
            public Vector3d localZ;
            public double length;
            public double rad;
            public int type;
            public int structure_type;
            public string mat;
            public int joint;
            public string name;
            public System.Drawing.Color color;
            public string position;
            public string group;
            public string userText;

            public Assemble_JointModel()
            {
                this.ln = new Line();
                this.localZ = new Vector3d();
                this.length = 0;
                this.rad = 0;
                this.type = 0;
                this.structure_type = 0;
                this.mat = "";
                this.joint = 0;
                this.name = "";
                this.group = string.Empty;
                this.userText = "";
            }

            public Assemble_JointModel(Line line, Vector3d normal, double l, double r, int t, int st, string m, int j, string n, System.Drawing.Color color_in, string position_in, string group_in,
                            string usertext)
            {
                this.ln = line;
                this.localZ = normal;
                this.length = l;
                this.rad = r;
                this.type = t;
                this.structure_type = st;
                this.mat = m;
                this.joint = j;
                this.name = n;
                this.color = color_in;
                this.position = position_in;
                this.group = group_in;
                this.userText = usertext;
            }
        }

        /// <summary>
        /// Holds a joint list that starts empty.
        /// </summary>
        public class Assemble_JointInput
        {
            public Assemble_JointInput()
            {
                Joints = new List<Assemble_JointModel>();
            }

            public List<Assemble_JointModel> Joints { get; set; }
        }


        /// <summary>
        /// A shell or plate element built from a mesh, with section, type, material, number, color,
        /// group and user text.
        /// </summary>
        public class Assemble_MeshModel
        {
            public Mesh mesh;
            public double rad;
            public int type;
            public string mat;
            public int no;
            public System.Drawing.Color color;
            public string group;
            public string userText;

            /// <summary>
            /// The setter is private, so only the full constructor can set this flag. A
            /// default-constructed mesh model reports false and has Color.Empty as its color.
            /// </summary>
            public bool IsColorSpecified { get; private set; }

            public Assemble_MeshModel()
            {
                this.mesh = new Mesh();
                this.rad = 0;
                this.type = 0;
                this.mat = "";
                this.no = 0;
                this.group = string.Empty;
                this.userText = "";
            }

            public Assemble_MeshModel(Mesh meshIn, double r, int t, string m, int n, System.Drawing.Color color_in, string groupIn, string usertext, bool isColorSpecified)
            {
                this.mesh = meshIn;
                this.rad = r;
                this.type = t;
                this.mat = m;
                this.no = n;
                this.color = color_in;
                this.group = groupIn;
                this.userText = usertext;
                this.IsColorSpecified = isColorSpecified;
            }
        }

        /// <summary>
        /// A spring element along a line with a stiffness array.
        /// </summary>
        public class Assemble_SpringModel
        {
            public Line ln;
            public double rad;
            public int type;
            public double[] stiffness;
            public string group;
            public string userText;

            public Assemble_SpringModel()
            {
                this.ln = new Line();
                this.rad = 0;
                this.type = 0;
                // A default spring has six zero stiffness values. The full constructor keeps the
                // caller's array by reference, at whatever length it has.
                this.stiffness = new double[6];
                this.group = string.Empty;
                this.userText = "";
            }

            public Assemble_SpringModel(Line line, int t, double[] k, double r, string groupIn, string usertext)
            {
                this.ln = line;
                this.type = t;
                this.stiffness = k;
                this.rad = r;
                this.group = groupIn;
                this.userText = usertext;
            }
        }

        /// <summary>
        /// A wall element defined by a surface, brace lines, a base line and a top line.
        /// </summary>
        public class Assemble_WallModel
        {
            public Surface srf;
            public List<Line> braceLine;
            public Line baseLine;
            public Line topLine;
            public string elementName;
            public int type;
            public string mat;
            public int no;
            public System.Drawing.Color color;
            public string position;
            public string group;
            public string userText;

            /// <summary>
            /// The default constructor leaves srf, braceLine, elementName and position null, and
            /// baseLine and topLine as default Line values.
            /// </summary>
            public Assemble_WallModel()
            {
                this.type = 0;
                this.mat = "";
                this.no = 0;
                this.group = string.Empty;
                this.userText = "";
            }

            public Assemble_WallModel(Surface srfIn, List<Line> braceIn, Line baselineIn, Line toplineIn, int t, string m, string elementNameIn, System.Drawing.Color color_in, string position_in, string groupIn,
                            string usertext)
            {
                this.srf = srfIn;
                this.braceLine = braceIn;
                this.baseLine = baselineIn;
                this.topLine = toplineIn;
                this.type = t;
                this.mat = m;
                this.elementName = elementNameIn;
                this.color = color_in;
                this.position = position_in;
                this.group = groupIn;
                this.userText = usertext;
            }
        }

        /// <summary>
        /// A gravity load given as a direction vector for one load case.
        /// </summary>
        public class Assemble_GLoad
        {
            public string LoadCase;
            public Vector3d GravityVector;

            public Assemble_GLoad()
            {
                this.GravityVector = new Vector3d();
                this.LoadCase = "";
            }

            public Assemble_GLoad(Vector3d v, string lc)
            {
                this.GravityVector = v;
                this.LoadCase = lc;
            }
        }

        /// <summary>
        /// A floor load over a Brep with its corner points and their node numbers, load name and
        /// case, directions, distribution beam settings and floor type.
        /// </summary>
        public class Assemble_FLoad
        {
            public Brep brep;
            public List<Point3d> FloorPoints;
            public List<int> PointNumber;
            public string LoadName;
            public string LoadCase;
            public int dir;
            public int LoadIndex;
            public int fdir;
            public int BeamCount;
            public int BeamDirection;
            public double BeamLoad;
            public int FloorType;

            /// <summary>
            /// The default constructor leaves brep, FloorPoints and PointNumber null, and fdir and
            /// LoadIndex at 0.
            /// </summary>
            public Assemble_FLoad()
            {
                this.LoadName = "";
                this.LoadCase = "";
                this.dir = 0;
                this.BeamCount = 0;
                this.BeamLoad = 0;
                this.BeamDirection = 0;
                this.FloorType = 0;
            }

            public Assemble_FLoad(Brep b, List<Point3d> pts, List<int> num, string ln, string lc, int d, int fd, int beamCount, int beamDirection, double beamLoad, int floorType)
            {
                this.brep = b;
                this.FloorPoints = pts;
                this.PointNumber = num;
                this.LoadName = ln;
                this.LoadCase = lc;
                // d goes to dir and fd goes to fdir. LoadIndex is not set by either constructor.
                this.dir = d;
                this.fdir = fd;
                this.BeamCount = beamCount;
                this.BeamDirection = beamDirection;
                this.BeamLoad = beamLoad;
                this.FloorType = floorType;
            }
        }

        /// <summary>
        /// A line load on one line: its points and node numbers, a value, a load case, a direction,
        /// and an isFload flag.
        /// </summary>
        public class Assemble_ULoad
        {
            public Line Ln;
            public List<Point3d> LinePoints;
            public List<int> PointNumber;
            public int LineNumber;
            public double Value;
            public string LoadCase;
            public int dir;
            public int LineID;
            public bool isFload;

            /// <summary>
            /// Only this constructor sets LineID to -1. The full constructor does not set LineID,
            /// so it stays 0 there.
            /// </summary>
            public Assemble_ULoad()
            {
                this.Value = 0;
                this.LoadCase = "";
                this.dir = 0;
                this.LineID = -1;
                this.isFload = false;
            }

            public Assemble_ULoad(Line ln, List<Point3d> pts, List<int> num, int lnum, double v, string lc, int d, bool flag)
            {
                this.Ln = ln;
                this.LinePoints = pts;
                this.PointNumber = num;
                this.LineNumber = lnum;
                this.Value = v;
                this.LoadCase = lc;
                this.dir = d;
                this.isFload = flag;
            }
        }

        /// <summary>
        /// A point load on one node: three forces, X, Y and Z, and three moments, MX, MY and MZ.
        /// </summary>
        public class Assemble_PLoad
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

            public Assemble_PLoad()
            {
                this.LoadCase = "";
            }

            public Assemble_PLoad(Point3d pts, int num, double x, double y, double z, double mx, double my, double mz, string lc)
            {
                this.Points = pts;
                this.PointNumber = num;
                this.X = x;
                this.Y = y;
                this.Z = z;
                this.MX = mx;
                this.MY = my;
                this.MZ = mz;
                this.LoadCase = lc;
            }
        }

        /// <summary>
        /// A pressure load on a mesh. The constructor argument lnum is stored as MeshNumber.
        /// </summary>
        public class Assemble_PresLoad
        {
            public Mesh mesh;
            public int MeshNumber;
            public double Value;
            public string LoadCase;
            public int dir;

            public Assemble_PresLoad()
            {
                this.Value = 0;
                this.LoadCase = "";
                this.dir = 0;
            }

            public Assemble_PresLoad(Mesh mesh_in, int lnum, double v, string lc, int d)
            {
                this.mesh = mesh_in;
                this.MeshNumber = lnum;
                this.Value = v;
                this.LoadCase = lc;
                this.dir = d;
            }
        }

        /// <summary>
        /// Collects the five load kinds. Every list starts empty, so a model with no loads of a
        /// kind enumerates as empty rather than null.
        /// </summary>
        public class Assemble_LoadInput
        {
            public Assemble_LoadInput()
            {
                G_Loads = new List<Assemble_GLoad>();
                F_Loads = new List<Assemble_FLoad>();
                U_Loads = new List<Assemble_ULoad>();
                P_Loads = new List<Assemble_PLoad>();
                Pres_Loads = new List<Assemble_PresLoad>();
            }

            public List<Assemble_GLoad> G_Loads { get; set; }
            public List<Assemble_FLoad> F_Loads { get; set; }
            public List<Assemble_ULoad> U_Loads { get; set; }
            public List<Assemble_PLoad> P_Loads { get; set; }
            public List<Assemble_PresLoad> Pres_Loads { get; set; }
        }
    }
}
