using System;
using System.Drawing;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

/// <summary>
/// A raw event told by a WinEvent hook about a window or object (focus, caret, tooltip, dialog,
/// foreground window); the object's role, name, state and location are read from its accessible
/// object when the record is built.
/// </summary>
public abstract class InformationalRawInputEventBase : RawInputEventBase
{
    private readonly nint hWnd;
    private readonly int objectID;
    private readonly int childID;

    protected InformationalRawInputEventBase(int index, nint hWnd, int objectID, int childID, int markerid, Rectangle recordingRect)
        : base(index, markerid, recordingRect)
    {
        this.hWnd = hWnd;
        this.objectID = objectID;
        this.childID = childID;
    }

    protected abstract InputEventType EventType { get; }

    /// <summary>
    /// The role recorded for the object; by default the one it reports.
    /// </summary>
    protected virtual AccessibilityHelper.Role UpdateRole(AccessibilityHelper.Role role) => role;

    public override IInputEvent CreateInputEvent(IInputs inputs)
    {
        var target = base.CreateInputEvent(inputs);
        target.EventType = EventType;
        target.HWnd = hWnd;
        var accessible = AccessibilityHelper.GetAccessibleObject(hWnd, objectID, childID, out object child);
        var role = AccessibilityHelper.Role.ROLE_SYSTEM_NONE;
        if (accessible != null)
        {
            // A property that the object fails to give is left unset, as for a mouse event.
            try
            {
                role = AccessibilityHelper.GetRole(accessible, child);
                target.Name = AccessibilityHelper.GetName(accessible, child);
                target.State = AccessibilityHelper.GetState(accessible, child);
                target.ControlLocation = AccessibilityHelper.GetLocation(accessible, child);
            }
            catch
            {
            }
        }
        target.Role = UpdateRole(role);
        return target;
    }
}
