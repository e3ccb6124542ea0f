namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;

/// <summary>
/// Indicates whether the preview is playing or paused.
/// </summary>
public enum PreviewPlaybarState
{
    /// <summary>
    /// Player playing
    /// </summary>
    Playing,

    /// <summary>
    /// Player paused
    /// </summary>
    Paused
}
