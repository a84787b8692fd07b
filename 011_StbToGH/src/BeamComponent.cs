using Grasshopper.Kernel;
using Rhino.Geometry;
using StbImporter;
using StbImporter.Member;
using StbImporter.Section.RCBeam;
using StbImporter.Section.RCColumn;
using StbImporter.Section.SteelBeam;
using StbImporter.Section.SteelBrace;
using StbImporter.Section.SteelColumn;
using StbToGH.Properties;
using StbToGH.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StbToGH
{

    /// <summary>
    /// 線材要素を取得します。
    /// </summary>
    public class BeamComponent : GH_Component
    {
        /// <summary>
        /// エレメントを作成する初期化コード。
        /// </summary>
        public BeamComponent() : base
            ("STB Beam"
            , "Beam"
            , "柱や梁などの線材要素の情報を出力するコンポーネント"
            , "EEL"
            , "STB Import"
            )
        {
        }

        /// <summary>
        /// 入力パラメータを登録します
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The first input carries the imported model object, which SolveInstance receives as a
            // StBridge.
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\nImportコンポーネントのSTBアウトプットを接続してください。", GH_ParamAccess.item);
            pManager.AddIntegerParameter("StructureType", "StructureType", "出力したい構造タイプ", GH_ParamAccess.item);
            // With nothing connected, GetData leaves the structure type at its default 0, so
            // columns are returned.
            pManager[1].Optional = true;
        }

        /// <summary>
        /// 出力パラメータを登録します。
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "Line", "部材線分 [m]\nEELに接続する場合はEEL BeamElementコンポーネントのLineインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementName", "ElementName", "符号名\nEELに接続する場合はEEL BeamElementコンポーネントのElementNameインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("MaterialName", "MaterialName", "材料名\nEELに接続する場合はEEL BeamElementコンポーネントのMaterialNameインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddIntegerParameter("StructureType", "StructureType", "構造タイプ\n0 : 柱\n1 : 大梁\n2 : 鉛直ブレース\n3 : 小梁\n4 : 水平ブレース", GH_ParamAccess.list);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]\nEELに接続する場合はEEL BeamElementコンポーネントのRotationインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置\n大梁と小梁はTOP、それ以外の部材はCENTERで出力されます。\nEELに接続する場合はEEL BeamElementコンポーネントのPositionインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("GUID", "GUID", "付与されているGUID", GH_ParamAccess.list);

            // Every output is flattened and simplified so each list arrives as one branch, keeping
            // the seven lists index-aligned.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[0].Simplify = true;

            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager[1].Simplify = true;

            pManager[2].DataMapping = GH_DataMapping.Flatten;
            pManager[2].Simplify = true;

            pManager[3].DataMapping = GH_DataMapping.Flatten;
            pManager[3].Simplify = true;

            pManager[4].DataMapping = GH_DataMapping.Flatten;
            pManager[4].Simplify = true;

            pManager[5].DataMapping = GH_DataMapping.Flatten;
            pManager[5].Simplify = true;

            pManager[6].DataMapping = GH_DataMapping.Flatten;
            pManager[6].Simplify = true;
        }

        /// <summary>
        /// 構造種別の引数
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            // Uses whichever document is on the active canvas. The controller only adds a value
            // list while input 1 has no source, so repeated calls add nothing once one is wired.
            var ghDocument = Grasshopper.Instances.ActiveCanvas.Document;
            var controller = new ComponentInputParamController(ghDocument, Attributes, Params);
            controller.AddParam(1, AutoGenerateInputParam.StructureTypeValueList);
        }

        /// <summary>
        /// インスタンスのソリューションに入る前に呼び出されます。
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // Runs before every solution so an unconnected StructureType input gets its selector
            // before data is collected.
            AddAutoGenerateInputs();
        }

        /// <summary>
        /// このコンポーネントがソリューションを実行する際に呼び出されます。
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StBridge stb = null;

            // Without a model there is nothing to read, so the component exits and leaves its
            // outputs unset.
            if (!DA.GetData(0, ref stb)) return;
            int structureType = 0;
            DA.GetData(1, ref structureType);

            // stb読み込み
            var Get_SteelBeam = stb.Sections.SteelBeam;
            var Get_RCBeam = stb.Sections.RCBeam;
            var Get_SteelColumn = stb.Sections.SteelColumn;
            var Get_RCColumn = stb.Sections.RCColumn;
            var Get_SteelBrace = stb.Sections.SteelBrace;
            // The node list is shared by every branch to turn member node IDs into geometry.
            var Get_nodes = stb.Nodes;

            
            // 部材線分
            List<Line> LineAll = new List<Line>();
            // 3D要素名
            List<string> ElementNameAll = new List<string>();
            // 材料名
            List<string> MatNameAll = new List<string>();
            // 構造タイプ
            List<int> StructureTypeAll = new List<int>();
            // 断面角度
            List<double> RotationAll = new List<double>();

            List<string> PositionAll = new List<string>();
            List<string> GUIDAll = new List<string>();

            // 柱
            if (structureType == 0 && stb.Members.Columns.Count > 0)
            {
                var Get_Member = stb.Members.Columns;

                // The loop reads line[i] for member i, so the converted lines must come back one
                // per member in member order.
                var line = RhinoConvert.ToLine(Get_nodes, Get_Member);
                for (int i = 0; i < Get_Member.Count; i++)
                {
                    var dataTreeindex = new Grasshopper.Kernel.Data.GH_Path(i);
                    var item = Get_Member[i];

                    LineAll.Add(line[i]);
                    ElementNameAll.Add(item.Name);
                    StructureTypeAll.Add(structureType);
                    RotationAll.Add(item.Rotate);
                    PositionAll.Add("CENTER");
                    GUIDAll.Add(item.GUID);

                    string matName = "";
                    if (item.KindStructure == KindStructure.S)
                    {
                        // Steel columns take the first Strength entry of their section and RC
                        // columns take the concrete strength. Any other kind keeps an empty name.
                        // The ID is expected to match a section, because indexing an empty match
                        // list throws.
                        matName = Get_SteelColumn.Where(x => x.ID == item.IDSection).ToList()[0].Strength[0];
                    }
                    else if (item.KindStructure == KindStructure.RC)
                    {
                        matName = Get_RCColumn.Where(x => x.ID == item.IDSection).ToList()[0].StrengthConcrete;
                    }
                    MatNameAll.Add(matName);
                }
            }

            // 大梁
            if ((structureType == 1) && stb.Members.Girders.Count > 0)
            {
                // Girders and small beams are tagged TOP; columns and braces are tagged CENTER, as
                // the Position output states.
                var Get_Girder = stb.Members.Girders;

                var line = RhinoConvert.ToLine(Get_nodes, Get_Girder);
                for (int i = 0; i < Get_Girder.Count; i++)
                {
                    var dataTreeindex = new Grasshopper.Kernel.Data.GH_Path(i);
                    var item = Get_Girder[i];

                    LineAll.Add(line[i]);
                    ElementNameAll.Add(item.Name);
                    StructureTypeAll.Add(structureType);
                    RotationAll.Add(item.Rotate);
                    PositionAll.Add("TOP");
                    GUIDAll.Add(item.GUID);

                    string matName = "";
                    if (item.KindStructure == KindStructure.S)
                    {
                        // Unlike columns, a girder with no matching section gets the generic name
                        // STEEL or CONCRETE instead of failing.
                        var GetMatName = Get_SteelBeam.Where(x => x.ID == item.IDSection).ToList();

                        if (GetMatName.Count != 0)
                        {
                            matName = GetMatName[0].Strength[0];
                        }
                        else
                        {
                            // BCP柱など
                            matName = "STEEL";
                        }
                    }
                    else if (item.KindStructure == KindStructure.RC)
                    {
                        var GetMatName = Get_RCBeam.Where(x => x.ID == item.IDSection).ToList();

                        if (GetMatName.Count != 0)
                        {
                            matName = GetMatName[0].StrengthConcrete;
                        }
                        else
                        {
                            matName = "CONCRETE";
                        }
                    }
                    MatNameAll.Add(matName);
                }
            }

            // 小梁
            if (structureType == 3 && stb.Members.Beams.Count > 0)
            {
                var Get_Beam = stb.Members.Beams;

                var line = RhinoConvert.ToLine(Get_nodes, Get_Beam);
                for (int i = 0; i < Get_Beam.Count; i++)
                {
                    var dataTreeindex = new Grasshopper.Kernel.Data.GH_Path(i);
                    var item = Get_Beam[i];

                    LineAll.Add(line[i]);
                    ElementNameAll.Add(item.Name);
                    StructureTypeAll.Add(structureType);
                    RotationAll.Add(item.Rotate);
                    PositionAll.Add("TOP");
                    GUIDAll.Add(item.GUID);

                    string matName = "";
                    if (item.KindStructure == KindStructure.S)
                    {
                        // Small beams look up their sections without a fallback, so an unmatched
                        // section ID throws here.
                        var get =  Get_SteelBeam.Where(x => x.ID == item.IDSection).ToList()[0];
                        matName = get.Strength[0];
                    }
                    if (item.KindStructure == KindStructure.RC)
                    {
                        var get = Get_RCBeam.Where(x => x.ID == item.IDSection).ToList()[0];
                        matName = get.StrengthConcrete;
                    }
                    MatNameAll.Add(matName);
                }
            }

            // ブレース
            if ((structureType == 2 || structureType == 4) && stb.Members.Braces.Count > 0)
            {
                // Both brace types read the same Braces list. The section's Kind decides which
                // members survive the filter inside the loop.
                var Get_Member = stb.Members.Braces;

                var line = RhinoConvert.ToLine(Get_nodes, Get_Member);
                for (int i = 0; i < Get_Member.Count; i++)
                {
                    var dataTreeindex = new Grasshopper.Kernel.Data.GH_Path(i);
                    var item = Get_Member[i];

                    // Every brace needs a steel brace section. A brace whose kind does not match
                    // the request adds nothing to any list, so the lists stay aligned.
                    var brace = Get_SteelBrace.Where(x => x.ID == item.IDSection).ToList()[0];

                    // Type 2 keeps only vertical braces and type 4 keeps only horizontal
                    // braces, both drawn from the same Braces list.
                    if ((structureType == 2 && brace.Kind == StbImporter.Section.KindBrace.Vertical)
                        || (structureType == 4 && brace.Kind == StbImporter.Section.KindBrace.Horizontal))
                    {
                        // The requested type (2 or 4) is written back as the member's
                        // StructureType.
                        MatNameAll.Add(brace.Strength[0]);
                        StructureTypeAll.Add(structureType);

                        LineAll.Add(line[i]);
                        ElementNameAll.Add(item.Name);
                        RotationAll.Add(item.Rotate);
                        PositionAll.Add("CENTER");
                        GUIDAll.Add(item.GUID);
                    }
                }
            }

            // 基礎柱（構造タイプ）
            if (structureType == 100 && stb.Members.FoundationColumns.Count > 0)
            {
                var Get_Member = stb.Members.FoundationColumns;
                List<Line> PileLine = new List<Line>();

                // Model lengths are multiplied by this factor, so offsets and lengths come out in
                // the same units as the converted node points.
                double scaleFactor = Setting.ScaleFactor;

                // 基礎の杭ピッチ用の柱線
                for (int i = 0; i < Get_Member.Count; i++)
                {
                    var item = Get_Member[i];

                    // The foundation column's node must exist; ElementAt(0) throws on an empty
                    // match.
                    var node = Get_nodes.Where(x => x.ID == item.IDNode).ElementAt(0);
                    var pt = RhinoConvert.ToPoint3d(node, scaleFactor);
                    // The top end is the node point raised by OffsetZ and shifted sideways by
                    // OffsetFDX and OffsetFDY. The bottom end lies LengthFD straight below it. For
                    // example, with a factor of 0.001, an OffsetZ of -100 and a LengthFD of 800
                    // place the top 0.1 below the node and the bottom 0.8 below the top.
                    pt += new Vector3d(0, 0, item.OffsetZ * scaleFactor);
                    var ptSt = pt + new Vector3d(item.OffsetFDX * scaleFactor, item.OffsetFDY * scaleFactor, 0);
                    var ptEd = ptSt;
                    var ptEdDown = ptEd + new Vector3d(0, 0, -(item.LengthFD * scaleFactor));
                    // The line runs from the lower end up to the upper end.
                    var line = new Line(ptEdDown, ptSt);

                    PileLine.Add(line);
                }

                Get_RCColumn = stb.Sections.RCColumn.ToList();
                var Get_Column = stb.Members.Columns.ToList();
                for (int i = 0; i < Get_Member.Count; i++)
                {
                    var dataTreeindex = new Grasshopper.Kernel.Data.GH_Path(i);
                    var item = Get_Member[i];

                    // Foundation columns are named with an _FD suffix. They are reported as
                    // StructureType 0 (column), not 100.
                    LineAll.Add(PileLine[i]);
                    ElementNameAll.Add(item.Name + "_FD");

                    // Material comes from the RC column section referenced by IDSectionFD, which
                    // must exist.
                    var GetColty = Get_RCColumn.Where(x => x.ID == item.IDSectionFD).ToList();
                    string matName = GetColty[0].StrengthConcrete;
                    MatNameAll.Add(matName);
                    StructureTypeAll.Add(0);

                    PositionAll.Add("CENTER");
                    GUIDAll.Add(item.GUID);

                    // Requires a column with the same name that starts at the same node;
                    // ElementAt(0) throws when none exists.
                    var column = Get_Column.Where(x => x.Name == item.Name).Where(x => x.StartNodeID == item.IDNode).ElementAt(0);
                    RotationAll.Add(item.Rotate);
                }
            }

            // フーチング（構造タイプ）
            if (structureType == 101 && stb.Members.Footings.Count > 0)
            {
                var stbFootings = stb.Members.Footings;

                // Without a foundation section table, no footings are returned even when footing
                // members exist.
                if (stb.Sections.Foundations != null)
                {
                    // Every foundation section is cast to Rect, so any other section type in the
                    // table throws an InvalidCastException.
                    var Get_Rect = stb.Sections.Foundations.Select(x => (StbImporter.Section.Foundation.Rect)x).ToList();
                    for (int i = 0; i < stbFootings.Count; i++)
                    {
                        var line = new Grasshopper.Kernel.Types.GH_Line();
                        var name = new Grasshopper.Kernel.Types.GH_String(stbFootings[i].Name);
                        var strength = new Grasshopper.Kernel.Types.GH_String(Get_Rect.Where(x => x.ID == stbFootings[i].IDSection).ElementAt(0).StrengthConcrete);
                        var structureType_ = new Grasshopper.Kernel.Types.GH_Integer(0);
                        var angle = new Grasshopper.Kernel.Types.GH_Number(stbFootings[i].Rotate);

                        // The footing line comes from the footing, the nodes and its rectangular
                        // section, and is reported as StructureType 0 with CENTER position.
                        LineAll.Add(RhinoConvert.ToLine(Get_nodes, stbFootings[i], Get_Rect));
                        ElementNameAll.Add(stbFootings[i].Name);
                        MatNameAll.Add(Get_Rect.Where(x => x.ID == stbFootings[i].IDSection).ElementAt(0).StrengthConcrete);
                        StructureTypeAll.Add(0);
                        RotationAll.Add(stbFootings[i].Rotate);
                        PositionAll.Add("CENTER");
                        GUIDAll.Add(stbFootings[i].GUID);
                    }
                }
            }

            // The output order matches the registration order above, and all seven lists have the
            // same length.
            DA.SetDataList(0, LineAll);
            DA.SetDataList(1, ElementNameAll);
            DA.SetDataList(2, MatNameAll);
            DA.SetDataList(3, StructureTypeAll);
            DA.SetDataList(4, RotationAll);
            DA.SetDataList(5, PositionAll);
            DA.SetDataList(6, GUIDAll);
        }

        /// <summary>
        /// Represents the icon of the component.
        /// </summary>
        override protected Bitmap Icon
        {
            get
            {
                return Resources.stbBeam;
            }
        }

        /// <summary>
        /// コンポーネントのGUIDを取得
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                // This identifier ties saved Grasshopper definitions to this component and must
                // stay unchanged.
                return new Guid("b11b6cf0-cbf6-43d7-8ea6-6236b354d390");
            }
        }
    }
}
