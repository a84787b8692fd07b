namespace DATA
{
    /// <summary>
    /// Member kinds compared with Section.elementType, by the codes the Section Definition and Assemble
    /// components use (0 柱, 1 大梁, 2 鉛直ブレース, 3 小梁, 4 水平ブレース, 5 間柱, 6 胴縁, 7 母屋).
    /// Both brace codes are exported as braces: 筋交 is the vertical brace and トラス the horizontal one.
    /// No section code stands for 方杖, so it has a value no section carries.
    /// </summary>
    public enum ElementType
    {
        柱 = 0,
        大梁 = 1,
        筋交 = 2,
        小梁 = 3,
        トラス = 4,
        間柱 = 5,
        母屋 = 7,
        方杖 = 11,
    }
}
