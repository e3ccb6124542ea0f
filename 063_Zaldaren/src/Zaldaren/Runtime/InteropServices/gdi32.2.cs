using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

internal static partial class gdi32
{
    // ---- Members the Flash capture code (045) calls; added with issue 7. ----

    /// <summary>
    /// Moves the window origin of the device context; the previous origin is written to lpPoint.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "SetWindowOrgEx", SetLastError = true)]
    public static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, ref POINT lpPoint);

    // ---- end of issue 7 members ----
}
