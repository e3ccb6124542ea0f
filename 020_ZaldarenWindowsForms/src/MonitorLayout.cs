/*
 * Converts screen points between physical pixels and the DPI-virtualized coordinates that a
 * DPI-unaware thread sees. Current enumerates the monitors twice, under per-monitor-aware and
 * unaware thread contexts, and pairs both rectangles by monitor handle. A point is mapped through
 * the first monitor whose source rectangle contains it, by scaling its offset into the target
 * rectangle. Points on no monitor are scaled between systemDpi and 96.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
namespace Zaldaren.Windows.Forms;

using System.Diagnostics.CodeAnalysis;

using Drawing;

using Runtime;
using Zaldaren.Runtime.InteropServices;

using static Zaldaren.Runtime.InteropServices.user32;

[SuppressMessage("ReSharper", "CheckNamespace")]
internal readonly record struct MonitorRectangles(
    Rectangle Physical,
    Rectangle Virtualized);

internal sealed class MonitorLayout
{
    private readonly IReadOnlyList<MonitorRectangles> monitors;
    private readonly int systemDpi;

    public MonitorLayout(IReadOnlyList<MonitorRectangles> monitors, int systemDpi)
    {
        this.monitors = monitors ?? throw new ArgumentNullException(nameof(monitors));
        this.systemDpi = systemDpi;
    }

    public static MonitorLayout Current()
    {
        Dictionary<IntPtr, Rectangle> physical = EnumerateMonitors(DpiAwarenessContext.PerMonitorAwareV2);
        Dictionary<IntPtr, Rectangle> virtualized = EnumerateMonitors(DpiAwarenessContext.Unaware);
        List<MonitorRectangles> monitors = new(physical.Count);

        // A monitor that appears in only one enumeration is dropped, so its points go through the
        // DPI fallback.
        foreach ((IntPtr monitor, Rectangle physicalRectangle) in physical)
        {
            if (virtualized.TryGetValue(monitor, out Rectangle virtualizedRectangle))
            {
                monitors.Add(new(physicalRectangle, virtualizedRectangle));
            }
        }

        return new(monitors, ProcessDpi.SystemDpi);
    }

    public Point ToVirtualized(Point physical)
        => Convert(
            physical,
            getSource: static monitor => monitor.Physical,
            getTarget: static monitor => monitor.Virtualized,
            fallbackNumerator: 96,
            fallbackDenominator: systemDpi);

    public Point ToPhysical(Point virtualized)
        => Convert(
            virtualized,
            getSource: static monitor => monitor.Virtualized,
            getTarget: static monitor => monitor.Physical,
            fallbackNumerator: systemDpi,
            fallbackDenominator: 96);

    private Point Convert(
        Point point,
        Func<MonitorRectangles, Rectangle> getSource,
        Func<MonitorRectangles, Rectangle> getTarget,
        int fallbackNumerator,
        int fallbackDenominator)
    {
        foreach (MonitorRectangles monitor in monitors)
        {
            Rectangle source = getSource(monitor);

            if (source.Contains(point))
            {
                Rectangle target = getTarget(monitor);
                // Suppose the source is 0,0 3840x2160 and the target is 0,0 1920x1080. Then
                // (1000,500) maps to (round(1000*1920/3840), round(500*1080/2160)) = (500,250).
                return new(
                    target.X + Scale(point.X - source.X, target.Width, source.Width),
                    target.Y + Scale(point.Y - source.Y, target.Height, source.Height));
            }
        }

        // With systemDpi 144, ToVirtualized maps (300,150) to (round(300*96/144),
        // round(150*96/144)) = (200,100).
        return new(
            Scale(point.X, fallbackNumerator, fallbackDenominator),
            Scale(point.Y, fallbackNumerator, fallbackDenominator));
    }

    /// <summary>
    /// A denominator of 0, such as a systemDpi of 0, returns the value unscaled instead of dividing
    /// by zero. Math.Round rounds halves to even, so 2.5 becomes 2.
    /// </summary>
    private static int Scale(int value, int numerator, int denominator)
        => denominator == 0
            ? value
            : (int)Math.Round(value * (double)numerator / denominator);

    private static Dictionary<IntPtr, Rectangle> EnumerateMonitors(IntPtr awarenessContext)
    {
        Dictionary<IntPtr, Rectangle> rectangles = [];

        // The callback writes by handle, so a repeated handle keeps its last rectangle, and
        // returning true continues the enumeration.
        MonitorEnumProc callback = (IntPtr monitor, IntPtr _, ref RECT rectangle, IntPtr _) =>
        {
            rectangles[monitor] = Rectangle.FromLTRB(
                rectangle.Left,
                rectangle.Top,
                rectangle.Right,
                rectangle.Bottom);

            return true;
        };

        // The thread's DPI context decides the coordinate space that EnumDisplayMonitors reports
        // in. The previous context is returned so it can be restored.
        IntPtr originalAwarenessContext = SetThreadDpiAwarenessContext(awarenessContext);

        try
        {
            _ = EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, callback, IntPtr.Zero);
        }
        finally
        {
            // A zero return means the switch failed, so there is nothing to restore.
            if (originalAwarenessContext != IntPtr.Zero)
            {
                _ = SetThreadDpiAwarenessContext(originalAwarenessContext);
            }
        }

        return rectangles;
    }
}
