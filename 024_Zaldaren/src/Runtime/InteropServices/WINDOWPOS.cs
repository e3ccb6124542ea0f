using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A window's new position and size (WM_WINDOWPOSCHANGING/CHANGED, NCCALCSIZE_PARAMS.lppos). A
/// class, so Marshal.PtrToStructure can fill an instance.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class WINDOWPOS
{
    public IntPtr hwnd;
    public IntPtr hwndInsertAfter;
    public int x;
    public int y;
    public int cx;
    public int cy;
    public int flags;
}
