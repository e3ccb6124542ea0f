using System;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Window bounds saved together with the DPI they were captured at.
/// </summary>
internal readonly record struct SavedWindowBounds(Rectangle Bounds, int Dpi, bool IsPhysical)
{
    /// <summary>
    /// Captures a new <see cref="SavedWindowBounds"/> representing the provided bounds.
    /// <paramref name="deviceDpi"/> will be reset when the bounds are not
    /// dpi aware.
    /// </summary>
    public static SavedWindowBounds Capture(Rectangle bounds, int deviceDpi, bool isDpiAware)
    {
        if (!isDpiAware)
        {
            // Bounds that are not DPI aware are stored as 96 DPI and virtualized, so Restore
            // leaves their size alone.
            return new SavedWindowBounds(bounds, 96, false);
        }

        return new SavedWindowBounds(bounds, deviceDpi, true);
    }

    public Rectangle Restore(Size nonClientSize, bool isDpiAware, MonitorLayout monitors)
    {
        var width = Bounds.Width;
        var height = Bounds.Height;
        if (Dpi > 0 && Dpi != 96)
        {
            // Only the client part is scaled back to 96 DPI, and the non-client size is added
            // unscaled; at 192 DPI a 1000-pixel client width becomes 500.
            width = ToDesignDpi(width - nonClientSize.Width) + nonClientSize.Width;
            height = ToDesignDpi(height - nonClientSize.Height) + nonClientSize.Height;
        }

        var location = RestoreLocation(Bounds.Location, IsPhysical, isDpiAware, monitors);

        return new Rectangle(location, new Size(width, height));
    }

    /// <summary>
    /// Translates a saved location between physical and virtualized space
    /// when the space it was saved in differs from the current one.
    /// </summary>
    public static Point RestoreLocation(Point point, bool isPhysical, bool isDpiAware, MonitorLayout monitors)
    {
        // Points stay as they are when they were saved in the same coordinate space the process
        // now uses.
        if (isPhysical == isDpiAware)
        {
            return point;
        }

        return isPhysical ? monitors.ToVirtualized(point) : monitors.ToPhysical(point);
    }

    private int ToDesignDpi(int value)
    {
        return (int)Math.Round((value * 96.0) / Dpi);
    }
}
