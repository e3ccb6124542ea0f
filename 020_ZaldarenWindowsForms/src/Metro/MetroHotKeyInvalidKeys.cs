/*
 * Flag sets for hot keys: one bit per rejected modifier combination (None is 1, not 0), and
 * combinable modifier bits.
 */
using System;

namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    [Flags]
    public enum MetroHotKeyInvalidKeys : int
    {
        None = 1,
        Shift = 2,
        Ctrl = 4,
        Alt = 8,
        ShiftCtrl = 16,
        ShiftAlt = 32,
        CtrlAlt = 64,
        ShiftCtrlAlt = 128
    }

    [Flags]
    public enum MetroHotKeyModifiers
    {
        None = 0,
        Shift = 1,
        Ctrl = 2,
        Alt = 4,
        Extended = 8
    }
}
