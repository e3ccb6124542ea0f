using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The flags of GetDCEx.
/// </summary>
[Flags]
public enum DCX : uint
{
    DCX_WINDOW = 0x1, DCX_CACHE = 0x2, DCX_CLIPSIBLINGS = 0x10, DCX_EXCLUDERGN = 0x40, DCX_INTERSECTRGN = 0x80, DCX_USESTYLE = 0x10000,
}
