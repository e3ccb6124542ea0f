using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Window styles (GWL_STYLE).
/// </summary>
[Flags]
public enum WindowStyles : uint
{
    WS_VSCROLL = 0x00200000, WS_HSCROLL = 0x00100000, WS_SYSMENU = 0x00080000, WS_THICKFRAME = 0x00040000, WS_MINIMIZEBOX = 0x00020000,
    WS_MAXIMIZEBOX = 0x00010000, WS_CAPTION = 0x00C00000, WS_BORDER = 0x00800000, WS_DLGFRAME = 0x00400000, WS_VISIBLE = 0x10000000,
    WS_CHILD = 0x40000000,
}
