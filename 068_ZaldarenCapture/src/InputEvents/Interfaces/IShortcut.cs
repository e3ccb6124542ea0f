using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// One recorded keyboard shortcut: the keys pressed and the Shift, Control and Alt flags held with
/// them, with the markers and time of the recording it came from.
/// </summary>
public interface IShortcut
{
    List<Keys> Keys { get; }

    bool Shift { get; }

    bool Ctrl { get; }

    bool Alt { get; }

    void SetShift();

    void SetCtrl();

    void SetAlt();

    bool Compare(Keys key, Keys modifiers);

    Keys FirstShortcut { get; }

    Keys[] ParseShortcuts();

    int Index { get; set; }

    DateTime EventTime { get; set; }

    int StartMarkerID { get; set; }

    int EndMarkerID { get; set; }
}
