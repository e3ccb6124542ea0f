namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Win32 constants the rich edit callers pass by name.
/// </summary>
public static class Constants
{
    /// <summary>EM_GETCHARFORMAT/EM_SETCHARFORMAT wParam: the selection's format.</summary>
    public const int SCF_SELECTION = 0x0001;

    /// <summary>The number of tab stops a PARAFORMAT2 holds.</summary>
    public const int MAX_TAB_STOPS = 32;

    public const int DEFAULT_CHARSET = 1;

    public const int WM_ERASEBKGND = 0x0014;
    public const int WM_SHOWWINDOW = 0x0018;
    public const int WM_KEYDOWN = 0x0100;
    public const int WM_LBUTTONDOWN = 0x0201;
}
