namespace Zaldaren.WatchdogClient;

/// <summary>
/// Named values shared by Zaldaren and the Watchdog process.
/// </summary>
public static class WatchdogConstants
{
    /// <summary>
    /// Prefix for the per-process duplex named pipe.
    /// </summary>
    public const string PipeNamePrefix = @"Zaldaren.Watchdog.";

    /// <summary>
    /// Context key used to report whether the presenter chose the Stage viewer.
    /// </summary>
    public const string UseStageContextKey = "use-stage";



    /// <summary>
    /// Context key used to report whether crash uploads are enabled.
    /// </summary>
    public const string UploadEnabledContextKey = "crash-dump-upload-enabled";

    /// <summary>
    /// Context key used to report the local installation identifier.
    /// </summary>
    public const string InstallationIdContextKey = "installation-id";

    /// <summary>
    /// Context key used to report the Watchdog context snapshot version.
    /// </summary>
    public const string ContextVersionKey = "watchdog-context-version";

    /// <summary>
    /// Default interval between Watchdog heartbeats.
    /// </summary>
    public const int DefaultHeartbeatIntervalMs = 10_000;

    /// <summary>
    /// Default period after which a pumping but unresponsive UI is treated as a hang.
    /// </summary>
    public const int DefaultHangTimeoutMs = 60_000;

    /// <summary>
    /// Interval at which the Watchdog re-evaluates a detected hang.
    /// </summary>
    public const int DefaultHangCheckIntervalMs = 5_000;

    /// <summary>
    /// Grace period after clean exit before treating pipe loss as a freeze in the final shutdown work.
    /// </summary>
    public const int FrozenLoopGraceMs = 15_000;

    /// <summary>
    /// Default GDI handle count at which Zaldaren should request a resource warning.
    /// </summary>
    public const int DefaultResourceWarningGdiThreshold = 9_000;

    /// <summary>
    /// Default cooldown between repeated resource warnings for the same pressure episode.
    /// </summary>
    public const int DefaultResourceWarningCooldownMs = 5 * 60 * 1000;

    /// <summary>
    /// Fraction of the warning threshold the process count must return below before warnings re-arm.
    /// </summary>
    public const double ResourceWarningRearmFraction = 0.9;

    /// <summary>
    /// Maximum time to wait for Windows Error Reporting to produce a matching dump.
    /// </summary>
    public const int WerDumpWaitTimeoutMs = 30_000;

    /// <summary>
    /// Interval between WER dump directory polls while waiting for a local fallback dump.
    /// </summary>
    public const int WerDumpPollIntervalMs = 250;

    /// <summary>
    /// Delay after process exit before checking locally produced crash artifacts.
    /// </summary>
    public const int ProcessExitSettleDelayMs = 1_500;

    /// <summary>
    /// Maximum time the client waits for the Watchdog pipe server to accept a connection.
    /// </summary>
    public const int ConnectTimeoutMs = 10_000;

    /// <summary>
    /// Maximum time an individual context report may wait for the Watchdog service to process it.
    /// </summary>
    public const int ContextSendTimeoutMs = 10_000;

    /// <summary>
    /// Base delay used when repairing a disconnected context channel.
    /// </summary>
    public const int ContextRetryIntervalMs = 1_000;

    /// <summary>
    /// Maximum delay used when repairing a repeatedly disconnected context channel.
    /// </summary>
    public const int ContextMaxRetryIntervalMs = 30_000;

    /// <summary>
    /// Maximum number of coalesced context reports allowed to wait for repair.
    /// </summary>
    public const int MaxPendingContextCalls = 2;

    /// <summary>
    /// Maximum time Watchdog waits for Zaldaren to connect to its pipe.
    /// </summary>
    public const int PipeConnectionWaitMs = 120_000;

    /// <summary>
    /// Maximum time the client waits for the optional shutdown message acknowledgement.
    /// </summary>
    public const int ShutdownHandshakeTimeoutMs = 5_000;

    /// <summary>
    /// Maximum time the client waits for the Watchdog process to exit after shutdown is requested.
    /// </summary>
    public const int ProcessExitWaitMs = 5_000;

    /// <summary>
    /// Number of tail lines captured from a local disk-logged crash for correlation.
    /// </summary>
    public const int DiskLogTailLines = 40;

    /// <summary>
    /// Maximum size of a captured disk-log tail.
    /// </summary>
    public const int MaxDiskLogTailBytes = 4096;

    /// <summary>
    /// Number of main-thread stack samples to combine into a hang report.
    /// </summary>
    public const int HangStackSampleCount = 1;

    /// <summary>
    /// Time to wait between hang stack samples, allowing brief delays to expose forward progress.
    /// </summary>
    public const int HangStackSampleIntervalMs = 750;

    /// <summary>
    /// Maximum time to spend inspecting a hung Zaldaren process before ending without a report.
    /// </summary>
    public const int InspectionTimeoutMs = 20_000;

    /// <summary>
    /// Maximum UTF-8 size of a native native stack report attachment.
    /// </summary>
    public const int MaxStackReportBytes = 48 * 1024;

    /// <summary>
    /// Maximum stack frames emitted for each reported thread when symbols are available.
    /// </summary>
    public const int MaxFramesPerThread = 40;

    /// <summary>
    /// Maximum threads emitted in a Watchdog stack report before the report is truncated.
    /// </summary>
    public const int MaxThreadsReported = 60;

    /// <summary>
    /// File name of the bundled Watchdog executable.
    /// </summary>
    public const string WatchdogExecutableName = "Zaldaren.Watchdog.exe";
}
