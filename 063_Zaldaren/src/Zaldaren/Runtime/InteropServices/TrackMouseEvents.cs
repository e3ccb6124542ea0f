using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The TRACKMOUSEEVENT flags (TME_).
/// </summary>
[Flags]
public enum TrackMouseEvents
{
    TME_HOVER = 0x1, TME_LEAVE = 0x2, TME_NONCLIENT = 0x10,
}
