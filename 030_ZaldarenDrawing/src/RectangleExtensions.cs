using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// Corner points of a Rectangle, as RectangleFExtensions gives them for RectangleF.
/// </summary>
public static class RectangleExtensions
{
    public static Point TopLeft(this Rectangle rect) => new Point(rect.Left, rect.Top);

    public static Point BottomLeft(this Rectangle rect) => new Point(rect.Left, rect.Bottom);

    public static Point BottomRight(this Rectangle rect) => new Point(rect.Right, rect.Bottom);

    public static Point Center(this Rectangle rect) => new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

    public static Point CenterPt(this Rectangle rect) => rect.Center();

    public static Point TopRight(this Rectangle rect) => new Point(rect.Right, rect.Top);

    public static Point TopMiddle(this Rectangle rect) => new Point(rect.Left + rect.Width / 2, rect.Top);

    public static Point LeftMiddle(this Rectangle rect) => new Point(rect.Left, rect.Top + rect.Height / 2);

    /// <summary>
    /// The rectangle without its top pixels: the top edge moves down, the bottom stays.
    /// </summary>
    public static Rectangle TrimTop(this Rectangle rect, int pixels) => new Rectangle(rect.Left, rect.Top + pixels, rect.Width, rect.Height - pixels);

    /// <summary>
    /// The rectangle without its bottom pixels: the bottom edge moves up, the top stays.
    /// </summary>
    public static Rectangle TrimBottom(this Rectangle rect, int pixels) => new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - pixels);
}
