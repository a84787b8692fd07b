/*
 * Holds fixed Japanese remark texts for non-converged results and a re-solve count label.
 */
namespace EEL
{
    internal class EelRemarkMessage
    {
        #region Property

        public static string ResultsDontConverge { get; } = "解析が収束していません。\n再計算回数を大きくしてください。";
        public static string ReSolveCount { get; } = "計算回数：";

        #endregion
    }
}
