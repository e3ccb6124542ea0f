/*
 * Shows one brightness level as a gallery button by drawing a shared stock icon through a color
 * matrix that adds a fixed offset to the red, green and blue channels. The constructor looks up
 * the level and the description for its enum value, and drawing reuses the cached level. Selecting
 * the button reports its value to the owning popup, which raises its selection event before the
 * base selection handling runs. Sizes are fixed: a 190 by 44 item with a 32 by 32 picture, and
 * text drawn from x 54.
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
    /// <summary>Represents a picture brightness gallery button.</summary>
    public sealed partial class PictureBrightnessGalleryButton
        : RibbonGalleryButton
    {
        /// <summary>
        /// Returning true opts this button into the base class's live preview support.
        /// </summary>
        protected override bool SupportsLivePreview => true;

        /// <summary>
        /// The outer size is 190 by 44 less the padding; with padding of 4 on every side,
        /// Horizontal and Vertical are 8 each, giving 182 by 36.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context)
            => new Size(190 - Padding.Horizontal, 44 - Padding.Vertical);

        protected override Size MeasureContent()
        {
            // The picture area is a fixed 32 by 32, and both DrawContent and DrawCurrentHighlight
            // work from these content bounds.
            return new Size(32,32);
        }

        protected override void DrawCurrentHighlight(RenderingContext context)
        {
            // Growing the bounds by 4 on each side and moving them 2 to the right frames the icon,
            // which DrawContent also moves 2 to the right; a 32 by 32 box becomes 40 by 40.
            Rectangle rect = ContentBounds;
            rect.Inflate(4, 4);
            rect.Offset(2, 0);
            DrawHighlight(context, rect, 0.6, 0.6);
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            // The image comes from a shared store and is not disposed here; only the
            // ImageAttributes is.
            Image img = StockResources.GetSharedImage(StockImages.ImageBrightnessMultiplyHS);
            Rectangle bounds = ContentBounds;
            bounds.Offset(2,0);
            using(ImageAttributes att = new ImageAttributes())
            {
                // Dividing by 255 turns the level into a fraction of the full channel range; a
                // level of 51 gives 0.2, raising each channel by a fifth of full scale, and a
                // negative level lowers them.
                float offset = ((float)this.level) / 255.0f;
                // The diagonal leaves each channel unscaled, and the last row adds the offset
                // after scaling; alpha gets no offset, so transparency is kept.
                var colormatrix = new ColorMatrix(new[]{
                    new float[] { 1, 0, 0, 0, 0},
                    new float[] { 0, 1, 0, 0, 0},
                    new float[] { 0, 0, 1, 0, 0},
                    new float[] { 0, 0, 0, 1, 0},
                    new []{ offset, offset, offset, 0, 1f}});

                att.SetColorMatrix(colormatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                // Drawing the whole source rectangle into the bounds scales the icon to the
                // content box while the matrix is applied.
                context.Graphics.DrawImage(img, bounds, 0,0,img.Width, img.Height, GraphicsUnit.Pixel, att);
            }
        }

        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            // Text always starts at x 54 and replaces whatever X the base layout passed in.
            bounds.X = 54;
            // The ClearType hint is set on the shared Graphics and is not restored afterwards.
            context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            // The popup raises its selection event before base.OnSelected runs.
            this.Popup.NotifyPictureBrightnessSelected(this.Brightness);
            return base.OnSelected(e);
        }

        /// <summary>Gets the <see cref="PictureBrightness"/> this button represents.</summary>
        /// <remarks><para>This property is read-only.</para></remarks>
        public Zaldaren.Enums.PictureBrightness Brightness => this.brightness;

        /// <summary>Gets the <see cref="PictureBrightnessRibbonPopup"/> that contains this button.</summary>
        /// <remarks><para>This property is read-only.</para></remarks>
        public PictureBrightnessRibbonPopup Popup => this.popup;

        private readonly PictureBrightnessRibbonPopup popup;
        /// <summary>
        /// The initializer value is always replaced by the constructor argument.
        /// </summary>
        private readonly Zaldaren.Enums.PictureBrightness brightness = PictureBrightness.Default;
        /// <summary>
        /// The level is cached here so painting does not repeat the attribute lookup.
        /// </summary>
        private readonly float level;

        /// <summary>Initializes a new instance of the <see cref="PictureBrightnessGalleryButton"/> class.</summary>
        /// <param name="popup">Reference to the <see cref="PictureBrightnessRibbonPopup"/> containing this button.</param>
        /// <param name="brightness">The <see cref="PictureBrightness"/> this button represents.</param>
        public PictureBrightnessGalleryButton(PictureBrightnessRibbonPopup popup, Zaldaren.Enums.PictureBrightness brightness)
        {
            // Sets ShowText and places the text underneath the content before Text is assigned
            // below.
            this.InitializeComponent();
            this.popup = popup;
            this.brightness = brightness;
            // The attribute's Level is read without a check, so the value passed in must have a
            // brightness attribute; PopulateGallery only builds buttons for such values.
            var picturebrightness = PictureBrightnessAttribute.GetPictureBrightness(brightness);
            this.Text = PictureInfo.GetDescription(brightness);
            this.level = picturebrightness.Level;
        }
    }
}
