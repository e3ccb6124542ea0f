using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Layer for the <see cref="MarkerVideo"/>: a video layer in the layers of its marker's display,
/// as <see cref="MarkerPictureLayer"/> is for the marker's picture.
/// </summary>
public sealed class MarkerVideoLayer :
    VideoLayer
{
    /// <inheritdoc />
    protected override Layers GetLayersCore()
    {
        // Null when no marker or no marker layer, so the video sits in no layer list.
        return MarkerVideo is { Marker: { Layer: { } } }
            ? MarkerVideo.Marker.Layer.Layers
            : null;
    }

    /// <inheritdoc />
    protected override bool GetSelectedCore()
    {
        // Counts as selected only while the owning marker is selected too.
        return base.GetSelectedCore()
            && MarkerVideo is { Marker: { Selected: true } };
    }

    /// <summary>
    /// Null when the shape is not a marker video.
    /// </summary>
    public IMarkerVideo MarkerVideo => Shape as IMarkerVideo;

    /// <summary>
    /// The layers argument is ignored; the base always gets null.
    /// </summary>
    public MarkerVideoLayer(Layers layers, IShape shape)
        : base(null, shape) { }
}
