namespace ElbeLia.Import.PowerPoint;

/// <summary>
/// An enumeration that represents the resulting state of a fetch slides operation.
/// </summary>
public enum FetchSlidesResult
{
    /// <summary>
    /// Fetch operation was successful.
    /// </summary>
    Success,

    /// <summary>
    /// Fetch operation was canceled.
    /// </summary>
    Canceled,

    /// <summary>
    /// Fetch operation failed since the file is open in another instance of Powerpoint.
    /// </summary>
    OpenInOtherProcess,

    /// <summary>
    /// Fetch operation failed since the file is readonly.
    /// </summary>
    ReadOnlyFile,

    /// <summary>
    /// Fetch operation failed since the file is protected with a password.
    /// </summary>
    PasswordProtected,

    /// <summary>
    /// Fetch operation failed for some other unknown reason.
    /// </summary>
    OtherFailure
}
