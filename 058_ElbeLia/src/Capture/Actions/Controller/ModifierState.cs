/*
 * Tracks held modifier keys and mouse buttons as Modifier flags. A state starts empty, or is
 * seeded from one input event, an explicit value or a recorded action. UpdateState then sets bits
 * on down events and clears them on up events, so events must be fed in the order they happened.
 * The string forms join the localized names of the set flags, and MatchAny and MatchAll compare
 * two states.
 */
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren;
using Zaldaren.Enums;
using ElbeLia.Capture.Actions.Interfaces;

using System.Linq;
using System.Windows.Forms;

namespace ElbeLia.Capture.Actions.Controller;

public sealed class ModifierState
{
    public Modifier State { get; private set; } = Modifier.None;
    public ModifierState() { }
    public ModifierState(IInputEvent input) => UpdateState(input);
    public ModifierState(Modifier modifier) => State = modifier;

    /// <summary>
    /// Clicks set the matching button flag, a shortcut contributes its modifiers, and a wheel
    /// action copies its recorded modifier; any other action type leaves None. The casts require
    /// the ActionType to agree with the interface the action implements.
    /// </summary>
    public ModifierState(IAction action)
    {
        switch (action.ActionType)
        {
            case ActionType.LeftClick:
                AddState(Modifier.LButton);
                break;

            case ActionType.RightClick:
                AddState(Modifier.RButton);
                break;

            case ActionType.ShortcutPressed:
                UpdateStateFromShortcut(((IKeyboardShortcutAction)action).Shortcut);
                break;

            case ActionType.MouseWheelScroll:
                State = ((IMouseWheelAction)action).Modifier;
                break;
        }
    }

    private void UpdateStateFromShortcut(IShortcut shortcut)
    {
        // Only a modifier-only shortcut, one with no keys, contributes flags, so Ctrl+C leaves the
        // state None while a bare Ctrl shortcut sets Ctrl.
        if (shortcut.Keys.Count == 0)
        {
            if (shortcut.Shift)
            {
                AddState(Modifier.Shift);
            }

            if (shortcut.Ctrl)
            {
                AddState(Modifier.Ctrl);
            }

            if (shortcut.Alt)
            {
                AddState(Modifier.Alt);
            }
        }
    }

    public void AddState(Modifier modifier) => State |= modifier;
    public void RemoveState(Modifier modifier) => State &= ~modifier;
    /// <summary>
    /// True if any bit overlaps, so with State Ctrl both HasState(Ctrl) and HasState(Ctrl | Alt)
    /// are true.
    /// </summary>
    public bool HasState(Modifier modifier) => (State & modifier) > 0;

    /// <summary>
    /// Move and hold events, and any event type not listed, leave the state unchanged.
    /// </summary>
    public void UpdateState(IInputEvent input)
    {
        switch (input.EventType)
        {
            case InputEventType.MouseDown:
                AddState(Modifier.LButton);
                break;

            case InputEventType.MouseRightDown:
                AddState(Modifier.RButton);
                break;

            case InputEventType.MouseUp:
                RemoveState(Modifier.LButton);
                break;

            case InputEventType.MouseRightUp:
                RemoveState(Modifier.RButton);
                break;

            case InputEventType.KeyDown:
                ProcessKeyDownState(input);
                break;

            case InputEventType.KeyUp:
                ProcessKeyUpState(input);
                break;

            case InputEventType.MouseMove:
                break;

            case InputEventType.MouseRightHold:
                break;

            case InputEventType.MouseHold:
                break;
        }
    }

    /// <summary>
    /// Key events must carry a KeyStroke. Left and right variants map to one flag, so after both
    /// Shift keys go down, releasing either one clears Shift.
    /// </summary>
    private void ProcessKeyUpState(IInputEvent input)
    {
        if (input.KeyStroke!.Key is Keys.Shift or Keys.ShiftKey or Keys.LShiftKey or Keys.RShiftKey)
        {
            RemoveState(Modifier.Shift);
        }

        if (input.KeyStroke.Key is Keys.Control or Keys.ControlKey or Keys.RControlKey or Keys.LControlKey)
        {
            RemoveState(Modifier.Ctrl);
        }

        // Keys.Alt and the Menu key codes clear Alt.
        if (input.KeyStroke.Key is Keys.Alt or Keys.Menu or Keys.LMenu or Keys.RMenu)
        {
            RemoveState(Modifier.Alt);
        }
    }

    private void ProcessKeyDownState(IInputEvent input)
    {
        if (input.KeyStroke!.Key is Keys.Shift or Keys.ShiftKey or Keys.LShiftKey or Keys.RShiftKey)
        {
            AddState(Modifier.Shift);
        }

        if (input.KeyStroke.Key is Keys.Control or Keys.ControlKey or Keys.RControlKey or Keys.LControlKey)
        {
            AddState(Modifier.Ctrl);
        }

        if (input.KeyStroke.Key is Keys.Alt or Keys.Menu or Keys.LMenu or Keys.RMenu)
        {
            AddState(Modifier.Alt);
        }
    }

    public override string ToString() => ToString(" + ", Modifier.LButton.GetLocalizedDescription(), Modifier.RButton.GetLocalizedDescription(), Modifier.Ctrl.GetLocalizedDescription(), Modifier.Shift.GetLocalizedDescription(), Modifier.Alt.GetLocalizedDescription());

    public string ToString(string seperator, string lbutton, string rbutton, string control, string shift, string alt)
    {
        System.Collections.Generic.Dictionary<Modifier, string> map = new()
        {
            { Modifier.LButton, lbutton },
            { Modifier.RButton, rbutton },
            { Modifier.Ctrl, control },
            { Modifier.Shift, shift },
            { Modifier.Alt, alt }
        };

        // Names follow the order Enum.GetValues returns, which is sorted by numeric value rather
        // than by the order of the map. None is skipped, so an empty state gives an empty string.
        var states = System.Enum.GetValues<Modifier>().Where(modifier => modifier != Modifier.None && HasState(modifier)).Select(modifier => map[modifier]);

        return string.Join(seperator, states);
    }

    /// <summary>
    /// True when at least one of the five flags is set in both states, so two empty states do not
    /// match.
    /// </summary>
    public static bool MatchAny(ModifierState state, ModifierState newKeyState) =>
    (newKeyState.HasState(Modifier.Ctrl) && state.HasState(Modifier.Ctrl))
    || (newKeyState.HasState(Modifier.Shift) && state.HasState(Modifier.Shift))
    || (newKeyState.HasState(Modifier.Alt) && state.HasState(Modifier.Alt))
    || (newKeyState.HasState(Modifier.LButton) && state.HasState(Modifier.LButton))
    || (newKeyState.HasState(Modifier.RButton) && state.HasState(Modifier.RButton));

    /// <summary>
    /// Exact equality: Ctrl+Shift does not match Ctrl, but two empty states do.
    /// </summary>
    public static bool MatchAll(ModifierState state, ModifierState newKeyState) => state.State == newKeyState.State;

    public bool HasModifiers => State != Modifier.None;
}
