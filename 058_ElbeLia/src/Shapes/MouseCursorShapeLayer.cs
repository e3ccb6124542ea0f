/*
 * Edits and paints a mouse-cursor shape on a slide. It draws the cursor image at the end position.
 * While the shape is selected, it also draws a motion path (straight or cubic Bezier) from start
 * to end with an arrowhead, or a dotted frame when start and end are close. Hit testing combines
 * the base drag edge with the cursor draw rectangle, a widened Bezier path cached in bezierPath,
 * and the start-position handle. Mouse down and up toggle a start-drag bit in the shared state
 * field, which the drag cursor reads. The bounding and render rectangles are unions of the
 * location, cursor rectangle, handles and the previous slide's cursor placed at this shape's
 * start.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;

namespace ElbeLia.Shapes;

/// <summary>
/// Selection is always allowed, moving depends on the shape's CanMoveMouse, and sizing, rotation
/// and inline editing are refused.
/// </summary>
public sealed class MouseCursorShapeLayer : exShapeLayerBase
{
    public MouseCursorShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    /// <summary>
    /// Every assignment goes to the base first and then marks the shape dirty with MakeDirty(true),
    /// so the shape sees the new location.
    /// </summary>
    public override System.Drawing.RectangleF Location { get => base.Location; 
        set
        {
            base.Location = value;
            Shape.MakeDirty(true);
        }
    }

    /// <summary>
    /// Bit field of drag flags; each STATE_ constant is a distinct power of two, so several can be
    /// held at once.
    /// </summary>
    private int state;
    private const int STATE_DRAGGING_START = 1;
    private const int STATE_DRAGGING_CONTROL1 = 2;
    private const int STATE_DRAGGING_CONTROL2 = 4;

    /// <summary>
    /// True when any bit of flag is set, e.g. state 5 (start and control 2) with flag 4 gives true.
    /// </summary>
    private bool GetMouseState(int flag)
    {
        return (state & flag) != 0;
    }

    /// <summary>
    /// Sets or clears only the bits in flag and keeps the rest, e.g. state 3 with flag 1 and value
    /// false becomes 2.
    /// </summary>
    private void SetMouseState(int flag, bool value)
    {
        state = value ? state | flag : state & ~flag;
    }

    public override bool CanSelect
    {
        get { return true; }
    }

    public override bool CanMove
    {
        get { return Shape.CanMoveMouse; }
    }

    public override bool CanSize
    {
        get { return false; }
    }

    public override bool CanRotate
    {
        get { return false; }
    }

    protected override bool CanInlineEdit
    {
        get { return false; }
    }

    /// <summary>
    /// The getter narrows whatever the base returns, while the setter passes the value through
    /// unchanged, so reading back after setting another mix may give None.
    /// </summary>
    public override Zaldaren.Drawing.Imaging.Handles SizeHandles
    {
        get
        {
            var handles = base.SizeHandles;
            // Only the full resize and the corner handle sets pass through; any other mix is reported as
            // None.
            if (handles != Zaldaren.Drawing.Imaging.Handles.Resize && handles != Zaldaren.Drawing.Imaging.Handles.Corners)
                handles = Zaldaren.Drawing.Imaging.Handles.None;

            return handles;
        }
        set
        {
            base.SizeHandles = value;
        }
    }

    /// <summary>
    /// Typed view of the base shape; the as cast yields null when the underlying shape is not an
    /// IMouseCursorShape, and the members here dereference it without a check.
    /// </summary>
    public new IMouseCursorShape Shape
    {
        get
        {
            return base.Shape as IMouseCursorShape;
        }
    }

    /// <summary>
    /// The flag alone is not enough: start dragging counts only while the shape still permits
    /// moving its start position.
    /// </summary>
    private bool IsDraggingStartLocation
    {
        get { return this.Shape.CanMoveStartPosition && GetMouseState(STATE_DRAGGING_START); }
    }

    private bool IsDraggingBezierControl1
    {
        get { return GetMouseState(STATE_DRAGGING_CONTROL1); }
    }

    private bool IsDraggingBezierControl2
    {
        get { return GetMouseState(STATE_DRAGGING_CONTROL2); }
    }

    /// <summary>
    /// Union of the normalized layer location, the normalized cursor draw rectangle and the start
    /// and end points, grown by 4 on each side (a width of 40 becomes 48); zoomScaleFactor is not
    /// read.
    /// </summary>
    protected override System.Drawing.RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        var rect = ImagingHelper.NormalizeRectangle(base.Location);
        var drawRect = ImagingHelper.NormalizeRectangle(Shape.CursorDrawRect);

        rect = rect.Union(drawRect).Union(Shape.StartPosition).Union(Shape.EndPosition);
        rect.Inflate(4, 4);
        return rect;
    }

    /// <summary>
    /// Extends the base render area so repaints also cover the start handle, both Bezier control
    /// handles and, if the previous slide has a cursor shape, that cursor's rectangle placed at
    /// this shape's start point.
    /// </summary>
    protected override System.Drawing.RectangleF AdjustRenderRectangle(System.Drawing.RectangleF location)
    {
        var rect = base.AdjustRenderRectangle(location);

        rect = System.Drawing.RectangleF.Union(rect, Shape.CursorStartPositionHandleRect);

        rect = System.Drawing.RectangleF.Union(rect, Shape.BezierControlPoint1HandleRect);
        rect = System.Drawing.RectangleF.Union(rect, Shape.BezierControlPoint2HandleRect);

        var prevCursor = GetPreviousSlideMouseCursorImageInfo();

        if (prevCursor != null)
            rect = System.Drawing.RectangleF.Union(rect, GetPreviousSlideMouseCursorRect(prevCursor));

        return rect;
    }

    /// <summary>
    /// A vertex cursor is shown while the start is being dragged or when the hit test reported the
    /// start handle (MouseEdge); other edges use the base cursor.
    /// </summary>
    protected override System.Windows.Forms.Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        if (this.IsDraggingStartLocation || dragEdge == DragEdge.MouseEdge)
            return StandardCursors.Vertex;

        return base.GetDragCursor(dragEdge, e);
    }

    /// <summary>
    /// Only a base result of None or Move is reinterpreted. It is reset to None, becomes Move if
    /// the point is in the cursor draw rectangle or on the widened path, and is then overridden by
    /// MouseEdge for the start handle of a selected layer. Any other base edge passes through
    /// unchanged.
    /// </summary>
    protected override DragEdge GetDragEdge(int x, int y)
    {
        var dragEdge = base.GetDragEdge(x, y);

        if (dragEdge == DragEdge.None || dragEdge == DragEdge.Move)
        {
            var rect = Shape.CursorDrawRect;
            dragEdge = DragEdge.None;

            // An empty draw rectangle skips both the rectangle and the path tests, so in this
            // branch only the start handle can still be hit.
            if (rect != System.Drawing.Rectangle.Empty)
            {
                if (rect.Contains(x, y) || BezierContainsPoint(x, y))
                    dragEdge = DragEdge.Move;
            }

            if (this.Selected)
            {
                // The start handle is not grabbable when the start position is taken from the
                // previous slide or the slide implements IShapeState.
                if (Shape.CursorStartPositionHandleRect.Contains(x, y) && Shape.MouseStartPositionState != MouseStartPositionState.FromPreviousSlide && !(this.Shape.Slide is IShapeState))
                    dragEdge = DragEdge.MouseEdge;
            }
        }
        return dragEdge;
    }

    /// <summary>
    /// Hit-test cache: the widened curve path is kept between calls and rebuilt only when the start
    /// or end point differs from lastStart or lastEnd.
    /// </summary>
    private GraphicsPath bezierPath = null;
    private Point lastStart;
    private Point lastEnd;

    /// <summary>
    /// Builds the path lazily, widening the curve with a 7-pixel pen so points within about 3.5
    /// pixels of the curve count as hits. When start equals end the path stays empty and no point
    /// is visible on it.
    /// </summary>
    private bool BezierContainsPoint(int x, int y)
    {
        if (lastStart != Shape.StartPosition || lastEnd != Shape.EndPosition)
        {
            this.lastStart = Shape.StartPosition;
            this.lastEnd = Shape.EndPosition;

            if (this.bezierPath != null)
            {
                // The old path holds GDI+ resources, so it is disposed before being dropped.
                this.bezierPath.Dispose();
                this.bezierPath = null;
            }
        }

        if (this.bezierPath == null)
        {
            this.bezierPath = new GraphicsPath();
            using (var pen = new Pen(Color.LightGray, 7))
            {
                if (Shape.StartPosition != Shape.EndPosition)
                {
                    this.bezierPath.AddBezier(
                        Shape.StartPosition, Shape.BezierControlPoint1, Shape.BezierControlPoint2,
                        Shape.EndPosition);
                    this.bezierPath.Widen(pen);
                }
            }
        }
        return this.bezierPath.IsVisible(x, y);
    }

    /// <summary>
    /// Any left-button move marks the shape dirty before the base handles the drag, so the shape is
    /// refreshed on each step.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            this.Shape.MakeDirty(true);
        }
        base.OnMouseMove(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // The start-drag flag is set only for a left press inside the start handle; any other
        // press clears it.
        SetMouseState(STATE_DRAGGING_START, e.Button == MouseButtons.Left && Shape.CursorStartPositionHandleRect.Contains(e.Location));
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // Releasing any button clears the flag.
        SetMouseState(STATE_DRAGGING_START, false);
        base.OnMouseUp(e);
    }

    /// <summary>
    /// Both control points share one offset. Each axis of start minus end is scaled by 0.6 and
    /// rounded, and the smaller magnitude is used on both axes, each axis keeping its own sign.
    /// Index 1 shifts the start vertically, index 2 shifts the end horizontally, and any other
    /// index gives Point.Empty. E.g. start (100,50), end (0,0): 60 and 30 give delta 30, so point 1
    /// is (100,20) and point 2 is (30,0).
    /// </summary>
    public Point GetControlPoint(System.Drawing.Point start, System.Drawing.Point end, int index)
    {
        var factor = 0.6f;

        var diffX = start.X - end.X;
        var diffY = start.Y - end.Y;

        var scaledX = (int)System.Math.Round(diffX * factor);
        diffY = (int)System.Math.Round(diffY * factor);

        var deltaX = System.Math.Min(System.Math.Abs(scaledX), System.Math.Abs(diffY));
        var deltaY = deltaX;

        if (scaledX < 0)
            deltaX = -deltaX;
        if (diffY < 0)
            deltaY = -deltaY;


        if (index == 1)
        {
            return new Point(start.X, start.Y - deltaY);
        }
        else if (index == 2)
        {
            return new Point(end.X + deltaX, end.Y);
        }
        return Point.Empty;
    }

    /// <summary>
    /// Draws nothing when the endpoints are within 15 pixels on both axes. Otherwise it draws a
    /// dashed piece of the curve from t=0.5 to 0.6 and a smoothed solid curve from t=0.6 to 1, so
    /// the first half of the path stays blank. An arrowhead is added for long paths.
    /// </summary>
    private void DrawBezier(Graphics g, Pen pen, PointF pt0, PointF pt1, PointF pt2, PointF pt3)
    {
        if ((System.Math.Abs(pt0.X - pt3.X) < 15) && (System.Math.Abs(pt0.Y - pt3.Y) < 15))
        {
            return;
        }

        // The arrowhead test measures from the end to the first control point, not to the start,
        // using the larger axis difference.
        if (GetMovementDelta(pt3, pt1) > 75)
        {
            var t1 = 0.7f;
            var t2 = 0.8f;
            var pt4 = GetPointOnBezierCurve(t1, pt0, pt1, pt2, pt3);
            var pt5 = GetPointOnBezierCurve(t2, pt0, pt1, pt2, pt3);

            var diff = System.Math.Sqrt(System.Math.Pow(pt4.X - pt5.X, 2) + System.Math.Pow(pt4.Y - pt5.Y, 2));

            // Widens the parameter interval by 0.02 on each side until the two samples are at
            // least 22 pixels apart, the length of the arrowhead wings.
            while (diff < 22)
            {
                t1 -= 0.02f;
                t2 += 0.02f;

                pt4 = GetPointOnBezierCurve(t1, pt0, pt1, pt2, pt3);
                pt5 = GetPointOnBezierCurve(t2, pt0, pt1, pt2, pt3);

                diff = System.Math.Sqrt(System.Math.Pow(pt4.X - pt5.X, 2) + System.Math.Pow(pt4.Y - pt5.Y, 2));
            }

            // Degrees of the vector from the tip pt5 back to pt4; the wing points start 22 pixels
            // from the tip and are turned to this angle minus and plus 18, giving a 36-degree
            // arrowhead pointing along the curve.
            var angle = ImagingHelper.Radian2Degree((float)System.Math.Atan2(pt4.Y - pt5.Y, pt4.X - pt5.X));

            Point pt8, pt9;

            if (pt5.X > pt4.X)
            {
                pt8 = new Point(pt5.X - 22, pt5.Y);
                pt9 = new Point(pt5.X - 22, pt5.Y);
            }
            else
            {
                pt8 = new Point(pt5.X + 22, pt5.Y);
                pt9 = new Point(pt5.X + 22, pt5.Y);
            }

            pt8 = RotatePoint(pt5, pt8, angle - 18);
            pt9 = RotatePoint(pt5, pt9, angle + 18);

            var points = new[] { pt8, pt5, pt9 };
            using (var brush = new SolidBrush(pen.Color))
            {
                g.FillPolygon(brush, points);
            }
        }

        var lstPts = new List<PointF>();

        // Stepping a float by 0.05 need not land exactly on 0.6, so 0.6 is appended after the loop
        // to make the dashed piece end where the solid curve starts.
        for (var t = 0.5f; t <= 0.6f; t += 0.05f)
        {
            lstPts.Add(GetPointOnBezierCurve(t, pt0, pt1, pt2, pt3));
        }

        lstPts.Add(GetPointOnBezierCurve(0.6f, pt0, pt1, pt2, pt3));
        // The caller's pen is modified in place; it is left Solid when the method finishes
        // drawing.
        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

        g.DrawLines(pen, lstPts.ToArray());

        var lstPtsSmooth = new List<PointF>();

        for (var t = 0.6f; t <= 1f; t += 0.1f)
        {
            lstPtsSmooth.Add(GetPointOnBezierCurve(t, pt0, pt1, pt2, pt3));
        }

        // t=1 is appended for the same float-step reason, so the curve always ends exactly at pt3.
        lstPtsSmooth.Add(GetPointOnBezierCurve(1f, pt0, pt1, pt2, pt3));
        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

        g.DrawCurve(pen, lstPtsSmooth.ToArray());
    }

    /// <summary>
    /// The larger of the absolute x and y differences, each truncated to int, e.g. (0,0) to
    /// (30.7,10) gives 30.
    /// </summary>
    private static int GetMovementDelta(PointF pt1, PointF pt2)
    {
        var deltaWidth = (int)System.Math.Abs(pt1.X - pt2.X);
        var deltaHeight = (int)System.Math.Abs(pt1.Y - pt2.Y);

        return System.Math.Max(deltaWidth, deltaHeight);
    }

    /// <summary>
    /// Straight-path counterpart of DrawBezier, using the same thresholds: nothing below 15 pixels,
    /// an arrowhead beyond 75. It draws a dashed segment from 50% to 60% of the way and a solid
    /// segment from 60% to the end.
    /// </summary>
    private void DrawLine(Graphics g, Pen pen, PointF pt1, PointF pt2)
    {
        var distance = GetMovementDelta(pt1, pt2);

        if (distance < 15)
        {
            return;
        }

        if (distance > 75)
        {
            var t1 = 0.7f;
            var t2 = 0.8f;
            var pt3 = ImagingHelper.GetPointOnLine(t1, pt1, pt2);
            var pt4 = ImagingHelper.GetPointOnLine(t2, pt1, pt2);

            var diff = System.Math.Sqrt(System.Math.Pow(pt3.X - pt4.X, 2) + System.Math.Pow(pt3.Y - pt4.Y, 2));

            while (diff < 22)
            {
                t1 -= 0.02f;
                t2 += 0.02f;

                pt3 = ImagingHelper.GetPointOnLine(t1, pt1, pt2);
                pt4 = ImagingHelper.GetPointOnLine(t2, pt1, pt2);

                diff = System.Math.Sqrt(System.Math.Pow(pt3.X - pt4.X, 2) + System.Math.Pow(pt3.Y - pt4.Y, 2));
            }

            var angle = ImagingHelper.Radian2Degree((float)System.Math.Atan2(pt3.Y - pt4.Y, pt3.X - pt4.X));

            Point pt7, pt8;

            if (pt4.X > pt3.X)
            {
                pt7 = new Point(pt4.X - 22, pt4.Y);
                pt8 = new Point(pt4.X - 22, pt4.Y);
            }
            else
            {
                pt7 = new Point(pt4.X + 22, pt4.Y);
                pt8 = new Point(pt4.X + 22, pt4.Y);
            }

            pt7 = RotatePoint(pt4, pt7, angle - 18);
            pt8 = RotatePoint(pt4, pt8, angle + 18);

            var points = new[] { pt7, pt4, pt8 };
            using (var brush = new SolidBrush(pen.Color))
            {
                g.FillPolygon(brush, points);
            }
        }

        // As with the curve, the first half of the line is left undrawn.
        var dashStart = ImagingHelper.GetPointOnLine(0.5f, pt1, pt2);
        var dashEnd = ImagingHelper.GetPointOnLine(0.6f, pt1, pt2);

        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        g.DrawLine(pen, dashStart, dashEnd);
        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        g.DrawLine(pen, dashEnd, pt2);
    }

    /// <summary>
    /// Evaluates the cubic Bezier with weights (1-t)^3, 3t(1-t)^2, 3t^2(1-t) and t^3, e.g. 0.125,
    /// 0.375, 0.375, 0.125 at t=0.5. Convert.ToInt32 rounds to the nearest integer with halves
    /// going to even.
    /// </summary>
    private static System.Drawing.Point GetPointOnBezierCurve(float t, PointF pt0, PointF pt1, PointF pt2, PointF pt3)
    {
        var inverse = 1f - t;
        var weight0 = inverse * inverse * inverse;
        var weight1 = 3f * t * inverse * inverse;
        var weight2 = 3f * t * t * inverse;
        var weight3 = t * t * t;

        var x = ((weight0 * pt0.X) + (weight1 * pt1.X) + (weight2 * pt2.X)) + (weight3 * pt3.X);
        var y = ((weight0 * pt0.Y) + (weight1 * pt1.Y) + (weight2 * pt2.Y)) + (weight3 * pt3.Y);

        return new System.Drawing.Point(Convert.ToInt32(x), Convert.ToInt32(y));
    }

    /// <summary>
    /// Places a point at the distance of sourcePoint from basePoint, at rotationAngle degrees plus
    /// the offset's own angle. The x offset is taken as its absolute value and the π/180 scalings
    /// cancel out. For the arrowhead callers, a point 22 pixels left or right gives the same
    /// result, e.g. base (0,0), source (22,0), angle 90 gives (0,22). Any exception returns
    /// sourcePoint unchanged.
    /// </summary>
    private static Point RotatePoint(Point basePoint, Point sourcePoint, double rotationAngle)
    {
        try
        {
            double x = sourcePoint.X - basePoint.X;
            double y = sourcePoint.Y - basePoint.Y;

            x = System.Math.Abs(x * System.Math.PI / 180);
            y = y * System.Math.PI / 180;

            var rotAngle = rotationAngle * System.Math.PI / 180;

            var lenght = System.Math.Sqrt(System.Math.Pow(x, 2) + System.Math.Pow(y, 2));

            var alpha = System.Math.Atan(y / x) + rotAngle;
            var newx = lenght * System.Math.Cos(alpha);
            var newy = lenght * System.Math.Sin(alpha);

            newx = newx * 180 / System.Math.PI;
            newy = newy * 180 / System.Math.PI;
            newx = newx + basePoint.X;
            newy = newy + basePoint.Y;

            var p = new Point
            {
                X = (int)System.Math.Round(newx),
                Y = (int)System.Math.Round(newy)
            };

            return p;
        }
        catch
        {
            return sourcePoint;
        }
    }

    /// <summary>
    /// After the base selection change, the shape is marked dirty with EditingContextChange, and
    /// the ribbon command named RibbonMouseEnterFrom is refreshed if one is registered.
    /// </summary>
    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {
        base.SetSelectedCore(e);
        Shape.MakeDirty(true, DirtyReason.EditingContextChange);

        var command = Zaldaren.Design.Commands.Command.GetCommand("RibbonMouseEnterFrom");

        command?.Update(null);
    }

    /// <summary>
    /// Painting holds the shape's SyncRoot throughout. A selected shape outside thumbnail export,
    /// on a slide that is not an IShapeState, gets a dotted frame when start and end are closer
    /// than the layer size on both axes, otherwise the motion path. The cursor image is drawn in
    /// every case.
    /// </summary>
    protected override void OnPaintShape(PaintLayerEventArgs e)
    {
        lock (Shape.SyncRoot)
        {
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            var startPoint = this.Shape.StartPosition;
            var endPoint = Shape.EndPosition;

            var controlPoint1 = Shape.BezierControlPoint1;
            var controlPoint2 = Shape.BezierControlPoint2;

            var state = GetPaintState(e.ImageContext, e.PaintState);
            if (Shape.Selected && (state & PaintState.ExportingTemplateThumbnail) == 0 && (state & PaintState.ExportingThumbnail) == 0 && !(Shape.Slide is IShapeState))
            {
                if (System.Math.Abs(startPoint.X - endPoint.X) < Location.Width)
                {
                    if (System.Math.Abs(startPoint.Y - endPoint.Y) < Location.Height)
                    {
                        using (var pen = new Pen(Color.Black))
                        {
                            var pattern = new[] { 1.0f, 2.0f };
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = pattern;

                            // Draw a small dash rectangle around the cursor which not visible).
                            var rectangleToDraw = Rectangle.Round(this.Location);
                            // E.g. location (100,100) with hotspot (4,2) puts the frame's corner
                            // at (96,98).
                            rectangleToDraw.Offset(-Shape.Hotspot.X, -Shape.Hotspot.Y);
                            g.DrawRectangle(pen, Rectangle.Round(rectangleToDraw));
                        }
                    }
                    else
                    {
                        using (var brush = new SolidBrush(Color.FromArgb(50, 50, 50)))
                        {
                            using (var pen = new Pen(brush, 2))
                            {
                                if (Shape.PathCurved)
                                    DrawBezier(g, pen, startPoint, controlPoint1, controlPoint2, endPoint);
                                else
                                    DrawLine(g, pen, startPoint, endPoint);
                            }
                        }
                    }
                }
                else
                {
                    using (var brush = new SolidBrush(Color.FromArgb(50, 50, 50)))
                    {
                        using (var pen = new Pen(brush, 2))
                        {
                            if (Shape.PathCurved)
                                DrawBezier(g, pen, startPoint, controlPoint1, controlPoint2, endPoint);
                            else
                                DrawLine(g, pen, startPoint, endPoint);
                        }
                    }
                }
            }

            using (var cursorImage = Shape.GetCursorImage())
            {
                var image = cursorImage?.Image;

                if (image != null)
                {
                    // Double-sized mode draws at EndCursorDrawPosition at twice the image size and
                    // uses none of the hotspot, the mouse effect or e.Scale.
                    if (Shape.DrawDoubleSized)
                    {
                        if (e.Alpha < 1)
                        {
                            DrawingHelper.DrawImageWithOpacity(g, image,
                                new Rectangle(Shape.EndCursorDrawPosition.X, Shape.EndCursorDrawPosition.Y,
                                    image.Width * 2, image.Height * 2), e.Alpha, GraphicsUnit.Pixel);

                            // Returning here still leaves the using and lock blocks, disposing the
                            // cursor image and releasing the lock.
                            return;
                        }

                        g.DrawImage(image, Shape.EndCursorDrawPosition.X, Shape.EndCursorDrawPosition.Y, image.Width * 2, image.Height * 2);
                    }
                    else
                    {
                        // The effect marker is centred on the draw position shifted by the
                        // hotspot.
                        var pt = Shape.EndCursorDrawPosition;
                        pt.Offset(Shape.Hotspot);

                        if ((state & PaintState.ExportingTemplateThumbnail) == 0 && (state & PaintState.ExportingThumbnail) == 0 && !(Shape.Slide is IShapeState))
                            DrawMouseEffect(g, pt, Shape.MouseEffect, e.Alpha);

                        var recordingSlide = Shape.Slide as IStorylineRecordingSlide;

                        var x = Shape.EndPosition.X;
                        var y = Shape.EndPosition.Y;
                        var width = image.Width;
                        var height = image.Height;

                        // On recording slides the hotspot and image size are scaled by the
                        // background scale first. E.g. end (200,100), hotspot (10,10), 32x32
                        // image, scale 0.5 on both axes and e.Scale 1 give origin (195,95) and
                        // size 16x16.
                        if (recordingSlide != null)
                        {
                            x -= (int)System.Math.Round(Shape.Hotspot.X * recordingSlide.BackgroundScalePercent.Width);
                            y -= (int)System.Math.Round(Shape.Hotspot.Y * recordingSlide.BackgroundScalePercent.Height);
                            width = (int)System.Math.Round(width * recordingSlide.BackgroundScalePercent.Width);
                            height = (int)System.Math.Round(height * recordingSlide.BackgroundScalePercent.Height);
                        }
                        else
                        {
                            x -= Shape.Hotspot.X;
                            y -= Shape.Hotspot.Y;
                        }

                        // e.Scale changes only the size, not the origin, so the image grows from
                        // its top-left corner.
                        width = (int)System.Math.Round(width * e.Scale);
                        height = (int)System.Math.Round(height * e.Scale);

                        if (e.Alpha < 1)
                        {
                            DrawingHelper.DrawImageWithOpacity(g, image, new Rectangle(x, y, width, height), e.Alpha, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(image, x, y, width, height);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws nothing, so no selection handles appear for this layer.
    /// </summary>
    protected override void OnPaintHandles(PaintLayerEventArgs e, System.Drawing.RectangleF bounds, Matrix m)
    {
    }

    /// <summary>
    /// Overload without a transform.
    /// </summary>
    private System.Drawing.Rectangle GetPreviousSlideMouseCursorRect(IMouseCursorShape prevCursor)
    {
        return this.GetPreviousSlideMouseCursorRect(null, prevCursor);
    }

    /// <summary>
    /// Places the previous cursor at this shape's start point, optionally transformed by m, shifted
    /// by the previous cursor's hotspot. It uses the image size, or the cursor's Size when there is
    /// no image; a null cursor gives Rectangle.Empty. E.g. start (50,40), hotspot (3,2), 32x32
    /// image give (47,38,32,32).
    /// </summary>
    private System.Drawing.Rectangle GetPreviousSlideMouseCursorRect(Matrix m, IMouseCursorShape prevCursor)
    {
        if (prevCursor == null)
            return System.Drawing.Rectangle.Empty;
        
        // The lock taken is the previous cursor's, not this shape's.
        lock (prevCursor.SyncRoot)
        {
            var startPt = Shape.StartPosition;

            if (m != null)
            {
                var pts = new[] { startPt };
                m.TransformPoints(pts);
                startPt = pts[0];
            }

            using (var cursorImage = prevCursor.GetCursorImage())
            {
                var image = cursorImage?.Image;

                return new Rectangle(
                    startPt.X - prevCursor.Hotspot.X,
                    startPt.Y - prevCursor.Hotspot.Y,
                    image?.Width ?? (int)prevCursor.Size.Width,
                    image?.Height ?? (int)prevCursor.Size.Height);
            }
        }
    }

    /// <summary>
    /// A previous slide that supports mouse chaining answers directly, even with null, and its
    /// shapes are not scanned. Otherwise the first IMouseCursorShape among its shapes is used, or
    /// null.
    /// </summary>
    private IMouseCursorShape GetPreviousSlideMouseCursorImageInfo()
    {
        var prevSlide = this.Shape.PreviousSlide;
        IMouseCursorShape prevCursor = null;

        if (prevSlide != null)
        {
            var prevMouseChaining = prevSlide as IMouseChainingSupport;
            if (prevMouseChaining != null)
                return prevMouseChaining.MouseCursorShape;

            foreach (var shape in prevSlide.Shapes)
            {
                if (shape is IMouseCursorShape)
                {
                    prevCursor = (IMouseCursorShape)shape;
                    break;
                }
            }
        }
        return prevCursor;
    }

    /// <summary>
    /// Red 1-pixel outlines centred on point: Effect1 is a 10x10 circle, Effect2 adds a second
    /// circle inflated by 3 per side (16x16), and Effect3 is a 10x10 square. Other values draw
    /// nothing. Alpha below 1 goes through ApplyAlpha, and the antialias smoothing mode stays set
    /// on the caller's Graphics.
    /// </summary>
    static public void DrawMouseEffect(Graphics g, Point point, MouseEffect effect, float alpha = 1)
    {
        g.SmoothingMode = SmoothingMode.AntiAlias;

        var color = alpha < 1 ? Color.Red.ApplyAlpha(alpha) : Color.Red;

        using (var pen = new Pen(color, 1))
        {
            switch (effect)
            {
                case MouseEffect.Effect1:
                {
                    var rect = new System.Drawing.Rectangle(point.X - 5, point.Y - 5, 10, 10);
                    g.DrawEllipse(pen, rect);
                    break;
                }

                case MouseEffect.Effect2:
                {
                    var rect = new System.Drawing.Rectangle(point.X - 5, point.Y - 5, 10, 10);
                    g.DrawEllipse(pen, rect);
                    rect.Inflate(3, 3);
                    g.DrawEllipse(pen, rect);
                    break;
                }

                case MouseEffect.Effect3:
                {
                    var rect = new System.Drawing.Rectangle(point.X - 5, point.Y - 5, 10, 10);
                    g.DrawRectangle(pen, rect);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Also disposes the cached hit-test path.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        if (this.bezierPath != null)
            this.bezierPath.Dispose();
    }
}
