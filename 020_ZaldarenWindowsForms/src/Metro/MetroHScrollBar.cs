/*
 * Horizontal MetroScrollBar that reports horizontal orientation and gives new instances a default
 * size of 80 by 21 pixels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public sealed class MetroHScrollBar : MetroScrollBar
{
    protected override ScrollOrientation ScrollOrientation
    {
        get
        {
            return ScrollOrientation.HorizontalScroll;
        }
    }

    protected override Size DefaultSize
    {
        get
        {
            return new Size(80, 21);
        }
    }
}
