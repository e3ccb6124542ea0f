using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Raster operations of BitBlt.
/// </summary>
public enum RasterOp : uint
{
    SRCCOPY = 0x00CC0020, SourceCopy = SRCCOPY,
}
