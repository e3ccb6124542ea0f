namespace Zaldaren.WatchdogClient;

/// <summary>
/// The health figures a product process sends the watchdog with each heartbeat.
/// </summary>
public sealed class WatchdogHeartbeatData
{
    public long WorkingSetBytes { get; set; }

    public int ThreadCount { get; set; }

    public int HandleCount { get; set; }

    public int GdiObjectCount { get; set; }

    public int UserObjectCount { get; set; }

    public int Gen0Collections { get; set; }

    public int Gen1Collections { get; set; }

    public int Gen2Collections { get; set; }
}
