using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// An image attached to the next prompt (pasted, dropped or taken from a picture on the slide): the image
/// at full size, which is sent with the prompt, and a small copy that the prompt box shows.
/// </summary>
internal sealed class ChatAttachmentViewModel : IChatAttachment
{
    private const int ThumbnailSize = 128;

    public ChatAttachmentViewModel(Image image, string sourceShapeId = null, string filePath = null)
    {
        FullSizeImageBytes = ToPng(image);
        var scale = Math.Min(1.0, (double)ThumbnailSize / Math.Max(image.Width, image.Height));
        using var thumbnail = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
        ThumbnailImageBytes = ToPng(thumbnail);
        SourceShapeId = sourceShapeId;
        FilePath = filePath;
    }

    public byte[] ThumbnailImageBytes { get; }

    public byte[] FullSizeImageBytes { get; }

    public string SourceShapeId { get; }

    /// <summary>
    /// The file the image came from; null for an image from the clipboard or the slide.
    /// </summary>
    public string FilePath { get; }

    private static byte[] ToPng(Image image)
    {
        using var stream = new MemoryStream();
        image.Save(stream, ImageFormat.Png);
        return stream.ToArray();
    }
}
