namespace Zaldaren.Ribbon;

/// <summary>
/// The direction in which a strip lays out its items.
/// </summary>
public enum LayoutDirection
{
    Horizontal,
    Vertical,
    VerticalTopToBottom,
    RightToLeft,
}
