namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.Publish;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Provides a ribbon popup that allows user to select slide.
/// </summary>
public sealed class SlideMetadataRibbonPopup : RibbonContextPopup
{
    private static readonly Size ViewportSize = new(325, 320);

    private readonly IProjectMetadata projectMetadata;
    private readonly Metadata metadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="SlideMetadataRibbonPopup" /> class.
    /// </summary>
    /// <param name="projectMetadata">The project metadata.</param>
    /// <param name="metadata">The metadata.</param>
    public SlideMetadataRibbonPopup(IProjectMetadata projectMetadata, Metadata metadata)
    {
        this.projectMetadata = projectMetadata;
        this.metadata = metadata;
        InitializeComponent();
    }

    /// <summary>
    /// Notifies that a slide was selected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnSlideSelected(SlideMetadataEventArgs e)
    {
        // Handlers receive a null sender, not this popup.
        SlideSelected?.Invoke(null, e);
    }

    /// <summary>
    /// Notifies the slide selected.
    /// </summary>
    /// <param name="slideMetadata">The slide metadata.</param>
    private void NotifySlideSelected(ISlideMetadata slideMetadata)
    {
        OnSlideSelected(new SlideMetadataEventArgs(slideMetadata));
    }

    /// <summary>
    /// Occurs when slide selected.
    /// </summary>
    public event EventHandler<SlideMetadataEventArgs> SlideSelected;

    /// <summary>
    /// Notifies that a thumbnail was selected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnThumbnailSelected(ThumbnailEventArgs e)
    {
        // Handlers receive a null sender, not this popup.
        ThumbnailSelected?.Invoke(null, e);
    }

    /// <summary>
    /// Notifies the thumbnail selected.
    /// </summary>
    /// <param name="thumbnail">The selected thumbnail.</param>
    /// <param name="thumbnailFilePath">The path of the selected thumbnail file.</param>
    private void NotifyThumbnailSelected(Image thumbnail, string thumbnailFilePath)
    {
        OnThumbnailSelected(new ThumbnailEventArgs(thumbnail, thumbnailFilePath));
    }

    /// <summary>
    /// Occurs when thumbnail selected.
    /// </summary>
    public event EventHandler<ThumbnailEventArgs> ThumbnailSelected;

    /// <summary>
    ///     Releases the unmanaged resources used by the
    ///     <see cref="T:System.Windows.Forms.Control">Control</see> and its child
    ///     controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    ///     <b>true</b> to release both managed and
    ///     unmanaged resources; <b>false</b> to release only unmanaged
    ///     resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Fields are nulled after disposal so a repeated Dispose call does not dispose them again.
        if (disposing)
            if (gallery is not null)
            {
                gallery.Dispose();
                gallery = null;
            }

        if (disposing)
            if (menu is not null)
            {
                menu.Dispose();
                menu = null;
            }
    }

    private void InitializeComponent()
    {
        gallery = new RibbonPopupGallery();

        Items.Add(gallery);
        gallery.ViewportSize = ViewportSize;
        ResizableGallery = gallery;
        ResizeType = PopupResizeType.Horizontal;

        var item = new RibbonMenuItem(Properties.Resources.PictureFromFile)
        {
            Image = StockResources.GetSharedImage(StockImages.PictureFromFile16x16)
        };
        item.Activate += browseItem_Activate;

        menu = new RibbonMenu();
        menu.Items.Add(item);

        Items.Add(menu);
    }

    private void browseItem_Activate(object sender, EventArgs e)
    {
        // Image.FromFile throws if the file is not a readable image; such a file is ignored.
        // The image keeps the file open until it is disposed, and the event handlers receive it.
        if (new MediaBrowser().Browse(out string path))
        {
            Image image;
            try
            {
                image = Image.FromFile(path);
            }
            catch (Exception ex) when (ex is OutOfMemoryException or ArgumentException or IOException)
            {
                return;
            }

            NotifyThumbnailSelected(image, path);
        }
    }

    private RibbonPopupGallery gallery;

    private RibbonMenu menu;

    /// <summary>
    /// Raises the BeforePopup event and populates the gallery.
    /// </summary>
    /// <param name="e">A <see cref="BeforePopupEventArgs" /> of the event data.</param>
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateGallery();
    }

    /// <summary>
    /// Populates the gallery.
    /// </summary>
    public void PopulateGallery()
    {
        // Items are built only on the first call. Later calls just refresh which button is
        // Current. Scenes with no slides get no heading.
        if (gallery.Items.Count == 0)
            foreach (ISceneMetadata sceneMetadata in projectMetadata.SceneMetadatas)
                if (sceneMetadata.SlideMetadatas.Count > 0)
                {
                    gallery.Items.Add(new RibbonPopupHeading
                    {
                        Text = sceneMetadata.Name
                    });

                    foreach (ISlideMetadata slideMetadata in sceneMetadata.SlideMetadatas)
                        gallery.Items.Add(new SlideMetadataGalleryButton(this, slideMetadata));
                }

        // With nothing in the gallery there is nothing to mark.
        if (gallery.Items.Count == 0)
            return;

        // Only the first button whose slide is the same reference as ThumbnailSlideMetadata is
        // marked, and every other button is cleared.
        var first = false;

        // ReSharper disable once LoopCanBePartlyConvertedToQuery
        foreach (WidgetBase widget in gallery.Items)
            if (widget is SlideMetadataGalleryButton metadataGalleryButton)
            {
                if (!first && metadataGalleryButton.SlideMetadata == metadata.ThumbnailSlideMetadata)
                {
                    metadataGalleryButton.Current = true;
                    first = true;
                }
                else
                {
                    metadataGalleryButton.Current = false;
                }
            }
    }

    private sealed class SlideMetadataGalleryButton : RibbonGalleryButton
    {
        public SlideMetadataGalleryButton(SlideMetadataRibbonPopup popup, ISlideMetadata slideMetadata)
            : base(slideMetadata.Name)
        {
            InitializeComponent();
            this.popup = popup;
            this.slideMetadata = slideMetadata;
        }

        protected override void Dispose(bool disposing)
        {
            // Important so that the child image gets freed and the thumb thread can complete
            if (disposing)
                lock (thumbLocker)
                {
                    disposed = true;
                    if (asyncResult is not null)
                    {
                        IThumbnailFactory pendingFactory = SlideMetadata as IThumbnailFactory;
                        pendingFactory?.Cancel(asyncResult);
                        asyncResult = null;
                    }

                    if (thumbnailProvider is not null)
                    {
                        thumbnailProvider.Dispose();
                        thumbnailProvider = null;
                    }

                    staleThumbnailProvider?.Dispose();
                    staleThumbnailProvider = null;
                }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            LabelAlignment = Alignment.Far;
        }

        private const int ThumbWidth = 108;
        private const int ThumbHeight = 114;

        private static readonly Color BorderColor = Color.FromArgb(98, 108, 129);
        private readonly SlideMetadataRibbonPopup popup;
        private readonly ISlideMetadata slideMetadata;
        private IAsyncResult asyncResult;
        private bool disposed;
        private readonly object thumbLocker = new();

        private readonly Guid thumbnailId = Guid.NewGuid();
        private IThumbnail thumbnailProvider;
        private IThumbnail staleThumbnailProvider;

        public override string Text
        {
            get => slideMetadata.Name;
            set => base.Text = value;
        }

        public override Image Image
        {
            get => GetThumbnail();
            // Assignments are ignored because the image always comes from the slide thumbnail.
            // NullImage is empty for the same reason.
            set { }
        }

        public ISlideMetadata SlideMetadata => slideMetadata;

        /// <summary>
        /// The thumbnail area less padding. For example, with Padding.Horizontal of 8 this is 108 -
        /// 8 = 100.
        /// </summary>
        private int Width => ThumbWidth - Padding.Horizontal;

        private int Height => ThumbHeight - Padding.Vertical;

        protected override Size MeasureCore(RenderingContext context) => new(Width, Height);

        protected override void NullImage()
        {
        }

        /// <summary>
        /// Draws the value into the specified context.
        /// </summary>
        /// <param name="context">Data associated with the rendering process.</param>
        /// <param name="bounds">The area to draw within.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="textFormat">Text format information.</param>
        /// <param name="state">The state of the widget to render.</param>
        /// <param name="color">The text color.</param>
        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font,
            TextFormattingInformation textFormat, DrawState state, Color color)
        {
            var textFormatFlags = TextFormatFlags.TextBoxControl | TextFormatFlags.EndEllipsis |
                                  TextFormatFlags.HidePrefix | TextFormatFlags.PreserveGraphicsClipping |
                                  TextFormatFlags.PreserveGraphicsTranslateTransform;

            // Lets the label extend into the bottom padding.
            bounds.Height += Padding.Bottom;
            Size size = TextRenderer.MeasureText(text, font);
            // Names that fit are centred. Longer ones stay left-aligned and end in an ellipsis, so
            // the start of the name stays visible.
            if (size.Width <= bounds.Width)
                textFormatFlags |= TextFormatFlags.HorizontalCenter;

            gdi32.DrawText(context.Graphics, text, font, bounds, color, textFormatFlags);
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            Image image = Image;
            if (image is not null)
            {
                Graphics graphics = context.Graphics;
                Rectangle rect = ContentBounds;

                using (var pen = new Pen(BorderColor))
                {
                    // DrawRectangle covers width + 1 pixels, so subtracting 1 keeps the outline
                    // inside ContentBounds.
                    graphics.DrawRectangle(pen, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                }

                rect.Inflate(-1, -1);
                graphics.DrawRectangle(Pens.White, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                // Two 1-pixel frames, the outer coloured and the inner white, inset the image by 2
                // pixels per side. For example, a 100x106 area leaves 96x102 for the image.
                rect.Inflate(-1, -1);

                rect = DrawingHelper.ShrinkImageToFit(rect, new Rectangle(0, 0, image.Width, image.Height), image);
                context.Renderer.DrawImage(context, rect, image, state);
            }
            else
            {
                base.DrawContent(context, state);
            }
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            // Subscribers are told about the selection before the base handling runs.
            popup.NotifySlideSelected(slideMetadata);
            return base.OnSelected(e);
        }

        #region Thumbnail provider

        /// <summary>
        /// Reading Image lands here, so painting drives the fetch. A new request starts only when
        /// there is no usable provider (none yet, invalid, or sized for a different width) and none
        /// is pending. Until the callback delivers one, and whenever Width is zero or less, the
        /// blank stock image is returned.
        /// </summary>
        private Image GetThumbnail()
        {
            lock (thumbLocker)
            {
                // A replaced provider is released here, once the previous draw has finished with
                // its image.
                staleThumbnailProvider?.Dispose();
                staleThumbnailProvider = null;

                int width = Width;
                if (thumbnailProvider is null || !thumbnailProvider.IsValid || thumbnailProvider.PreferredSize != width)
                    if (asyncResult is null)
                    {
                        IThumbnailFactory thumbnailFactory = SlideMetadata as IThumbnailFactory;
                        if (thumbnailFactory is not null)
                        {
                            if (asyncResult is not null)
                                thumbnailFactory.Cancel(asyncResult);

                            // The requested size is the current Width, and GetThumbnail compares
                            // it to PreferredSize. A padding change therefore leads to a new
                            // request.
                            if (width > 0)
                                asyncResult = thumbnailFactory.BeginGetThumbnail(GetThumbnailCallback, width,
                                    thumbnailId);
                        }
                    }

                if (thumbnailProvider is not null)
                    return thumbnailProvider.Image;
            }

            // Return a default thumbnail.
            return StockResources.GetSharedImage(StockImages.Document016);
        }

        /// <summary>
        /// Takes the same lock as GetThumbnail, so the provider and the pending request change
        /// together. InvalidateDrawing forces a repaint, which reads Image again and picks up the
        /// new provider.
        /// </summary>
        private void GetThumbnailCallback(IAsyncResult newAsyncResult)
        {
            lock (thumbLocker)
            {
                IThumbnailFactory thumbnailFactory = SlideMetadata as IThumbnailFactory;
                if (thumbnailFactory is not null)
                {
                    IThumbnail newProvider = thumbnailFactory.EndGetThumbnail(newAsyncResult);
                    if (disposed)
                    {
                        newProvider?.Dispose();
                    }
                    else
                    {
                        // The old provider is kept until the next Image read, so an image still
                        // being drawn on the UI thread is never disposed.
                        if (thumbnailProvider is not null && thumbnailProvider != newProvider)
                        {
                            staleThumbnailProvider?.Dispose();
                            staleThumbnailProvider = thumbnailProvider;
                        }

                        thumbnailProvider = newProvider;
                        InvalidateDrawing();
                    }
                }

                // Cleared even when no factory is present, so a later Image read can start a fresh
                // request.
                asyncResult = null;
            }
        }

        #endregion
    }
}
