using System.Drawing;
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

/// <summary>
/// A caret move, dialog opened or closed, window brought to the foreground or web page loaded; a
/// caret's location is kept as the caret location, a page's address as the name.
/// </summary>
public sealed class WindowRawInputEvent : InformationalRawInputEventBase
{
    private readonly string? url;

    public WindowRawInputEvent(InputEventType eventType, int index, nint hWnd, int objectID, int childID, int markerid, Rectangle recordingRect, string? url = null)
        : base(index, hWnd, objectID, childID, markerid, recordingRect)
    {
        EventType = eventType;
        this.url = url;
    }

    protected override InputEventType EventType { get; }

    public override IInputEvent CreateInputEvent(IInputs inputs)
    {
        var target = base.CreateInputEvent(inputs);
        if (EventType == InputEventType.CaretMoved)
        {
            target.CaretLocation = target.ControlLocation;
        }
        if (url != null)
        {
            target.Name = url;
        }
        return target;
    }
}
