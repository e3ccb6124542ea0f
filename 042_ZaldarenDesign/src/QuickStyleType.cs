namespace Zaldaren.Design;

/// <summary>
/// Each shape type and visibility state may specify a
/// default style to be applied when shapes are created.
/// </summary>
public enum QuickStyleType
{
    /// <summary>
    /// Values are ordinal, so inserting a member shifts every value that follows it.
    /// </summary>
    Default,
    Shape,
    Line,
    Callout,
    Marker,
    Button,
    Radio,
    Check,
    SliderThumb,
    SliderTrack,
    DialFace,
    DialPin,
    DialPointerWithFace,
    DialPointerWithPin,
    Table
}
