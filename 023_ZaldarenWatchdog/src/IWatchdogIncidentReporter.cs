namespace Zaldaren.Watchdog;

/// <summary>
/// Turns what the watchdog service detects into incident reports.
/// </summary>
internal interface IWatchdogIncidentReporter
{
    Task ReportHangAsync(int parentProcessId, WatchdogSnapshot snapshot);

    Task ReportCrashAsync(int exitCode, WatchdogSnapshot snapshot);

    Task ReportResourceExhaustionAsync(string warning, WatchdogSnapshot snapshot);
}
