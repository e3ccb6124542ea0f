using System;
using System.Collections.Generic;
using Zaldaren.WatchdogClient;

namespace Zaldaren.Watchdog;

/// <summary>
/// State captured at detection time, built under the service lock so all fields come from one
/// consistent moment.
/// </summary>
internal sealed record WatchdogSnapshot
{
    public DateTime DetectedAtUtc { get; init; }

    public DateTime LastHeartbeatUtc { get; init; }

    /// <summary>
    /// Monotonic elapsed time for the hang-threshold comparison. Never combine this with
    /// user-editable wall-clock fields when deciding whether a heartbeat has become stale.
    /// </summary>
    public long TimeSinceLastHeartbeatMs { get; init; }

    /// <summary>
    /// Time accumulated by resume notifications and late hang checks. The heartbeat baseline is
    /// reset on both, so TimeSinceLastHeartbeatMs excludes these intervals.
    /// </summary>
    public long SuspendedTimeSinceLastHeartbeatMs { get; init; }

    public DateTime? FirstHeartbeatUtc { get; init; }

    public WatchdogHeartbeatData? LastHeartbeatData { get; init; }

    public Dictionary<string, string>? StartupContext { get; init; }

    public string? IncidentCorrelationId { get; init; }

    public WatchdogUploadContext? UploadContext { get; init; }

    /// <summary>
    /// Hangs detected so far by this service. It is 0 for reports made before any hang.
    /// </summary>
    public int HangOrdinal { get; init; }
}
