using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Win32;

/// <summary>
///		Information to be collected whilst installing a Mouse message hook.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct MOUSEHOOKSTRUCT
{
    /// <summary>
    /// Field order follows the native MOUSEHOOKSTRUCT, and changing it breaks marshaling.
    /// </summary>
    public Runtime.InteropServices.POINT pt;
    public nint hwnd;
    public uint wHitTestCode;
    public nint dwExtraInfo;
}
