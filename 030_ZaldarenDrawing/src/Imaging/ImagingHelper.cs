using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// Geometry and bitmap helpers of the imaging code.
/// </summary>
public static partial class ImagingHelper {
    /// <summary>
    /// The same rectangle with a width and height that are not negative: a rectangle dragged
    /// up or left, or flipped by a transform, starts at its smallest corner.
    /// </summary>
    public static RectangleF NormalizeRectangle(this RectangleF rect) {
        return RectangleF.FromLTRB(
            System.Math.Min(rect.Left, rect.Right),
            System.Math.Min(rect.Top, rect.Bottom),
            System.Math.Max(rect.Left, rect.Right),
            System.Math.Max(rect.Top, rect.Bottom));
    }

    public static Rectangle NormalizeRectangle(this Rectangle rect) {
        return Rectangle.FromLTRB(
            System.Math.Min(rect.Left, rect.Right),
            System.Math.Min(rect.Top, rect.Bottom),
            System.Math.Max(rect.Left, rect.Right),
            System.Math.Max(rect.Top, rect.Bottom));
    }
}
