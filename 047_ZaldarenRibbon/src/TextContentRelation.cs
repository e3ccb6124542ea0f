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
    /// <summary>The text on top and the image below it.</summary>
    ImageBelowText,
    /// <summary>The image on top and the text underneath it: the same as <see cref="Underneath"/>.</summary>
    ImageAboveText = Underneath,
}
