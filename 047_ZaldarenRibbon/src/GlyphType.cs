namespace Zaldaren.Ribbon;

/// <summary>
/// The glyphs the renderer draws.
/// </summary>
public enum GlyphType
{
    None,
    DownArrow,
    UpArrow,
    LeftArrow,
    RightArrow,
    ExpandArrow,
    AltChevronLeft,
    AltChevronRight,
    Minimize,
    Maximize,
    Restore,
    Close,
}
