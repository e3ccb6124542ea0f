/*
 * Base class for ribbon gallery buttons that show a character thumbnail and report clicks to a
 * selection notifier. A button starts with a placeholder bitmap painted with a loading indicator.
 * Whenever the Image getter finds no real image, it starts one background render. That render
 * first tries the shared cache under the subclass's CachedItemKey, otherwise calls the subclass's
 * Render and caches the result. The shrunk bitmap is assigned back on the captured context and the
 * task field is cleared, so a later read can start another render. Subclasses supply the cache
 * key, the rendering and the Matches test.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.UI
{
    internal abstract class CharacterGalleryButton<T> : RibbonGalleryButton, ICharacterGalleryButton
        where T : ICharacterConfiguration
    {
        #region Fields

        /// <summary>
        /// Set from Dispose so the Image getter stops starting renders once disposal begins.
        /// </summary>
        private bool isDisposing;
        /// <summary>
        /// Cleared once the rendered image is assigned, so each button runs at most one background render at a time.
        /// </summary>
        private Task<Image> imageTask;
        /// <summary>
        /// Square placeholder of contentDimension pixels, owned by this button and disposed with
        /// it; returned whenever no rendered image is set.
        /// </summary>
        private readonly Image workingImage;

        private readonly ICharacterSelectionNotifier notifier;
        private readonly string text;
        private readonly int contentDimension;
        private readonly SuperToolTip superToolTip;
        protected readonly T characterConfiguration;
        protected readonly ICharacterFactory characterFactory;
        protected readonly ICacheFactory cacheFactory;
        protected readonly ICacheKeyCalculator cacheKeyCalculator;

        #endregion

        #region Properties

        /// <summary>
        /// Key for this button's entry in the shared cache; it is read on the background render
        /// thread.
        /// </summary>
        protected abstract string CachedItemKey { get; }

        public override string Text
        {
            get { return this.text; }
        }

        public override SuperToolTip ToolTip
        {
            get { return this.superToolTip; }
        }

        public override Image Image
        {
            get
            {
                Image image = base.Image;

                // The image gets set to null when deselected. This will ensure the image is regenerated if needed.
                if (image == null && this.imageTask == null && !this.isDisposing)
                {
                    RenderImageAsync().Forget(nameof(Image));
                }

                // We need to be constantly setting the image to null to save memory. This will add an overhead of reloading the images, but that is better than holding them in limited space memory
                // and then crashing the application with an out of memory exception. If the cache has it in it will be shown
                if (image == null)
                {
                    image = this.workingImage;
                }

                return image;
            }

            set { base.Image = value; }
        }

        protected int ContentDimensionPixels
        {
            get { return this.contentDimension; }
        }

        #endregion

        #region Initialization

        protected CharacterGalleryButton
        (
            ICharacterSelectionNotifier notifier,
            T characterConfiguration,
            ICharacterFactory characterFactory,
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            string text,
            int contentDimension
        )
        {
            this.notifier = notifier;
            this.characterConfiguration = characterConfiguration;
            this.characterFactory = characterFactory;
            this.cacheFactory = cacheFactory;
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.text = text;
            this.contentDimension = contentDimension;
            this.superToolTip = new SuperToolTip(text);
            this.ShowText = true;
            // The placeholder is square like MeasureContent and painted once here, so the first
            // paint already has an image to draw.
            this.workingImage = new Bitmap(contentDimension, contentDimension);
            using (Graphics workingGraphics = Graphics.FromImage(this.workingImage))
            {
                Indicator.PaintThumbnailLoading(
                    workingGraphics,
                    new RectangleF(Point.Empty, new SizeF(contentDimension, contentDimension)),
                    MetroTheme.ColorTable.IndicatorThumbnailLoadingLightBorderColor);
            }
        }

        #endregion

        #region Methods

        public void Select()
        {
            Current = true;
        }

        public void Deselect()
        {
            Current = false;
        }

        /// <summary>
        /// The notifier is told before the base handling runs, and both run under a wait cursor.
        /// </summary>
        protected override bool OnSelected(ActivateEventArgs activateEventArgs)
        {
            using (new WaitCursor())
            {
                notifier.NotifySelected(this.characterConfiguration);
                return base.OnSelected(activateEventArgs);
            }
        }

        protected override Size MeasureContent()
        {
            return new Size(ContentDimensionPixels, ContentDimensionPixels);
        }

        protected override void DrawContent(Zaldaren.Ribbon.Rendering.RenderingContext renderingContext, Zaldaren.Ribbon.Rendering.DrawState drawState)
        {
            // Image may be the placeholder or the rendered bitmap; either is scaled to fit the
            // content bounds.
            Rectangle displayBounds = DrawingHelper.ShrinkRectangleToFit(ContentBounds, new Rectangle(Point.Empty, Image.Size));
            renderingContext.Renderer.DrawImage(renderingContext, displayBounds, Image, drawState);
        }

        protected override void DrawHighlight(Zaldaren.Ribbon.Rendering.RenderingContext renderingContext, Rectangle bounds, double highlightOpacity, double pushOpacity)
        {
            // Overriding this prevents a highlight being applied before the Image has been set.
            if (base.Image != null)
            {
                base.DrawHighlight(renderingContext, bounds, highlightOpacity, pushOpacity);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Recorded before the base runs, so an Image read during base disposal starts no
            // render. The placeholder is disposed only on the explicit path, not from a finalizer.
            this.isDisposing = disposing;
            base.Dispose(disposing);
            if (!disposing)
                return;

            this.workingImage.Dispose();
        }

        /// <summary>
        /// Used by the gallery provider to pick the one button to select for the current
        /// configuration.
        /// </summary>
        public abstract bool Matches(ICharacterConfiguration other);

        private async Task RenderImageAsync()
        {
            // Task.Run keeps the cache lookup and rendering off the UI thread.
            // ConfigureAwait(true) resumes on the captured context, so the Image setter and the
            // clearing of imageTask run there. The cache stores the BitmapPrimitive as rendered,
            // and both the hit and the miss return it shrunk to ContentDimensionPixels square.
            Image = await (this.imageTask = Task.Run<Image>(() =>
                {
                    BitmapPrimitive bitmap = this.cacheFactory.Cache.Get<BitmapPrimitive>(CachedItemKey);
                    if (bitmap != null)
                        return bitmap.ShrinkToBitmap(new Size(ContentDimensionPixels, ContentDimensionPixels));

                    bitmap = BitmapPrimitive.FromBitmapStream(Render);
                    this.cacheFactory.Cache.Add<BitmapPrimitive>(CachedItemKey, bitmap);

                    return bitmap.ShrinkToBitmap(new Size(ContentDimensionPixels, ContentDimensionPixels));
                }))
                .ConfigureAwait(true);
            this.imageTask = null;
        }

        /// <summary>
        /// Called on a thread-pool thread, only when the cache has no entry for CachedItemKey.
        /// </summary>
        protected abstract Stream Render();

        #endregion
    }
}
