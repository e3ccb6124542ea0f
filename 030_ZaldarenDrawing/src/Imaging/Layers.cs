using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// The layers of an image, in paint order.
/// </summary>
public class Layers : List<Layer>
{
    public Layers()
    {
    }

    public Layers(IImageContext owner)
    {
        Owner = owner;
    }

    /// <summary>
    /// The image the layers are on; Add stages each layer on it.
    /// </summary>
    public IImageContext Owner { get; }

    /// <summary>
    /// The layer that took the last mouse press; it gets the moves and the release.
    /// </summary>
    public Layer FocusedLayer { get; set; }

    public List<Layer> SelectedLayers => FindAll(layer => layer.Selected);

    public new void Add(Layer layer)
    {
        layer.Layers = this;
        if (Owner != null)
            layer.StageContext = Owner;
        base.Add(layer);
    }

    /// <summary>
    /// The topmost layer under the event's point (in stage coordinates), or null.
    /// </summary>
    public Layer FindLayer(LayerMouseEvent mouseEvent, MouseEventArgs e)
    {
        var point = new PointF(e.X, e.Y);
        for (int i = Count - 1; i >= 0; i--)
        {
            if (this[i].HitTest(point))
                return this[i];
        }

        return null;
    }

    /// <summary>
    /// Passes a move to the layer under the point and returns that layer.
    /// </summary>
    public Layer OnMouseMove(MouseEventArgs e)
    {
        var layer = FindLayer(LayerMouseEvent.Move, e);
        layer?.MouseMove(e);
        return layer;
    }
}
