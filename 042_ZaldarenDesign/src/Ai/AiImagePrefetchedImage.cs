/*
 * Holds one downloaded generated image as its source URL, raw bytes and a display-ready
 * ImageSource, plus a settable media library flag.
 */
using System.Windows.Media;

namespace Zaldaren.Design.Ai;

public sealed class AiImagePrefetchedImage
{
    public AiImagePrefetchedImage(string downloadUrl, byte[] imageBytes, ImageSource displayImage)
    {
        DownloadUrl = downloadUrl;
        ImageBytes = imageBytes;
        DisplayImage = displayImage;
    }

    public string DownloadUrl { get; }

    public byte[] ImageBytes { get; }

    public ImageSource DisplayImage { get; }

    public bool AddedToMediaLibrary { get; set; }
}
