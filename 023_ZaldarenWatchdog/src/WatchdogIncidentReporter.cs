/*
 * Turns the watchdog's three incident kinds (hang, crash, resource exhaustion) into synthetic
 * exceptions sent through the error reporter. Each public method builds a diagnostics dictionary
 * from DiagnosticsCollector and adds a deterministic signature. AddReportingOverrides then makes
 * that signature the grouping key and picks the display frames. SendAsync trims the dictionary to
 * its budget, copies it into the exception's Data, updates user identification from the snapshot's
 * startup context, and logs rather than rethrows failures. Crash reporting also waits up to 30
 * seconds for a WER dump, inspects it within 40 seconds and hands it to the dump uploader,
 * recording the upload outcome in the report.
 */
using System.Diagnostics;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Watchdog.Inspection;
using Serilog;

namespace Zaldaren.Watchdog;

/// <summary>
/// Turns a health-probe outcome into a Raygun report: hangs are sampled from the live process, crashes are
/// inspected from WER dumps (which are also uploaded), and resource exhaustion is reported as a warning.
/// </summary>
internal sealed class WatchdogIncidentReporter : IWatchdogIncidentReporter
{
    private readonly DiagnosticsCollector diagnosticsCollector;
    private readonly IProcessInspector inspector;
    private readonly HangStackSampler hangStackSampler;
    private readonly IWatchdogAnalytics watchdogAnalytics;
    private readonly IErrorReporter errorReporter;
    private readonly IIdentification identification;
    private readonly ICrashDumpUploader dumpUploader;
    private readonly ILogger logger;

    public WatchdogIncidentReporter(
        DiagnosticsCollector diagnosticsCollector,
        IProcessInspector inspector,
        HangStackSampler hangStackSampler,
        IWatchdogAnalytics watchdogAnalytics,
        IErrorReporter errorReporter,
        IIdentification identification,
        ICrashDumpUploader dumpUploader,
        ILogger logger)
    {
        this.diagnosticsCollector = diagnosticsCollector;
        this.inspector = inspector;
        this.hangStackSampler = hangStackSampler;
        this.watchdogAnalytics = watchdogAnalytics;
        this.errorReporter = errorReporter;
        this.identification = identification;
        this.dumpUploader = dumpUploader;
        this.logger = logger;
    }

    public async Task ReportHangAsync(int parentProcessId, WatchdogSnapshot snapshot)
    {
        logger.Debug("Collecting hang diagnostics for PID {ParentPid}", parentProcessId);

        // All inspection happens before any exception is constructed, so process exit cannot race the sample.
        using var deadline = new CancellationTokenSource(TimeSpan.FromSeconds(40));

        // The RenderSample serves the displayed stack; the SignatureSample serves grouping.
        var samples = await hangStackSampler.SampleAsync(parentProcessId, deadline.Token).ConfigureAwait(false);

        // Diagnostics are gathered only after sampling has returned, in line with the ordering
        // rule stated above.
        var diagnostics = diagnosticsCollector.Collect("hang", snapshot);
        diagnostics["incident-correlation-id"] = snapshot.IncidentCorrelationId;

        // Human-scannable report field: one compact line per thread, bounded - the raw frame lists remain
        // in the diagnostics below for automated grouping.
        var digest = StackDigest.Render(samples.RenderSample.Threads, bodyBudget: 48 * 1024, maxThreads: 40, maxFramesPerThread: 60);
        // Writes both the render sample's inspection details and the bounded digest into the same
        // dictionary.
        InspectionDiagnostics.Add(diagnostics, samples.RenderSample, digest);

        diagnostics["hang.progress"] = samples.Progress.ToString();
        diagnostics["hang.samples-attempted"] = samples.SamplesAttempted;
        diagnostics["hang.samples-succeeded"] = samples.SamplesSucceeded;
        // A count of 0 means no main-thread stack was captured, and the joined stack text below is
        // then left out entirely.
        diagnostics["hang.distinct-main-stacks"] = samples.MainThreadStacks.Count;
        if (samples.MainThreadStacks.Count > 0)
        {
            // Diagnostic only; lets a recurring Moving vs Stuck split be told apart.
            diagnostics["hang.main-stacks"] = string.Join("\n\n", samples.MainThreadStacks);
        }

        // Version and channel come from the startup context and are null when it lacks either key,
        // so the signature is still built without them.
        var signature = IncidentSignature.ForHang(samples.SignatureSample.Threads, VersionOf(snapshot), ChannelOf(snapshot));
        diagnostics["signature"] = signature;
        // No preferred thread is passed, so the display frames come from the first managed thread
        // with a usable stack, else any thread with one.
        AddReportingOverrides(diagnostics, signature, samples.SignatureSample.Threads);

        var exception = new WatchdogHangException(samples.Progress);
        // For example, Progress.Stuck yields the tags "watchdog", "hang" and "hang-stuck".
        AddTags(exception, "hang", "hang-" + samples.Progress.ToString().ToLowerInvariant());
        await SendAsync(exception, diagnostics, snapshot).ConfigureAwait(false);
        // SendAsync catches its own failures, so the hang is tracked in analytics even when the
        // send fails.
        watchdogAnalytics.TrackHang(snapshot, signature, samples);
    }

    public async Task ReportCrashAsync(int exitCode, WatchdogSnapshot snapshot)
    {
        logger.Debug("Collecting crash diagnostics for exit code {ExitCode}", exitCode);
        // This 30-second budget covers only waiting for the dump; inspection gets its own
        // 40-second deadline below.
        using var dumpWait = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var werDump = await diagnosticsCollector
            .WaitForCompletedWerDumpAsync(snapshot.LastHeartbeatUtc, dumpWait.Token)
            .ConfigureAwait(false);

        var diagnostics = diagnosticsCollector.Collect("crash", snapshot, exitCode);
        diagnostics["incident-correlation-id"] = snapshot.IncidentCorrelationId;

        InspectionResult inspection;
        // Without a dump the crash is still reported, carrying an Unavailable inspection result
        // with reason "no-wer-dump" and no threads.
        if (werDump is null)
        {
            inspection = InspectionResult.Failed("none", InspectionOutcome.Unavailable, "no-wer-dump");
        }
        else
        {
            using var deadline = new CancellationTokenSource(TimeSpan.FromSeconds(40));
            try
            {
                inspection = await inspector.InspectAsync(InspectionTarget.Dump(werDump.File.FullName), deadline.Token)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Only cancellation becomes a Timeout result; any other inspector exception
                // propagates out of ReportCrashAsync.
                inspection = InspectionResult.Failed("none", InspectionOutcome.Timeout, "inspector-timed-out");
            }
        }

        var digest = StackDigest.Render(inspection.Threads, bodyBudget: 48 * 1024, maxThreads: 40, maxFramesPerThread: 60);
        InspectionDiagnostics.Add(diagnostics, inspection, digest);
        // The unchecked cast keeps the bit pattern of negative codes: -1 becomes 0xFFFFFFFF, and
        // 255 becomes 0x000000FF.
        var exitCodeHex = $"0x{unchecked((uint)exitCode):X8}";
        // Falls back to "Unknown" when Collect added no description for this exit code.
        var exitCodeDescription = diagnostics.GetValueOrDefault("exit-code-description", "Unknown");
        diagnostics["crash-exception-message-detail"] = $"Exit code {exitCodeHex} - {exitCodeDescription}";

        var signature = IncidentSignature.ForCrash(
            inspection.Fault, inspection.Threads, exitCode, VersionOf(snapshot), ChannelOf(snapshot));
        diagnostics["signature"] = signature;
        // The faulted thread becomes the preferred display thread, unless its stack is a single
        // native frame.
        var faultedThread = IncidentSignature.NamedThread(inspection.Threads, inspection.Fault);
        AddReportingOverrides(diagnostics, signature, inspection.Threads, faultedThread);

        var exception = new WatchdogCrashException();
        AddTags(exception, "crash", "IsTerminating", "exit-code-" + exitCodeHex);
        // The upload is awaited before sending so its outcome lands in the report; werDump may be
        // null here, and UploadDumpAsync never throws.
        var dumpUpload = await UploadDumpAsync(new CrashDumpUploadRequest(
            snapshot.UploadContext,
            werDump,
            signature,
            ChannelOf(snapshot),
            VersionOf(snapshot)))
            .ConfigureAwait(false);
        diagnostics["dump-upload"] = dumpUpload.Outcome;
        diagnostics["dump-bytes"] = dumpUpload.ByteCount;
        diagnostics["dump-gzip-bytes"] = dumpUpload.CompressedBytes;
        diagnostics["dump-upload-ms"] = dumpUpload.DurationMs;
        // HTTP status, dump id and request id are added only when the upload produced them, so
        // absent keys mean no value.
        if (dumpUpload.HttpStatus is not null)
        {
            diagnostics["dump-http"] = dumpUpload.HttpStatus.Value;
        }

        if (dumpUpload.DumpId is not null)
        {
            diagnostics["dump-id"] = dumpUpload.DumpId;
        }

        if (dumpUpload.RequestId is not null)
        {
            diagnostics["dump-request-id"] = dumpUpload.RequestId;
        }

        logger.Information(
            "Crash dump upload settled: {Outcome}, HTTP {HttpStatus}, dump {DumpId}, request {RequestId}, {ByteCount} bytes, {CompressedBytes} gzip bytes, {DurationMs}ms, incident {IncidentCorrelationId}",
            dumpUpload.Outcome,
            dumpUpload.HttpStatus,
            dumpUpload.DumpId,
            dumpUpload.RequestId,
            dumpUpload.ByteCount,
            dumpUpload.CompressedBytes,
            dumpUpload.DurationMs,
            snapshot.IncidentCorrelationId);
        await SendAsync(exception, diagnostics, snapshot).ConfigureAwait(false);
        // The final argument records whether a WER dump was found at all.
        watchdogAnalytics.TrackCrash(snapshot, signature, inspection, exitCode, werDump is not null);
    }

    public async Task ReportResourceExhaustionAsync(string warning, WatchdogSnapshot snapshot)
    {
        logger.Debug("Collecting resource exhaustion diagnostics: {Warning}", warning);
        var diagnostics = diagnosticsCollector.Collect("resource-exhaustion", snapshot);
        diagnostics["incident-correlation-id"] = snapshot.IncidentCorrelationId;
        diagnostics["resource-warning"] = warning;

        // The signature kind is fixed at "gdi" whatever the warning text says, so all resource
        // warnings for one version and channel share a group.
        var signature = IncidentSignature.ForResourceExhaustion("gdi", VersionOf(snapshot), ChannelOf(snapshot));
        diagnostics["signature"] = signature;
        // With an empty thread list only the grouping key is set and no stack frames are written;
        // unlike hangs and crashes, no analytics call follows.
        AddReportingOverrides(diagnostics, signature, Array.Empty<InspectedThread>());

        var exception = new WatchdogResourceExhaustionException();
        AddTags(exception, "resource-exhaustion");
        await SendAsync(exception, diagnostics, snapshot).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs without cancellation, and turns any exception into an "unexpected-error" result with
    /// zero byte counts and duration. Only the exception type name is logged.
    /// </summary>
    private async Task<CrashDumpUploadResult> UploadDumpAsync(CrashDumpUploadRequest request)
    {
        try
        {
            return await dumpUploader.UploadAsync(request, CancellationToken.None).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            logger.Warning("Crash dump upload could not finish ({ExceptionType})", exception.GetType().Name);
            return new CrashDumpUploadResult("unexpected-error", null, null, 0, 0, 0);
        }
    }

    private async Task SendAsync(Exception exception, Dictionary<string, object> diagnostics, WatchdogSnapshot snapshot)
    {
        try
        {
            // diagnostics.txt attachments have a 100 KiB cap; a runaway full snapshot or stack text must never
            // turn into a rejected send. Trim the bulky optional entries in priority order first.
            if (IncidentPayloadBudget.Enforce(diagnostics))
            {
                logger.Warning("Watchdog incident payload exceeded its budget and was trimmed before sending");
            }

            // Copying after trimming means the exception's Data holds only the entries that
            // survived the budget.
            foreach (var pair in diagnostics)
            {
                exception.Data[pair.Key] = pair.Value;
            }

            // Identification is updated just before the send, and only when the snapshot carries a
            // user id.
            PopulateUserIdentification(snapshot);
            await errorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
            logger.Debug("Watchdog incident report queued");
        }
        catch (Exception sendException)
        {
            // Failures are logged, not rethrown, so the calling report method goes on to its
            // analytics call.
            logger.Error(sendException, "Failed to send watchdog incident report");
        }
    }

    private void PopulateUserIdentification(WatchdogSnapshot snapshot)
    {
        var publicUserId = ContextValue(snapshot, "user-id");
        // A missing or empty user id leaves the existing identification untouched; hardware and
        // subscription ids may be null.
        if (string.IsNullOrEmpty(publicUserId))
        {
            return;
        }

        identification.Update(
            null,
            publicUserId,
            ContextValue(snapshot, "hardware-id"),
            ContextValue(snapshot, "subscription-id"),
            null);
    }

    /// <summary>
    /// Raygun fingerprints every report from its stack frames, and every WatchdogDetectedException is a
    /// stack-less synthetic exception, so raw reports would all fall into one group. This makes the
    /// deterministic signature the grouping key via the sender's grouping-key diagnostic override.
    /// <para>
    /// Display frames come from the preferred thread (unless it holds only a single native frame), else the
    /// first managed thread with a usable stack, else any thread with a usable stack.
    /// </para>
    /// </summary>
    private static void AddReportingOverrides(
        Dictionary<string, object> diagnostics,
        string signature,
        IReadOnlyList<InspectedThread> threads,
        InspectedThread? preferredThread = null)
    {
        diagnostics["raygun.grouping-key"] = signature;
        // Matches a preferred thread whose frame list holds exactly one element and that element
        // is native; such a thread is excluded from every candidate below.
        var ignoredThread = preferredThread is { Frames: [InspectedFrame { Kind: StackFrameKind.Native }] }
            ? preferredThread
            : null;
        // A null thread list gives null candidates, so only a usable preferred thread can then
        // supply frames.
        var candidateThreads = threads?.Where(t => t != ignoredThread).ToList();
        // Example: a preferred thread with one native frame is skipped, so a later thread that has
        // a managed frame and a usable stack is chosen; if none qualifies, the first usable thread
        // is taken, and if that also fails no frames are written.
        var thread = preferredThread is not null && preferredThread.HasUsableStack && ignoredThread is null
                         ? preferredThread
                         : (candidateThreads?.FirstOrDefault(t => t.Frames.Any(f => f.Kind == StackFrameKind.Managed) && t.HasUsableStack)
                            ?? candidateThreads?.FirstOrDefault(static t => t.HasUsableStack));
        if (thread is null)
        {
            return;
        }

        // One line per frame, using each frame's Display text in stack order.
        diagnostics["raygun.stack-frames"] = string.Join("\n", thread.Frames.Select(f => f.Display));
    }

    private static string? VersionOf(WatchdogSnapshot snapshot) => ContextValue(snapshot, "version");

    private static string? ChannelOf(WatchdogSnapshot snapshot) => ContextValue(snapshot, "channel");

    private static string? ContextValue(WatchdogSnapshot snapshot, string key)
    {
        // Returns null both when the startup context is absent and when the key is missing.
        return snapshot.StartupContext is not null && snapshot.StartupContext.TryGetValue(key, out var value)
            ? value
            : null;
    }

    private static void AddTags(Exception exception, params string[] tags)
    {
        // "watchdog" is always added first, ahead of the caller's tags.
        exception.AddTag("watchdog");
        foreach (var tag in tags)
        {
            exception.AddTag(tag);
        }
    }
}
