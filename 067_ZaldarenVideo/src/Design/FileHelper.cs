/*
 * Maps an export format to an output file extension with a leading dot. VP9 WebM gives .webm, and
 * every other value gives .mp4.
 */
using Zaldaren.Video.Encoder;

namespace Zaldaren.Video.Design;

public static class FileHelper
{
    #region Public Methods

    public static string GetFileExtensionFromOutputFormat(ExportVideoFormat videoFormat)
    {
        return videoFormat switch
        {
            ExportVideoFormat.H264MP4 => ".mp4",
            ExportVideoFormat.VP9WEBM => ".webm",
            _ => ".mp4"
        };
    }

    #endregion Public Methods
}
