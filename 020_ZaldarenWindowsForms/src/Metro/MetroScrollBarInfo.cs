using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// What MetroScrollBarWrapper keeps for one window: the padding of its client area inside the
/// window, which side the vertical bar is on, whether a thumb is being dragged, and both bars.
/// </summary>
public sealed class MetroScrollBarInfo
{
    public Padding Padding;
    public bool LeftScrollBar;
    public bool ThumbTracking;
    public MetroScrollBarData VScroll = new MetroScrollBarData();
    public MetroScrollBarData HScroll = new MetroScrollBarData();
}
