/*
 * Screenshot marker event: just the base's stamped fields, with the type set to Screenshot.
 */
using System.Drawing;
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

public sealed class ScreenshotRawInputEvent : RawInputEventBase
{
    public ScreenshotRawInputEvent(int markerid, int index, Rectangle recordingPosition) : base(index, markerid, recordingPosition)
    {
    }

    public override IInputEvent CreateInputEvent(IInputs inputs)
    {
        var input = base.CreateInputEvent(inputs);
        input.EventType = InputEventType.Screenshot;
        return input;
    }
}
