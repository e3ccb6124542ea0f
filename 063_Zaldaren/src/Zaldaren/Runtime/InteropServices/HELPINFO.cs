using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The WM_HELP parameter.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct HELPINFO
{
    public uint cbSize;
    public int iContextType;
    public int iCtrlId;
    public IntPtr hItemHandle;
    public nint dwContextId;
    public POINT MousePos;
}
