/*
 * A gallery button that shows a layout's thumbnail and display name and reports the layout to its
 * owning popup when selected. The thumbnail is fetched asynchronously from the layout. Reading
 * Image starts a request when there is no usable thumbnail and none is pending, and a stock
 * placeholder is shown meanwhile. The callback stores the result and invalidates the drawing, so
 * the next paint reads the new image. One lock is shared by the Image getter, the callback and
 * Dispose. A replaced thumbnail is disposed only on the following Image read.
 */
using System;
using System.Drawing;

using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class LayoutGalleryButton : RibbonGalleryButton
{
    /// <summary>
    /// The pending thumbnail request; it is non-null while a request is in flight and cleared by
    /// the callback.
    /// </summary>
    private IAsyncResult _result;
    private readonly object _thumblocker = new object();
    /// <summary>
    /// An identifier fixed for this button and passed with every thumbnail request.
    /// </summary>
    private readonly Guid thumbnailid = Guid.NewGuid();
    private IThumbnail _thumb = null;
    private IThumbnail _staleThumb = null;
    /// <summary>
    /// Set by Dispose so that a callback arriving later discards its thumbnail instead of storing
    /// it.
    /// </summary>
    private bool _disposed;
    private readonly ILayout layout;
    private readonly LayoutRibbonPopup popup;

    private void InitializeComponent()
    {
        this.LabelAlignment = Alignment.NearCenter;
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // The button is 108 wide and 114 tall less padding, so the label has room below the square
        // thumbnail area.
        return new Size(108 - this.Padding.Horizontal, 114 - this.Padding.Vertical);
    }

    /// <summary>
    /// The label comes from the layout when there is one, so whatever is assigned to Text is then never shown.
    /// </summary>
    public override string Text
    {
        get => this.Layout != null ? this.Layout.LayoutDisplayName : base.Text;
        set => base.Text = value;
    }

    public override Image Image
    {
        get
        {
            lock (_thumblocker)
            {
                // A replaced thumbnail is released here, once the previous draw has finished with
                // it.
                if (_staleThumb != null)
                {
                    _staleThumb.Dispose();
                    _staleThumb = null;
                }

                // The requested thumbnail size; with a padding of 4 on each side it is 100. A
                // cached thumbnail with a different preferred size is treated as out of date.
                var size = 108 - this.Padding.Horizontal;

                if (_thumb == null || !_thumb.IsValid || _thumb.PreferredSize != size)
                {
                    // Only one request runs at a time; while one is pending, reads return the
                    // existing thumbnail or the placeholder.
                    if (_result == null)
                    {
                        var thumbnailFactory = this.Layout;
                        if (thumbnailFactory != null)
                        {
                            if (_result != null)
                            {
                                thumbnailFactory.Cancel(_result);
                            }
                            // No request is made when the padding leaves a size of zero or less.
                            if (size > 0)
                            {
                                _result = thumbnailFactory.BeginGetThumbnail(GetThumbnailCallback, size, thumbnailid);
                            }
                        }
                    }
                }

                // An out-of-date thumbnail is still returned while its replacement is being
                // fetched.
                if (_thumb != null)
                {
                    return _thumb.Image;
                }
            }

            return StockResources.GetSharedImage(StockImages.LayoutMissing);
        }
        // Assigned images are ignored; the image always comes from the thumbnail or the
        // placeholder.
        set { }
    }

    private void GetThumbnailCallback(IAsyncResult asyncResult)
    {
        lock (_thumblocker)
        {
            var thumbnailFactory = this.Layout;
            // After Dispose, the request is still ended so its thumbnail can be released.
            if (_disposed)
            {
                // A request that finishes after Dispose is released at once.
                thumbnailFactory?.EndGetThumbnail(asyncResult)?.Dispose();
            }
            else if (thumbnailFactory != null)
            {
                var newThumb = thumbnailFactory.EndGetThumbnail(asyncResult);
                // The old thumbnail is kept until the next Image read, so an image still being
                // drawn on the UI thread is never disposed.
                if (_thumb != null && !ReferenceEquals(_thumb, newThumb))
                {
                    _staleThumb?.Dispose();
                    _staleThumb = _thumb;
                }
                _thumb = newThumb;
                // Invalidation makes the button redraw, and that redraw reads Image, which picks
                // up the new thumbnail and releases the stale one.
                this.InvalidateDrawing();
            }

            // Cleared on every path so that the next Image read may start a new request.
            _result = null;
        }
    }

    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        // The text area is extended into the bottom padding so wrapped, centred labels have room;
        // prefix characters are not drawn as underlines.
        bounds.Height += this.Padding.Bottom;
        gdi32.DrawText(context.Graphics, text, font, color, bounds, DrawTextFlags.DT_CENTER | DrawTextFlags.DT_WORDBREAK | DrawTextFlags.DT_HIDEPREFIX);
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // Reading Image here can start a thumbnail request.
        Image image = this.Image;
        if (image != null)
        {
            Graphics graphics = context.Graphics;
            Rectangle bounds = this.ContentBounds;

            using (Pen pen = new Pen(Color.FromArgb(98, 108, 129)))
            {
                // A dark outer frame and a white inner frame each take one pixel per side. For
                // 100x106 content, the image is fitted into the remaining 96x102.
                graphics.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
            }
            bounds.Inflate(-1, -1);

            graphics.DrawRectangle(Pens.White, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
            bounds.Inflate(-1, -1);

            bounds = DrawingHelper.ShrinkImageToFit(bounds, new Rectangle(0, 0, image.Width, image.Height), image);
            // Draw Image (Image is drawn within the content bounds excluding a border)
            context.Renderer.DrawImage(context, bounds, image, state);
            return;
        }
        base.DrawContent(context, state);
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // The popup is told which layout this button stands for before the base selection handling
        // runs.
        this.popup.NotifyLayoutSelected(this.layout);
        return base.OnSelected(e);
    }

    public ILayout Layout => this.layout;

    public LayoutRibbonPopup Popup => this.popup;

    /// <summary>
    /// The display name is passed on as the base text, but the Text getter reads it from the layout
    /// anyway.
    /// </summary>
    public LayoutGalleryButton(LayoutRibbonPopup popup, ILayout layout) : this(layout.LayoutDisplayName)
    {
        this.popup = popup;
        this.layout = layout;
    }

    public LayoutGalleryButton(string text) : base(text)
    {
        this.InitializeComponent();
    }

    public LayoutGalleryButton() : this(string.Empty)
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            lock (_thumblocker)
            {
                // The flag is set under the lock before cancelling, so a callback waiting on the
                // lock sees it and disposes its own result.
                _disposed = true;
                if (_result != null)
                {
                    this.Layout?.Cancel(_result);
                }

                if (_thumb != null)
                {
                    _thumb.Dispose();
                    _thumb = null;
                }

                if (_staleThumb != null)
                {
                    _staleThumb.Dispose();
                    _staleThumb = null;
                }
            }
        }

        // The base is disposed after the thumbnail state is released.
        base.Dispose(disposing);
    }
}
