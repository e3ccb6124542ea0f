/*
 * Outcome of one video import: cancelled and success flags plus the imported asset.
 */
namespace Zaldaren.Video.Design;

public sealed class VideoImportResult
{
    #region Public Properties

    public bool Cancelled { get; set; }

    public bool Success { get; set; }

    public VideoImportAsset Video { get; set; }

    #endregion Public Properties
}
