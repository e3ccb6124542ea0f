namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// How one inspection ended.
/// </summary>
internal enum InspectionOutcome
{
    Ok,
    NoReadableThreads,
    Unavailable,
    AccessDenied,
    Timeout,
    TargetGone,
    Faulted,
    NotApplicable,
}
