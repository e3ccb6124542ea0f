using System.Diagnostics;
using System.Linq;
using System.Threading;
using Serilog;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Runs inspectors in order until one yields a result, recording an attempt for each
/// so exploratory mode can show what the others saw.
/// </summary>
internal sealed class CompositeProcessInspector : IProcessInspector
{
    private readonly IReadOnlyList<IProcessInspector> inspectors;
    private readonly ILogger logger;
    private readonly int perAttemptTimeoutMs;

    public string Mechanism => "composite";

    /// <param name="perAttemptTimeoutMs">
    /// How long a mechanism gets before this composite gives up on it and moves on, so that one slow
    /// mechanism does not keep the ones behind it in the chain from running.
    /// </param>
    public CompositeProcessInspector(IEnumerable<IProcessInspector> inspectors, ILogger logger, int perAttemptTimeoutMs = 20_000)
    {
        // A null sequence gives an empty chain. ToArray fixes the order, so later changes to the
        // source sequence do not change which mechanism runs first.
        this.inspectors = inspectors?.ToArray() ?? [];
        this.logger = logger;
        this.perAttemptTimeoutMs = perAttemptTimeoutMs;
    }

    /// <summary>
    /// True when any member applies; the members that don't are then skipped one by one inside
    /// InspectAsync.
    /// </summary>
    public bool CanInspect(InspectionTarget target) => inspectors.Any(i => i.CanInspect(target));

    public async Task<InspectionResult> InspectAsync(InspectionTarget target, CancellationToken cancellationToken)
    {
        var attempts = new List<InspectionAttempt>();

        foreach (var inspector in inspectors)
        {
            if (!inspector.CanInspect(target))
            {
                continue;
            }

            var result = await RunOneAsync(inspector, target, cancellationToken).ConfigureAwait(false);

            // A zero-thread "success" is not worth keeping — it would shadow a mechanism that can see.
            if (result.Outcome == InspectionOutcome.Ok && result.Threads.Count == 0)
            {
                // Rewritten before the attempt is recorded, so the attempt list shows
                // NoReadableThreads, not Ok.
                result = result with { Outcome = InspectionOutcome.NoReadableThreads, FailureReason = "no-readable-threads" };
            }

            attempts.Add(new InspectionAttempt(inspector.Mechanism, result.Outcome, result.FailureReason, result.ElapsedMs));

            if (result.IsUsable)
            {
                logger.Information(
                    "Extracted {ThreadCount} thread stacks from {Target} via {Mechanism} in {ElapsedMs}ms",
                    result.Threads.Count, target, inspector.Mechanism, result.ElapsedMs);
                // The winning attempt is the last entry, after every mechanism that was tried
                // before it.
                return result with { Attempts = attempts };
            }

            logger.Information(
                "Inspection of {Target} via {Mechanism} did not succeed ({Outcome}: {FailureReason})",
                target, inspector.Mechanism, result.Outcome, result.FailureReason);
        }

        // With no applicable mechanism this gives NotApplicable, "no-applicable-mechanism" and
        // 0ms. Otherwise it carries the last outcome and per-mechanism reasons such as
        // "clrmd-live=timeout", with the elapsed times summed.
        return new InspectionResult
        {
            Mechanism = Mechanism,
            Outcome = attempts.Count > 0 ? attempts[^1].Outcome : InspectionOutcome.NotApplicable,
            FailureReason = attempts.Count == 0
                ? "no-applicable-mechanism"
                : string.Join("; ", attempts.Select(a => $"{a.Mechanism}={a.FailureReason ?? a.Outcome.ToString()}")),
            ElapsedMs = attempts.Sum(a => a.ElapsedMs),
            Attempts = attempts,
        };
    }

    private async Task<InspectionResult> RunOneAsync(IProcessInspector inspector, InspectionTarget target, CancellationToken cancellationToken)
    {
        // One mechanism must not swallow the rest of the chain: when it overruns its window we move on.
        var timer = Stopwatch.StartNew();
        using var mechanismCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // 20 seconds by default. The window only ends an attempt whose inspector observes the
        // token.
        mechanismCts.CancelAfter(perAttemptTimeoutMs);

        try
        {
            var result = await inspector.InspectAsync(target, mechanismCts.Token).ConfigureAwait(false);
            // A reported zero is taken as unmeasured and replaced with this stopwatch's time.
            return result.ElapsedMs != 0 ? result : result with { ElapsedMs = timer.ElapsedMilliseconds };
        }
        catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            return InspectionResult.Failed(inspector.Mechanism, InspectionOutcome.Timeout, "timeout", timer.ElapsedMilliseconds);
        }
        catch (UnauthorizedAccessException exception)
        {
            return InspectionResult.Failed(inspector.Mechanism, InspectionOutcome.AccessDenied, exception.GetType().Name, timer.ElapsedMilliseconds);
        }
        catch (Exception exception) when (exception is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
        {
            logger.Debug(exception, "Inspector {Mechanism} threw", inspector.Mechanism);
            return InspectionResult.Failed(inspector.Mechanism, InspectionOutcome.Faulted, exception.GetType().Name, timer.ElapsedMilliseconds);
        }
    }
}
