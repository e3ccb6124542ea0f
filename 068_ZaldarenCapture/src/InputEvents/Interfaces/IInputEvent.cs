using System;
using System.Drawing;
using Zaldaren.Capture.InputEvents.Helper;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// One recorded input: what happened, where, to which control and when.
/// </summary>
public interface IInputEvent : ICloneable
{
    InputEventType EventType { get; set; }
    int Index { get; set; }
    int MarkerID { get; set; }
    DateTime EventTime { get; set; }
    Point CursorPosition { get; set; }
    Size MouseTravel { get; set; }
    int WheelDelta { get; set; }
    IKeyStroke KeyStroke { get; set; }
    nint HWnd { get; set; }
    nint ForegroundWindowHandle { get; set; }
    AccessibilityHelper.Role Role { get; set; }
    AccessibilityHelper.ObjectState State { get; set; }
    string Name { get; set; }
    string ControlText { get; set; }
    Rectangle ControlLocation { get; set; }
    Rectangle ControlLocationAtMouse { get; set; }
    Rectangle CaretLocation { get; set; }
    Rectangle RecordingRect { get; set; }
    IFontDescriptor ControlFont { get; set; }
}
