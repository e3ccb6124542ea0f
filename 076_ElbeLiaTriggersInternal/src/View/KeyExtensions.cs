/*
 * Reports whether a key is a Ctrl, Alt or Shift key, or Escape, Enter, Tab, Backspace, F1, Space
 * or System.
 */
using System.Windows.Input;

namespace ElbeLia.Triggers.Internal.View;

public static class KeyExtensions
{
    public static bool IsUsedInKeyboardNavigation(this Key key)
    {
        return key is Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt or Key.LeftShift or Key.RightShift
            or Key.Escape or Key.Enter or Key.Tab or Key.Back or Key.F1 or Key.Space or Key.System;
    }
}
