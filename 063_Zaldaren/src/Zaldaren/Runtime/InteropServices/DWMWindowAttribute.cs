namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The window attributes DwmSetWindowAttribute sets and DwmGetWindowAttribute reads (DWMWA_).
/// </summary>
public enum DWMWindowAttribute
{
    DWMWA_NCRENDERING_POLICY = 2,
    DWMWA_CLOAKED = 14,
}
