namespace Zaldaren.ThreeSixty.Model.CloudManager;

/// <summary>
///     A transient Cloud Saves prompt kind.
/// </summary>
public enum CloudProjectNoticeKind
{
    /// <summary>A Cloud drive attached for the first time.</summary>
    FirstSyncReady = 0,

    /// <summary>Save changes to Cloud failed and is waiting for connectivity.</summary>
    SaveWaitingForConnection = 1,

    /// <summary>Save changes to Cloud failed and should be retried.</summary>
    SaveUploadFailed = 2,

    /// <summary>Save changes to Cloud replaced a newer cloud version.</summary>
    ReplacedNewerCloudVersion = 3,

    /// <summary>Save changes to Cloud was blocked by an unsupported format version.</summary>
    SaveNeedsNewerVersion = 4,

    /// <summary>Save changes to Cloud completed successfully.</summary>
    SaveUploaded = 5
}
