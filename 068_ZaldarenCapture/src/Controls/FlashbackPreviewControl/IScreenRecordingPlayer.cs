namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;

/// <summary>
/// The screen recorder player interopt interface.
/// </summary>
public interface IScreenRecordingPlayer
{
    /// <summary>
    /// The filename of the FBR file.
    /// </summary>
    string? Filename { get; }

    /// <summary>
    /// The current frame number.
    /// </summary>
    int CurrentFrame { get; }
}
