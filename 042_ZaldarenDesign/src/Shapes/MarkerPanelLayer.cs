/*
 * Layer for a marker panel that takes its layer collection and selection state from the marker
 * behind that panel. Its drag-edge lookup and mouse handlers are exposed as public methods so that
 * other code can drive them. Drag painting is suppressed, and SWF painting is skipped for empty
 * bounds.
 */
#region Imports

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Model;

#endregion

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Layer for the <see cref="MarkerPanel"/>.
/// </summary>
public sealed class MarkerPanelLayer :
    PanelLayer
{
    /// <inheritdoc />
    public IMarkerPanel MarkerPanel => Shape as IMarkerPanel;

    public DragEdge GetDragEdgeFromMarker(int x, int y)
    {
        // Passes the coordinates through unchanged to the protected drag-edge lookup.
        return GetDragEdge(x, y);
    }

    /// <inheritdoc />
    protected override Layers GetLayersCore()
    {
        // Null when the panel, its marker or the marker's layer is missing.
        return MarkerPanel?.Marker?.Layer?.Layers;
    }

    /// <inheritdoc />
    protected override bool GetSelectedCore()
    {
        // True only when the base considers the layer selected and the owning marker is selected
        // as well.
        return base.GetSelectedCore() && MarkerPanel?.Marker is { Selected: true };
    }

    /// <inheritdoc />
    protected override void PaintDrag(
        Graphics graphics,
        Metafile metaFile,
        RectangleF destRect,
        RectangleF srcRect,
        PaintLayerEventArgs e)
    {
        // do nothing!
    }

    /// <inheritdoc />
    public MarkerPanelLayer(Layers layers, IShape shape)
        : base(layers, shape) { }

    /// <summary>
    /// The three Invoke methods are public entry points into the protected mouse handlers.
    /// </summary>
    public void InvokeMouseDown(MouseEventArgs e)
    {
        OnMouseDown(e);
    }

    public void InvokeMouseMove(MouseEventArgs e)
    {
        OnMouseMove(e);
    }

    public void InvokeMouseUp(MouseEventArgs e)
    {
        OnMouseUp(e);
    }

    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
        RectangleF bounds = e.Bounds;
        // A zero or negative width or height, such as bounds of 0 by 20, returns before anything
        // is painted.
        if (bounds.Height <= 0 || bounds.Width <= 0) return;
        base.OnPaintSwf(e);
    }
}
