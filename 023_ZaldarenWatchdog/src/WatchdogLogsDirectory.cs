using Zaldaren.Diagnostics;

namespace Zaldaren.Watchdog;

/// <summary>
/// Describes the running product's real logs directory, passed explicitly by the launcher rather than
/// assumed from operating-system conventions.
/// </summary>
internal sealed class WatchdogLogsDirectory : ILogsDirectory
{
    /// <summary>
    /// Only the presenter and event-log paths still use the default locations.
    /// </summary>
    private readonly LogsDirectory fallback = new();

    public WatchdogLogsDirectory(string path)
    {
        Path = path;
    }

    public string Path { get; }

    /// <summary>
    /// Machine and user logs share the one directory the launcher passed in.
    /// </summary>
    public string MachinePath => Path;

    public string UserPath => Path;

    public string PresenterPath => fallback.PresenterPath;

    public string WindowsEventLogsPath => fallback.WindowsEventLogsPath;
}
