using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// Starts the Watchdog executable as a hidden child process.
/// </summary>
internal sealed class WatchdogProcessRunner : IWatchdogProcessRunner
{
    private Process? process;

    public int? ProcessId => IsRunning ? process!.Id : null;

    public bool IsRunning => process is not null && !process.HasExited;

    public bool TryStart(string executablePath, IReadOnlyList<string> arguments)
    {
        var startInfo = new ProcessStartInfo(executablePath, string.Join(" ", arguments.Select(Quote)))
        {
            UseShellExecute = false,
            CreateNoWindow = true,
        };

        process = Process.Start(startInfo);
        return process is not null;
    }

    public bool WaitForExit(int millisecondsTimeout) => process is null || process.WaitForExit(millisecondsTimeout);

    public void Kill()
    {
        if (IsRunning)
        {
            process!.Kill();
        }
    }

    public void Dispose()
    {
        process?.Dispose();
    }

    private static string Quote(string argument) =>
        argument.Length > 0 && argument.IndexOfAny([' ', '\t', '"']) < 0
            ? argument
            : "\"" + argument.Replace("\"", "\\\"") + "\"";
}
