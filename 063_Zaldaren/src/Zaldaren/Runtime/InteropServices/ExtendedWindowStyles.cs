using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Extended window styles (GWL_EXSTYLE).
/// </summary>
[Flags]
public enum ExtendedWindowStyles : uint
{
    WS_EX_DLGMODALFRAME = 0x1, WS_EX_TRANSPARENT = 0x20, WS_EX_TOOLWINDOW = 0x80, WS_EX_CLIENTEDGE = 0x200,
}
