// ReSharper disable InconsistentNaming
namespace Zaldaren.Design;

/// <summary>
/// Renderer kinds for drawn shapes. Members take implicit values counting up from None as 0, e.g.
/// Arc 1 and Bevel 2, so inserting, removing or reordering any member shifts the number of every
/// member after it. Any stored or compared integer would then name a different renderer. To keep
/// existing numbers, add new members after UpDownArrow.
/// </summary>
public enum ShapeRendererType
{
    None,
    Arc,
    Bevel,
    BlockArc,
    Button,
    Can,
    CheckBox,
    CheckMark,
    Chevron,
    Chord,
    CloudCallout,
    Cross,
    Cube,
    DiagonalStripe,
    Diamond,
    Division,
    Donut,
    DownArrow,
    Equal,
    Explosion1,
    Explosion2,
    FoldedCorner,
    Frame,
    HalfFrame,
    LeftArrow,
    LeftRightArrow,
    LegacyOvalCallout,
    LegacyRectangularCallout,
    LegacyRoundedRectangularCallout,
    LightningBolt,
    LineCallout1AccentBar,
    LineCallout1BorderAndAccentBar,
    LineCallout1NoBorder,
    LineCallout1,
    LineCallout2AccentBar,
    LineCallout2BorderAndAccentBar,
    LineCallout2NoBorder,
    LineCallout2,
    LineCallout3AccentBar,
    LineCallout3BorderAndAccentBar,
    LineCallout3NoBorder,
    LineCallout3,
    L,
    Merged,
    Minus,
    Moon,
    Multiply,
    NoSymbol,
    NotchedRightArrow,
    NotEqual,
    OvalCallout,
    Oval,   
    Parallelogram,
    PentagonArrow,
    Pie,
    Plaque,
    Plus,
    Polygon,
    RadioButton,
    RectangularCallout,
    RightArrow,
    RightTriangle,
    RoundDiagonalCorner,
    RoundedCorners,
    RoundedRectangle,
    RoundedRectangularCallout,
    RoundSameSideCorner,
    RoundSingleCorner,
    SmileyFace,
    SnipAndRoundSingleCorner,
    SnipDiagonalCorner,
    SnipSameSideCorner,
    SnipSingleCorner,
    Star,
    StripedRightArrow,
    Trapezoid,
    Triangle,
    UpArrow,
    UpDownArrow,
}
