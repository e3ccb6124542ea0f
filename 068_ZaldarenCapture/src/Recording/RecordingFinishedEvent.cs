/*
 * Reasons a recording ended, with None as the default, plus the finish-event callback signature.
 */
namespace Zaldaren.Capture.Recording;

public enum RecordingFinishedReason
{
    None,
    Finished,
    Cancelled,
    Restart
}

public delegate void RecordingFinishedEventHandler(object sender, RecordingFinishedEventArgs args);
