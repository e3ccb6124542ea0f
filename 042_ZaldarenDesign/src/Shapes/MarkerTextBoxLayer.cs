/*
 * Draws a marker text box inside its marker's layers rather than a layer list of its own. The
 * layer collection, selection and render area all come from the marker that the shape belongs to.
 * Setting the selection and painting a drag do nothing.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes;

public sealed class MarkerTextBoxLayer : TextBoxLayer
{
    protected override global::Zaldaren.Drawing.Imaging.Layers GetLayersCore()
    {
        // Yields null if the shape is not a marker text box or if the marker, its layer or the
        // layers along the chain are null.
        if (MarkerTextBox is { Marker.Layer.Layers: var ls })
        {
            return ls;
        }

        return null;
    }

    protected override bool GetSelectedCore()
    {
        // Reports selected only when the base state is selected and the owning marker is selected
        // too.
        return base.GetSelectedCore() && MarkerTextBox != null && MarkerTextBox.Marker != null && MarkerTextBox.Marker.Selected;
    }
    /// <summary>
    /// Left empty so that selecting the layer does not change any selection state.
    /// </summary>
    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {

    }
    protected override RectangleF GetRenderRectangle(RectangleF location)
    {
        if (MarkerTextBox != null && MarkerTextBox.Marker != null)
        {
            // Text renders into the marker's label area, whatever location is passed in.
            return MarkerTextBox.Marker.LabelBounds;
        }

        return base.GetRenderRectangle(location);
    }

    protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
    {
    }

    public IMarkerTextBox MarkerTextBox => this.Shape as IMarkerTextBox;

    /// <summary>
    /// The layers argument is not passed on, and the base gets null. The marker's layer collection
    /// is returned by GetLayersCore.
    /// </summary>
    public MarkerTextBoxLayer(Layers layers, IShape shape) : base(null, shape)
    {

    }

}
