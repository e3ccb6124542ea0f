using System;
using System.Drawing;

namespace ElbeLia.Controls;

/// <summary>
/// Freezes the whole desktop in one image and cuts the selected regions out of it (the screenshot
/// overlay's capture). Written from its caller, the screenshot clipping form.
/// </summary>
internal sealed class ScreenshotClipper : IDisposable
{
    private readonly IDesktop desktop;
    private Bitmap? desktopImage;

    public ScreenshotClipper(IDesktop desktop)
    {
        this.desktop = desktop;
    }

    /// <summary>
    /// The size, in pixels, of the last region cut out; empty until one is.
    /// </summary>
    public SizeF PreferredSize { get; private set; }

    /// <summary>
    /// Copies every monitor's content into one image whose origin is the virtual screen's top left
    /// corner. The image stays owned by the clipper.
    /// </summary>
    public Image GetDesktopImage()
    {
        var bounds = desktop.VirtualScreenBounds;
        desktopImage?.Dispose();
        desktopImage = new Bitmap(bounds.Width, bounds.Height);
        using (var graphics = Graphics.FromImage(desktopImage))
        {
            desktop.CopyToGraphics(graphics, bounds.X, bounds.Y, 0, 0, bounds.Size);
        }
        return desktopImage;
    }

    /// <summary>
    /// A new image of the region (in the frozen image's coordinates), cut to the image's bounds;
    /// null when nothing was frozen or the region is empty.
    /// </summary>
    public Image? ClipDesktopImage(Rectangle bounds)
    {
        if (desktopImage is null)
        {
            return null;
        }

        bounds.Intersect(new Rectangle(Point.Empty, desktopImage.Size));
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return null;
        }

        var clip = desktopImage.Clone(bounds, desktopImage.PixelFormat);
        PreferredSize = clip.Size;
        return clip;
    }

    public void Dispose()
    {
        desktopImage?.Dispose();
        desktopImage = null;
    }
}
