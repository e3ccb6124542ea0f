/*
 * Renders a URL in the hidden browser and keeps a screenshot of it as a thumbnail. When the base
 * class reports a finished page, HandleCompletion grabs the control window. SaveThumbnail drops
 * single-colour captures and copies the client area into a 24-bit bitmap. GetThumbnail runs a
 * message loop on the parking window until Ready fires, copies the thumbnail out and disposes the
 * renderer, which ends the loop.
 */
namespace Zaldaren.Web;

using Zaldaren.Runtime.Remoting;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Loads a URL into an offscreen WebBrowser control using STA.
/// </summary>
[ToolboxItem(false)]
[CLSCompliant(false)]
public sealed class WebBrowserRenderer : HiddenWebBrowser
{
    /// <summary>
    /// Owned by the renderer and disposed with it; null until a capture succeeds, or when the
    /// capture was a single colour.
    /// </summary>
    private Bitmap thumbnail;

    public Bitmap Thumbnail => thumbnail;

    public WebBrowserRenderer(Size preferredSize) : base(preferredSize)
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && thumbnail is not null)
        {
            thumbnail.Dispose();
            thumbnail = null;
        }
    }

    /// <summary>
    /// Runs on the dispatcher after the throttled completion signal. It always returns true, so
    /// Ready is raised even when no thumbnail was kept.
    /// </summary>
    protected override bool HandleCompletion()
    {
        using (var image = new Window(Handle).GetScreenShot() as Bitmap)
        {
            SaveThumbnail(image);
        }
        return true;
    }

    private void SaveThumbnail(Bitmap image)
    {
        if (image is not null)
        {
            // A capture of one colour, such as an empty page, leaves the thumbnail null, so
            // GetThumbnail returns null.
            if (ImageIsHomogenous(image))
            {
                thumbnail = null;
                return;
            }

            int w = ClientRectangle.Width;
            int h = ClientRectangle.Height;

            thumbnail = new(w, h, PixelFormat.Format24bppRgb);
            thumbnail.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (Graphics gr = Graphics.FromImage(thumbnail))
            {
                gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // Source and destination rectangles are both the client size, so the top-left
                // client area is copied one to one, with no scaling.
                gr.DrawImage(image, new Rectangle(0, 0, w, h), new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height), GraphicsUnit.Pixel);
            }
        }
    }

    /// <summary>
    /// Compares every pixel's three bytes with the first pixel and stops at the first difference.
    /// </summary>
    private static unsafe bool ImageIsHomogenous(Bitmap bitmap)
    {
        var data = bitmap.LockBits(
                new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadOnly,
                PixelFormat.Format24bppRgb);

        try
        {
            var stride = data.Stride;
            byte* scan = (byte*)data.Scan0;
            // Skips the padding at the end of each row; e.g. width 10 gives 30 bytes of pixels, so
            // a stride of 32 leaves 2.
            var nOffset = stride - bitmap.Width * 3;
            byte? r = null, g = null, b = null;

            for (int y = 0; y < bitmap.Height; ++y)
            {
                for (int x = 0; x < bitmap.Width; ++x)
                {
                    if (r == null)
                    {
                        r = scan[0];
                        g = scan[1];
                        b = scan[2];
                    }
                    else if (r != scan[0] || g != scan[1] || b != scan[2])
                    {
                        return false;
                    }

                    scan += 3;
                }
                scan += nOffset;
            }

            return true;
        }
        finally
        {
            // Unlocking in finally also covers the early return from inside the loop.
            bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// Gets the thumbnail.
    /// </summary>
    /// <param name="preferredSize">Size of the preferred.</param>
    /// <param name="url">The URL.</param>
    /// <returns>The image.</returns>
    public static Image GetThumbnail(Size preferredSize, string url)
    {
        var apartmentState = Thread.CurrentThread.GetApartmentState();

        Bitmap bmp = null;
        var renderer = new WebBrowserRenderer(preferredSize);
        renderer.Ready += (sender, args) =>
        {
            if (renderer.Thumbnail is not null)
            {
                // The copy is needed because disposing the renderer on the next line also disposes
                // its thumbnail.
                bmp = new Bitmap(renderer.Thumbnail);
            }

            renderer.Dispose();
        };

        // The parking window is the context's main form; once disposing the renderer closes it,
        // the loop ends and Application.Run returns.
        using (var context = new ApplicationContext(renderer.ParkingWindow))
        {
            try
            {
                renderer.Url = new Uri(url);
                // Blocks this thread until the parking window closes, which happens only after
                // Ready fires.
                Application.Run(context);
            }
            catch (UriFormatException)
            {
                // For instance on files that are not complete
                return null;
            }
        }

        return bmp;
    }
}
