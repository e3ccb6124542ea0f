using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

/// <summary>
/// Base layer of the motion paths: it draws the path as a dashed line over the stage and, while
/// the path is selected, its endpoint handles (green where travel starts, red where it stops).
/// Rotating drags snap to 15 degree steps and keep the path's start point where it was.
/// </summary>
public abstract class MotionPathLayer : ShapeLayer
{
    /// <summary>
    /// The graphics' device context with the matrix as its world transform (see HdcParams);
    /// dispose it to hand the context back.
    /// </summary>
    private protected static HdcParams GetHdc(Graphics graphics, Matrix matrix) => new(graphics, matrix);

    protected const float StopEndpointOpacity = 0.6f;
    private const float EndpointHandleSize = 9f;
    private const float SnapAngle = 15f;

    protected MotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {
    }

    protected ulong SelectionReasonBase => SelectionReason.MouseDown;

    public bool IsMoving => IsDragging && DragEdge == DragEdge.Move;

    protected bool MovingCalled { get; set; }

    private IMotionPath Path => Shape as IMotionPath;

    protected abstract void DrawMotionPath(Graphics graphics, RectangleF bounds);

    protected Pen CreateMotionPathPen() => new Pen(Color.FromArgb(96, 96, 96), 1.5f) { DashStyle = DashStyle.Dash };

    protected virtual Pen CreateMotionPathEndpointPen(MotionPathEndpointType motionPathEndpointType)
        => new Pen(motionPathEndpointType == MotionPathEndpointType.End ? Color.Red : Color.Green, 1.5f);

    protected virtual IList<PointF> GetDragEndPoints(RectangleF bounds)
        => Path == null ? new PointF[0] : new[] { Path.GetStartPoint(bounds), Path.GetEndPoint(bounds) };

    protected virtual float GetEndpointOpacity(PointF endpointLocation) => 1f;

    protected virtual bool IsPathSelected() => Selected;

    protected RectangleF CalcHandleBounds(PointF point)
        => new RectangleF(point.X - EndpointHandleSize / 2f, point.Y - EndpointHandleSize / 2f, EndpointHandleSize, EndpointHandleSize);

    protected override bool HitTestPath => true;

    protected internal override GraphicsPath GetPath(IShape desiredShape = null)
    {
        var path = Path?.GetPath(Location) ?? base.GetPath(desiredShape);
        using var pen = new Pen(Color.Black, EndpointHandleSize);
        path.Widen(pen);
        return path;
    }

    protected override void OnPaintShape(PaintLayerEventArgs e)
    {
        var bounds = DrawLocation;
        var state = e.Graphics.Save();
        try
        {
            if (Rotated)
            {
                using var m = new Matrix();
                m.RotateAt(Rotation, bounds.CenterPt());
                e.Graphics.MultiplyTransform(m);
            }
            DrawMotionPath(e.Graphics, bounds);
        }
        finally
        {
            e.Graphics.Restore(state);
        }
    }

    protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        var state = e.Graphics.Save();
        try
        {
            if (m != null) e.Graphics.MultiplyTransform(m);
            PaintMotionPathEndPoints(e, bounds, m);
        }
        finally
        {
            e.Graphics.Restore(state);
        }
        base.OnPaintHandles(e, bounds, m);
    }

    /// <summary>The handles at both ends of the path.</summary>
    protected virtual void PaintMotionPathEndPoints(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        var points = GetDragEndPoints(bounds);
        for (var i = 0; i < points.Count; i++)
        {
            DrawSelectedHandle(e.Graphics, IsPathSelected(), points[i], i == 0 ? MotionPathEndpointType.Start : MotionPathEndpointType.End, 0f);
        }
    }

    /// <summary>
    /// An endpoint handle: a circle for the start, a square for the stop, an arrow head turned by
    /// the angle for a combined start and end; filled when selected, thicker when hovered.
    /// </summary>
    protected void DrawSelectedHandle(Graphics graphics, bool selected, PointF point, MotionPathEndpointType endpointType, float angle, bool hovered = false)
    {
        var r = CalcHandleBounds(point);
        var opacity = (int)(255 * Math.Max(0f, Math.Min(1f, GetEndpointOpacity(point))));
        using var pen = CreateMotionPathEndpointPen(endpointType);
        if (hovered) pen.Width += 1f;
        pen.Color = Color.FromArgb(opacity, pen.Color);
        using var brush = new SolidBrush(Color.FromArgb(selected ? opacity : 0, pen.Color));
        switch (endpointType)
        {
            case MotionPathEndpointType.End:
                graphics.FillRectangle(brush, r);
                graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                break;
            case MotionPathEndpointType.CombinedStartAndEnd:
                var state = graphics.Save();
                try
                {
                    graphics.TranslateTransform(point.X, point.Y);
                    graphics.RotateTransform(angle);
                    var half = EndpointHandleSize / 2f;
                    var arrow = new[] { new PointF(half, 0), new PointF(-half, -half), new PointF(-half, half) };
                    graphics.FillPolygon(brush, arrow);
                    graphics.DrawPolygon(pen, arrow);
                }
                finally
                {
                    graphics.Restore(state);
                }
                break;
            default:
                graphics.FillEllipse(brush, r);
                graphics.DrawEllipse(pen, r);
                break;
        }
    }

    /// <summary>Rounds the rotation to the nearest snap step while Shift is held.</summary>
    protected void SnapToAngle(ref float rotation)
    {
        if ((ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
        {
            rotation = ((float)Math.Round(rotation / SnapAngle) * SnapAngle).NormalizeAngle();
        }
    }

    /// <summary>
    /// The location that, turned by the rotation about its own centre, puts the path's start
    /// point where it stood before the drag.
    /// </summary>
    protected RectangleF GetLocationForRotation(float rotation)
    {
        var old = OldLocation;
        if (Path == null) return old;
        var apparentStart = Path.GetStartPoint(old).RotatePoint(old.CenterPt(), OldRotation);
        var start = Path.GetStartPoint(old);
        // The centre c must satisfy: start rotated about c by the new rotation == apparentStart,
        // with start - c fixed by the size of the box.
        var offset = new PointF(start.X - old.CenterPt().X, start.Y - old.CenterPt().Y);
        var rotated = offset.RotatePoint(PointF.Empty, rotation);
        var center = new PointF(apparentStart.X - rotated.X, apparentStart.Y - rotated.Y);
        return new RectangleF(center.X - old.Width / 2f, center.Y - old.Height / 2f, old.Width, old.Height);
    }

    protected RectangleF UnionHandleBounds(RectangleF bounds)
        => GetDragEndPoints(Location).Aggregate(bounds, (r, p) => RectangleF.Union(r, CalcHandleBounds(p)));
}
