/*
 * A gallery button that displays one cursor image from its ICursorImageInfo item and reports
 * selection to the owning popup through IGalleryEvents. CursorImage builds a cached bitmap from
 * the item's icon the first time it is read. Large icons are resized with a 32 by 32 target, and
 * smaller ones are copied. The button owns that bitmap and disposes it along with itself. Inside a
 * RibbonGallery it draws the gallery highlight, plus an extra highlight when Current, and then
 * draws the cursor centred on a bordered white 44 by 44 tile.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class MouseGalleryButton : RibbonGalleryButton<ICursorImageInfo>
    {
        /// <summary>
        /// May be null; OnSelected then skips the notification and only runs the base behaviour.
        /// </summary>
        private readonly IGalleryEvents<MouseGalleryButton> popup;
        /// <summary>
        /// Cached copy built by CursorImage and owned by this button; released in Dispose.
        /// </summary>
        private Image image;

        public MouseGalleryButton(IGalleryEvents<MouseGalleryButton> popup, ICommand command, ICursorImageInfo cursor)
            : base(command, cursor)
        {
            this.popup = popup;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ShowText = false;
        }

        /// <summary>
        /// The button measures a fixed 48 by 48, whatever the cursor image size.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context)
        {
            return new Size(48, 48);
        }

        /// <summary>
        /// The content area is 56 minus the padding on each axis; for example, 4 pixels of padding
        /// on every side gives 56 - 8 = 48 by 48.
        /// </summary>
        protected override Size MeasureContent()
        {
            return new Size(56 - Padding.Horizontal, 56 - Padding.Vertical);
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            if (popup != null)
            {
                popup.NotifyItemSelected(this);
            }

            // The popup is notified before the base selection logic runs.
            return base.OnSelected(e);
        }

        protected override void DrawBackground(RenderingContext context)
        {
            // The gallery-style highlight is used only when the parent is a RibbonGallery; in any
            // other parent the base background is drawn.
            if (ParentItem is RibbonGallery)
            {
                GetHighlightInformation(out var abase, out var acolor);
                DrawHighlight(context, Bounds, abase, acolor);

                if (Current)
                {
                    DrawCurrentHighlight(context);
                }
            }
            else
            {
                base.DrawBackground(context);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposing || image == null)
            {
                return;
            }

            image.Dispose();
            image = null;
        }

        public Image CursorImage
        {
            get
            {
                // Lazy build: while Item is null, this stays null and is retried on every read.
                if (image == null && Item != null)
                {
                    // Fetching the icon and copying its image happen under the item's SyncRoot,
                    // the same lock ThemeCursorExists takes on cursor items.
                    lock (Item.SyncRoot)
                    {
                        // The icon is disposed when the using block ends, so the cached image must
                        // be a separate copy (a Resize result or a new Bitmap) and not the icon's
                        // own image.
                        using (var icon = Item.GetIcon())
                        {
                            var obj = icon?.Image;
                            if (obj != null)
                            {
                                // Only an oversize icon is resized, and a 32 by 32 target is
                                // passed whatever the source proportions; for example, a 64 by 48
                                // icon is requested at 32 by 32.
                                if (obj.Width > 32 || obj.Height > 32)
                                {
                                    image = obj.Resize(32, 32, InterpolationMode.HighQualityBicubic);
                                }
                                else
                                {
                                    image = new Bitmap(obj);
                                }
                            }
                        }
                    }
                }
                return image;
            }
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            // With no cursor image, the base content drawing is used instead of the tile.
            if (CursorImage != null)
            {
                var bounds = Bounds;
                var width = CursorImage.Width;
                var height = CursorImage.Height;
                // Centres the image in the button and then moves it 2 pixels down; for example, a
                // 48 by 48 button and a 32 by 32 image give an offset of (8, 10).
                bounds.Offset((bounds.Width - width) / 2, (bounds.Height - height) / 2 + 2);
                bounds.Width = width;
                bounds.Height = height;

                var rectangle = Bounds;
                var tileWidth = 44;
                var tileHeight = 44;
                // Centres a 44 by 44 tile; in a 48 by 48 button the offset is (2, 2).
                rectangle.Offset((int) ((rectangle.Width - tileWidth) / 2f), (int) ((rectangle.Height - tileHeight) / 2f));
                rectangle.Width = tileWidth;
                rectangle.Height = tileHeight;

                context.Graphics.FillRectangle(Brushes.White, rectangle);
                // A one-pixel GDI+ rectangle outline covers width + 1 by height + 1 pixels, so
                // shrinking by 1 keeps the border inside the filled 44 by 44 tile.
                rectangle.Width -= 1;
                rectangle.Height -= 1;
                context.Graphics.DrawRectangle(Pens.Black, rectangle);

                // The cursor is drawn last so it sits on top of the white tile and its border.
                context.Renderer.DrawImage(context, bounds, CursorImage, state);
            }
            else
            {
                base.DrawContent(context,state);
            }
        }
    }
}
