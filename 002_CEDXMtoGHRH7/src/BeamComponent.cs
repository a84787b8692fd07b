/*
 * Turns the frame members held by a Domain into six parallel Grasshopper data trees: line, name,
 * material, structure type, rotation and section position. Before each solve, BeforeSolveInstance
 * asks ComponentInputParamController to wire a drop-down value list to the ElementType input when
 * nothing is connected to it. That list offers the codes 0 to 8, which match the branches in
 * SolveInstance. SolveInstance walks the requested codes in order and reads the matching member
 * collection. It scales each base line by 0.001 and appends one item per member to every tree
 * under the same path, so the six outputs stay aligned item for item.
 */
using CEDXMImporter;
using CEDXMImporter.Member;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System;


namespace CEDXMtoGH_RH7
{
    /// <summary>
    /// Grasshopper component with one CEDXM item input and an optional ElementType list input,
    /// producing six tree outputs whose branches correspond one to one.
    /// </summary>
    public class BeamComponent : GH_Component
    {
        /// <summary>
        /// Registers the component under the "EEL" tab, in the "CEDXM Import" panel.
        /// </summary>
        public BeamComponent()
          : base("CEDXM Beam", "Beam", "柱材・横架材の情報を出力するコンポーネント", "EEL", "CEDXM Import")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.cedxmBeam;
            }
        }

        /// <summary>
        /// Grasshopper uses this fixed id to recognise the component in saved documents, so
        /// changing it detaches existing instances.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("9DC35766-3900-4574-8187-F31C095F56B8"); }
        }

        /// <summary>
        /// Input 0 is expected to carry the Domain produced by the Import component. A generic
        /// parameter is used because Domain is not a built-in Grasshopper type.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("CEDXM", "CEDXM", "CEDXM情報\nImportコンポーネントのCEDXMアウトプットを接続してください。", GH_ParamAccess.item);
            // List access lets several member kinds be requested in one solve. Each entry becomes
            // the first path index of its branches.
            pManager.AddIntegerParameter("ElementType", "ElementType", "出力したい要素タイプ", GH_ParamAccess.list);
            // Marked optional so the component can solve with nothing wired, because the value
            // list is only attached in BeforeSolveInstance.
            pManager[1].Optional = true;
        }


        /// <summary>
        /// All six outputs are trees filled with identical paths, so downstream components can
        /// match them branch by branch and item by item.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {


            pManager.AddLineParameter("Line", "Line", "部材線分 [m]\nEELに接続する場合はEEL BeamElementコンポーネントのLineインプットに接続してください。", GH_ParamAccess.tree);
            pManager.AddTextParameter("ElementName", "ElementName", "符号\nEELに接続する場合はEEL BeamElementコンポーネントのElementNameインプットに接続してください。", GH_ParamAccess.tree);
            pManager.AddTextParameter("MaterialName", "MaterialName", "材料名\nEELに接続する場合はEEL BeamElementコンポーネントのMaterialNameインプットに接続してください。", GH_ParamAccess.tree);
            pManager.AddNumberParameter("StructureType", "StructureType", "構造タイプ", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]\nEELに接続する場合はEEL BeamElementコンポーネントのRotationインプットに接続してください。", GH_ParamAccess.tree);
            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置\nEELに接続する場合はEEL BeamElementコンポーネントのPositionインプットに接続してください。", GH_ParamAccess.tree);

        }

        /// <summary>
        /// Delegates to ComponentInputParamController, which only adds a value list when input 1
        /// has no source. Calling this before every solve therefore creates the list once and is a
        /// no-op afterwards.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;
            var controller = new ComponentInputParamController(doc, Attributes, Params);
            // Index 1 is the ElementType input registered above. If that input's position changes,
            // this index must change with it.
            controller.AddParam(1, AutoGenerateInputParam.StructureTypeValueList);
        }


        /// <summary>
        /// Runs before SolveInstance, so a freshly attached value list has already had its data
        /// collected when the solve reads input 1.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }


        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Filled from input 0. Every branch below reads its member collections from Members on
            // this object.
            Domain doman = null;
            var elementList = new List<int>();
            // If either input yields no data, the method returns before any SetDataTree call,
            // leaving the outputs empty.
            if (!DA.GetData(0, ref doman)) return;
            if (!DA.GetDataList(1, elementList)) return;

            // Coordinates are multiplied by this factor so the lines come out in metres, as the
            // Line output states. For example, an X of 3640 becomes 3.64.
            double factor = 0.001;

            // The six structures are filled in lockstep: every member appends exactly one item to
            // each, under the same path.
            var lines = new GH_Structure<GH_Line>();
            var names = new GH_Structure<GH_String>();
            var materials = new GH_Structure<GH_String>();
            var types = new GH_Structure<GH_Number>();
            var rotations = new GH_Structure<GH_Number>();
            var positions = new GH_Structure<GH_String>();

            GH_Path path;
            // i is the position in the ElementType list, not the code itself. For input [1, 0],
            // columns land in branches {0;j} and beams in {1;j}. A code given twice yields the
            // same members twice under different i. A code outside 0 to 8 matches no branch, adds
            // nothing, but still uses up its index i.
            for (int i = 0; i < elementList.Count; i++)
            {
                var element = elementList[i];
                if (element == 0) //梁
                {
                    // Unlike most of the other kinds below, this collection and Columns are used
                    // without a fallback to an empty list.
                    IReadOnlyList<BeamMember> rebarList = doman.Members.Beams;

                    for (int j = 0; j < rebarList.Count; j++)
                    {
                        // One branch per member, {i;j}, so each branch holds a single item in
                        // every output tree.
                        path = new GH_Path(i, j);
                        BeamMember rebar = rebarList[j];
                        CEDXMLine baseLine = rebar.BaseLine;

                        string name = rebar.Section.Name;
                        string material = rebar.Section.Material;
                        int type;
                        // Beams output the section rotation with its sign flipped. Columns, studs
                        // and codes 7 and 8 keep the sign, while the other kinds flip it too.
                        double rotation = -rebar.Section.Rotation;
                        // The position is a fixed string per member kind, not read from the
                        // member: TOP here.
                        string position = "TOP";

                        // For beams, the structure type is derived from TypeCode instead of
                        // Section.StructureType. TypeCode 3 or 6 maps to 4.
                        if (rebar.TypeCode == 3 || rebar.TypeCode == 6) //CEDXM->BridgeBeam/Column&Post
                        {
                            type = 4;
                        }
                        else
                        {
                            // TypeCode 1, 2, 9, 10, 11 or 13 maps to 3. For example, a member with
                            // TypeCode 2 outputs StructureType 3.
                            if (rebar.TypeCode == 1 || rebar.TypeCode == 2 || rebar.TypeCode == 9 || rebar.TypeCode == 10 || rebar.TypeCode == 11 || rebar.TypeCode == 13)  //JointPart/Beam&Trus/EquSkeletonMember/StringStuds/VertString/Rail
                            {
                                type = 3;
                            }
                            else if (rebar.TypeCode == 7)  //BordLineSupport
                            {
                                // TypeCode 7 keeps the same number, 7.
                                type = 7;
                            }
                            else if (rebar.TypeCode == 12) //CEDXM->ConstructingMaterial
                            {
                                // TypeCode 12 maps to 15.
                                type = 15;
                            }
                            else
                            {
                                // Every remaining TypeCode, such as 4, 5, 8 or 0, falls back to 1.
                                type = 1;
                            }
                        }

                        // Both endpoints are scaled on all three axes. For example, (1820, 910,
                        // 2800) becomes (1.82, 0.91, 2.8).
                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        // The int type is wrapped in a GH_Number, so StructureType is emitted as a
                        // floating-point value.
                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 1)  //柱
                {
                    // Columns are not given an empty-list fallback, unlike the kinds from code 2
                    // onward.
                    IReadOnlyList<ColumnMember> columnList = doman.Members.Columns;

                    for (int j = 0; j < columnList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        ColumnMember column = columnList[j];
                        CEDXMLine baseLine = column.BaseLine;

                        string name = column.Section.Name;
                        string material = column.Section.Material;
                        // From here on, every kind takes its structure type straight from the
                        // section, with no TypeCode mapping.
                        int type = column.Section.StructureType;
                        // The column rotation is passed through unchanged, unlike the negated beam
                        // rotation.
                        double rotation = column.Section.Rotation;
                        // Columns are placed centred on their line.
                        string position = "CENTER";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 2)   //筋交い
                {
                    // A null collection is replaced with an empty list, so an absent member kind
                    // simply yields no branches.
                    IReadOnlyList<DiagonalMember> diagonalList = doman.Members.Diagonals ?? new List<DiagonalMember>();

                    for (int j = 0; j < diagonalList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        DiagonalMember diagonal = diagonalList[j];
                        CEDXMLine baseLine = diagonal.BaseLine;

                        string name = diagonal.Section.Name;
                        string material = diagonal.Section.Material;
                        int type = diagonal.Section.StructureType;
                        // Diagonals negate the rotation, as beams do.
                        double rotation = -diagonal.Section.Rotation;
                        string position = "CENTER";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 3)   //垂木
                {
                    IReadOnlyList<RafterMember> rafterList = doman.Members.Rafters ?? new List<RafterMember>();

                    for (int j = 0; j < rafterList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        RafterMember rafter = rafterList[j];
                        CEDXMLine baseLine = rafter.BaseLine;

                        string name = rafter.Section.Name;
                        string material = rafter.Section.Material;
                        int type = rafter.Section.StructureType;
                        double rotation = -rafter.Section.Rotation;
                        // Rafters are the only kind placed at BOTTOM.
                        string position = "BOTTOM";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 4)    //根太
                {
                    IReadOnlyList<JoistMember> joistList = doman.Members.Joists ?? new List<JoistMember>();

                    for (int j = 0; j < joistList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        JoistMember joist = joistList[j];
                        CEDXMLine baseLine = joist.BaseLine;

                        string name = joist.Section.Name;
                        string material = joist.Section.Material;
                        int type = joist.Section.StructureType;
                        double rotation = -joist.Section.Rotation;
                        // Joists share the beam convention: negated rotation and TOP position.
                        string position = "TOP";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 5) //間柱
                {
                    IReadOnlyList<StudMember> studList = doman.Members.Studs ?? new List<StudMember>();

                    for (int j = 0; j < studList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        StudMember stud = studList[j];
                        CEDXMLine baseLine = stud.BaseLine;

                        string name = stud.Section.Name;
                        string material = stud.Section.Material;
                        int type = stud.Section.StructureType;
                        // Studs keep the rotation sign and are centred, like columns.
                        double rotation = stud.Section.Rotation;
                        string position = "CENTER";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 6)    //窓台・マグサ
                {
                    IReadOnlyList<WindowSupportMember> windowSupportList = doman.Members.WindowSupports ?? new List<WindowSupportMember>();

                    for (int j = 0; j < windowSupportList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        WindowSupportMember windowSupport = windowSupportList[j];
                        CEDXMLine baseLine = windowSupport.BaseLine;

                        string name = windowSupport.Section.Name;
                        string material = windowSupport.Section.Material;
                        int type = windowSupport.Section.StructureType;
                        // Code 6 members negate the rotation and sit at TOP.
                        double rotation = -windowSupport.Section.Rotation;
                        string position = "TOP";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 7)    //基礎梁
                {
                    IReadOnlyList<FootingMember> footingList = doman.Members.Footings ?? new List<FootingMember>();

                    for (int j = 0; j < footingList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        FootingMember footing = footingList[j];
                        CEDXMLine baseLine = footing.BaseLine;

                        string name = footing.Section.Name;
                        string material = footing.Section.Material;
                        int type = footing.Section.StructureType;
                        // The code 7 branch keeps the rotation sign but uses the TOP position.
                        double rotation = footing.Section.Rotation;
                        string position = "TOP";

                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
                else if (element == 8) //フーチング
                {
                    // Code 8 reads the BottomPlates collection, with the same null-to-empty
                    // fallback as the kinds above.
                    IReadOnlyList<BottomPlateMember> bottomPlateList = doman.Members.BottomPlates ?? new List<BottomPlateMember>();

                    for (int j = 0; j < bottomPlateList.Count; j++)
                    {
                        path = new GH_Path(i, j);
                        BottomPlateMember bottomPlate = bottomPlateList[j];
                        CEDXMLine baseLine = bottomPlate.BaseLine;

                        string name = bottomPlate.Section.Name;
                        string material = bottomPlate.Section.Material;
                        int type = bottomPlate.Section.StructureType;
                        double rotation = bottomPlate.Section.Rotation;
                        string position = "TOP";


                        var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                        var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                        var line = new Line(from, to);

                        lines.Append(new GH_Line(line), path);
                        names.Append(new GH_String(name), path);
                        materials.Append(new GH_String(material), path);
                        types.Append(new GH_Number(type), path);
                        rotations.Append(new GH_Number(rotation), path);
                        positions.Append(new GH_String(position), path);
                    }
                }
            }
            // Output indices follow the registration order: Line, ElementName, MaterialName,
            // StructureType, Rotation, Position.
            DA.SetDataTree(0, lines);
            DA.SetDataTree(1, names);
            DA.SetDataTree(2, materials);
            DA.SetDataTree(3, types);
            DA.SetDataTree(4, rotations);
            DA.SetDataTree(5, positions);
        }
    }
}
