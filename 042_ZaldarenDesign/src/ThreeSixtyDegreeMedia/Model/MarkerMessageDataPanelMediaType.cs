using Zaldaren.Attributes;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Denotes the media type of the panel.
/// </summary>
internal enum MarkerMessageDataPanelMediaType
{
    /// <summary>Image media type.</summary>
    [StringValue("image", false)]
    Image,

    /// <summary>Video media type.</summary>
    [StringValue("video", false)]
    Video,

    /// <summary>Audio media type.</summary>
    [StringValue("audio", false)]
    Audio
}
