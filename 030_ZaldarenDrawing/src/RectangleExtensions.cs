using System;
using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// Corner points of a Rectangle, as RectangleFExtensions gives them for RectangleF.
/// </summary>
public static class RectangleExtensions
{
    /// <summary>
    /// r moved so it is centred in rect, keeping its size; each half is rounded on its own, so an
    /// odd difference can leave it one pixel off.
    /// </summary>
    public static Rectangle RelativeCenter(this Rectangle rect, Rectangle r)
    {
        int x = rect.X + ((int)Math.Round(rect.Width / 2f) - (int)Math.Round(r.Width / 2f));
        int y = rect.Y + ((int)Math.Round(rect.Height / 2f) - (int)Math.Round(r.Height / 2f));
        return new Rectangle(x, y, r.Width, r.Height);
    }

    /// <summary>
    /// tofit moved inside bounds as RectangleFExtensions.BringWithinBounds moves a RectangleF.
    /// </summary>
    public static Rectangle BringWithinBounds(this Rectangle bounds, Rectangle tofit)
        => Rectangle.Truncate(((RectangleF)bounds).BringWithinBounds(tofit));

    /// <summary>
    /// source scaled to fit target and centred in it, as RectangleFExtensions.ScaleToFit does for
    /// a RectangleF, then truncated to whole pixels.
    /// </summary>
    public static Rectangle ScaleToFit(this Rectangle source, Rectangle target)
        => Rectangle.Truncate(((RectangleF)source).ScaleToFit(target));

    /// <summary>
    /// Keeps r's X and size and sets its Y so it is centred in rect; each half is rounded on its own.
    /// </summary>
    public static Rectangle RelativeCenterVertically(this Rectangle rect, Rectangle r)
    {
        int y = rect.Y + ((int)Math.Round(rect.Height / 2f) - (int)Math.Round(r.Height / 2f));
        return new Rectangle(r.X, y, r.Width, r.Height);
    }

    public static Point TopLeft(this Rectangle rect) => new Point(rect.Left, rect.Top);

    public static Point BottomLeft(this Rectangle rect) => new Point(rect.Left, rect.Bottom);

    public static Point BottomRight(this Rectangle rect) => new Point(rect.Right, rect.Bottom);

    public static Point Center(this Rectangle rect) => new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

    public static Point CenterPt(this Rectangle rect) => rect.Center();

    public static Point TopRight(this Rectangle rect) => new Point(rect.Right, rect.Top);

    public static Point TopMiddle(this Rectangle rect) => new Point(rect.Left + rect.Width / 2, rect.Top);

    public static Point LeftMiddle(this Rectangle rect) => new Point(rect.Left, rect.Top + rect.Height / 2);

    public static Point RightMiddle(this Rectangle rect) => new Point(rect.Right, rect.Top + rect.Height / 2);

    public static Point BottomMiddle(this Rectangle rect) => new Point(rect.Left + rect.Width / 2, rect.Bottom);

    /// <summary>
    /// The rectangle without its top pixels: the top edge moves down, the bottom stays.
    /// </summary>
    public static Rectangle TrimTop(this Rectangle rect, int pixels) => new Rectangle(rect.Left, rect.Top + pixels, rect.Width, rect.Height - pixels);

    /// <summary>
    /// The rectangle without its bottom pixels: the bottom edge moves up, the top stays.
    /// </summary>
    public static Rectangle TrimBottom(this Rectangle rect, int pixels) => new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - pixels);

    /// <summary>
    /// The rectangle without its left pixels: the left edge moves right, the right stays.
    /// </summary>
    public static Rectangle TrimLeft(this Rectangle rect, int pixels) => new Rectangle(rect.Left + pixels, rect.Top, rect.Width - pixels, rect.Height);

    /// <summary>
    /// The rectangle without its right pixels: the right edge moves left, the left stays.
    /// </summary>
    public static Rectangle TrimRight(this Rectangle rect, int pixels) => new Rectangle(rect.Left, rect.Top, rect.Width - pixels, rect.Height);
}
