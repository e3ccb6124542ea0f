namespace Zaldaren.Ribbon;

/// <summary>
/// How the user may resize a popup.
/// </summary>
public enum PopupResizeType
{
    None,
    Default,
    VerticalOnly,
    Vertical,
    Horizontal,
    BothDirections,
    All,
    ResizeHeight,
    Width,
    WidthHeight,
}
