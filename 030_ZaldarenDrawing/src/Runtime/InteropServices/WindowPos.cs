namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The SetWindowPos flags (SWP_*) the code passes.
/// </summary>
public static class WindowPos
{
    public const uint NoZOrder = 0x0004;
    public const uint NoActivate = 0x0010;
}
