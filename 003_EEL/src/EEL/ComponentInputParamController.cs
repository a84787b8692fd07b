/*
 * Fills unconnected inputs of a Grasshopper component with ready-made sources. Each source is a
 * value list or a boolean toggle; it is placed to the left of the target input, added to the
 * document and wired in. AddParam picks one builder per AutoGenerateInputParam value, and
 * AddConstraints fills a run of inputs with constraint toggles that start as true. Every builder
 * first checks that the input has no source, so repeated calls never stack a second source on a
 * wired input. All builders share one order: refresh the host layout, build the object, create and
 * lay out its attributes, derive the pivot from the input grip and the new output grip, expire the
 * layout, add to the document, add as source, then collect data.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace EEL
{

    /// <summary>
    /// 自動生成したコンポーネントを制御するクラス
    /// </summary>

    public class ComponentInputParamController
    {
        /// <summary>
        /// GHのドキュメント
        /// </summary>

        GH_Document _ghDocument;

        /// <summary>
        /// コンポーネントの属性
        /// </summary>

        IGH_Attributes _attributes;

        /// <summary>
        /// コンポーネントの入力パラメータ、出力パラメータ
        /// </summary>
        
        GH_ComponentParamServer _params;

        /// <summary>
        /// コンストラクタ
        /// </summary>

        public ComponentInputParamController
        (
            GH_Document ghDocument
            , IGH_Attributes attribute
            , GH_ComponentParamServer param
        )
        {
            // Keeps the document that receives every new object. Every builder reads grips,
            // sources and data through the stored parameter server.
            _ghDocument = ghDocument;
            // Every builder calls PerformLayout on these host attributes before reading an input
            // grip. The grip positions then match where the component is currently drawn.
            _attributes = attribute;
            // Every builder indexes the Input list of this server by the caller's index, and sets
            // the new source's pivot from that input's grip.
            _params = param;

        }

        /// <summary>
        /// 接続されていない入力パラメータがあった時、値が true のブーリアントグルを
        /// 作成し、有効な状態にして接続するメソッド
        /// </summary>
        
        public void AddConstraints
        (
            int startInputParamIndex
        )
        {
            // Six names: X, Y, Z translation, then X, Y, Z rotation. Input i takes the name at i -
            // 1, so input 1 is labelled with X translation and input 6 with Z rotation.
            List<string> constraints = new List<string>(6) { "X軸方向並進拘束", "Y軸方向並進拘束", "Z軸方向並進拘束", "X軸回り回転拘束", "Y軸回り回転拘束", "Z軸回り回転拘束" };
            // The upper bound is inclusive. With startInputParamIndex 4 the loop visits inputs 4,
            // 5 and 6 and labels them with the X, Y and Z rotation names.
            for (int i = startInputParamIndex; i <= 6; i++)
            {
                // An input that already has a wire is skipped. User connections stay as they are,
                // and calling this again adds no second toggle.
                if (_params.Input[i].SourceCount == 0)
                {
                    // Refreshes the host component's layout inside the loop, so the grip read for
                    // this input reflects the current canvas position.
                    _attributes.PerformLayout();

                    //ブーリアントグルの生成
                    
                    GH_BooleanToggle restraint = new GH_BooleanToggle();
                    // The nickname shown on the canvas tells the six toggles apart. It comes from
                    // the constraint list shifted by one, as traced above.
                    restraint.NickName = constraints[i - 1];
                    // Starts as true, so every constraint added here is active until the user
                    // switches it off.
                    restraint.Value = true;
                    
                    // Attributes must exist before the Attributes property is used. The
                    // PerformLayout that follows gives the toggle its bounds and an output grip to
                    // measure from.
                    restraint.CreateAttributes();
                    restraint.Attributes.PerformLayout();
                    // Places the toggle so its output grip sits level with the input grip and 30
                    // units to its left. The numbers are traced in
                    // GetAutoGenerateInputComponentPivot.
                    restraint.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[i].Attributes.InputGrip, restraint.Attributes.OutputGrip);
                    // Marks the layout as stale so bounds and grips are recomputed from the new
                    // pivot on the next layout pass.
                    restraint.Attributes.ExpireLayout();

                    // Adds the toggle to the document, passing int.MaxValue as the index, before
                    // it is wired as a source.
                    _ghDocument.AddObject(restraint, false, int.MaxValue);
                    // Wiring the toggle raises the input's SourceCount above zero, which is what
                    // makes later passes skip this input.
                    _params.Input[i].AddSource(restraint);
                    // Pulls the toggle's current value into the input right away, so the component
                    // has data for it in this pass.
                    _params.Input[i].CollectData();

                }

            }

        }
        
        /// <summary>
        /// 自動生成したコンポーネントを制御するメソッド
        /// </summary>
        
        public void AddParam
        (
            int inputParamIndex
            , AutoGenerateInputParam paramType
        )
        {
            //② Grasshopperコンポーネントのインスタンスを生成して、パラメータの位置座標を与える
            
            switch (paramType)
            {
                // Each enum value maps to one builder. A value without a case adds nothing, and
                // each builder itself returns without changes when the input already has a source.
                case AutoGenerateInputParam.ElementTypeValueList:
                    AddElementTypeValueList(inputParamIndex);
                    break;

                // Structure type list: six members with numeric values 0 to 5.
                case AutoGenerateInputParam.StructureTypeValueList:
                    AddStructureTypeValueList(inputParamIndex);
                    break;

                // Joint type list: five end-fixity options with numeric values 0 to 4.
                case AutoGenerateInputParam.JointTypeValueList:
                    AddJonitTypeTypeValueList(inputParamIndex);
                    break;

                // This input takes a boolean toggle rather than a list. It starts as false, so
                // automatic alignment of element axes stays off until enabled.
                case AutoGenerateInputParam.CoFlagBooleanToggle:
                    AddCoFlagBooleanToggle(inputParamIndex);
                    break;

                // Reference type list: four entries with numeric values 0 to 3.
                case AutoGenerateInputParam.RefTypeValueList:
                    AddRefTypeValueList(inputParamIndex);
                    break;

                // Section placement list for beam elements: nine text values, from CENTER through
                // BOTTOM RIGHT.
                case AutoGenerateInputParam.PositionValueListForBeamElement:
                    AddPositionValueListForBeamElement(inputParamIndex);
                    break;

                case AutoGenerateInputParam.PositionValueListForJointElement:
                    AddPositionValueListForBeamElement(inputParamIndex);
                    break;

                // Element division list whose two entries emit the booleans False and True.
                case AutoGenerateInputParam.DivideTypeValueList:
                    AddDivideTypeValueList(inputParamIndex);
                    break;

                // Buckling length list whose two entries also emit booleans. Here the length entry
                // carries True.
                case AutoGenerateInputParam.BucklingLengthValueList:
                    AddBucklingTypeValueList(inputParamIndex);
                    break;

                // Material list: the display labels differ from the emitted text STEEL, CONC and
                // USER.
                case AutoGenerateInputParam.MaterialTypeValueList:
                    AddMaterialTypeValueList(inputParamIndex);
                    break;

                // Steel grade list of ten entries, each emitting its own grade name as text.
                case AutoGenerateInputParam.SteelStandardNameValueList:
                    AddSteelStandardNameValueList(inputParamIndex);
                    break;

                // Concrete strength list of fifteen grades, Fc18 to Fc60.
                case AutoGenerateInputParam.ConcreteStrengthValueList:
                    AddConcreteStrengthTypeValueList(inputParamIndex);
                    break;

                // Plate element list: four options with numeric values 0 to 3.
                case AutoGenerateInputParam.MeshElementTypeValueList:
                    AddMeshElementTypeValueList(inputParamIndex);
                    break;

                // Section shape list of sixteen codes, each emitted as text.
                case AutoGenerateInputParam.SectionTypeValueList:
                    AddSectionTypeValueList(inputParamIndex);
                    break;

                // Spring element list: three options with numeric values 0 to 2.
                case AutoGenerateInputParam.SpringElementTypeValueList:
                    AddSpringElementTypeValueList(inputParamIndex);
                    break;

                // Wall and slab placement list: CENTER, LEFT and RIGHT as text.
                case AutoGenerateInputParam.WallSlabPositionValueList:
                    AddWallSlabPositionValueList(inputParamIndex);
                    break;

                // Wall and slab type list: two options, 0 and 1.
                case AutoGenerateInputParam.WallSlabTypeValueList:
                    AddWallSlabTypeValueList(inputParamIndex);
                    break;

                // Load case list: nine case names emitted as text.
                case AutoGenerateInputParam.LoadCaseValueList:
                    AddLoadCaseValueList(inputParamIndex);
                    break;

                // Load direction list: local X, Y, Z map to 0–2 and global X, Y, Z map to 3–5.
                case AutoGenerateInputParam.LoadDirectionValueList:
                    AddLoadDirectionValueList(inputParamIndex);
                    break;

                // Floor load distribution list: both directions, then long side and short side, as
                // 0 to 2.
                case AutoGenerateInputParam.FloorLoadDistributionTypeValueList:
                    AddFloorLoadDistributionTypeValueList(inputParamIndex);
                    break;
                // Secondary beam direction list: short side 0, long side 1.
                case AutoGenerateInputParam.BeamArrangementTypeValueList:
                    AddBeamArrangementTypeValueList(inputParamIndex);
                    break;
                
                // Joint assignment list: 0 applies the joint to all segments after division, 1
                // only to the ends of the original line.
                case AutoGenerateInputParam.JointTypeAssignmentTypeValueList:
                    AddJointTypeAssignmentTypeValueList(inputParamIndex);
                    break;
                
                // Section type list for section definition: seven shapes ending with Polygon,
                // valued 0 to 6.
                case AutoGenerateInputParam.SectionTypeValueListForSectonDefinition:
                    AddSectionTypeValueListForSectonDefinition(inputParamIndex);
                    break;

                // Selection type list: seven options valued 0 to 6, covering single coordinates, a
                // surface, and coordinate ranges.
                case AutoGenerateInputParam.SelectPointOrLineTypeValueList:
                    AddSelectPointOrLineTypeValueList(inputParamIndex);
                    break;

                case AutoGenerateInputParam.SectionTypeValueListForSteelJointDisplay:
                    AddSectionTypeValueListForSteelJointDisplay(inputParamIndex);
                    break;

                // The render lock and calculation lock toggles both start as false, so adding them
                // pauses nothing.
                case AutoGenerateInputParam.RenderLockBooleanToggle:
                    AddRenderLockBooleanToggle(inputParamIndex);
                    break;

                case AutoGenerateInputParam.CalLockBooleanToggle:
                    AddCalLockBooleanToggle(inputParamIndex);
                    break;

                // Load duration list: four terms, long to short, valued 0 to 3.
                case AutoGenerateInputParam.LoadTermValueLIst:
                    AddLoadTermValueList(inputParamIndex);
                    break;

                // The filter key list's last four keys start with an asterisk. The four check
                // lists below carry exactly those keys as nicknames.
                case AutoGenerateInputParam.FilterKeysValueList:
                    AddFilterKeysValueList(inputParamIndex);
                    break;

                // Member type filter: a check list of ten member kinds.
                case AutoGenerateInputParam.FilterValuesMemberTypeValueList:
                    AddFilterValuesMemberTypeValueList(inputParamIndex);
                    break;

                // Section type filter: a check list of the same sixteen codes used by the section
                // shape list.
                case AutoGenerateInputParam.FilterValuesSectionTypeValueList:
                    AddFilterValuesSectionTypeValueList(inputParamIndex);
                    break;

                // Position filter: a check list of the nine beam placement values.
                case AutoGenerateInputParam.FilterValuesPositionValueList:
                    AddFilterValuesPositionValueList(inputParamIndex);
                    break;

                // Element type filter: a check list of eleven labels covering beam, plate and
                // spring elements.
                case AutoGenerateInputParam.FilterValuesBeamElementType:
                    AddFilterValuesElementTypeValueList(inputParamIndex);
                    break;

            }

        }
        
        /// <summary>
        /// 入力パラメータから橋を架けるような位置にに配置できる入力側以外の作用点を返す
        /// </summary>

        private System.Drawing.PointF GetAutoGenerateInputComponentPivot
        (
            System.Drawing.PointF parentInputGrip
            , System.Drawing.PointF childOutputGrip
        )
        {
            // Horizontal gap, in canvas units, left between the new object's output grip and the
            // target input grip.
            int offset = 30;
            // Worked example: input grip X 200 and child output grip X 50, measured with the child
            // at the origin, give pivot X 200 - 50 - 30 = 120. The grip then lands at 170, which
            // is 30 units left of the input.
            float x = parentInputGrip.X - childOutputGrip.X - offset;
            // No vertical offset. With input grip Y 100 and child grip Y 10 the pivot Y is 90, so
            // the grip ends at Y 100 and the wire runs level.
            float y = parentInputGrip.Y - childOutputGrip.Y;
            // The difference is returned as an absolute pivot. This lands the grip on target when
            // the child was laid out at the origin, as it is right after CreateAttributes and
            // PerformLayout in the builders.
            return new System.Drawing.PointF(x, y);
        }

        /// <summary>
        /// 要素タイプのバリューリストを自動生成するメソッド
        /// </summary>

        private void AddElementTypeValueList
        (
            int inputParamIndex
        )
        {
            // Guard shared by every builder: the list is made only for an input with no source.
            // Otherwise the method returns and the existing wire is kept.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // Refreshes the host layout first, so InputGrip for this input is current when the
                // pivot is computed.
                _attributes.PerformLayout();
                
                // A fresh value list; its default items are cleared below before the element types
                // are added.
                GH_ValueList elementType = new GH_ValueList();
                elementType.NickName = "梁要素タイプ";
                // Clearing first guarantees the list holds only the items added here, starting at
                // index 0.
                elementType.ListItems.Clear();
                // The expressions 0 to 3 are unquoted, so Grasshopper evaluates them as numbers.
                // The general beam element outputs 0, and the compression-only element outputs 3.
                elementType.ListItems.Add(new GH_ValueListItem("一般梁要素", "0"));
                elementType.ListItems.Add(new GH_ValueListItem("トラス要素", "1"));
                elementType.ListItems.Add(new GH_ValueListItem("引張専用要素", "2"));
                elementType.ListItems.Add(new GH_ValueListItem("圧縮専用要素", "3"));
                
                // Attributes are created and laid out only after the items exist, so the measured
                // bounds and output grip match the filled list.
                elementType.CreateAttributes();
                elementType.Attributes.PerformLayout();
                // Aligns the list's output grip level with the input grip and 30 units to its
                // left.
                elementType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, elementType.Attributes.OutputGrip);
                // Expiring the layout forces bounds and grips to be recomputed from the new pivot.
                elementType.Attributes.ExpireLayout();

                // The list joins the document, passing int.MaxValue as the index, and only then
                // becomes the input's source.
                _ghDocument.AddObject(elementType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(elementType);
                // Collecting data now feeds the selected item into the input without waiting for
                // another pass.
                _params.Input[inputParamIndex].CollectData();
            }
        }

        /// <summary>
        /// 構造タイプのバリューリストを自動生成するメソッド
        /// </summary>

        private void AddStructureTypeValueList
        (
            int inputParamIndex
        )
        {
            // Skips inputs that are already wired, so a user-chosen source is never replaced.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // Structure type list; the item order fixes the number each member type emits.
                GH_ValueList structureType = new GH_ValueList();
                structureType.NickName = "構造タイプ";
                structureType.ListItems.Clear();
                // Column 0, beam 1, vertical brace 2, secondary beam 3, horizontal brace 4, stud
                // 5. These are unquoted, so they are numeric.
                structureType.ListItems.Add(new GH_ValueListItem("柱", "0"));
                structureType.ListItems.Add(new GH_ValueListItem("梁", "1"));
                structureType.ListItems.Add(new GH_ValueListItem("鉛直ブレース", "2"));
                structureType.ListItems.Add(new GH_ValueListItem("小梁", "3"));
                structureType.ListItems.Add(new GH_ValueListItem("水平ブレース", "4"));
                structureType.ListItems.Add(new GH_ValueListItem("間柱", "5"));
                
                // Layout runs after the six items are in place, so the grip position accounts for
                // the full list.
                structureType.CreateAttributes();
                structureType.Attributes.PerformLayout();
                // Positions the list next to the target input using the shared pivot rule.
                structureType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, structureType.Attributes.OutputGrip);
                structureType.Attributes.ExpireLayout();
                
                // Adds the list to the document before wiring, then feeds its value into the
                // input.
                _ghDocument.AddObject(structureType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(structureType);
                _params.Input[inputParamIndex].CollectData();
                
            }
        }

        /// <summary>
        /// ジョイントタイプのバリューリストを自動生成するメソッド
        /// </summary>

        private void AddJonitTypeTypeValueList
        (
            int inputParamIndex
        )
        {
            // Builds the joint list only for an input with no source.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // Joint type list; each label names the end conditions of both ends of a member.
                GH_ValueList jointType = new GH_ValueList();
                jointType.NickName = "接合タイプ";
                jointType.ListItems.Clear();
                // Fixed–fixed 0, pin–fixed 1, fixed–pin 2, pin–pin 3, and direct input 4, all
                // numeric.
                jointType.ListItems.Add(new GH_ValueListItem("固-固", "0"));
                jointType.ListItems.Add(new GH_ValueListItem("ピン-固定", "1"));
                jointType.ListItems.Add(new GH_ValueListItem("固定-ピン", "2"));
                jointType.ListItems.Add(new GH_ValueListItem("ピン-ピン ", "3"));
                jointType.ListItems.Add(new GH_ValueListItem("直接入力", "4"));
                
                // Attributes are created after the five items, so layout measures the finished
                // list.
                jointType.CreateAttributes();
                jointType.Attributes.PerformLayout();
                // Output grip placed level with the input grip and 30 units left of it.
                jointType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, jointType.Attributes.OutputGrip);
                jointType.Attributes.ExpireLayout();
                
                // Document registration, wiring and data collection follow the shared order.
                _ghDocument.AddObject(jointType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(jointType);
                _params.Input[inputParamIndex].CollectData();
                
            }
        }

        /// <summary>
        /// 要素の座標軸の自動整列の true or false のブーリアントグルを生成
        /// </summary>
        
        private void AddCoFlagBooleanToggle
        (
            int inputParamIndex
        )
        {
            // Adds the flag only when the input has no source.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // A boolean toggle for automatic alignment of element coordinate axes.
                GH_BooleanToggle coFlag = new GH_BooleanToggle();
                coFlag.NickName = "要素座標軸の自動整列";
                // Starts as false, so alignment is off until the user turns it on.
                coFlag.Value = false;

                // Layout after the value is set gives the toggle its final bounds before the pivot
                // is computed.
                coFlag.CreateAttributes();
                coFlag.Attributes.PerformLayout();
                // Shared pivot rule: grip level with the input, 30 units to the left.
                coFlag.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, coFlag.Attributes.OutputGrip);
                coFlag.Attributes.ExpireLayout();

                // Added to the document, wired, and its false value collected into the input.
                _ghDocument.AddObject(coFlag, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(coFlag);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 参照タイプの自動整列を行うバリューリストを自動生成するメソッド
        /// </summary>
        
        private void AddRefTypeValueList
        (
            int inputParamIndex
        )
        {
            // Reference type list created only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Four reference modes: vector, origin, curve and surface.
                GH_ValueList refType = new GH_ValueList();
                refType.NickName = "参照タイプ";
                refType.ListItems.Clear();
                // Expressions 0 to 3 are unquoted, so each mode emits a number.
                refType.ListItems.Add(new GH_ValueListItem("ベクトル指定", "0"));
                refType.ListItems.Add(new GH_ValueListItem("原点指定", "1"));
                refType.ListItems.Add(new GH_ValueListItem("カーブ指定", "2"));
                refType.ListItems.Add(new GH_ValueListItem("曲面指定 ", "3"));

                // Layout is taken after the items are added, so bounds reflect all four entries.
                refType.CreateAttributes();
                refType.Attributes.PerformLayout();
                // Pivot derived from the input grip and this list's output grip.
                refType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, refType.Attributes.OutputGrip);
                refType.Attributes.ExpireLayout();

                // Registered, wired and collected in the shared order.
                _ghDocument.AddObject(refType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(refType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 梁要素の配置位置を表すバリューリストを自動生成するメソッド
        /// </summary>
        
        private void AddPositionValueListForBeamElement
        (
            int inputParamIndex
        )
        {
            // Beam placement list only for an input with no source.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
               _attributes.PerformLayout();

                // Nine placement options for a section relative to the member axis.
                GH_ValueList position = new GH_ValueList();
                position.NickName = "断面配置位置";
                position.ListItems.Clear();
                // Each expression is wrapped in escaped quotes, so Grasshopper evaluates it to
                // text. The entry "\"TOP LEFT\"" outputs the string TOP LEFT rather than a number.
                position.ListItems.Add(new GH_ValueListItem("CENTER", "\"CENTER\""));
                position.ListItems.Add(new GH_ValueListItem("TOP", "\"TOP\""));
                position.ListItems.Add(new GH_ValueListItem("BOTTOM", "\"BOTTOM\""));
                position.ListItems.Add(new GH_ValueListItem("CENTER LEFT", "\"CENTER LEFT\""));
                position.ListItems.Add(new GH_ValueListItem("TOP LEFT", "\"TOP LEFT\""));
                position.ListItems.Add(new GH_ValueListItem("BOTTOM LEFT", "\"BOTTOM LEFT\""));
                position.ListItems.Add(new GH_ValueListItem("CENTER RIGHT", "\"CENTER RIGHT\""));
                position.ListItems.Add(new GH_ValueListItem("TOP RIGHT", "\"TOP RIGHT\""));
                position.ListItems.Add(new GH_ValueListItem("BOTTOM RIGHT", "\"BOTTOM RIGHT\""));

                // Layout after the nine items gives the tall list its real height before the grip
                // is read.
                position.CreateAttributes();
                position.Attributes.PerformLayout();
                // Only the grip is aligned with the input; the list's extra height extends from
                // there.
                position.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, position.Attributes.OutputGrip);
                position.Attributes.ExpireLayout();

                // Added to the document, wired, then the selected text collected.
                _ghDocument.AddObject(position, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(position);
                _params.Input[inputParamIndex].CollectData();

            }
        }
        
        /// <summary>
        /// ジョイント要素の配置位置を表すバリューリストを自動生成するメソッド
        /// </summary>

        private void AddPositionValueListForJointElement
        (
            int inputParamIndex
        )
        {
            // Builds the joint placement list only when the input is unwired.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Three placement options: CENTER, TOP and BOTTOM.
                GH_ValueList position = new GH_ValueList();
                position.NickName = "ジョイント配置位置";
                position.ListItems.Clear();
                // Quoted expressions make each entry emit its label as text.
                position.ListItems.Add(new GH_ValueListItem("CENTER", "\"CENTER\""));
                position.ListItems.Add(new GH_ValueListItem("TOP", "\"TOP\""));
                position.ListItems.Add(new GH_ValueListItem("BOTTOM", "\"BOTTOM\""));

                // Attributes and layout come after the three items are in place.
                position.CreateAttributes();
                position.Attributes.PerformLayout();
                // Shared pivot rule against the target input's grip.
                position.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, position.Attributes.OutputGrip);
                position.Attributes.ExpireLayout();

                // Registered in the document, wired and collected.
                _ghDocument.AddObject(position, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(position);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 要素分割タイプを表すバリューリストを自動生成するメソッド
        /// </summary>

        private void AddDivideTypeValueList
        (
            int inputParamIndex
        )
        {
            // Division list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Two division modes: by length in metres, or by parameter.
                GH_ValueList divideType = new GH_ValueList();
                divideType.NickName = "要素分割";
                divideType.ListItems.Clear();
                // The expressions False and True evaluate to booleans. Length outputs False and
                // parameter outputs True.
                divideType.ListItems.Add(new GH_ValueListItem("長さ指定[m]", "False"));
                divideType.ListItems.Add(new GH_ValueListItem("パラメータ指定", "True"));

                // Layout after the two items, then the pivot is computed from the resulting grip.
                divideType.CreateAttributes();
                divideType.Attributes.PerformLayout();
                // Output grip aligned level with the input, 30 units to the left.
                divideType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, divideType.Attributes.OutputGrip);
                divideType.Attributes.ExpireLayout();

                // Added to the document, wired, and the first item's value collected.
                _ghDocument.AddObject(divideType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(divideType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 座屈長さタイプを表すバリューリストを自動生成するメソッド
        /// </summary>

        private void AddBucklingTypeValueList
        (
            int inputParamIndex
        )
        {
            // Buckling length list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Two modes: by length in metres, or by parameter.
                GH_ValueList bucklingType = new GH_ValueList();
                bucklingType.NickName = "座屈長さ";
                bucklingType.ListItems.Clear();
                // Booleans again. Here length outputs True and parameter outputs False.
                bucklingType.ListItems.Add(new GH_ValueListItem("長さ指定[m]", "True"));
                bucklingType.ListItems.Add(new GH_ValueListItem("パラメータ指定", "False"));

                // Layout after the items gives the grip used below.
                bucklingType.CreateAttributes();
                bucklingType.Attributes.PerformLayout();
                // Shared placement beside the target input.
                bucklingType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, bucklingType.Attributes.OutputGrip);
                bucklingType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(bucklingType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(bucklingType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 材料タイプを表すバリューリストを自動生成するメソッド
        /// </summary>

        private void AddMaterialTypeValueList
        (
            int inputParamIndex
        )
        {
            // Material list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Three material kinds: steel, reinforced concrete, and other.
                GH_ValueList materialType = new GH_ValueList();
                materialType.NickName = "材料種別";
                materialType.ListItems.Clear();
                // Labels and values differ. The steel label outputs the text STEEL, RC outputs
                // CONC, and other outputs USER.
                materialType.ListItems.Add(new GH_ValueListItem("鉄骨", "\"STEEL\""));
                materialType.ListItems.Add(new GH_ValueListItem("RC", "\"CONC\""));
                materialType.ListItems.Add(new GH_ValueListItem("その他", "\"USER\""));

                // Layout after the three items are added.
                materialType.CreateAttributes();
                materialType.Attributes.PerformLayout();
                // Pivot from the input grip and this list's grip.
                materialType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, materialType.Attributes.OutputGrip);
                materialType.Attributes.ExpireLayout();

                // Added, wired and collected in the shared order.
                _ghDocument.AddObject(materialType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(materialType);
                _params.Input[inputParamIndex].CollectData();

            }
        }
        
        /// <summary>
        /// 鉄骨の規格名を表すバリューリストの自動生成するメソッド
        /// </summary>

        private void AddSteelStandardNameValueList
        (
            int inputParamIndex
        )
        {
            // Steel grade list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Ten steel grade names, each emitted as text identical to its label.
                GH_ValueList steelStandardName = new GH_ValueList();
                steelStandardName.NickName = "鉄骨規格名";
                steelStandardName.ListItems.Clear();
                // The escaped quotes make SS400 evaluate as the string SS400 rather than an
                // expression.
                steelStandardName.ListItems.Add(new GH_ValueListItem("SS400", "\"SS400\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("SN400", "\"SN400\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("STK400", "\"STK400\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("STKN400", "\"STKN400\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("STKR400", "\"STKR400\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("SSC400", "\"SSC400\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("SN490", "\"SN490\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("STKN490", "\"STKN490\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("BCR295", "\"BCR295\""));
                steelStandardName.ListItems.Add(new GH_ValueListItem("BCP325", "\"BCP325\""));

                // Layout after all ten grades are in, so the height is final before placement.
                steelStandardName.CreateAttributes();
                steelStandardName.Attributes.PerformLayout();
                // Only the output grip is aligned; the list grows downward from the pivot.
                steelStandardName.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, steelStandardName.Attributes.OutputGrip);
                steelStandardName.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(steelStandardName, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(steelStandardName);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// コンクリートの強度タイプのバリューリストを生成する
        /// </summary>

        private void AddConcreteStrengthTypeValueList
        (
            int inputParamIndex
        )
        {
            // Concrete grade list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // Fifteen grades from Fc18 to Fc60 in steps of 3: 18 + 3 × 14 = 60.
                GH_ValueList concreteStrength = new GH_ValueList();
                concreteStrength.NickName = "コンクリート強度";
                concreteStrength.ListItems.Clear();
                // Each grade is emitted as quoted text, so Fc24 arrives as the string Fc24.
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc18", "\"Fc18\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc21", "\"Fc21\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc24", "\"Fc24\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc27", "\"Fc27\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc30", "\"Fc30\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc33", "\"Fc33\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc36", "\"Fc36\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc39", "\"Fc39\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc42", "\"Fc42\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc45", "\"Fc45\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc48", "\"Fc48\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc51", "\"Fc51\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc54", "\"Fc54\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc57", "\"Fc57\""));
                concreteStrength.ListItems.Add(new GH_ValueListItem("Fc60", "\"Fc60\""));

                // Layout after all fifteen grades have been added.
                concreteStrength.CreateAttributes();
                concreteStrength.Attributes.PerformLayout();
                // Shared pivot rule: grip level with the input, 30 units left.
                concreteStrength.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, concreteStrength.Attributes.OutputGrip);
                concreteStrength.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(concreteStrength, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(concreteStrength);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 板要素タイプを表すバリューリストを自動生成するメソッド
        /// </summary>

        private void AddMeshElementTypeValueList
        (
            int inputParamIndex
        )
        {
            // Plate element list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Four plate types: thick or thin, each with or without the in-plane rotational
                // degree of freedom.
                GH_ValueList meshElementType = new GH_ValueList();
                meshElementType.NickName = "板要素タイプ";
                meshElementType.ListItems.Clear();
                // Values 0 and 1 are thick and thin without in-plane rotation; 2 and 3 are thick
                // and thin with it.
                meshElementType.ListItems.Add(new GH_ValueListItem("厚板(面内回転自由度を含まない)", "0"));
                meshElementType.ListItems.Add(new GH_ValueListItem("薄板(面内回転自由度を含まない)", "1"));
                meshElementType.ListItems.Add(new GH_ValueListItem("厚板(面内回転自由度を含む)", "2"));
                meshElementType.ListItems.Add(new GH_ValueListItem("薄板(面内回転自由度を含む)", "3"));
               
                // Layout after the four items.
                meshElementType.CreateAttributes();
                meshElementType.Attributes.PerformLayout();
                // Pivot aligned to the target input's grip.
                meshElementType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, meshElementType.Attributes.OutputGrip);
                meshElementType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(meshElementType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(meshElementType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 形状タイプのバリューリストを自動生成するメソッド
        /// </summary>
        
        private void AddSectionTypeValueList
        (
            int inputParamIndex
        )
        {
            // Section shape list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Sixteen shape codes; the item order is the display order only, because each
                // value is its own code.
                GH_ValueList sectionType = new GH_ValueList();
                sectionType.NickName = "形状タイプ";
                sectionType.ListItems.Clear();
                // Quoted expressions make every code arrive as text, for example "\"2C\"" outputs
                // 2C.
                sectionType.ListItems.Add(new GH_ValueListItem("RC_Column_SB", "\"RC_Column_SB\""));
                sectionType.ListItems.Add(new GH_ValueListItem("RC_Column_SR", "\"RC_Column_SR\""));
                sectionType.ListItems.Add(new GH_ValueListItem("RC_Beam", "\"RC_Beam\""));
                sectionType.ListItems.Add(new GH_ValueListItem("CB", "\"CB\""));
                sectionType.ListItems.Add(new GH_ValueListItem("B", "\"B\""));
                sectionType.ListItems.Add(new GH_ValueListItem("P", "\"P\""));
                sectionType.ListItems.Add(new GH_ValueListItem("H", "\"H\""));
                sectionType.ListItems.Add(new GH_ValueListItem("T", "\"T\""));
                sectionType.ListItems.Add(new GH_ValueListItem("C", "\"C\""));
                sectionType.ListItems.Add(new GH_ValueListItem("2C", "\"2C\""));
                sectionType.ListItems.Add(new GH_ValueListItem("L", "\"L\""));
                sectionType.ListItems.Add(new GH_ValueListItem("2L", "\"2L\""));
                sectionType.ListItems.Add(new GH_ValueListItem("SB", "\"SB\""));
                sectionType.ListItems.Add(new GH_ValueListItem("SR", "\"SR\""));
                sectionType.ListItems.Add(new GH_ValueListItem("W_SB", "\"W_SB\""));
                sectionType.ListItems.Add(new GH_ValueListItem("W_SR", "\"W_SR\""));
                
                // Layout after all sixteen codes are in the list.
                sectionType.CreateAttributes();
                sectionType.Attributes.PerformLayout();
                // Output grip aligned level with the input; the list extends downward.
                sectionType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, sectionType.Attributes.OutputGrip);
                sectionType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(sectionType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(sectionType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// バネ要素タイプを表すバリューリストを自動生成するメソッド
        /// </summary>
        
        private void AddSpringElementTypeValueList
        (
            int inputParamIndex
        )
        {
            // Spring list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // Three spring behaviours: general, tension-only and compression-only.
                GH_ValueList springElementType = new GH_ValueList();
                springElementType.NickName = "バネ要素タイプ";
                springElementType.ListItems.Clear();
                // Numeric values 0 to 2 in that order.
                springElementType.ListItems.Add(new GH_ValueListItem("一般要素", "0"));
                springElementType.ListItems.Add(new GH_ValueListItem("引張専用要素", "1"));
                springElementType.ListItems.Add(new GH_ValueListItem("圧縮専用要素", "2"));
                
                // Layout after the three items.
                springElementType.CreateAttributes();
                springElementType.Attributes.PerformLayout();
                // Shared placement rule.
                springElementType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, springElementType.Attributes.OutputGrip);
                springElementType.Attributes.ExpireLayout();
                
                // Registered, wired and collected.
                _ghDocument.AddObject(springElementType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(springElementType);
                _params.Input[inputParamIndex].CollectData();

            }
            
        }
        
        /// <summary>
        /// 壁スラブタイプのバリューリストを自動生成するメソッド
        /// </summary>
        
        private void AddWallSlabTypeValueList
        (
            int inputParamIndex
        )
        {
            // Wall and slab type list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // Two kinds: RC wall or slab outputs 0, timber wall or floor outputs 1.
                GH_ValueList wallSlabType = new GH_ValueList();
                wallSlabType.NickName = "壁スラブタイプ";
                wallSlabType.ListItems.Clear();
                wallSlabType.ListItems.Add(new GH_ValueListItem("RC壁・スラブ", "0"));
                wallSlabType.ListItems.Add(new GH_ValueListItem("木造壁・床", "1"));
                
                // Layout after both items are added.
                wallSlabType.CreateAttributes();
                wallSlabType.Attributes.PerformLayout();
                // Pivot computed from the input grip.
                wallSlabType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, wallSlabType.Attributes.OutputGrip);
                wallSlabType.Attributes.ExpireLayout();
                
                // Registered, wired and collected.
                _ghDocument.AddObject(wallSlabType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(wallSlabType);
                _params.Input[inputParamIndex].CollectData();
                
            }
        }
        
        /// <summary>
        /// 壁スラブ位置のバリューリストを自動生成するメソッド
        /// </summary>

        private void AddWallSlabPositionValueList
        (
            int inputParamIndex
        )
        {
            // Wall and slab placement list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();
                
                // Same nickname as the beam placement list, but only three text values: CENTER,
                // LEFT and RIGHT.
                GH_ValueList wallSlabPosition = new GH_ValueList();
                wallSlabPosition.NickName = "断面配置位置";
                wallSlabPosition.ListItems.Clear();
                // Escaped quotes make each entry evaluate to its label as text.
                wallSlabPosition.ListItems.Add(new GH_ValueListItem("CENTER", "\"CENTER\""));
                wallSlabPosition.ListItems.Add(new GH_ValueListItem("LEFT", "\"LEFT\""));
                wallSlabPosition.ListItems.Add(new GH_ValueListItem("RIGHT", "\"RIGHT\""));
                
                // Layout after the three items.
                wallSlabPosition.CreateAttributes();
                wallSlabPosition.Attributes.PerformLayout();
                // Shared pivot rule against this input's grip.
                wallSlabPosition.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, wallSlabPosition.Attributes.OutputGrip);
                wallSlabPosition.Attributes.ExpireLayout();
                
                // Registered, wired and collected.
                _ghDocument.AddObject(wallSlabPosition, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(wallSlabPosition);
                _params.Input[inputParamIndex].CollectData();
                
            }
            
        }
        
        /// <summary>
        /// 荷重ケース名のバリューリストを自動生成するメソッド
        /// </summary>

        private void AddLoadCaseValueList
        (
            int inputParamIndex
        )
        {
            // Load case list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Nine load case names, each emitted as text.
                GH_ValueList loadCase = new GH_ValueList();
                loadCase.NickName = "荷重ケース名";
                loadCase.ListItems.Clear();
                loadCase.ListItems.Add(new GH_ValueListItem("DL", "\"DL\""));
                loadCase.ListItems.Add(new GH_ValueListItem("LL", "\"LL\""));
                loadCase.ListItems.Add(new GH_ValueListItem("WX", "\"WX\""));
                loadCase.ListItems.Add(new GH_ValueListItem("WY", "\"WY\""));
                loadCase.ListItems.Add(new GH_ValueListItem("EX", "\"EX\""));
                loadCase.ListItems.Add(new GH_ValueListItem("EY", "\"EY\""));
                loadCase.ListItems.Add(new GH_ValueListItem("SL", "\"SL\""));
                // The parentheses are part of the text, so LL(forE) arrives exactly as written.
                loadCase.ListItems.Add(new GH_ValueListItem("LL(forE)", "\"LL(forE)\""));
                loadCase.ListItems.Add(new GH_ValueListItem("SL(forE)", "\"SL(forE)\""));

                // Layout after all nine cases are in place.
                loadCase.CreateAttributes();
                loadCase.Attributes.PerformLayout();
                // Output grip aligned level with the input, 30 units left.
                loadCase.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, loadCase.Attributes.OutputGrip);
                loadCase.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(loadCase, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(loadCase);
                _params.Input[inputParamIndex].CollectData();
                
            }
            
        }

        /// <summary>
        /// 荷重作用方向のバリューリストを自動生成するメソッド
        /// </summary>

        private void AddLoadDirectionValueList
        (
            int inputParamIndex
        )
        {
            // Load direction list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Six directions as numbers: local X, Y, Z are 0–2 and global X, Y, Z are 3–5.
                GH_ValueList loadDirection = new GH_ValueList();
                loadDirection.NickName = "荷重作用方向";
                loadDirection.ListItems.Clear();
                loadDirection.ListItems.Add(new GH_ValueListItem("LocalX", "0"));
                loadDirection.ListItems.Add(new GH_ValueListItem("LocalY", "1"));
                loadDirection.ListItems.Add(new GH_ValueListItem("LocalZ", "2"));
                loadDirection.ListItems.Add(new GH_ValueListItem("GlobalX", "3"));
                loadDirection.ListItems.Add(new GH_ValueListItem("GlobalY", "4"));
                loadDirection.ListItems.Add(new GH_ValueListItem("GlobalZ", "5"));
                
                // Layout after the six items.
                loadDirection.CreateAttributes();
                loadDirection.Attributes.PerformLayout();
                // Shared pivot placement.
                loadDirection.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, loadDirection.Attributes.OutputGrip);
                loadDirection.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(loadDirection, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(loadDirection);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 荷重伝達方向のリストを自動生成するメソッド
        /// </summary>

        private void AddFloorLoadDistributionTypeValueList
        (
            int inputParamIndex
        )
        {
            // Floor load list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Three transfer modes: both directions 0, one way along the long side 1, one way
                // along the short side 2.
                GH_ValueList floorLoadDistributionType = new GH_ValueList();
                floorLoadDistributionType.NickName = "荷重伝達方向";
                floorLoadDistributionType.ListItems.Clear();
                floorLoadDistributionType.ListItems.Add(new GH_ValueListItem("両方向", "0"));
                floorLoadDistributionType.ListItems.Add(new GH_ValueListItem("一方向(長辺方向)", "1"));
                floorLoadDistributionType.ListItems.Add(new GH_ValueListItem("一方向(短辺方向)", "2"));

                // Layout after the three items.
                floorLoadDistributionType.CreateAttributes();
                floorLoadDistributionType.Attributes.PerformLayout();
                // Pivot aligned to the target input.
                floorLoadDistributionType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, floorLoadDistributionType.Attributes.OutputGrip);
                floorLoadDistributionType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(floorLoadDistributionType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(floorLoadDistributionType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 小梁方向のバリューリストを自動生成するメソッド
        /// </summary>

        private void AddBeamArrangementTypeValueList
        (
            int inputParamIndex
        )
        {
            // Secondary beam direction list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Two options: short side outputs 0, long side outputs 1.
                GH_ValueList beamArrangementType = new GH_ValueList();
                beamArrangementType.CreateAttributes();
                beamArrangementType.NickName = "小梁方向";
                beamArrangementType.ListItems.Clear();
                beamArrangementType.ListItems.Add(new GH_ValueListItem("短辺方向", "0"));
                beamArrangementType.ListItems.Add(new GH_ValueListItem("長辺方向", "1"));

                // The layout used for the pivot is taken after both items exist.
                beamArrangementType.CreateAttributes();
                beamArrangementType.Attributes.PerformLayout();
                // Shared placement beside the input.
                beamArrangementType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, beamArrangementType.Attributes.OutputGrip);
                beamArrangementType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(beamArrangementType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(beamArrangementType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// ジョイントタイプを定義する方法のバリューリストを自動生成するメソッド
        /// </summary>

        private void AddJointTypeAssignmentTypeValueList
        (
            int inputParamIndex
        )
        {
            // Joint assignment list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Two scopes: every segment after division outputs 0, only the ends of the
                // original line outputs 1.
                GH_ValueList jointTypeAssignmentType = new GH_ValueList();
                jointTypeAssignmentType.NickName = "設定方法";
                jointTypeAssignmentType.ListItems.Clear();
                jointTypeAssignmentType.ListItems.Add(new GH_ValueListItem("分割後の全ての線分", "0"));
                jointTypeAssignmentType.ListItems.Add(new GH_ValueListItem("元の線分の材端のみ", "1"));

                // Layout after both items.
                jointTypeAssignmentType.CreateAttributes();
                jointTypeAssignmentType.Attributes.PerformLayout();
                // Pivot from the input grip.
                jointTypeAssignmentType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, jointTypeAssignmentType.Attributes.OutputGrip);
                jointTypeAssignmentType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(jointTypeAssignmentType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(jointTypeAssignmentType);
                _params.Input[inputParamIndex].CollectData();

            }
        }
        
        /// <summary>
        /// 断面タイプのバリューリストを自動生成するメソッド
        /// </summary>

        private void AddSectionTypeValueListForSectonDefinition
        (
            int inputParamIndex
        )
        {
            // Section definition list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Seven shapes valued 0 to 6: circle, square, H, L, T, C and Polygon.
                GH_ValueList sectionType = new GH_ValueList();
                sectionType.CreateAttributes();
                sectionType.NickName = "断面タイプ";
                sectionType.ListItems.Clear();
                sectionType.ListItems.Add(new GH_ValueListItem("〇", "0"));
                sectionType.ListItems.Add(new GH_ValueListItem("□", "1"));
                sectionType.ListItems.Add(new GH_ValueListItem("H", "2"));
                sectionType.ListItems.Add(new GH_ValueListItem("L", "3"));
                sectionType.ListItems.Add(new GH_ValueListItem("T", "4"));
                sectionType.ListItems.Add(new GH_ValueListItem("C", "5"));
                sectionType.ListItems.Add(new GH_ValueListItem("Polygon", "6"));

                // The layout used for placement comes after all seven items.
                sectionType.CreateAttributes();
                sectionType.Attributes.PerformLayout();
                // Shared pivot rule.
                sectionType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, sectionType.Attributes.OutputGrip);
                sectionType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(sectionType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(sectionType);
                _params.Input[inputParamIndex].CollectData();

            }
        }
        
        /// <summary>
        /// 選択タイプのバリューリストを自動生成
        /// </summary>

        private void AddSelectPointOrLineTypeValueList
        (
            int inputParamIndex
        )
        {
            // Selection type list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Seven selection modes valued 0 to 6. The variable name is reused from the
                // section builders.
                GH_ValueList sectionType = new GH_ValueList();
                sectionType.CreateAttributes();
                sectionType.NickName = "選択タイプ";
                sectionType.ListItems.Clear();
                // X, Y and Z coordinate are 0–2 and surface is 3. The X, Y and Z coordinate ranges
                // are 4–6.
                sectionType.ListItems.Add(new GH_ValueListItem("X座標[m]", "0"));
                sectionType.ListItems.Add(new GH_ValueListItem("Y座標[m]", "1"));
                sectionType.ListItems.Add(new GH_ValueListItem("Z座標[m]", "2"));
                sectionType.ListItems.Add(new GH_ValueListItem("サーフェス[m]", "3"));
                sectionType.ListItems.Add(new GH_ValueListItem("X座標範囲[m]", "4"));
                sectionType.ListItems.Add(new GH_ValueListItem("Y座標範囲[m]", "5"));
                sectionType.ListItems.Add(new GH_ValueListItem("Z座標範囲[m]", "6"));

                // Layout after the seven items.
                sectionType.CreateAttributes();
                sectionType.Attributes.PerformLayout();
                // Output grip placed beside the target input.
                sectionType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, sectionType.Attributes.OutputGrip);
                sectionType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(sectionType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(sectionType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 形状タイプのバリューリストを自動生成するメソッド
        /// </summary>

        private void AddSectionTypeValueListForSteelJointDisplay
        (
            int inputParamIndex
        )
        {
            // Steel joint display list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                GH_ValueList sectionType = new GH_ValueList();
                sectionType.NickName = "断面タイプ";
                sectionType.ListItems.Clear();
                sectionType.ListItems.Add(new GH_ValueListItem("〇", "0"));
                sectionType.ListItems.Add(new GH_ValueListItem("□", "1"));
                sectionType.ListItems.Add(new GH_ValueListItem("I", "2"));
                sectionType.ListItems.Add(new GH_ValueListItem("H", "3"));
                sectionType.ListItems.Add(new GH_ValueListItem("L", "4"));
                sectionType.ListItems.Add(new GH_ValueListItem("T", "5"));
                sectionType.ListItems.Add(new GH_ValueListItem("C", "6"));

                // Layout after the seven items.
                sectionType.CreateAttributes();
                sectionType.Attributes.PerformLayout();
                // Shared pivot rule.
                sectionType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, sectionType.Attributes.OutputGrip);
                sectionType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(sectionType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(sectionType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 描画処理停止のオンオフのブーリアントグルを自動生成するメソッド
        /// </summary>

        private void AddRenderLockBooleanToggle
        (
            int inputParamIndex
        )
        {
            // Render lock toggle only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // ブーリアントグルの生成
                GH_BooleanToggle renderLock = new GH_BooleanToggle();
                // Nickname marks the toggle as the render-stop switch on the canvas.
                renderLock.NickName = "描画処理停止";
                // Starts as false, so rendering keeps running after the toggle is added.
                renderLock.Value = false;

                // Layout after the value is set, then the pivot is computed from the grip.
                renderLock.CreateAttributes();
                renderLock.Attributes.PerformLayout();
                // Grip placed level with the input, 30 units left.
                renderLock.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, renderLock.Attributes.OutputGrip);
                renderLock.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(renderLock, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(renderLock);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// 計算処理停止のオンオフのブーリアントグルを自動生成するメソッド
        /// </summary>

        private void AddCalLockBooleanToggle
        (
            int inputParamIndex
        )
        {
            // Calculation lock toggle only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // ブーリアントグルの生成
                GH_BooleanToggle calLock = new GH_BooleanToggle();
                // Nickname marks the toggle as the calculation-stop switch.
                calLock.NickName = "計算処理停止";
                // Starts as false, so calculation is not paused by adding it.
                calLock.Value = false;

                // Layout before the pivot is derived.
                calLock.CreateAttributes();
                calLock.Attributes.PerformLayout();
                // Shared placement beside the input.
                calLock.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, calLock.Attributes.OutputGrip);
                calLock.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(calLock, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(calLock);
                _params.Input[inputParamIndex].CollectData();

            }

        }

        /// <summary>
        /// 荷重継続期間のタイプを一覧表示するバリューリストを自動生成するメソッド
        /// </summary>

        private void AddLoadTermValueList
        (
            int inputParamIndex
        )
        {
            // Load duration list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                // Four durations from long-term to short-term.
                GH_ValueList loadTermType = new GH_ValueList();
                loadTermType.NickName = "荷重継続期間";
                loadTermType.ListItems.Clear();
                // Long 0, medium-long 1, medium-short 2, short 3.
                loadTermType.ListItems.Add(new GH_ValueListItem("長期", "0"));
                loadTermType.ListItems.Add(new GH_ValueListItem("中長期", "1"));
                loadTermType.ListItems.Add(new GH_ValueListItem("中短期", "2"));
                loadTermType.ListItems.Add(new GH_ValueListItem("短期", "3"));


                // Layout after the four items.
                loadTermType.CreateAttributes();
                loadTermType.Attributes.PerformLayout();
                // Pivot aligned to the input grip.
                loadTermType.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, loadTermType.Attributes.OutputGrip);
                loadTermType.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(loadTermType, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(loadTermType);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// フィルタキーのタイプを一覧表示するバリューリストを自動生成するメソッド
        /// </summary>

        private void AddFilterKeysValueList
        (
            int inputParamIndex
        )
        {
            // Filter key list only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // Twenty-seven attribute keys. Twenty general keys come first, then three range
                // keys, then four asterisk keys that match the nicknames of the four filter value
                // check lists.
                List<string> filterKeysList = new List<string> 
                { 
                    "Color",
                    "Element No",
                    "FloorNo",
                    "Group",
                    "iX[m]",
                    "iY[m]",
                    "iZ[m]",
                    "jX[m]",
                    "jY[m]",
                    "jZ[m]",
                    "Length[m]",
                    "Material(BeamElement)",
                    "Material(SectionList)",
                    "Name",
                    "Node No I",
                    "Node No J",
                    "Profile",
                    "Rotation",
                    "ThickNo",
                    "UserText",
                    // Polygon用

                    "RangeX[m]",
                    "RangeY[m]",
                    "RangeZ[m]",
                    // 構造属性か要素属性かの判定
                    "*Member Type",
                    "*Section Type",
                    "*Position",
                    "*Element Type"
                };

                List<string> filterKeysNameList = new List<string>(filterKeysList);
                filterKeysNameList.ForEach(x => x = "\"" + x + "\"");

                // The host layout is refreshed after the key lists are built, just before the
                // input grip is read.
                _attributes.PerformLayout();

                // A single-select list of attribute keys.
                GH_ValueList filterKeys = new GH_ValueList();
                filterKeys.NickName = "属性キー";
                filterKeys.ListItems.Clear();

                // Adds one item per key in list order, so index 0 is Color and index 26 is
                // *Element Type.
                for(int i = 0; i < filterKeysList.Count; i++)
                {
                    // Each item shows the key and emits the text of filterKeysNameList[i] wrapped
                    // in escaped quotes, so the output is a string rather than an expression
                    // result.
                    filterKeys.ListItems.Add(new GH_ValueListItem(filterKeysList[i], "\"" + filterKeysNameList[i] + "\""));
                }
                
                // Layout after all twenty-seven items, so the tall list is measured at full
                // height.
                filterKeys.CreateAttributes();
                filterKeys.Attributes.PerformLayout();
                // Only the grip is aligned to the input; the list extends downward from it.
                filterKeys.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, filterKeys.Attributes.OutputGrip);
                filterKeys.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(filterKeys, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(filterKeys);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// *Member Typeのタイプを一覧表示するバリューリストを自動生成するメソッド
        /// </summary>

        private void AddFilterValuesMemberTypeValueList
        (
            int inputParamIndex
        )
        {
            // Member type filter only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // Ten member kinds. Their positions set the emitted keys, from column at 0 to
                // foundation at 9.
                List<string> filterValuesList = new List<string>
                {
                    "柱",
                    "梁",
                    "鉛直ブレース",
                    "小梁",
                    "水平ブレース",
                    "間柱",
                    "胴縁",
                    "母屋",
                    "杭",
                    "基礎"
                };

                // Builds the keys "0" to "9" from Range(0, 10), one per label.
                List<string> filterValuesKeys = new List<string>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, filterValuesList.Count), i => i.ToString()));

                _attributes.PerformLayout();

                GH_ValueList filterValue = new GH_ValueList();
                // The list's name is set to an asterisk, and its nickname matches the *Member Type
                // filter key.
                filterValue.Name = "*";
                filterValue.NickName = "*Member Type";
                // Check-list mode lets the user tick several members at once, and the list outputs
                // every checked value.
                filterValue.ListMode = GH_ValueListMode.CheckList;
                filterValue.ListItems.Clear();

                for (int i = 0; i < filterValuesList.Count; i++)
                {
                    // The keys are quoted, so ticking the fourth entry outputs the text 3 rather
                    // than the number 3.
                    filterValue.ListItems.Add(new GH_ValueListItem(filterValuesList[i], "\"" + filterValuesKeys[i] + "\""));
                }

                // Layout after all ten items gives the height used to shift the pivot below.
                filterValue.CreateAttributes();
                filterValue.Attributes.PerformLayout();

                // Starts from the shared pivot, which puts the output grip level with the input.
                System.Drawing.PointF pointF = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, filterValue.Attributes.OutputGrip);
                
                // Lowers the pivot by half the list's height. With a height of 180 the list moves
                // down 90 units from the grip-aligned position.
                pointF.Y = pointF.Y + filterValue.Attributes.Bounds.Height / 2;

                // Applies the shifted pivot; only Y changed, so the 30-unit horizontal gap stays.
                filterValue.Attributes.Pivot = pointF;

                filterValue.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(filterValue, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(filterValue);
                _params.Input[inputParamIndex].CollectData();

            }
        }
        
        /// <summary>
        /// 要素タイプを一覧表示するバリューリストを自動生成するメソッド
        /// </summary>

        private void AddFilterValuesElementTypeValueList
        (
            int inputParamIndex
        )
        {
            // Element type filter only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // Eleven labels: beam elements at 0–3, plate elements at 4–7, springs at 8–10.
                List<string> filterValuesList = new List<string>
               {
                    "一般梁要素",
                    "トラス要素",
                    "引張専用要素",
                    "圧縮専用要素",
                    "厚板(面内回転自由度を含まない)",
                    "薄板(面内回転自由度を含まない)",
                    "厚板(面内回転自由度を含む)",
                    "薄板(面内回転自由度を含む)",
                    "一般ばね",
                    "引張専用ばね",
                    "圧縮専用ばね"
               };

                // Keys "0" to "10" from Range(0, 11), matched to the labels by position.
                List<string> filterValuesKeys = new List<string>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, filterValuesList.Count), i => i.ToString()));

                _attributes.PerformLayout();

                // The list's name is an asterisk, and its nickname matches the *Element Type
                // filter key.
                GH_ValueList filterValue = new GH_ValueList();
                filterValue.Name = "*";
                filterValue.NickName = "*Element Type";
                // Check-list mode allows several element types to be ticked together.
                filterValue.ListMode = GH_ValueListMode.CheckList;
                filterValue.ListItems.Clear();

                for (int i = 0; i < filterValuesList.Count; i++)
                {
                    // Each key is emitted as quoted text, so the last entry outputs 10 as a
                    // string.
                    filterValue.ListItems.Add(new GH_ValueListItem(filterValuesList[i], "\"" + filterValuesKeys[i] + "\""));
                }

                // Layout after all eleven items, so the bounds height is final.
                filterValue.CreateAttributes();
                filterValue.Attributes.PerformLayout();

                // Grip-aligned pivot, before the downward shift.
                System.Drawing.PointF pointF = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, filterValue.Attributes.OutputGrip);

                // Moves the list down by half its bounds height.
                pointF.Y = pointF.Y + filterValue.Attributes.Bounds.Height / 2;

                // Shifted pivot applied and layout expired for recomputation.
                filterValue.Attributes.Pivot = pointF;
                filterValue.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(filterValue, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(filterValue);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// *Section Typeのタイプを一覧表示するバリューリストを自動生成するメソッド
        /// </summary>

        private void AddFilterValuesSectionTypeValueList
        (
            int inputParamIndex
        )
        {
            // Section type filter only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // The same sixteen shape codes as the section shape list, here as check-list
                // entries.
                List<string> filterValuesList = new List<string>
                {
                    "RC_Column_SB",
                    "RC_Column_SR",
                    "RC_Beam",
                    "CB",
                    "B",
                    "P",
                    "H",
                    "T",
                    "C",
                    "2C",
                    "L",
                    "2L",
                    "SB",
                    "SR",
                    "W_SB",
                    "W_SR"
                };

                List<string> filterValuesKeys = new List<string>(filterValuesList);
                filterValuesKeys.ForEach(x => x = "\"" + x + "\"");


                // The host layout is refreshed just before the list is built and placed.
                _attributes.PerformLayout();

                // The list's name is an asterisk, and its nickname matches the *Section Type
                // filter key.
                GH_ValueList filterValue = new GH_ValueList();
                filterValue.Name = "*";
                filterValue.NickName = "*Section Type";
                // Check-list mode lets several shapes be selected.
                filterValue.ListMode = GH_ValueListMode.CheckList;
                filterValue.ListItems.Clear();

                for (int i = 0; i < filterValuesList.Count; i++)
                {
                    // Each item emits the text of filterValuesKeys[i] in escaped quotes, so codes
                    // such as 2C arrive as strings.
                    filterValue.ListItems.Add(new GH_ValueListItem(filterValuesList[i], "\"" + filterValuesKeys[i] + "\""));
                }

                // Layout after the sixteen items.
                filterValue.CreateAttributes();
                filterValue.Attributes.PerformLayout();

                // Grip-aligned pivot from the shared rule.
                System.Drawing.PointF pointF = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, filterValue.Attributes.OutputGrip);

                // Lowered by half the list height, as in the other filter value lists.
                pointF.Y = pointF.Y + filterValue.Attributes.Bounds.Height / 2;

                // Shifted pivot applied, then the layout is expired.
                filterValue.Attributes.Pivot = pointF;
                filterValue.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(filterValue, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(filterValue);
                _params.Input[inputParamIndex].CollectData();

            }
        }

        /// <summary>
        /// *Positionのタイプを一覧表示するバリューリストを自動生成するメソッド
        /// </summary>

        private void AddFilterValuesPositionValueList
        (
            int inputParamIndex
        )
        {
            // Position filter only for an unwired input.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // The same nine placement values as the beam placement list.
                List<string> filterValuesList = new List<string>
                {
                    "CENTER",
                    "TOP",
                    "BOTTOM",
                    "CENTER LEFT",
                    "TOP LEFT",
                    "BOTTOM LEFT",
                    "CENTER RIGHT",
                    "TOP RIGHT",
                    "BOTTOM RIGHT"
                };

                List<string> filterValuesKeys = new List<string>(filterValuesList);
                filterValuesKeys.ForEach(x => x = "\"" + x + "\"");

                // Host layout refreshed before placement.
                _attributes.PerformLayout();

                // The list's name is an asterisk, and its nickname matches the *Position filter
                // key.
                GH_ValueList filterValue = new GH_ValueList();
                filterValue.Name = "*";
                filterValue.NickName = "*Position";
                // Check-list mode lets several placements be ticked.
                filterValue.ListMode = GH_ValueListMode.CheckList;
                filterValue.ListItems.Clear();

                for (int i = 0; i < filterValuesList.Count; i++)
                {
                    // Each entry emits its key as quoted text, so CENTER LEFT arrives as one
                    // string.
                    filterValue.ListItems.Add(new GH_ValueListItem(filterValuesList[i], "\"" + filterValuesKeys[i] + "\""));
                }

                // Layout after the nine items.
                filterValue.CreateAttributes();
                filterValue.Attributes.PerformLayout();

                // Grip-aligned pivot from the shared rule.
                System.Drawing.PointF pointF = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, filterValue.Attributes.OutputGrip);

                // Moves the list down by half its bounds height.
                pointF.Y = pointF.Y + filterValue.Attributes.Bounds.Height / 2;

                // Shifted pivot applied, then the layout is expired.
                filterValue.Attributes.Pivot = pointF;
                filterValue.Attributes.ExpireLayout();

                // Registered, wired and collected.
                _ghDocument.AddObject(filterValue, false, int.MaxValue);
                _params.Input[inputParamIndex].AddSource(filterValue);
                _params.Input[inputParamIndex].CollectData();

            }
        }
    }
}
