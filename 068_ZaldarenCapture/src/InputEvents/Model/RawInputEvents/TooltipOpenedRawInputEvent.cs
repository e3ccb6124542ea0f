/*
 * Tooltip-opened event that fixes its role to tooltip and its type to TooltipOpened. On conversion
 * it finds the accessible object at the cursor position captured at construction and records its
 * location.
 */
using System;
using System.Drawing;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.InputEvents.Model.RawInputEvents;

public sealed class TooltipOpenedRawInputEvent : InformationalRawInputEventBase
{
    public TooltipOpenedRawInputEvent(int index, nint hWnd, int objectID, int childID, int markerid, Rectangle recordingRect) : base(
        index, hWnd, objectID, childID, markerid, recordingRect)
    {
    }

    public override IInputEvent CreateInputEvent(IInputs inputs)
    {
        var target = base.CreateInputEvent(inputs);

        // Unlike the mouse event, this lookup runs on each conversion, against the current screen.
        var tooltip = AccessibilityHelper.GetAccessibleObject(this.CursorPosition, out object child);
        target.ControlLocationAtMouse = AccessibilityHelper.GetLocation(tooltip, child);
        return target;
    }

    /// <summary>
    /// Whatever role is passed in is replaced by tooltip.
    /// </summary>
    protected override AccessibilityHelper.Role UpdateRole(AccessibilityHelper.Role role) => AccessibilityHelper.Role.ROLE_SYSTEM_TOOLTIP;

    protected override InputEventType EventType { get; } = InputEventType.TooltipOpened;
}
