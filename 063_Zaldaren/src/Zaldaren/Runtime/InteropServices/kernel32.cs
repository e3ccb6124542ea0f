using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Zaldaren.Runtime.InteropServices.Managed;

namespace Zaldaren.Runtime.InteropServices;

[SuppressMessage("ReSharper", "All")]
internal static class kernel32
{
    /// <summary>
    /// Asks for the highest access the caller's rights allow instead of a fixed set.
    /// </summary>
    public const uint MAXIMUM_ALLOWED = 0x02000000;

    /// <summary>
    /// The handle returned is wrapped in SafeProcessHandle. SetLastError lets the failure code be
    /// read through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "OpenProcess", SetLastError = true)]
    public static extern SafeProcessHandle OpenProcess([In] uint dwDesiredAccess, [In] bool bInheritHandle, [In] uint dwProcessId);

    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
    public static extern bool CloseHandle([In] IntPtr handle);
}
