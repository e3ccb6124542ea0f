namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The WM_SYSCOMMAND commands the ribbon's caption buttons post.
/// </summary>
public enum SC
{
    MINIMIZE = 0xF020, MAXIMIZE = 0xF030, CLOSE = 0xF060, RESTORE = 0xF120,
}
