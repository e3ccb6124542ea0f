using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

#region Using Directives

#endregion

/// <summary>
/// Indicates the type that a medium represents.
/// </summary>
[Serializable]
internal enum MediaType
{
    /// <summary>
    /// The media type is unknown.
    /// </summary>
    Unknown,

    /// <summary>
    /// The medium is an image.
    /// </summary>
    Image,

    /// <summary>
    /// The medium is a vector.
    /// </summary>
    Vector,

    /// <summary>
    /// The medium is a video.
    /// </summary>
    Video
}
