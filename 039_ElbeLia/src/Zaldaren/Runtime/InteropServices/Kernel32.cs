/*
 * Declares the kernel32 calls for opening a process by id, returning a SafeProcessHandle, and
 * closing a raw handle. The library name comes from nameof(kernel32), so renaming the class
 * changes which DLL is loaded.
 */
using Zaldaren.Runtime.InteropServices.Managed;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

internal static class kernel32
{
    /// <summary>
    /// Access mask passed to OpenProcess to ask for the most access the caller may be granted.
    /// </summary>
    public const uint MAXIMUM_ALLOWED = 0x02000000;

    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms684320(v=vs.85).aspx.
    /// </remarks>
    [DllImport(nameof(kernel32), CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeProcessHandle OpenProcess(
        [In] uint dwDesiredAccess,
        [In, MarshalAs(UnmanagedType.Bool)] bool bInheritHandle,
        [In] uint dwProcessId);

    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms724211(v=vs.85).aspx.
    /// </remarks>
    [DllImport(nameof(kernel32), CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool CloseHandle(
        [In] nint handle);
}
