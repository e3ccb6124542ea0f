/*
 * Static helpers that classify recorded input events and action types and translate between mouse
 * events, buttons and the click, double-click and drag action types. They also pick contrasting
 * text and outline colors for a background and decide whether an event moves focus to a new
 * control. Most are plain equality tests that keep no state. The button mappings let a caller go
 * from a raw mouse event to the matching action type in two calls, for example MiddleMouseUp to
 * MouseButton.Middle to ActionType.MiddleClick.
 */
using System.Drawing;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Capture.Actions.Helper;

public static class ActionHelper
{
    /// <summary>
    /// True only for CaretMoved and FocusSet; key and mouse events return false.
    /// </summary>
    public static bool IsFocusOrCaretEvent(InputEventType eventType)
    {
        return eventType == InputEventType.CaretMoved || eventType == InputEventType.FocusSet;
    }

    /// <summary>
    /// MouseDown, MiddleMouseDown, RightMouseDown and OtherMouseDown stand for Left, Middle, Right and Other, as in
    /// DeterminButtonFromInputEvent.
    /// </summary>
    public static bool IsMouseDownEvent(this InputEventType eventType)
    {
        return eventType == InputEventType.MouseDown
               || eventType == InputEventType.MiddleMouseDown
               || eventType == InputEventType.RightMouseDown
               || eventType == InputEventType.OtherMouseDown;
    }

    /// <summary>
    /// The up counterparts of IsMouseDownEvent, in the same Left, Middle, Right and Other order.
    /// </summary>
    public static bool IsMouseUpEvent(this InputEventType eventType)
    {
        return eventType == InputEventType.MouseUp
               || eventType == InputEventType.MiddleMouseUp
               || eventType == InputEventType.RightMouseUp
               || eventType == InputEventType.OtherMouseUp;
    }

    public static bool IsDragEvent(this ActionType action)
    {
        return action == ActionType.LeftDrag
               || action == ActionType.MiddleDrag
               || action == ActionType.RightDrag
               || action == ActionType.OtherDrag;
    }

    /// <summary>
    /// The down and up events of one button map to the same value, so a press and its release can
    /// be matched. Any other event, including MouseWheel, gives MouseButton.None.
    /// </summary>
    public static MouseButton DeterminButtonFromInputEvent(InputEventType inputType)
    {
        switch (inputType)
        {
            case InputEventType.MouseDown:
            case InputEventType.MouseUp:  return MouseButton.Left;
            case InputEventType.MiddleMouseDown:
            case InputEventType.MiddleMouseUp: return MouseButton.Middle;
            case InputEventType.RightMouseDown:
            case InputEventType.RightMouseUp: return MouseButton.Right;
            case InputEventType.OtherMouseDown:
            case InputEventType.OtherMouseUp: return MouseButton.Other;
            default:                      return MouseButton.None;
        }
    }

    /// <summary>
    /// MouseButton.None, or any button not listed, yields ActionType.None; the double-click and
    /// drag mappings below follow the same pattern.
    /// </summary>
    public static ActionType GetSingleClickEventTypeForButton(MouseButton button)
    {
        switch (button)
        {
            case MouseButton.Left:   return ActionType.LeftClick;
            case MouseButton.Middle: return ActionType.MiddleClick;
            case MouseButton.Right:  return ActionType.RightClick;
            case MouseButton.Other:  return ActionType.OtherClick;
            default:                 return ActionType.None;
        }
    }

    public static ActionType GetDoubleClickEventTypeForButton(MouseButton button)
    {
        switch (button)
        {
            case MouseButton.Left:   return ActionType.LeftDoubleClick;
            case MouseButton.Middle: return ActionType.MiddleDoubleClick;
            case MouseButton.Right:  return ActionType.RightDoubleClick;
            case MouseButton.Other:  return ActionType.OtherDoubleClick;
            default:                 return ActionType.None;
        }
    }

    public static ActionType GetDragEventTypeForButton(MouseButton button)
    {
        switch (button)
        {
            case MouseButton.Left:   return ActionType.LeftDrag;
            case MouseButton.Middle: return ActionType.MiddleDrag;
            case MouseButton.Right:  return ActionType.RightDrag;
            case MouseButton.Other:  return ActionType.OtherDrag;
            default:                 return ActionType.None;
        }
    }

    /// <summary>
    /// Only ShortcutPressed and TextTyped count; click and drag actions return false.
    /// </summary>
    public static bool IsKeyboardAction(this ActionType actionType)
    {
        return actionType == ActionType.ShortcutPressed || actionType == ActionType.TextTyped;
    }

    /// <summary>
    /// Also accepts CaretMoved, which IsKeyboardEvent below rejects.
    /// </summary>
    public static bool IsKeyboardSequenceEvent(this InputEventType eventType)
    {
        return eventType == InputEventType.CaretMoved
               || eventType == InputEventType.KeyDown
               || eventType == InputEventType.KeyUp;
    }

    public static bool IsKeyboardEvent(this InputEventType eventType)
    {
        return eventType == InputEventType.KeyDown || eventType == InputEventType.KeyUp;
    }

    public static bool IsKeyUpEvent(this InputEventType eventType)
    {
        return eventType == InputEventType.KeyUp;
    }

    public static bool IsKeyDownEvent(this InputEventType eventType)
    {
        return eventType == InputEventType.KeyDown;
    }

    /// <summary>
    /// Accepts exactly the union of IsWindowToForegroundEvent and IsWindowOpenEvent; IsDialog
    /// narrows it further to WindowPanelOpened alone.
    /// </summary>
    internal static bool IsWindowEvent(this InputEventType inputEventType)
    {
        return inputEventType == InputEventType.SystemForegroundEvent
               || inputEventType == InputEventType.WindowActivateEnd
               || inputEventType == InputEventType.WindowPanelOpened;
    }

    internal static bool IsTooltipEvent(this InputEventType inputEventType)
    {
        return inputEventType == InputEventType.ToolTipStart;
    }

    internal static bool IsWindowToForegroundEvent(InputEventType inputEventType)
    {
        return inputEventType == InputEventType.WindowActivateEnd;
    }

    internal static bool IsWindowOpenEvent(InputEventType inputEventType)
    {
        return inputEventType == InputEventType.SystemForegroundEvent
               || inputEventType == InputEventType.WindowPanelOpened;
    }

    internal static bool IsDialog(InputEventType inputEventType)
    {
        return inputEventType == InputEventType.WindowPanelOpened;
    }

    /// <summary>
    /// Color.GetBrightness gives HSL lightness from 0 to 1. Backgrounds above 0.5 get a -0.85
    /// luminance adjustment, and all others, including exactly 0.5, get +0.85; the Color.Black
    /// starting value is always replaced.
    /// </summary>
    public static Color GetFontColor(Color backgroundColor)
    {
        var color = Color.Black;
        if (backgroundColor.GetBrightness() > .50)
            color = ImagingHelper.AdjustLuminance(backgroundColor, -.85f);
        else
            color = ImagingHelper.AdjustLuminance(backgroundColor, .85f);
        return color;
    }

    /// <summary>
    /// Uses the same brightness split as GetFontColor but an adjustment of 0.6, so the outline
    /// stays nearer the background than the text color does.
    /// </summary>
    public static Color GetOutlineColor(Color backgroundColor)
    {
        var color = Color.Black;

        if (backgroundColor.GetBrightness() > .50)
            color = ImagingHelper.AdjustLuminance(backgroundColor, -.6f);
        else
            color = ImagingHelper.AdjustLuminance(backgroundColor, .6f);

        return color;
    }

    /// <summary>
    /// A FocusSet on the static text or TEXT roles counts regardless of state; any other FocusSet
    /// counts only when the focused flag is set and the invisible flag is clear. A MouseUp always
    /// counts, but the middle, right and other button up events fall through to false along with
    /// every remaining event type.
    /// </summary>
    public static bool FocusSetToNewControl(IInputEvent inputEvent)
    {
        switch (inputEvent.EventType)
        {
            case InputEventType.FocusSet:
                if (inputEvent.Role == AccessibilityHelper.Role.ROLE_SYSTEM_STATICTEXT
                    || inputEvent.Role == AccessibilityHelper.Role.TEXT)
                    return true;

                var state = inputEvent.State;

                if ((state & AccessibilityHelper.ObjectState.STATE_SYSTEM_FOCUSED) > 0
                    && (state & AccessibilityHelper.ObjectState.STATE_SYSTEM_INVISIBLE) == 0)
                    return true;

                break;
            case InputEventType.MouseUp:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True only for a FocusSet whose role is a menu item; other roles and other event types return
    /// false.
    /// </summary>
    internal static bool IsMenuChangingFocus(IInputEvent input)
    {
        return input.EventType == InputEventType.FocusSet && input.Role == AccessibilityHelper.Role.ROLE_SYSTEM_MENUITEM;
    }

    internal static bool IsMouseWheelEvent(IInputEvent input)
    {
        return input.EventType == InputEventType.MouseWheel;
    }
}
