using Zaldaren.Video.Encoder;

namespace Zaldaren.Video.Design;

public static class FileHelper
{
    #region Public Methods

    /// <summary>
    /// Any format other than WebM falls back to ".mp4".
    /// </summary>
    public static string GetFileExtensionFromOutputFormat(ExportVideoFormat videoFormat)
    {
        return videoFormat switch
        {
            ExportVideoFormat.Mp4 => ".mp4",
            ExportVideoFormat.WebM => ".webm",
            _ => ".mp4"
        };
    }

    #endregion Public Methods
}
