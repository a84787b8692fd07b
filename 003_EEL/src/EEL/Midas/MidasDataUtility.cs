/*
 * Static helpers for writing Midas input: the header text of the load combination section, a
 * lookup from a steel grade code to an F value, a check that steel materials use a known grade,
 * default damping ratios per material type, and two builders of numbered error messages. The
 * lookup and the check share the same grade names. The two SWPC7 codes pass
 * IsValidSteelStandardName but still make SteelFValue throw.
 */
using static EEL.AssembleComponent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EEL.Midas
{
    public sealed class MidasDataUtility
    {
        /// <summary>
        /// 荷重CSVのCombinationセクションのヘッダー
        /// </summary>
        public static string LoadCombHeader => "*LOADCOMB    ; Combinations\r\n" +
                                                    "; NAME=NAME, KIND, ACTIVE, bES, iTYPE, DESC, iSERV-TYPE, nLCOMTYPE, nSEISTYPE   ; line 1\r\n" +
                                                    ";      ANAL1, LCNAME1, FACT1, ...                                               ; from line 2\r\n";

        /// <summary>
        /// 材料リストのCodeから係数の分母Fを取得します
        /// </summary>
        /// <param name="code">材料リストのCode</param>
        /// <returns></returns>
        public static double SteelFValue(string code)
        {
            // Matching is exact and case-sensitive, and several grades share a value; for example,
            // SS400, SM400 and BCP235 all give 235.
            switch (code)
            {
                case "SN400":
                case "SNR400":
                case "STKN400":
                    return 235;

                case "SN490":
                case "SNR490":
                case "STKN490":
                    return 325;

                case "SS400":
                case "STK400":
                case "SSC400":
                case "SWH400":
                case "STKR400":
                    return 235;

                case "SS490":
                    return 275;

                case "SS540":
                    return 375;

                case "SM400":
                case "SMA400":
                case "SM400-TMC":
                    return 235;

                case "SM490":
                case "STK490":
                case "SMA490":
                case "SM490Y":
                case "STKR490":
                case "SM490-TMC":
                    return 325;

                case "SM520":
                case "SM520-TMC":
                    return 355;

                case "SM570":
                    return 450;

                case "BCR295":
                    return 295;

                case "BCP235":
                    return 235;

                case "BCP325":
                    return 325;

                // These two codes are in ValidJisSteelNames but have no F value, so they throw
                // with the solver message. Every other unmatched code, null included, reaches the
                // default and throws the Midas message.
                case "SWPC7A":
                case "SWPC7B":
                    throw new Exception(EelErrorMessage.InvalidSteelCodeForSolver(code));

                default:
                    throw new Exception(EelErrorMessage.InvalidSteelCodeForMidas(code));
            }
        }

        /// <summary>
        /// Holds the same 30 codes that SteelFValue names, and membership is case-sensitive like
        /// the switch.
        /// </summary>
        public static System.Collections.Generic.HashSet<string> ValidJisSteelNames = new System.Collections.Generic.HashSet<string> 
        {
            "SN400", "SNR400", "STKN400",
            "SN490", "SNR490", "STKN490",
            "SS400", "STK400", "STKR400", "SSC400", "SWH400",
            "SS490",
            "SS540",
            "SM400", "SMA400", "SM400-TMC",
            "SM490", "SM490Y", "SMA490", "STKR490", "STK490", "SM490-TMC",
            "SM520", "SM520-TMC",
            "SM570",
            "BCR295",
            "BCP235",
            "BCP325",
            "SWPC7A", "SWPC7B"
        };

        /// <summary>
        /// Steelタイプの材料の規格名がMidasで認識可能な規格名か判定します。認識可能な規格名リストはValidJisSteelNamesを参照してください
        /// </summary>
        /// <param name="materials"></param>
        /// <returns></returns>
        public static (bool, HashSet<string>) IsValidSteelStandardName(in List<Material> materials)
        {
            // Only steel-type materials are checked, using the grade held in p[0]. The names of
            // all failing materials are collected, with duplicates collapsing in the set. An empty
            // list returns (true, empty set).
            var isValid = true;
            var invalidNameMaterial = new HashSet<string>();

            foreach (var mat in materials)
            {
                if (MaterialType.Steels.Contains(mat.type) && !ValidJisSteelNames.Contains(mat.p[0]))
                {
                    isValid = false;
                    invalidNameMaterial.Add(mat.name);

                }
            }

            return (isValid, invalidNameMaterial);
        }

        public static string GetDefaultDampRatio(string materialType)
        {
            // Case is ignored, so "steel" and "Steel" both give 0.02, and any other type gives
            // 0.0. The ratio is returned as text.
            switch (materialType.ToUpper())
            {
                case "STEEL":
                    return "0.02";
                case "CONC":
                    return "0.05";
                default:
                    return "0.0";
            }
        }

        /// <summary>
        /// Codeの出力で発生したエラーのメッセージを作成します。
        /// </summary>
        /// <param name="number"></param>
        /// <param name="codeErrorMaterialNames"></param>
        /// <returns></returns>
        public static string GetMaterialCodeErrorMessage(int number, List<string> codeErrorMaterialNames)
        {
            var message = string.Empty;

            // The message starts with "No : n" on its own line. It then says output failed for the
            // comma-joined materials, that a USER type needs a number in the
            // Code/YoungRatio[N/mm2] column, and that the mgt file is still written but won't load
            // correctly in Midas.
            message += string.Format("No : {0}\n", number);
            message += "材料名" +  String.Join(",", codeErrorMaterialNames) + "の出力でエラーが発生しました。MaterialList.csvでType列にUSERを入力した場合は、Code/YoungRatio[N/mm2]列に数値を入力してください。mgtファイルは出力されますが、Midasでは正しく読み込まれません。";

            return message;
        }

        public static string GetMaterialTypeErrorMessage (int number, List<string> validTypeName)
        {
            var message = string.Empty;

            message += string.Format("No : {0}\n", number);
            // Uses the same "No : n" first line, then lists the allowed type names joined with
            // spaces.
            message += "MaterialList.csvでType列に不正な値が入力されています。Type列は、" + string.Join(" ", validTypeName) + "のいずれかとしてください。";

            return message;

        }
    }
}
