namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Window messages that the form extensions send.
/// </summary>
public enum User32WindowMessages
{
    WM_SETREDRAW = 0x000B,
}
