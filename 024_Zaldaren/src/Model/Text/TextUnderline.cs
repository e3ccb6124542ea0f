/*
 * Values are explicit up to HeavyDotted at 6; the unnumbered members follow as 7 to 17, so
 * inserting one shifts all after it.
 */
namespace Zaldaren.Model.Text;

public enum TextUnderline
{
    None = 0,
    Words = 1,
    Single = 2,
    Double = 3,
    Heavy = 4,
    Dotted = 5,
    HeavyDotted = 6,
    Dash,
    DashHeavy,
    DashLong,
    DashLongHeavy,
    DotDash,
    DotDashHeavy,
    DotDotDash,
    DotDotDashHeavy,
    Wavy,
    WavyHeavy,
    WavyDouble
}
