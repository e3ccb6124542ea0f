using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zaldaren;

public static partial class CommonUtils
{
    private const int DefaultDpi = 96;

    /// <summary>
    /// True when some part of the rectangle lies on the working area of a screen.
    /// </summary>
    public static bool IsVisibleOnAnyScreen(Rectangle bounds)
        => Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(bounds));

    /// <summary>
    /// True when the screen of the window and the screen that holds most of the rectangle have the
    /// same scale (dpi); a monitor whose dpi can't be read counts as 96.
    /// </summary>
    public static bool AreScreensSameScale(IntPtr windowHandle, Rectangle bounds)
    {
        var windowScreen = Screen.FromHandle(windowHandle);
        var boundsScreen = Screen.FromRectangle(bounds);
        return windowScreen.Equals(boundsScreen) || GetScreenDpi(windowScreen) == GetScreenDpi(boundsScreen);
    }

    private static uint GetScreenDpi(Screen screen)
    {
        try
        {
            var rect = new NativeRect { Left = screen.Bounds.Left, Top = screen.Bounds.Top, Right = screen.Bounds.Right, Bottom = screen.Bounds.Bottom };
            var monitor = MonitorFromRect(ref rect, MonitorDefaultToNearest);
            return GetDpiForMonitor(monitor, MonitorDpiTypeEffective, out var dpiX, out _) == 0 ? dpiX : DefaultDpi;
        }
        catch (Exception exception) when (exception is DllNotFoundException or EntryPointNotFoundException)
        {
            return DefaultDpi;
        }
    }

    private const uint MonitorDefaultToNearest = 2;
    private const int MonitorDpiTypeEffective = 0;

    [StructLayout(LayoutKind.Sequential)]
    private struct NativeRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    [DllImport("user32.dll")]
    private static extern IntPtr MonitorFromRect(ref NativeRect rect, uint flags);

    [DllImport("shcore.dll")]
    private static extern int GetDpiForMonitor(IntPtr monitor, int dpiType, out uint dpiX, out uint dpiY);
}
