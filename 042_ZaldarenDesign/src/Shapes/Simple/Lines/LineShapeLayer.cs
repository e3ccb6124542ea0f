/*
 * Handles a straight line drawn from the top-left to the bottom-right corner of its bounds, so the
 * signs of width and height carry its direction. Resizing moves one end at a time through AdjustLT
 * and AdjustRB without clamping. AdjustAspectRatio places the dragged end at the chosen angle and
 * radius around the other end instead of keeping a ratio. Painting builds the same two-point
 * diagonal used for vector export, draws it with the shape's appearance, then hands it to
 * TransformPath and SetPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;

namespace Zaldaren.Design.Shapes.Simple.Lines;

public class LineShapeLayer(Layers layers, IShape shape) : LineBaseShapeLayer(layers, shape)
{
    /// <summary>
    /// Only the dragged edge moves and minsize and maxsize are ignored, so a line can shrink to
    /// zero length or pass its other end.
    /// </summary>
    protected override void AdjustLT(ref float l, ref float r, float delta, float minsize, float maxsize)
    {
        l += delta;
    }

    protected override void AdjustRB(ref float l, ref float r, float delta, float minsize, float maxsize)
    {
        r += delta;
    }

    private static float GetAngleFromPoint(PointF p1, PointF p2)
    {
        var da = p2.Y - p1.Y;
        var db = p2.X - p1.X;

        // Atan2 of dy over dx in screen coordinates, where y grows downward; for example, from
        // (0,0) to (10,10) gives 45 degrees.
        return ImagingHelper.Radian2Degree((float) Math.Atan2(da, db));
    }

    protected override void AdjustAspectRatio(
        ref float l,
        ref float t,
        ref float r,
        ref float b,
        DragEdge dragEdge,
        float? fixedWidth,
        float? fixedHeight)
    {
        // For an existing line the direction comes from its position before the drag (OldLocation)
        // and only the length follows the pointer; a new line instead snaps to a multiple of 45
        // degrees.
        if (!New)
        {
            var bounds = OldLocation;

            // We need to determine if we are dragging from the starting point
            // or from the end point
            var p1 = bounds.Location;
            var p2 = new PointF(bounds.Right, bounds.Bottom);

            // Angle from the fixed start to the dragged end; when the start handle is dragged, it
            // is recomputed from the fixed end toward the new start.
            var angle1 = GetAngleFromPoint(p1, new PointF(r, b));

            if (dragEdge == DragEdge.SizeTL)
            {
                p1 = new PointF(bounds.Right, bounds.Bottom);
                p2 = bounds.Location;

                angle1 = GetAngleFromPoint(p1, new PointF(l, t));
            }

            var angle2 = GetAngleFromPoint(p1, p2);

            // The original line's angle is used to determine the new angle.
            // If while dragging, the new angle to the original angle is greater than 90 degrees,
            // the line points the other way, so 180 degrees are added.

            var angleDiff = Math.Abs(angle1.NormalizeAngle() - angle2.NormalizeAngle());
            // Uses the smaller of the two ways round the circle. For example, original 30 and
            // dragged 250 differ by 220, whose smaller form 140 exceeds 90, so the line flips to
            // 210.
            if (Math.Min(angleDiff, 360f - angleDiff) > 90)
            {
                angle2 += 180f;
            }

            angle2 = angle2.NormalizeAngle();

            var width = r - l;
            var height = b - t;

            // The radius is the larger of the dragged width and height, not the Euclidean length;
            // for example, width 30 and height -40 give 40.
            var distance = Math.Max(Math.Abs(width), Math.Abs(height));

            // A square centered on the fixed end with half-side distance, passed with the angle to
            // ImagingHelper.PointFromEllipse to place the dragged end.
            var rect = new RectangleF(
                p1.X - distance,
                p1.Y - distance,
                distance * 2,
                distance * 2);

            var newPoint = ImagingHelper.PointFromEllipse(rect, angle2);

            if (dragEdge == DragEdge.SizeBR)
            {
                r = newPoint.X;
                b = newPoint.Y;
            }
            else
            {
                l = newPoint.X;
                t = newPoint.Y;
            }
        }
        else
        {
            // The new point is written back to the dragged end, so the opposite end stays fixed
            // whichever handle is being dragged.
            var p1 = new PointF(l, t);
            var p2 = new PointF(r, b);

            if (dragEdge == DragEdge.SizeTL)
            {
                p1 = new PointF(r, b);
                p2 = new PointF(l, t);
            }

            var angle = GetAngleFromPoint(p1, p2);

            angle = angle.NormalizeAngle();
            // 0 - 45 - 90 - 135 - 180 - 225 - 270 315 - 360
            if (angle < 22.5f)
            {
                angle = 0;
            }
            else if (angle < 67.5)
            {
                angle = 45;
            }
            else if (angle < 112.5)
            {
                angle = 90;
            }
            else if (angle < 157.5)
            {
                angle = 135;
            }
            else if (angle < 202.5)
            {
                angle = 180;
            }
            else if (angle < 247.5)
            {
                angle = 225;
            }
            else if (angle < 292.5)
            {
                angle = 270;
            }
            else if (angle < 337.5)
            {
                angle = 315;
            }
            else
            {
                angle = 0;
            }

            var width = r - l;
            var height = b - t;

            var distance = Math.Max(Math.Abs(width), Math.Abs(height));

            var rect = new RectangleF(
                p1.X - distance,
                p1.Y - distance,
                distance * 2,
                distance * 2);

            var newPoint = ImagingHelper.PointFromEllipse(rect, angle);
            if (dragEdge == DragEdge.SizeTL)
            {
                l = newPoint.X;
                t = newPoint.Y;
            }
            else
            {
                r = newPoint.X;
                b = newPoint.Y;
            }
        }
    }

    /// <summary>
    /// Only the two end corners can be dragged.
    /// </summary>
    protected override Handles GetDragHandles()
    {
        return Handles.CornerTL | Handles.CornerBR;
    }

    protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        // End handles are drawn only while selected, but the rotation dial handle is painted in
        // every case.
        if (Selected)
        {
            var g = e.Graphics;

            var points = new[]
            {
                bounds.Location,
                new PointF(bounds.Right, bounds.Bottom)
            };

            DrawHandle(g, points[0], Handles.Corners);
            DrawHandle(g, points[1], Handles.Corners);
        }

        PaintDialRotationPointHandle(e, bounds, m);
    }

    protected override void AddVectorData(
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide,
        VectorDataArgs e)
    {
        // Same diagonal as the painted path, so exported vector data matches the line on screen.
        e.VectorData.DrawLine(e.Bounds.Location, new PointF(e.Bounds.Right + 0f, e.Bounds.Bottom + 0f));
    }

    protected override
        void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var gp = new GraphicsPath();
        gp.AddLine(e.Bounds.Location, new PointF(e.Bounds.Right + 0f, e.Bounds.Bottom + 0f));

        Shape.Appearance.Paint(e, e.Graphics, e.Bounds, gp, Shape.Rotation);

        // The path is transformed and stored only after Paint has drawn it in bounds coordinates.
        TransformPath(gp, e.Bounds);

        SetPath(gp);
    }

    protected override Handles DefaultSizeHandles => Handles.Corners | Handles.Rotation;
}
