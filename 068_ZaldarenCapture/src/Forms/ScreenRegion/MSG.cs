namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// The window messages the region picker rewrites while it is sized or moved, and the edges
/// (WMSZ_) that WM_SIZING gives in its wParam.
/// </summary>
internal enum MSG
{
    WMSZ_TOPLEFT = 4,
    WMSZ_TOPRIGHT = 5,
    WMSZ_BOTTOMLEFT = 7,
    WMSZ_BOTTOMRIGHT = 8,
    WM_WINDOWPOSCHANGING = 0x0046,
    WM_SIZING = 0x0214,
}
