/*
 * RC beam sections report kind text, flags, concrete strength, a straight, taper or haunch type,
 * numeric Params and a ShapeText string.
 */
using System.Collections.Generic;

namespace StbImporter.Section.RCBeam
{
    interface IRCBeam : ISection
    {
        /// <summary>
        /// 大梁/小梁/片持ち梁
        /// </summary>
        string KindBeam { get; }
        bool IsFoundation { get; }
        bool IsCanti { get; }
        bool IsOutin { get; }
        //コンクリート強度
        string StrengthConcrete { get; }
        RCBeamCategory Type { get; }
        IReadOnlyList<double> Params { get; }
        string ShapeText { get; }
    }
}
