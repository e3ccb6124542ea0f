using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Capture.WindowsHooks;

/// <summary>
/// Used by the KeyboardHook class to notify subscribers when a user
/// presses a key.
/// </summary>
internal delegate void KeyboardInputEventHandler(int markerid, int index, int nCode, nint wParam, user32.KBDLLHOOKSTRUCT kbhook);
