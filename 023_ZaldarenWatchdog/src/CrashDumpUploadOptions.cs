namespace Zaldaren.Watchdog;

/// <summary>
/// Bounds the watchdog's crash-dump confirmation and upload work so a hung telemetry backend or dump
/// producer cannot leave an application launch waiting indefinitely.
/// </summary>
internal sealed record CrashDumpUploadOptions
{
    /// <summary>
    /// Defaults nest so that a single request's 4-minute budget always finishes inside the 5-minute
    /// overall budget. Shortening OverallTimeout below RequestTimeout would cut every attempt
    /// short.
    /// </summary>
    public CrashDumpUploadOptions()
    {
        OverallTimeout = TimeSpan.FromMinutes(5);
        RequestTimeout = TimeSpan.FromMinutes(4);
        AdmissionTimeout = TimeSpan.FromSeconds(20);
        RetryDelay = TimeSpan.FromSeconds(1);
        RetryJitter = TimeSpan.FromSeconds(1);
        // Resolved once at construction, so a later change to the TEMP environment variable does
        // not affect an instance that already exists.
        TemporaryDirectory = Path.GetTempPath();
    }

    public TimeSpan OverallTimeout { get; init; }

    public TimeSpan RequestTimeout { get; init; }

    public TimeSpan AdmissionTimeout { get; init; }

    public TimeSpan RetryDelay { get; init; }

    public TimeSpan RetryJitter { get; init; }

    public string TemporaryDirectory { get; init; }
}
