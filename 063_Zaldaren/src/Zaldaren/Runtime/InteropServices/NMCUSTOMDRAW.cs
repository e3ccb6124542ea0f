using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The NM_CUSTOMDRAW notification: the drawing stage, device context, bounds and item.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NMCUSTOMDRAW
{
    public NMHDR hdr;
    public int dwDrawStage;
    public IntPtr hdc;
    public RECT rc;
    public nint dwItemSpec;
    public int uItemState;
    public IntPtr lItemlParam;
}
