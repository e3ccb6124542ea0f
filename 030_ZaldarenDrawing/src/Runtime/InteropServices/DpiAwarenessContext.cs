using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The DPI_AWARENESS_CONTEXT pseudo handles that SetThreadDpiAwarenessContext takes.
/// </summary>
public static class DpiAwarenessContext
{
    public static readonly IntPtr Unaware = new(-1);
    public static readonly IntPtr SystemAware = new(-2);
    public static readonly IntPtr PerMonitorAwareV2 = new(-4);
}
