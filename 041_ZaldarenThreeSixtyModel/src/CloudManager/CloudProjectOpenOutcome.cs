namespace Zaldaren.ThreeSixty.Model.CloudManager;

/// <summary>
/// The result of opening a project from a Cloud card.
/// </summary>
public enum CloudProjectOpenOutcome
{
    /// <summary>A fresh copy was built from the cloud copy and opened.</summary>
    Rebuilt = 0,

    /// <summary>The local copy is up to date: nothing to rebuild.</summary>
    UpToDate = 1,

    /// <summary>The local copy has unsaved work on it: opened as it is.</summary>
    LocalAhead = 2,

    /// <summary>Offline: opened the last local copy.</summary>
    OfflineLocalCopy = 3,

    /// <summary>Offline with no local copy: Cloud cannot open this project yet.</summary>
    UnavailableLocalCopy = 4,

    /// <summary>Could not reach Cloud: try again.</summary>
    Unreachable = 5,

    /// <summary>This Cloud item cannot be opened.</summary>
    Unavailable = 6,

    /// <summary>No one is signed in.</summary>
    NotSignedIn = 7,

    /// <summary>It is already open in the editor.</summary>
    AlreadyOpen = 8,

    /// <summary>The Cloud drive for a different account is attached: nothing opened.</summary>
    AccountChanged = 9,

    /// <summary>There is not enough disk space for the local copy.</summary>
    NotEnoughDiskSpace = 10,

    /// <summary>The update failed: try again.</summary>
    UpdateFailed = 11,

    /// <summary>The item was saved by a newer version; this app needs an update first.</summary>
    NeedsNewerVersion = 12
}
