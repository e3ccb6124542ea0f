/*
 * Reads the system DPI once, on first access to SystemDpi, and caches it. The calling thread is
 * switched to system-aware DPI context for GetDpiForSystem and then switched back.
 */
using System;
using IntPtr = System.IntPtr;

namespace Zaldaren.Drawing;

public static class ProcessDpi
{
    private static readonly Lazy<int> SystemDpiValue = new(ReadSystemDpi);

    public static int SystemDpi => SystemDpiValue.Value;

    private static int ReadSystemDpi()
    {
        IntPtr previousContext = Zaldaren.Runtime.InteropServices.user32
            .SetThreadDpiAwarenessContext(Runtime.InteropServices.DpiAwarenessContext.SystemAware);
        try
        {
            return (int)Zaldaren.Runtime.InteropServices.user32.GetDpiForSystem();
        }
        finally
        {
            // A zero handle means the switch failed, leaving nothing to restore.
            if (previousContext != IntPtr.Zero)
            {
                Zaldaren.Runtime.InteropServices.user32.SetThreadDpiAwarenessContext(previousContext);
            }
        }
    }
}
