namespace ElbeLia.CloudManager;

/// <summary>
/// How an evidence-gathered cloud project creation ended.
/// </summary>
internal enum CloudProjectCreateOutcomeKind
{
    /// <summary>
    /// Created: the project exists.
    /// </summary>
    Created,

    /// <summary>
    /// Offline/unavailable: either the session went unavailable during the save or
    /// push, or availability was not proven before the save at all.
    /// </summary>
    Offline,

    /// <summary>
    /// The signed-in account is no longer the one the project was created under.
    /// </summary>
    AccountChanged,

    /// <summary>
    /// Not signed in for these purposes: no account identity.
    /// </summary>
    NotSignedIn,

    /// <summary>
    /// A genuine failure, such as a bad account response or a save/push exception.
    /// </summary>
    Failed
}

/// <summary>
/// The asynchronous resolution of one availability question, so the cloud-project path can
/// await the decision rather than blocking the UI on a status snapshot.
/// </summary>
internal interface ICloudProjectAvailability
{
    /// <summary>
    /// Raised after the decision this instance was handed actually resolves, so callers waiting
    /// on decision-dependent state refresh then.
    /// </summary>
    event System.EventHandler Changed;

    /// <summary>
    /// The decision that resolved: every definitive input proven available.
    /// </summary>
    bool IsAvailable { get; }

    /// <summary>
    /// Can this still become true once the waiting resolves? False only when the decision
    /// concluded definitively unavailable.
    /// </summary>
    bool IsPossible { get; }

    /// <summary>
    /// Resolves once the eventual decision is known. True only when every definitive input
    /// was proven available.
    /// </summary>
    /// <param name="cancellationToken">Cancel to give up on waiting for the decision.</param>
    System.Threading.Tasks.Task<bool> WaitForDecisionAsync(System.Threading.CancellationToken cancellationToken);
}
