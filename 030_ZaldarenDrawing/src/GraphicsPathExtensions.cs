using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing;

/// <summary>
/// In-place changes of a <see cref="GraphicsPath"/>.
/// </summary>
public static class GraphicsPathExtensions
{
    /// <summary>
    /// Scales the path about its bounds so that they grow by <paramref name="x"/> on the left and right and
    /// by <paramref name="y"/> at the top and bottom (negative values shrink it), as <see cref="RectangleF.Inflate(float, float)"/>
    /// does for a rectangle.
    /// </summary>
    public static void Inflate(this GraphicsPath path, float x, float y)
    {
        RectangleF bounds = path.GetBounds();
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }

        float scaleX = (bounds.Width + 2 * x) / bounds.Width;
        float scaleY = (bounds.Height + 2 * y) / bounds.Height;
        using var matrix = new Matrix();
        matrix.Translate(bounds.Left - x, bounds.Top - y);
        matrix.Scale(scaleX, scaleY);
        matrix.Translate(-bounds.Left, -bounds.Top);
        path.Transform(matrix);
    }

    /// <summary>
    /// Maps the path from <paramref name="srcRect"/> onto the parallelogram whose upper-left, upper-right and
    /// lower-left corners are <paramref name="destPoints"/> (the three-point form of <see cref="GraphicsPath.Warp(PointF[], RectangleF)"/>).
    /// </summary>
    public static void WarpPath(this GraphicsPath path, PointF[] destPoints, RectangleF srcRect)
    {
        using var matrix = new Matrix(srcRect, destPoints);
        path.Transform(matrix);
    }

    /// <summary>
    /// Whether the two paths have the same points, in the same order, with the same point types.
    /// </summary>
    public static bool IsEqual(this GraphicsPath path, GraphicsPath other)
    {
        if (path.PointCount != other.PointCount)
            return false;
        if (path.PointCount == 0)
            return true;

        var points = path.PathPoints;
        var otherPoints = other.PathPoints;
        var types = path.PathTypes;
        var otherTypes = other.PathTypes;
        for (var i = 0; i < points.Length; i++)
        {
            if (points[i] != otherPoints[i] || types[i] != otherTypes[i])
                return false;
        }

        return true;
    }
}
