/*
 * Editor layer for a slider shape that paints the track and the thumb in two passes of the base
 * painter, swapping in the track appearance while the CALLBACK1 paint state is set. A single bit
 * in the state field records whether the track is selected. Setting that bit raises a SelectParent
 * selection change, and a selection change with any other reason clears it. Hit testing reports a
 * move edge when the base finds no edge but the point lies over the transformed track rectangle.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Shapes.Controls;

public class SliderShapeLayer : DrawingShapeLayer
{
    /// <summary>
    /// Bit within the state field that holds the track-selected flag.
    /// </summary>
    private const int STATE_TRACKSELECTED = 1;

    private int state;

    public SliderShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    private bool GetSliderState(int flag) => (state & flag) != 0;

    /// <summary>
    /// Sets or clears only the given bits and leaves the others unchanged, e.g. state 0 with flag 1
    /// and true becomes 1, then false with flag 1 returns it to 0.
    /// </summary>
    private void SetSliderState(int flag, bool value) => state = value ? state | flag : state & ~flag;

    public ISliderShape Slider => Shape as ISliderShape;

    public void NotifySelectionChanged(IShape shape, ulong reason)
    {
        // A null shape produces event args with no layer, so the change is raised without a
        // selected layer.
        OnSelectionChanged(shape == null
            ? new LayerSelectionEventArgs(null, reason)
            : new LayerSelectionEventArgs(shape.Layer, reason));
    }

    internal bool IsTrackSelected
    {
        get => GetSliderState(STATE_TRACKSELECTED);

        set
        {
            // The notification fires only on a real change, and because it uses SelectParent,
            // OnSelectionChanged does not immediately clear the flag again.
            if (IsTrackSelected != value)
            {
                SetSliderState(STATE_TRACKSELECTED, value);

                NotifySelectionChanged(Shape, ShapeSelectionReason.SelectParent);
            }
        }
    }

    protected override bool SupportsAutofit => false;

    protected override void OnSelectionChanged(LayerSelectionEventArgs e)
    {
        base.OnSelectionChanged(e);

        // A selection change for any other reason drops the track selection.
        if (e.Reason != ShapeSelectionReason.SelectParent)
        {
            IsTrackSelected = false;
        }
    }

    protected override void OnPaintOverlay(PaintLayerEventArgs e)
    {
    }

    protected override DragEdge GetDragEdge(int x, int y)
    {
        var supportedEdge = base.GetDragEdge(x, y);

        if (Shape.Renderer is ISliderShapeRenderer renderer && supportedEdge == DragEdge.None)
        {
            if (StageContext is not Control stageControl)
            {
                return supportedEdge;
            }

            // Cursor.Position is in screen coordinates, so it is converted to the stage control's
            // client space before the hit test.
            var testPoint = new PointF(Cursor.Position.X, Cursor.Position.Y);

            testPoint = stageControl.PointToClient(Point.Round(testPoint));

            var trackBounds = renderer.GetTrackRectangle(DrawLocation);

            RectangleF[] trackRects = [trackBounds];
            // Transform maps the rectangle and the point together, so the containment test
            // compares them in the same coordinate space.
            Transform(trackRects, ref testPoint);
            trackBounds = trackRects[0];

            if (trackBounds.Contains(testPoint))
            {
                supportedEdge = DragEdge.Move;
            }
        }

        return supportedEdge;
    }

    private bool IsDraggingThumb => Shape.Renderer is ISliderShapeRenderer renderer && renderer.IsDraggingThumb;

    protected override IAppearance GetAppearanceOverride(PaintState paintState, IAppearance appearance)
    {
        // CALLBACK1 is set only around the track pass in OnPaintShapeLayer, and while it is set
        // the callback object's track appearance replaces the normal one.
        if ((paintState & PaintState.CALLBACK1) > 0)
        {
            if (appearance.Callback is ISliderShape shape)
            {
                return shape.TrackAppearance;
            }
        }

        return appearance;
    }

    protected override System.Drawing.Drawing2D.GraphicsPath GetInnerShadowPath(PaintState paintState, RectangleF bounds)
    {
        if (Shape is not ISliderShape shape || Renderer is not ISliderShapeRenderer renderer)
        {
            return base.GetInnerShadowPath(paintState, bounds);
        }

        // The inner shadow follows the thumb outline, measured inside the given bounds, instead of
        // the whole shape.
        var thumbBounds = renderer.GetThumbBounds(bounds);

        return shape.StylePainter.CreateThumbPath(thumbBounds, shape.Appearance);
    }

    protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
    {
        // Render track

        if (!e.Contains(PaintState.BEGINACTION) || !this.IsDraggingThumb)
        {
            // This is the track pass. It is skipped only when an action is beginning while the
            // thumb is being dragged, and the flag is cleared afterwards so the thumb pass uses
            // the normal appearance.
            e.SetPaintState(PaintState.CALLBACK1, true);

            base.OnPaintShapeLayer(e);

            e.SetPaintState(PaintState.CALLBACK1, false);
        }

        // Render thumb

        if (!e.Contains(PaintState.INNERSHADOW) || !this.IsDraggingThumb)
        {
            // This is the thumb pass. It is skipped only for the inner-shadow pass during a thumb
            // drag.
            base.OnPaintShapeLayer(e);
        }
    }
}
