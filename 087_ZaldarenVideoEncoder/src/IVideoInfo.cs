using Zaldaren.Video.Encoder.MediaInfo;
using System.Drawing;
namespace Zaldaren.Video.Encoder;
public interface IVideoInfo
{
    string FileName { get; }

    bool HasAudio { get; }

    bool HasVideo { get; }

    // width and height in pixels
    Size BaseFrameSize { get; }

    // width and height in pixels
    Size FrameSize { get; }

    /// <summary>
    /// Unit is not stated here, unlike durationMs in IMediaInfoService.
    /// </summary>
    double Duration { get; }

    // frames per second
    float FrameRate { get; }
    /// <summary>
    /// Colour fields are raw strings as reported, possibly empty when absent.
    /// </summary>
    string ColorPrimaries { get; }
    string ColorSpace { get; }
    string ColorTransfer { get; }
    VideoEncodingCodec VideoEncodingCodec { get; }
}
