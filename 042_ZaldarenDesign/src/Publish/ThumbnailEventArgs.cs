using System;
using System.Drawing;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Carries the picture chosen from a file as the course thumbnail, with the file's path.
/// </summary>
public sealed class ThumbnailEventArgs : EventArgs
{
    public ThumbnailEventArgs(Image thumbnail, string thumbnailFilePath)
    {
        Thumbnail = thumbnail;
        ThumbnailFilePath = thumbnailFilePath;
    }

    public Image Thumbnail { get; }

    public string ThumbnailFilePath { get; }
}
