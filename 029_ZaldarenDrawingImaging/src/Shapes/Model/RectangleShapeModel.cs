using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// A rectangle, possibly turned about its centre.
/// </summary>
public class RectangleShapeModel : ShapeBase
{
    private const float Tolerance = 0.01f;

    public RectangleF Location { get; }

    public RectangleF RotatedLocation { get; }

    public float Rotation { get; }

    public RectangleShapeModel(RectangleF location, RectangleF rotatedLocation, float rotation = 0)
    {
        Location = location;
        RotatedLocation = rotatedLocation;
        Rotation = rotation;
    }

    public RectangleShapeModel(ShapeMetrics metrics)
        : this(metrics.Location, metrics.RotatedLocation, metrics.Rotation)
    {
    }

    /// <summary>
    /// A path of straight segments only, through four corners (a closing point that repeats the
    /// first is ignored) that make a rectangle.
    /// </summary>
    public static bool IsRectangle(GraphicsPath path)
    {
        if (path.PointCount == 0 || path.PathTypes.Any(t => (t & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Bezier))
        {
            return false;
        }

        return IsRectangle(Corners(path));
    }

    /// <summary>
    /// Four corners in path order whose diagonals have the same length and the same midpoint.
    /// </summary>
    public static bool IsRectangle(IList<PointF> points)
    {
        if (points.Count != 4)
        {
            return false;
        }

        var d1 = Distance(points[0], points[2]);
        var d2 = Distance(points[1], points[3]);
        var m1 = Middle(points[0], points[2]);
        var m2 = Middle(points[1], points[3]);
        return d1 > Tolerance
            && Math.Abs(d1 - d2) <= Tolerance * Math.Max(1, d1)
            && Distance(m1, m2) <= Tolerance * Math.Max(1, d1);
    }

    public static ShapeMetrics GetRotationAndLocation(GraphicsPath path)
    {
        return GetRotationAndLocation(Corners(path).ToArray());
    }

    /// <summary>
    /// Width runs along the first edge, height along the second; the turn is the first edge's
    /// direction.
    /// </summary>
    public static ShapeMetrics GetRotationAndLocation(PointF[] corners)
    {
        var width = Distance(corners[0], corners[1]);
        var height = Distance(corners[1], corners[2]);
        var centre = Middle(corners[0], corners[2]);
        var rotation = (float)(Math.Atan2(corners[1].Y - corners[0].Y, corners[1].X - corners[0].X) * 180 / Math.PI);
        if (rotation < 0)
        {
            rotation += 360;
        }

        if (Math.Abs(rotation - 360) <= Tolerance)
        {
            rotation = 0;
        }

        var left = corners.Min(p => p.X);
        var top = corners.Min(p => p.Y);
        return new ShapeMetrics
        {
            Location = new RectangleF(centre.X - width / 2, centre.Y - height / 2, width, height),
            RotatedLocation = RectangleF.FromLTRB(left, top, corners.Max(p => p.X), corners.Max(p => p.Y)),
            Rotation = rotation,
        };
    }

    private static List<PointF> Corners(GraphicsPath path)
    {
        var points = path.PathPoints.ToList();
        if (points.Count > 1 && Distance(points[0], points[points.Count - 1]) <= Tolerance)
        {
            points.RemoveAt(points.Count - 1);
        }

        return points;
    }

    private static float Distance(PointF a, PointF b) => (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

    private static PointF Middle(PointF a, PointF b) => new((a.X + b.X) / 2, (a.Y + b.Y) / 2);
}
