/*
 * Splits a load-combination string on '+' into terms, and each term on '*' into a load case name
 * and a factor. The two lists come back index-aligned, and a term without '*' gets factor 1. For
 * example, "DL+LL*1.5" yields [DL, LL] and [1, 1.5]. Whitespace is not trimmed.
 */
using System;
using System.Collections.Generic;

namespace EEL
{
    /// <summary>
    /// 荷重ケースの組合せ文字列をパースするクラス
    /// </summary>
    public sealed class Parser
    {
        /// <summary>
        /// 文字列の組み合わせを解析し、荷重ケース名と係数をそれぞれリストに入れて返す
        /// </summary>
        /// <param name="combination">線形混合して得られた組合せの文字列</param>
        /// <returns>荷重ケース名のリスト, 荷重ケース名に対する係数のリスト</returns>
        public static (List<string>, List<double>) ParseLoadCombination(string combination)
        {
            var LoadCasesList = new List<string>();
            var FactorsList = new List<double>();

            var separatedInput
                = combination.Split('+');

            foreach (var block in separatedInput)
            {
                var separatedBlock = block.Split('*');

                LoadCasesList.Add(separatedBlock[0]);

                FactorsList.Add(block.Contains("*")
                    ? double.Parse(separatedBlock[1])
                    : 1);
            }

            return (LoadCasesList, FactorsList);
        }
    }
}
