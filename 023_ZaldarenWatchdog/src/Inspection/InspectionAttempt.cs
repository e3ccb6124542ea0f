namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// One inspection mechanism's attempt, for the bundle's report data. Recorded for every mechanism tried, so a capture that came out
/// empty says <em>why</em> — which is the whole point of the diagnostics work.
/// </summary>
/// <param name="Mechanism">The mechanism's name, for example <c>dbgshim</c>, <c>dbgeng</c>.</param>
/// <param name="Outcome">How the attempt ended.</param>
/// <param name="FailureReason">Why it did not succeed, when it did not.</param>
/// <param name="ElapsedMs">How long the attempt took.</param>
internal sealed record InspectionAttempt(
    string Mechanism,
    InspectionOutcome Outcome,
    string? FailureReason,
    long ElapsedMs);
