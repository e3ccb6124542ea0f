/*
 * Media asset that holds a settable reference back to its marker.
 */
namespace Zaldaren.Design.Shapes
{
    public interface IMarkerMediaAsset
    {
        IMarkerShape Marker { get; set; }
    }
}
