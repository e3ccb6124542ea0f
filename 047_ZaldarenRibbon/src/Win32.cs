using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zaldaren.Ribbon;

/// <summary>
/// The Win32 calls and constants the ribbon uses.
/// </summary>
internal static class Win32
{
    public const int WM_PAINT = 0x000F;
    public const int WM_CAPTURECHANGED = 0x0215;
    public const int LOGPIXELSX = 88;
    public const int LOGPIXELSY = 90;

    /// <summary>The system colour indexes read by <see cref="GetSystemColor"/>.</summary>
    public enum SystemColorIndex
    {
        COLOR_GRADIENTACTIVECAPTION = 27,
        COLOR_GRADIENTINACTIVECAPTION = 28,
    }

    /// <summary>The flags of <see cref="SystemParametersInfo"/>.</summary>
    [Flags]
    public enum SPIF
    {
        None = 0,
        SPIF_UPDATEINIFILE = 1,
        SPIF_SENDCHANGE = 2,
    }

    /// <summary>
    /// True where rich drawing (animations, fades) should be left out: on a remote session.
    /// </summary>
    public static bool DisableRichDrawing
    {
        get { return SystemInformation.TerminalServerSession; }
    }

    /// <summary>Returns the system colour of the given index.</summary>
    public static Color GetSystemColor(SystemColorIndex index)
    {
        return ColorTranslator.FromWin32(GetSysColor((int)index));
    }

    [DllImport("user32.dll")]
    private static extern int GetSysColor(int nIndex);

    /// <summary>
    /// Off Windows (Mono) there is no user32/gdi32: the screen device context calls the ribbon
    /// makes to read the screen's resolution are answered from the screen's graphics instead.
    /// </summary>
    private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

    public static IntPtr GetDC(IntPtr hWnd)
    {
        return IsWindows ? NativeGetDC(hWnd) : IntPtr.Zero;
    }

    public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
    {
        return IsWindows ? NativeReleaseDC(hWnd, hDC) : 1;
    }

    public static int GetDeviceCaps(IntPtr hdc, int nIndex)
    {
        if (IsWindows)
            return NativeGetDeviceCaps(hdc, nIndex);
        using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
        {
            return nIndex == LOGPIXELSY ? (int)g.DpiY : (int)g.DpiX;
        }
    }

    public static bool ReleaseCapture()
    {
        if (IsWindows)
            return NativeReleaseCapture();
        return true;
    }

    [DllImport("user32.dll", EntryPoint = "GetDC")]
    private static extern IntPtr NativeGetDC(IntPtr hWnd);

    [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
    private static extern int NativeReleaseDC(IntPtr hWnd, IntPtr hDC);

    [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
    private static extern int NativeGetDeviceCaps(IntPtr hdc, int nIndex);

    [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
    private static extern bool NativeReleaseCapture();

    [DllImport("user32.dll")]
    public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    public static extern IntPtr GetAncestor(IntPtr hwnd, uint gaFlags);

    [DllImport("user32.dll")]
    public static extern bool IsZoomed(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern bool SystemParametersInfo(int uiAction, int uiParam, ref int pvParam, SPIF fWinIni);
}
