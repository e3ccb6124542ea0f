/*
 * Read-only snapshot of a probed media file. Container flags, duration, sizes and frame rate come
 * straight from the constructor, while the color and codec fields are taken from the supplied
 * VideoStreamInfo.
 */
using System.Drawing;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Video.Encoding;

public sealed class VideoInfo : IVideoInfo
{
    /// <summary>
    /// Internal, so only this assembly builds instances; every property is get-only and fixed once
    /// this constructor returns, and the four stream fields hold what videoStream had at this
    /// moment.
    /// </summary>
    internal VideoInfo(
        string fileName,
        bool hasVideo,
        bool hasAudio,
        double duration,
        Size baseFrameSize,
        Size frameSize,
        float frameRate,
        VideoStreamInfo videoStream)
    {
        FileName = fileName;
        HasVideo = hasVideo;
        HasAudio = hasAudio;
        Duration = duration;
        BaseFrameSize = baseFrameSize;
        FrameSize = frameSize;
        FrameRate = frameRate;
        ColorPrimaries = videoStream.ColorPrimaries;
        ColorSpace = videoStream.ColorSpace;
        ColorTransfer = videoStream.ColorTransfer;
        VideoEncodingCodec = videoStream.VideoEncodingCodec;
    }

    public string FileName { get; }
    public Size BaseFrameSize { get; }
    public Size FrameSize { get; }
    public bool HasVideo { get; }
    public bool HasAudio { get; }
    public double Duration { get; }
    public float FrameRate { get; }
    public string ColorPrimaries { get; }
    public string ColorSpace { get; }
    public string ColorTransfer { get; }
    public VideoEncodingCodec VideoEncodingCodec { get; }
}
