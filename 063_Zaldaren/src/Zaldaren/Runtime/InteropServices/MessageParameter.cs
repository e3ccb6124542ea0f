using System;
using System.Drawing;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Reads the values packed into a window message's parameters.
/// </summary>
internal static class MessageParameter
{
    /// <summary>
    /// The point packed into an lParam: x in the low word, y in the high word, both signed (so
    /// points on a monitor left of or above the primary one come out negative).
    /// </summary>
    public static Point ToPoint(IntPtr lParam)
    {
        int value = unchecked((int)lParam.ToInt64());
        return new Point(unchecked((short)(value & 0xFFFF)), unchecked((short)((value >> 16) & 0xFFFF)));
    }
}
