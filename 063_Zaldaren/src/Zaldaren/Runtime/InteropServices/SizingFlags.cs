namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The edge being dragged, as WM_SIZING gives it in wParam (WMSZ_).
/// </summary>
public enum SizingFlags
{
    Left = 1, Right = 2, Top = 3, TopLeft = 4, TopRight = 5, Bottom = 6, BottomLeft = 7, BottomRight = 8,
}
