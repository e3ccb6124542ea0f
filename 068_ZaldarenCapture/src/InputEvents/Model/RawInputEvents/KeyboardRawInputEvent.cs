using System.Drawing;
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

/// <summary>
/// A key pressed or released, with the modifiers held at the time and the focused window.
/// </summary>
public sealed class KeyboardRawInputEvent : RawInputEventBase
{
    private readonly bool keyDown;
    private readonly KeyStroke keyStroke;
    private readonly nint focusWindow;

    public KeyboardRawInputEvent(int index, int markerid, bool keyDown, KeyStroke keyStroke, nint focusWindow, Rectangle recordingPosition)
        : base(index, markerid, recordingPosition)
    {
        this.keyDown = keyDown;
        this.keyStroke = keyStroke;
        this.focusWindow = focusWindow;
    }

    public override IInputEvent CreateInputEvent(IInputs inputs)
    {
        var target = base.CreateInputEvent(inputs);
        target.EventType = keyDown ? InputEventType.KeyDown : InputEventType.KeyUp;
        target.KeyStroke = keyStroke;
        target.HWnd = focusWindow;
        return target;
    }
}
