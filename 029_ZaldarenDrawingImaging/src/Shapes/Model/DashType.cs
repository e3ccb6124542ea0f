namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// The dash patterns a converted border can take.
/// </summary>
public enum DashType
{
    Solid,
    RoundDot,
    SquareDot,
    Dash,
    DashDot,
    LongDash,
    LongDashDot,
    LongDashDotDot,
}
