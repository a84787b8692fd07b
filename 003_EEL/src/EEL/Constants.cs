/*
 * Holds program-wide numeric settings and one separator string for use across EEL; only the
 * separator is a compile-time constant.
 */
namespace EEL
{
    public static class Constants
    {
        public const string SolverPropertySeparater = ",";

        /// <summary>
        /// These are mutable static fields, so assigning one at runtime changes the value for every
        /// later reader.
        /// </summary>
        public static int PointLoadRoundDigit = 5;
        public static double DuplicateJudgeDefaultThreshold = 0.001;
        public static double InfinitesimalStiffness = 1e-6;
        public static int nDivideDisp = 10;
        public static double ToleranceToRemoveDuplicateParameter = 0.0001;
        public static double ToleranceToJudgeIncludeInterval = 1e-5;
        public static double ToleranceToFilter = 0.001;
        public static int NotAssignedMeshVertexIndex = -1;
        public static int AssemblePreviewLoadValueDigit = 2;

        public static int MidasLoadNameLengthLimit = 20;//Midas Solveの入力ファイル(xlsx)で使用できる荷重ケースの文字数制限(仕様書に記載)
    }
}
