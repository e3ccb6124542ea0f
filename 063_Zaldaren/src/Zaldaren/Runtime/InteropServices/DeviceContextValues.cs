using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The GetDCEx flags (DCX_) under readable names.
/// </summary>
[Flags]
public enum DeviceContextValues : uint
{
    Window = 0x1, Cache = 0x2, ClipSiblings = 0x10, ExcludeRgn = 0x40, IntersectRgn = 0x80, LockWindowUpdate = 0x400, UseStyle = 0x10000,
}
