/*
 * Declares one method that reports a media file's duration, channels, bitrate, frequency and type
 * through out parameters.
 */
namespace Zaldaren.Video.Encoder;

public interface IMP4Encoder
{
    bool GetMediaFileInfo(string mediaFile, out double durationMs, out int channels, out int bitrate, out int frequency, out string fileType);
}
