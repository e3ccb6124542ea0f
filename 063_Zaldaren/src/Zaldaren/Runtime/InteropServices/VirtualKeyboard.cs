namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Virtual-key codes (GetKeyState, GetAsyncKeyState).
/// </summary>
public enum VirtualKeyboard
{
    VK_SPACE = 0x20,
}
