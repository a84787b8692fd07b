/*
 * Builds a structural analysis model from the component's inputs and publishes it together with
 * display geometry and a per-item summary. A licence tier is resolved once and cached in
 * CurrentLicenseStatus, and the component stops with a warning when assembly is not allowed.
 * Unless assemble_lock is set, a background task flattens the input objects, parses CSV-style rows
 * into section, joint, thickness, wall, floor-load and material lists, and builds nodes, elements,
 * springs, joints, boundaries and loads in the shared data object. After the task, the calling
 * thread finishes the display work, copies every table into the attributes' condition, and can
 * render and bake. The outputs are set from instance fields, so a locked run repeats the previous
 * results.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Rhino.Display;
using Rhino.Geometry;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;
using EELLicense;
using EEL.Properties;
using System.Security.AccessControl;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The licence is resolved only while HasLicenseStatus is false. Later solves reuse the
            // cached flags and skip activation entirely.
            if (!CurrentLicenseStatus.HasLicenseStatus)
            {
                var licenseManager = new LicenseManager();
                licenseManager.ActivateOnlyWithDate();
                // ActivateOnlyWithDate is called first, so ResultStatus and Message are read only
                // after it has run.
                var resultStatus = licenseManager.ResultStatus;
                var resultMessage = licenseManager.Message;
                // The activation message is always shown as a Remark, whatever the tier, so the
                // user sees it even when assembly is allowed.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, resultMessage);
                var licenseName = "";
                // Maps the tier to the short label shown under the component. Academic shows as
                // "Lab", and every status without a case, including Trial and BetaTrial, shows as
                // "Free".
                switch (resultStatus)
                {
                    case ActivationResult.Pro:
                        licenseName = "Pro";
                        break;
                    case ActivationResult.Dev:
                        licenseName = "Dev";
                        break;
                    case ActivationResult.Academic:
                        licenseName = "Lab";
                        break;
                    case ActivationResult.Beta:
                        licenseName = "Beta";
                        break;
                    default:
                        licenseName = "Free";
                        break;
                }
                // The component caption gets two lines: the version text, then the tier label, for
                // example the version followed by "Pro".
                Message = _versionText + "\n" + licenseName;
                // Assembly is allowed for six statuses. Trial and BetaTrial are included even
                // though their caption reads "Free", so the label alone does not show whether
                // assembly works.
                CurrentLicenseStatus.IsAvailableAssembleComponent = resultStatus == ActivationResult.Trial || resultStatus == ActivationResult.BetaTrial || resultStatus == ActivationResult.Pro || resultStatus == ActivationResult.Dev || resultStatus == ActivationResult.Academic || resultStatus == ActivationResult.Beta;
                // The remaining feature flags come from native calls, each given the same status.
                // Their rules are not visible here, so they may differ from the assembly rule
                // above.
                CurrentLicenseStatus.IsAvailableModelPrintComponent = NativeMethods.is_available_model_print(resultStatus);
                CurrentLicenseStatus.IsAvailableFologramComponent = NativeMethods.is_available_fologram(resultStatus);
                CurrentLicenseStatus.IsAvailableSNAPSolverComponent = NativeMethods.is_available_snap_solver(resultStatus);
                CurrentLicenseStatus.IsAvailableShellSolverComponent = NativeMethods.is_available_shell_solver(resultStatus);
                CurrentLicenseStatus.IsAvailableSolverComponent = NativeMethods.is_available_solver(resultStatus);
                CurrentLicenseStatus.IsAvailableEigenSolverComponent = NativeMethods.is_available_eigen_solver(resultStatus);
                CurrentLicenseStatus.IsAvailableTrussSolverComponent = NativeMethods.is_available_truss_solver(resultStatus);
                CurrentLicenseStatus.IsAvailableSectionCalculationComponent = NativeMethods.is_available_section_calculation(resultStatus);
                CurrentLicenseStatus.CanExportingSTBAndCEDXM = NativeMethods.is_available_export_stb_and_cedxm(resultStatus);
                // The flag is set last. If anything above throws, it stays false and the next
                // solve tries activation again.
                CurrentLicenseStatus.HasLicenseStatus = true;
            }
            // Without the assembly flag, the component warns and returns before setting any
            // output, so downstream components receive nothing from this solve.
            if (!CurrentLicenseStatus.IsAvailableAssembleComponent || !CurrentLicenseStatus.HasLicenseStatus)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelWarningMessage.NotLicensed);
                return;
            }
            // Local buffers for the twelve inputs. The object wrappers are unpacked later inside
            // the task, and the string lists hold CSV rows parsed further down.
            List<GH_ObjectWrapper> EELobjects = new List<GH_ObjectWrapper>();
            List<GH_ObjectWrapper> Boundaryobjects = new List<GH_ObjectWrapper>();
            List<GH_ObjectWrapper> LoadObject = new List<GH_ObjectWrapper>();
            List<GH_ObjectWrapper> JointObject = new List<GH_ObjectWrapper>();
            List<string> ListIn = new List<string>();
            List<string> ThickIn = new List<string>();
            List<string> WallIn = new List<string>();
            List<string> MatIn = new List<string>();
            List<double> FloorIn = new List<double>();
            List<double> GridXIn = new List<double>();
            List<double> GridYIn = new List<double>();
            AssignRadioButtonStatus();
            // Input 0 is the only required one. If it yields no data, the solve ends here with no
            // outputs set, while inputs 1 to 11 may be empty.
            if (!DA.GetDataList(0, EELobjects)) return;
            DA.GetDataList(1, ListIn);
            DA.GetDataList(2, ThickIn);
            DA.GetDataList(3, MatIn);
            DA.GetDataList(4, Boundaryobjects);
            DA.GetDataList(5, LoadObject);
            DA.GetDataList(6, JointObject);
            DA.GetDataList(7, GridXIn);
            DA.GetDataList(8, GridYIn);
            DA.GetDataList(9, FloorIn);
            // The two locks are read into instance fields, so their values persist and are visible
            // to the other methods this solve calls.
            DA.GetData(10, ref assemble_lock);
            DA.GetData(11, ref render_lock);
            // With assemble_lock set, the whole rebuild, condition update, rendering and baking
            // are skipped. The outputs below then repeat whatever data and the member trees still
            // hold from the last unlocked run.
            if (!assemble_lock)
            {
                if (m_attributes is AssembleCustomAttributes)
                {
                    // AssignConditionStatus runs only when the attributes are the custom type,
                    // because the condition lives on those attributes.
                    AssignConditionStatus();
                }
                // The rebuild runs on a Task so the calling thread can keep pumping window
                // messages or show a modal progress dialog while it works.
                var asleTask = new Task(() =>
                {
                    try
                    {
                        // InitializeData runs before any list is filled, so the rest of the body
                        // starts from its reset state.
                        InitializeData();
                        List<Point3d> Jpoint = new List<Point3d>();
                        List<Point3d> JlinePt = new List<Point3d>();
                        // The loop counters i and v are declared once and reused by every loop in
                        // the task, so each loop must reset them itself.
                        int i = 0;
                        int v = 0;
                        // Progress is reported in fixed steps: 0 here, 20 after flattening, 50
                        // after the tables, 80 after the model is built, and 100 in the finally
                        // block.
                        SetProgress(0);


                        //Assemble Listに変換
                        List<Assemble_BeamModel> bemodel = new List<Assemble_BeamModel>();
                        List<Assemble_MeshModel> memodel = new List<Assemble_MeshModel>();
                        List<Assemble_SpringModel> spmodel = new List<Assemble_SpringModel>();
                        List<Assemble_WallModel> wamodel = new List<Assemble_WallModel>();
                        List<Assemble_JointModel> jomodel = new List<Assemble_JointModel>();
                        // Flattens every input object's beams, meshes, springs and walls into four
                        // lists, keeping input order. For example, objects holding 3 and 2 beams
                        // give bemodel five beams, the first object's three first.
                        for (i = 0; i < EELobjects.Count; i++)
                        {
                            // Null entries in the input list are skipped. Every non-null wrapper
                            // is cast with as to the expected input type.
                            if (EELobjects[i] != null)
                            {
                                var obj = EELobjects[i].Value as Assemble_Input;
                                for (v = 0; v < obj.Beams.Count; v++)
                                {
                                    bemodel.Add(obj.Beams[v]);
                                }

                                for (v = 0; v < obj.Meshes.Count; v++)
                                {
                                    memodel.Add(obj.Meshes[v]);
                                }

                                for (v = 0; v < obj.Springs.Count; v++)
                                {
                                    spmodel.Add(obj.Springs[v]);
                                }

                                for (v = 0; v < obj.Walls.Count; v++)
                                {
                                    wamodel.Add(obj.Walls[v]);
                                }
                            }
                        }
                        // The progress bar opens from inside the task when meshes plus beams over
                        // all objects exceed 1000. For example, 600 meshes and 401 beams open it,
                        // while 1000 in total do not.
                        if (memodel.Count + bemodel.Count > 1000) this.ShowProgressBar();

                        //境界条件Listに変換
                        List<BoundaryComponent.EEL_Boundary> Boundarys = new List<BoundaryComponent.EEL_Boundary>();
                        // Boundary inputs are flattened the same way, into one list handed to
                        // SetBoundaries after the nodes exist.
                        for (i = 0; i < Boundaryobjects.Count; i++)
                        {
                            if (Boundaryobjects[i] != null)
                            {
                                var obj = Boundaryobjects[i].Value as BoundaryComponent.EEL_BoundaryInput;
                                for (v = 0; v < obj.Boundaries.Count; v++)
                                {
                                    Boundarys.Add(obj.Boundaries[v]);
                                }
                            }
                        }
                        SetProgress(20);
                        // These collections are instance fields that outlive a solve. Clearing
                        // them here, before anything is added, keeps loads, tables and member
                        // geometry from the previous run out of this one.
                        Gload.Clear();
                        Fload.Clear();
                        Uload.Clear();
                        Pload.Clear();
                        Presload.Clear();
                        SectionList.Clear();
                        JointList.Clear();
                        ThickList.Clear();
                        WallList.Clear();
                        LoadList.Clear();
                        MaterialList.Clear();
                        Member_brep.Clear();
                        hasFinish.Clear();
                        Member_mesh.Clear();
                        Member_wall_mesh.Clear();
                        Member_modelpipe.Clear();
                        Member_3dpoint.Clear();
                        Member_wall.Clear();
                        Member_property.Clear();
                        Member_name.Clear();
                        Member_color.Clear();
                        Member_line.Clear();
                        Member_material.Clear();
                        Steelbar_brep.Clear();
                        Joint_brep.Clear();

                        //荷重Listに変換
                        data.Gload = Gload;
                        // Each load input contributes five kinds of load, appended to the matching
                        // field list in input order.
                        for (i = 0; i < LoadObject.Count; i++)
                        {
                            if (LoadObject[i] != null)
                            {
                                var obj = LoadObject[i].Value as Assemble_LoadInput;
                                for (v = 0; v < obj.G_Loads.Count; v++)
                                {
                                    Gload.Add(obj.G_Loads[v]);
                                }

                                for (v = 0; v < obj.F_Loads.Count; v++)
                                {
                                    Fload.Add(obj.F_Loads[v]);
                                }

                                for (v = 0; v < obj.U_Loads.Count; v++)
                                {
                                    Uload.Add(obj.U_Loads[v]);
                                }

                                for (v = 0; v < obj.P_Loads.Count; v++)
                                {
                                    Pload.Add(obj.P_Loads[v]);
                                }

                                for (v = 0; v < obj.Pres_Loads.Count; v++)
                                {
                                    Presload.Add(obj.Pres_Loads[v]);
                                }
                                // These assignments repeat for each load object, but they always
                                // set the same field lists. Only the contents grow, so the result
                                // equals assigning them once.
                                data.Gload = Gload;
                                data.Fload = Fload;
                                data.Uload = Uload;
                                data.Pload = Pload;
                                data.Presload = Presload;
                            }

                        }
                        //断面リストに変換
                        List<string> sectionTypeList = new List<string>() { "RC_Column_SB", "RC_Column_SR", "RC_Beam", "CB", "B", "P", "H", "T", "C", "2C", "L", "2L", "SB", "SR", "W_SB", "W_SR", "D1" };
                        // One parameter array serves every section row in both loops. Each row
                        // overwrites all eleven slots before its Section is built.
                        double[] p = new double[11];
                        int elementType = 0;
                        string materialType = "";
                        string profile = "";
                        // A section row is comma separated: field 0 is the name, field 1 the type,
                        // fields 2 to 12 the eleven parameters p[0] to p[10], and fields 13, 14
                        // and 15 the element type, material type and profile. Library rows come
                        // first.
                        for (i = 0; i < sectionFile.SectionList.Count; i++)
                        {
                            string[] values = sectionFile.SectionList[i].Split(',');
                            // int.Parse throws on a non-numeric element type, and a row with fewer
                            // than 16 fields throws on indexing. Either exception ends the task
                            // through the catch below.
                            elementType = int.Parse(values[13]);
                            materialType = values[14];
                            profile = values[15];
                            // Sub-bar counts default to {2, 2} and change only when an RC row
                            // writes its reinforcement field in dash form.
                            int[] subBarCounts = new int[2] { 2, 2 };
                            for (var j = 0; j < 11; j++)
                            {
                                // For RC columns, parameter 6 (field 8) may carry bar counts in
                                // front of the value. "4-25" gives counts {4, 2} and p[6] = 25,
                                // and "4-3-25" gives {4, 3} and p[6] = 25.
                                if (values[1] == "RC_Column_SB" || values[1] == "RC_Column_SR")
                                {
                                    if (j == 6 && values[j + 2].Contains('-'))
                                    {
                                        var subValues = values[j + 2].Split('-');
                                        // The continue skips the beam check and the plain parse
                                        // below, which would otherwise try to parse the dashed
                                        // text as a number.
                                        if (subValues.Length == 2)
                                        {
                                            subBarCounts[0] = int.Parse(subValues[0]);
                                            p[j] = double.Parse(subValues[1]);
                                            continue;
                                        }
                                        else if (subValues.Length == 3)
                                        {
                                            // With three parts, both counts are set and the last
                                            // part is the parameter value.
                                            subBarCounts[0] = int.Parse(subValues[0]);
                                            subBarCounts[1] = int.Parse(subValues[1]);
                                            p[j] = double.Parse(subValues[2]);
                                            continue;
                                        }
                                        else
                                        {
                                            // A dashed column field with one part or more than
                                            // three parts stops the whole assembly. The task's
                                            // catch turns it into a warning.
                                            throw new ArgumentException("RC柱の" + EelErrorMessage.InvalidRCSubBarFormat);
                                        }
                                    }
                                }
                                // For RC beams, parameter 8 (field 10) may carry one count, so
                                // "3-22" gives counts {3, 2} and p[8] = 22. Any other number of
                                // parts throws.
                                if (values[1] == "RC_Beam" && j == 8 && values[j + 2].Contains('-'))
                                {
                                    var values1 = values[j + 2].Split('-');
                                    if (values1.Length == 2)
                                    {
                                        subBarCounts[0] = int.Parse(values1[0]);
                                        p[j] = double.Parse(values1[1]);
                                    }
                                    else
                                    {
                                        throw new ArgumentException("RC梁の" + EelErrorMessage.InvalidRCSubBarFormat);
                                    }
                                }
                                else
                                {
                                    // Every other parameter is parsed with the current culture.
                                    // Any dash elsewhere, or a dashed RC field in another
                                    // position, reaches double.Parse and throws a FormatException.
                                    p[j] = double.Parse(values[j + 2]);
                                }
                            }
                            // The type check runs only after all eleven parameters are parsed, so
                            // a parse error is reported before an unknown type.
                            if (!sectionTypeList.Contains(values[1]))
                            {
                                throw new Exception(EelErrorMessage.NotDefinedSectionType);
                            }
                            else
                            {
                                // A row whose eleven parameters are all zero is rejected, so every
                                // section needs at least one non-zero parameter.
                                if (p.Count(x => x != 0) == 0)
                                {
                                    throw new Exception(EelErrorMessage.ZeroSectionParameter);
                                }
                                // Library sections are numbered 1 to N in file order. The sub-bar
                                // counts are attached after construction.
                                var section = new Section(i + 1, values[0], values[1], p, elementType, materialType, profile);
                                section.SubBarCounts = subBarCounts;
                                SectionList.Add(section);
                            }
                        }
                        // Sections from input 1 use the same row format and the same RC dash rules
                        // as the library rows.
                        for (i = 0; i < ListIn.Count; i++)
                        {
                            string[] values = ListIn[i].Split(',');
                            elementType = int.Parse(values[13]);
                            materialType = values[14];
                            profile = values[15];
                            int[] subBarCounts = new int[2] { 2, 2 };
                            for (var j = 0; j < 11; j++)
                            {
                                if (values[1] == "RC_Column_SB" || values[1] == "RC_Column_SR")
                                {
                                    if (j == 6 && values[j + 2].Contains('-'))
                                    {
                                        var subValues = values[j + 2].Split('-');
                                        if (subValues.Length == 2)
                                        {
                                            subBarCounts[0] = int.Parse(subValues[0]);
                                            p[j] = double.Parse(subValues[1]);
                                            continue;
                                        }
                                        else if (subValues.Length == 3)
                                        {
                                            subBarCounts[0] = int.Parse(subValues[0]);
                                            subBarCounts[1] = int.Parse(subValues[1]);
                                            p[j] = double.Parse(subValues[2]);
                                            continue;
                                        }
                                        else
                                        {
                                            throw new ArgumentException("RC柱の" + EelErrorMessage.InvalidRCSubBarFormat);
                                        }
                                    }
                                }
                                if (values[1] == "RC_Beam" && j == 8 && values[j + 2].Contains('-'))
                                {
                                    var values1 = values[j + 2].Split('-');
                                    if (values1.Length == 2)
                                    {
                                        subBarCounts[0] = int.Parse(values1[0]);
                                        p[j] = double.Parse(values1[1]);
                                    }
                                    else
                                    {
                                        throw new ArgumentException("RC梁の" + EelErrorMessage.InvalidRCSubBarFormat);
                                    }
                                }
                                else
                                {
                                    p[j] = double.Parse(values[j + 2]);
                                }
                            }
                            if (!sectionTypeList.Contains(values[1]))
                            {
                                throw new Exception(EelErrorMessage.NotDefinedSectionType);
                            }
                            else
                            {
                                if (p.Count(x => x != 0) == 0)
                                {
                                    throw new Exception(EelErrorMessage.ZeroSectionParameter);
                                }
                                // Input sections continue the numbering after the library. With 5
                                // library rows, the first input row becomes section 6.
                                Section sec = new Section(sectionFile.SectionList.Count + i + 1, values[0], values[1], p, elementType, materialType, profile);
                                sec.SubBarCounts = subBarCounts;
                                SectionList.Add(sec);
                            }
                        }
                        // data.SectionList refers to the same list as the SectionList field, so
                        // later additions to either are visible through both.
                        data.SectionList = SectionList;

                        //接合部リストに変換
                        bool isRigid = false;
                        // A joint row has its name and type in fields 0 and 1, twenty numeric
                        // parameters in fields 2 to 21, and a bool.Parse flag in field 22.
                        double[] jp = new double[20];
                        for (i = 0; i < sectionFile.JointList.Count; i++)
                        {
                            string[] values = sectionFile.JointList[i].Split(',');
                            for (var j = 0; j < 20; j++)
                            {
                                jp[j] = double.Parse(values[(j + 2)]);
                            }
                            isRigid = bool.Parse(values[22]);
                            // Joints are numbered from 1. The elementType and materialType passed
                            // here still hold the values from the last section row parsed above.
                            JointList.Add(new SteelJoint(i + 1, values[0], values[1], jp, elementType, materialType, isRigid));
                        }
                        data.JointList = JointList;

                        //厚さリストに変換
                        double[] th = new double[2];
                        // A thickness row has an integer in field 0, two doubles in fields 1 and
                        // 2, and a material string in field 3. Library rows are numbered from 1.
                        for (i = 0; i < sectionFile.ThickList.Count; i++)
                        {
                            string[] values = sectionFile.ThickList[i].Split(',');
                            ThickList.Add(new Thick(i + 1, int.Parse(values[0]), double.Parse(values[1]), double.Parse(values[2]), values[3]));
                        }
                        for (i = 0; i < ThickIn.Count; i++)
                        {
                            string[] values = ThickIn[i].Split(',');
                            // Input thickness rows continue the numbering, so with 4 library rows
                            // the first input row is number 5.
                            ThickList.Add(new Thick(sectionFile.ThickList.Count + i + 1, int.Parse(values[0]), double.Parse(values[1]), double.Parse(values[2]), values[3]));
                        }
                        data.ThickList = ThickList;

                        //壁材料リストに変換
                        for (i = 0; i < sectionFile.WallList.Count; i++)
                        {
                            string[] values = sectionFile.WallList[i].Split(',');
                            // Wall materials come only from the library, with the name, a double
                            // thickness and the material type.
                            WallList.Add(new Wall(i + 1, values[0], double.Parse(values[1]), values[2]));
                        }
                        data.WallList = WallList;
                        //荷重リストに変換
                        for (i = 0; i < sectionFile.FloorLoadList.Count; i++)
                        {
                            // Empty fields are removed before reading, so a row "A,,3.0,,2.0"
                            // becomes the name "A" with load strings ["3.0", "2.0"]. The values
                            // stay strings.
                            var values = sectionFile.FloorLoadList[i].Split(',').ToList();
                            values.RemoveAll(x => x == "");
                            var p_load = new List<string>();
                            for (var j = 1; j < values.Count; j++)
                            {
                                p_load.Add(values[j]);
                            }
                            // Floor-load entries are numbered from 1 in library order.
                            LoadList.Add(new Load(i + 1, values[0], p_load));
                        }
                        data.LoadList = LoadList;

                        //材料リストに変換
                        var materialTypes = MaterialType.GetValidTypes();
                        // The nine material properties (fields 2 to 10) stay strings here. Only
                        // the condition export below parses them as numbers.
                        string[] pro = new string[9];
                        for (i = 0; i < sectionFile.MaterialList.Count; i++)
                        {
                            string[] values = sectionFile.MaterialList[i].Split(',');
                            for (var j = 0; j < 9; j++)
                            {
                                pro[j] = values[j + 2];
                            }
                            if (!materialTypes.Contains(values[0]))
                            {
                                throw new Exception(EelErrorMessage.NotDefinedMaterialType);
                            }
                            MaterialList.Add(new Material(i + 1, values[0], values[1], pro));
                        }
                        // Input materials use the same layout and type check as the library rows.
                        for (i = 0; i < MatIn.Count; i++)
                        {
                            string[] values = MatIn[i].Split(',');
                            for (var j = 0; j < 9; j++)
                            {
                                pro[j] = values[(j + 2)];
                            }
                            if (!materialTypes.Contains(values[0]))
                            {
                                throw new Exception(EelErrorMessage.NotDefinedMaterialType);
                            }
                            // Input materials continue the numbering after the library rows, like
                            // sections and thicknesses.
                            MaterialList.Add(new Material(sectionFile.MaterialList.Count + i + 1, values[0], values[1], pro));
                        }
                        data.MaterialList = MaterialList;

                        //Assemble_Jointを取り出す
                        for (i = 0; i < JointObject.Count; i++)
                        {
                            // Joint-line inputs are flattened here, after the tables, and fed to
                            // InputJointLines with their own point list.
                            if (JointObject[i] != null)
                            {
                                var obj = JointObject[i].Value as Assemble_JointInput;
                                for (v = 0; v < obj.Joints.Count; v++)
                                {
                                    jomodel.Add(obj.Joints[v]);
                                }
                            }
                        }


                        //階リストに変換
                        floors.Clear();
                        // Floor levels are sorted ascending before numbering, so the input order
                        // does not matter.
                        var sortedFloorIn = FloorIn.ToList();
                        sortedFloorIn = sortedFloorIn.OrderBy(value => value).ToList();
                        for (i = 0; i < sortedFloorIn.Count; i++)
                        {
                            // Floors are indexed from 0 but labelled from 1. Inputs {6, 0, 3} give
                            // Z1 at 0, Z2 at 3 and Z3 at 6 with indices 0, 1 and 2.
                            floors.Add(new DATA.Floor(i, sortedFloorIn[i], "Z" + (i + 1).ToString()));
                        }
                        data.floors = floors;
                        //通芯リストに変換
                        GridX.Clear();
                        // X grid lines are sorted the same way but numbered from 1. The coordinate
                        // is passed twice, once as the position and once as the last argument.
                        var sortedGridXIn = GridXIn.ToList();
                        sortedGridXIn = sortedGridXIn.OrderBy(value => value).ToList();
                        for (i = 0; i < sortedGridXIn.Count; i++)
                        {
                            // Inputs {8, 0} for X give X1 at 0 and X2 at 8, with numbers 1 and 2.
                            GridX.Add(new DATA.Grid(i + 1, sortedGridXIn[i], "X" + (i + 1).ToString(), sortedGridXIn[i]));
                        }
                        data.GridX = GridX;
                        GridY.Clear();
                        var sortedGridYIn = GridYIn.ToList();
                        sortedGridYIn = sortedGridYIn.OrderBy(value => value).ToList();
                        for (i = 0; i < sortedGridYIn.Count; i++)
                        {
                            GridY.Add(new DATA.Grid(i + 1, sortedGridYIn[i], "Y" + (i + 1).ToString(), sortedGridYIn[i]));
                        }
                        data.GridY = GridY;
                        // The grid origin is always set to the world origin, whatever the inputs.
                        data.GridOrigin = new Point3d(0, 0, 0);
                        SetProgress(50);

                        // Display buffers and all model tables in data are emptied before
                        // rebuilding. Nodes and elements therefore come only from this run's
                        // inputs.
                        points.Clear();
                        lines.Clear();
                        linesColor.Clear();
                        meshes.Clear();
                        meshesColor.Clear();
                        springs.Clear();
                        jointLines.Clear();
                        jointLinesColor.Clear();
                        wallsColor.Clear();
                        PointJoint.Clear();
                        LineJoint.Clear();
                        data.nodes.Clear();
                        data.elements.Clear();
                        data.meshelements.Clear();
                        data.springelements.Clear();
                        data.jointNodes.Clear();
                        data.jointElements.Clear();
                        data.boundaries.Clear();

                        // Beams, meshes, springs and walls all add their points to the shared
                        // Jpoint list in this order, before SetNodes receives it.
                        InputLines(ref bemodel, ref Jpoint);
                        InputMeshes(ref memodel, ref Jpoint);
                        InputSprings(ref spmodel, ref Jpoint);
                        InputWalls(ref wamodel, ref Jpoint);
                        // Joint lines collect their points into the separate JlinePt list, which
                        // feeds only SetJointNodes.
                        InputJointLines(ref jomodel, ref JlinePt);

                        // The nodes are built before any element, spring, joint or boundary call
                        // below runs.
                        SetNodes(ref Jpoint);
                        SetJointNodes(ref JlinePt);

                        // ElecCount is shared by the beam and wall calls, so wall numbering
                        // continues from wherever the beam call left the counter.
                        int ElecCount = 0;
                        List<string> BeamErrors = SetElements(bemodel, "Beam", ref ElecCount);
                        // Element problems become warnings and assembly continues, unlike the
                        // table errors above, which stop the task.
                        if (BeamErrors.Count != 0)
                        {
                            foreach (string e in BeamErrors)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, e);
                            }
                        }
                        List<string> WallErrors = SetElements(wamodel, "Wall", ref ElecCount);
                        if (WallErrors.Count != 0)
                        {
                            foreach (string e in WallErrors)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, e);
                            }
                        }
                        // Mesh numbering starts from the combined beam and wall count. If
                        // ElecCount is 12 after walls, meshes continue from 12.
                        int MeshCount = ElecCount;
                        // Springs and joints get their own counters, both starting at 0,
                        // independent of the element count.
                        int SpringCount = 0;
                        int JointCount = 0;
                        List<string> MeshErrors = SetMeshes(memodel, "Mesh", ref MeshCount);
                        if (MeshErrors.Count != 0)
                        {
                            foreach (string e in MeshErrors)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, e);
                            }
                        }
                        SetSprings(spmodel, "Spring", ref SpringCount);

                        SetJoints(jomodel, "Joint", ref JointCount);
                        // Boundaries receive the same Jpoint list that built the nodes.
                        SetBoundaries(Boundarys, Jpoint);
                        SetProgress(80);
                        points.Clear();
                        // The node cloud is rebuilt from data.nodes up to data.nNode as it stands
                        // at this point. The counts are refreshed a few lines below.
                        for (i = 0; i < data.nNode; i++)
                        {
                            points.Add(new Point3d(data.nodes[i].X, data.nodes[i].Y, data.nodes[i].Z));
                        }
                        lines.Clear();
                        for (i = 0; i < data.elements.Count; i++)
                        {
                            Point3d pI = new Point3d(data.nodes[data.elements[i].I].X, data.nodes[data.elements[i].I].Y, data.nodes[data.elements[i].I].Z);
                            Point3d pJ = new Point3d(data.nodes[data.elements[i].J].X, data.nodes[data.elements[i].J].Y, data.nodes[data.elements[i].J].Z);
                            lines.Add(new Line(pI, pJ));
                        }
                        springs.Clear();
                        // Spring lines are drawn from the same main node list as the elements.
                        for (i = 0; i < data.springelements.Count; i++)
                        {
                            Point3d pI = new Point3d(data.nodes[data.springelements[i].I].X, data.nodes[data.springelements[i].I].Y, data.nodes[data.springelements[i].I].Z);
                            Point3d pJ = new Point3d(data.nodes[data.springelements[i].J].X, data.nodes[data.springelements[i].J].Y, data.nodes[data.springelements[i].J].Z);
                            springs.Add(new Line(pI, pJ));
                        }
                        jointPoints.Clear();
                        // Joint nodes and joint lines use their own node list, so joint element
                        // indices point into data.jointNodes, not data.nodes.
                        var jCount = data.jointNodes.Count;
                        for (i = 0; i < jCount; i++)
                        {
                            jointPoints.Add(new Point3d(data.jointNodes[i].X, data.jointNodes[i].Y, data.jointNodes[i].Z));
                        }
                        jointLines.Clear();
                        for (i = 0; i < data.jointElements.Count; i++)
                        {
                            Point3d pI = new Point3d(data.jointNodes[data.jointElements[i].I].X, data.jointNodes[data.jointElements[i].I].Y, data.jointNodes[data.jointElements[i].I].Z);
                            Point3d pJ = new Point3d(data.jointNodes[data.jointElements[i].J].X, data.jointNodes[data.jointElements[i].J].Y, data.jointNodes[data.jointElements[i].J].Z);
                            jointLines.Add(new Line(pI, pJ));
                        }
                        // The counts are set from the lists after every table is built, so later
                        // code and the condition export read up-to-date totals.
                        data.nElement = data.elements.Count;
                        data.nMesh = data.meshelements.Count;
                        data.nSpring = data.springelements.Count;
                        data.nBound = data.boundaries.Count;
                        data.nNode = data.nodes.Count;
                        data.nJointNode = data.jointNodes.Count;
                        data.nJointElement = data.jointElements.Count;
                        // The load numbering and floor-load drawing run only after the nodes,
                        // elements and meshes exist. The other load drawing waits until after the
                        // task.
                        SetFloorLoadNumber();
                        DrawFload();
                        SetPointLoadNumber();
                        SetUniLoadNumber(bemodel);
                        SetPressureLoadNumber();
                        // By default, every assigned load case is rendered. Once the condition
                        // form has been opened, its own selection replaces that default.
                        data.AssignedLoadCaseNames = CollectAssignedLoadCaseNames();
                        data.RenderLoadCaseNames = data.AssignedLoadCaseNames;
                        if (condition.HasOpenedForm)
                        {
                            data.RenderLoadCaseNames = condition.RenderLoadCaseNames;
                        }

                        // The floor-load region switch is copied from the condition on every
                        // assembly.
                        data.IsRenderFloorLoadRegion = condition.IsRenderFloorLoadRegion;
                    }
                    catch (Exception e)
                    {
                        // Any exception from parsing or building ends the task as a warning. The
                        // steps after the task still run on whatever data was filled before the
                        // failure.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, e.Message);
                    }
                    finally
                    {
                        // The finally block always completes the progress at 100 and closes the
                        // bar, so a modal dialog opened below is released even when the task
                        // fails.
                        SetProgress(100);
                        this.CloseProgressBar();
                    }
                });
                // The task starts before the progress choice below, so it may already be running
                // or finished when the dialog opens.
                asleTask.Start();
                // プログレスバーが必要な場合
                if (canvasOwner != null && EELobjects[0] != null)
                {
                    // The modal dialog is chosen from the first input object's meshes plus beams
                    // only. Without a canvas owner, or for smaller models, the thread waits in 1
                    // ms steps while processing window messages.
                    var obj = EELobjects[0].Value as Assemble_Input;
                    if (obj.Meshes.Count + obj.Beams.Count > 1000)
                    {
                        // ShowDialog blocks this thread until the task's finally block closes the
                        // bar. The field is cleared afterwards, so a later run starts without a
                        // bar.
                        progressBar = new ProgressBarForm();
                        progressBar.Visible = false;
                        progressBar.ShowDialog(canvasOwner);
                        progressBar = null;
                    }
                    else
                    {
                        while (!asleTask.Wait(1)) Application.DoEvents();
                    }
                }
                else
                {
                    while (!asleTask.Wait(1)) Application.DoEvents();
                }
                // These steps run on the calling thread only after the task has finished, so they
                // see the completed model and tables.
                SetGroup();
                SetProperty();
                SetSectionListSTB();
                SetDisplay();
                DrawCordinate();
                SetoffsetSTB();
                DrawPload();
                DrawUload();
                DrawPressureLoad();

                // The assembled model is copied into the condition held by the custom attributes,
                // as plain value tuples per item.
                if (m_attributes is AssembleCustomAttributes)
                {
                    AssembleCustomAttributes attributes = (AssembleCustomAttributes)m_attributes;
                    GHtoMIDASCondition measuredCondition = attributes.Condition;
                    // Each block runs only when its count is above zero. When a table is empty,
                    // the condition keeps the values from an earlier assembly.
                    if (data.nNode > 0)
                    {
                        measuredCondition.NodeCount = data.nNode;
                        measuredCondition.NodeValues.Clear();
                        for (var i = 0; i < data.nNode; i++)
                        {
                            // Nodes are stored with their coordinates and floor number, in node
                            // order.
                            measuredCondition.NodeValues.Add(new ValuePair4<double, double, double, int>(
                                data.nodes[i].X,
                                data.nodes[i].Y,
                                data.nodes[i].Z,
                                data.nodes[i].floorNo
                                ));
                        }
                    }
                    if (data.nElement > 0)
                    {
                        measuredCondition.ElementCount = data.nElement;
                        measuredCondition.ElementValues.Clear();
                        for (var i = 0; i < data.nElement; i++)
                        {
                            // Node indices are stored one-based, so an element from node 0 to node
                            // 4 appears as 1 and 5. Material and section are shown as
                            // "number:name".
                            measuredCondition.ElementValues.Add(new ValuePair9<double, double, string, string, double, double, double, double, double>(
                                data.elements[i].I + 1,
                                data.elements[i].J + 1,
                                data.elements[i].mat_no.ToString() + ":" + data.elements[i].Mat,
                                data.elements[i].sec_no.ToString() + ":" + data.elements[i].Sec,
                                data.elements[i].Length,
                                data.elements[i].JointYI,
                                data.elements[i].JointYJ,
                                data.elements[i].type,
                                data.elements[i].RotateAxis
                                ));
                        }
                    }
                    if (data.nSpring > 0)
                    {
                        measuredCondition.SpringCount = data.nSpring;
                        measuredCondition.SpringValues.Clear();
                        for (var i = 0; i < data.nSpring; ++i)
                        {
                            // Each spring stores its one-based end nodes, its six stiffness values
                            // in order, and then its type and rotation axis.
                            var spring = data.springelements[i];
                            measuredCondition.SpringValues.Add(
                                new ValuePair10<double, double, double, double, double, double, double, double, double, double>(
                                    spring.I + 1,
                                    spring.J + 1,
                                    spring.Stiffness[0],
                                    spring.Stiffness[1],
                                    spring.Stiffness[2],
                                    spring.Stiffness[3],
                                    spring.Stiffness[4],
                                    spring.Stiffness[5],
                                    spring.type,
                                    spring.RotateAxis
                                )
                            );
                        }
                    }
                    //contidionにMesh情報を格納
                    if (data.nMesh > 0)
                    {
                        measuredCondition.MeshCount = data.nMesh;
                        measuredCondition.MeshValues.Clear();
                        for (int i = 0; i < data.nMesh; i++)
                        {
                            // Mesh corners A to D become one-based node numbers. The thickness is
                            // shown as "number:thickness".
                            measuredCondition.MeshValues.Add(new ValuePair8<double, double, double, double, string, string, double, int>(
                                data.meshelements[i].indexA + 1,
                                data.meshelements[i].indexB + 1,
                                data.meshelements[i].indexC + 1,
                                data.meshelements[i].indexD + 1,
                                data.meshelements[i].mat_no.ToString() + ":" + data.meshelements[i].Mat,
                                data.meshelements[i].thick_no.ToString() + ":" + data.meshelements[i].Thick.ToString(),
                                data.meshelements[i].RotateAxis
                                ,data.meshelements[i].type
                                ));
                        }
                    }
                    //contidionにWall要素情報を格納
                    if (data.wallelements.Count > 0)
                    {
                        // Wall elements use four one-based corner nodes, and the type is written
                        // out as text.
                        measuredCondition.WallElementCount = data.wallelements.Count;
                        measuredCondition.WallElementValues.Clear();
                        for (int i = 0; i < data.wallelements.Count; i++)
                        {
                            measuredCondition.WallElementValues.Add(new ValuePair7<double, double, double, double, string, string, string>(
                                data.wallelements[i].I + 1,
                                data.wallelements[i].J + 1,
                                data.wallelements[i].K + 1,
                                data.wallelements[i].L + 1,
                                 data.wallelements[i].mat_no.ToString() + ":" + data.wallelements[i].Mat,
                                data.wallelements[i].sec_no.ToString() + ":" + data.wallelements[i].Sec,
                                data.wallelements[i].type.ToString()
                                ));
                        }
                    }
                    if (MaterialList.Count > 0)
                    {
                        measuredCondition.MaterialCount = MaterialList.Count;
                        measuredCondition.MaterialValues.Clear();
                        for (int i = 0; i < MaterialList.Count; i++)
                        {
                            // Material property 0 stays text, while properties 1 to 8 are parsed
                            // with the invariant culture. A value using a comma decimal separator
                            // throws here, outside the task's catch.
                            measuredCondition.MaterialValues.Add(new ValuePair11<string, string, string, double, double, double, double, double, double, double, double>(
                                MaterialList[i].name,
                                MaterialList[i].type,
                                MaterialList[i].p[0],
                                double.Parse(MaterialList[i].p[1], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[2], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[3], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[4], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[5], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[6], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[7], CultureInfo.InvariantCulture),
                                double.Parse(MaterialList[i].p[8], CultureInfo.InvariantCulture)
                                ));
                        }
                    }
                    if (SectionList.Count > 0)
                    {
                        // Sections are exported from the merged library and input list, so their
                        // count includes both sources.
                        measuredCondition.SectionCount = SectionList.Count;
                        measuredCondition.SectionValues.Clear();
                        for (int i = 0; i < SectionList.Count; i++)
                        {
                            // The section row does not fit one tuple, so its type nests the rest (TRest) and the
                            // literal lists all 15 values; the last carries the material, profile and both sub-bar counts.
                            measuredCondition.SectionValues.Add((
                                SectionList[i].name,
                                SectionList[i].type,
                                SectionList[i].p[0],
                                SectionList[i].p[1],
                                SectionList[i].p[2],
                                SectionList[i].p[3],
                                SectionList[i].p[4],
                                    SectionList[i].p[5],
                                    SectionList[i].p[6],
                                    SectionList[i].p[7],
                                    SectionList[i].p[8],
                                    SectionList[i].p[9],
                                    SectionList[i].p[10],
                                    SectionList[i].elementType,
                                    (SectionList[i].materialType,
                                    SectionList[i].profile,
                                    SectionList[i].SubBarCounts[0],
                                    SectionList[i].SubBarCounts[1])
                            ));
                        }
                    }
                    if (ThickList.Count > 0)
                    {
                        // Thickness rows keep their number, the two values and the material type
                        // from the tables above.
                        measuredCondition.ThickCount = ThickList.Count;
                        measuredCondition.ThickValues.Clear();
                        for (int i = 0; i < ThickList.Count; i++)
                        {
                            measuredCondition.ThickValues.Add(new ValuePair4<int, double, double, string>(
                                ThickList[i].thickNo,
                                ThickList[i].thickM,
                                ThickList[i].thickB,
                                ThickList[i].materialType
                                ));
                        }
                    }
                    if (WallList.Count > 0)
                    {
                        // Wall materials are exported with name, thickness and material type.
                        measuredCondition.WallListCount = WallList.Count;
                        measuredCondition.WallListValues.Clear();
                        for (int i = 0; i < WallList.Count; i++)
                        {
                            measuredCondition.WallListValues.Add(new ValuePair3<string, double, string>(
                                WallList[i].WallName,
                                WallList[i].thick,
                                WallList[i].materialType
                                ));
                        }
                    }
                    if (LoadList.Count > 0)
                    {
                        measuredCondition.LoadListCount = LoadList.Count;
                        measuredCondition.FloorLoadListValues.Clear();
                        for (int i = 0; i < LoadList.Count; i++)
                        {
                            // Each floor-load row becomes a word list with the name first,
                            // followed by its load strings in order.
                            List<string> wordLists = new List<string>();
                            wordLists.Add(LoadList[i].name);
                            wordLists.AddRange(LoadList[i].p);
                            measuredCondition.FloorLoadListValues.Add(wordLists);
                        }
                    }
                    //contidionにBoundary情報を格納
                    if (data.nBound > 0)
                    {
                        measuredCondition.BoundaryCount = data.nBound;
                        measuredCondition.BoundaryValues.Clear();
                        for (var i = 0; i < data.nBound; i++)
                        {
                            // Boundary node numbers are made one-based, while the six fixity
                            // values are copied as they are.
                            measuredCondition.BoundaryValues.Add(new ValuePair7<int, int, int, int, int, int, int>(
                                data.boundaries[i].No + 1,
                                data.boundaries[i].X,
                                data.boundaries[i].Y,
                                data.boundaries[i].Z,
                                data.boundaries[i].RX,
                                data.boundaries[i].RY,
                                data.boundaries[i].RZ
                                ));
                        }
                    }
                    if (Pload.Count > 0)
                    {
                        // Point loads keep their point number, three forces, three moments and
                        // load case as stored.
                        measuredCondition.PLoadCount = Pload.Count;
                        measuredCondition.PLoadValues.Clear();
                        for (int i = 0; i < Pload.Count; i++)
                        {
                            measuredCondition.PLoadValues.Add(new ValuePair8<int, double, double, double, double, double, double, string>(
                                Pload[i].PointNumber,
                                Pload[i].X,
                                Pload[i].Y,
                                Pload[i].Z,
                                Pload[i].MX,
                                Pload[i].MY,
                                Pload[i].MZ,
                                Pload[i].LoadCase
                                ));
                        }
                    }
                    if (Gload.Count > 0)
                    {
                        string name = "";
                        // Gravity loads are exported as the three vector components and the load
                        // case.
                        measuredCondition.GLoadCount = Gload.Count;
                        measuredCondition.GLoadValues.Clear();
                        for (int i = 0; i < Gload.Count; i++)
                        {
                            measuredCondition.GLoadValues.Add(new ValuePair4<double, double, double, string>(
                                Gload[i].GravityVector.X,
                                Gload[i].GravityVector.Y,
                                Gload[i].GravityVector.Z,
                                Gload[i].LoadCase
                                ));
                        }
                    }
                    if (Uload.Count > 0)
                    {
                        string name = "";
                        measuredCondition.ULoadCount = Uload.Count;
                        measuredCondition.ULoadValues.Clear();
                        for (int i = 0; i < Uload.Count; i++)
                        {
                            // Direction codes 0 to 5 map to LX, LY, LZ, GX, GY and GZ. For another
                            // code, the name keeps the previous load's label, or empty for the
                            // first load.
                            if (Uload[i].dir == 0)
                            {
                                name = "LX";
                            }
                            else if (Uload[i].dir == 1)
                            {
                                name = "LY";
                            }
                            else if (Uload[i].dir == 2)
                            {
                                name = "LZ";
                            }
                            else if (Uload[i].dir == 3)
                            {
                                name = "GX";
                            }
                            else if (Uload[i].dir == 4)
                            {
                                name = "GY";
                            }
                            else if (Uload[i].dir == 5)
                            {
                                name = "GZ";
                            }
                            // Line loads are stored with their line number, value, direction label
                            // and load case.
                            measuredCondition.ULoadValues.Add(new ValuePair4<int, double, string, string>(
                                Uload[i].LineNumber,
                                Uload[i].Value,
                                name,
                                Uload[i].LoadCase
                                ));
                        }
                    }
                    if (Presload.Count > 0)
                    {
                        string name = "";
                        measuredCondition.PresLoadCount = Presload.Count;
                        measuredCondition.PresLoadValues.Clear();
                        for (int i = 0; i < Presload.Count; i++)
                        {
                            // Pressure loads use the same six direction labels as the line loads
                            // and store the mesh number in place of a line number.
                            if (Presload[i].dir == 0)
                            {
                                name = "LX";
                            }
                            else if (Presload[i].dir == 1)
                            {
                                name = "LY";
                            }
                            else if (Presload[i].dir == 2)
                            {
                                name = "LZ";
                            }
                            else if (Presload[i].dir == 3)
                            {
                                name = "GX";
                            }
                            else if (Presload[i].dir == 4)
                            {
                                name = "GY";
                            }
                            else if (Presload[i].dir == 5)
                            {
                                name = "GZ";
                            }
                            measuredCondition.PresLoadValues.Add(new ValuePair4<int, double, string, string>(
                                Presload[i].MeshNumber,
                                Presload[i].Value,
                                name,
                                Presload[i].LoadCase
                                ));
                        }
                    }
                    if (data.JointList.Count > 0)
                    {
                        measuredCondition.SteelJointCount = data.JointList.Count;
                        measuredCondition.JointListValues.Clear();
                        for (int i = 0; i < data.JointList.Count; i++)
                        {
                            // Each steel joint exports twenty parameters, and its staggered flag
                            // as "TRUE" or "FALSE", because bool text is upper-cased.
                            measuredCondition.JointListValues.Add(
                                new ValuePair23<string, string, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, double, string>(
                                data.JointList[i].name,
                                data.JointList[i].type,
                                data.JointList[i].p[0],
                                data.JointList[i].p[1],
                                data.JointList[i].p[2],
                                data.JointList[i].p[3],
                                data.JointList[i].p[4],
                                data.JointList[i].p[5],
                                data.JointList[i].p[6],
                                data.JointList[i].p[7],
                                data.JointList[i].p[8],
                                data.JointList[i].p[9],
                                data.JointList[i].p[10],
                                data.JointList[i].p[11],
                                data.JointList[i].p[12],
                                data.JointList[i].p[13],
                                data.JointList[i].p[14],
                                data.JointList[i].p[15],
                                data.JointList[i].p[16],
                                data.JointList[i].p[17],
                                data.JointList[i].p[18],
                                data.JointList[i].p[19],
                                data.JointList[i].IsStaggered.ToString().ToUpper()
                                ));
                        }

                    }
                    // Both load-case name lists are written back to the condition so the form
                    // starts from the current assignment and selection.
                    measuredCondition.AssignedLoadCaseNames = data.AssignedLoadCaseNames;
                    measuredCondition.RenderLoadCaseNames = data.RenderLoadCaseNames;

                    if (!render_lock)
                    {
                        // Rendering is skipped while render_lock is set, so the drawn preview
                        // stays from the last unlocked render.
                        Render();
                    }

                    if (measuredCondition.BakeFlag)
                    {
                        // Baking is refused under render_lock. The return leaves SolveInstance
                        // before any output is set.
                        if (render_lock)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.TryToBakeWithRenderLockStateError);
                            return;
                        }
                        // BakeModel runs after rendering, and only when the condition's BakeFlag
                        // is set.
                        BakeModel();
                    }
                }
                // The point and line fields are handed to data only on unlocked runs, after the
                // task has rebuilt them.
                data.points = points;
                data.lines = lines;
                // Truss elements must not carry uniform loads. A match throws with the element
                // numbers joined by commas, for example "3,7", and the outputs below are not set.
                var uniformLoadAssignedTrussElementNumbers = AssembleComponentValidator.FindUniformLoadAssignedTrussElementNumbers(in data.elements, in data.Uload);
                if (uniformLoadAssignedTrussElementNumbers.Count != 0)
                {
                    throw new Exception(EelErrorMessage.UniformLoadAssignedToTruss + "\n" + "要素番号: " + string.Join(",", uniformLoadAssignedTrussElementNumbers));
                }
            }
            // The licence flags travel with the data, so components downstream can read the
            // resolved tier.
            data.CurrentLicenseStatus = CurrentLicenseStatus;
            // Outputs come from instance fields. A locked run therefore republishes the data and
            // member trees of the last assembly.
            DA.SetData(0, data);
            DA.SetDataTree(1, Member_brep); ;
            DA.SetDataTree(2, Member_wall);
            DA.SetDataTree(3, Member_line);
            DA.SetDataTree(4, Member_property);
            DA.SetDataTree(5, Member_color);
            // DistanceLog is filled elsewhere. It is output as a list, after the five member
            // trees.
            DA.SetDataList(6, DistanceLog);
        }
    }
}
