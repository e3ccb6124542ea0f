namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The window-long indexes that the skin passes to SetWindowLong.
/// </summary>
public static class Win32Constants
{
    public const int GWL_WNDPROC = -4;
}
