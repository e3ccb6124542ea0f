/*
 * Common base for raw input events. At construction it takes a snapshot of the foreground window,
 * the cursor position and the local time. CreateInputEvent asks the IInputs factory for a new
 * event and stamps it with these values plus the index, marker and recording rectangle. Subclasses
 * call it first and then add their own fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

public abstract class RawInputEventBase : DisposableBase, IRawInputEvent
{
    private readonly int markerid;
    private readonly int index;
    private readonly nint hwnd;
    private readonly Rectangle recordingPosition;
    /// <summary>
    /// Field initializers run at construction, so position and time mark when the raw event was
    /// captured, not when it is converted.
    /// </summary>
    private readonly Point cursorPosition = Cursor.Position;
    private readonly DateTime eventTime = DateTime.Now;

    protected RawInputEventBase(int index, int markerid, Rectangle recordingPosition)
    {
        this.markerid = markerid;
        this.index = index;
        this.hwnd = user32.GetForegroundWindow();
        this.recordingPosition = recordingPosition;
    }

    protected override void DisposeManagedResources()
    {
    }

    protected override void DisposeUnmanagedResources()
    {
    }

    public virtual IInputEvent? CreateInputEvent(IInputs inputs)
    {
        var target = inputs.CreateInputEvent();
        target.ForegroundWindowHandle = hwnd;
        target.Index = index;
        target.MarkerID = markerid;
        target.CursorPosition = CursorPosition;
        target.EventTime = EventTime;
        target.RecordingRect = recordingPosition;
        return target;
    }

    /// <inheritdoc cref="IRawInputEvent.CursorPosition"/>
    public virtual Point CursorPosition
    {
        get => this.cursorPosition;
    }

    /// <inheritdoc cref="IRawInputEvent.EventTime"/>
    public virtual DateTime EventTime
    {
        get => this.eventTime;
    }
}
