/*
 * Draws a straight-line motion path from its start point to its end point and supplies the
 * line-specific hooks of the direction layer. The line is drawn with a saved and restored graphics
 * state. Antialiasing is turned off when the line is exactly horizontal or vertical. The highlight
 * is a thick red XOR line through a device context. Size handles are not painted, and any drag
 * edge maps to the SizeTL cursor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

internal sealed class LineMotionPathLayer : DirectionMotionPathLayer
{
    public LineMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {
    }

    private ILineMotionPath MotionPath => Shape as ILineMotionPath;

    /// <summary>
    /// Center and vertex handles plus the bottom-right corner and right and bottom sides are the
    /// default size handles.
    /// </summary>
    protected override Handles DefaultSizeHandles => Handles.Center | Handles.Vertex | Handles.CornerBR | Handles.SideR | Handles.SideB;

    protected override bool HitTestFrame => false;

    protected override bool ShouldDrawSelectedHandles => true;

    protected override void DrawMotionPath(Graphics graphics, RectangleF bounds)
    {
        // The state is restored in finally, so the quality and smoothing changes below do not leak
        // into later painting, even if drawing throws.
        GraphicsState state = graphics.Save();

        try
        {
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = PixelOffsetMode.None;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            PointF startPoint = MotionPath.GetStartPoint(bounds);
            PointF endPoint = MotionPath.GetEndPoint(bounds);

            // A difference below float.Epsilon counts as equal coordinates, which means an
            // axis-aligned line.
            if (Math.Abs(startPoint.X - endPoint.X) < float.Epsilon || Math.Abs(startPoint.Y - endPoint.Y) < float.Epsilon)
            {
                // Prevent drawing a single black pixel for horizontal and vertical line motion paths
                graphics.SmoothingMode = SmoothingMode.None;
            }

            using Pen motionPathPen = CreateMotionPathPen();
            graphics.DrawLine(motionPathPen, startPoint, endPoint);
        }
        finally
        {
            graphics.Restore(state);
        }
    }

    protected override void OnPaintHighlight(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        using HdcParams hdc = GetHdc(e.Graphics, m);

        // Draws a 6-pixel red XOR line between the endpoints on the layer's device context, which
        // is released when the using block ends.
        gdi32.DrawXORLine(
            hdc.Hdc,
            MotionPath.GetStartPoint(bounds),
            MotionPath.GetEndPoint(bounds),
            6,
            gdi32.RGB(Color.Red));
    }

    protected override PointF GetHandleCenterPoint(RectangleF bounds) => bounds.Center();

    /// <summary>
    /// Left empty so no size handles are drawn around the line.
    /// </summary>
    protected override void OnPaintHandlesCore(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
    }

    protected override Handles GetDragHandles() => Handles.Center | Handles.Vertex;

    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        // Any hit edge uses the SizeTL cursor, and no hit keeps None, so every handle shows one
        // cursor.
        return base.GetDragCursor(dragEdge == DragEdge.None ? DragEdge.None : DragEdge.SizeTL, e);
    }
}
