using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The watchdog's own Win32 calls. Process handles exist on Windows only: elsewhere OpenProcess
/// gives an invalid handle, as it does on Windows when the process cannot be opened.
/// </summary>
internal static class kernel32
{
    public static SafeProcessHandle OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId) =>
        Environment.OSVersion.Platform == PlatformID.Win32NT
            ? OpenProcessNative(dwDesiredAccess, bInheritHandle, dwProcessId)
            : new SafeProcessHandle(IntPtr.Zero, ownsHandle: true);

    [DllImport("kernel32.dll", EntryPoint = "GetExitCodeProcess", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetExitCodeProcess(SafeProcessHandle hProcess, out uint lpExitCode);

    [DllImport("kernel32.dll", EntryPoint = "OpenProcess", SetLastError = true)]
    private static extern SafeProcessHandle OpenProcessNative(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);
}
