using System;
using System.ComponentModel;
using System.Diagnostics;
using Zaldaren.Doubles.Diagnostics;

namespace Zaldaren
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// Disposes the looked-up Process after killing it; an id with no running process is
        /// ignored rather than thrown.
        /// </summary>
        public static void SafeKill(int processId, bool waitForExit = false)
        {
            try
            {
                using (var process = Process.GetProcessById(processId))
                {
                    process.SafeKill(waitForExit);
                }
            }
            catch (ArgumentException)
            {
                // can't find process by processId
            }
        }

        public static void SafeKill(this Process process, bool waitForExit = false)
        {
            try
            {
                // Returns early for null or an already exited process, so Kill is only called on a
                // live one.
                if (process == null || process.HasExited)
                {
                    return;
                }

                process.Kill();
                if (waitForExit)
                {
                    // Without a timeout this blocks until the process has ended.
                    process.WaitForExit();
                }
            }
            catch (InvalidOperationException)
            {
                // no process is associated
            }
            catch (NotSupportedException)
            {
                // it is a remote process which cannot be killed
            }
            catch (Win32Exception)
            {
                // the associated process could not be terminated
            }
        }

        /// <summary>
        /// Mirrors the Process overload for the IProcess abstraction; the same three exception
        /// types are swallowed.
        /// </summary>
        public static void SafeKill(this IProcess process, bool waitForExit = false)
        {
            try
            {
                if (process == null || process.HasExited)
                {
                    return;
                }

                process.Kill();
                if (waitForExit)
                {
                    process.WaitForExit();
                }
            }
            catch (InvalidOperationException)
            {
                // no process is associated
            }
            catch (NotSupportedException)
            {
                // it is a remote process which cannot be killed
            }
            catch (Win32Exception)
            {
                // the associated process could not be terminated
            }
        }
    }
}
