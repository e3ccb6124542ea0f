using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AssetUnwatermark;

/// <summary>
/// A Rendition returned from unwatermark processing.
/// </summary>
[MessagePackObject(true)]
public sealed class AssetUnwatermarkRendition
{
    public string RenditionId { get; set; }
    public string Url { get; set; }
    public string Checksum { get; set; }
    /// <summary>
    /// Null when no duration is reported; otherwise milliseconds, e.g. 1500 is 1.5 seconds.
    /// </summary>
    public long? DurationMs { get; set; }
}
