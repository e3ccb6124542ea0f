/*
 * Declares the watchdog's analytics vocabulary: three event names in title case, snake_case
 * property keys grouped by comment into identity, resource, hang and crash signals, and closed
 * value sets for the categorical hang-progress and inspection-outcome properties. Everything is a
 * const string, so there is no state and no call order.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Event names for the Application Watchdog's self-reporting to Analytics.
    /// </summary>
    public static class StandardWatchdogAnalyticsEvents
    {
        public const string ApplicationHangDetected = "Application Hang Detected";
        public const string ApplicationCrashDetected = "Application Crash Detected";
        public const string WatchdogMonitoringStarted = "Watchdog Monitoring Started";
    }

    /// <summary>
    /// Property keys on the watchdog's detection events.
    /// </summary>
    public static class StandardWatchdogAnalyticsProperties
    {
        /// <summary>
        /// This is the same string as the screen recorder's StorylineSessionId key, so watchdog and
        /// recorder events share this property name.
        /// </summary>
        public const string StorylineSessionId = "storyline_session_id";
        public const string IncidentSignature = "incident_signature";
        public const string TimeSinceLastHeartbeatMs = "time_since_last_heartbeat_ms";
        public const string MonitoredDurationMs = "monitored_duration_ms";
        public const string InspectionOutcome = "inspection_outcome";
        public const string InspectionMechanism = "inspection_mechanism";

        // Resource state at detection.
        public const string WorkingSetBytes = "working_set_bytes";
        public const string GdiObjectCount = "gdi_object_count";
        public const string HandleCount = "handle_count";
        public const string ThreadCount = "thread_count";
        /// <summary>
        /// There is one key per garbage-collector generation, matching the .NET generations 0, 1
        /// and 2.
        /// </summary>
        public const string Gen0Collections = "gen0_collections";
        public const string Gen1Collections = "gen1_collections";
        public const string Gen2Collections = "gen2_collections";

        // Hang signals.
        public const string HangProgress = "hang_progress";
        public const string HangSamplesAttempted = "hang_samples_attempted";
        public const string HangSamplesSucceeded = "hang_samples_succeeded";
        public const string HangDistinctMainStacks = "hang_distinct_main_stacks";
        public const string HangOrdinal = "hang_ordinal";
        public const string ThreadPoolStarved = "threadpool_starved";
        public const string GcInProgress = "gc_in_progress";

        // Crash signals.
        public const string ExitCode = "exit_code";
        public const string ExitCodeDescription = "exit_code_description";
        public const string FaultCodeName = "fault_code_name";
        public const string FaultModule = "fault_module";
        /// <summary>
        /// WER is Windows Error Reporting, the operating system's crash-report service; this key
        /// records whether a dump from it was found.
        /// </summary>
        public const string WerDumpPresent = "wer_dump_present";
    }

    public static class StandardWatchdogAnalyticsPropertyValues
    {
        public static class HangProgress
        {
            public const string Stuck = "stuck";
            public const string Moving = "moving";
            public const string Unknown = "unknown";
        }

        /// <summary>
        /// Eight outcome strings are defined, only one of which is succeeded; the InspectionOutcome
        /// key carries one of them.
        /// </summary>
        public static class InspectionOutcome
        {
            public const string Succeeded = "succeeded";
            public const string NoReadableThreads = "no_readable_threads";
            public const string Unavailable = "unavailable";
            public const string AccessDenied = "access_denied";
            public const string Timeout = "timeout";
            public const string TargetGone = "target_gone";
            public const string Faulted = "faulted";
            public const string NotApplicable = "not_applicable";
        }
    }
}
