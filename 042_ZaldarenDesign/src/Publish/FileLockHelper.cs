using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Finds the process that holds a file open, through Windows' Restart Manager. Where that is not
/// to be had (no such file, another system), no process is found.
/// </summary>
internal static class FileLockHelper
{
    private const int RmRebootReasonNone = 0;
    private const int ErrorMoreData = 234;
    private const int CchRmSessionKey = 32;
    private const int CchRmMaxAppName = 255;
    private const int CchRmMaxSvcName = 63;

    [StructLayout(LayoutKind.Sequential)]
    private struct RM_UNIQUE_PROCESS
    {
        public int dwProcessId;
        public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct RM_PROCESS_INFO
    {
        public RM_UNIQUE_PROCESS Process;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CchRmMaxAppName + 1)]
        public string strAppName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CchRmMaxSvcName + 1)]
        public string strServiceShortName;
        public int ApplicationType;
        public uint AppStatus;
        public uint TSSessionId;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bRestartable;
    }

    [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
    private static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, System.Text.StringBuilder strSessionKey);

    [DllImport("rstrtmgr.dll")]
    private static extern int RmEndSession(uint pSessionHandle);

    [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
    private static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames, uint nApplications,
        RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

    [DllImport("rstrtmgr.dll")]
    private static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo,
        [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

    /// <summary>
    /// The name and id of the first process that holds the file open, or (null, 0) when none is
    /// found. Quotes around the path (as an exception's message gives it) are ignored.
    /// </summary>
    public static (string ProcessName, int ProcessId) FindLockingProcess(string path)
    {
        path = path?.Trim().Trim('\'', '"');
        if (string.IsNullOrEmpty(path))
        {
            return (null, 0);
        }

        try
        {
            if (RmStartSession(out uint handle, 0, new System.Text.StringBuilder(CchRmSessionKey + 1)) != 0)
            {
                return (null, 0);
            }

            try
            {
                if (RmRegisterResources(handle, 1, new[] { path }, 0, null, 0, null) != 0)
                {
                    return (null, 0);
                }

                uint needed;
                uint count = 0;
                uint reasons = RmRebootReasonNone;
                int result = RmGetList(handle, out needed, ref count, null, ref reasons);
                if (result != ErrorMoreData || needed == 0)
                {
                    return (null, 0);
                }

                var infos = new RM_PROCESS_INFO[needed];
                count = needed;
                if (RmGetList(handle, out needed, ref count, infos, ref reasons) != 0 || count == 0)
                {
                    return (null, 0);
                }

                int id = infos[0].Process.dwProcessId;
                string name = infos[0].strAppName;
                try
                {
                    using var process = Process.GetProcessById(id);
                    name = process.ProcessName;
                }
                catch (ArgumentException)
                {
                    // The process ended meanwhile: the name the Restart Manager gave stays.
                }

                return (name, id);
            }
            finally
            {
                RmEndSession(handle);
            }
        }
        catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
        {
            return (null, 0);
        }
    }
}
