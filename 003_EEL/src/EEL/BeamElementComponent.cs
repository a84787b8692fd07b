/*
 * Turns a list of member lines into beam-element models and steel-joint models for the Assemble
 * component. SolveInstance reads the 25 inputs by index and orders each line's ends by Z, then Y,
 * then X. When division values are given, it splits each line at those points and records a
 * 0.01-long joint segment at each split. Each resulting segment gets a rotation angle from the
 * Rotation input. With Co-Flag on, that angle also comes from a reference vector, point, curve or
 * surface, turned into the member's local axes by the matrix Make_t builds. Segments shorter than
 * 0.0001 are dropped before both lists are sent out as the two outputs.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using MATRIX;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using static EEL.AssembleComponent;
using Grasshopper;
using Matrix = MATRIX.Matrix;

namespace EEL
{
    /// <summary>
    /// Grasshopper component whose two outputs are meant for the Element and Joint inputs of the
    /// Assemble component, as its output descriptions state.
    /// </summary>
    public class BeamElementComponent : GH_Component
    {
        /// <summary>
        /// Passes name, nickname, description and the "EEL" tab and "Model" panel to GH_Component.
        /// </summary>
        public BeamElementComponent()
          : base("EEL Beam Element", "Beam Element",
              "構造モデル及び解析モデルの梁要素をLineから作成するコンポーネント" +
              "\nLine、ElementName、MaterialNameのインプットの入力は必須です。",
              "EEL", "Model")
        {
        }

        /// <summary>
        /// Adds a separator and five link items after the standard menu entries; each item opens a
        /// page through a WebsiteController handler.
        /// </summary>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // The base entries are appended first, so the EEL links appear below them.
            base.AppendMenuItems(menu);

            // Separator line.
            GH_DocumentObject.Menu_AppendSeparator(menu);

            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);

            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);

            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenBeamElementComponentHelpMenu_Onclick);

            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Section List Page", WebsiteController.OpenSectionListPageMenu_Onclick);

            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Material List Page", WebsiteController.OpenMaterialListPageMenu_Onclick);

            return true;
        }

        /// <summary>
        /// Registers 25 inputs whose indices are fixed. SolveInstance reads them by number and
        /// AddAutoGenerateInputs attaches helpers by number, so inserting or reordering a parameter
        /// means updating both places.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Index 0 is the only input left required and the only one read as a list of lines;
            // SolveInstance returns with no output when it has no data.
            pManager.AddLineParameter("Line", "Line", "部材線分 [m]\n※曲線(Curve)データは入力できません。", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementName", "ElementName", "SectionListと対応させる断面名称", GH_ParamAccess.item);
            pManager.AddTextParameter("MaterialName", "MaterialName", "MaterialListと対応させる材料名称", GH_ParamAccess.item);
            pManager.AddIntegerParameter("ElementType", "ElementType", "梁要素タイプの選択" +
                "\n一般梁要素, トラス要素, 引張専用要素, 圧縮専用要素から選択してください。" , GH_ParamAccess.item);
            pManager.AddIntegerParameter("StructureType", "Structure Type", "構造タイプ" +
                "\n※SectionListのStructureTypeが優先されるため入力は不要です。", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]", GH_ParamAccess.item);
            pManager.AddIntegerParameter("JointType", "JointType", "接合タイプ" +
                "\n固-固, ピン-固定, 固定-ピン, ピン-ピン, 直接入力から選択してください。" +
                "\n直接入力とした場合はJointStiffnessインプットに回転剛性を入力してください。",GH_ParamAccess.item);
            pManager.AddBooleanParameter("Co-Flag", "Co-Flag", "要素座標軸の自動整列機能を有効にするか" +
                "\n True:有効にする" +
                "\n False:有効にしない", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Ref-Type", "Ref-Type", "要素座標軸の自動整列に使用する参照タイプ" +
                "\nベクトル指定, 原点指定, カーブ指定, 曲面指定から選択してください。" +
                "\n対応するRef-〇インプットを必ず入力してください。", GH_ParamAccess.item);
            pManager.AddVectorParameter("Ref-Vector", "Ref-Vector","要素座標軸の自動整列機能で利用する参照ベクトル" +
                "\n Ref-Typeがベクトル指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddPointParameter("Ref-Point", "Ref-Point","要素座標軸の自動整列機能で利用する参照点" +
                "\n Ref-Typeが原点指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddCurveParameter("Ref-Curve", "Ref-Curve", "要素座標軸の自動整列機能で利用する参照曲線" +
                "\n Ref-Typeがカーブ指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddBrepParameter("Ref-Brep", "Ref-Brep", "要素座標軸の自動整列機能で利用する参照曲面" +
                "\n Ref-Typeが参照曲面指定の時に入力してください。", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "Color", "モデルの表示色", GH_ParamAccess.item);
            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置" +
                "\nCENTER       : 中心   , TOP:天端         , BOTTOM: 下端\nCENTER LEFT  : 左中心 , TOP LEFT:左天端  , BOTTOM LEFT: 左下端\nCENTER RIGHT : 右中心 , TOP RIGHT:右天端 , BOTTOM RIGHT: 右下端" ,
                GH_ParamAccess.item);
            pManager.AddTextParameter("Group", "Group", "グループ番号", GH_ParamAccess.item);
            pManager.AddTextParameter("UserText", "UserText", "ユーザーテキスト" +
                " ( 任意のテキストを入力することができます。 )", GH_ParamAccess.item);
            // IDs are matched by position to the segments produced after splitting, not to the
            // input lines.
            pManager.AddIntegerParameter("ID", "ID", "mgtファイル出力時の要素番号指定", GH_ParamAccess.list);
            // SolveInstance pads this list with zero vectors up to two entries; longer lists are
            // kept as given.
            pManager.AddVectorParameter("Offset", "Offset", "Positionで指定した断面配置から入力したVectorの分だけオフセットします。" +
                "\n Vectorの各成分が要素座標系の各軸に対応しています。" +
                "\n リスト入力による複数入力も可能です。", GH_ParamAccess.list);
            // SolveInstance pads this list with zeros up to four entries.
            pManager.AddNumberParameter("Finishing", "Finishing", "\tRC断面のフカシ寸法を設定します。"+"\nFinishingコンポーネントを接続してください。",
                GH_ParamAccess.list);
            pManager.AddBooleanParameter("DivideType", "DivideType", "要素分割の方法" +
                "\n True:パラメータ指定" +
                "\n False:長さ指定", GH_ParamAccess.item);
            // Read into lscList. A value splits the line only when its absolute value is below 1
            // in parameter mode, or below the unsplit line's length in length mode; other values
            // are skipped silently.
            pManager.AddNumberParameter("DivideLength", "DivideLength", "要素分割位置パラメータ" +
                "\n長さ指定の場合は長さ[m], パラメータ指定の場合は0以上1以下の値" +
                "\n長さ指定の時、正値:始点からの長さ　負値:終点からの長さ" +
                "\nパラメータ指定の時、正値:始点からの長さの割合　負値:終点からの長さの割合", GH_ParamAccess.list);
            pManager.AddBooleanParameter("BucklingType", "BucklingType", "座屈長さの指定方法" +
                "\n True:長さ指定" +
                "\n False:パラメータ指定", GH_ParamAccess.item);
            // Read into ldxList and padded with 1.0 up to two entries, so a missing value means
            // full segment length in parameter mode.
            pManager.AddNumberParameter("BucklingLength", "BucklingLength", "座屈長さのパラメータ" +
                "\n長さ指定の場合は長さ[m], パラメータ指定の場合は0以上1以下の値" +
                "\nインデックス0:要素座標系z軸方向の座屈長さ" +
                "\nインデックス1:要素座標系y軸方向の座屈長さ", GH_ParamAccess.list);
            // Read into ldyList and handed unchanged to every beam model.
            pManager.AddNumberParameter("JointStiffness", "JointStiffness", "回転剛性値 [kNm/rad]" +
                "\nJointTypeを直接入力とした場合に使用します。"+
                "\nJointStiffnessコンポーネントを接続してください。", GH_ParamAccess.list);

            // Every input after Line is optional; an unset input leaves the default assigned at
            // the top of SolveInstance.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
            pManager[11].Optional = true;
            pManager[12].Optional = true;
            pManager[13].Optional = true;
            pManager[14].Optional = true;
            pManager[15].Optional = true;
            pManager[16].Optional = true;
            pManager[17].Optional = true;
            pManager[18].Optional = true;
            pManager[19].Optional = true;
            pManager[20].Optional = true;
            pManager[21].Optional = true;
            pManager[22].Optional = true;
            pManager[23].Optional = true;
            pManager[24].Optional = true;
        }

        /// <summary>
        /// Output 0 carries an Assemble_Input holding the beam list, and output 1 an
        /// Assemble_JointInput holding the joint list; both are generic, so a consumer has to cast
        /// to those types.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Beam Element", "Element", "部材モデル情報" +
                "\nAssembleコンポーネントのElementインプットに接続してください。", GH_ParamAccess.item);
            pManager.AddGenericParameter("Joint Element", "Joint", "鉄骨継手モデル情報" +
                "\nAssembleコンポーネントのJointインプットに接続してください。\nSteel Joint Assembleコンポーネントで鉄骨継手を表示したい場合に接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// Hands input indices 3, 4, 6, 7, 8, 14, 20 and 22 to ComponentInputParamController, each
        /// with the helper kind to attach; these indices must stay in step with
        /// RegisterInputParams.
        /// </summary>
        void AddAutoGenerateInputs()
        {
            var ghdoc = Instances.ActiveCanvas.Document;
            var inputParamController = new ComponentInputParamController(ghdoc, Attributes, Params);
            inputParamController.AddParam(3, AutoGenerateInputParam.ElementTypeValueList);
            inputParamController.AddParam(4, AutoGenerateInputParam.StructureTypeValueList);
            inputParamController.AddParam(6, AutoGenerateInputParam.JointTypeValueList);
            inputParamController.AddParam(7, AutoGenerateInputParam.CoFlagBooleanToggle);
            inputParamController.AddParam(8, AutoGenerateInputParam.RefTypeValueList);
            inputParamController.AddParam(14, AutoGenerateInputParam.PositionValueListForBeamElement);
            inputParamController.AddParam(20, AutoGenerateInputParam.DivideTypeValueList);
            inputParamController.AddParam(22, AutoGenerateInputParam.BucklingLengthValueList);
        }

        /// <summary>
        /// Runs before each solution, so the helper inputs are requested every time the component
        /// recomputes, not only when it is placed.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        /// <summary>
        /// Works in four passes: split and reorder the input lines into segments, build one beam
        /// model per segment, build one joint model per joint segment, then drop both kinds when
        /// shorter than 0.0001.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int i;
            var beamList = new List<Assemble_BeamModel>();
            var jointList = new List<Assemble_JointModel>();
            var line_List = new List<Rhino.Geometry.Line>();
            Color newColor = new Color();
            newColor = Color.White;
            var lscList = new List<double>();
            var ldxList = new List<double>();
            var ldyList = new List<double>();
            double angle = 0.0;
            // One matrix per beam segment (TList) and one per joint segment (invTList), appended
            // in loop order so index i matches the segment being processed; they are filled only
            // when Co-Flag is on.
            var invTList = new List<Matrix>();
            var TList = new List<Matrix>();
            // A holds the reference direction in global coordinates and is reused across segments
            // and across both loops. When a closest-point search fails, A keeps the previous
            // segment's value, or zero for the first segment.
            Matrix A = new Matrix(3, 1);
            Matrix z = new Matrix(3, 1);
            Vector3d axis_new;
            string name = "";
            string matName = "";
            int type = 0;
            double rot = 0;
            int structType = 0;
            int jType = 0;
            bool coFlag = false;
            int refType = 0;
            Vector3d refVet = new Vector3d();
            Point3d refPt = new Point3d();
            Curve refCrv = new ArcCurve();
            Brep refBrep = new Brep();
            // CENTER is the placement used when the Position input is unset.
            string position = "CENTER";
            string group = string.Empty;
            string userText = "";
            var elementNumber = new List<int>();
            var offset = new List<Vector3d>();
            var Finishing = new List<double>();
            bool divType = false;
            bool bucType = false;
            if (!DA.GetDataList(0, line_List)) { return; }
            DA.GetData(1, ref name);
            DA.GetData(2, ref matName);
            DA.GetData(3, ref type);
            DA.GetData(4, ref structType);
            DA.GetData(5, ref rot);
            DA.GetData(6, ref jType);
            DA.GetData(7, ref coFlag);
            DA.GetData(8, ref refType);
            DA.GetData(9, ref refVet);
            DA.GetData(10, ref refPt);
            DA.GetData(11, ref refCrv);
            DA.GetData(12, ref refBrep);
            DA.GetData(13, ref newColor);
            DA.GetData(14, ref position);
            DA.GetData(15, ref group);
            DA.GetData(16, ref userText);
            DA.GetDataList(17, elementNumber);
            DA.GetDataList(18, offset);
            DA.GetDataList(19, Finishing);
            DA.GetData(20, ref divType);
            DA.GetDataList(21, lscList);
            DA.GetData(22, ref bucType);
            DA.GetDataList(23, ldxList);
            DA.GetDataList(24, ldyList);

            // num starts as the input line count and is later reset to the segment count.
            int num = line_List.Count;
            int[] SortIndex;
            var lineListCopy = new List<Rhino.Geometry.Line>();
            var lineListSegment = new List<Rhino.Geometry.Line>();
            // Holds one joint code per segment, in the same order as the segments collected in
            // lineListCopy, so later code can index both lists with the same i.
            var outputStorySegmentList = new List<int>();

            // When offsetCount is two or more the loop bound is zero or negative and nothing is
            // added.
            int offsetCount = offset.Count;
            for (i = 0; i < (2 - offsetCount); i++)
            {
                offset.Add(new Vector3d());
            }

            int FinishingCount = Finishing.Count;
            for (i = 0; i < (4 - FinishingCount); i++)
            {
                Finishing.Add(0);
            }

            // ldxCount is taken before padding, because the buckling step later treats "no input"
            // differently from an explicit 1.0.
            int ldxCount = ldxList.Count;
            for (i = 0; i < (2 - ldxCount); i++)
            {
                ldxList.Add(1.0);
            }

            // 始終点座標の修正
            for (int numBeam = 0; numBeam < num; numBeam++)
            {
                // Each input line is handled on its own. Its segments are appended to lineListCopy
                // and exactly one code per segment to outputStorySegmentList, which keeps the two
                // lists aligned.
                var pt_new = new List<Point3d>();
                var line_New = new List<Rhino.Geometry.Line>();
                var line_New1 = new List<Rhino.Geometry.Line>();
                var line_List_seg = new List<Point3d>();
                var pt_order = new List<Point3d>();
                var pt_1 = line_List[numBeam].From;
                var pt_2 = line_List[numBeam].To;
                line_List_seg.Add(pt_1);
                line_List_seg.Add(pt_2);
                // The lowest end becomes the start: ends (0,0,3) and (0,0,0) give start (0,0,0),
                // and at equal heights the smaller Y comes first.
                List<Point3d> sortedList = line_List_seg.OrderBy(p => p.Z).ThenBy(p => p.Y).ThenBy(p => p.X).ToList();
                var start_Pt = sortedList[0];
                var end_Pt = sortedList[1];

                var original_segment = new Rhino.Geometry.Line(start_Pt, end_Pt);

                // Without division values, the whole reordered line is one segment that carries
                // the JointType unchanged.
                if (lscList.Count == 0)
                {
                    line_New1.Add(original_segment);
                    outputStorySegmentList.Add(jType);
                }

                else
                {
                    for (int i_pt = 0; i_pt < lscList.Count; i_pt++)
                    {
                        bool c_Hit = false;

                        // The range test uses the length of the input line as given, which equals
                        // the reordered line's length.
                        if (divType)
                        {
                            if (Math.Abs(lscList[i_pt]) < 1.0)
                            {
                                c_Hit = true;
                            }
                        }
                        else
                        {
                            if (Math.Abs(lscList[i_pt]) < line_List[numBeam].Length)
                            {
                                c_Hit = true;
                            }
                        }

                        if (c_Hit == true)
                        {
                            var temp_New = new Vector3d(end_Pt - start_Pt);

                            temp_New.Unitize();

                            Point3d newPt = new Point3d();
                            Point3d extendNewPt = new Point3d();
                            var extendVector = new Vector3d(temp_New);

                            // A positive value is measured from the start, and its joint segment
                            // runs 0.01 toward the end. A zero or negative value is measured from
                            // the end, and its joint segment runs 0.01 back toward the start.
                            if (lscList[i_pt] > 0.0)
                            {
                                extendVector *= 0.01;
                                newPt = new Point3d(start_Pt);
                            }

                            else
                            {
                                extendVector *= -0.01;
                                newPt = new Point3d(end_Pt);
                            }

                            // Scales the unit direction by the signed distance, so a negative
                            // value moves back from the end. Example: length 6 in length mode,
                            // value -2 gives a point 4 from the start and a joint segment between
                            // 3.99 and 4.00; value 2 gives 2.00 to 2.01. In parameter mode, 0.25
                            // on a length of 8 gives a point 2 from the start.
                            if (divType)
                            {
                                temp_New *= lscList[i_pt] * line_List[numBeam].Length;
                            }
                            else
                            {
                                temp_New *= lscList[i_pt];
                            }

                            newPt.Transform(Transform.Translation(temp_New));

                            pt_new.Add(newPt);

                            extendNewPt = new Point3d(newPt);
                            extendNewPt.Transform(Transform.Translation(extendVector));

                            line_New.Add(new Rhino.Geometry.Line(newPt, extendNewPt));
                        }
                    }
                    // Both ends join the division points so that sorting puts them first and last.
                    pt_new.Add(start_Pt);
                    pt_new.Add(end_Pt);

                    var original_Curve = new LineCurve(original_segment);

                    // Division points and both ends are ordered by their parameter on the member
                    // line (lowest end first), so the segments chain end to end without gaps.
                    SortIndex = SortPtsAlongCurve(pt_new, original_Curve);

                    // A point exactly equal to the one before it is kept once, so a division point
                    // landing on an end, or two equal values, add no zero-length segment.
                    pt_order.Add(pt_new[SortIndex[0]]);
                    for (int n = 1; n < pt_new.Count; n++)
                    {
                        if (pt_new[SortIndex[n - 1]] != pt_new[SortIndex[n]])
                        {
                            pt_order.Add(pt_new[SortIndex[n]]);
                        }
                    }
                    // n ordered points give n-1 segments chained end to end.
                    for (int n = 0; n < pt_order.Count - 1; n++)
                    {
                        line_New1.Add(new Rhino.Geometry.Line(pt_order[n], pt_order[n + 1]));
                    }

                    // Joint segments from all input lines go into one shared list; they are
                    // neither split nor reordered.
                    lineListSegment.AddRange(line_New);

                    // Two points left means no split took effect, so the single segment keeps the
                    // JointType.
                    if (pt_order.Count == 2)
                    {
                        outputStorySegmentList.Add(jType);
                    }
                    else if (pt_order.Count > 2)
                    {
                        // With a split, the first segment gets a code from the JointType's start
                        // side, each interior segment 0, and the last segment a code from its end
                        // side. Example: JointType 3 with two division points gives four points,
                        // three segments and codes 1, 0, 2; JointType 4 gives 5, 0, 6.
                        if (jType == 0 || jType == 2)
                        {
                            outputStorySegmentList.Add(0);
                        }
                        else if (jType == 1 || jType == 3)
                        {
                            outputStorySegmentList.Add(1);
                        }
                        else if(jType == 4)
                        {
                            outputStorySegmentList.Add(5);
                        }
                        // pt_order.Count - 3 is the segment count minus the first and last
                        // segments.
                        for (int n = 0; n < pt_order.Count - 3; n++)
                        {
                            outputStorySegmentList.Add(0);
                        }
                        if (jType == 0 || jType == 1)
                        {
                            outputStorySegmentList.Add(0);
                        }
                        else if (jType == 2 || jType == 3)
                        {
                            outputStorySegmentList.Add(2);
                        }
                        else if (jType == 4)
                        {
                            outputStorySegmentList.Add(6);
                        }
                        
                    }
                }

                lineListCopy.AddRange(line_New1);

            }
            // From here on line_List holds the split segments, and i indexes segments in
            // line_List, outputStorySegmentList and TList alike.
            line_List = new List<Rhino.Geometry.Line>(lineListCopy);
            num = line_List.Count;
            int num1 = 5; // 小数点以下の丸め桁数　材料座標へ入れる時などに応じて変更

            var point = new Rhino.Geometry.Point3d();
            var vec = new Rhino.Geometry.Vector3d();
            // 構造モデル input
            for (i = 0; i < num; i++)
            {
                // Beam pass: builds one Assemble_BeamModel per segment.
                var pt_list = new List<Point3d>();
                var start_pt = line_List[i].From;
                var end_pt = line_List[i].To;
                double jparam;
                double cparam;
                double sparam;

                // The midpoint comes from the unrounded ends and is the point measured against the
                // reference point, curve or surface.
                point = (start_pt + end_pt) / 2;

                // 要素座標への回転角度を決定

                pt_list.Add(new Point3d(Math.Round(start_pt.X, num1), Math.Round(start_pt.Y, num1), Math.Round(start_pt.Z, num1)));
                // The local axes are derived from ends rounded to num1 decimals, not from the raw
                // coordinates.
                pt_list.Add(new Point3d(Math.Round(end_pt.X, num1), Math.Round(end_pt.Y, num1), Math.Round(end_pt.Z, num1)));
                bool add;

                // vec, global Z, serves both as the reference for the rotation angle and as the
                // vector stored in the model.
                vec = new Vector3d(0, 0, 1);

                // 各相対座標軸の計算
                Line l_Axis_temp = new Rhino.Geometry.Line(pt_list[0], pt_list[1]);
                // -1 marks a segment with no ID. IDs are taken by segment index, so after
                // splitting the first IDs go to the first input line's segments.
                int elementNumberIndex = -1;
                if (elementNumber.Count != 0)
                {
                    if (i < elementNumber.Count)
                    {
                        elementNumberIndex = elementNumber[i];
                    }
                }

                if (coFlag)
                {
                    // Computes the direction components, the length, the horizontal length, and
                    // the cosine and sine of the member's elevation. For a zero-length segment
                    // these ratios are not finite; such segments are removed by the length filter
                    // at the end.
                    double l_Axisx = l_Axis_temp.ToX - l_Axis_temp.FromX;
                    double l_Axisy = l_Axis_temp.ToY - l_Axis_temp.FromY;
                    double l_Axisz = l_Axis_temp.ToZ - l_Axis_temp.FromZ;
                    double l_Axis = l_Axisx * l_Axisx + l_Axisy * l_Axisy + l_Axisz * l_Axisz;
                    double l2 = Math.Sqrt(l_Axis);
                    double l_Axisxy = l_Axisx * l_Axisx + l_Axisy * l_Axisy;
                    double l2xy = Math.Sqrt(l_Axisxy);
                    double csiparam = l2xy / l2;
                    double snparam = l_Axisz / l2;

                    // Appends this segment's global-to-local matrix, so TList[i] below is the one
                    // just built.
                    Make_t(l_Axisx, l_Axisy, l_Axisz, l2, l2xy, csiparam, snparam, i, ref TList);

                    // Reference by Ref-Type: 0 takes the vector as given without unitizing; 1 the
                    // unit vector from the midpoint to the point; 2 the unit tangent of the curve
                    // at the closest point; 3 the unit normal of the Brep's first face at the
                    // closest point.
                    if (refType == 0)
                    {
                        A[0, 0] = refVet.X;
                        A[1, 0] = refVet.Y;
                        A[2, 0] = refVet.Z;
                    }

                    else if (refType == 1)
                    {
                        axis_new = new Vector3d(refPt - point);
                        axis_new.Unitize();
                        A[0, 0] = axis_new.X;
                        A[1, 0] = axis_new.Y;
                        A[2, 0] = axis_new.Z;
                    }

                    else if (refType == 2)
                    {
                        add = refCrv.ClosestPoint(point, out jparam);
                        if (add == true)
                        {
                            axis_new = refCrv.TangentAt(jparam);
                            axis_new.Unitize();
                            A[0, 0] = axis_new.X;
                            A[1, 0] = axis_new.Y;
                            A[2, 0] = axis_new.Z;
                        }
                    }

                    else if (refType == 3)
                    {
                        // Only Faces[0] is searched; any other faces of the Brep are ignored.
                        var bFace = refBrep.Faces[0];
                        add = bFace.ClosestPoint(point, out cparam, out sparam);
                        if (add == true)
                        {
                            axis_new = bFace.NormalAt(cparam, sparam);
                            axis_new.Unitize();
                            A[0, 0] = axis_new.X;
                            A[1, 0] = axis_new.Y;
                            A[2, 0] = axis_new.Z;
                        }
                    }

                    // Expresses the reference in local axes; dropping the x part leaves its
                    // projection on the section plane, measured from local z. Example: for a
                    // member along global X the matrix is the identity. Reference (0,1,0) gives 90
                    // degrees, then -90 by the sign rule; reference (0,0,1) gives 0.
                    z = TList[i] * A;
                    var rAxis = new Vector3d(0, z[1, 0], z[2, 0]);
                    double angle_temp = Vector3d.VectorAngle(vec, rAxis) * 180.0 / Math.PI;

                    angle = angle_temp;
                    if (angle > 180.0)
                    {
                        angle = 360.0 - angle_temp;
                    }

                    // The sign depends only on the local y component. The angle is negated when
                    // that component is zero or positive and kept when it is negative, on both
                    // sides of the x test.
                    if (l_Axisx >= 0.0)
                    {
                        if (z[1, 0] >= 0.0)
                        {
                            angle *= -1.0;
                        }
                        else if (z[1, 0] < 0)
                        {
                            angle *= 1.0;
                        }
                    }

                    else
                    {
                        if (z[1, 0] >= 0.0)
                        {
                            angle *= -1.0;
                        }
                        else if (z[1, 0] < 0)
                        {
                            angle *= 1.0;
                        }
                    }

                    // The Rotation input is added on top of the aligned angle.
                    angle += rot;

                    // Vertical members, within 0.001 horizontally, get 90 extra degrees; the same
                    // threshold picks the vertical branch in Make_t.
                    double control_par = 0.001;
                    if (Math.Abs(l_Axisx) < control_par && Math.Abs(l_Axisy) < control_par)
                    {
                        angle += 90.0;
                    }
                }
                else
                {
                    // Without Co-Flag, the angle is the Rotation input as given.
                    angle = rot;
                }

                var offsetVeclist = new List<double>();
                // Builds the two buckling lengths, for local z and y. Length mode uses the values
                // as given, or the segment length for both when none were input. Parameter mode
                // multiplies each value by the segment length. Example: a 4-long segment in
                // parameter mode with input [0.5] gets [2.0, 4.0], the second value having been
                // padded to 1.0.
                for (int j = 0; j < 2; j++)
                {
                    if (bucType)
                    {
                        if (ldxCount == 0)
                        {
                            offsetVeclist.Add(line_List[i].Length);
                        }
                        else
                        {
                            offsetVeclist.Add(ldxList[j]);
                        }
                    }
                    else
                    {
                        offsetVeclist.Add(ldxList[j] * l_Axis_temp.Length);
                    }
                }
                // The segment's own code from outputStorySegmentList is passed in place of the raw
                // JointType.
                beamList.Add(new Assemble_BeamModel(line_List[i], vec, line_List[i].Length, angle, type, structType,
                    matName, outputStorySegmentList[i], name, newColor, position, group,
                    userText, ldyList, offset, Finishing, offsetVeclist, elementNumberIndex));
            }

            // 鉄骨継手
            for (i = 0; i < lineListSegment.Count; i++)
            {
                // Joint pass: repeats the angle logic for each joint segment, using invTList so
                // its index matches lineListSegment. Joint models take the raw JointType and
                // receive no ID, offset, finishing or buckling data.
                var pt_list = new List<Point3d>();
                var start_pt = lineListSegment[i].From;
                var end_pt = lineListSegment[i].To;
                double jparam;
                double cparam;
                double sparam;

                point = (start_pt + end_pt) / 2;

                // Rounds to five decimals, matching num1 in the beam pass.
                pt_list.Add(new Point3d(Math.Round(start_pt.X, 5), Math.Round(start_pt.Y, 5), Math.Round(start_pt.Z, 5)));
                pt_list.Add(new Point3d(Math.Round(end_pt.X, 5), Math.Round(end_pt.Y, 5), Math.Round(end_pt.Z, 5)));
                bool add;

                vec = new Vector3d(0, 0, 1);

                // 各相対座標軸の計算
                Line l_Axis_temp = new Rhino.Geometry.Line(pt_list[0], pt_list[1]);

                if (coFlag)
                {
                    double l_Axisx = l_Axis_temp.ToX - l_Axis_temp.FromX;
                    double l_Axisy = l_Axis_temp.ToY - l_Axis_temp.FromY;
                    double l_Axisz = l_Axis_temp.ToZ - l_Axis_temp.FromZ;
                    double l_Axis = l_Axisx * l_Axisx + l_Axisy * l_Axisy + l_Axisz * l_Axisz;
                    double l2 = Math.Sqrt(l_Axis);
                    double l_Axisxy = l_Axisx * l_Axisx + l_Axisy * l_Axisy;
                    double l2xy = Math.Sqrt(l_Axisxy);
                    double csiparam = l2xy / l2;
                    double snparam = l_Axisz / l2;

                    Make_t(l_Axisx, l_Axisy, l_Axisz, l2, l2xy, csiparam, snparam, i, ref invTList);

                    if (refType == 0)
                    {
                        A[0, 0] = refVet.X;
                        A[1, 0] = refVet.Y;
                        A[2, 0] = refVet.Z;
                    }
                    else if (refType == 1)
                    {
                        axis_new = new Vector3d(refPt - point);
                        axis_new.Unitize();
                        A[0, 0] = axis_new.X;
                        A[1, 0] = axis_new.Y;
                        A[2, 0] = axis_new.Z;
                    }
                    else if (refType == 2)
                    {
                        add = refCrv.ClosestPoint(point, out jparam);
                        if (add == true)
                        {
                            axis_new = refCrv.TangentAt(jparam);
                            axis_new.Unitize();
                            A[0, 0] = axis_new.X;
                            A[1, 0] = axis_new.Y;
                            A[2, 0] = axis_new.Z;
                        }
                    }
                    else if (refType == 3)
                    {
                        var bFace = refBrep.Faces[0];
                        add = bFace.ClosestPoint(point, out cparam, out sparam);
                        if (add == true)
                        {
                            axis_new = bFace.NormalAt(cparam, sparam);
                            axis_new.Unitize();
                            A[0, 0] = axis_new.X;
                            A[1, 0] = axis_new.Y;
                            A[2, 0] = axis_new.Z;
                        }
                    }

                    z = invTList[i] * A;
                    var rAxis = new Vector3d(0, z[1, 0], z[2, 0]);
                    double angle_temp = Vector3d.VectorAngle(vec, rAxis) * 180.0 / Math.PI;

                    angle = angle_temp;
                    if (angle > 180.0)
                    {
                        angle = 180.0 - angle_temp;
                    }

                    if (l_Axisx >= 0.0)
                    {
                        if (z[1, 0] >= 0.0)
                        {
                            angle *= -1.0;
                        }
                        else if (z[1, 0] < 0)
                        {
                            angle *= 1.0;
                        }
                    }
                    else
                    {
                        if (z[1, 0] >= 0.0)
                        {
                            angle *= -1.0;
                        }
                        else if (z[1, 0] < 0)
                        {
                            angle *= 1.0;
                        }
                    }

                    angle += rot;
                    double control_par = 0.001;
                    if (Math.Abs(l_Axisx) < control_par && Math.Abs(l_Axisy) < control_par)
                    {
                        angle += 90.0;
                    }
                }
                else
                {
                    angle = rot;
                }
                // Every joint model gets the input JointType, whatever the codes given to the
                // neighbouring beam segments.
                jointList.Add(new Assemble_JointModel(lineListSegment[i], vec, lineListSegment[i].Length, angle, type, structType,
                    matName, jType, name, newColor, position, group, userText));
            }

            // Removes models whose line is shorter than 0.0001; stepping i back after RemoveAt
            // rechecks the item that moved into the freed slot.
            for (i = 0; i < beamList.Count; i++)
            {
                if (beamList[i].ln.Length < 0.0001)
                {
                    beamList.RemoveAt(i);
                    i--;
                }
            }

            for (i = 0; i < jointList.Count; i++)
            {
                if (jointList[i].ln.Length < 0.0001)
                {
                    jointList.RemoveAt(i);
                    i--;
                }
            }

            // The lists are wrapped in the Assemble input types read by the Assemble component.
            var sendData = new Assemble_Input();
            sendData.Beams = beamList;
            var sendJoint = new Assemble_JointInput();
            sendJoint.Joints = jointList;
            DA.SetData(0, sendData);
            DA.SetData(1, sendJoint);
        }

        /// <summary>
        /// Returns the order of the points along the curve and leaves pts unchanged. Each point's
        /// closest-point parameter is paired with its index, and Array.Sort reorders the indices by
        /// parameter. Example: parameters 0.5, 0, 1 for points 0, 1, 2 give indices 1, 0, 2.
        /// Array.Sort is not stable, so tied parameters come out in no fixed order.
        /// </summary>
        public int[] SortPtsAlongCurve(List<Point3d> pts, Curve crv)
        {
            var count = pts.Count;
            var indices = new int[count];
            var parameters = new double[count];
            for (var i = 0; i < count; i++)
            {
                double t;
                crv.ClosestPoint(pts[i], out t);
                indices[i] = i;
                parameters[i] = t;
            }

            Array.Sort(parameters, indices);
            return indices;
        }

        /// <summary>
        /// Appends to T a 3x3 matrix whose rows are the member's local x, y and z axes in global
        /// coordinates, so multiplying it by a global vector gives that vector's local components.
        /// Local x runs along the member and local y is horizontal, (-dy, dx, 0) over the
        /// horizontal length l2. Local z is x cross y, tilted by the elevation whose cosine is c
        /// and sine is s.
        /// </summary>
        private void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, ref List<Matrix> T)
        {
            // Local axis of x',y',z'
            double z1;
            Matrix TFition = new Matrix(3, 3);

            z1 = dz / l1;

            // 要素座標系の向きを決めるものであり、描画には影響しない
            double threshold = 0.001;
            // For a vertical member l2 is near zero, so fixed axes are used. Local x is plus or
            // minus global Z by the sign of z1, local y is plus or minus global X, and local z is
            // global Y; both signs give a right-handed set.
            if (Math.Abs(dx) < threshold && Math.Abs(dy) < threshold)
            {
                TFition[0, 0] = 0;
                TFition[0, 1] = 0;
                TFition[0, 2] = z1;

                TFition[1, 0] = z1;
                TFition[1, 1] = 0;
                TFition[1, 2] = 0;

                TFition[2, 0] = 0;
                TFition[2, 1] = 1;
                TFition[2, 2] = 0;
            }

            else
            {
                TFition[0, 0] = dx / l1;
                TFition[0, 1] = dy / l1;
                TFition[0, 2] = dz / l1;

                TFition[1, 0] = -dy / l2;
                TFition[1, 1] = dx / l2;
                TFition[1, 2] = 0;

                // This row equals row 0 cross row 1, with s = dz/l1 and c = l2/l1 as passed from
                // SolveInstance.
                TFition[2, 0] = -dx * s / l2; ;
                TFition[2, 1] = -dy * s / l2;
                TFition[2, 2] = c;
            }

            // Callers index T by segment, which works because each call appends exactly one matrix
            // in segment order.
            T.Add(TFition);
        }

        /// <summary>
        /// Places the component in the primary section of its panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.Beam1;
            }
        }

        /// <summary>
        /// Grasshopper identifies this component by the GUID in saved files, so changing it breaks
        /// existing definitions that use the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{5EB10E7D-0E8E-40B7-80B7-18AFD7C6F354}"); }
        }
    }
}
