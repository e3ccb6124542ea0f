using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Zaldaren.IO.AlternateDataStream;
using Zaldaren.Runtime.InteropServices.Managed;
using SafeFileHandle = Microsoft.Win32.SafeHandles.SafeFileHandle;

namespace Zaldaren.Runtime.InteropServices;

[SuppressMessage("ReSharper", "All")]
internal static class kernel32
{
    /// <summary>
    /// Asks for the highest access the caller's rights allow instead of a fixed set.
    /// </summary>
    public const uint MAXIMUM_ALLOWED = 0x02000000;

    private const int ERROR_FILE_NOT_FOUND = 2;
    private const int ERROR_PATH_NOT_FOUND = 3;
    private const int ERROR_ACCESS_DENIED = 5;

    /// <summary>
    /// The firmware interface the machine booted with (GetFirmwareType).
    /// </summary>
    public enum FirmwareType
    {
        Unknown = 0,
        Bios = 1,
        Uefi = 2,
        Max = 3,
    }

    /// <summary>
    /// The handle returned is wrapped in SafeProcessHandle. SetLastError lets the failure code be
    /// read through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "OpenProcess", SetLastError = true)]
    public static extern SafeProcessHandle OpenProcess([In] uint dwDesiredAccess, [In] bool bInheritHandle, [In] uint dwProcessId);

    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
    public static extern bool CloseHandle([In] IntPtr handle);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetExitCodeProcess(SafeProcessHandle hProcess, out uint lpExitCode);

    [DllImport("kernel32.dll")]
    public static extern uint GetCurrentThreadId();

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr LoadLibrary(string lpFileName);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool FreeLibrary(IntPtr hModule);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    public static extern DriveType GetDriveType(string lpRootPathName);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetFirmwareType(out FirmwareType firmwareType);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetPhysicallyInstalledSystemMemory(out ulong totalMemoryInKilobytes);

    [DllImport("kernel32.dll", EntryPoint = "GetShortPathNameW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern uint GetShortPathNameNative(string lpszLongPath, StringBuilder lpszShortPath, uint cchBuffer);

    [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern SafeFileHandle CreateFile(string name, EFileAccess access, FileShare share, IntPtr security, FileMode mode, EFileAttributes flags, IntPtr template);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool GetFileSizeEx(SafeFileHandle handle, out long size);

    /// <summary>The signed high 16 bits of a message parameter (e.g. the y of a mouse position).</summary>
    public static int SignedHIWORD(IntPtr n) => SignedHIWORD(unchecked((int)(long)n));

    public static int SignedHIWORD(int n) => (short)((n >> 16) & 0xFFFF);

    /// <summary>The signed low 16 bits of a message parameter (e.g. the x of a mouse position).</summary>
    public static int SignedLOWORD(IntPtr n) => SignedLOWORD(unchecked((int)(long)n));

    public static int SignedLOWORD(int n) => (short)(n & 0xFFFF);

    /// <summary>Packs two 16-bit values into a message parameter, low word first.</summary>
    public static IntPtr MAKELPARAM(int low, int high) => (IntPtr)((high << 16) | (low & 0xFFFF));

    /// <summary>
    /// The 8.3 form of an existing path, or the path itself when it has none. forceSlashes turns
    /// the separators into forward slashes.
    /// </summary>
    public static string GetShortPathName(string path, bool forceSlashes = false)
    {
        var shortPath = path;
        var buffer = new StringBuilder(260);
        var length = GetShortPathNameNative(path, buffer, (uint)buffer.Capacity);
        if (length > buffer.Capacity)
        {
            buffer = new StringBuilder((int)length);
            length = GetShortPathNameNative(path, buffer, (uint)buffer.Capacity);
        }

        if (length != 0)
        {
            shortPath = buffer.ToString();
        }

        return forceSlashes ? shortPath.Replace('\\', '/') : shortPath;
    }

    /// <summary>
    /// The ids of the other running processes of this executable; processId 0 stands for the
    /// current process, which is not counted.
    /// </summary>
    public static IList<int> GetProcessIdsWithSameExeName(int processId)
    {
        using var current = Process.GetCurrentProcess();
        var excludedId = processId == 0 ? current.Id : processId;
        return Process.GetProcessesByName(current.ProcessName)
            .Select(process => process.Id)
            .Where(id => id != excludedId)
            .ToList();
    }

    public static SafeFileHandle SafeCreateFile(string path, EFileAccess access, FileShare share, IntPtr security, FileMode mode, EFileAttributes flags, IntPtr template)
    {
        return CreateFile(path, access, share, security, mode, flags, template);
    }

    /// <summary>The size of the file or stream in bytes; 0 when it cannot be opened.</summary>
    public static long SafeGetFileSize(string path)
    {
        using var handle = SafeCreateFile(path, EFileAccess.GenericRead, FileShare.Read, IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);
        if (handle.IsInvalid || !GetFileSizeEx(handle, out var size))
        {
            return 0;
        }

        return size;
    }

    /// <summary>Throws the IO exception that matches the last Win32 error for the path.</summary>
    public static void ThrowLastIOError(string path)
    {
        var errorCode = Marshal.GetLastWin32Error();
        switch (errorCode)
        {
            case ERROR_FILE_NOT_FOUND:
                throw new FileNotFoundException(null, path);
            case ERROR_PATH_NOT_FOUND:
                throw new DirectoryNotFoundException(path);
            case ERROR_ACCESS_DENIED:
                throw new UnauthorizedAccessException(path);
            default:
                throw new IOException(new Win32Exception(errorCode).Message + " " + path, Marshal.GetHRForLastWin32Error());
        }
    }
}
