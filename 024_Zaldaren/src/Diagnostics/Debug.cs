using System;
using System.Globalization;
using System.Threading;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// The switches and line format of Log's plain-text log file.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Whether Log.WriteException writes the exceptions it is handed.
        /// </summary>
        public static bool LogExceptions { get; set; } = true;

        /// <summary>
        /// Prefixes a log entry with the local time and the managed thread id.
        /// </summary>
        public static string FormatMessage(object value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, value);
        }
    }
}
