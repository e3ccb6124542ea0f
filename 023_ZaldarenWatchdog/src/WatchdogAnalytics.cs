using Zaldaren.Model;
using Zaldaren.Watchdog.Inspection;

namespace Zaldaren.Watchdog;

/// <summary>
/// Maps watchdog incidents onto analytics events. Hang events carry the <c>hang_*</c> sampling
/// properties; both hang and crash events carry the vitals of the last heartbeat received.
/// </summary>
internal sealed class WatchdogAnalytics : IWatchdogAnalytics
{
    readonly IStandardAnalytics analytics;

    public WatchdogAnalytics(IStandardAnalytics analytics)
    {
        this.analytics = analytics;
    }

    /// <summary>
    /// Hang events add the hang_* fields and render-sample vitals to the shared incident
    /// properties.
    /// </summary>
    public void TrackHang(WatchdogSnapshot snapshot, string incidentSignature, HangSampleSet samples)
    {
        var properties = CreateIncidentProperties(snapshot, incidentSignature, samples.RenderSample);
        properties["hang_progress"] = ToAnalyticsValue(samples.Progress);
        properties["hang_samples_attempted"] = samples.SamplesAttempted;
        properties["hang_samples_succeeded"] = samples.SamplesSucceeded;
        properties["hang_distinct_main_stacks"] = samples.MainThreadStacks.Count;
        properties["hang_ordinal"] = snapshot.HangOrdinal;
        // Emitted as null when the sample had no readable vitals, so "not starved" can be told
        // apart from "unknown".
        properties["threadpool_starved"] = samples.RenderSample.Vitals?.IsThreadPoolStarved;
        properties["gc_in_progress"] = samples.RenderSample.Vitals?.IsGcInProgress;

        analytics.Track("Application Hang Detected", properties);
    }

    /// <param name="exitCode">
    /// The Storyline exit code; -1 when it could not be read.
    /// </param>
    public void TrackCrash(
        WatchdogSnapshot snapshot,
        string incidentSignature,
        InspectionResult inspection,
        int exitCode,
        bool werDumpPresent)
    {
        var properties = CreateIncidentProperties(snapshot, incidentSignature, inspection);
        // The uint cast formats negative codes as two's complement, so -1 becomes "0xFFFFFFFF" and
        // status codes read as hex.
        properties["exit_code"] = $"0x{(uint) exitCode:X8}";
        // Looked up with the same unsigned value as the formatted code.
        properties["exit_code_description"] = FaultCodeNames.TryGetName((uint) exitCode);
        // Both fault fields are null when inspection produced no fault metadata.
        properties["fault_code_name"] = inspection.Fault?.ExceptionCodeName;
        properties["fault_module"] = inspection.Fault?.FaultingModule;
        properties["wer_dump_present"] = werDumpPresent;

        analytics.Track("Application Crash Detected", properties);
    }

    /// <summary>
    /// Builds the properties shared by hang and crash events, with heartbeat vitals read from the
    /// cached <c>WatchdogHeartbeatData</c>.
    /// </summary>
    /// <param name="snapshot">Frozen watchdog state for the session; its <c>StartupContext</c> carries the Storyline session id.</param>
    /// <param name="incidentSignature">Signature identifying the incident.</param>
    /// <param name="inspection">Outcome and optional fault metadata from attempting to inspect Storyline after an incident.</param>
    static Dictionary<string, object?> CreateIncidentProperties(
        WatchdogSnapshot snapshot,
        string incidentSignature,
        InspectionResult inspection)
    {
        // Heartbeat vitals are null when no heartbeat was received.
        var lastHeartbeatData = snapshot.LastHeartbeatData;
        return new Dictionary<string, object?>()
        {
            ["storyline_session_id"] = GetStorylineSessionId(snapshot),
            ["incident_signature"] = incidentSignature,
            ["time_since_last_heartbeat_ms"] = snapshot.FirstHeartbeatUtc is not null
                ? (double) snapshot.TimeSinceLastHeartbeatMs
                : null,
            ["monitored_duration_ms"] = snapshot.FirstHeartbeatUtc is not null
                ? (snapshot.DetectedAtUtc - snapshot.FirstHeartbeatUtc.Value).TotalMilliseconds
                : null,
            ["inspection_outcome"] = ToAnalyticsValue(inspection.Outcome),
            ["inspection_mechanism"] = inspection.Mechanism,
            ["working_set_bytes"] = lastHeartbeatData?.WorkingSetBytes,
            ["gdi_object_count"] = lastHeartbeatData?.GdiObjectCount,
            ["handle_count"] = lastHeartbeatData?.HandleCount,
            ["thread_count"] = lastHeartbeatData?.ThreadCount,
            ["gen0_collections"] = lastHeartbeatData?.Gen0Collections,
            ["gen1_collections"] = lastHeartbeatData?.Gen1Collections,
            ["gen2_collections"] = lastHeartbeatData?.Gen2Collections
        };
    }

    static Guid? GetStorylineSessionId(WatchdogSnapshot snapshot)
    {
        // Null when there is no startup context, no session-id key, or the value is not a GUID.
        return Guid.TryParse(ContextValue(snapshot, "session-id"), out var parsed) ? parsed : null;
    }

    static string? ContextValue(WatchdogSnapshot snapshot, string key)
    {
        return snapshot.StartupContext is not null && snapshot.StartupContext.TryGetValue(key, out var value)
            ? value
            : null;
    }

    /// <summary>
    /// Unmapped values emit null rather than the enum name, keeping the reported value set fixed.
    /// </summary>
    static string? ToAnalyticsValue(InspectionOutcome outcome)
    {
        return outcome switch
        {
            InspectionOutcome.Ok => "succeeded",
            InspectionOutcome.NoReadableThreads => "no_readable_threads",
            InspectionOutcome.Unavailable => "unavailable",
            InspectionOutcome.AccessDenied => "access_denied",
            InspectionOutcome.Timeout => "timeout",
            InspectionOutcome.TargetGone => "target_gone",
            InspectionOutcome.Faulted => "faulted",
            InspectionOutcome.NotApplicable => "not_applicable",
            _ => null
        };
    }

    static string? ToAnalyticsValue(HangProgress progress)
    {
        return progress switch
        {
            HangProgress.Stuck => "stuck",
            HangProgress.Moving => "moving",
            HangProgress.Unknown => "unknown",
            _ => null
        };
    }
}
