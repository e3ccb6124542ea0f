/*
 * Draws the vertical scroll bar for a scrollable panel on the design surface and turns mouse input
 * on it into AutoScrollPosition changes. The up and down buttons are fixed 19-unit squares at the
 * right edge. The thumb rectangle is only known after a paint, because OnPaintSwf receives it from
 * the drawing routine. Clicks on the buttons step by SmallChange, clicks on the track page by
 * LargeChange, and dragging the thumb scrolls proportionally.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using System;
using System.Drawing;

namespace Zaldaren.Design.Shapes.Controls;

public class ScrollableControlLayer : ControlLayer
{
    private bool dragging;
    private PointF dragstart = PointF.Empty;

    public ScrollableControlLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        Cursor = System.Windows.Forms.Cursors.Default;
        // Side sizing handles are removed, so only the remaining handles can resize the panel.
        SizeHandles &= ~Handles.Sides;
    }

    public IScrollableControl ScrollableControlShape
    {
        get { return Shape as IScrollableControl; }
    }

    public const float ScrollBarWidth = 19;

    /// <summary>
    /// Checks the up button, then the down button, then the thumb, then the rest of the track. A
    /// track click below the thumb pages down; a click above it pages up.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseDown(e);

        var sc = ScrollableControlShape;

        if (UpButtonRect.Contains(e.Location))
        {
            sc.AutoScrollPosition = new PointF(sc.AutoScrollPosition.X, sc.AutoScrollPosition.Y + sc.SmallChange);
        }
        else if (DownButtonRect.Contains(e.Location))
        {
            sc.AutoScrollPosition = new PointF(sc.AutoScrollPosition.X, sc.AutoScrollPosition.Y - sc.SmallChange);
        }
        else if (thumbrect.Contains(e.Location))
        {
            dragstart = e.Location;
            dragging = true;
        }
        else
        {
            if (IsOverScroll(e.Location))
            {
                if (e.Location.Y > thumbrect.Bottom)
                {
                    sc.AutoScrollPosition = new PointF(sc.AutoScrollPosition.X, sc.AutoScrollPosition.Y - sc.LargeChange);
                }
                else
                {
                    sc.AutoScrollPosition = new PointF(sc.AutoScrollPosition.X, sc.AutoScrollPosition.Y + sc.LargeChange);
                }
            }
        }
    }

    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // Ends the drag whenever the left button is no longer held, even if the mouse-up was
        // missed.
        if (e.Button != System.Windows.Forms.MouseButtons.Left)
        {
            dragging = false;
        }

        if (dragging)
        {
            var sc = ScrollableControlShape;

            var dy = e.Location.Y - dragstart.Y;
            // Ratio of track length to content height. With height 300, a 262-unit track and
            // content height 524, z is 0.5, so a 10-unit mouse move scrolls the content by 20.
            var z = (Shape.Height - 2 * UpButtonRect.Height) / sc.VirtualDisplayRectangle.Height;

            var d = dy / z;

            sc.AutoScrollPosition = new PointF(sc.AutoScrollPosition.X, sc.AutoScrollPosition.Y - d);
            dragstart = e.Location;
        }
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseUp(e);

        dragging = false;
    }

    protected override System.Windows.Forms.Cursor GetDragCursor(DragEdge dragEdge, System.Windows.Forms.MouseEventArgs e)
    {
        if (IsOverScroll(e.Location))
        {
            return System.Windows.Forms.Cursors.Hand;
        }

        return base.GetDragCursor(dragEdge, e);
    }

    /// <summary>
    /// Over the scroll strip the edge is reported as Pan instead of the base class's edge.
    /// </summary>
    protected override DragEdge GetDragEdge(int x, int y)
    {
        var p = new Point(x, y);
        if (IsOverScroll(p))
        {
            return DragEdge.Pan;
        }

        return base.GetDragEdge(x, y);
    }

    /// <summary>
    /// The strip counts only while a bar is shown, which is when the content is scrolled or reaches
    /// below the panel (1e-5 tolerance). It is the full-height column under the up button.
    /// </summary>
    private bool IsOverScroll(Point p)
    {
        var sc = ScrollableControlShape;

        if (!FloatingPointHelper.Equal(sc.AutoScrollPosition.Y, 0d, 1e-05) || FloatingPointHelper.GreaterThan(sc.VirtualDisplayRectangle.Bottom, Bottom, 1e-05))
        {
            var r = UpButtonRect;
            r = new RectangleF(r.Location, new SizeF(r.Width, Height));
            return r.Contains(p);
        }
        return false;
    }

    private RectangleF UpButtonRect
    {
        get
        {
            return new RectangleF(Right - ScrollBarWidth, Top, ScrollBarWidth, ScrollBarWidth);
        }
    }

    private RectangleF DownButtonRect
    {
        get
        {
            return new RectangleF(Right - ScrollBarWidth, Bottom - ScrollBarWidth, ScrollBarWidth, ScrollBarWidth);
        }
    }

    private RectangleF thumbrect = RectangleF.Empty;

    /// <summary>
    /// Nothing is drawn for mask, vector export or selection passes, so thumbrect keeps its last
    /// painted value.
    /// </summary>
    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
        if (!e.Contains(PaintState.Mask) && !e.Contains(PaintState.ExportVector) && !e.Contains(PaintState.Selecting))
        {
            var r = Location;
            r = r.NormalizeRectangle();

            var sc = ScrollableControlShape;
            var s = sc.VirtualDisplayRectangle;

            ControlPaint.DrawScrollableControl(e.Graphics, r, s, true, sc.AutoScrollPosition, out thumbrect);
        }
    }
}
