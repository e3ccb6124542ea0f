namespace Zaldaren.Win32;

/// <summary>
/// The window messages a mouse hook reports, and WM_NCHITTEST that the ribbon's client panel answers.
/// </summary>
public enum WindowMessage
{
    LeftButtonDown = 0x0201,

    WM_NCHITTEST = 0x0084,
}
