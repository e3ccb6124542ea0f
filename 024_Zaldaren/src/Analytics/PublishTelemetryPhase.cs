namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable, vendor-neutral names for publish timing phases. These names are
    /// intentionally not Mixpanel property names so the performance telemetry
    /// contract can survive future analytics destinations or exporter changes.
    /// </summary>
    public enum PublishTelemetryPhase
    {
        /// <summary>
        /// Phases nest: Publish contains DoPublish, which contains the content and media writing
        /// phases.
        /// </summary>
        Publish,
        DoPublish,
        WriteContent,
        WriteFrame,
        /// <summary>
        /// Audio, video, caption and transcript phases pair with the matching counters in
        /// PublishTelemetryCounter.
        /// </summary>
        AudioPublish,
        VideoObjectData,
        CaptionsPublish,
        TranscriptsPublish
    }
}
