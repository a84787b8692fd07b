/*
 * Holds fixed Japanese help text for a set of modelling, loading, solving and display components,
 * one nested static class per component. Every member is a public const string, so nothing runs
 * here. The compiler copies each value into any code that reads it, so changing a text takes
 * effect only after those callers are rebuilt. Texts cross-reference one another: an output's text
 * names the input it feeds, and that input's text names the output back. Renaming a component or
 * port therefore means editing both sides.
 */
using System;

namespace EEL
{
    /// <summary>
    /// Members can't be instantiated or changed at run time. Many nested classes reuse the same
    /// member names (Line, Color, Group, UserText, LoadCase, Load), so always qualify them with the
    /// nested class name. Within a class, input texts come first, then output texts, usually
    /// separated by a blank line.
    /// </summary>
    public static class ComponentDescription
    {
        /// <summary>
        /// Shared text meaning "this input is not used; no entry needed". JointElement.ElementType,
        /// StructureType and JointType and MeshElement.Rotation reference this constant, so editing
        /// it changes those four after a rebuild. RCBeamSection.OffsetX, OffsetY, dt2Upper and
        /// dt2Lower and RCSlabWallSection.Rotation spell out the same words as separate literals,
        /// so they don't follow an edit here.
        /// </summary>
        public const string NotUsedParam = "使用しないインプットです。入力は不要です。";

        /// <summary>
        /// Texts for the component that combines elements, sections, thicknesses, materials,
        /// boundaries, loads and joints into one model. Its Model output text names every component
        /// that consumes it.
        /// </summary>
        public static class Assemble
        {
            /// <summary>
            /// The \n escapes split the help into one line per sentence: the component's purpose,
            /// then one line for each of its three buttons (Input Data, Model Display, Bake).
            /// </summary>
            public const string Description = "モデルデータを統合するコンポーネント\nInput Dataボタンをクリックするとモデル情報を確認できるフォームが表示されます。\nModel Displayボタンをクリックして表示されるラジオボタンで符号などのモデル情報を表示できます。\nBakeボタンをクリックすると属性付きのモデルがRhinocerosにBakeされます。";

            public const string Element = "要素情報\n～ElementコンポーネントのElementアウトプットの接続してください。";
            /// <summary>
            /// Section and Material both say the input can be left empty when the entries are
            /// already defined in the matching CSV list. They also accept the output of
            /// SectionDefinition or MaterialDefinition, whose output texts point back to these
            /// inputs.
            /// </summary>
            public const string Section = "断面情報\nSectionListと同じフォーマットの文字列を入力してください。\nSectionList.csvで定義した断面を使用する場合は不要です。\nSectionDefinitionコンポーネントのSectionアウトプットを接続できます。";
            public const string Thick = "板厚情報\nThickListと同じフォーマットの文字列を入力してください。";
            public const string Material = "材料情報\nMaterialListと同じフォーマットの文字列を入力してください。\nMaterialList.csvで定義した断面を使用する場合は不要です。\nMaterialDefinitionコンポーネントのMaterialアウトプットを接続できます。";
            public const string Boundary = "境界条件情報\nBoundaryコンポーネントのBoundaryアウトプットを接続してください。";
            public const string Load = "荷重情報\n～LoadコンポーネントのLoadアウトプットを接続してください。";
            public const string Joint = "鉄骨継手情報\nJoint ElementコンポーネントのJointアウトプットを接続してください。";
            /// <summary>
            /// GridXList, GridYList and FloorList are coordinate values in metres, along X, along
            /// Y, and the Z level of each storey.
            /// </summary>
            public const string GridXList = "X軸の座標値 [m]";
            public const string GridYList = "Y軸の座標値 [m]";
            public const string FloorList = "層のZ座標値 [m]";
            /// <summary>
            /// CalLock and RenderLock have the same wording as Solver.CalLock and Solver.RenderLock
            /// but are separate literals, so keep the two pairs in step. CalLock stops computation
            /// but keeps the last results, so switching the display still works. RenderLock skips
            /// drawing such as deformation to reduce load.
            /// </summary>
            public const string CalLock = "True時に計算処理を停止します。結果は保持されるため描画の切り替えは有効です。";
            public const string RenderLock = "True時に変形などのレンダリング処理を停止します。計算負荷が減り、処理速度が向上します。";
            /// <summary>
            /// Lists the components whose Model input takes this output. The Model input texts in
            /// Export, RCSteelBarAssemble, ModelView and SteelJointAssemble name this output in
            /// turn.
            /// </summary>
            public const string Model = "モデル情報\nSolver, Export, SteelBarAssemble, RCSteelBarAssemble, ModelViewコンポーネントのModelインプットに接続してください。";
            public const string SectionBrep = "部材モデル(Brep)";
            public const string WallSlabBrep = "壁・床のモデル(Brep)";
            public const string Line = "部材線分(Line)";
            public const string Property = "部材の属性情報";
            public const string SectionColor = "部材の表示色";
            public const string Log = "ログ情報";
        }

        /// <summary>
        /// Texts for the beam-element component. Its Description names Line, ElementName and
        /// MaterialName as the required inputs; the rest are optional.
        /// </summary>
        public static class BeamElement
        {
            public const string Description = "構造モデル及び解析モデルの梁要素をLineから作成するコンポーネント\nLine、ElementName、MaterialNameのインプットの入力は必須です。";

            public const string LineInput = "部材線分 [m]\n※曲線(Curve)データは入力できません。";
            public const string ElementName = "SectionListと対応させる断面名称";
            public const string MaterialName = "MaterialListと対応させる材料名称";
            /// <summary>
            /// Four element-type choices: general beam, truss, tension-only and compression-only.
            /// </summary>
            public const string ElementType = "梁要素タイプの選択\n一般梁要素, トラス要素, 引張専用要素, 圧縮専用要素から選択してください。";
            /// <summary>
            /// Notes that StructureType in the section list takes precedence, so this input doesn't
            /// need a value.
            /// </summary>
            public const string StructureType = "構造タイプ\n※SectionListのStructureTypeが優先されるため入力は不要です。";
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            /// <summary>
            /// Five joint choices. Only the last (direct entry) reads the JointStiffness input.
            /// DeconstructCurveSetting.JointType numbers these same choices 0 to 4 in this order,
            /// and CurveSetting.JointType repeats this exact literal.
            /// </summary>
            public const string JointType = "接合タイプ\n固-固, ピン-固定, 固定-ピン, ピン-ピン, 直接入力から選択してください。\n直接入力とした場合はJointStiffnessインプットに回転剛性を入力してください。";
            /// <summary>
            /// Set CoFlag to True to turn on automatic alignment of the element axes. RefType and
            /// the Ref inputs below are only meaningful when it is on.
            /// </summary>
            public const string CoFlag = "要素座標軸の自動整列機能を有効にするか\n True:有効にする\n False:有効にしない";
            /// <summary>
            /// Each of the four reference types needs its matching input: vector needs RefVector,
            /// origin needs RefPoint, curve needs RefCurve, surface needs RefBrep. JointElement
            /// calls the surface input RefSurface.
            /// </summary>
            public const string RefType = "要素座標軸の自動整列に使用する参照タイプ\nベクトル指定, 原点指定, カーブ指定, 曲面指定から選択してください。\n対応するRef-〇インプットを必ず入力してください。";
            public const string RefVector = "要素座標軸の自動整列機能で利用する参照ベクトル\n Ref-Typeがベクトル指定の時に入力してください。";
            public const string RefPoint = "要素座標軸の自動整列機能で利用する参照点\n Ref-Typeが原点指定の時に入力してください。";
            public const string RefCurve = "要素座標軸の自動整列機能で利用する参照曲線\n Ref-Typeがカーブ指定の時に入力してください。";
            public const string RefBrep = "要素座標軸の自動整列機能で利用する参照曲面\n Ref-Typeが参照曲面指定の時に入力してください。";
            public const string Color = "モデルの表示色";
            /// <summary>
            /// Nine placements of the section relative to the line, set out three per line in a
            /// vertical-by-horizontal grid. JointElement, SectionDisplay and SteelJointDisplay
            /// offer only the CENTER, TOP and BOTTOM column.
            /// </summary>
            public const string Position = "線分に対する部材断面の配置位置\nCENTER       : 中心   , TOP:天端         , BOTTOM: 下端\nCENTER LEFT  : 左中心 , TOP LEFT:左天端  , BOTTOM LEFT: 左下端\nCENTER RIGHT : 右中心 , TOP RIGHT:右天端 , BOTTOM RIGHT: 右下端";
            public const string Group = "グループ番号";
            public const string UserText = "ユーザーテキスト ( 任意のテキストを入力することができます。 )";
            public const string ID = "mgtファイル出力時の要素番号指定";
            /// <summary>
            /// The offset is applied after Position. The vector's components are read along the
            /// element axes, so (0, 0.1, 0) moves the section by 0.1 along the element y axis. A
            /// list of vectors is accepted.
            /// </summary>
            public const string Offset = "Positionで指定した断面配置から入力したVectorの分だけオフセットします。\n Vectorの各成分が要素座標系の各軸に対応しています。\n リスト入力による複数入力も可能です。";
            /// <summary>
            /// This text alone starts with a \t escape, so its first line is indented unlike every
            /// other text here.
            /// </summary>
            public const string Finishing = "\tRC断面のフカシ寸法を設定します。\nFinishingコンポーネントを接続してください。";
            /// <summary>
            /// True means parameter and False means length. BucklingType uses the opposite mapping
            /// (True means length), so don't copy one into the other.
            /// </summary>
            public const string DivideType = "要素分割の方法\n True:パラメータ指定\n False:長さ指定";
            /// <summary>
            /// The sign picks the end the position is measured from. In length mode, 2.0 is 2 m
            /// from the start and -2.0 is 2 m from the end. In parameter mode, 0.25 is a quarter of
            /// the length from the start and -0.25 a quarter from the end.
            /// </summary>
            public const string DivideLength = "要素分割位置パラメータ\n長さ指定の場合は長さ[m], パラメータ指定の場合は0以上1以下の値\n長さ指定の時、正値:始点からの長さ　負値:終点からの長さ\nパラメータ指定の時、正値:始点からの長さの割合　負値:終点からの長さの割合";
            public const string BucklingType = "座屈長さの指定方法\n True:長さ指定\n False:パラメータ指定";
            /// <summary>
            /// Expects a two-item list: index 0 is the buckling length for the element z axis and
            /// index 1 for the y axis. In length mode, [3.0, 1.5] gives 3 m and 1.5 m.
            /// </summary>
            public const string BucklingLength = "座屈長さのパラメータ\n長さ指定の場合は長さ[m], パラメータ指定の場合は0以上1以下の値\nインデックス0:要素座標系z軸方向の座屈長さ\nインデックス1:要素座標系y軸方向の座屈長さ";
            /// <summary>
            /// Used only when JointType is set to direct entry. Its value comes from the
            /// JointStiffness component's output.
            /// </summary>
            public const string JointStiffness = "回転剛性値 [kNm/rad]\nJointTypeを直接入力とした場合に使用します。\nJointStiffnessコンポーネントを接続してください。";
            public const string Element = "部材モデル情報\nAssembleコンポーネントのElementインプットに接続してください。";
            /// <summary>
            /// Same wording as JointElement.Joint. Both feed Assemble's Joint input, which
            /// SteelJointAssemble needs in order to draw joints.
            /// </summary>
            public const string Joint = "鉄骨継手モデル情報\nAssembleコンポーネントのJointインプットに接続してください。\nSteel Joint Assembleコンポーネントで鉄骨継手を表示したい場合に接続してください。";
        }

        /// <summary>
        /// Texts for the boundary-condition component. The six flags fix translations and rotations
        /// about the global axes, True meaning restrained. All six True gives a fixed support. DX,
        /// DY and DZ True with RX, RY and RZ False gives a pin. The radio buttons only display the
        /// result and can't change it.
        /// </summary>
        public static class Boundary
        {
            public const string Description = "解析モデルの境界条件を点データから作成するコンポーネント\n境界条件の変更は自動で配置されたBoolean Toggleコンポーネントで切り替えます。\nまたコンポーネントの下部のラジオボタンでは設定した境界条件を表示しています。ラジオボタンでの入力切替はできません。";

            public const string Point = "境界条件を設定する点 [m]";
            public const string DX = "全体座標系X軸方向の並進自由度の拘束条件\nFalse:拘束しない　True:拘束する";
            public const string DY = "全体座標系Y軸方向の並進自由度の拘束条件\nFalse:拘束しない　True:拘束する";
            public const string DZ = "全体座標系Z軸方向の並進自由度の拘束条件\nFalse:拘束しない　True:拘束する";
            public const string RX = "全体座標系X軸回りの回転自由度の拘束条件\nFalse:拘束しない　True:拘束する";
            public const string RY = "全体座標系Y軸回りの回転自由度の拘束条件\nFalse:拘束しない　True:拘束する";
            public const string RZ = "全体座標系Z軸回りの回転自由度の拘束条件\nFalse:拘束しない　True:拘束する";
            public const string BoundaryOutput = "境界条件情報\nAssembleコンポーネントのBoundaryインプットに接続してください。";
        }

        /// <summary>
        /// Texts for the per-curve settings fed into IntersectCurves. JointType and JointStiffness
        /// repeat BeamElement's literals.
        /// </summary>
        public static class CurveSetting
        {
            public const string Description = "Intersect Curvesコンポーネントで交差計算を行う線分の設定を行うコンポーネント";


            public const string Crvs = "設定を行う線分あるいは曲線 [m]";
            public const string JointType = "接合タイプ\n固-固, ピン-固定, 固定-ピン, ピン-ピン, 直接入力から選択してください。\n直接入力とした場合はJointStiffnessインプットに回転剛性を入力してください。";
            /// <summary>
            /// Two rules for assigning JointType. Take a line split into three pieces by two
            /// crossings: the first rule sets end conditions on all three pieces, while the second
            /// sets them only at the original start and end points.
            /// </summary>
            public const string JointTypeRule = "接合タイプの割り当て方法\n分割後の全ての線分 : 分割処理後の線分ごとにJointTypeインプットで指定した材端条件が設定されます。\n元の線分の材端のみ : 分割前の線分の始点と終点にのみJointTypeインプットで指定した材端条件が設定されます。";
            public const string JointStiffness = "回転剛性値 [kNm/rad]\nJointTypeを直接入力とした場合に使用します。\nJointStiffnessコンポーネントを接続してください。";
            public const string CS = "Intersect Curvesコンポーネントに接続してください。";
        }

        /// <summary>
        /// Texts for reading IntersectCurves results. The Description says the output tree has one
        /// branch per input line.
        /// </summary>
        public static class DeconstructCurveSetting
        {
            public const string Description ="Intersect Curvesコンポーネントでの交差計算処理結果を取得するコンポーネント\n出力されるデータは線分ごとに階層に分かれています。";

            public const string CS = "Intersect Curvesコンポーネントを接続してください。";
            public const string Crv = "交差計算後の線分 [m]";
            /// <summary>
            /// Numeric joint codes 0 to 4, in the same order as the choices in
            /// BeamElement.JointType. This output is meant to be connected to that input.
            /// </summary>
            public const string JointType = "接合タイプ\n0:固-固\n1:ピン-固定\n2:固定-ピン\n3:ピン-ピン\n4:直接入力\nBeam ElementコンポーネントのJointTypeインプットに接続してください。";
            /// <summary>
            /// One value covers four cases. 0.0 is a pin; a value strictly between 0 and 1, such as
            /// 0.5, is a ratio of the member's own rotational stiffness; 1.0 is rigid; and a value
            /// above 1, such as 500, is a stiffness of 500 kNm/rad. The same scale appears in
            /// JointStiffness.Description.
            /// </summary>
            public const string JointStiffness = "回転剛性の設定値\n 0.0           : ピン接合\n 0.0 < p < 1.0 : 部材に対する回転剛性の割合\n 1.0           : 剛接合\n p > 1.0       : 回転剛性の直接指定[kNm/rad]";
        }

        public static class DeleteDuplicateLines
        {
            public const string Description = "重複している線分を削除するコンポーネント";


            public const string LineInput = "線分 [m]";
            /// <summary>
            /// Duplicates are found with a strict less-than on start and end node distances. With a
            /// threshold of 0.01 m, endpoints 0.005 m apart count as duplicates, but endpoints
            /// exactly 0.01 m apart don't.
            /// </summary>
            public const string Threshold = "しきい値[m]\n始点と終点の節点間距離がしきい値未満の時に重複していると判定されます。";
            public const string LineOutput = "重複を削除した線分 [m]";
        }

        public static class DeleteDuplicatePoints
        {
            public const string Description = "重複している点を削除するコンポーネント";

            public const string PointInput = "点 [m]";
            /// <summary>
            /// Same strict rule for single points: with a threshold of 0.01, points 0.009 apart
            /// merge and points 0.01 apart stay separate.
            /// </summary>
            public const string Threshold = "しきい値[m]\n節点間距離がしきい値未満の時に重複していると判定されます。";
            public const string PointOutput = "重複を削除した点 [m]";
        }

        /// <summary>
        /// Texts for the modal-analysis component, which its Description marks as still under
        /// development. Only translational loads in LoadCase are turned into mass.
        /// </summary>
        public static class EigenSolver
        {
            public const string Description = "固有値解析を行うコンポーネント\n※開発中のコンポーネントです。";

            public const string LoadCase = "荷重を質量に変換する荷重ケース\n並進方向荷重のみ対応";
            public const string NumModes = "固有値解析の最大次数";
            public const string DisplayModeNo = "固有モードを表示する次数";
            /// <summary>
            /// For all three result lists, the index is the mode number minus 1, so the first mode
            /// is at index 0 and the third at index 2.
            /// </summary>
            public const string AngularFrequencies = "固有円振動数 [rad/s]\nインデックス=次数-1";
            public const string Frequencies = "固有振動数 [Hz]\nインデックス=次数-1";
            public const string Periods = "固有周期 [s]\nインデックス=次数-1";
            /// <summary>
            /// The path is {mode; node index}, and each branch holds six items, 0 to 5, for DX, DY,
            /// DZ, RX, RY and RZ.
            /// </summary>
            public const string EigenVectors = "固有ベクトル\nパス番号:{次数;節点インデックス}\n0:DX成分\n1:DY成分\n2:DZ成分\n3:RX成分\n4:RY成分\n5:RZ成分";
        }

        public static class Export
        {
            public const string Description = "モデル情報をファイル出力するコンポーネント\nSettingボタンをクリックして表示されるフォームから出力時の設定を変更することができます。\nExportボタンをクリックするとファイルの保存先を選択してファイルを出力することができます。";

            public const string Model = "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。";
            /// <summary>
            /// Output and Path let the file be written from inputs rather than the Export button.
            /// Path has to be set when Output is used.
            /// </summary>
            public const string Output = "ファイルを出力するか?\nFalse:出力しない\nTrue:出力する";
            public const string Path = "ファイルの保存先\nOutputインプットを使って出力するときは設定してください。";
            public const string Log = "ログ情報";
        }

        /// <summary>
        /// Filter texts. A key marked with * causes a Value List to be generated on the Values
        /// input. ModelView.Filters and SolverView.Filters say that several filters combine so that
        /// only members meeting all of them are shown.
        /// </summary>
        public static class Filter
        {
            public const string Description = "フィルタリング条件を設定するコンポーネント\nModel View, Solver Viewコンポーネントで使用します。";
            public const string Key = "フィルタリングを行う属性のキー\nValue Listコンポーネントから選択してください。\n*の付いているキーはValuesインプットにValue Listコンポーネントが生成されます。";
            public const string Values = "フィルタリングを行う属性の値";

            public const string FilterOutput = "フィルタリング条件\nModel View, Solver ViewコンポーネントのFilterインプットに接続してください。";
        }

        /// <summary>
        /// Four finishing thicknesses in metres for RC members, on the top, bottom, left and right
        /// faces. The output goes to BeamElement.Finishing.
        /// </summary>
        public static class Finishing
        {
            public const string Description = "構造モデルのRC部材のフカシ寸法を設定するコンポーネント";

            public const string Top = "天端の仕上げ寸法 [m]";
            public const string Bottom = "下端の仕上げ寸法 [m]";
            public const string Left = "左端の仕上げ寸法 [m]";
            public const string Right = "右端の仕上げ寸法 [m]";
            public const string FinishingOutput = "仕上げ情報\nBeamElementコンポーネントのFinishingインプットに接続してください。";
        }

        /// <summary>
        /// Texts for the floor-load component. BeamCount and BeamLoad both default to zero.
        /// </summary>
        public static class FloorLoad
        {
            public const string Description = "解析モデルの床荷重をサーフェス(Brep)から作成するコンポーネント";


            public const string Brep = "荷重を作用させるサーフェス(Brep) [m]";
            public const string FloorLoadType = "荷重伝達方向";
            /// <summary>
            /// The six direction choices, local or global X, Y and Z, are written identically in
            /// PressureLoad.Direction and UniformLoad.Direction. Edit all three together.
            /// </summary>
            public const string FloorLoadDirection = "荷重作用方向\nLocalX  : 要素座標系X方向\nLocalY  : 要素座標系Y方向\nLocalZ  : 要素座標系Z方向\nGlobalX : 全体座標系X方向\nGlobalY : 全体座標系Y方向\nGlobalZ : 全体座標系Z方向";
            public const string BeamCount = "小梁本数　初期値は0本です。\n0の時はSolverコンポーネントでの解析に反映されます。";
            public const string BeamDirection = "小梁方向";
            public const string BeamLoad = "小梁の自重 [kN/m]　初期値は0kN/mです。";
            public const string LoadName = "FloorLoadListと対応させる床荷重名称";
            public const string Load = "荷重情報\nAssembleコンポーネントのLoadインプットに接続してください。";
        }

        public static class GravityLoad
        {
            public const string Description = "自重荷重を作成するコンポーネント";

            /// <summary>
            /// One global-coordinate vector gives both the direction and the magnitude of the
            /// self-weight load.
            /// </summary>
            public const string Vector = "荷重の全体座標系における向きと大きさを示すベクトル";
            public const string LoadCase = "荷重ケース名";
            public const string Load = "荷重情報\nAssembleコンポーネントのLoadインプットに接続してください。";
        }

        public static class IntersectCurves
        {
            /// <summary>
            /// The number of inputs and outputs can be changed. The context-menu item Export As
            /// Line switches the output between lines and curves.
            /// </summary>
            public const string Description = "Curve Settingコンポーネントで設定した情報を元に線分の交差計算を行うコンポーネント\nインプットおよびアウトプットの数は変更することができます。\nコンポーネントを右クリックして表示されるメニューのExport As Lineをクリックすると線分出力と曲線出力を切り替えることができます。";

            public const string Input = "CurveSettingコンポーネントを接続してください。";
            public const string Output = "Deconstruct Curve Settingコンポーネントに接続してください。";
        }

        /// <summary>
        /// Mirrors BeamElement's input names so the two components line up. Inputs this component
        /// ignores use NotUsedParam. ElementName refers to JoinstList, spelled as it stands.
        /// </summary>
        public static class JointElement
        {
            public const string Description = "構造モデルの鉄骨継手を線データから作成するコンポーネント\n表示はSteel Joint Assembleコンポーネントで行います。";


            public const string Line = "部材線分 [m]\n※曲線(Curve)データは入力できません。";
            public const string ElementName = "JoinstListと対応させる断面名称";
            public const string MaterialName = "MaterialListと対応させる材料名称";
            public const string ElementType = NotUsedParam;
            public const string StructureType = NotUsedParam;
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            public const string JointType = NotUsedParam;
            public const string CoFlag = "要素座標軸の自動整列機能を有効にするか\n True:有効にする\n False:有効にしない";
            public const string RefType = "要素座標軸の自動整列に使用する参照タイプ\nベクトル指定, 原点指定, カーブ指定, 曲面指定から選択してください。\n対応するRef-〇インプットを必ず入力してください。";
            public const string RefVector = "要素座標軸の自動整列機能で利用する参照ベクトル\n Ref-Typeがベクトル指定の時に入力してください。";
            public const string RefPoint = "要素座標軸の自動整列機能で利用する参照点\n Ref-Typeが原点指定の時に入力してください。";
            public const string RefCurve = "要素座標軸の自動整列機能で利用する参照曲線\n Ref-Typeがカーブ指定の時に入力してください。";
            public const string RefSurface = "要素座標軸の自動整列機能で利用する参照曲面\n Ref-Typeが参照曲面指定の時に入力してください。";
            public const string Color = "モデルの表示色";
            public const string Position = "線分に対する部材断面の配置位置\nCENTER:中心\nTOP:天端\nBOTTOM:下端";
            public const string Group = "グループ番号";
            public const string UserText = "ユーザーテキスト ( 任意のテキストを入力することができます。 )";
            public const string Joint = "鉄骨継手モデル情報\nAssembleコンポーネントのJointインプットに接続してください。\nSteel Joint Assembleコンポーネントで鉄骨継手を表示したい場合に接続してください。";
        }

        /// <summary>
        /// The four stiffnesses use suffix i for the start end and j for the end end, about the
        /// element y and z axes. The same i and j suffixes appear in SectionCalculation and
        /// Solver.Stress.
        /// </summary>
        public static class JointStiffness
        {
            public const string Description = "解析モデルの梁要素の材端回転剛性を設定するコンポーネント\n 0.0           : ピン接合\n 0.0 < p < 1.0 : 部材に対する回転剛性の割合\n 1.0           : 剛接合\n p > 1.0       : 回転剛性の直接指定";

            public const string KRyi = "始点側の要素座標系y軸回りの回転剛性\n直接指定の場合の単位は kNm/rad です。";
            public const string KRyj = "終点側の要素座標系y軸回りの回転剛性\n直接指定の場合の単位は kNm/rad です。";
            public const string KRzi = "始点側の要素座標系z軸回りの回転剛性\n直接指定の場合の単位は kNm/rad です。";
            public const string KRzj = "終点側の要素座標系z軸回りの回転剛性\n直接指定の場合の単位は kNm/rad です。";
            public const string JointStiffnessOutput = "材端回転剛性情報\nBeamElementコンポーネントのJointStiffnessインプットに接続してください。";
        }

        /// <summary>
        /// Which inputs apply depends on MaterialType: SteelCode for steel, RCCode for RC, and E
        /// through Fs only when "other" is chosen.
        /// </summary>
        public static class MaterialDefinition
        {
            public const string Description = "材料情報を定義するコンポーネント";


            public const string Name = "材料名称";
            public const string MaterialType = "材料種別";
            public const string SteelCode = "鉄骨の規格名\nMaterialTypeで鉄骨を選んだ場合に使用します。";
            public const string RCCode = "コンクリートの規格名\nMaterialTypeでRCを選んだ場合に使用します。";
            public const string E = "ヤング係数\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Poisson = "ポワソン比\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Expansion = "線膨張係数\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string WeightDensity = "比重\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string MassDensity = "質量密度\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Fc = "基準圧縮強度\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Ft = "基準引張強度\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Fb = "基準曲げ強度\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Fs = "基準せん断強度\n※MaterialTypeでその他を選択した場合に使用します。";
            public const string Material = "材料情報\nAssembleコンポーネントのMaterialインプットに接続してください。";
        }

        public static class MeshElement
        {
            public const string Description = "構造モデル及び解析モデルの板要素をMeshから作成するコンポーネント";


            public const string Mesh = "板要素に変換するメッシュ [m]\nSurfaceやBrepは入力できません";
            public const string ThickNo = "ThickListと対応させる厚さ番号";
            public const string MaterialName = "MaterialListと対応させる材料名称";
            /// <summary>
            /// Four plate types, thick or thin, each with or without in-plane rotation. The note
            /// says the shell solver supports only thin plates without in-plane rotation.
            /// </summary>
            public const string ThickType = "板要素タイプ\n以下の4種類から選択してください。\n厚板 ( 面内回転自由度を含まない )\n薄板 ( 面内回転自由度を含まない )\n厚板 ( 面内回転自由度を含む )\n薄板 ( 面内回転自由度を含む )\n※SolverShell(WIP)コンポーネントで対応しているのは薄板 ( 面内回転自由度を含まない )のみです。";
            public const string Rotation = NotUsedParam;
            public const string Color = "モデルの表示色";
            public const string Group = "グループ番号";
            public const string UserText = "ユーザーテキスト ( 任意のテキストを入力することができます。 )";
            public const string Element = "部材モデル情報\nAssembleコンポーネントのElementインプットに接続してください。";
        }

        public static class ModelView
        {
            public const string Description = "フィルタリングを行った構造モデルを表示するコンポーネント";

            public const string Model ="モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。";
            public const string Filters = "FilterコンポーネントのFilterアウトプットを接続してください。\n複数入力された場合は全ての条件を満たす部材のみが表示されます。";
        }

        /// <summary>
        /// Nodal load in global axes: X, Y and Z forces in kN, and MX, MY and MZ moments in kNm.
        /// </summary>
        public static class PointLoad
        {
            public const string Description = "解析モデルの節点荷重情報を点(Point)から作成するコンポーネント";

            public const string Point = "荷重を作用させる点 [m]";
            public const string X = "全体座標系X軸方向の荷重値 [kN]";
            public const string Y = "全体座標系Y軸方向の荷重値 [kN]";
            public const string Z = "全体座標系Z軸方向の荷重値 [kN]";
            public const string MX = "全体座標系X軸回りのモーメント荷重値 [kNm]";
            public const string MY = "全体座標系Y軸回りのモーメント荷重値 [kNm]";
            public const string MZ = "全体座標系Z軸回りのモーメント荷重値 [kNm]";
            public const string LoadCase = "荷重ケース名";
            public const string Load = "荷重情報\nAssembleコンポーネントのLoadインプットに接続してください。";
        }

        public static class PressureLoad
        {
            public const string Description = "解析モデルの圧力荷重情報をメッシュ(Mesh)から作成するコンポーネント";


            public const string Mesh = "荷重を作用させるメッシュ(Mesh) [m]\n※曲面(Surface, Brep)は入力できません。";
            /// <summary>
            /// Pressure in kN per square metre. The mesh must be a Mesh; Surface and Brep inputs
            /// aren't accepted.
            /// </summary>
            public const string Value = "圧力荷重値 [kN/㎡]";
            public const string Direction = "荷重作用方向\nLocalX  : 要素座標系X方向\nLocalY  : 要素座標系Y方向\nLocalZ  : 要素座標系Z方向\nGlobalX : 全体座標系X方向\nGlobalY : 全体座標系Y方向\nGlobalZ : 全体座標系Z方向";
            public const string LoadCase = "荷重ケース名";
            public const string Load = "荷重情報\nAssembleコンポーネントのLoadインプットに接続してください。";
        }

        /// <summary>
        /// RC beam bar display. Bar counts are given per layer (upper or lower, first or second),
        /// and every size is in metres, so a 25 mm main bar is entered as 0.025.
        /// </summary>
        public static class RCBeamSection
        {
            public const string Description = "RC梁の配筋を表示するコンポーネント";

            public const string Line = "部材線分(Line) [m]";
            public const string B = "梁幅 [m]";
            public const string D = "梁せい [m]";
            public const string c = "かぶり厚さ [m]";
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            public const string OffsetX = "使用しないインプットです。入力は不要です。";
            public const string OffsetY = "使用しないインプットです。入力は不要です。";
            public const string UpperSteel1 = "上端1段目の主筋本数";
            public const string LowerSteel1 = "下端1段目の主筋本数";
            public const string UpperSteel2 = "上端2段目の主筋本数";
            public const string LowerSteel2 = "下端2段目の主筋本数";
            public const string dt2Upper = "使用しないインプットです。入力は不要です。";
            public const string dt2Lower = "使用しないインプットです。入力は不要です。";
            public const string MainD = "主筋径 [m]";
            public const string BandPitch = "あばら筋ピッチ [m]";
            public const string BandStart = "梁端部からのあばら筋の開始位置 [m]";
            public const string BandD = "あばら筋径[m]";
            public const string SectionBrep = "部材断面 [m]";
            public const string SteelBarBrep = "鉄筋モデル(Brep)";
        }

        public static class RCColumnSection
        {
            public const string Description = "RC柱の配筋を表示するコンポーネント";


            /// <summary>
            /// The line has to run along the global Z axis. XSteel and YSteel give the main-bar
            /// count along each global axis, and OffsetX and OffsetY shift the centre.
            /// </summary>
            public const string Line = "部材線分 [m]\n※全体座標系Z軸方向の線分としてください。";
            public const string Xsize = "柱幅(全体座標系X方向) [m]";
            public const string Ysize = "柱せい(全体座標系Y方向) [m]";
            public const string c = "かぶり厚さ [m]";
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            public const string OffsetX = "全体座標系X軸方向の中心位置のオフセット [m]";
            public const string OffsetY = "全体座標系Y軸方向の中心位置のオフセット [m]";
            public const string XSteel = "全体座標系X軸方向主筋本数";
            public const string YSteel = "全体座標系Y軸方向主筋本数";
            public const string MainD = "主筋径 [m]";
            public const string BandPitch = "帯筋ピッチ [m]";
            public const string BandStart = "始点からの帯筋の開始位置 [m]";
            public const string BandD = "帯筋径 [m]";
            public const string SectionBrep = "部材断面 [m]";
            public const string SteelBarBrep = "鉄筋モデル(Brep)";
        }

        public static class RCSlabWallSection
        {
            public const string Description = "RCスラブの配筋を表示するコンポーネント";

            public const string Surface = "スラブの範囲を示すサーフェス(Surface) [m]";
            /// <summary>
            /// Type is 0 for single and 1 for double reinforcement. Direction is 0 for main bars
            /// along the surface's u direction and 1 for its v direction.
            /// </summary>
            public const string Type = "配筋タイプ\n0 : シングル\n1 : ダブル";
            public const string t = "スラブ厚あるいは壁厚 [m]";
            public const string c = "かぶり厚さ [m]";
            public const string Rotation = "使用しないインプットです。入力は不要です。";
            public const string MainD = "主筋径 [m]";
            public const string MainSteelPitch = "主筋ピッチ [m]";
            public const string SubD = "配力筋径 [m]";
            public const string SubSteelPitch = "配力筋ピッチ [m]";
            public const string Direction = "主筋方向\n0 : サーフェスのu方向\n1 : サーフェスのv方向";
            public const string SectionBrep = "部材断面 [m]";
            public const string SteelBarBrep = "鉄筋モデル(Brep)";
        }

        public static class RCSteelBarAssemble
        {
            /// <summary>
            /// Draws RC reinforcement and reports volume and weight per bar diameter, with main
            /// bars and distribution bars listed separately.
            /// </summary>
            public const string Description = "RC配筋の表示と体積や重量を出力するコンポーネント";


            public const string Model = "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。";
            public const string RenderLock = "True時に変形などのレンダリング処理を停止します。計算負荷が減り、処理速度が向上します。";

            public const string SteelBarBrep = "鉄筋モデル(Brep)";
            public const string MainSteelBarEstimate = "主筋の径ごとの体積と重量";
            public const string SubSteelBarEstimate = "配力筋の径ごとの体積と重量";
        }

        public static class SectionCalculation
        {
            public const string Description = "断面算定を行うコンポーネント";

            public const string ModelInput = "モデル情報\nSolverコンポーネントのModelアウトプットを接続してください。";
            public const string Result = "解析結果情報\nSolverコンポーネントのResultアウトプットを接続してください。";
            public const string Term = "検定を行う荷重継続期間";
            /// <summary>
            /// Nine stresses in N/mm2 per member path, indexed 0 to 8. Index 0 is axial; indices 1
            /// to 4 are the start-end (i) shear and bending values, and 5 to 8 the same values at
            /// the end (j).
            /// </summary>
            public const string StressRatio = "各部材の応力度\nパス番号:部材インデックス\n0:軸応力度Sax [N/mm2]\n1:始点側の要素座標系y軸方向のせん断応力度Tyi [N/mm2]\n2:始点側の要素座標系z軸方向のせん断応力度Tzi [N/mm2]\n3:始点側の要素座標系y軸回りの曲げ応力度Sbyi [N/mm2]\n4:始点側の要素座標系z軸回りの曲げ応力度Sbzi [N/mm2]\n5:終点側の要素座標系y軸方向のせん断応力度Tyj [N/mm2]\n6:終点側の要素座標系z軸方向のせん断応力度Tzj [N/mm2]\n7:終点側の要素座標系y軸回りの曲げ応力度Sbyj [N/mm2]\n8:終点側の要素座標系z軸回りの曲げ応力度Sbzj [N/mm2]";
            /// <summary>
            /// Thirteen ratios indexed 0 to 12. Indices 0 to 8 follow the same layout as
            /// StressRatio; 9 and 10 combine axial force with biaxial bending at i and j; 11 and 12
            /// are combined stress at i and j.
            /// </summary>
            public const string AllowableStressRatio = "検定比\n0:軸力NA\n1:始点側の要素座標系y軸方向のせん断力QyAi\n2:終点側の要素座標系z軸方向のせん断力QzAi\n3:始点側の要素座標系y軸回りの曲げモーメントMyAi\n4:始点側の要素座標系z軸回りの曲げモーメントMzAi\n5:終点側の要素座標系y軸方向のせん断力QyAj\n6:終点側の要素座標系z軸方向のせん断力QzAj\n7:終点側の要素座標系y軸回りの曲げモーメントMyAj\n8:終点側の要素座標系z軸回りの曲げモーメントMzAj\n9:始点側の軸力+2軸曲げNA+MyAi+MzAi\n10:終点側の軸力+2軸曲げNA+MyAj+MzAj\n11:始点側の組合せ応力度N+Mi+Qi\n12:終点側の組合せ応力度N+Mj+Qj";
            /// <summary>
            /// Seven ratios indexed 0 to 6. Here i and j are merged into one value per kind, with
            /// the two combined checks at indices 5 and 6. MinAllowableStressRatio uses the same
            /// literal text.
            /// </summary>
            public const string MaxAllowableStressRatio = "最大検定比\n0:軸力NA\n1:要素座標系y軸方向のせん断力QyA\n2:要素座標系z軸方向のせん断力QzA\n3:要素座標系y軸回りの曲げモーメントMyA\n4:要素座標系z軸回りの曲げモーメントMzA\n5:軸力+2軸曲げNA+MyA+MzA\n6:組合せ応力度N+M+Q";
            public const string MinAllowableStressRatio = "最大検定比\n0:軸力NA\n1:要素座標系y軸方向のせん断力QyA\n2:要素座標系z軸方向のせん断力QzA\n3:要素座標系y軸回りの曲げモーメントMyA\n4:要素座標系z軸回りの曲げモーメントMzA\n5:軸力+2軸曲げNA+MyA+MzA\n6:組合せ応力度N+M+Q";
        }

        public static class SectionDefinition
        {
            public const string Description = "断面情報を定義するコンポーネント";

            public const string Name = "断面名称";
            public const string SectionType = "形状タイプ";
            public const string P1 = "断面形状パラメータ";
            public const string StructureType = "構造タイプ";
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            public const string Material = "材料名称";
            public const string Profile = "任意の文字列を入力してください。";
            /// <summary>
            /// This output goes into Assemble.Section, whose text accepts it in place of the CSV
            /// section list.
            /// </summary>
            public const string Section = "断面情報\nAssembleコンポーネントのSectionインプットに入力してください。";
        }

        public static class SectionDisplay
        {
            public const string Description = "鉄骨断面を表示するコンポーネント";


            public const string Line = "断面を表示する線分 [m]";
            public const string H = "せい [m]";
            public const string B = "幅 [m]";
            public const string tw = "ウェブ板厚 [m]";
            public const string tf = "フランジ板厚 [m]";
            /// <summary>
            /// N is the polygon's vertex count and is read only when SectionType is Polygon. The
            /// other symbols in SectionType pick pipe, box, H (two orientations), L, T and C
            /// shapes.
            /// </summary>
            public const string N = "多角形断面の時の頂点数\nSectionTypeインプットがPolygonの時に使用します。";
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            /// <summary>
            /// Offset is measured along the member axis from both the start and the end, and the
            /// section is generated from the offset points.
            /// </summary>
            public const string Offset = "始点と終点からの材軸方向のオフセット距離[m]\nオフセットした位置から断面が生成されます。";
            public const string SectionType = "断面タイプ\n〇: パイプ\n□: ボックス\nI:H形(縦)\nH:H形(横)\nL:L型\nT:T型\nC:C型\nPolygon:多角形";
            public const string Position = "線分に対する部材断面の配置位置\nCENTER:中心\nTOP:天端\nBOTTOM:下端";
            public const string Color = "モデルの表示色";
            public const string SectionBrep = "部材断面 [m]";
        }

        public static class SelectLines
        {
            public const string Description = "指定した座標値あるいは平面上にある線分を抽出するコンポーネント";

            public const string Line = "線分 [m]";
            /// <summary>
            /// Three kinds of selection: an exact coordinate, a surface, or a coordinate range. A
            /// line is selected only when both endpoints meet the test. Value goes with the
            /// coordinate modes, Surface with the surface mode, and Domain with the range modes.
            /// </summary>
            public const string SelectType = "抽出したい座標値あるいは平面\nX座標[m], Y座標[m], Z座標[m] : 始点と終点の両方が指定した座標値の線分を選択します。\nサーフェス : 始点と終点の両方が指定したサーフェス上に存在する線分を選択します。\nX座標範囲[m], Y座標範囲[m], Z座標範囲[m] : 始点と終点の両方が指定した範囲内の線分を選択します。";
            public const string Value = "座標値 [m]\n数値を入力してください。";
            public const string Surface = "参照サーフェス [m]\nSelectTypeインプットでサーフェスを指定した場合に使用します。";
            public const string Domain = "座標値の範囲 [m]\nDomainを入力してください。";
            public const string SelectLine = "抽出された線分 [m]";
            /// <summary>
            /// Every input line ends up in exactly one of the two outputs, selected or not
            /// selected.
            /// </summary>
            public const string NotSelectLine = "抽出されなかった線分 [m]";
        }

        public static class SelectPoints
        {


            public const string Description = "指定した座標値あるいは平面上にある点を抽出するコンポーネント";
            
            public const string Point = "点 [m]";
            /// <summary>
            /// Same three kinds of selection as SelectLines, applied to each point on its own.
            /// </summary>
            public const string SelectType = "抽出したい座標値あるいは平面\nX座標[m], Y座標[m], Z座標[m] : 指定した座標値の節点を選択します。\nサーフェス : 指定したサーフェス上に存在する節点を選択します。\nX座標範囲[m], Y座標範囲[m], Z座標範囲[m] : 指定した範囲内の節点を選択します。";
            public const string Value = "座標値 [m]\n数値を入力してください。";
            public const string Surface = "参照サーフェス [m]\nSelectTypeインプットでサーフェスを指定した場合に使用します。";
            public const string Domain = "座標値の範囲 [m]\nDomainを入力してください。";
            public const string SelectPoint = "抽出された点 [m]";
            public const string NotSelectPoint = "抽出されなかった点 [m]";
        }

        /// <summary>
        /// Texts for the shell solver, marked as under development. The legend outputs connect to
        /// the C, T and R inputs of a Legend component.
        /// </summary>
        public static class ShellSolver
        {
            public const string Description = "梁要素・板要素の弾性応力解析を行うコンポーネント\n※開発中のコンポーネントです。\n Result Displayボタンをクリックすると表示されるラジオボタンから応力図などを表示することができます。";


            public const string AlignPlane = "応力ベクトルの表示方向を指定する平面\n入力した平面のX軸方向に応力ベクトルが表示されます。";
            public const string Estimate = "材料別に長さや体積等を集計した文字列\n符号名,長さ [m],体積 [m3],重量 [ton]\n※梁要素のみ算定されます。";
            public const string LegendColor = "凡例の色情報\nLegendコンポーネントのCインプットに接続してください。";
            public const string LegendNumber = "凡例の値\nLegendコンポーネントのTインプットに接続してください。";
            public const string LegendPosition = "凡例の位置\nLegendコンポーネントのRインプットに接続してください。";
            public const string MembraneStress = "単位長さ当たりの面内応力情報\n0:要素座標系x軸方向の軸力Fxx [kN/m]\n1:要素座標系y軸方向の軸力Fyy [kN/m]\n2:要素座標系のy-z平面及びx-z平面に対する単位長さ当たりの面内せん断力Fxy [kN/m]\n3:主軸に対する最大軸力\u00A0Fmax [kN/m]\n4:主軸に対する最小軸力\u00A0Fmin [kN/m]\n5:主応力方向と要素座標軸との角度 [°]";
            public const string BendingStress = "単位幅当たりの面外応力情報\n0:要素座標系x軸回りの曲げモーメントMxx [kNm/m]\n1:要素座標系y軸回りの曲げモーメントMyy [kNm/m]\n2:要素座標系のy-z平面及びx-z平面に対する単位幅当たりのねじりモーメントMxy [kNm/m]\n3:主軸に対する最大曲げモーメント\u00A0Mmax [kNm/m]\n4:主軸に対する最小曲げモーメント\u00A0Mmin [kNm/m]\n5:主応力方向と要素座標軸との角度 [°]";
            public const string DispMesh = "変形後の板要素のメッシュ";
            public const string AxialVec = "面内応力ベクトル(FVector)の線データ";
            public const string MomentVec = "面外応力ベクトル(MVector)の線データ";
        }

        public static class Solver
        {
            public const string Description = "梁要素の弾性応力解析を行うコンポーネント\n Result Displayボタンをクリックすると表示されるラジオボタンから応力図などを表示することができます。";


            public const string ModelInput = "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。";
            /// <summary>
            /// Accepts either a single case name or a combination expression. DL+EX*1.5 means case
            /// DL plus 1.5 times case EX.
            /// </summary>
            public const string LoadCase = "解析を行う荷重ケース名称\nDL+EX*1.5のように荷重組合せを設定することもできます。";
            public const string DisplayParameter = "変形や応力の表示倍率";
            public const string CalLock = "True時に計算処理を停止します。結果は保持されるため描画の切り替えは有効です。";
            public const string RenderLock = "True時に変形などのレンダリング処理を停止します。計算負荷が減り、処理速度が向上します。";

            public const string ModelOutput = "モデル情報\nSection Calculation, Model View, Solver ViewコンポーネントのModelインプットに接続してください。";
            public const string Result = "解析結果情報\nSection CalculationコンポーネントのResultインプットに接続してください。";
            /// <summary>
            /// Displacements are in mm, even though model inputs are in metres. Each node path
            /// holds six items, 0 to 5, for DX, DY, DZ, RX, RY and RZ.
            /// </summary>
            public const string Displacement = "各節点の変形量 [mm]\nパス番号：節点のインデックス\n0:DX\n1:DY\n2:DZ\n3:RX\n4:RY\n5:RZ";
            /// <summary>
            /// Twelve section forces per element path. Indices 0 to 5 are axial, two shears,
            /// torsion and two moments at the start; indices 6 to 11 repeat the same order at the
            /// end.
            /// </summary>
            public const string Stress = "各部材の断面力\nパス番号：要素のインデックス\n0:始点側軸力Ni [kN]\n1:始点側要素座標系y軸方向せん断力Qyi [kN]\n2:始点側要素座標系z軸方向せん断力Qzi [kN]\n3:始点側ねじりモーメントMxi [kNm]\n4:始点側要素座標系y軸回りモーメントMyi [kNm]\n5:始点側要素座標系z軸回りモーメントMzi [kNm]\n6:終点側軸力Ni [kN]\n7:終点側要素座標系y軸方向せん断力Qyi [kN]\n8:終点側要素座標系z軸方向せん断力Qzi [kN]\n9:終点側ねじりモーメントMxi [kNm]\n10:終点側要素座標系y軸回りモーメントMyi [kNm]\n11:終点側要素座標系z軸回りモーメントMzi [kNm]";
            public const string Dlines = "変形後のモデル線分 [mm]\n変形倍率が反映された形状で出力されます。";
            public const string DColors = "変形後のモデル線分に対応する色情報";
            /// <summary>
            /// A comma-separated layout: section name, then A, Asx, Asy, Ix, Iy, K, Zx, Zy, ix, iy,
            /// with each unit listed on the lines below.
            /// </summary>
            public const string SectionProperty = "符号名と断面性能をまとめた文字列\n符号名,A,Asx,Asy,Ix,Iy,K,Zx,Zy,ix,iy\nA:断面積 [mm2]\nAsx:要素座標系y軸方向のせん断力検討用断面積 [mm2]\nAsy:要素座標系z軸方向のせん断力検討用断面積 [mm2]\nIx:要素座標系y軸回りの断面2次モーメント [mm4]\nIy:要素座標系z軸回りの断面2次モーメント [mm4]\nK:サンブナンのねじり定数\nZx:要素座標系y軸回りの断面係数 [mm3]\nZy:要素座標系z軸回りの断面係数 [mm3]\nix:要素座標系y軸回りの断面2次半径 [mm]\niy:要素座標系z軸回りの断面2次半径 [mm]";
            public const string Estimate = "材料別に長さや体積等を集計した文字列\n符号名,長さ [m],体積 [m3],重量 [ton]";
            /// <summary>
            /// Reaction output per support: index 0 is the support point in metres, 1 to 3 are
            /// forces FX to FZ in kN, and 4 to 6 are moments RX to RZ in kNm.
            /// </summary>
            public const string ReactionForceInfo = "反力情報\n0:支持点(Point) [m]\n1:FX [kN]\n2:FY [kN]\n3:FZ [kN]\n4:RX [kNm]\n5:RY [kNm]\n6:RZ [kNm]";
        }

        public static class SolverView
        {
            public const string Description = "フィルタリングを行った解析モデルを表示するコンポーネント";

            public const string Model = "モデル情報\nSolverコンポーネントのModelアウトプットを接続してください。";
            public const string Result = "解析結果情報\nSolverコンポーネントのResultアウトプットを接続してください。";
            public const string Filters = "FilterコンポーネントのFilterアウトプットを接続してください。\n複数入力された場合は全ての条件を満たす部材のみが表示されます。";
        }

        /// <summary>
        /// Spring element. The three translational stiffnesses are in kN/m and the three rotational
        /// stiffnesses in kNm/rad, along or about the element axes.
        /// </summary>
        public static class SpringElement
        {
            public const string Description = "解析モデルのバネ要素を線データから作成するコンポーネント";

            public const string Line = "部材線分 [m]\n※曲線(Curve)データは入力できません。";
            public const string SpringType = "バネ要素タイプ\n一般要素, 圧縮専用要素, 引張専用要素から選択してください";
            public const string SDX = "軸剛性[kN/m]";
            public const string SDY = "要素座標系Y方向せん断剛性[kN/m]";
            public const string SDZ = "要素座標系Z方向せん断剛性[kN/m]";
            public const string SRX = "ねじり剛性[kNm/rad]";
            public const string SRY = "要素座標系Y軸回り回転剛性[kNm/rad]";
            public const string SRZ = "要素座標系Z軸回り回転剛性[kNm/rad]";
            public const string Rotation = "要素座標回転角度 [度]";
            public const string Group = "グループ番号";
            public const string UserText = "ユーザーテキスト ( 任意のテキストを入力することができます。 )";
            public const string Element = "部材モデル情報\nAssembleコンポーネントのElementインプットに接続してください。";
        }

        public static class SteelJointAssemble
        {
            public const string Description = "BeamElementコンポーネント及びJointElementコンポーネントで設定した鉄骨接手を表示するコンポーネント";

            public const string Model = "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。";
            public const string JointMesh = "鉄骨継手のメッシュ [m]";
        }

        /// <summary>
        /// Texts for the H-section joint display. Most inputs map to a column of JoinstList.csv and
        /// of Assemble's joint list, for example H to P1, B to P2, tw to P3 and tf to P4.
        /// </summary>
        public static class SteelJointDisplay
        {
            public const string Description = "H形鋼の継手を表示するコンポーネント\n部材断面と継手のモデルを生成します。";

            public const string Line = "部材線分(Line) [m]";
            public const string H = "梁せい [m]\nJoinstList.csv, Assembleコンポーネント継手リストのP1に対応しています。";
            public const string B = "梁幅 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのP2に対応しています。";
            public const string tw = "ウェブ板厚 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのP3に対応しています。";
            public const string tf = "フランジ板厚 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのP4に対応しています。";
            public const string Rotation = "断面の材軸回りの回転角度 [度]";
            /// <summary>
            /// Needs a two-item list: index 0 is the offset from the start and index 1 from the
            /// end.
            /// </summary>
            public const string Offset = "材端の材軸方向のオフセット量 [m]\nリスト入力が必須です。\n 0:始点側からのオフセット量\n 1:終点側からのオフセット量";
            public const string Type = "断面タイプ\n※Iのみ有効です。";
            public const string WebThick = "ウェブ　添板厚さ [m]\nJoinstList.csv, Assembleコンポーネント継手リストのウェブ厚に対応しています。";
            public const string WebBoltD = "ウェブ　ボルト径 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのウェブボルト径に対応しています。";
            public const string WebBoltN = "ウェブ　ボルトの部材長方向の列数\nJoinstList.csv, Assembleコンポーネント継手リストのnwに対応しています。";
            public const string WebBoltM = "ウェブ　ボルトの梁せい方向の列数\nJoinstList.csv, Assembleコンポーネント継手リストのmwに対応しています。";
            public const string WebBoltGauge = "ウェブ　ボルトのゲージ [m](梁せい方向)\nJoinstList.csv, Assembleコンポーネント継手リストのゲージに対応しています。";
            public const string WebBoltPitch = "ウェブ　ボルトのピッチ [m](材軸方向)\nJoinstList.csv, Assembleコンポーネント継手リストのピッチに対応しています。";
            public const string WebBoltEdge = "ウェブ　ボルトはしあき距離 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのはしあきに対応しています。";
            public const string FlangeOuterThick = "フランジ　外添板厚さ [m]\nJoinstList.csv, Assembleコンポーネント継手リストのフランジ外添板厚に対応しています。";
            public const string FlangeInnerThick = "フランジ　内添板厚さ [m]\nJoinstList.csv, Assembleコンポーネント継手リストのフランジ内添板厚に対応しています。";
            public const string FlangeBoltD = "フランジ　ボルト径 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのフランジボルト径に対応しています。";
            public const string FlangeBoltN = "フランジ　ボルトの部材長方向の列数\nJoinstList.csv, Assembleコンポーネント継手リストのnFに対応しています。";
            public const string FlangeBoltM = "フランジ　ボルトの梁幅方向の列数\nJoinstList.csv, Assembleコンポーネント継手リストのmFに対応しています。";
            public const string FlangeBoltGauge = "フランジ　ボルトのゲージ [m](梁せい方向)\nJoinstList.csv, Assembleコンポーネント継手リストのゲージに対応しています。";
            public const string FlangeBoltPitch = "フランジ　ボルトのピッチ [m](材軸方向)\nJoinstList.csv, Assembleコンポーネント継手リストのピッチに対応しています。";
            public const string FlangeBoltEdge = "フランジ　ボルトはしあき距離 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのはしあきに対応しています。";
            public const string FlangeBoltEdge2 = "フランジ　ボルトはしあき距離2 [m]\nJoinstList.csv, Assembleコンポーネント継手リストのはしあき2に対応しています。";
            public const string FlangeStaggeredBolt = "フランジのボルト配置を千鳥配置とするか?\nFalse:千鳥配置としない\nTrue:千鳥配置とする\nJoinstList.csv, Assembleコンポーネント継手リストの千鳥に対応しています。";
            /// <summary>
            /// Not used, but still expects the two-item list False, False.
            /// </summary>
            public const string JointIJ = "使用しないインプットです。\n下記のようにリスト入力してください。\n0 : False\n1 : False";
            /// <summary>
            /// Measured from the Offset position. With Offset [0.5, 0.5] and JointPosition [1.0,
            /// 1.0], each joint sits 1.5 m from its end of the line.
            /// </summary>
            public const string JointPosition = "継手の生成位置 [m]\nリスト入力が必要です。Offsetインプットで設定した位置からの距離を指定します。\n0 : 始点側の継手位置\n1 : 終点側の継手位置";
            public const string Position = "線分に対する部材断面の配置位置\nCENTER:中心\nTOP:天端\nBOTTOM:下端";
            public const string Color = "モデルの表示色";
            public const string SectionBrep = "部材断面 [m]";
            public const string JointBrep = "継手モデル [m]";
            public const string Notation = "寸法表示用線分 [m]";
        }

        public static class TrussSolver
        {
            /// <summary>
            /// This class holds only the Description text, with no port texts.
            /// </summary>
            public const string Description = "梁要素・板要素の弾性応力解析を行うコンポーネント\nトラス要素・引張専用要素・圧縮専用要素・バネ要素の解析を行うことができます。\n※開発中のコンポーネントです。\n Result Displayボタンをクリックすると表示されるラジオボタンから応力図などを表示することができます。";
        }

        public static class UniformLoad
        {
            public const string Description = "解析モデルの等分布荷重情報を線分(Line)から作成するコンポーネント";


            public const string Line = "荷重を作用させる線分 [m]\n曲線(Curve)は入力できません。";
            public const string Value = "等分布荷重値 [kN/m]";
            /// <summary>
            /// Same six direction choices as FloorLoad and PressureLoad, applied to a distributed
            /// line load given in kN/m.
            /// </summary>
            public const string Direction = "荷重作用方向\nLocalX  : 要素座標系X方向\nLocalY  : 要素座標系Y方向\nLocalZ  : 要素座標系Z方向\nGlobalX : 全体座標系X方向\nGlobalY : 全体座標系Y方向\nGlobalZ : 全体座標系Z方向";
            public const string LoadCase = "荷重ケース名";
            public const string Load = "荷重情報\nAssembleコンポーネントのLoadインプットに接続してください。";
        }

        public static class WallSlabElement
        {
            /// <summary>
            /// Walls and slabs built here aren't used in Solver's stress analysis. Position aligns
            /// the thickness to the centre, left or right of the surface.
            /// </summary>
            public const string Description = "構造モデルのスラブあるいは壁をサーフェスデータから作成するコンポーネント\nSolverコンポーネントでの応力解析には使用されません。";


            public const string Surface = "サーフェス [m]";
            public const string ElementName = "WallListと対応させる壁名称";
            public const string MaterialName = "MaterialListと対応させる材料名称";
            public const string ThickType = "板要素タイプ\n以下の2種類から選択してください。\nRC壁・スラブ\n木造壁・床\nLineインプット接続時にValueListコンポーネントが自動生成されます。";
            public const string Color = "モデルの表示色";
            public const string Position = "断面配置位置\nCENTER:中心\nLEFT  :左寄せ\nRIGHT :右寄せ";
            public const string Group = "グループ番号";
            public const string UserText = "ユーザーテキスト ( 任意のテキストを入力することができます。 )";
            public const string Element = "部材モデル情報\nAssembleコンポーネントのElementインプットに接続してください。";
        }
    }
}
