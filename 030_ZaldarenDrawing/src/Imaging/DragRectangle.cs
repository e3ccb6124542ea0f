using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// A rectangle a dragged layer may snap to. Its left, top, right and bottom are snap lines; the
/// centre lines are too unless it is a guide. A skipped rectangle gives no snap lines.
/// </summary>
public class DragRectangle
{
    public DragRectangle(RectangleF rect, bool guide = false, bool skip = false)
    {
        Rect = rect;
        Guide = guide;
        Skip = skip;
    }

    public RectangleF Rect { get; }

    public bool Guide { get; }

    public bool Skip { get; }
}
