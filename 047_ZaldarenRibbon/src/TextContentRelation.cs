namespace Zaldaren.Ribbon;

/// <summary>
/// How a widget's text is placed relative to its image.
/// </summary>
public enum TextContentRelation
{
    Beside,
    Underneath,
    BesideContent,
    ContentAboveText,
    ContentOverlapsText,
    DropDown,
    Farside,
    Nearside,
    Overlay,
    SiblingHorizontal,
    TextBelow,
    Vertical,
}
