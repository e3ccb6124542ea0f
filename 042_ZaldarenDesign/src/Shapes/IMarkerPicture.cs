namespace Zaldaren.Design.Shapes;

/// <summary>
/// The picture of a marker's panel, which wraps the marker's media asset.
/// </summary>
public interface IMarkerPicture : IPictureShape, IChangePicture
{
    IMarkerShape Marker { get; set; }

    /// <summary>
    /// The shape's asset, which is also the picture it changes.
    /// </summary>
    new IAsset Asset { get; set; }
}
