using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model.RawInputEvents;
using Zaldaren.Capture.InputEvents.Queue;
using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// The input events of one recording. While it records, raw inputs go onto a queue that a thread of
/// its own turns into recorded events; inputs that come while the recording is not active (before
/// its first frame is marked) are dropped. After the session the recorded events are kept, written
/// with the recording and read back.
/// </summary>
[Serializable]
public sealed class InputEvents : IInputEvents
{
    [NonSerialized]
    private readonly IRecordingOperations recordingOperations;
    [NonSerialized]
    private readonly RawInputQueue rawInputs;
    [NonSerialized]
    private InputEventQueueProcessor processor;
    private IInputs inputs;
    private nint recordingFrameHandle;
    private nint recordingControlsHandle;

    public InputEvents(IRecordingOperations recordingOperations)
    {
        this.recordingOperations = recordingOperations;
        rawInputs = new RawInputQueue();
        processor = new InputEventQueueProcessor(this);
        inputs = processor.Inputs;
    }

    public InputEvents(InputEvents other, CopyOptions copyOptions)
    {
        inputs = (IInputs)other.Inputs.Clone();
        recordingFrameHandle = other.recordingFrameHandle;
        recordingControlsHandle = other.recordingControlsHandle;
    }

    public InputEvents(XElement xelement, IXContext context)
    {
        inputs = new Inputs(xelement.Element("inputs"));
        recordingFrameHandle = (nint)((long?)xelement.Attribute("frameHwnd") ?? 0);
        recordingControlsHandle = (nint)((long?)xelement.Attribute("ctrlsHwnd") ?? 0);
    }

    public XElement CreateXElement(IXWriter writer, XName name = null) => new XElement(name ?? "eventData",
        new XAttribute("frameHwnd", (long)recordingFrameHandle),
        new XAttribute("ctrlsHwnd", (long)recordingControlsHandle),
        ((Inputs)inputs).CreateXElement("inputs"));

    public IInputs Inputs => inputs;

    public RawInputQueue RawInputs => rawInputs;

    public nint RecordingFrameHandle => recordingFrameHandle;

    public nint RecordingControlsHandle => recordingControlsHandle;

    public IInputs CreateInputs() => new Inputs();

    private bool Accepting => processor != null && recordingOperations != null && recordingOperations.RecordingActive;

    private void Add(IRawInputEvent input, RawInputPriority priority = RawInputPriority.Normal)
    {
        if (Accepting)
        {
            rawInputs.Insert(input, priority);
        }
        else
        {
            input.Dispose();
        }
    }

    public void AddProcessedEvent(IRawInputEvent input) => Add(input);

    public void AddScreenshotEvent(int markerid, int index, Rectangle recordingRect) =>
        Add(new ScreenshotRawInputEvent(markerid, index, recordingRect), RawInputPriority.High);

    public void AddInternetExplorerEvent(int index, nint hWnd, string url, Rectangle recordingRect) =>
        Add(new WindowRawInputEvent(InputEventType.InternetExplorerPageLoadComplete, index, hWnd, 0, 0, 0, recordingRect, url));

    public void CaretChanged(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect) =>
        Add(new WindowRawInputEvent(InputEventType.CaretMoved, index, hWnd, idObject, idChild, markerid, recordingRect));

    public void AddTooltipOpenedEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect) =>
        Add(new TooltipOpenedRawInputEvent(index, hWnd, idObject, idChild, markerid, recordingRect));

    public void AddDialogOpenedEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect) =>
        Add(new WindowRawInputEvent(InputEventType.WindowPanelOpened, index, hWnd, idObject, idChild, markerid, recordingRect));

    public void AddDialogClosedEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, Rectangle recordingRect) =>
        Add(new WindowRawInputEvent(InputEventType.WindowActivateEnd, index, hWnd, idObject, idChild, markerid, recordingRect));

    public void AddForegroundEvent(int markerid, int index, AccessibilityHelper.WinEvent eventCode, nint hWnd, int idObject, int idChild, int dwEventThread, bool moveWindowToRecordingArea, Rectangle recordingRect) =>
        Add(new WindowRawInputEvent(InputEventType.SystemForegroundEvent, index, hWnd, idObject, idChild, markerid, recordingRect));

    public void FinalizeSession(nint recordingFrameHandle, nint recordingControlsHandle)
    {
        this.recordingFrameHandle = recordingFrameHandle;
        this.recordingControlsHandle = recordingControlsHandle;
        var current = processor;
        processor = null;
        current?.Exit();
    }

    public void MergeMarkers(ScreenRecorderMarkers markers)
    {
        foreach (var input in ((Inputs)inputs).Snapshot())
        {
            if (markers.TryGetValue(input.MarkerID, out int markerid))
            {
                input.MarkerID = markerid;
            }
        }
    }

    public object Clone() => new InputEvents(this, CopyOptions.None);

    public void Dispose() => FinalizeSession(recordingFrameHandle, recordingControlsHandle);
}
