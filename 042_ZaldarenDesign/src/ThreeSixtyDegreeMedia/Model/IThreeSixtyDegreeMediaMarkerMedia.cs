using Zaldaren.Model;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Gives access to a marker's image, video, and audio assets.
/// </summary>
public interface IThreeSixtyDegreeMediaMarkerMedia
{
    /// <summary>Gets the image asset for the marker.</summary>
    IMarkerMediaAsset ImageAsset { get; }

    /// <summary>Gets the video asset for the marker.</summary>
    IMarkerMediaAsset VideoAsset { get; }

    /// <summary>Gets the audio asset for the marker.</summary>
    IMarkerMediaAsset AudioAsset { get; }
}
