/*
 * Shows a slide's thumbnail, fetched asynchronously, inside the panel, pinned to the top and
 * framed, with an optional red box over a shape. UpdateSlide cancels any pending request and
 * starts a new one. The completion callback can arrive on another thread, so it is marshalled to
 * the UI thread before the bitmap is copied and swapped in. UpdateHighlight maps shape coordinates
 * from slide units to image pixels, and OnPaint maps them again to the drawn rectangle. SyncRoot
 * guards Slide between the UI thread and the callback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.FormView;

[ToolboxItem(false)]
public sealed class ThumbnailPanel : PanelEx
{
    private Image? image;
    private Rectangle highlightrect = Rectangle.Empty;
    private Size size = Size.Empty;
    private readonly Guid thumbnailid = Guid.NewGuid();

    private object SyncRoot = new object();

    public event EventHandler? AfterPainted;

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (image is not null)
        {
            Rectangle imageRect = new Rectangle(0, 0, image.Width, image.Height);
            var location = DrawingHelper.ShrinkRectangleToFit(new Rectangle(0, 0, Width, Height), imageRect);
            // Whatever vertical offset the fit helper chose is dropped, so the image always sits
            // at the top.
            location.Y = 0;

            // Shrinking by 2 on every side leaves room for the two one-pixel borders that
            // PaintFrame draws outside the image.
            location.Inflate(-2, -2);
            e.Graphics.DrawImage(image, location, imageRect, GraphicsUnit.Pixel);

            PaintFrame(e.Graphics, location);

            if (highlightrect != Rectangle.Empty)
            {
                using Pen pen = new Pen(Color.Red, 3);
                // highlightrect is in image pixels. For example, a 400-pixel-wide image drawn 200
                // wide gives a scale of 0.5, so a highlight at X 100 lands at 50 plus location.X.
                float scaleWidth = (float)location.Width / (float)image.Width;
                float scaleHeight = (float)location.Height / (float)image.Height;
                float x = (float)highlightrect.X * scaleWidth + location.X;
                float y = (float)highlightrect.Y * scaleHeight;
                float width = (float)highlightrect.Width * scaleWidth;
                float height = (float)highlightrect.Height * scaleHeight;
                RectangleF highlightRect = new RectangleF(x, y, width, height);
                e.Graphics.DrawRectangle(pen, Rectangle.Round(highlightRect));
            }

            // Raised only after an image has actually been drawn. With no image, subscribers are
            // not notified.
            if (AfterPainted is not null)
            {
                AfterPainted?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    private void PaintFrame(Graphics g, Rectangle imageRect)
    {
        using Pen pen1 = new Pen(Color.White);
        using Pen pen2 = new Pen(MetroTheme.ColorTable.WindowBorderColor);

        // The white border sits one pixel outside the image. The width and height are reduced
        // because DrawRectangle covers width + 1 pixels.
        imageRect.Inflate(1, 1);
        imageRect.Width--;
        imageRect.Height--;
        g.DrawRectangle(pen1, imageRect);

        // The theme-coloured border goes one pixel further out, enclosing the white one.
        imageRect.Inflate(1, 1);
        g.DrawRectangle(pen2, imageRect);
    }

    public void UpdateSlide(ISlide? slide)
    {
        // The old highlight refers to a shape on the previous slide, so it is cleared whatever the
        // new slide is.
        highlightrect = Rectangle.Empty;

        if (slide is null)
        {
            lock (SyncRoot)
            {
                if (Slide is not null)
                {
                    // Cancelling before Slide is replaced keeps an outstanding request from
                    // completing into the new slide.
                    Slide.Cancel(thumbnailResult!);
                    Slide = null;
                    thumbnailResult = null;
                }
            }

            var oldValue = image;
            image = null;
            if (oldValue is not null)
            {
                oldValue.Dispose();
            }
        }
        else
        {
            lock (SyncRoot)
            {
                if (Slide is not null)
                {
                    Slide.Cancel(thumbnailResult!);
                    Slide = null;
                    thumbnailResult = null;
                }

                Slide = slide;
            }
          
            // Asks for a 400-size thumbnail tagged with this panel's id and keeps the async result
            // so a later UpdateSlide can cancel it.
            thumbnailResult = Slide.BeginGetThumbnail(GetThumbnailCallback, 400, thumbnailid);
        }

        Invalidate();
    }

    private ISlide? Slide { get; set; }

    private IAsyncResult? thumbnailResult;

    private void GetThumbnailCallback(IAsyncResult ar)
    {
        ISlide? slide;
        lock (SyncRoot)
        {
            // If Slide was cleared in the meantime, the result is never ended and no image is
            // produced.
            slide = Slide;
        }

        if (slide is not null)
        {
            var thumbnailProvider = slide.EndGetThumbnail(ar);
            UpdateThumbnail(thumbnailProvider);
        }
    }

    private delegate void UpdateThumbnailDelegate(IThumbnail thumbnailProvider);

    private void UpdateThumbnail(IThumbnail thumbnailProvider)
    {
        if (InvokeRequired)
        {
            // Re-enters this method on the UI thread, because the image and Invalidate must only
            // be touched there.
            BeginInvoke(new UpdateThumbnailDelegate(UpdateThumbnail), thumbnailProvider);
        }
        else
        {
            // The provider is disposed on every path, including the early return. The Bitmap copy
            // lets the image outlive it.
            using (thumbnailProvider)
            {
                if (IsDisposed || Slide is null)
                {
                    return;
                }

                // The slide size is kept so that UpdateHighlight can convert shape units to image
                // pixels.
                size = Slide!.Size;
                var oldValue = image;
                image = new Bitmap(thumbnailProvider.Image);
                if (oldValue is not null)
                {
                    oldValue.Dispose();
                }

                Invalidate();
            }
        }
    }

    public void UpdateHighlight(IShape shape)
    {
        if (shape is null)
        {
            highlightrect = Rectangle.Empty;
        }
        else
        {
            if (image is not null)
            {
                // With an 800-unit slide and a 400-pixel image, xscale is 0.5, so a shape at X 200
                // maps to 100. Without an image, the highlight stays unchanged.
                var xscale = (float)image.Width / (float)size.Width;
                var yscale = (float)image.Height / (float)size.Height;
                var x = shape.Location.X * xscale;
                var y = shape.Location.Y * yscale;
                var width = shape.Width * xscale;
                var height = shape.Height * yscale;
                highlightrect = Rectangle.Round(ImagingHelper.NormalizeRectangle(new RectangleF(x, y, width, height)));
            }
        }

        Invalidate();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            // The cached bitmap is owned by this panel and is released only on explicit disposal.
            if (image is not null)
            {
                image.Dispose();
                image = null;
            }
        }
    }
}
