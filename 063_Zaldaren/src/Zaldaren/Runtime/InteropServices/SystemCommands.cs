namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The WM_SYSCOMMAND commands (SC_). SC_MAXIMIZE2 and SC_RESTORE2 come with a caption
/// double-click. SC_COLLAPSE is the program's own, below the system range (0xF000).
/// </summary>
public enum SystemCommands
{
    SC_MINIMIZE = 0xF020, SC_MAXIMIZE = 0xF030, SC_MAXIMIZE2 = 0xF032, SC_CLOSE = 0xF060, SC_RESTORE = 0xF120, SC_RESTORE2 = 0xF122,
    SC_COLLAPSE = 0xE000,
}
