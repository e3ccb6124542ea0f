/*
 * Contract that returns a media file's duration, channel count, bitrate, frequency and file type
 * through out parameters, alongside a bool result.
 */
namespace Zaldaren.Video.Encoder;
public interface IMediaInfoService
{
    bool GetMediaFileInfo(string mediaFile, out double durationMs, out int channels, out int bitrate, out int frequency, out string fileType);
}
