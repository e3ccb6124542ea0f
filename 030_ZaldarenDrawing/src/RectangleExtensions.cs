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
}
