namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Win32 values the scroll bar code names through NativeMethods.
/// </summary>
internal static class NativeMethods
{
    /// <summary>The scroll bar kinds (SB_) of GetScrollInfo and SetScrollInfo.</summary>
    public enum ScrollBarConstants
    {
        SB_HORZ = 0, SB_VERT = 1,
    }
}
