/*
 * RC column sections report column or post kind, concrete strength, a rectangle or circle type,
 * Params and ShapeText.
 */
using System.Collections.Generic;

namespace StbImporter.Section.RCColumn
{
    interface IRCColumn : ISection
    {
        KindColumn KindColumn { get; }
        //コンクリート強度
        string StrengthConcrete { get; }
        RCColumnCategory Type { get; }
        IReadOnlyList<double> Params { get; }
        string ShapeText { get; }
    }
}
