using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A scroll bar's range, page and positions, as GetScrollInfo and SetScrollInfo pass them.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct SCROLLINFO
{
    public int cbSize;
    public int fMask;
    public int nMin;
    public int nMax;
    public int nPage;
    public int nPos;
    public int nTrackPos;
}
