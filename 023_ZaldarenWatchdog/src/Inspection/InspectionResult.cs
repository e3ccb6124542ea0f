namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// What one inspection produced. A mechanism either succeeds — filling <see cref="Threads"/> — or it is reported as a failed outcome
/// with <see cref="FailureReason"/> saying why; an empty crash bundle never comes out of this type.
/// </summary>
internal sealed record InspectionResult
{
    /// <summary>The mechanism that produced this result, for example <c>dbgshim</c>, <c>dbgeng</c>, or <c>dump-file</c>.</summary>
    public string? Mechanism { get; init; }

    /// <summary>
    /// Defaults to Ok, so an initializer that sets nothing else describes a success; Failed always
    /// sets it. A default result with no threads is still not IsUsable, which also needs threads.
    /// </summary>
    public InspectionOutcome Outcome { get; init; } = InspectionOutcome.Ok;

    /// <summary>Why the outcome is anything but <see cref="InspectionOutcome.Ok"/>; otherwise null.</summary>
    public string? FailureReason { get; init; }

    /// <summary>The wall-clock time the inspection took.</summary>
    public long ElapsedMs { get; init; }

    /// <summary>The threads that were read. Empty unless <see cref="Outcome"/> is <see cref="InspectionOutcome.Ok"/>.</summary>
    public IReadOnlyList<InspectedThread> Threads { get; init; } = [];

    /// <summary>The process-wide runtime counters, when the mechanism reported any.</summary>
    public RuntimeVitals? Vitals { get; init; }

    /// <summary>The fault the process recorded about itself, when one was delivered.</summary>
    public FaultInfo? Fault { get; init; }

    /// <summary>
    /// The managed modules the inspection could see, by name — the identity material the crash bundle reports for symbolication (RVAs).
    /// </summary>
    public IReadOnlyList<InspectedModule> Modules { get; init; } = [];

    /// <summary>Every mechanism that was tried, in order, whether or not it won.</summary>
    public IReadOnlyList<InspectionAttempt> Attempts { get; init; } = [];

    /// <summary>True when the inspection read the process and has threads to report.</summary>
    public bool IsUsable => Outcome is InspectionOutcome.Ok && Threads.Count > 0;

    /// <summary>Builds a failed result, so the caller's bundle says what was tried and why it did not work.</summary>
    public static InspectionResult Failed(string? mechanism, InspectionOutcome outcome, string failureReason, long elapsedMs = 0)
        => new()
        {
            Mechanism = mechanism,
            Outcome = outcome,
            FailureReason = failureReason,
            ElapsedMs = elapsedMs,
        };
}
