using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The flags of RedrawWindow.
/// </summary>
[Flags]
public enum RedrawWindowFlag : uint
{
    RDW_INVALIDATE = 0x1, Invalidate = RDW_INVALIDATE, RDW_ERASE = 0x4, Erase = RDW_ERASE, RDW_NOERASE = 0x20, NoErase = RDW_NOERASE,
    RDW_FRAME = 0x400, Frame = RDW_FRAME, RDW_ALLCHILDREN = 0x80, AllChildren = RDW_ALLCHILDREN, RDW_UPDATENOW = 0x100, UpdateNow = RDW_UPDATENOW,
}
