using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

#region Using Directives

#endregion

/// <summary>
/// Indicates a preset media quality.
/// </summary>
/// <remarks>
/// 'Raw' - the media will not be modified in any way when downloaded, 'Transcoded' - the media will be downloaded at a reasonable quality level,
/// 'Thumbnail' - the media will be downloaded at thumbnail quality only.
/// </remarks>
[Serializable]
internal enum QualityPreset
{
    /// <summary>
    /// The quality is unknown.
    /// </summary>
    Unknown = default,

    /// <summary>
    /// The media will not be modified in any way when downloading.
    /// </summary>
    Raw,

    /// <summary>
    /// The media will be downloaded at a reasonable quality level.
    /// </summary>
    Transcoded,

    /// <summary>
    /// The media will be downloaded at thumbnail quality.
    /// </summary>
    Thumbnail
}
