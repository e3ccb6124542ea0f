namespace Zaldaren.Design.Shapes;

/// <summary>
/// The picture of a marker's panel, which wraps the marker's media asset.
/// </summary>
public interface IMarkerPicture : IPictureShape, IChangePicture
{
    IMarkerShape Marker { get; set; }
}
