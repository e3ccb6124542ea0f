namespace Zaldaren.Ribbon;

/// <summary>
/// The side of its justify bounds a popup was shown on.
/// </summary>
public enum PopupProjection
{
    Unknown,
    Bottom,
    Top,
    Left,
    Right,
}
