using System.Runtime.InteropServices;

namespace Zaldaren.Win32;

/// <summary>
///		Information to be collected when installing a GetMessage message hook.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GETMSGHOOKSTRUCT
{
    /// <summary>
    /// Sequential layout must follow the field order of the native MSG structure. Reordering these
    /// fields breaks marshaling.
    /// </summary>
    public nint hwnd;
    public uint message;
    public nint wParam;
    public nint lParam;

    public int time;
    public Runtime.InteropServices.POINT pt;
}
