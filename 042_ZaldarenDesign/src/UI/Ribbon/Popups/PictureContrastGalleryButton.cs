/*
 * Shows one contrast level as a gallery button by drawing a shared stock icon through a color
 * matrix that scales each channel around mid-gray. The constructor caches the level and
 * description for its enum value, and DrawContent builds the matrix from that level on each paint.
 * Selecting the button makes the owning popup raise its contrast event before base selection
 * handling. The item is 190 by 44, with a 32 by 32 picture inset by 2 pixels and text from x 54.
 */
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using Zaldaren.Enums;


namespace Zaldaren.Design.UI.Ribbon.Popups
{
    /// <summary>Represents a picture contrast gallery button.</summary>
    public sealed partial class PictureContrastGalleryButton
        : RibbonGalleryButton
    {
        /// <summary>
        /// Returning true opts this button into the base class's live preview support.
        /// </summary>
        protected override bool SupportsLivePreview => true;

        /// <summary>
        /// The outer size is 190 by 44 less the padding; with padding of 4 on every side, the
        /// result is 182 by 36.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context)
            => new Size(190 - Padding.Horizontal, 44 - Padding.Vertical);

        protected override Size MeasureContent()
        {
            // The fixed 32 by 32 content box is the base for both the highlight and the icon.
            return new Size(32,32);
        }

        protected override void DrawCurrentHighlight(RenderingContext context)
        {
            // The highlight uses the full content box grown by 4 and moved 2 to the right: 32 by
            // 32 becomes 40 by 40.
            Rectangle rect = ContentBounds;
            rect.Inflate(4, 4);
            rect.Offset(2, 0);
            DrawHighlight(context, rect, 0.6, 0.6);
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            // The shared image is not disposed here; only the ImageAttributes is.
            Image img = StockResources.GetSharedImage(StockImages.ImageBrightnessMultiplyCH);
            Rectangle bounds = ContentBounds;
            // Shrinking by 2 on each side turns the 32 by 32 box into 28 by 28, so the icon sits
            // inside the highlight frame.
            bounds.Inflate(-2,-2);
            bounds.Offset(2,0);
            using(ImageAttributes att = new ImageAttributes())
            {
                // The level is read as a percentage: a level of 40 gives a multiplier of 1.4, a
                // level of -40 gives 0.6, and a level of -100 gives 0.
                float multiplier = 1.0f + (((float)this.level) / 100.0f);
                // The offset keeps mid-gray fixed. With a multiplier of 1.4 the offset is -0.2, so
                // 0.5 stays 0.5 and 0.75 becomes 0.85. With 0.6 the offset is 0.2, so 0.75 becomes
                // 0.65. With 0 every channel becomes 0.5.
                float offset = 0.5f * (1.0f - multiplier);
                // The diagonal scales red, green and blue while alpha stays 1. The last row adds
                // the offset after scaling.
                var colormatrix = new ColorMatrix(new[]{
                    new float[] { multiplier, 0, 0, 0, 0},
                    new float[] { 0, multiplier, 0, 0, 0},
                    new float[] { 0, 0, multiplier, 0, 0},
                    new float[] { 0, 0, 0, 1, 0},
                    new []{ offset, offset, offset, 0, 1f}});

                att.SetColorMatrix(colormatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                // Drawing the whole source rectangle into the bounds scales the icon to 28 by 28
                // while the matrix is applied.
                context.Graphics.DrawImage(img, bounds, 0,0,img.Width, img.Height, GraphicsUnit.Pixel, att);
            }
        }

        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            // Text always starts at x 54 and replaces the X the base layout passed in.
            bounds.X = 54;
            // The ClearType hint is set on the shared Graphics and is not restored afterwards.
            context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            // The popup raises its selection event before base.OnSelected runs.
            this.Popup.NotifyPictureContrastSelected(this.Contrast);
            return base.OnSelected(e);
        }

        /// <summary>Gets the <see cref="PictureContrast"/> this button represents.</summary>
        /// <remarks><para>This property is read-only.</para></remarks>
        public Zaldaren.Enums.PictureContrast Contrast => this.contrast;

        /// <summary>Gets the <see cref="PictureContrastRibbonPopup"/> that contains this button.</summary>
        /// <remarks><para>This property is read-only.</para></remarks>
        public PictureContrastRibbonPopup Popup => this.popup;

        private readonly PictureContrastRibbonPopup popup;
        /// <summary>
        /// The initializer value is always replaced by the constructor argument.
        /// </summary>
        private readonly PictureContrast contrast = PictureContrast.Default;
        /// <summary>
        /// Caches the attribute's level so painting does not repeat the lookup.
        /// </summary>
        private readonly float level;

        /// <summary>Initializes a new instance of the <see cref="PictureContrastGalleryButton"/> class.</summary>
        /// <param name="popup">Reference to the <see cref="PictureContrastRibbonPopup"/> containing this button.</param>
        /// <param name="contrast">The <see cref="PictureContrast"/> this button represents.</param>
        public PictureContrastGalleryButton(PictureContrastRibbonPopup popup, PictureContrast contrast)
        {
            this.InitializeComponent();
            this.popup = popup;
            this.contrast = contrast;
            // The attribute's Level is read directly, so the value must have a contrast attribute;
            // PopulateGallery only builds buttons for such values.
            var picturecontrast = PictureContrastAttribute.GetPictureContrast(contrast);
            this.Text = PictureInfo.GetDescription(contrast);
            this.level = picturecontrast.Level;
        }
    }
}
