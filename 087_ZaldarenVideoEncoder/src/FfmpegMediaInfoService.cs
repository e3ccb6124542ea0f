using System.Linq;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// The audio facts of a media file, read through ffprobe (MediaInfoReader).
/// </summary>
public sealed class FfmpegMediaInfoService : IMediaInfoService
{
    public bool GetMediaFileInfo(string mediaFile, out double durationMs, out int channels, out int bitrate, out int frequency, out string fileType)
        => GetMediaFileInfoStatic(mediaFile, out durationMs, out channels, out bitrate, out frequency, out fileType);

    /// <summary>
    /// The duration in ms and the first audio stream's channels, bit rate (bit/s), sampling
    /// frequency (Hz) and codec name. False, with the duration still set, when the file has no
    /// audio stream.
    /// </summary>
    public static bool GetMediaFileInfoStatic(string mediaFile, out double durationMs, out int channels, out int bitrate, out int frequency, out string fileType)
    {
        channels = 0;
        bitrate = 0;
        frequency = 0;
        fileType = string.Empty;

        var mediaInfo = MediaInfoReader.ReadMediaInfo(mediaFile);
        durationMs = mediaInfo.Duration.TotalMilliseconds;
        var audio = mediaInfo.AudioStreams.FirstOrDefault();
        if (audio == null)
        {
            return false;
        }

        channels = audio.NumberOfChannels;
        bitrate = audio.BitRate;
        frequency = audio.SamplingFrequency;
        fileType = audio.Encoder;
        return true;
    }
}
