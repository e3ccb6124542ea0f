/*
 * Mutable holder pairing a rectangle with a native handle, both set from the primary constructor.
 */
using System;
using System.Drawing;
namespace Zaldaren.Capture.Forms.ScreenRegion;

internal sealed class WindowInfo(Rectangle bounds, IntPtr handle)
{
    public Rectangle Bounds { get; set; } = bounds;
    public IntPtr Handle { get; set; } = handle;
}
