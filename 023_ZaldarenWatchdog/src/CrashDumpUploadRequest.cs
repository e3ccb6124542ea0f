using Zaldaren.WatchdogClient;

namespace Zaldaren.Watchdog;

/// <summary>
/// Identifies the correlated crash evidence that may be uploaded for one watchdog detection event.
/// Every record in this group shares the bounded <paramref name="Context"/> identifier allocated when
/// the supervisor detected an unresponsive or exited foreground process.
/// </summary>
internal sealed record CrashDumpUploadRequest(
    WatchdogUploadContext Context,
    WerDump Dump,
    string Signature,
    string Channel,
    string Version);
