/*
 * Converts rectangles and points between logical (DPI-scaled) and physical pixel coordinates
 * across several screens, and reports the system DPI scale factors. Each transform returns its
 * input unchanged when DpiAwareness.IsEnabled. Otherwise it picks the first screen from
 * ScalableScreen.CalculateScalableScreens that contains the point or the rectangle's center,
 * rebases the coordinates to that screen's origin, multiplies or divides by its scaleFactor, and
 * offsets the result into the other space. The scale factors come from GDI device capabilities and
 * are cached per thread DPI awareness context, in a dictionary that display and preference change
 * events replace.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32;
using Zaldaren.Configuration;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren;

public static class ScreenDpi
{
    /// <summary>
    /// Compares DPI rather than factors: 96 * 1.5 = 144, so a factor of 1.25 (DPI 120) counts as
    /// scaled but not as stretch-scaled.
    /// </summary>
    public static bool IsStretchScaled => DpiX >= 144 || DpiY >= 144;
    public static bool IsScaled => GetDpiXScaleFactor() > 1 || GetDpiYScaleFactor() > 1;

    public static float DpiX => (float)Math.Ceiling(96.0f * GetDpiXScaleFactor()); //scale factors can be 1.25, DPIs therefore can be weird values like 120
    public static float DpiY => (float)Math.Ceiling(96.0f * GetDpiYScaleFactor());

    /// <summary>
    /// Change events are hooked only when MigrationHelpers.IsFrameworkOrWindows() is true.
    /// InvalidateDpiScaleFactors is private and is called only from these handlers, so on other
    /// platforms cached factors last for the whole process.
    /// </summary>
    static ScreenDpi()
    {
        if (MigrationHelpers.IsFrameworkOrWindows())
        {
            SystemEvents.DisplaySettingsChanged += (_, _) => InvalidateDpiScaleFactors();
            SystemEvents.UserPreferenceChanged += (_, _) => InvalidateDpiScaleFactors();
        }
    }

    /// <summary>
    /// The screen is chosen by the rectangle's logical center, so a rectangle that is mostly
    /// off-screen still matches the screen holding its midpoint. When no screen contains the
    /// center, the input comes back unchanged.
    /// </summary>
    public static LogicalRect BringWithinVirtualScreenBounds(LogicalRect input)
    {
        List<ScalableScreen> scaledScreens = ScalableScreen.CalculateScalableScreens();

        Point logicalCenter = Center(input.UnwrapLogical());

        ScalableScreen scaledScreen = scaledScreens.FirstOrDefault(scr => scr.logicalBounds.Contains(logicalCenter));
        if (scaledScreen is null)
        {
            return input;
        }

        return new LogicalRect(scaledScreen.logicalBounds).BringWithinBounds(input);
    }

    public static Point Center(Rectangle inputRectangle) => new(inputRectangle.X + inputRectangle.Width / 2, inputRectangle.Y + inputRectangle.Height / 2);

    /// <summary>
    /// Worked example: a screen has logical bounds (1920,0,1536,864), physical bounds
    /// (1920,0,1920,1080) and scaleFactor 1.25. Input (2020,100,101,100) is rebased to
    /// (100,100,101,100). It is scaled to (125,125,127,125), because 101*1.25=126.25 rounds up. It
    /// is then shifted to physical (2045,125,127,125).
    /// </summary>
    public static PhysicalRect TransformLogicalToPhysical(Rectangle inputRectangle)
    {
        if (DpiAwareness.IsEnabled)
        {
            return new(inputRectangle);
        }

        List<ScalableScreen> scaledScreens = ScalableScreen.CalculateScalableScreens();

        Point logicalCenter = Center(inputRectangle);

        ScalableScreen scaledScreen = scaledScreens.FirstOrDefault(scaledScreen => scaledScreen.logicalBounds.Contains(logicalCenter));
        if (scaledScreen is null)
        {
            return new(inputRectangle);
        }

        Rectangle logicallyTransformedRect = new Rectangle(inputRectangle.Location.X - scaledScreen.logicalBounds.X, inputRectangle.Location.Y - scaledScreen.logicalBounds.Y, inputRectangle.Size.Width, inputRectangle.Size.Height);

        Rectangle ratiodRect = new Rectangle
        (
            (int)Math.Floor(logicallyTransformedRect.X * scaledScreen.scaleFactor),
            (int)Math.Floor(logicallyTransformedRect.Y * scaledScreen.scaleFactor),
            (int)Math.Ceiling(logicallyTransformedRect.Width * scaledScreen.scaleFactor),
            (int)Math.Ceiling(logicallyTransformedRect.Height * scaledScreen.scaleFactor)
        );

        return new PhysicalRect(new Rectangle(ratiodRect.Location.X + scaledScreen.physicalBounds.X, ratiodRect.Location.Y + scaledScreen.physicalBounds.Y, ratiodRect.Size.Width, ratiodRect.Size.Height));
    }

    /// <summary>
    /// Points are matched directly instead of through a center, and are only floored, so with
    /// factor 1.25 a logical offset of 3 becomes physical offset 3.
    /// </summary>
    public static Point TransformLogicalToPhysical(Point inputPoint)
    {
        if (DpiAwareness.IsEnabled)
        {
            return inputPoint;
        }

        ScalableScreen scaledScreen = ScalableScreen.CalculateScalableScreens().FirstOrDefault(scaledScreen => scaledScreen.logicalBounds.Contains(inputPoint));
        if (scaledScreen is null)
        {
            return inputPoint;
        }

        Point logicallyTransformedpoint = new Point(inputPoint.X - scaledScreen.logicalBounds.X, inputPoint.Y - scaledScreen.logicalBounds.Y);

        Point ratiodpoint = new Point
        (
            (int)Math.Floor(logicallyTransformedpoint.X * scaledScreen.scaleFactor),
            (int)Math.Floor(logicallyTransformedpoint.Y * scaledScreen.scaleFactor)
        );

        return new Point(ratiodpoint.X + scaledScreen.physicalBounds.X, ratiodpoint.Y + scaledScreen.physicalBounds.Y);
    }

    /// <summary>
    /// Inverse of the rectangle overload: the physical center is matched against physicalBounds and
    /// offsets are divided by scaleFactor. In the example above, (2045,125,250,125) maps back to
    /// (2020,100,200,100).
    /// </summary>
    public static LogicalRect TransformPhysicalToLogical(Rectangle inputRectangle)
    {
        if (DpiAwareness.IsEnabled)
        {
            return new(inputRectangle);
        }

        List<ScalableScreen> scaledScreens = ScalableScreen.CalculateScalableScreens();

        Point physicalCenter = Center(inputRectangle);

        ScalableScreen scaledScreen = scaledScreens.FirstOrDefault(scaledScreen => scaledScreen.physicalBounds.Contains(physicalCenter));
        if (scaledScreen is null)
        {
            return new(inputRectangle);
        }

        Rectangle logicallyTransformedRect = new Rectangle(inputRectangle.Location.X - scaledScreen.physicalBounds.X, inputRectangle.Location.Y - scaledScreen.physicalBounds.Y, inputRectangle.Size.Width, inputRectangle.Size.Height);

        // Because location is floored and size is ceilinged in both directions, a round trip can
        // grow a size: 101 becomes 127 physically, and 127/1.25=101.6 becomes 102 logically.
        Rectangle ratiodRect = new Rectangle
        (
            (int)Math.Floor(logicallyTransformedRect.X / scaledScreen.scaleFactor),
            (int)Math.Floor(logicallyTransformedRect.Y / scaledScreen.scaleFactor),
            (int)Math.Ceiling(logicallyTransformedRect.Width / scaledScreen.scaleFactor),
            (int)Math.Ceiling(logicallyTransformedRect.Height / scaledScreen.scaleFactor)
        );

        return new LogicalRect(new Rectangle(ratiodRect.Location.X + scaledScreen.logicalBounds.X, ratiodRect.Location.Y + scaledScreen.logicalBounds.Y, ratiodRect.Size.Width, ratiodRect.Size.Height));
    }

    public static Point TransformPhysicalToLogical(Point inputPoint)
    {
        if (DpiAwareness.IsEnabled)
        {
            return inputPoint;
        }

        ScalableScreen scaledScreen = ScalableScreen.CalculateScalableScreens().FirstOrDefault(scaledScreen => scaledScreen.physicalBounds.Contains(inputPoint));
        if (scaledScreen is null)
        {
            return inputPoint;
        }

        Point logicallyTransformedpoint = new Point(inputPoint.X - scaledScreen.physicalBounds.X, inputPoint.Y - scaledScreen.physicalBounds.Y);

        Point ratiodpoint = new Point
        (
            (int)Math.Floor(logicallyTransformedpoint.X / scaledScreen.scaleFactor),
            (int)Math.Floor(logicallyTransformedpoint.Y / scaledScreen.scaleFactor)
        );

        return new Point(ratiodpoint.X + scaledScreen.logicalBounds.X, ratiodpoint.Y + scaledScreen.logicalBounds.Y);
    }

    // This is the raw scaling from the OS. There are more complex scalings that are not required.
    // As long as the app is set to PMv2 or higher, these scaling factors remain unchanged, even if the windows are moved to monitors with different DPIs.
    public static float GetDpiXScaleFactor() => GetDpiScaleFactors().widthScaleFactor;

    public static float GetDpiYScaleFactor() => GetDpiScaleFactors().heightScaleFactor;

    /// <summary>
    /// Requires the application to be set to Per-Monitor v2
    /// While it is possible to short circuit the other properties by handling the logic here, there is utility in retaining those properties
    /// </summary>
    /// <returns></returns>
    private static (float widthScaleFactor, float heightScaleFactor) GetDpiScaleFactors()
    {
        // The cache is keyed by the calling thread's DPI awareness context, so threads running
        // under different contexts each read and keep their own pair of factors.
        nint dpiAwarenessContext = user32.GetThreadDpiAwarenessContext();
        // The field is read once, so a concurrent InvalidateDpiScaleFactors can swap in a new
        // dictionary without disturbing this lookup. A value this call adds to the old dictionary
        // is simply dropped along with it.
        var local = Volatile.Read(ref cachedScaleFactors);

        // Providing the function to GetOrAdd is a nondeterministic thread safe way to populate the cache, not via the generator
        return local.GetOrAdd(dpiAwarenessContext, _ => ReadDpiScaleFactors());
    }

    /// <summary>
    /// The factors are DESKTOPHORZRES divided by HORZRES and DESKTOPVERTRES divided by VERTRES,
    /// read from the screen device context given by Graphics.FromHwnd(IntPtr.Zero). For example,
    /// 1920 / 1536 gives 1.25.
    /// </summary>
    private static (float widthScaleFactor, float heightScaleFactor) ReadDpiScaleFactors()
    {
        using (Graphics graphicsMonitor = Graphics.FromHwnd(IntPtr.Zero))
        {
            // The HDC must be released before the Graphics is disposed, so the finally block pairs
            // ReleaseHdc with GetHdc even when GetDeviceCaps throws.
            nint hdc = graphicsMonitor.GetHdc();

            try
            {
                int widthPixels = gdi32.GetDeviceCaps(hdc, DeviceCap.HORZRES);
                int widthInDips = gdi32.GetDeviceCaps(hdc, DeviceCap.DESKTOPHORZRES);
                int heightPixels = gdi32.GetDeviceCaps(hdc, DeviceCap.VERTRES);
                int heightInDips = gdi32.GetDeviceCaps(hdc, DeviceCap.DESKTOPVERTRES);

                return (widthInDips / (float)widthPixels, heightInDips / (float)heightPixels);
            }
            finally
            {
                graphicsMonitor.ReleaseHdc(hdc);
            }
        }
    }

    /// <summary>
    /// Replacing the dictionary instead of clearing it lets lookups that already hold the old
    /// instance finish on it, while later calls start from an empty cache.
    /// </summary>
    private static void InvalidateDpiScaleFactors() => Volatile.Write(ref cachedScaleFactors, new ConcurrentDictionary<nint, (float widthScaleFactor, float heightScaleFactor)>());

    private static ConcurrentDictionary<nint, (float widthScaleFactor, float heightScaleFactor)> cachedScaleFactors = new();
}
