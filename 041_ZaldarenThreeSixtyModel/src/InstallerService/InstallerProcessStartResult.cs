namespace Zaldaren.ThreeSixty.Model.InstallerService;

/// <summary>
/// Failure = 0 is the default, so an unset result reads as Failure, not Success.
/// </summary>
public enum InstallerProcessStartResult
{
    /// <summary>
    /// The instance is already running and is currently being used.
    /// A new instance *will not* run.
    /// </summary>
    Failure = 0,

    /// <summary>
    /// The action was accepted, but the result is indeterminant, meaning that it is
    /// unclear whether a new instance will run, or if the consumer will interpret this
    /// this condition as a failure.
    /// </summary>
    Cancellation = 1,

    /// <summary>
    /// The instance has not been detected and a new instance *will* run.
    /// </summary>
    Success = 2,

    /// <summary>
    /// The user declined the elevation prompt, so no new instance runs.
    /// </summary>
    UserCancelledElevation = 3,
    KillOldVersionSucceeded = 4,
    EnsureRunningSucceeded = Success
}
