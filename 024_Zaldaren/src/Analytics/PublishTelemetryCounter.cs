namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable, vendor-neutral names for low-cardinality publish workload signals.
    /// Mixpanel exporters can rename these in their property layer without
    /// changing the editor-side ownership boundary.
    /// </summary>
    public enum PublishTelemetryCounter
    {
        /// <summary>
        /// Counts per publish; keep the number of names small so exporters can map them to fixed
        /// properties.
        /// </summary>
        AudioFilesOpened,
        /// <summary>
        /// Distinct from AudioFilesOpened: a file can be opened without being published.
        /// </summary>
        AudioPublishes,
        VideoObjectDataCreated,
        CaptionsPublished,
        TranscriptsPublished
    }
}
