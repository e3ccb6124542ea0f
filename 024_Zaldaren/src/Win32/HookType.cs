namespace Zaldaren.Win32;

/// <summary>
/// Native hook types passed to SetWindowsHookEx.
/// </summary>
public enum HookType
{
    WH_CBT = 5,
    WH_MOUSE = 7,
    WH_KEYBOARD_LL = 13,
}
