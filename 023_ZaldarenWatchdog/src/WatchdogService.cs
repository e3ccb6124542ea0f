/*
 * Watches a parent process through heartbeats and turns long heartbeat silence, crash exit codes
 * and high GDI object counts into reports sent to an injected reporter. Heartbeat, shutdown,
 * context, suspend, resume and session-ending calls update shared state under one lock, while a
 * periodic caller runs CheckForHangAsync to compare monotonic time since the last heartbeat with
 * HangTimeoutMs. Each report carries a snapshot built under the same lock, so its fields come from
 * one consistent moment. Context publication is also serialized by a one-slot async gate and
 * ordered by a version number. Crash and hang reporting stay off while shutdown, session ending or
 * system suspend is flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.WatchdogClient;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.Watchdog;

internal sealed class WatchdogService : IWatchdogService, IDisposable
{
    /// <summary>
    /// When an incoming context lacks one of these keys or gives it a blank value, the value from
    /// the previously published context is carried over.
    /// </summary>
    private static readonly string[] BuildMetadataKeys = ["version", "channel"];

    /// <summary>
    /// Created once per service instance in the "N" format (32 hex digits, no hyphens) and attached
    /// to every report this instance sends.
    /// </summary>
    private readonly string incidentCorrelationId = Guid.NewGuid().ToString("N");
    /// <summary>
    /// Guards every mutable field below; reporter calls are awaited outside it, and CreateSnapshot
    /// takes it again on its own.
    /// </summary>
    private readonly Lock heartbeatLock = new();
    /// <summary>
    /// A count of one lets only one ReportContextAsync call publish at a time, and unlike the lock
    /// it can be held across an await.
    /// </summary>
    private readonly AsyncSemaphore contextPublicationGate = new(1);

    /// <summary>
    /// Wall-clock time, kept only for reports; hang decisions use the monotonic lastHeartbeatMs
    /// instead.
    /// </summary>
    private DateTime lastHeartbeatUtc;
    private DateTime? firstHeartbeatUtc;
    private long lastHeartbeatMs;
    /// <summary>
    /// Time of the previous hang check, used to spot timer ticks that arrive far too late.
    /// </summary>
    private long lastHangCheckMs;
    private WatchdogHeartbeatData? lastHeartbeatData;
    private bool hasReceivedFirstHeartbeat;
    private bool hasReportedGdiWarning;
    private long? lastGdiWarningMs;
    private bool hasReportedHang;
    /// <summary>
    /// Incremented once per detected hang and never reset, so reports can tell successive hangs of
    /// the same process apart.
    /// </summary>
    private int hangOrdinal;
    private bool isSystemSuspended;
    /// <summary>
    /// Grows with each suspend measured on resume or inferred from a late tick, and is cleared only
    /// by the next heartbeat.
    /// </summary>
    private long suspendedTimeSinceLastHeartbeatMs;
    private long? systemSuspendedAtMs;
    private bool isSessionEnding;
    private bool shutdownReceived;
    private int shutdownExitCode;
    private Dictionary<string, string> startupContext;
    private WatchdogUploadContext uploadContext;
    /// <summary>
    /// Zero means no versioned context has been accepted yet.
    /// </summary>
    private long contextVersion;
    private readonly IWatchdogIncidentReporter reporter;
    private readonly WatchdogMetricsUriObservable metricsUriObservable;
    private readonly int parentPid;
    private readonly Func<DateTime> getUtcNow;
    private readonly Func<long> getMonotonicMs;
    private readonly ILogger logger;

    /// <summary>
    /// Defaults are one minute for a hang, five seconds between checks, 9,000 GDI objects and a
    /// five-minute warning cooldown; each is read when it is next used.
    /// </summary>
    public int HangTimeoutMs { get; set; } = 60_000;
    public int HangCheckIntervalMs { get; set; } = 5_000;
    public int ResourceWarningGdiThreshold { get; set; } = 9_000;
    public int ResourceWarningCooldownMs { get; set; } = 300_000;

    public bool ShutdownReceived
    {
        get
        {
            using (heartbeatLock.EnterScope())
            {
                return shutdownReceived;
            }
        }
    }

    public int ShutdownExitCode
    {
        get
        {
            using (heartbeatLock.EnterScope())
            {
                return shutdownExitCode;
            }
        }
    }

    public DateTime LastHeartbeatUtc
    {
        get
        {
            using (heartbeatLock.EnterScope())
            {
                return lastHeartbeatUtc;
            }
        }
    }

    public WatchdogHeartbeatData? LastHeartbeatData
    {
        get
        {
            using (heartbeatLock.EnterScope())
            {
                return lastHeartbeatData;
            }
        }
    }

    /// <summary>
    /// Returns the current dictionary instance itself, not a copy.
    /// </summary>
    public Dictionary<string, string> StartupContext
    {
        get
        {
            using (heartbeatLock.EnterScope())
            {
                return startupContext;
            }
        }
    }

    public WatchdogService(
        int parentPid,
        IWatchdogIncidentReporter reporter,
        WatchdogMetricsUriObservable metricsUriObservable,
        Serilog.ILogger? logger = null,
        Func<DateTime>? getUtcNow = null,
        Func<long>? getMonotonicMs = null,
        WatchdogUploadContext? initialUploadContext = null,
        IReadOnlyDictionary<string, string>? initialStartupContext = null)
    {
        // Copied so later changes to the caller's dictionary do not reach the published context.
        startupContext = initialStartupContext is null
            ? new Dictionary<string, string>()
            : initialStartupContext.ToDictionary(pair => pair.Key, pair => pair.Value);
        uploadContext = initialUploadContext ?? new();
        this.parentPid = parentPid;
        this.reporter = reporter;
        this.metricsUriObservable = metricsUriObservable;
        this.logger = logger ?? Log.Logger;
        this.getUtcNow = getUtcNow ?? (static () => DateTime.UtcNow);
        // Environment.TickCount64 counts milliseconds since system start and is unaffected by
        // wall-clock changes.
        this.getMonotonicMs = getMonotonicMs ?? (static () => Environment.TickCount64);
        lastHeartbeatUtc = this.getUtcNow();
        lastHeartbeatMs = this.getMonotonicMs();
        // Starting the check baseline at construction keeps the first hang check from looking
        // late.
        lastHangCheckMs = lastHeartbeatMs;
    }

    public void Dispose()
    {
        contextPublicationGate.Dispose();
    }

    public Task HeartbeatAsync(WatchdogHeartbeatData data)
    {
        var shouldReportGdiWarning = false;
        using (heartbeatLock.EnterScope())
        {
            // Heartbeats are the only continuous resource signal for a WER incident, so they are
            // stored as one immutable sample and only read as a unit while building the report.
            var now = getUtcNow();
            // Only the first heartbeat sets this, so it records when the process first reported
            // in.
            if (!hasReceivedFirstHeartbeat)
            {
                firstHeartbeatUtc = now;
            }

            lastHeartbeatUtc = now;
            lastHeartbeatMs = getMonotonicMs();
            lastHangCheckMs = lastHeartbeatMs;
            lastHeartbeatData = data;
            hasReceivedFirstHeartbeat = true;
            // Any heartbeat proves the process is alive, so the hang latch, suspend state and
            // session-ending flag are all cleared.
            hasReportedHang = false;
            isSystemSuspended = false;
            suspendedTimeSinceLastHeartbeatMs = 0;
            systemSuspendedAtMs = null;
            isSessionEnding = false;

            // Decided inside the lock so the warning latch and cooldown time are read and updated
            // together.
            shouldReportGdiWarning = ShouldReportGdiWarningUnderLock(data);
        }

        // Data may be null, in which case every logged value is null; working set is divided by
        // 1,048,576 to give megabytes.
        logger.Debug(
            "Heartbeat received — GDI: {GdiObjectCount}, WorkingSet: {WorkingSetMB}MB, Threads: {ThreadCount}",
            data?.GdiObjectCount,
            data?.WorkingSetBytes / (1024 * 1024),
            data?.ThreadCount);

        if (shouldReportGdiWarning)
        {
            // Not awaited, so the heartbeat returns at once; ReportResourceExhaustionAsync catches
            // and logs its own failures.
            ReportResourceExhaustionAsync("GDI object count approaching limit").Forget();
        }

        return Task.CompletedTask;
    }

    public Task ShutdownAsync(int exitCode)
    {
        logger.Information("Shutdown received from Storyline with exit code {ExitCode}", exitCode);
        using (heartbeatLock.EnterScope())
        {
            shutdownExitCode = exitCode;
            // Once set, later crash and hang checks return false without reporting.
            shutdownReceived = true;
        }
        return Task.CompletedTask;
    }

    public async Task ReportContextAsync(
        Dictionary<string, string>? context,
        CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        logger.Debug("Startup context received ({PropertyCount} properties)", context?.Count ?? 0);

        // The pipe transport provides immediate IPC acknowledgement. Publication of the WER snapshot
        // remains serialized and version-guarded so a delayed primary message cannot replace a
        // higher precedence payload that already completed.
        var incomingContext = context is null ? [] : new Dictionary<string, string>(context);
        var metricsUri = context != null && context.TryGetValue("metrics-uri", out var value) ? value : null;
        incomingContext.Remove("metrics-uri");
        var useStage = context != null && context.TryGetValue("use-stage", out var useStageValue) ? useStageValue : null;
        incomingContext.Remove("use-stage");
        var crashDumpUpload = context != null
            && context.TryGetValue("crash-dump-upload-enabled", out var crashDumpUploadValue)
            ? crashDumpUploadValue
            : null;
        incomingContext.Remove("crash-dump-upload-enabled");
        var installationId = context != null && context.TryGetValue("installation-id", out var installationIdValue)
            ? installationIdValue
            : null;
        incomingContext.Remove("installation-id");
        var contextVersionText = context != null
            && context.TryGetValue("watchdog-context-version", out var contextVersionValue)
            ? contextVersionValue
            : null;
        incomingContext.Remove("watchdog-context-version");
        // The gate covers both the locked publication and the metrics URI update, so two contexts
        // cannot interleave their updates.
        using (await contextPublicationGate.EnterAsync(cancellationToken).ConfigureAwait(false))
        {
            using (heartbeatLock.EnterScope())
            {
                // Checked again because cancellation may have been requested while waiting for the
                // gate.
                cancellationToken.ThrowIfCancellationRequested();

                // NumberStyles.None accepts digits only, so "3" gives 3 while "-1", " 3" or a
                // missing value give 0.
                var incomingVersion = long.TryParse(
                    contextVersionText,
                    System.Globalization.NumberStyles.None,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out var parsedVersion)
                    ? parsedVersion
                    : 0;
                // Once a version above zero is accepted, only a strictly greater one replaces it:
                // with version 5 current, 5 or an unversioned 0 is dropped and 6 wins. Until then
                // any context is accepted. A dropped context does not update the metrics URI
                // either.
                if (contextVersion > 0 && incomingVersion <= contextVersion)
                {
                    logger.Debug(
                        "Ignoring stale startup context because version {Version} is not newer than {CurrentVersion}",
                        incomingVersion,
                        contextVersion);
                    return;
                }

                // Product identity may be supplied by either of the two equivalent build-info
                // channels. A versioned upload context is atomically authoritative, so backfill
                // only missing keys and only within the context that won publication. Falling back
                // across full/basic or newer/older snapshots would synthesize a report identity.
                foreach (var key in BuildMetadataKeys)
                {
                    if (incomingContext.TryGetValue(key, out var current)
                        && !string.IsNullOrWhiteSpace(current))
                    {
                        continue;
                    }

                    if (startupContext.TryGetValue(key, out var existing))
                    {
                        incomingContext[key] = existing;
                    }
                }

                contextVersion = incomingVersion;
                startupContext = incomingContext;
                // Missing or unparsable use-stage keeps the previous value; a present but
                // unparsable crash-dump flag such as "yes" turns uploads off, while an absent one
                // keeps the previous setting; a blank installation id keeps the previous id.
                uploadContext = uploadContext with
                {
                    UseStage = bool.TryParse(useStage, out var stage) ? stage : uploadContext.UseStage,
                    IsEnabled = crashDumpUpload is null
                        ? uploadContext.IsEnabled
                        : bool.TryParse(crashDumpUpload, out var enabled) && enabled,
                    InstallationId = string.IsNullOrWhiteSpace(installationId)
                        ? uploadContext.InstallationId
                        : installationId,
                };
            }

            // Runs outside the lock; null is passed when the context has no metrics-uri key.
            metricsUriObservable.Update(metricsUri);
        }
    }

    public void MarkSystemSuspending()
    {
        using (heartbeatLock.EnterScope())
        {
            // Sleep can resume in the same process. Suspend heartbeat checks until resume arrives,
            // otherwise the pre-sleep lastHeartbeatMs triggers a spurious hang report on the next tick.
            isSystemSuspended = true;
            // Repeated suspend notices keep the earliest start time.
            systemSuspendedAtMs ??= getMonotonicMs();
        }
        logger.Information("System suspend detected; pausing watchdog hang detection");
    }

    public void MarkSystemResumed()
    {
        using (heartbeatLock.EnterScope())
        {
            var now = getMonotonicMs();
            if (systemSuspendedAtMs.HasValue)
            {
                // For example, suspending at 10,000 ms and resuming at 70,000 ms adds 60,000 ms.
                suspendedTimeSinceLastHeartbeatMs += now - systemSuspendedAtMs.Value;
            }

            isSystemSuspended = false;
            systemSuspendedAtMs = null;
            // Moving the heartbeat baseline to now keeps time spent asleep from counting toward a
            // hang.
            lastHeartbeatMs = now;
            lastHangCheckMs = now;
            hasReportedHang = false;
        }
        logger.Information("System resume detected; watchdog heartbeat timer reset");
    }

    public void MarkSessionEnding(string reason)
    {
        using (heartbeatLock.EnterScope())
        {
            isSessionEnding = true;
        }
        logger.Information("Windows session ending ({Reason}); suppressing watchdog crash and hang reporting", reason);
    }

    public async Task<bool> CheckForHangAsync()
    {
        bool hangDetected;
        using (heartbeatLock.EnterScope())
        {
            var now = getMonotonicMs();
            // Measured before anything else so late ticks are caught even while reporting is
            // suppressed.
            var elapsedSinceLastCheck = now - lastHangCheckMs;
            lastHangCheckMs = now;

            // If a timer callback is significantly late, the monitor process may have been
            // suspended even though the SystemEvents notification was missed. Treat that blind
            // interval as suspended time instead of a delayed app heartbeat.
            if (elapsedSinceLastCheck > HangCheckIntervalMs + 15_000)
            {
                logger.Information(
                    "Watchdog hang check was late by {LateByMs}ms; treating as suspended time and resetting the heartbeat baseline",
                    elapsedSinceLastCheck - HangCheckIntervalMs);
                if (!isSystemSuspended)
                {
                    suspendedTimeSinceLastHeartbeatMs += elapsedSinceLastCheck - HangCheckIntervalMs;
                }
                lastHeartbeatMs = now;
                hasReportedHang = false;
                return false;
            }

            if (IsReportingSuppressedUnderLock())
            {
                return false;
            }

            // Before the first heartbeat a slow startup is never reported as a hang.
            if (!hasReceivedFirstHeartbeat)
            {
                return false;
            }

            // Only one report per silence; the latch is cleared by a heartbeat, a resume or a late
            // tick.
            if (hasReportedHang)
            {
                return false;
            }

            // Strictly greater, so exactly 60,000 ms of silence is not yet a hang.
            hangDetected = now - lastHeartbeatMs > HangTimeoutMs;

            if (hangDetected)
            {
                hasReportedHang = true;
                hangOrdinal++;
            }
        }

        if (hangDetected)
        {
            logger.Warning("Hang detected — extracting diagnostics and reporting");
            try
            {
                await reporter.ReportHangAsync(parentPid, CreateSnapshot()).ConfigureAwait(false);
                logger.Information("Hang report sent");
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to report hang");
            }
            finally
            {
                using (heartbeatLock.EnterScope())
                {
                    // Resetting after the report keeps a slow report, say 30 seconds, from making
                    // the next check look late and counting as suspended time.
                    lastHangCheckMs = getMonotonicMs();
                }
            }
        }

        return hangDetected;
    }

    public async Task<bool> NotifyCrashAsync(int exitCode)
    {
        using (heartbeatLock.EnterScope())
        {
            // Returns false only when suppressed; otherwise true, even if the report then fails.
            if (IsReportingSuppressedUnderLock())
            {
                return false;
            }
        }

        logger.Warning("Crash detected with exit code {ExitCode} — reporting", exitCode);
        try
        {
            await reporter.ReportCrashAsync(exitCode, CreateSnapshot()).ConfigureAwait(false);
            logger.Information("Crash report sent");
        }
        catch (Exception ex)
        {
            logger.Error(ex, "Failed to report crash");
        }

        return true;
    }

    private WatchdogSnapshot CreateSnapshot()
    {
        using (heartbeatLock.EnterScope())
        {
            var now = getMonotonicMs();
            return new()
            {
                DetectedAtUtc = getUtcNow(),
                LastHeartbeatUtc = lastHeartbeatUtc,
                TimeSinceLastHeartbeatMs = now - lastHeartbeatMs,
                SuspendedTimeSinceLastHeartbeatMs = suspendedTimeSinceLastHeartbeatMs,
                FirstHeartbeatUtc = firstHeartbeatUtc,
                LastHeartbeatData = lastHeartbeatData,
                StartupContext = startupContext,
                UploadContext = uploadContext,
                IncidentCorrelationId = incidentCorrelationId,
                HangOrdinal = hangOrdinal,
            };
        }
    }

    /// <summary>
    /// Reads unguarded fields, so callers must already hold heartbeatLock.
    /// </summary>
    private bool IsReportingSuppressedUnderLock() =>
        shutdownReceived || isSessionEnding || isSystemSuspended;

    private bool ShouldReportGdiWarningUnderLock(WatchdogHeartbeatData? data)
    {
        if (data == null)
        {
            return false;
        }

        // GDI exhaustion is an observed process-resource condition: only the watchdog heartbeat
        // contains the value.
        if (data.GdiObjectCount < ResourceWarningGdiThreshold * 0.9)
        {
            hasReportedGdiWarning = false;
            return false;
        }

        if (data.GdiObjectCount < ResourceWarningGdiThreshold || hasReportedGdiWarning)
        {
            return false;
        }

        var now = getMonotonicMs();
        // Even when rearmed, a second warning waits for the cooldown: a report at t, a drop to
        // 8,000 and a rise to 9,200 at t plus two minutes stays silent.
        if (lastGdiWarningMs.HasValue && now - lastGdiWarningMs.Value < ResourceWarningCooldownMs)
        {
            return false;
        }

        hasReportedGdiWarning = true;
        lastGdiWarningMs = now;
        return true;
    }

    private async Task ReportResourceExhaustionAsync(string warning)
    {
        logger.Warning("Resource exhaustion: {ResourceWarning}", warning);
        try
        {
            await reporter.ReportResourceExhaustionAsync(warning, CreateSnapshot()).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Logged rather than rethrown because the caller does not await this task.
            logger.Error(ex, "Failed to report resource exhaustion");
        }
    }
}
