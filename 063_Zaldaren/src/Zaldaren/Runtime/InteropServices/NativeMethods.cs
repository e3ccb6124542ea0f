namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Win32 values the scroll bar code and the assistant's highlight hooks name through NativeMethods.
/// </summary>
internal static class NativeMethods
{
    public const int WM_KEYDOWN = Constants.WM_KEYDOWN;
    public const int WM_LBUTTONDOWN = Constants.WM_LBUTTONDOWN;

    /// <summary>The scroll bar kinds (SB_) of GetScrollInfo and SetScrollInfo.</summary>
    public enum ScrollBarConstants
    {
        SB_HORZ = 0, SB_VERT = 1,
    }
}
