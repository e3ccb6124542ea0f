/*
 * Paints a preview image scaled to fit inside the padding while keeping its aspect ratio. While
 * there is no bitmap it shows a loading indicator, or a fallback image if loading failed. Stacked
 * items get offset card outlines behind the image. Hovering may darken the image and show a
 * magnifying glass, and clicking while that overlay is shown runs the preview action. Image
 * updates from any thread trigger a repaint on the UI thread, and that subscription is removed
 * when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class PreviewPictureBox : System.Windows.Forms.PictureBox
{
    private static readonly Color BorderColor = Color.FromArgb(128, 128, 128);
    /// <summary>
    /// This is black with alpha 0x7d (125 of 255), which darkens the image without hiding it.
    /// </summary>
    private static readonly Color OverlayColor = Color.FromArgb(0x7d, 0x00, 0x00, 0x00);
    private static readonly Color MagnifyingGlassColor = Color.White;
    /// <summary>
    /// Each stacked card is shifted this many more pixels right and down than the one before it.
    /// </summary>
    private const int OffsetPixels = 3;
    private bool showOverlay;
    private readonly IPreviewImage previewImage;
    private readonly IMetroColorTable colorTable;
    private IContainer components;

    /// <summary>
    /// With no bitmap, the padded client rectangle is returned. Otherwise the image ROI is scaled
    /// by the smaller of the width and height ratios and centred in the whole client area, not in
    /// the padded area. Example: a 356x373 client with padding 30/20 gives 296x333. A 400x300 ROI
    /// then scales by 0.74 to 296x222, placed at (30, 75).
    /// </summary>
    private Rectangle ImageBounds
    {
        get
        {
            var r = Rectangle.FromLTRB(ClientRectangle.Left + Padding.Left, ClientRectangle.Top + Padding.Top, ClientRectangle.Right - Padding.Right, ClientRectangle.Bottom - Padding.Bottom);
            if (previewImage.BitmapPrimitive is null) return r;

            var bitmapRectangle = previewImage.BitmapPrimitive.Roi;

            var w_s = (double)r.Width / bitmapRectangle.Width;
            var h_s = (double)r.Height / bitmapRectangle.Height;

            var scale = Math.Min(w_s, h_s);
            r.Width = (int)(bitmapRectangle.Width * scale);
            r.Height = (int)(bitmapRectangle.Height * scale);
            r.X = (ClientRectangle.Width - r.Width) / 2;
            r.Y = (ClientRectangle.Height - r.Height) / 2;

            return r;
        }
    }

    private bool ShowOverlay
    {
        get => showOverlay;
        // This does nothing if the value is unchanged. Update forces the repaint immediately, so
        // the overlay follows the mouse without lag.
        set
        {
            if (showOverlay == value) return;
            showOverlay = value;
            Cursor = showOverlay ? Cursors.Hand : Cursors.Arrow;
            Invalidate();
            Update();
        }
    }

    public PreviewPictureBox(IPreviewImage previewImage, IMetroColorTable colorTable)
    {
        InitializeComponent();
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        this.previewImage = previewImage;
        this.colorTable = colorTable;

        // The handler is declared before it is assigned so that the lambda can call itself again
        // through Invoke when raised off the UI thread.
        EventHandler imageUpdateEventHandler = null;

        imageUpdateEventHandler = (sender, args) =>
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => imageUpdateEventHandler(sender, args)));
                    return;
                }

                Refresh();
            }
            catch (ObjectDisposedException)
            {
                // The form may have been closed  and disposed
            }
        };

        previewImage.Updated += imageUpdateEventHandler;
        Disposed += (sender, args) => previewImage.Updated -= imageUpdateEventHandler;
    }

    protected override void OnPaint(PaintEventArgs paintEventArgs)
    {
        base.OnPaint(paintEventArgs);
        if (!previewImage.Enabled) return;
        // This state means no bitmap yet. A loading indicator is shown unless loading failed, in
        // which case the fallback image is shrunk to fit.
        if (previewImage.BitmapPrimitive is null)
        {
            if (!previewImage.FailedToLoadImage)
            {
                Indicator.PaintThumbnailLoadingDark(paintEventArgs.Graphics, ImageBounds, colorTable);
                return;
            }

            paintEventArgs.Graphics.DrawImage(Zaldaren.ContentLibrary.Resources.Properties.Resources.Unavailable320px, DrawingHelper.ShrinkImageToFit(ImageBounds, Zaldaren.ContentLibrary.Resources.Properties.Resources.Unavailable320px));
            return;
        }
        using (GdiSafeLock.Enter())
        {
            // The stacked cards are drawn before the image so that the image covers their top-left
            // parts, and the overlay comes last on top of both.
            PaintOffsetRectangles(paintEventArgs, ImageBounds);
            PaintImage(paintEventArgs.Graphics, ImageBounds);
            if (ShowOverlay)
                PaintLockedOverlay(paintEventArgs.Graphics, ImageBounds);
        }
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        base.OnDoubleClick(e);

        // A click with the overlay shown already runs Execute in OnMouseDown. Skipping here stops
        // a double-click from running it twice.
        if (ShowOverlay) return;

        previewImage.Execute();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The overlay shows only when the preview allows it and the cursor is inside the fitted
        // image, not merely the padding.
        ShowOverlay = previewImage.ShowLockedOverlayOnHover && ImageBounds.Contains(e.Location);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        ShowOverlay = false;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (!ShowOverlay) return;

        previewImage.Execute();
    }

    private void PaintOffsetRectangles(PaintEventArgs paintEventArgs, Rectangle imageBounds)
    {
        // A StackCount of N draws N-1 cards, so 0 or 1 draws none. For example, 3 gives cards
        // offset by 3 and 6 px.
        if (previewImage.StackCount == 0) return;

        var paintRectangles = new Rectangle[previewImage.StackCount - 1];

        for (var i = 0; i < paintRectangles.Length; i++)
        {
            var rectangle = imageBounds;
            rectangle.Offset(OffsetPixels * (i + 1), OffsetPixels * (i + 1));
            paintRectangles[i] = rectangle;
        }

        using (var pen = new Pen(BorderColor))
            foreach (var rectangle in paintRectangles.Reverse())
            {
                paintEventArgs.Graphics.FillRectangle(Brushes.White, rectangle);
                paintEventArgs.Graphics.DrawRectangle(pen, rectangle);
            }
    }

    private void PaintImage(Graphics graphics, Rectangle imageBounds)
    {
        graphics.DrawBitmapPrimitive(previewImage.BitmapPrimitive, imageBounds);
        if (!previewImage.DrawBorder) return;
        // The outline runs from one pixel above and left of the image to its Right and Bottom.
        // Because DrawRectangle includes those edges, the border surrounds the image's pixels on
        // all four sides.
        using (var pen = new Pen(BorderColor))
            graphics.DrawRectangle(pen, Rectangle.FromLTRB(imageBounds.Left - 1, imageBounds.Top - 1,
                imageBounds.Right, imageBounds.Bottom));
    }

    private static void PaintLockedOverlay(Graphics graphics, Rectangle imageBounds)
    {
        using (var overlayBrush = new SolidBrush(OverlayColor))
        {
            graphics.FillRectangle(overlayBrush, imageBounds);
            // The glass is given half the image width and the Center() of the bounds, so it scales
            // with the preview.
            Indicator.PaintMagnifyingGlass(graphics, MagnifyingGlassColor, imageBounds.Width / 2, imageBounds.Center());
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }
}
