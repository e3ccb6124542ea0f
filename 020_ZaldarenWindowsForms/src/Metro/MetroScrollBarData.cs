using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// One native scroll bar of a window as MetroScrollBarWrapper last read it: whether the window
/// shows it, and its range, page and positions.
/// </summary>
public sealed class MetroScrollBarData
{
    public bool Visible;
    public SCROLLINFO ScrollInfo;
}
