namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Two independently collected inspections of a live renderer system, plus a few main-thread
/// stacks taken across a second to tell "block point" from "current work".
/// </summary>
/// <param name="SignatureSample">Inspection for thread signatures and GC analysis.</param>
/// <param name="RenderSample">Inspection for diagnosis and rendering. May be samples 3+ on a slow system.</param>
/// <param name="MainThreadStacks">
/// Managed main-thread stacks from up to three samples ~400ms apart, in which the thread renders
/// normally. A stack identical across all of them is a block point; one that differs is current
/// work. Empty if no sample caught the main thread rendering.
/// </param>
/// <param name="SamplesAttempted">Total inspections of the live system run for this hang.</param>
/// <param name="SamplesSucceeded">Of those, how many yielded usable thread stacks.</param>
/// <param name="Progress">Per-counter change across the samples; <see cref="HangProgress.Unknown"/> when none could be read.</param>
internal sealed record HangSampleSet(
    InspectionResult SignatureSample,
    InspectionResult RenderSample,
    IReadOnlyList<string> MainThreadStacks,
    int SamplesAttempted,
    int SamplesSucceeded,
    HangProgress Progress);
