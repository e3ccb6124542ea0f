/*
 * Draws a "no" sign for the "noSymbol" element: an outer ellipse with two inner elliptical
 * segments cut away, leaving a ring and a slanted bar. The segments are bounded by two lines
 * parallel to the inner box's top-left to bottom-right diagonal. A radius handle sets the ring
 * thickness, 0.1875 of the bounds by default and at most 0.5. AddToPath intersects those lines
 * with the inner ellipse and turns the crossings into arc angles.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class NoSymbolShapeRenderer : RadiusDrawingShapeRenderer
{
    public const string LocalName = "noSymbol";
    protected override XName XName => LocalName;

    public NoSymbolShapeRenderer(IShape shape) : base(shape)
    {
    }

    public NoSymbolShapeRenderer(NoSymbolShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public NoSymbolShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private NoSymbolShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected override float DefaultRadius => 0.1875f;

    public override float GetMaximumRelativeRadius(RectangleF bounds)
    {
        return 0.5f;
    }

    protected override PointF GetRadiusCore(RectangleF bounds)
    {
        var r = bounds;

        // The handle sits radius pixels in from the left edge, halfway down, on the inner rim of
        // the ring.
        return new PointF(r.Left + GetRadiusInPixels(r), r.Top + r.Height / 2f);
    }

    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        float newDimension = relativeDimension;

        // A negative width, as in horizontally flipped bounds, negates the relative dimension.
        if (bounds.Width < 0)
        {
            newDimension *= -1;
        }

        return newDimension;
    }

    /// <summary>
    /// Converts a parametric angle, such as acos of an x offset over the half width, into the angle
    /// from the centre that AddArc expects. For example, 45 degrees in an ellipse half as tall as
    /// wide gives about 26.57 degrees. Results lie between -180 and 180.
    /// </summary>
    private static float GetEllipticalAngle(RectangleF ellipseRectangle, float sourceAngleDegrees)
    {
        float angle = sourceAngleDegrees.Degree2Radian();
        return ((float)Math
            .Atan2(
                Math.Sin(angle) * ellipseRectangle.Height / ellipseRectangle.Width,
                Math.Cos(angle))).Radian2Degree();
    }

    /// <summary>
    /// Returns the two points width/2 either side of the centre, perpendicular to the
    /// top-left-to-centre diagonal. For r at the origin, 100 by 100, with width 20, they are about
    /// (57.07, 42.93) and (42.93, 57.07).
    /// </summary>
    private static PointF[] GetPointsOffsetFromCenter(RectangleF r, float width)
    {
        var p1 = new PointF(r.Left, r.Top);
        var center = new PointF(r.Left + r.Width / 2, r.Top + r.Height / 2);
        float dirX = center.X - p1.X;
        float dirY = center.Y - p1.Y;
        float length = (float)Math.Sqrt(dirX * dirX + dirY * dirY);
        dirX /= length;
        dirY /= length;

        var p4 = new PointF(center.X + width / 2 * dirY, center.Y - width / 2 * dirX);
        var p5 = new PointF(center.X - width / 2 * dirY, center.Y + width / 2 * dirX);

        return [p4, p5];
    }

    private static PointF InterpolateBetweenPoints(PointF start, PointF end, float amount)
    {
        float diffX = end.X - start.X;
        float diffY = end.Y - start.Y;

        return new PointF(start.X + amount * diffX, start.Y + amount * diffY);
    }

    /// <summary>
    /// Substituting p1 + t(p2 - p1) into the ellipse equation gives a t^2 + 2b t + c2 = 0, with
    /// quarter discriminant b^2 - a c2. Only roots with t in [0, 1] yield points, and tOne, the one
    /// nearer p1, comes first.
    /// </summary>
    private PointF[] GetPointsOfIntersection(
        PointF ellipseCenter,
        float rX,
        float rY,
        PointF pointOne,
        PointF pointTwo)
    {
        var c = ellipseCenter;
        var p1 = pointOne;
        var p2 = pointTwo;

        var d = new PointF(p2.X - p1.X, p2.Y - p1.Y);
        var diff = new PointF(p1.X - c.X, p1.Y - c.Y);
        var quotientOne = new PointF(d.X / (rX * rX), d.Y / (rY * rY));
        var quotientTwo = new PointF(diff.X / (rX * rX), diff.Y / (rY * rY));

        float a = d.X * quotientOne.X + d.Y * quotientOne.Y;
        float b = d.X * quotientTwo.X + d.Y * quotientTwo.Y;
        double c2 = diff.X * quotientTwo.X + diff.Y * quotientTwo.Y - 1;
        double discriminant = b * b - a * c2;

        //no intersections
        if (discriminant < 0)
        {
            return [];
        }

        //one intersection
        if (discriminant == 0)
        {
            float t = -b / a;

            return 0 <= t && t <= 1
                ? [InterpolateBetweenPoints(p1, p2, t)]
                : [];
        }

        //two intersections
        double temp = Math.Sqrt(discriminant);
        double tOne = (-b - temp) / a;
        double tTwo = (-b + temp) / a;

        switch (tOne)
        {
            //no intersection on the line:
            case < 0 or > 1:
            {
                if (tTwo is < 0 or > 1)
                {
                    return tOne < 0 && tTwo < 0 || tOne > 1
                        ? []
                        : [];
                }

                break;
            }
        }


        var result = new List<PointF>();

        if (0 <= tOne && tOne <= 1)
        {
            result.Add(InterpolateBetweenPoints(p1, p2, (float)tOne));
        }

        if (0 <= tTwo && tTwo <= 1)
        {
            result.Add(InterpolateBetweenPoints(p1, p2, (float)tTwo));
        }

        return result.ToArray();
    }


    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var r = bounds.NormalizeRectangle();

        path.AddEllipse(r);

        float radius = GetRadiusInPixels(r);

        var inner = r;
        // Shrinking r by radius on every side makes the ring exactly radius pixels thick; the
        // zero-size check below also keeps GetPointsOffsetFromCenter from dividing by a zero
        // length.
        inner.Inflate(-radius, -radius);

        if (inner.Width != 0 && inner.Height != 0)
        {
            var points = GetPointsOffsetFromCenter(inner, radius);

            var c = new PointF(r.Left + r.Width / 2, r.Top + r.Height / 2);
            float rX = inner.Width / 2;
            float rY = inner.Height / 2;
            var centerStick = points[0];
            var topStick = points[1];
            // Each line passes through its point with inner.Width/inner.Height of x per unit of y,
            // and is extended to r.Top and r.Bottom so that it spans the ellipse.
            var topRectStick = new PointF(inner.Width / inner.Height * (r.Top - centerStick.Y) + centerStick.X, r.Top);
            var bottomRectStick =
                new PointF(inner.Width / inner.Height * (r.Bottom - centerStick.Y) + centerStick.X, r.Bottom);
            var topEllipseStick = new PointF(inner.Width / inner.Height * (r.Top - topStick.Y) + topStick.X, r.Top);
            var bottomEllipseStick =
                new PointF(inner.Width / inner.Height * (r.Bottom - topStick.Y) + topStick.X, r.Bottom);
            // The segments run bottom to top, so index 0 of each result is the lower crossing and
            // index 1 is the upper one.
            var centerIntersects = GetPointsOfIntersection(c, rX, rY, bottomRectStick, topRectStick);
            var topIntersects = GetPointsOfIntersection(c, rX, rY, bottomEllipseStick, topEllipseStick);


            // The cut-outs are added only when both lines cross the inner ellipse twice; otherwise
            // only the outer ellipse remains.
            if (centerIntersects.Length == 2 && topIntersects.Length == 2)
            {
                using var pArea = new GraphicsPath();
                // The upper crossing takes 360 minus acos and the lower one 360 plus acos, so
                // after conversion the arc runs from the upper crossing through the rightmost
                // point to the lower crossing. CloseFigure then adds the chord.
                float angleTopCenter = ((float)Math.Acos((centerIntersects[1].X - c.X) / rX)).Radian2Degree();
                angleTopCenter = 360f - angleTopCenter;
                float angleBottomCenter = ((float)Math.Acos((centerIntersects[0].X - c.X) / rX)).Radian2Degree();
                angleBottomCenter = 360f + angleBottomCenter;
                float anglePre = GetEllipticalAngle(inner, angleTopCenter);
                float anglePost = GetEllipticalAngle(inner, angleBottomCenter) - anglePre;
                pArea.AddArc(inner.Left, inner.Top, inner.Width, inner.Height, anglePre, anglePost);
                pArea.CloseFigure();

                float topAngleBottom = ((float)Math.Acos((topIntersects[0].X - c.X) / rX)).Radian2Degree();
                float topAngleTop = ((float)Math.Acos((topIntersects[1].X - c.X) / rX)).Radian2Degree();
                topAngleTop = 360f - topAngleTop;
                float topAnglePre = GetEllipticalAngle(inner, topAngleTop);
                float topAnglePost = GetEllipticalAngle(inner, topAngleBottom);
                float topAngleSweep = 360 + topAnglePost - topAnglePre;
                pArea.AddArc(inner.Left, inner.Top, inner.Width, inner.Height, topAnglePre, topAngleSweep);
                pArea.CloseFigure();

                // Reversing makes the segments run against the outer ellipse, so they cut holes
                // beside the bar. Passing false keeps them as separate figures.
                pArea.Reverse();

                path.AddPath(pArea, false);
            }
        }

        // When the bounds were flipped, the path built in the normalized rectangle is warped onto
        // the original corners, which mirrors it.
        if (!bounds.Equals(r))
        {
            path.WarpPath(
            [
                new PointF(bounds.Left, bounds.Top),
                new PointF(bounds.Right, bounds.Top),
                new PointF(bounds.Left, bounds.Bottom)
            ], r);
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        var r = e.Bounds;
        // The bounds shrink by one pixel each way, so 100 by 100 becomes 99 by 99, and are written
        // back so every step below uses the smaller box.
        r.Width -= 1;
        r.Height -= 1;
        e.Bounds = r;
        AddToPath(path, e.Bounds);

        var pr = e.Bounds.NormalizeRectangle();
        FillAndOutlinePath(e, path, pr);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }
}
