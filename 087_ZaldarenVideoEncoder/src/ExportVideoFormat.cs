namespace Zaldaren.Video.Encoder;
/// <summary>
/// Values rely on implicit numbering, so appending keeps existing values unchanged.
/// </summary>
public enum ExportVideoFormat
{
    H264MP4,
    VP9WEBM
}
