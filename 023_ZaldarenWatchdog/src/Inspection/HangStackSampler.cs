using Serilog;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Takes several spaced main-thread samples over one continuing hang and classifies what they
/// show. A single stack cannot tell a stuck thread from one that keeps moving, so every success
/// records the main-thread stack under its identity, keeping each distinct stack once, in order.
/// </summary>
internal sealed class HangStackSampler
{
    private readonly IProcessInspector inspector;
    private readonly ILogger logger;
    private readonly int sampleCount;
    private readonly int sampleIntervalMs;
    private readonly Func<int, CancellationToken, Task> delay;

    public HangStackSampler(
        IProcessInspector inspector,
        ILogger logger,
        int sampleCount = 1,
        int sampleIntervalMs = 750,
        Func<int, CancellationToken, Task>? delay = null)
    {
        this.inspector = inspector;
        this.logger = logger;
        // A count below one still takes one sample. With the default of one, progress is always
        // Unknown, because a lone sample cannot be compared with anything.
        this.sampleCount = Math.Max(1, sampleCount);
        this.sampleIntervalMs = sampleIntervalMs;
        // The wait can be replaced so the interval can run without real time. It receives the
        // token, so cancellation ends the wait early.
        this.delay = delay ?? Task.Delay;
    }

    public async Task<HangSampleSet> SampleAsync(int processId, CancellationToken cancellationToken)
    {
        var target = InspectionTarget.Live(processId);
        var succeeded = new List<InspectionResult>();
        var mainStacks = new List<string>();
        var mainStackKeys = new HashSet<string>(StringComparer.Ordinal);
        var attempted = 0;

        for (var sample = 0; sample < this.sampleCount; sample++)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }

            // There is no wait before the first sample, so n samples span n - 1 intervals: 4
            // samples at 750 ms cover about 2.25 s.
            if (sample > 0)
            {
                try
                {
                    await this.delay(this.sampleIntervalMs, cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation during the wait ends sampling instead of throwing, so the
                    // samples already taken are still classified.
                    break;
                }
            }

            var result = await this.inspector.InspectAsync(target, cancellationToken).ConfigureAwait(false);
            attempted++;
            if (!result.IsUsable)
            {
                this.logger.Debug("Hang sample {Sample} did not succeed ({Outcome})", sample + 1, result.Outcome);
                if (succeeded.Count == 0)
                {
                    // Until one sample succeeds there is nothing to compare, and we do not
                    // keep paying for a walk that cannot succeed.
                    return new HangSampleSet(result, result, Array.Empty<string>(), attempted, 0, HangProgress.Unknown);
                }

                // Once any sample has succeeded, a later failure is only skipped, but it still
                // counts toward the attempts.
                continue;
            }

            succeeded.Add(result);
            var stack = DescribeMainThreadStack(result, static frame => frame.Display);
            var stackKey = DescribeMainThreadStack(result, static frame => frame.Identity);
            // Stacks are deduplicated by Identity, but the Display text of the first occurrence is
            // what is kept, in sampling order.
            if (stack != null && mainStackKeys.Add(stackKey))
            {
                mainStacks.Add(stack);
            }
        }

        // This is reached only when cancellation stopped the loop before any sample succeeded,
        // because a first failed sample has already returned.
        if (succeeded.Count == 0)
        {
            var failed = InspectionResult.Failed(this.inspector.Mechanism, InspectionOutcome.Unavailable, "no-successful-samples");
            return new HangSampleSet(failed, failed, Array.Empty<string>(), attempted, 0, HangProgress.Unknown);
        }

        // The sample with the most threads is carried forward as the richest result.
        var richest = succeeded.OrderByDescending(result => result.Threads.Count).First();

        // A main-thread stack that reappears is stronger evidence than any single frame of
        // it: the same position recurring is what distinguishes a retry loop or a deadlock
        // from work that keeps moving. A lone sample carries no such evidence either way.
        var progress = (succeeded.Count, mainStacks.Count) switch
        {
            (< 2, _) => HangProgress.Unknown,
            (_, 0) => HangProgress.Unknown,
            (_, 1) => HangProgress.Stuck,
            _ => HangProgress.Moving,
        };
        // Ties in thread count go to the earliest sample, since the ordering is stable. The switch
        // arms are tried in order. Three successes with one distinct stack give Stuck and two
        // distinct stacks give Moving. Successes with no main-thread frames give Unknown.
        return new HangSampleSet(succeeded[0], richest, mainStacks, attempted, succeeded.Count, progress);
    }

    private static string? DescribeMainThreadStack(InspectionResult result, Func<InspectedFrame, string> frameText)
    {
        // Only the first Main-kind thread is used. A missing main thread or empty frames gives
        // null, and that sample adds no stack.
        var main = result.Threads.FirstOrDefault(t => t.Kind == WatchdogThreadKind.Main);
        if (main is null || main.Frames.Count == 0)
        {
            return null;
        }

        // Identity is used for progression, while Display remains the retained incident
        // evidence. Two recurrences differing only by a repetition count are one stuck
        // position.
        return string.Join("\n", main.Frames.Select(frameText));
    }
}
