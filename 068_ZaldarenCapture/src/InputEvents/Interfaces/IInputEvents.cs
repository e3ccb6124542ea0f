using System;
using System.Drawing;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// The input events of one recording: the hooks add raw inputs while it runs, a queue thread turns
/// them into recorded events (Inputs), and the recording keeps them afterwards.
/// </summary>
public interface IInputEvents : IXElementCreator, ICloneable, IDisposable
{
    /// <summary>
    /// The recorded events, in index order once the session is finalized.
    /// </summary>
    IInputs Inputs { get; }

    /// <summary>
    /// The raw inputs waiting for the queue thread.
    /// </summary>
    RawInputQueue RawInputs { get; }

    nint RecordingFrameHandle { get; }
    nint RecordingControlsHandle { get; }

    IInputs CreateInputs();

    void AddProcessedEvent(IRawInputEvent input);
    void AddScreenshotEvent(int markerid, int index, Rectangle recordingRect);
    void AddInternetExplorerEvent(int index, nint hWnd, string url, Rectangle recordingRect);
    void CaretChanged(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect);
    void AddTooltipOpenedEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect);
    void AddDialogOpenedEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect);
    void AddDialogClosedEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect);
    void AddForegroundEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, bool moveWindowToRecordingArea, Rectangle recordingRect);

    /// <summary>
    /// Ends the queue thread once it has turned every raw input into a recorded event, and keeps the
    /// handles of the recording's own windows (whose inputs are not steps).
    /// </summary>
    void FinalizeSession(nint recordingFrameHandle, nint recordingControlsHandle);

    /// <summary>
    /// Replaces the events' own marker ids with the ids of the markers in the movie.
    /// </summary>
    void MergeMarkers(ScreenRecorderMarkers markers);
}
