namespace Zaldaren.ThreeSixty.Model.CloudManager;

/// <summary>
/// The outcome of one explicit save to Cloud.
/// </summary>
public enum CloudProjectSaveStatus
{
    /// <summary>The save step finished.</summary>
    Ok = 0,

    /// <summary>No one is signed in. Cloud save is online only.</summary>
    NotSignedIn = 1,

    /// <summary>Upload, protocol or local step failed. Try again.</summary>
    Failed = 2,

    /// <summary>The drive path belongs to a different account (cross-account boundary).</summary>
    AccountChanged = 3,
}
