namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// An image drawn into a (possibly turned) rectangle of the page.
/// </summary>
public class ImageShapeModel : ShapeBase
{
    public ImageModel Image { get; }

    public ShapeMetrics Metrics { get; }

    public ImageShapeModel(ImageModel image, ShapeMetrics metrics)
    {
        Image = image;
        Metrics = metrics;
    }
}
