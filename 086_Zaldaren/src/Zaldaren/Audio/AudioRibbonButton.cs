using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Audio
{
	using DrawingRectangle = Rectangle;
	using WinFormsRectangle = Rectangle;

    /// <summary>
    /// Ribbon button customized to draw buttons.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class AudioRibbonButton : Zaldaren.Windows.Forms.Ribbon.RibbonButtonBase
    {
        #region Animation

        /// <summary>
        /// Animation is kept only in high-contrast mode; in any other mode it is stopped right
        /// after the base class starts it.
        /// </summary>
        protected override void OnAnimationStarted(AnimationContext context)
        {
            base.OnAnimationStarted(context);
            if (!SystemInformation.HighContrast)
            {
                StopAnimation();
            }
        }
        #endregion

        /// <summary>
        /// Any exception thrown by the base mouse-down handling is swallowed, so a press never
        /// propagates an error out of the button.
        /// </summary>
        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                base.OnMouseDown(e);
            }
            catch { }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioRibbonButton"/> class.
        /// </summary>
        /// <param name="text">Display text of the button.</param>
        public AudioRibbonButton(string text)
            : base(text)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioRibbonButton"/> class.
        /// </summary>
        public AudioRibbonButton()
        { }
        #region Measurement and Layout

        /// <summary>
        /// Calculates the size of the content of the widget.
        /// </summary>
        /// <returns>
        /// The calculated size.
        /// </returns>
        protected override Size MeasureContent()
        {
            // Only the height is overridden; the width still comes from the base measurement.
            Size size = base.MeasureContent();
            // force height to cover 2 rows
            size.Height = TextContentRelation == Zaldaren.Ribbon.TextContentRelation.ContentAboveText ? 32 : 16;
            return size;
        }

        /// <summary>
        /// Gets the default padding between image and text.
        /// </summary>
        /// <value>
        /// The padding value in 96 dpi.
        /// </value>
        protected override int ContentTextPadding
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Draws the content of the widget using the specified context.
        /// </summary>
        /// <param name="context">The rendering context.</param>
        /// <param name="state">The draw state.</param>
        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            if (Image != null)
            {
                // Starts from the content bounds and grows them to fit the image width before
                // drawing.
                RectangleF layout = ContentBounds;
                layout = DrawingHelper.GrowRectangleToFitWidth(layout, new RectangleF(0, 0, Image.Width, Image.Height));
                context.Renderer.DrawImage(context, Rectangle.Round(layout), Image, state);
            }
            else
                base.DrawContent(context, state);
        }

        /// <summary>
        /// Draws the text label.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="bounds">The bounds of the text.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="textFormat">The text format to use.</param>
        /// <param name="state">The draw state.</param>
        /// <param name="color">The color to use.</param>
        protected override void DrawText(RenderingContext context, WinFormsRectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            // With the image above the text, the label gets a fixed band starting at y 42 and 40
            // pixels high, aligned to the top, with no format flags.
            if (TextContentRelation == Zaldaren.Ribbon.TextContentRelation.ContentAboveText)
            {
                textFormat.StringFormat.LineAlignment = StringAlignment.Near;
                textFormat.StringFormat.FormatFlags = 0;
                bounds.Y = 42;
                bounds.Height = 40;
                // A drop-down arrow needs room, so the label moves down 6 more pixels, to y 48.
                if (DropDownStyle != DropDownStyle.None && PopupWidget != null)
                    bounds.Y += 6;
            }
            base.DrawText(context, bounds, text, font, textFormat, state, color);
        }

        #endregion
    }
}
