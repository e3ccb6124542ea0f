using System;
using System.Diagnostics;

namespace Zaldaren.ScreenRecorder.Model
{
    /// <summary>
    /// Names the pipe over which a recording session talks to the app that launched the recorder: one pipe per
    /// launching process and session, so two sessions (or two instances of the app) never share one.
    /// </summary>
    public static class ScreenRecorder2PipeNaming
    {
        /// <summary>The name every session pipe starts with.</summary>
        public const string Prefix = "Zaldaren.ScreenRecorder2.";

        public static string GetPipeNameForCurrentProcess(Guid sessionId)
        {
            using var process = Process.GetCurrentProcess();
            return $"{Prefix}{process.Id}.{sessionId:N}";
        }
    }
}
