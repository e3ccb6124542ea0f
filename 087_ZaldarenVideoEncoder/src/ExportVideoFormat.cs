namespace Zaldaren.Video.Encoder;
/// <summary>
/// Values rely on implicit numbering, so appending keeps existing values unchanged.
/// </summary>
public enum ExportVideoFormat
{
    H264MP4,
    VP9WEBM,
    /// <summary>
    /// Video the editor encodes for the Evolve player; imported as an encoded Evolve video asset.
    /// </summary>
    EVO,
    /// <summary>Windows Media video: what the video editor re-encodes a video that is not H.264 to.</summary>
    WMV
}
