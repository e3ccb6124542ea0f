/*
 * Lists underline styles, numbered implicitly from None as 0. Inserting a member renumbers every
 * member after it.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum TextUnderlineStyle
    {
        None,
        Normal,
        Word,
        Double,
        Dotted,
        Dash,
        DashDot,
        DashDotDot,
        Wave,
        Thick,
        HairLine,
        DoubleWave,
        HeavyWave,
        LongDash,
        ThickDash,
        ThickDashDot,
        ThickDashDotDot,
        ThickDotted,
        ThickLongDash
    }

}
