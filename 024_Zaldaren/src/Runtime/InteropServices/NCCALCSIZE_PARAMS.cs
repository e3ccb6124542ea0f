using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// WM_NCCALCSIZE's lParam when wParam is TRUE: the new window rectangle (rgrc0, which the handler
/// turns into the client rectangle), the old window and client rectangles, and the WINDOWPOS.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NCCALCSIZE_PARAMS
{
    public RECT rgrc0;
    public RECT rgrc1;
    public RECT rgrc2;
    public IntPtr lppos;
}
