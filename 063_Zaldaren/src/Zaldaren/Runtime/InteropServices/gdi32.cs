using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

[SuppressMessage("ReSharper", "All")]
internal static partial class gdi32
{
    // ---- Members the SWF and Flash code (045) calls; added with issue 7. ----

    [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    [DllImport("gdi32.dll", EntryPoint = "DeleteDC", SetLastError = true)]
    public static extern bool DeleteDC(IntPtr hdc);

    /// <summary>
    /// Packs two 16-bit values into one, low word first: the form of mouse message coordinates.
    /// </summary>
    public static int MakeLong(int low, int high) => (high << 16) | (low & 0xFFFF);

    // ---- end of issue 7 members ----
}
