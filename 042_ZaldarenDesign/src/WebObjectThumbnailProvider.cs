/*
 * Produces thumbnails for web objects and online videos. YouTube videos ask the video object for a
 * thumbnail. Other sources are rendered on a background worker: the embed code is written to
 * temporary local web files and captured by a browser renderer, while the caller waits up to three
 * seconds. If the render fails or times out, a grey default image may be substituted. An optional
 * overlay callback can draw on that image, and it is flagged as a placeholder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Zaldaren.ComponentModel;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Web;

namespace Zaldaren.Design;

public static class WebObjectThumbnailProvider
{
    /// <summary>
    /// Upper bound on how long the calling thread blocks for the background render before falling
    /// back.
    /// </summary>
    private const int ThumbnailGenerationTimeoutMilliseconds = 3000;
    private const int SlideSizeFontRatio = 17;

    public static Image GenerateWebObjectPlaceholder(string url, Size slideSize)
    {
        var image = new Bitmap(slideSize.Width, slideSize.Height);
        // Integer division: for a 1280x720 slide, the smaller side is 720, giving a font size of
        // 720 / 17 = 42.
        var fontSize = Math.Min(slideSize.Width, slideSize.Height) / SlideSizeFontRatio;

        using (var graphics = Graphics.FromImage(image))
        {
            WebObjectPainter.PaintWebObjectPlaceholder(graphics, new RectangleF(0, 0, slideSize.Width, slideSize.Height), url, true, fontSize, 1f);
        }

        return image;
    }

    /// <summary>
    /// Wraps the URL in an iframe of the requested size and renders it without a default fallback.
    /// On failure or timeout the returned holder can therefore have no image.
    /// </summary>
    public static WebObjectThumbnail Generate(string url, Size requestedSize, Action<DrawOverlayArgs> drawOverlayAction)
    {
        var embedCode = CreateEmbedCodeFromUrlComponents(url, requestedSize);
        var onlineVideo = OnlineVideoFactory.Create(embedCode, true);
        return GetOnlineThumbnail(onlineVideo, false, drawOverlayAction);
    }

    public static Image Generate(IOnlineVideo onlineVideo, Size requestedSize, Action<DrawOverlayArgs> drawOverlayAction, out bool placeholderImageGenerated)
    {
        Image image;
        switch (onlineVideo.SourceType)
        {
            case VideoSourceType.YouTube:
                var youTubeThumbnail = GetYouTubeThumbnail(onlineVideo, requestedSize);
                // When YouTube returns no thumbnail, the grey default image is drawn instead, and
                // the placeholder flag reports it.
                image = youTubeThumbnail != null ? youTubeThumbnail.Image : CreateDefaultThumbnail(requestedSize, onlineVideo.EmbedCode, drawOverlayAction);
                placeholderImageGenerated = youTubeThumbnail == null;
                break;
            default:
                var thumbnail = GetOnlineThumbnail(onlineVideo, true, drawOverlayAction);
                // The rendered or default image is copied into a new Bitmap and the source is
                // disposed, so the returned image is the caller's own copy.
                using (var sourceImage = thumbnail.Image)
                {
                    image = new Bitmap(sourceImage);
                }
                placeholderImageGenerated = thumbnail.ImageIsPlaceholder;
                break;
        }

        return image;
    }

    private static string CreateEmbedCodeFromUrlComponents(string url, Size requestedSize) => $"<iframe src=\"{url}\" width=\"{requestedSize.Width}\" height=\"{requestedSize.Height}\" frameborder=\"0\" webkitAllowFullScreen mozallowfullscreen allowFullScreen></iframe>";

    private static Image CreateDefaultThumbnail(Size requestedSize, String embedCode, Action<DrawOverlayArgs> drawOverlay)
    {
        var image = new Bitmap(requestedSize.Width, requestedSize.Height);

        using (var graphics = Graphics.FromImage(image))
        {
            graphics.Clear(Color.FromArgb(128, 128, 128));
        }

        // The overlay callback receives the bitmap and the URL parsed back out of the embed code,
        // so it can draw onto the grey image.
        drawOverlay?.Invoke(new DrawOverlayArgs(image, EmbedCodeComponents.FromEmbedCode(embedCode).Url));

        return image;
    }

    private static WebObjectThumbnail GetOnlineThumbnail(IOnlineVideo onlineVideo, bool generateDefaultImage, Action<DrawOverlayArgs> drawOverlayAction)
    {
        Image image = null;
        // Set by the worker when rendering ends, whether or not an image was produced.
        var autoReset = new AutoResetEvent(false);

        var webObjectThumbnail = new WebObjectThumbnail();

        using (var backgroundWorker = new STABackgroundWorker("STA Background Worker"))
        {
            backgroundWorker.DoWork += (sender, args) =>
                                       {
                                           image = GetOnlineThumbnailCore(onlineVideo);

                                           if (image != null)
                                           {
                                               webObjectThumbnail.Image = image;
                                           }
                                           autoReset.Set();
                                       };
            backgroundWorker.RunWorkerAsync();

            using (new Zaldaren.Windows.Forms.WaitCursor())
            {
                // Falls back when the wait times out or the render returned null. With
                // generateDefaultImage false, the image stays null and the placeholder flag stays
                // false.
                if (!autoReset.WaitOne(ThumbnailGenerationTimeoutMilliseconds) ||
                    image == null)
                {
                    image = generateDefaultImage ? CreateDefaultThumbnail(onlineVideo.Dimensions, onlineVideo.EmbedCode, drawOverlayAction) : null;
                    webObjectThumbnail.ImageIsPlaceholder = generateDefaultImage;
                }

                // Fills the holder only if the worker has not already set it, so a successful
                // render is never overwritten by the fallback.
                if (webObjectThumbnail.Image == null)
                {
                    webObjectThumbnail.Image = image;
                }

                return webObjectThumbnail;
            }
        }
    }

    private static Image GetOnlineThumbnailCore(IOnlineVideo onlineVideo)
    {
        // The embed code becomes temporary local files, which the finally block deletes even when
        // rendering throws.
        var webFiles = LocalWebFiles.Create(onlineVideo.EmbedCode, true);
        try
        {
            return WebBrowserRenderer.GetThumbnail(onlineVideo.Dimensions, webFiles.HtmlFilePath);
        }
        finally
        {
            webFiles.Delete();
        }
    }

    /// <summary>
    /// May return null, which Generate treats as a missing thumbnail.
    /// </summary>
    private static IOnlineVideoThumbnail GetYouTubeThumbnail(IOnlineVideo onlineVideo, Size requestedSize) => 
        onlineVideo.GetThumbnail(requestedSize);
}
