namespace Zaldaren.ThreeSixty.Model.AssetUnwatermark;

/// <summary>
/// Unknown = 0 is the default, so an unset result is never read as success.
/// </summary>
public enum AssetUnwatermarkOutcome
{
    /// <summary>
    /// Default outcome.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The watermark was removed.
    /// </summary>
    Removed = 1,

    /// <summary>
    /// The asset never carried a watermark.
    /// </summary>
    AlreadyClean = 2,

    /// <summary>
    /// The asset was not ready to receive an unwatermark request, for example because its URL was not available yet.
    /// </summary>
    NotReady = 3,

    /// <summary>
    /// Removing the watermark failed.
    /// </summary>
    Failed = 4
}
