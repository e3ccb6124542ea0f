using System;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// The process's one logger factory. The named loggers in Loggers come from it; ApplicationLog
    /// (or a program's start-up) adds the provider that writes them to the log file.
    /// </summary>
    public static class Logging
    {
        public static ILoggerFactory LoggerFactory { get; } = new LoggerFactory();

        /// <summary>
        /// Returns an action that logs each message behind the header, e.g. "Header: message".
        /// </summary>
        public static Action<string> WrapLogMethodWithHeader(string header, Action<string> log, string separator)
        {
            return message => log(header + separator + message);
        }
    }
}
