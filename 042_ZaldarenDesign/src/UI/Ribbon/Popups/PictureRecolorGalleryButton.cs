/*
 * Shows one recolor choice as a 44 by 44 swatch with no text. It paints a white square, then draws
 * a shared gray stock image either through a color matrix built from the recolor's theme color or,
 * when there is no matrix, under a solid fill of that color. The tooltip carries the description,
 * and it is built on first read. Selecting the button makes the owning popup raise its recolor
 * event before base selection handling.
 */
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using Zaldaren.Enums;


namespace Zaldaren.Design.UI.Ribbon.Popups
{
    /// <summary>Represents a picture recolor gallery button.</summary>
    public sealed partial class PictureRecolorGalleryButton
        : RibbonGalleryButton
    {
        /// <summary>
        /// Returning true opts this button into the base class's live preview support.
        /// </summary>
        protected override bool SupportsLivePreview => true;

        /// <summary>
        /// The item is square: 44 by 44 less the padding, so padding of 4 on every side gives 36 by
        /// 36.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context)
            => new Size(44 - Padding.Horizontal, 44 - Padding.Vertical);

        protected override Size MeasureContent()
        {
            // The 36 by 36 content box is the area that DrawContent fills with white.
            return new Size(36,36);
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            Rectangle bounds = ContentBounds;
            // The white square stays as the background around the image.
            context.Graphics.FillRectangle(Brushes.White, bounds);

            Image img = StockResources.GetSharedImage(StockImages.ImageRecolorGray);
            // The image is moved 4 pixels in and drawn at its own size rather than scaled to the
            // content box.
            bounds.Offset(4, 4);
            bounds.Size = img.Size;
            using (ImageAttributes att = new ImageAttributes())
            {
                ColorMatrix matrix = null;
                Color color = Color.Empty;
                // For None, no attribute is looked up, so the matrix stays null and the color
                // stays Color.Empty.
                if (this.recolor != PictureRecolor.None)
                {
                    var recolor = PictureRecolorAttribute.GetPictureRecolor(this.recolor);
                    var themecolor = recolor.GetColor();
                    // The theme color is resolved against the current drawing theme, so the swatch
                    // follows theme changes on repaint.
                    color = themecolor.ToColor(ProjectProvider.DrawingTheme);
                    matrix = AppearancePainter.GetColorMatrix(this.Recolor, color,recolor.Type);
                }

                if (matrix != null)
                {
                    // Without a matrix, the attributes carry no adjustment and the image is drawn
                    // as is.
                    att.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                }

                context.Graphics.DrawImage(img, bounds, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);

                // When there is no matrix, the image bounds are filled with the color. For None
                // this is Color.Empty, whose alpha is 0, so nothing visible is painted and the
                // plain gray image shows. For a value that yields no matrix, a solid swatch covers
                // the image.
                if (matrix == null)
                {
                    using (var brush = new SolidBrush(color))
                    {
                        context.Graphics.FillRectangle(brush, bounds);
                    }
                }
            }
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            // The popup raises its selection event before base.OnSelected runs.
            this.Popup.NotifyPictureRecolorSelected(this.Recolor);
            return base.OnSelected(e);
        }

        /// <summary>Gets the <see cref="PictureRecolor"/> this button represents.</summary>
        /// <remarks><para>This property is read-only.</para></remarks>
        public Zaldaren.Enums.PictureRecolor Recolor => this.recolor;

        /// <summary>Gets the <see cref="PictureRecolorRibbonPopup"/> that contains this button.</summary>
        /// <remarks><para>This property is read-only.</para></remarks>
        public PictureRecolorRibbonPopup Popup => this.popup;

        /// <summary>Gets or sets the <see cref="SuperToolTip"/> associated with this item.</summary>
        public override Zaldaren.Ribbon.ToolTips.SuperToolTip ToolTip
        {
            get
            {
                // The tooltip is created on the first read and stored through the base setter, so
                // later reads return the same instance. Setting it to null makes the next read
                // rebuild it.
                var tooltip =  base.ToolTip;
                if (tooltip == null)
                {
                    var swatch = PictureRecolorAttribute.GetPictureRecolor(this.recolor);
                    tooltip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(PictureInfo.GetDescription(this.Recolor));
                    base.ToolTip = tooltip;
                }
                return tooltip;
            }
            set => base.ToolTip = value;
        }

        private readonly PictureRecolorRibbonPopup popup;
        /// <summary>
        /// The initializer value is always replaced by the constructor argument.
        /// </summary>
        private readonly PictureRecolor recolor = PictureRecolor.Default;

        /// <summary>Initializes a new instance of the <see cref="PictureRecolorGalleryButton"/> class.</summary>
        public PictureRecolorGalleryButton(PictureRecolorRibbonPopup popup, PictureRecolor recolor)
        {
            // Turns ShowText off, so the description appears only in the tooltip.
            this.InitializeComponent();
            this.popup = popup;
            this.recolor = recolor;
        }
    }
}
