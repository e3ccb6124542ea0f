/*
 * Holds the target format and the quality choices that EncodeStringBuilder.CreateForVideo turns
 * into ffmpeg settings, together with the colour tags, frame rate and codec read from the source.
 * The two source-reading constructors copy those fields only when the source has video; otherwise
 * they stay null.
 */
using System;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Video.Encoder;

public class EncodeVideoOptions
{
    public ExportVideoFormat TargetFormat { get; }

    /// <summary>
    /// Audio encoding will be copied if quality is not specified.
    /// </summary>
    public EncodeQualityType AudioQualityType { get; set; }

    /// <summary>
    /// Video encoding will be copied entirely if quality is not specified.
    /// </summary>
    public EncodeQualityType VideoQualityType { get; set; }
    public ushort? AudioBitRate { get; set; }
    /// <summary>
    /// Read only for Custom video quality, where it is subtracted from a maximum CRF, so a higher
    /// value gives better quality.
    /// </summary>
    public byte VideoQuality { get; set; }
    /// <summary>
    /// Caps the output rate; a source rate of 0 also takes this value.
    /// </summary>
    public byte? MaxFrameRate { get; set; }
    public float? SourceFrameRate { get; set; }
    public TimeSpan? KeyFrameInterval { get; set; }
    public string? SourceColorPrimaries { get; set; }
    public string? SourceColorSpace { get; set; }
    public string? SourceColorTransfer { get; set; }

    public VideoEncodingCodec? SourceVideoEncoder { get; set; }

    public EncodeVideoOptions(ExportVideoFormat targetFormat)
    {
        TargetFormat = targetFormat;
    }

    public EncodeVideoOptions(ExportVideoFormat targetFormat, IVideoInfo videoInfo) : this(targetFormat)
    {
        if (videoInfo.HasVideo)
        {
            SourceColorPrimaries = videoInfo.ColorPrimaries;
            SourceColorSpace = videoInfo.ColorSpace;
            SourceColorTransfer = videoInfo.ColorTransfer;
            SourceFrameRate = videoInfo.FrameRate;
            SourceVideoEncoder = videoInfo.VideoEncodingCodec;
        }
    }

    public EncodeVideoOptions(ExportVideoFormat targetFormat, MediaContainer mediaContainer) : this(targetFormat)
    {
        if (mediaContainer.HasVideo)
        {
            // Only the first video stream is read.
            var videoStreamInfo = mediaContainer.VideoStreams[0];
            SourceColorPrimaries = videoStreamInfo.ColorPrimaries;
            SourceColorSpace = videoStreamInfo.ColorSpace;
            SourceColorTransfer = videoStreamInfo.ColorTransfer;
            SourceFrameRate = videoStreamInfo.FrameRate;
            SourceVideoEncoder = videoStreamInfo.VideoEncodingCodec;
        }
    }
}
