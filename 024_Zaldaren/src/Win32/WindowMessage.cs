namespace Zaldaren.Win32;

/// <summary>
/// The window messages a mouse hook reports.
/// </summary>
public enum WindowMessage
{
    LeftButtonDown = 0x0201,
}
