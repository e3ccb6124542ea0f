/*
 * Ribbon button that shows its Text in the theme's beta font colour and resizes its width whenever
 * Text changes. OnTextChanged measures with the same font CreateFont returns for painting. Each
 * CreateFont call makes a new font, which OnTextChanged and PaintText dispose after use.
 * CreatePath gives a plain rectangle. PaintBorder draws nothing and BorderColor repeats FillColor,
 * so only the fill and the text are visible.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    internal class ProjectReportABugButton : MetroButton
    {
        #region Constants
        /// <summary>
        /// Pixels added to the measured text width, e.g. text 50 px wide makes the button 58 px.
        /// </summary>
        private const int TextMargin = 8;
        #endregion

        #region Overrides
        /// <summary>
        /// The width follows Text, so setting Text is what sizes the button.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Empty or null text leaves the current width unchanged.
            if (!string.IsNullOrEmpty(Text))
            {
                using (var font = CreateFont())
                {
                    var size = System.Windows.Forms.TextRenderer.MeasureText(Text, font);
                    var bounds = Bounds;

                    bounds.Width = size.Width + TextMargin;

                    Bounds = bounds;
                }
            }
        }

        protected override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.Rectangle bounds)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();

            // Shrinking by one pixel keeps an outlined path's right and bottom edges inside the
            // bounds, since a drawn rectangle covers width plus one pixel.
            bounds.Width--;
            bounds.Height--;

            path.AddRectangle(bounds);

            return path;
        }

        protected override void PaintBorder(Graphics graphics, System.Drawing.Drawing2D.GraphicsPath path)
        {
           //this implementation is empty as the border color is the same as the fill color which makes this control invisible
        }

        protected override Font CreateFont()
        {
            return new DeviceIndependentFont(
                MetroTheme.Fontname,
                MetroTheme.DefaultFontSize,
                FontStyle.Regular,
                GraphicsUnit.Pixel,
                (byte)1,
                default,
                true);
        }

        /// <summary>
        /// Disabled takes precedence over pressed; pressed and hover both use the pushed caption
        /// colour, and otherwise the window colour is used.
        /// </summary>
        protected override Color FillColor
        {
            get
            {
                var color = ColorTable.WindowColor;

                if (!Enabled)
                    color = ColorTable.ButtonNormalDisabledColor;
                else if (MouseIsPressed)
                    color = ColorTable.CaptionButtonPushedColor;
                else if (MouseIsOver)
                    color = ColorTable.CaptionButtonPushedColor;

                return color;
            }
        }

        /// <summary>
        /// Border and fill always share a colour, so no separate outline shows.
        /// </summary>
        protected override Color BorderColor => FillColor;

        /// <summary>
        /// Text is centred on one line within the bounds passed in.
        /// </summary>
        protected override void PaintText(Graphics graphics, System.Drawing.Rectangle bounds)
        {
            using (var font = CreateFont())
            {
                MetroRenderer.DrawText(
                    graphics, Text, font,
                    bounds, MetroTheme.ColorTable.BetaButtonFontColor,
                    System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.SingleLine | System.Windows.Forms.TextFormatFlags.VerticalCenter);
            }
        }
        #endregion
    }
}
