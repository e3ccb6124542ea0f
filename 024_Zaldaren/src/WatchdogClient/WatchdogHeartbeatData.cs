namespace Zaldaren.WatchdogClient;

/// <summary>
/// The process vitals Zaldaren sends with every heartbeat; the Watchdog keeps the last one for its
/// incident reports and its GDI warning.
/// </summary>
public sealed class WatchdogHeartbeatData
{
    public long WorkingSetBytes { get; set; }

    public int GdiObjectCount { get; set; }

    public int UserObjectCount { get; set; }

    public int HandleCount { get; set; }

    public int ThreadCount { get; set; }

    public int Gen0Collections { get; set; }

    public int Gen1Collections { get; set; }

    public int Gen2Collections { get; set; }
}
