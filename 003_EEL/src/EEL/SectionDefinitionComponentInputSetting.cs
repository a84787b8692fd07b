/*
 * Builds, for one section type string, the description texts for the ten positional inputs P1 to
 * P10 of a section definition component. GetInstance maps the string to one private factory. Each
 * factory fills a fresh object through an object initializer, combining Japanese wording with the
 * shared suffix constants. Inputs a section type does not use receive the common not-used text.
 * Calls share no state beyond the constants, so each call returns an independent object the caller
 * may change.
 */
namespace EEL
{
    /// <summary>
    /// 断面定義コンポーネントのインプットに関する設定クラス
    /// 断面形や用途に応じに、各入力の説明を設定する
    /// </summary>
    public sealed class SectionDefinitionComponentInputSetting
    {
        /* 共通文言 */
        private const string _notUseDescription = "使用しないインプットです。";
        /// <summary>
        /// The suffixes here begin with a newline, so each one is appended after a base text and
        /// shows as its own line. For example, C's P7 is the web fillet radius text, then the s7i
        /// line, then the line saying Assemble, Solver and SectionCalculation ignore it: three
        /// lines in all.
        /// </summary>
        private const string _usedForMgt = "\nmgtファイル出力時に使用されます。";
        /// <summary>
        /// _usedForMgt and _usedForS7i mark inputs that the texts describe as read when writing mgt
        /// or s7i files. A slot can carry one of them and then _notUsedForAssembles.
        /// </summary>
        private const string _usedForS7i = "\ns7iファイル出力時に使用されます。";
        /// <summary>
        /// _stpFormat adds two lines. They tell the user that a hyphen separates the counts for
        /// each direction, and they point to the web manual. It is appended only to the
        /// RC_Column_SR P6 and P7 texts and to the RC_Beam P9 text.
        /// </summary>
        private const string _stpFormat = "\nハイフン - で区切ることで各方向の本数を指定できます。\n詳細はWebマニュアルをご確認ください。";
        /// <summary>
        /// In every use in this class, _notUsedForAssembles comes right after _usedForMgt or
        /// _usedForS7i and never stands alone. A slot carrying it tells the user that the three
        /// named components do not consider that input.
        /// </summary>
        private const string _notUsedForAssembles = "\nAssemble, Solver, SectionCalculationコンポーネントでは考慮されません。";

        /// <summary>
        /// The ten properties are positional slots whose meaning depends on the section type. For
        /// instance, P1 is the width along element Y for SB and RC_Column_SB, but the depth along Z
        /// for CB and B. Code reading them must therefore know which type produced the object. They
        /// start as empty strings, not null, and every factory below assigns all ten.
        /// </summary>
        public string P1Description { get; set; } = string.Empty;
        public string P2Description { get; set; } = string.Empty;
        public string P3Description { get; set; } = string.Empty;
        public string P4Description { get; set; } = string.Empty;
        public string P5Description { get; set; } = string.Empty;
        public string P6Description { get; set; } = string.Empty;
        public string P7Description { get; set; } = string.Empty;
        public string P8Description { get; set; } = string.Empty;
        public string P9Description { get; set; } = string.Empty;
        public string P10Description { get; set; } = string.Empty;

        /// <summary>
        /// An instance made here keeps all ten descriptions empty; only GetInstance yields filled
        /// ones. The setters stay public, so a caller can still replace single texts afterwards.
        /// </summary>
        public SectionDefinitionComponentInputSetting() { }

        /// <summary>
        /// 断面用途ごとに設定がなされたインスタンスを返す
        /// </summary>
        /// <param name="sectionType">断面用途を表す文字列</param>
        /// <returns></returns>
        public static SectionDefinitionComponentInputSetting GetInstance(string sectionType)
        {
            // Matching is exact and case-sensitive, with no trimming, so "rc_beam" or " H" falls
            // through to the default branch. A null string matches no case either and also reaches
            // the exception.
            switch (sectionType)
            {
                // The two RC column cases differ in shape. SB takes width, depth and bar counts
                // along Y and Z, while SR takes a single diameter and one bar count.
                case "RC_Column_SB":
                    return GetRCColumnSBInstance();
                case "RC_Column_SR":
                    return GetRCColumnSRInstance();
                case "RC_Beam":
                    return GetRCBeamInstance();
                case "CB":
                    return GetCBInstance();
                case "B":
                    return GetBInstance();
                case "P":
                    return GetPInstance();
                case "H":
                    return GetHInstance();
                case "T":
                    return GetTInstance();
                case "C":
                    return GetCInstance();
                case "2C":
                    return Get2CInstance();
                case "L":
                    return GetLInstance();
                case "2L":
                    return Get2LInstance();
                case "SB":
                    return GetSBInstance();
                case "SR":
                    return GetSRInstance();
                // W_SB and W_SR have their own factories, although W_SB's texts equal SB's and
                // W_SR differs from SR only by the mgt note on P1.
                case "W_SB":
                    return GetWSBInstance();
                case "W_SR":
                    return GetWSRInstance();
                default:
                    // Any string not listed above ends here with an ArgumentException. Its
                    // Japanese message says an invalid string was given to the SectionType input
                    // of the SectionDefinition component. Supporting a new section type therefore
                    // needs both a new case here and a new factory.
                    throw new System.ArgumentException("SectionDefinitionコンポーネントのSectionTypeインプットに不正な文字列が入力されました。");
            }
        }

        /// <summary>
        /// RCSB柱用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetRCColumnSBInstance()
        {
            // P1 to P8 carry geometry and reinforcement in order: width along element Y, depth
            // along Z, cover, bar counts along Y and Z, main bar diameter, hoop diameter and hoop
            // pitch. P9 and P10 get the not-used text.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"柱幅(要素座標系Y方向) [mm]",
                    P2Description = $"柱せい(要素座標系Z方向) [mm]",
                    P3Description = $"かぶり厚さ [mm]",
                    P4Description = $"要素座標系Y方向の主筋本数",
                    P5Description = $"要素座標系Z方向の主筋本数",
                    P6Description = $"主筋径 [mm]",
                    P7Description = $"帯筋径 [mm]",
                    P8Description = $"帯筋のピッチ [mm]",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// RCSR柱用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetRCColumnSRInstance()
        {
            // Compared with the SB column, P2 and P5 become unused, leaving diameter, cover and
            // one main bar count. P6 and P7 also gain the hyphen-format note from _stpFormat,
            // which the same slots of the SB column do not have.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"柱径 [mm]",
                    P2Description = $"{_notUseDescription}",
                    P3Description = $"かぶり厚さ [mm]",
                    P4Description = $"主筋本数",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"主筋径 [mm]{_stpFormat}",
                    P7Description = $"帯筋径 [mm]{_stpFormat}",
                    P8Description = $"帯筋のピッチ [mm]",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// RC梁用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetRCBeamInstance()
        {
            // This is the only factory with no unused slot. P4 to P7 count top and bottom bars in
            // an outer and an inner layer, and P8 is the main bar diameter. The stirrup diameter
            // moves to P9 with the hyphen note, and its pitch to P10.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"梁幅(要素座標系Y方向) [mm]",
                    P2Description = $"梁せい(要素座標系Z方向) [mm]",
                    P3Description = $"かぶり厚さ [mm]",
                    P4Description = $"上端筋1段目(外側)の主筋本数",
                    P5Description = $"上端筋2段目(内側)の主筋本数",
                    P6Description = $"下端筋1段目(外側)の主筋本数",
                    P7Description = $"下端筋2段目(内側)の主筋本数",
                    P8Description = $"主筋径 [mm]",
                    P9Description = $"あばら筋径 [mm]{_stpFormat}",
                    P10Description = $"あばら筋のピッチ [mm]"
                };

            return instance;
        }

        /// <summary>
        /// CB用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetCBInstance()
        {
            // Here P1 is the depth along Z and P2 the width along Y, the reverse of the RC and SB
            // order. P3 is the plate thickness and P4 the corner fillet radius; P5 onward are
            // unused.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい(要素座標系Z方向) [mm]",
                    P2Description = $"幅(要素座標系Y方向) [mm]",
                    P3Description = $"板厚 [mm]",
                    P4Description = $"角部のフィレット半径 [mm]",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// B用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetBInstance()
        {
            // P5 and P6 describe the lower-flange side. Each carries both the mgt note and the
            // line saying the three components ignore them, so a user reading the text sees that
            // these two inputs matter only for mgt output.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい(要素座標系Z方向) [mm]",
                    P2Description = $"幅(要素座標系Y方向) [mm]",
                    P3Description = $"ウェブ板厚 [mm]",
                    P4Description = $"上フランジ側板厚 [mm]",
                    P5Description = $"下フランジ側柱幅 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P6Description = $"下フランジ側板厚 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// P用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetPInstance()
        {
            // Only two slots are used here, outer diameter and thickness; P3 to P10 get the
            // not-used text.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"外径 [mm]",
                    P2Description = $"板厚 [mm]",
                    P3Description = $"{_notUseDescription}",
                    P4Description = $"{_notUseDescription}",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// H用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetHInstance()
        {
            // P5, P6 and P8 hold lower-flange values marked as mgt-only and ignored by the three
            // components. P7, the web fillet radius, has no suffix, so it reads as an input those
            // components use.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい [mm]",
                    P2Description = $"幅 [mm]",
                    P3Description = $"フランジ幅 [mm]",
                    P4Description = $"ウェブ板厚 [mm]",
                    P5Description = $"下フランジ幅 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P6Description = $"下フランジ板厚 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P7Description = $"ウェブフィレット半径 [mm]",
                    P8Description = $"下フランジ側ウェブフィレット半径 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// T用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetTInstance()
        {
            // The first four texts match H slot for slot: depth, width, flange width and web
            // thickness. Everything after them is unused, so T has no lower-flange or fillet
            // slots.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい [mm]",
                    P2Description = $"幅 [mm]",
                    P3Description = $"フランジ幅 [mm]",
                    P4Description = $"ウェブ板厚 [mm]",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// C用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetCInstance()
        {
            // Two suffix groups meet here. P5 and P6 are lower-flange values for mgt output, P7
            // and P8 are fillet radii for s7i output, and all four also get the
            // ignored-by-components line.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい [mm]",
                    P2Description = $"幅 [mm]",
                    P3Description = $"ウェブ板厚 [mm]",
                    P4Description = $"フランジ板厚 [mm]",
                    P5Description = $"下フランジ幅 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P6Description = $"下フランジ板厚 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P7Description = $"ウェブフィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P8Description = $"フランジ先端フィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// 2C用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting Get2CInstance()
        {
            // Unlike C, P5 is a clearance with no suffix, so it reads as an input the three
            // components use. The two fillet radii shift to P6 and P7 with the s7i note, and there
            // is no lower-flange pair.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい [mm]",
                    P2Description = $"幅 [mm]",
                    P3Description = $"ウェブ板厚 [mm]",
                    P4Description = $"フランジ板厚 [mm]",
                    P5Description = $"クリアランス [mm]",
                    P6Description = $"ウェブフィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P7Description = $"フランジ先端フィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// L用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetLInstance()
        {
            // The flange thickness in P4 is marked as mgt-only, unlike C and 2C, where the flange
            // thickness slot has no suffix. P5 and P6 are the s7i fillet radii.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい [mm]",
                    P2Description = $"幅 [mm]",
                    P3Description = $"ウェブ板厚 [mm]",
                    P4Description = $"フランジ板厚 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P5Description = $"ウェブフィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P6Description = $"フランジ先端フィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// 2L用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting Get2LInstance()
        {
            // P1 to P4 match L. The factory then inserts the clearance at P5 and shifts the fillet
            // radii to P6 and P7, the same way 2C extends C.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"せい [mm]",
                    P2Description = $"幅 [mm]",
                    P3Description = $"ウェブ板厚 [mm]",
                    P4Description = $"フランジ板厚 [mm]{_usedForMgt}{_notUsedForAssembles}",
                    P5Description = $"クリアランス [mm]",
                    P6Description = $"ウェブフィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P7Description = $"フランジ先端フィレット半径 [mm]{_usedForS7i}{_notUsedForAssembles}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// SB用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetSBInstance()
        {
            // For this solid rectangle only the width along Y and the depth along Z are used, in
            // the RC column order rather than the CB and B order.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"幅(要素座標系Y方向) [mm]",
                    P2Description = $"せい(要素座標系Z方向) [mm]",
                    P3Description = $"{_notUseDescription}",
                    P4Description = $"{_notUseDescription}",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// SR用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetSRInstance()
        {
            // For this solid round section only P1 is used, a single diameter with no file-output
            // note, unlike the W_SR factory.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"径 [mm]",
                    P2Description = $"{_notUseDescription}",
                    P3Description = $"{_notUseDescription}",
                    P4Description = $"{_notUseDescription}",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// W_SB用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetWSBInstance()
        {
            // These texts match GetSBInstance slot for slot. A wording change there has to be
            // repeated here to keep the two types reading the same.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"幅(要素座標系Y方向) [mm]",
                    P2Description = $"せい(要素座標系Z方向) [mm]",
                    P3Description = $"{_notUseDescription}",
                    P4Description = $"{_notUseDescription}",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            return instance;
        }

        /// <summary>
        /// W_SR用途のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private static SectionDefinitionComponentInputSetting GetWSRInstance()
        {
            // This is the same as SR except that P1 appends _usedForMgt, which gives the diameter
            // text a second line saying it is used for mgt output.
            SectionDefinitionComponentInputSetting instance
                = new SectionDefinitionComponentInputSetting
                {
                    P1Description = $"径 [mm]{_usedForMgt}",
                    P2Description = $"{_notUseDescription}",
                    P3Description = $"{_notUseDescription}",
                    P4Description = $"{_notUseDescription}",
                    P5Description = $"{_notUseDescription}",
                    P6Description = $"{_notUseDescription}",
                    P7Description = $"{_notUseDescription}",
                    P8Description = $"{_notUseDescription}",
                    P9Description = $"{_notUseDescription}",
                    P10Description = $"{_notUseDescription}"
                };

            // Like every factory here, this builds and returns a new object, so two calls with the
            // same type never share an instance or see each other's changes.
            return instance;
        }
    }
}
