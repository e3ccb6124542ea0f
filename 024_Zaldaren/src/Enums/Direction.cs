/*
 * Directions used across animations and effects: sides and corners, in and out, rotation senses
 * and font toggles, with XML codes on the members up to Auto. No member has an explicit number, so
 * each takes its listed position; for example, None is 0, Auto is 45 and FromLeft is 46.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum Direction
{
    [XmlEnum("none")] 
    None,

    [XmlEnum("up")] 
    Up,

    [XmlEnum("r")] 
    Right,

    [XmlEnum("down")] 
    Down,

    [XmlEnum("l")] 
    Left,

    /// <summary>
    /// OrdinalMask is simply 5 in the sequence like its neighbours, and the enum has no Flags
    /// attribute.
    /// </summary>
    [XmlEnum("ordMask")] 
    OrdinalMask,

    [XmlEnum("ul")] 
    UpLeft,

    [XmlEnum("ur")] 
    UpRight,

    [XmlEnum("dr")] 
    DownRight,

    [XmlEnum("dl")] 
    DownLeft,

    [XmlEnum("t")] 
    Top,

    [XmlEnum("b")] 
    Bottom,

    [XmlEnum("tl")] 
    TopLeft,

    [XmlEnum("tr")] 
    TopRight,

    [XmlEnum("br")] 
    BottomRight,

    [XmlEnum("bl")] 
    BottomLeft,

    [XmlEnum("horz")] 
    Horizontal,

    [XmlEnum("vert")] 
    Vertical,

    [XmlEnum("across")] 
    Across,

    [XmlEnum("in")] 
    In,

    [XmlEnum("out")] 
    Out,

    [XmlEnum("clock")] 
    Clockwise,

    [XmlEnum("counterClock")] 
    Counterclockwise,

    [XmlEnum("horzIn")] 
    HorizontalIn,

    [XmlEnum("horzOut")] 
    HorizontalOut,

    [XmlEnum("vertIn")] 
    VerticalIn,

    [XmlEnum("vertOut")] 
    VerticalOut,

    [XmlEnum("slight")] 
    Slightly,

    [XmlEnum("center")] 
    Center,

    [XmlEnum("inSlight")] 
    InSlightly,

    [XmlEnum("inCenter")] 
    InCenter,

    [XmlEnum("inBot")] 
    InBottom,

    [XmlEnum("outSlight")] 
    OutSlightly,

    [XmlEnum("outCenter")] 
    OutCenter,

    [XmlEnum("outBot")] 
    OutBottom,

    /// <summary>
    /// The Font members name text-style toggles rather than movement, even though they share this
    /// enum.
    /// </summary>
    [XmlEnum("fontB")] 
    FontBold,

    [XmlEnum("fontI")] 
    FontItalic,

    [XmlEnum("fontU")] 
    FontUnderline,

    [XmlEnum("fontStrk")] 
    FontStrikethrough,

    [XmlEnum("fontShdw")] 
    FontShadow,

    [XmlEnum("fontAllCaps")] 
    FontAllCaps,

    [XmlEnum("instant")] 
    Instant,

    [XmlEnum("grad")] 
    Gradual,

    [XmlEnum("cycleClock")] 
    CycleClockwise,

    [XmlEnum("cycleCounterClock")] 
    CycleCounterclockwise,

    [XmlEnum("auto")] 
    Auto,

    /// <summary>
    /// The directions of the player's animators: where an object flies in from or out to (a
    /// side, a corner, a little way off, the centre, its current place), the sides a wipe runs
    /// between, the angles of a spin or a wheel, and the spinner's double turns. Stored by name.
    /// </summary>
    FromLeft,

    FromRight,

    FromTop,

    FromBottom,

    FromTopLeft,

    FromTopRight,

    FromBottomLeft,

    FromBottomRight,

    FromSmallLeft,

    FromSmallRight,

    FromSmallTop,

    FromSmallBottom,

    FromSmallTopLeft,

    FromSmallTopRight,

    FromSmallBottomLeft,

    FromSmallBottomRight,

    FromCenter,

    FromCenterHorizontal,

    FromCenterVertical,

    FromCurrent,

    ToLeft,

    ToRight,

    ToTop,

    ToBottom,

    ToTopLeft,

    ToTopRight,

    ToBottomLeft,

    ToBottomRight,

    ToSmallLeft,

    ToSmallRight,

    ToSmallTop,

    ToSmallBottom,

    ToSmallTopLeft,

    ToSmallTopRight,

    ToSmallBottomLeft,

    ToSmallBottomRight,

    ToCenter,

    /// <summary>
    /// ToCenterSlide and CenterSlide sit beside ToCenter and CenterObject, so the slide's centre
    /// and the object's own centre are separate choices.
    /// </summary>
    ToCenterSlide,

    CenterObject,

    CenterSlide,

    LeftRight,

    LeftTop,

    LeftBottom,

    RightTop,

    RightBottom,

    /// <summary>
    /// Angle members carry their angle in the name, such as Right45 and Right315, and Bottom30 is
    /// the only one named from Bottom.
    /// </summary>
    Right30,

    Right45,

    Right120,

    Right135,

    Right180,

    Right225,

    Right270,

    Right315,

    Bottom30,

    /// <summary>
    /// Adding a member above this point shifts the number of every member below it, these two
    /// included.
    /// </summary>
    SpinnerDoubleClockWise,

    SpinnerDoubleCounterClockwise
}
