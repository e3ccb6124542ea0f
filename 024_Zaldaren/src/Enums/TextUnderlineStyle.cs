namespace Zaldaren.Enums
{
    /// <summary>
    /// The underline kinds of rich text, numbered as the rich edit control numbers its underline
    /// types (the low four bits of CHARFORMAT2.bUnderlineType). Several names stand for one kind,
    /// as the callers name them.
    /// </summary>
    public enum TextUnderlineStyle
    {
        None = 0,
        Single = 1,
        Word = 2,
        Double = 3,
        Dotted = 4,
        Dash = 5,
        DotDash = 6,
        DotDotDash = 7,
        Wave = 8,
        Wavy = Wave,
        Thick = 9,
        DoubleWave = 11,
        WaveDouble = DoubleWave,
        WaveHeavy = 12,
        DashLong = 13,
        DashedHeavy = 14,
        DotDashHeavy = 15,
        DotDotDashHeavy = 16,
        DottedHeavy = 17,
        DashLongHeavy = 18,
    }
}
