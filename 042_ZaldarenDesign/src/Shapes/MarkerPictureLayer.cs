using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Layer for the <see cref="MarkerPicture"/>. It's really just a picture layer!
/// </summary>
public sealed class MarkerPictureLayer :
    PictureLayer
{
    /// <inheritdoc />
    protected override Layers GetLayersCore()
    {
        //The layers of the display associated with the linked marker!
        return MarkerPicture is {
            // Null when no marker or no marker layer, so the picture sits in no layer list.
            Marker: { Layer: { } } }
            ? MarkerPicture.Marker.Layer.Layers
            : null;
    }

    /// <inheritdoc />
    protected override bool GetSelectedCore()
    {
        // Counts as selected only while the owning marker is selected too.
        return base.GetSelectedCore()
            && MarkerPicture is { Marker: { Selected: true } };
    }

    /// <inheritdoc />
    internal override RectangleF GetZoomRect(
        Image zoomImage,
        RectangleF bounds,
        float angle,
        bool shouldTransform = true)
    {
        // Anchors the zoom image at the bottom-right corner without scaling or rotation; e.g.
        // bounds right 200, bottom 100 and a 16x16 image give a rectangle at (184, 84).
        return new RectangleF(
            x: bounds.Right - zoomImage.Width,
            y: bounds.Bottom - zoomImage.Height,
            width: zoomImage.Width,
            height: zoomImage.Height);
    }

    /// <inheritdoc />
    protected override void PaintDrag(
        Graphics graphics,
        Metafile metaFile,
        RectangleF destRect,
        RectangleF srcRect,
        PaintLayerEventArgs e) { 
        //do nothing!
    }

    /// <summary>
    /// Null when the shape is not a marker picture.
    /// </summary>
    public IMarkerPicture MarkerPicture => Shape as IMarkerPicture;

    /// <summary>
    /// The layers argument is ignored; the base always gets null.
    /// </summary>
    public MarkerPictureLayer(Layers layers, IShape shape)
        : base(null, shape) { }
}
