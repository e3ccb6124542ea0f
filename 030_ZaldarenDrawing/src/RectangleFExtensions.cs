/*
 * Extension helpers for RectangleF geometry: named edge and corner points, edge trimming,
 * centering one rectangle inside another, rounded-outline paths, fitting and clamping, DPI
 * conversion, unions, and mapping through Matrix transforms. Because RectangleF is a struct passed
 * by value, every method returns a new value and leaves the caller's rectangle unchanged. Several
 * methods build on others: RelativeCenter chains the two single-axis centering methods, ScaleToFit
 * hands sizing to SizeF.ScaleToFit, and Transform and Rotate use the corner helpers. Methods that
 * take a Matrix only read it, and Rotate creates and disposes its own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Zaldaren.Drawing;

public static class RectangleFExtensions
{
    /// <summary>
    /// The middle points add half the width or height to Left or Top, so a 10x20 rectangle at (0,0)
    /// gives Center (5,10). With a negative Width or Height the point still lies halfway between
    /// the edges.
    /// </summary>
    public static PointF TopLeft(this RectangleF rect) { return new PointF(rect.Left, rect.Top); }
    public static PointF TopRight(this RectangleF rect) { return new PointF(rect.Right, rect.Top); }
    public static PointF BottomLeft(this RectangleF rect) { return new PointF(rect.Left, rect.Bottom); }
    public static PointF BottomRight(this RectangleF rect) { return new PointF(rect.Right, rect.Bottom); }
    public static PointF LeftMiddle(this RectangleF rect) { return new PointF(rect.Left, rect.Top + rect.Height / 2f); }
    public static PointF RightMiddle(this RectangleF rect) { return new PointF(rect.Right, rect.Top + rect.Height / 2f); }
    public static PointF TopMiddle(this RectangleF rect) { return new PointF(rect.Left + rect.Width / 2f, rect.Top); }
    public static PointF BottomMiddle(this RectangleF rect) { return new PointF(rect.Left + rect.Width / 2f, rect.Bottom); }
    public static PointF Center(this RectangleF rect) { return new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f); }

    /// <summary>
    /// Moves the left edge right by pixels and shrinks Width by the same amount, so the right edge
    /// stays put. There is no clamping: trimming 30 from a width of 20 gives a width of -10.
    /// </summary>
    public static RectangleF TrimLeft(this RectangleF rect, int pixels)
    {
        return new RectangleF(
             rect.Left + pixels,
             rect.Top,
             rect.Width - pixels,
             rect.Height);
    }

    /// <summary>
    /// Keeps Left fixed and only reduces Width, so the right edge moves in by pixels.
    /// </summary>
    public static RectangleF TrimRight(this RectangleF rect, int pixels)
    {
        return new RectangleF(
             rect.Left,
             rect.Top,
             rect.Width - pixels,
             rect.Height);
    }

    /// <summary>
    /// Moves the top edge down and shrinks Height, so Bottom stays where it was.
    /// </summary>
    public static RectangleF TrimTop(this RectangleF rect, int pixels)
    {
        return new RectangleF(
             rect.Left,
             rect.Top + pixels,
             rect.Width,
             rect.Height - pixels);
    }

    /// <summary>
    /// Keeps Top fixed and reduces Height, which pulls the bottom edge up.
    /// </summary>
    public static RectangleF TrimBottom(this RectangleF rect, int pixels)
    {
        return new RectangleF(
             rect.Left,
             rect.Top,
             rect.Width,
             rect.Height - pixels);
    }

    /// <summary>
    /// Returns r moved vertically so that its middle lines up with rect's middle; r's X and size
    /// are kept. Example: rect Y=10 and Height=100 with r Height=20 give y = 10 + (50 - 10) = 50.
    /// If r is taller than rect, y falls above rect.Y.
    /// </summary>
    public static RectangleF RelativeCenterVertically(this RectangleF rect, RectangleF r)
    {
        float rectHalfHeight = rect.Height / 2;
        float rHalfHeight = r.Height / 2;
        float y = rect.Y + (rectHalfHeight - rHalfHeight);
        return new RectangleF(r.X, y, r.Width, r.Height);
    }

    /// <summary>
    /// Horizontal counterpart of the method above: keeps r.Y and the size, and sets X so that both
    /// horizontal midpoints match.
    /// </summary>
    public static RectangleF RelativeCenterHorizontally(this RectangleF rect, RectangleF r)
    {
        float rectHalfWidth = rect.Width / 2;
        float rHalfWidth = r.Width / 2;
        float x = rect.X + (rectHalfWidth - rHalfWidth);
        return new RectangleF(x, r.Y, r.Width, r.Height);
    }

    /// <summary>
    /// Applies both single-axis centerings in turn; each changes only one coordinate, so their
    /// order does not affect the result.
    /// </summary>
    public static RectangleF RelativeCenter(this RectangleF rect, RectangleF r)
    {
        r = rect.RelativeCenterHorizontally(r);
        r = rect.RelativeCenterVertically(r);
        return r;
    }

    /// <summary>
    /// Builds a closed GraphicsPath that the caller owns and must dispose. A radius near zero gives
    /// a plain rectangle. A radius of at least half the shorter side gives a stadium or a circle.
    /// Any other radius gives four quarter arcs at the corners.
    /// </summary>
    public static GraphicsPath CreateRoundedRectanglePath(this RectangleF rectangle, float radius)
    {
        var roundedRect = new GraphicsPath();

        // The test uses the absolute value, so a tiny negative radius also produces the plain
        // rectangle.
        if (Math.Abs(radius) < float.Epsilon)
        {
            roundedRect.AddRectangle(rectangle);
            return roundedRect;
        }

        // If the corner radius is equal to or larger than 
        // half of the smallest side, create a semicircle or 
        // circle if height equal to width
        if (radius >= Math.Min(rectangle.Width, rectangle.Height) / 2.0)
        {
            // Example: a 100x40 rectangle with radius 30 meets 30 >= 20, so two 40-unit half
            // circles sit at the ends, the second one placed at x = Right - 40.
            if (rectangle.Width > rectangle.Height)
            {
                // Semicircle on left and right sides
                float diameter = rectangle.Height;
                var sizeF = new SizeF(diameter, diameter);
                var arc = new RectangleF(rectangle.Location, sizeF);
                // GDI+ measures arc angles in degrees clockwise from the positive x axis, with y
                // pointing down, so a sweep from 90 through 270 draws the left half.
                roundedRect.AddArc(arc, 90, 180);
                arc.X = rectangle.Right - diameter;
                // A sweep starting at 270 draws the right half. GraphicsPath joins the end of one
                // arc to the start of the next with a straight line, which forms the flat top and
                // bottom.
                roundedRect.AddArc(arc, 270, 180);
            }
            else if (rectangle.Width < rectangle.Height)
            {
                // Semicircle on top and bottom
                float diameter = rectangle.Width;
                var sizeF = new SizeF(diameter, diameter);
                var arc = new RectangleF(rectangle.Location, sizeF);
                // The top half sweeps 180 to 360 and the bottom half sweeps 0 to 180; the joining
                // lines form the straight sides.
                roundedRect.AddArc(arc, 180, 180);
                arc.Y = rectangle.Bottom - diameter;
                roundedRect.AddArc(arc, 0, 180);
            }
            else
            {
                // Circle
                roundedRect.AddEllipse(rectangle);
            }
        }
        else
        {
            if (rectangle.Left == -8 && rectangle.Top == -8)
            {
                rectangle.Offset(-1, -1);
            }

            // Normal rounded rectangle with corners
            float diameter = Math.Max(radius, 1) * 2;
            // The corner arc boxes are 2*radius square, and a radius below 1 is raised to 1, so a
            // negative radius ends up with diameter 2. r and b place the right and bottom boxes
            // flush with those edges. Example: Left=0, Width=50 and radius 5 give diameter 10 and
            // r = 40.
            float l = rectangle.Left;
            float r = rectangle.Left + (rectangle.Width - diameter);
            float t = rectangle.Top;
            float b = rectangle.Top + (rectangle.Height - diameter);
            // Top Right
            roundedRect.AddArc(r, t, diameter, diameter, 270, 90);
            // Bottom Right
            roundedRect.AddArc(r, b, diameter, diameter, 360, 90);
            // Bottom Left
            roundedRect.AddArc(l, b, diameter, diameter, 90, 90);
            // Top Left
            roundedRect.AddArc(l, t, diameter, diameter, 180, 90);
        }
        // In the four-corner case the arcs run top-right, bottom-right, bottom-left, top-left.
        // Closing the figure adds the final line from the top-left arc back to the top-right one,
        // which is the top edge.
        roundedRect.CloseAllFigures();
        return roundedRect;
    }

    /// <summary>
    /// Right and Bottom are checked as well because they are derived, so a finite X with a NaN
    /// Width is also reported.
    /// </summary>
    public static bool IsNan(this RectangleF rect)
    {
        return float.IsNaN(rect.Left) || float.IsNaN(rect.Top) || float.IsNaN(rect.Right) || float.IsNaN(rect.Bottom);
    }

    public static bool IsInfinity(this RectangleF rect)
    {
        return float.IsInfinity(rect.Left) || float.IsInfinity(rect.Top) || float.IsInfinity(rect.Right) || float.IsInfinity(rect.Bottom);
    }

    /// <summary>
    /// Shifts tofit so it lies inside bounds but never resizes it. Right and bottom overflow are
    /// corrected first and left and top afterwards, so a tofit larger than bounds ends up aligned
    /// to bounds' left and top. Example: bounds 0..100 and tofit X=90, Width=150: X becomes 90-140
    /// = -50, then 0, leaving Right at 150.
    /// </summary>
    public static RectangleF BringWithinBounds(this RectangleF bounds, RectangleF tofit)
    {
        if (bounds.Contains(tofit))
        {
            return tofit;
        }

        if (tofit.Right > bounds.Right)
        {
            tofit.X -= (tofit.Right - bounds.Right);
        }

        if (tofit.Bottom > bounds.Bottom)
        {
            tofit.Y -= (tofit.Bottom - bounds.Bottom);
        }

        if (tofit.Left < bounds.Left)
        {
            tofit.X += (bounds.Left - tofit.Left);
        }

        if (tofit.Top < bounds.Top)
        {
            tofit.Y += (bounds.Top - tofit.Top);
        }

        return tofit;
    }

    /// <summary>
    /// Scales source's size to fit target while keeping its aspect ratio, then centers it in
    /// target. Example: source 200x100 and target 100x100 at (10,10) give size 100x50 and offset
    /// (0,25), so the result is (10,35,100,50).
    /// </summary>
    public static RectangleF ScaleToFit(this RectangleF source, RectangleF target)
    {
        var size = source.Size.ScaleToFit(target.Size);

        var location = new PointF(
            Math.Abs(size.Width - target.Width) / 2,
            Math.Abs(size.Height - target.Height) / 2);

        location.X += target.Location.X;
        location.Y += target.Location.Y;

        return new RectangleF(location, size);
    }

    /// <summary>
    /// Converts 3 corners of a rectangle to 3 points (<paramref name="source"/>.Left, <paramref name="source"/>.Top), (<paramref name="source"/>.Right, <paramref name="source"/>.Top), (<paramref name="source"/>.Left, <paramref name="source"/>.Bottom)
    /// </summary>
    public static PointF[] ToPoints(this RectangleF source)
    {
        // The three points come in the upper-left, upper-right, lower-left order that
        // Graphics.DrawImage expects for a destination parallelogram.
        return new[]
        {
                new PointF(source.Left, source.Top),
                new PointF(source.Right, source.Top),
                new PointF(source.Left, source.Bottom)
            };
    }

    /// <summary>
    /// Multiplies position and size by the ScreenDpi factors. From96DpiScreenBounds divides by the
    /// same factors, so the two undo each other as long as the factors are unchanged.
    /// </summary>
    public static RectangleF To96DpiScreenBounds(this RectangleF currentDpiBounds)
    {
        float x = ScreenDpi.GetDpiXScaleFactor();
        float y = ScreenDpi.GetDpiYScaleFactor();
        return new RectangleF(
               currentDpiBounds.X * x,
               currentDpiBounds.Y * y,
               currentDpiBounds.Width * x,
               currentDpiBounds.Height * y);
    }

    public static RectangleF From96DpiScreenBounds(this RectangleF current96DpiBounds)
    {
        float x = ScreenDpi.GetDpiXScaleFactor();
        float y = ScreenDpi.GetDpiYScaleFactor();
        return new RectangleF(
            current96DpiBounds.X / x,
            current96DpiBounds.Y / y,
            current96DpiBounds.Width / x,
            current96DpiBounds.Height / y);
    }

    /// <summary>
    /// A zero-size rectangle at the point lets RectangleF.Union grow rect just enough to include
    /// that point.
    /// </summary>
    public static RectangleF Union(this RectangleF rect, PointF point)
    {
        return Union(rect, new RectangleF(point, new SizeF(0, 0)));
    }

    public static RectangleF Union(this RectangleF rect, RectangleF other)
    {
        return RectangleF.Union(rect, other);
    }

    /// <summary>
    /// Returns the minimal bounding rectangle around the set of points.
    /// </summary>
    /// <param name="points">The points to bound</param>
    public static RectangleF GetBounds(this PointF[] points)
    {
        // The array must hold at least one point. The first point seeds a zero-size rectangle, and
        // each Union widens it. Example: (1,5) and (4,2) give (1,2,3,3).
        var rect = new RectangleF(points[0], new SizeF(0, 0));
        return points.Aggregate(rect, (f, pointF) => f.Union(pointF));
    }

    /// <summary>
    /// Maps only the top-left and bottom-right corners. For scaling and translation the result
    /// matches the mapped rectangle, but with rotation or shear it does not, whereas
    /// TransformBoundingBox maps all four corners. A mirroring matrix yields a negative Width or
    /// Height, which IsFlippedHorizontally and IsFlippedVertically detect.
    /// </summary>
    public static RectangleF Transform(this RectangleF original, Matrix transform)
    {
        var points = new[] { original.TopLeft(), original.BottomRight() };
        transform.TransformPoints(points);
        return new RectangleF(
            points[0].X,
            points[0].Y,
            points[1].X - points[0].X,
            points[1].Y - points[0].Y);
    }

    public static bool IsFlippedHorizontally(this RectangleF rect)
    {
        return rect.Width < 0;
    }

    public static bool IsFlippedVertically(this RectangleF rect)
    {
        return rect.Height < 0;
    }

    /// <summary>
    /// Creates a new rotated rectangle
    /// </summary>
    /// <param name="rect">The rectangle to rotate</param>
    /// <param name="angle">The angle, in degrees, to rotate this rectangle</param>
    /// <param name="center">The point to rotate about</param>
    /// <returns>A new rotated rectangle</returns>
    public static RectangleF Rotate(this RectangleF rect, float angle, PointF center)
    {
        // Transforms all four corners and takes their minimum and maximum, giving the axis-aligned
        // box around the rotated rectangle. For angles that are not multiples of 90 this box is
        // larger, so a 10x10 square turned 45 degrees about its center becomes about 14.14 wide.
        var points = new[] { rect.Location, rect.BottomRight(), rect.TopRight(), rect.BottomLeft() };
        using (var matrix = new Matrix())
        {
            matrix.RotateAt(angle, center);
            matrix.TransformPoints(points);
        }
        return RectangleF.FromLTRB(
            points.Min(pt => pt.X),
            points.Min(pt => pt.Y),
            points.Max(pt => pt.X),
            points.Max(pt => pt.Y));
    }

    /// <summary>
    /// Scales the location as well as the size, which means scaling about the origin: (10,10,20,20)
    /// with scale (2,3) gives (20,30,40,60).
    /// </summary>
    public static RectangleF Scale(this RectangleF rect, PointF scale)
    {
        return new RectangleF(rect.X * scale.X, rect.Y * scale.Y, rect.Width * scale.X, rect.Height * scale.Y);
    }

    /// <summary>
    /// Scales the size of a rectangle
    /// </summary>
    /// <param name="rect">The rectangle to scale</param>
    /// <param name="scalingFactor">The factor by width and height should be multiplied</param>
    public static RectangleF ScaleSize(this RectangleF rect, float scalingFactor)
    {
        // Unlike Scale, this keeps Location, so the rectangle grows or shrinks from its top-left
        // corner.
        var scaledRect = new RectangleF(rect.Location, rect.Size);
        scaledRect.Width *= scalingFactor;
        scaledRect.Height *= scalingFactor;
        return scaledRect;
    }

    public static RectangleF TransformBoundingBox(this RectangleF rect, Matrix matrix)
    {
        // Produces the same kind of min/max box as Rotate, but for a matrix supplied by the
        // caller, which is only read.
        var points = new[] { rect.Location, rect.BottomRight(), rect.TopRight(), rect.BottomLeft() };
        matrix.TransformPoints(points);
        return RectangleF.FromLTRB(points.Min(pt => pt.X), points.Min(pt => pt.Y), points.Max(pt => pt.X), points.Max(pt => pt.Y));
    }

    /// <summary>
    /// Floors Left and Top and ceils Right and Bottom, so the integer rectangle covers the whole
    /// float one: 1.2,1.7 to 3.1,4.0 gives 1,1 to 4,4.
    /// </summary>
    public static Rectangle ToContainedRectangle(this RectangleF rectangle)
    {
        return Rectangle.FromLTRB(
            (int)Math.Floor(rectangle.Left),
            (int)Math.Floor(rectangle.Top),
            (int)Math.Ceiling(rectangle.Right),
            (int)Math.Ceiling(rectangle.Bottom)
            );
    }

    /// <summary>
    /// Same as RectangleF.Contains but inclusive of edges
    /// </summary>
    public static bool ContainsInclusive(this RectangleF rect, PointF point)
    {
        // RectangleF.Contains leaves out points on the right and bottom edges; here a point on any
        // edge counts as inside.
        return (rect.Left <= point.X)
               && (point.X <= rect.Right)
               && (rect.Top <= point.Y)
               && (point.Y <= rect.Bottom);
    }
}
