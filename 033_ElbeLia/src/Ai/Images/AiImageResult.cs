/*
 * Holds one generated image with its download URL and preloaded bytes, and disposing it releases
 * only the Image.
 */
using System.Drawing;
using System;

namespace ElbeLia.Ai.Images;

internal sealed class AiImageResult : IDisposable
{
    public AiImageResult(Image image, string downloadUrl, byte[] preloadedImageBytes)
    {
        Image = image;
        DownloadUrl = downloadUrl;
        PreloadedImageBytes = preloadedImageBytes;
    }

    public Image Image { get; }

    public string DownloadUrl { get; }

    public byte[] PreloadedImageBytes { get; }

    public void Dispose()
    {
        Image?.Dispose();
    }
}
