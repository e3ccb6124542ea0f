namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The window attributes DwmSetWindowAttribute sets (DWMWA_).
/// </summary>
public enum DWMWindowAttribute
{
    DWMWA_NCRENDERING_POLICY = 2,
}
