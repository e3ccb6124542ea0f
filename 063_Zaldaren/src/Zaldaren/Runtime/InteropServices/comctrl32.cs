using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The common controls library calls.
/// </summary>
internal static class comctrl32
{
    [DllImport("comctl32.dll")]
    public static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int flags);

    [DllImport("comctl32.dll")]
    private static extern int DllGetVersion(ref DLLVERSIONINFO pdvi);

    /// <summary>The major version of the loaded common controls, 0 where it cannot be read.</summary>
    public static int GetComCtlVersion()
    {
        var info = new DLLVERSIONINFO();
        info.cbSize = Marshal.SizeOf(info);
        try
        {
            return DllGetVersion(ref info) == 0 ? info.dwMajorVersion : 0;
        }
        catch (Exception e) when (e is DllNotFoundException or EntryPointNotFoundException)
        {
            return 0;
        }
    }
}
