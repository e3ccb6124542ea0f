using System.Windows.Forms;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// A key pressed or released during a recording, with the modifiers held at the time.
/// </summary>
public interface IKeyStroke
{
    Keys Key { get; }
    bool ShiftDown { get; }
    bool CtrlDown { get; }
    bool AltDown { get; }
    bool IsShiftKey { get; }
    bool IsControlKey { get; }
    bool IsAltKey { get; }
    bool IsModifier { get; }
    bool HasModifiers { get; }
    bool IsControl { get; }
    bool IsAscii { get; }
    bool IsAsciiControl { get; }
    char DisplayChar { get; }
}
