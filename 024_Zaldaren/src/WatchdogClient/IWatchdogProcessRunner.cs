using System;
using System.Collections.Generic;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// Starts and monitors the bundled Watchdog executable.
/// </summary>
internal interface IWatchdogProcessRunner : IDisposable
{
    /// <summary>
    /// Launches the executable, passing the supplied arguments.
    /// </summary>
    bool TryStart(string executablePath, IReadOnlyList<string> arguments);

    /// <summary>
    /// The id of the started process, or null when it is not running.
    /// </summary>
    int? ProcessId { get; }

    /// <summary>
    /// True while the started process is still running.
    /// </summary>
    bool IsRunning { get; }

    /// <summary>
    /// Waits for the started process to exit, up to the supplied timeout.
    /// </summary>
    bool WaitForExit(int millisecondsTimeout);

    /// <summary>
    /// Forcibly terminates the started process.
    /// </summary>
    void Kill();
}
