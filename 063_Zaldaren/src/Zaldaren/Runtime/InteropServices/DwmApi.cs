using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The Desktop Window Manager calls.
/// </summary>
internal static class DwmApi
{
    [DllImport("dwmapi.dll")]
    public static extern int DwmSetWindowAttribute(IntPtr hwnd, DWMWindowAttribute dwAttribute, ref int pvAttribute, int cbAttribute);

    [DllImport("dwmapi.dll")]
    public static extern int DwmGetWindowAttribute(IntPtr hwnd, DWMWindowAttribute dwAttribute, ref int pvAttribute, int cbAttribute);
}
