/*
 * Represents a named load combination. At construction, Parser.ParseLoadCombination splits the
 * description into case names and coefficients, and CaseCount is fixed to the number of parsed
 * cases; every member is read-only afterwards.
 */
using System.Collections.Generic;
using System.Text;

namespace EEL
{
    public sealed class LoadCombination
    {
        #region Property

        public int CaseCount { get; }
        public string CombName { get; } = string.Empty;
        public List<string> CaseNames { get; } = new List<string>();
        public List<double> Coefficients { get; } = new List<double>();
        public string Description { get; } = string.Empty;

        #endregion

        #region Constructor

        public LoadCombination(string combName, string description)
        {
            this.CombName = combName;
            this.Description = description;

            // NOTE: "DL + LL-X" -> CaseNames: DL, LL-X Coefficients: 1, 1 みたいに分解して CaseNames, Coefficientsにセット
            (List<string> caseNames, List<double> coefficients) = Parser.ParseLoadCombination(description);
            // The initializer lists are replaced here, so CaseNames and Coefficients are the list
            // objects the parser returned.
            this.CaseNames = caseNames;
            this.Coefficients = coefficients;
            this.CaseCount = this.CaseNames.Count;
        }

        #endregion

        #region Method

        public int GetHalfWidthCombNameLength()
        {
            // Counts Shift-JIS bytes, where half-width characters take one byte and full-width
            // ones two. For example, "DL+LL" gives 5 and a two-kanji name gives 4.
            Encoding enc = Encoding.GetEncoding("Shift-JIS");
            byte[] byteCharacters = enc.GetBytes(this.CombName);

            return byteCharacters.Length;
        }

        #endregion
    }
}
