
namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// A screen recording session of the region picker: the picker (the recording frame and its
/// controls) and the recording engine of the recording in progress. The recording hotkeys and the stop and
/// pause commands act on it; while no recording is in progress they do nothing.
/// </summary>
public class ScreenRecording
{
    protected ScreenRecording()
    {
    }

    /// <summary>The region picker of the recording in progress, or null.</summary>
    public RecordingRegionPicker RegionPicker { get; set; }

    /// <summary>The recording engine of the recording in progress, or null.</summary>
    public global::Zaldaren.Capture.Recording.RecordingEngineThread Engine { get; set; }

    /// <summary>Ends the recording, as the picker's finish button does.</summary>
    public void Finish() => RegionPicker?.NotifyFinishRecording();

    /// <summary>Pauses a running recording or resumes a paused one.</summary>
    public void PlayPauseRecording() => RegionPicker?.TogglePlayPause();

    /// <summary>Adds a screenshot event at the current time of the recording.</summary>
    public void TakeScreenshot() => Engine?.TakeScreenshot();
}
