using System.Diagnostics;
using System.Threading;
using Microsoft.Diagnostics.Runtime;
using Serilog;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Extracts stacks from a live process by attaching ClrMD to it in suspend mode.
/// </summary>
/// <remarks>
/// Suspend mode is what makes this viable on a busy renderer: the target is paused for the duration
/// of the attach, its stacks are walked, then it is resumed. No cooperation is needed from the
/// target, only debugger rights over it. The suspension lasts for the duration of stack extraction;
/// callers bound how often they call <see cref="InspectAsync"/> so they cost at most one brief pause
/// per interval.
/// </remarks>
internal sealed class ClrMdLiveProcessInspector : IProcessInspector
{
    private const int MaxFailureReasonLength = 300;

    private readonly ILogger logger;

    public string Mechanism => "clrmd-live";

    public ClrMdLiveProcessInspector(ILogger logger)
    {
        this.logger = logger;
    }

    public bool CanInspect(InspectionTarget target) => target.IsLive;

    public Task<InspectionResult> InspectAsync(InspectionTarget target, CancellationToken cancellationToken)
    {
        if (!CanInspect(target))
        {
            // Returned without leaving the caller's thread, with zero elapsed, because no attach
            // was tried.
            return Task.FromResult(InspectionResult.Failed(Mechanism, InspectionOutcome.NotApplicable, "not-a-live-target", 0L));
        }

        // Attaching and walking stacks can block, so push it onto the thread pool rather than running
        // it on the caller's thread. The cancellation token bounds the wait, not the attach itself
        // (ClrMD has no cancellation mid-walk).
        return Task.Run(() => Inspect(target.ProcessId!.Value), cancellationToken).WaitAsync(cancellationToken);
    }

    private InspectionResult Inspect(int processId)
    {
        var timer = Stopwatch.StartNew();
        try
        {
            // Suspend so the stacks are coherent; DataTarget.Dispose resumes the process.
            logger.Debug("Suspending {ProcessId} to walk its stacks", processId);
            InspectionResult result;
            // The using block ends before the "Resumed" log and before the elapsed time is read,
            // so both cover the resume as well as the walk.
            using (var dataTarget = DataTarget.AttachToProcess(processId, suspend: true, ClrMdExtractor.CreateOptions()))
            {
                result = ClrMdExtractor.Extract(dataTarget, Mechanism, logger);
            }

            logger.Debug("Resumed {ProcessId} after {ElapsedMs}ms", processId, timer.ElapsedMilliseconds);
            // Replaces whatever time the extractor reported with the whole attach, walk and detach
            // span. That span is how long the target stayed paused.
            return result with { ElapsedMs = timer.ElapsedMilliseconds };
        }
        catch (Exception exception) when (exception is UnauthorizedAccessException or System.ComponentModel.Win32Exception)
        {
            return InspectionResult.Failed(Mechanism, InspectionOutcome.AccessDenied, exception.GetType().Name, timer.ElapsedMilliseconds);
        }
        catch (ArgumentException exception)
        {
            // "The process does not exist." — it has exited in the meantime.
            return InspectionResult.Failed(Mechanism, InspectionOutcome.TargetGone, exception.GetType().Name, timer.ElapsedMilliseconds);
        }
        catch (Exception exception)
        {
            // Keep the type in the reason: it is what tells a refusal by the runtime apart from a
            // transient failure.
            logger.Debug(exception, "ClrMD live attach to {ProcessId} failed", processId);
            return InspectionResult.Failed(Mechanism, InspectionOutcome.Faulted, DescribeFailureReason(exception), timer.ElapsedMilliseconds);
        }
    }

    /// <summary>
    /// Type name of the failure, with the file name appended when there is one — a negotiation failure's
    /// FileNotFoundException carries the path of the file it couldn't load, and "FileNotFoundException:
    /// coreclr.dll" is a different diagnosis from "FileNotFoundException:
    /// DiagnosticsRuntimeHost.deps.json".
    /// </summary>
    internal static string DescribeFailureReason(Exception exception)
    {
        var reason = exception.GetType().Name;
        // The property pattern skips both a null and an empty FileName, so the reason never ends
        // in a bare ": ".
        if (exception is FileNotFoundException { FileName: { Length: > 0 } fileName })
        {
            // GetFileName drops the directory, so the reason stays short and free of local paths,
            // for example "FileNotFoundException: coreclr.dll".
            reason += ": " + Path.GetFileName(fileName);
        }

        // Never longer than the cap. A 350-character reason keeps its first 297 characters plus
        // "...", which makes exactly 300.
        return reason.Length <= MaxFailureReasonLength ? reason : reason[..(MaxFailureReasonLength - 3)] + "...";
    }
}
