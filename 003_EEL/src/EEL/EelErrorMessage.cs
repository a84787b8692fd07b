/*
 * Collects the Japanese user-facing error texts as static members. Fixed messages are exposed as
 * properties. Messages that embed a steel code, an element limit or a list of names are built by
 * methods at call time. Nothing here checks a condition; callers decide when a message applies and
 * how to show or throw it.
 */
using System.Collections.Generic;

namespace EEL
{
    public static class EelErrorMessage
    {
        /// <summary>
        /// Prefix shared by the two element-limit messages. The steel-code messages and many
        /// properties spell the same prefix out literally, so editing this constant does not change
        /// them.
        /// </summary>
        public const string _header = "エラー : ";

        /// <summary>
        /// The code is concatenated between fixed text, so a null code leaves nothing in its place.
        /// The $ prefix has no effect because the string has no placeholders.
        /// </summary>
        public static string InvalidSteelCodeForSolver(string code) { return $"エラー : EELの応力解析では鋼種" + code + "は使用できません。対応している鋼種に変更してください。"; }
        public static string InvalidSteelCodeForMidas(string code) { return $"エラー : 非対応の鋼種" + code + "が入力されています。MaterialListのCodeの入力を修正してください。"; }
        /// <summary>
        /// The limit is interpolated with default integer formatting, so 1000 appears as 1000 with
        /// no thousands separator.
        /// </summary>
        public static string ExceedBeamElementLimit(int limit) { return $"{_header}梁要素数が{limit}を超えています。"; }
        public static string ExceedShellElementLimit(int limit) { return $"{_header}板要素数が{limit}を超えています。"; }
        /// <summary>
        /// Names are joined one per line after the heading. An empty list leaves a trailing line
        /// break, and a null list makes string.Join throw ArgumentNullException.
        /// </summary>
        public static string InvalidSteelNamesForMidas(in List<string> invalidNames) { return "Midas iGenで使用できない材料名が含まれています。材料名を修正してください。\n" + string.Join("\n", invalidNames); }
        /// <summary>
        /// These expression-bodied properties return the same literal on every read. The get-only
        /// properties below are set once, when the class initializes.
        /// </summary>
        public static string IncorrectSelectTypeXYZInput { get { return "PointSelectType.X, PointSelectType.Y, PointSelectType.Zを指定してください。"; } }
        public static string IncorrectSelectTypeRangeXYZInput { get { return "PointSelectType.RangeX, PointSelectType.RangeY, PointSelectType.RangeZを指定してください。"; } }
        public static string InvalidKeyInput { get { return "エラー : Keyインプットに不正な値が入力されています。Value Listコンポーネントのリストから選択してください。"; } }
        public static string FailedToCastOfFilterValue { get { return "エラー : Filter作成時の型変換に失敗しました。Valuesインプットの型はKeyインプットに対応した型としてください。"; } }

        public static string MinusValueInput { get; } = "エラー : 負の値を入力することはできません。0以上の値を入力してください。";
        public static string PleaseFixInputValue { get; } = "入力値を修正してください";
        public static string NotInputJointStiffness { get; } = "エラー : JointTypeに\"直接入力\"が指定されていますが、JointStiffnessインプットに値が入力されていません。";
        public static string NotPositiveValue { get; } = $"0より大きい値を入力してください";
        public static string InvalidMomentPreviewPlane { get; } = "XY平面, YZ平面, XZ平面のいずれかを設定してください。";
        /// <summary>
        /// These two messages pair with the coordinate and coordinate-range selection modes: a
        /// single coordinate expects a number in the Values input, and a range expects a Domain.
        /// </summary>
        public static string InvalidNumberToValueInput { get; } = "座標値指定の時はValuesインプットに数値を入力してください。";
        public static string InvalidDomainToValueInput { get; } = "座標値範囲指定の時はValuesインプットにDomainを入力してください。";
        public static string NotDefinedSectionType { get; } = "エラー : 断面リストに非対応の形状が設定されています。\n対応している断面形状を設定してください。";
        public static string ZeroSectionParameter { get; } = "エラー : 断面リストに断面パラメータ(P1～P10)が全て0の断面があります。\n断面形状に対応した断面パラメータを設定してください。";
        public static string NotDefinedMaterialType { get; } = "エラー : 材料リストに非対応の材料タイプが設定されています。\n対応している材料タイプを設定してください。";
        /// <summary>
        /// Covers materials typed STEEL or USER, the same upper-case spellings that MaterialType
        /// recognises.
        /// </summary>
        public static string StregnthAreZero { get; } = "エラー : 材料リストにタイプがSTEELまたはUSERの材料で基準強度が0に設定されている材料があります。\nタイプがSTEELまたはUSERの材料は基準強度を設定してください。";
        public static string NotAssignedSectionNameInBeamElement { get; } = "エラー : BeamElementで定義されていない断面が使用されています。\nSectionList.csvあるいはSectionインプットで定義されている断面名を使用してください。";
        public static string NotAssignedSectionNameInMeshElement { get; } = "エラー : MeshElementで定義されていない断面が使用されています。\nThickList.csvあるいはThickインプットで定義されている断面名を使用してください。";
        public static string NotAssignedMaterialNameInBeamElement { get; } = "エラー : BeamElementで定義されていない材料が使用されています。\nMaterialList.csvあるいはMaterialインプットで定義されている材料名を使用してください。";
        public static string NotAssignedMaterialNameInMeshElement { get; } = "エラー : MeshElementで定義されていない材料が使用されています。\nMaterialList.csvあるいはMaterialインプットで定義されている材料名を使用してください。";
        public static string CannotAssumeFValueFromCode { get; } = "エラー : 鋼種からF値を取得できませんでした。入力している名称を修正してください。";
        public static string CannotConvertFValueToNumber { get; } = "エラー : F値を数値に変換できません。入力値を修正してください。";
        /// <summary>
        /// Like the preview-plane, positive-value, selection-type and input-correction texts, this
        /// message carries no error prefix.
        /// </summary>
        public static string UniformLoadAssignedToTruss { get; } = "トラス要素に等分布荷重が設定されています。トラス要素に等分布荷重は設定できません。";
        public static string AnyLoadNotAssigned { get; } = "エラー : 荷重が設定されていません。\nSolverで対応している荷重及び定義してある荷重ケース名を設定してください。";
        public static string LocalXUniformLoadIsUsed { get; } = "エラー : UniformLoadコンポーネントで荷重方向LocalXが設定されてます。\nSolverで解析する場合、UniformLoadコンポーネントで設定する荷重方向はLocalX以外を使用してください。";
        public static string ZeroLoadValue { get; } = "エラー : 入力されている荷重値が全て0です。\n0ではない荷重値を入力してください。";
        public static string ZeroFloorLoadValue { get; } = "エラー : 床荷重で入力されている荷重値が全て0です。\n0ではない荷重値を入力してください。";
        public static string BeamCountOnFloorLoadIsNotZero { get; } = "エラー : 床荷重で小梁の数が1以上です。\nSolverで解析する場合、床荷重の小梁の数は0としてください。";
        public static string InvalidRCSubBarFormat { get; } = "エラー : せん断補強筋の入力文字列が正しくありません。";
        public static string DegreeOfFreedomIsZero { get; } = "エラー : モデルの自由度が0のため解析できません。\n要素を分割するか境界条件を変更してください。";
        public static string ContainsPlateElement { get; } = "エラー : 板要素を含むモデルが入力されています。\nShellSolver(WIP)をご使用ください。";
        public static string MixedRelativeAndAbsoluteValues { get; } = "エラー : 相対値指定と絶対値指定が混在しています。";
        public static string TryToBakeWithRenderLockStateError { get; } = "エラー : RenderLockインプットがTrueの状態ではBake処理は実行できません。\nRenderLockインプットをFalseに変更し、再度Bakeボタンをクリックしてください。";
        public static string NotLicensed { get; } = "エラー : ライセンス認証されていません。";
        public static string NotAvailableForCurrentLicense { get; } = "エラー : 認証されているライセンスでは利用出来ない機能です。";
    }
}
