using System;
using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// Turns icon and cursor handles into bitmaps that keep the icon's alpha channel.
/// </summary>
public static class IconHelper
{
    /// <summary>
    /// A new 32-bit bitmap of the icon behind hicon; the handle stays the caller's to destroy.
    /// </summary>
    public static Bitmap IconToAlphaBitmap(IntPtr hicon)
    {
        using var icon = Icon.FromHandle(hicon);
        return icon.ToBitmap();
    }
}
