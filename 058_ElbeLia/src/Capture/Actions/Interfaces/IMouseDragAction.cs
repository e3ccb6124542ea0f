/*
 * Drag action that checks itself against the recording frame and controls handles.
 */
namespace ElbeLia.Capture.Actions.Interfaces;

public interface IMouseDragAction : IAction
{
    void CheckIfPerformedAgainstStorylineRecordingRegion(nint recordingFrameHandle, nint recordingControlsHandle);
}
