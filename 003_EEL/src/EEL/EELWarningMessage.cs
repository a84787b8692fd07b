/*
 * Holds the Japanese warning texts that EEL components show, each starting with the same "警告 : "
 * prefix. Most are fixed get-only strings built once from literals joined with "\n", so they
 * display over several lines. Only NotConnectedInput builds its text on each call, from the name
 * of the input it is given.
 */
namespace EEL
{
    public static class EelWarningMessage
    {
        /// <summary>
        /// Prepends _header to the input name and appends the fixed suffix. For example,
        /// NotConnectedInput("Line") returns "警告 : Lineインプットが入力されていません。".
        /// </summary>
        public static string NotConnectedInput(string inputName)
        {
            return _header + inputName + "インプットが入力されていません。";
        }

        /// <summary>
        /// The shared prefix is a const, so its value is fixed at compile time. The properties
        /// below repeat the same prefix in their own literals rather than reading this field, so
        /// changing it alone does not change them.
        /// </summary>
        public const string _header = "警告 : ";
        //  部材モデルの断面リスト
        public static string NotAssignedSectionNameInBeamElement { get; } = "警告 : BeamElementで定義されていない断面が使用されています。" + "\n"
                                                                    + "SectionList.csvあるいはSectionインプットで定義されている断面名を使用してください。" + "\n"
                                                                    + "mgtファイルには未定義断面(999番)として出力されます。";
        //  部材モデルの材料リスト
        public static string NotAssignedMaterialNameInBeamElement { get; } = "警告 : BeamElementで定義されていない材料が使用されています。" + "\n"
                                                                        + "MaterialList.csvあるいはMaterialインプットで定義されている材料名を使用してください。" + "\n"
                                                                        + "mgtファイルには未定義材料(999番)として出力されます。";
        //  MeshElementの断面リスト
        public static string NotAssignedSectionNameInMeshElement { get; } = "警告 : MeshElementで定義されていない断面が使用されています。" + "\n"
                                                                          + "ThickList.csvあるいはThickインプットで定義されている断面番号を使用してください。" + "\n"
                                                                          + "mgtファイルには未定義厚さ(999番)として出力されます。";
        //  MeshElementの材料リスト
        public static string NotAssignedMaterialNameInMeshElement { get; } = "警告 : MeshElementで定義されていない材料が使用されています。" + "\n"
                                                                        + "MaterialList.csvあるいはMaterialインプットで定義されている材料名を使用してください。" + "\n"
                                                                        + "mgtファイルには未定義材料(999番)として出力されます。";
        //  WallSlabElementの断面リスト
        public static string NotAssignedSectionNameInWallSlabElement { get; } = "警告 : WallSlabElementで定義されていない断面が使用されています。" + "\n"
                                                                             + "WallList.csvで定義されている断面名を使用してください。";
        /// <summary>
        /// Unlike the MeshElement and beam texts, the two WallSlabElement messages carry no third
        /// line about how the mgt output treats the undefined item.
        /// </summary>
        public static string NotAssignedMaterialNameInWallSlabElement { get; } = "警告 : WallSlabElementで定義されていない材料が使用されています。" + "\n"
                                                                              + "MaterialList.csvあるいはMaterialインプットで定義されている材料名を使用してください。";

        /// <summary>
        /// These two texts differ only in the STB version named in them. Keep them distinct so each
        /// export path reports the version it actually blocks.
        /// </summary>
        public static string NotAvailableSTB20Export { get; } = "警告 : 認証されているライセンスではSTB(ver2.0.1)ファイル出力機能は利用できません。";
        public static string NotAvailableSTB14Export { get; } = "警告 : 認証されているライセンスではSTB(ver1.4.0)ファイル出力機能は利用できません。";

        public static string NotLicensed { get; } = "警告 : ライセンス認証されていません。";

        //  MeshElementの節点非平面
        public static string NonFlatPlate { get; } = "警告 : 四角形要素の節点が同一平面上にありません。" + "\n"
                                                      + "解析精度が低下します。";
        //  MeshElementのMindlinタイプ
        public static string ContainsMindlinOrDrilingElement { get; } = "警告 : 解析に対応していない板要素タイプが入力されました。" + "\n"
                                                              + "薄板(面内回転自由度を含まない)として解析されます。";
    }
}
