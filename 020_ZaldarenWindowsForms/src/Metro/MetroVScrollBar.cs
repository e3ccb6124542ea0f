/*
 * A sealed vertical MetroScrollBar with a default size of 21x80. RightToLeft always reads No and
 * ignores assignment, and the RightToLeftChanged event is hidden from the designer while still
 * forwarding to the base event.
 */
using Zaldaren.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public sealed class MetroVScrollBar : MetroScrollBar
{
    protected override ScrollOrientation ScrollOrientation
    {
        get { return ScrollOrientation.VerticalScroll; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public new event System.EventHandler RightToLeftChanged
    {
        add { base.RightToLeftChanged += value; }
        remove { base.RightToLeftChanged -= value; }
    }

    protected override Size DefaultSize
    {
        get { return new Size(21, 80); }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public override RightToLeft RightToLeft
    {
        get { return RightToLeft.No; }
        // The setter does nothing, so the value stays No.
        set { }
    }
}
