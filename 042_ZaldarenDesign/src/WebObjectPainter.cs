/*
 * Draws the gray boxes, dark text panels and scaled captions that stand in for web content on the
 * design surface and in published images. Except in PaintOverlay, which draws white text only,
 * each caption gets a drop shadow: the string is drawn in black one pixel down and to the right,
 * then in white at the unshifted bounds, centered both ways with ClearType grid fitting. Most
 * painters draw on a Graphics supplied by the caller and may leave its TextRenderingHint changed,
 * while PaintOverlay opens its own Graphics on the overlay image. PaintWebObjectUnavailable paints
 * a background and then hands the centered panel to PaintWebObjectUnavailableOverlay.
 */
using System.Drawing;
using System.Drawing.Text;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design;

/// <summary>
/// Paints a web object.
/// </summary>
public static class WebObjectPainter {
    /// <summary>
    /// Paints the web object placeholder.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="url">The URL.</param>
    /// <param name="includeUrl">if set to <c>true</c> [include URL].</param>
    /// <param name="fontSize">Size of the font.</param>
    /// <param name="alpha">0 to 1.0 value.</param>
    public static void PaintWebObjectPlaceholder(Graphics graphics, RectangleF bounds, string url, bool includeUrl, float fontSize = 14, float alpha = 1) {

        // Convert 0.0-1.0 alpha to 0-255 for Brushes
        int finalAlpha = (int)(255 * alpha);

        // Alpha scales the fill, the border and both text brushes alike. For example, alpha 0.5
        // gives (int)127.5 = 127. A value outside 0 to 1 gives a channel outside 0 to 255, which
        // Color.FromArgb rejects with an ArgumentException.
        using (SolidBrush brush = new SolidBrush(Color.FromArgb(finalAlpha, Color.Gray)))
        using (Pen pen = new Pen(Color.FromArgb(finalAlpha, Color.DarkGray))) {
            graphics.FillRectangle(brush, bounds);
            // The border is drawn after the fill so that the fill does not cover it.
            graphics.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width, bounds.Height);

            if (includeUrl) {
                using (StringFormat formatter = new StringFormat(StringFormat.GenericDefault)) {
                    formatter.LineAlignment = StringAlignment.Center;
                    formatter.Alignment = StringAlignment.Center;
                    string text = string.Format(Properties.Resources.WebOjectNewLineAddressUrl, url);
                    // RectangleF is a struct, so this copy keeps the unshifted rectangle for the
                    // white pass. Offset only moves the local bounds used for the black shadow,
                    // not the caller's value.
                    var nonBlackBounds = bounds;
                    bounds.Offset(1, 1);

                    using (DeviceIndependentFont fnt = new DeviceIndependentFont(MetroTheme.Fontname, fontSize, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true))
                    using (SolidBrush blackBrush = new SolidBrush(Color.FromArgb(finalAlpha, Color.Black)))
                    using (SolidBrush whiteBrush = new SolidBrush(Color.FromArgb(finalAlpha, Color.White))) {
                        graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                        // Black goes first at the shifted bounds, so the white text drawn next
                        // sits on top with a one-pixel shadow to its lower right.
                        graphics.DrawString(text, fnt, blackBrush, bounds, formatter);
                        graphics.DrawString(text, fnt, whiteBrush, nonBlackBounds, formatter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Paints the web object placeholder.
    /// </summary>
    /// <param name="g">The g.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="typeName">Name of the type.</param>
    public static void PaintWebObjectPlaceholder(Graphics g, RectangleF bounds, string typeName) {
        // This overload draws no border, uses a fully opaque fill and always draws the text.
        g.FillRectangle(Brushes.Gray, bounds.Left, bounds.Top, bounds.Width, bounds.Height);

        using (StringFormat formatter = new StringFormat(StringFormat.GenericDefault)) {
            formatter.LineAlignment = StringAlignment.Center;
            formatter.Alignment = StringAlignment.Center;
            var nonBlackBounds = bounds;
            bounds.Offset(1, 1);

            using (DeviceIndependentFont fnt = new DeviceIndependentFont(MetroTheme.Fontname, 14, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true)) {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                g.DrawString(typeName, fnt, Brushes.Black, bounds, formatter);
                g.DrawString(typeName, fnt, Brushes.White, nonBlackBounds, formatter);
            }
        }
    }

    /// <summary>
    /// Paints the web object placeholder overlay.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="text">The text.</param>
    public static void PaintWebObjectPlaceholderOverlay(Graphics graphics, RectangleF rectangle, string text) {
        using (StringFormat formatter = new StringFormat(StringFormat.GenericDefault)) {
            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true)) {
                formatter.LineAlignment = StringAlignment.Center;
                formatter.Alignment = StringAlignment.Center;
                // A layout width of int.MaxValue means the text is measured at its natural width
                // without wrapping, so the panel grows to fit the text rather than being cut to
                // the rectangle.
                var layoutSize = graphics.MeasureString(text, font, int.MaxValue, formatter);
                // Five pixels of padding are added on each side. For example, text measuring 50 by
                // 20 gives a 60 by 30 panel.
                var boundsOffset = new Rectangle(0, 0, (int)layoutSize.Width + 10, (int)layoutSize.Height + 10);
                // Truncate drops the fractional part of the float rectangle before RelativeCenter
                // positions the padded panel within it.
                boundsOffset = Rectangle.Truncate(rectangle).RelativeCenter(boundsOffset);

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, Color.Black))) {
                    graphics.FillRectangle(brush, boundsOffset.Left, boundsOffset.Top, boundsOffset.Width, boundsOffset.Height);
                }
                graphics.DrawRectangle(Pens.Black, boundsOffset.Left, boundsOffset.Top, boundsOffset.Width, boundsOffset.Height);
                // Shrinking by 4 on each side keeps the text off the panel edge. In the example
                // above, the 60 by 30 panel leaves a 52 by 22 text area.
                boundsOffset.Inflate(-4, -4);
                var nonBlackBounds = boundsOffset;
                boundsOffset.Offset(1, 1);
                graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                graphics.DrawString(text, font, Brushes.Black, boundsOffset, formatter);
                graphics.DrawString(text, font, Brushes.White, nonBlackBounds, formatter);
            }
        }
    }

    public static void PaintWebObjectUnavailable(Image thumbnail, Rectangle bounds, string typeName, Graphics graphics) {
        // With no thumbnail, the whole Graphics is cleared to light gray. Otherwise the thumbnail
        // is drawn at the origin at its own size, and bounds is used only for the overlay.
        if (thumbnail is null) {
            graphics.Clear(Color.LightGray);
        } else {
            graphics.DrawImage(thumbnail, 0, 0);
        }
        PaintWebObjectUnavailableOverlay(graphics, bounds, typeName);
    }

    public static void PaintWebObjectUnavailableOverlay(Graphics graphics, RectangleF bounds, string typeName) {
        // The panel is a fixed 100 by 100 square, centered and then rounded to whole pixels. For
        // example, bounds 300 by 200 at the origin give a square at (100, 50).
        var boundsOffset = Rectangle.Round(new RectangleF(
            bounds.Left + (bounds.Width - 100) / 2f,
            bounds.Top + (bounds.Height - 100) / 2f,
            100,
            100));
        graphics.DrawRectangle(Pens.Black, boundsOffset.Left, boundsOffset.Top, boundsOffset.Width, boundsOffset.Height);
        boundsOffset.Inflate(-2, -2);
        using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, Color.Black))) {
            // The extra pixel makes the fill cover the inner edge left by the outline. After the
            // inset above, the 100-pixel square gets a 97 by 97 fill starting 2 pixels in.
            graphics.FillRectangle(brush, boundsOffset.Left, boundsOffset.Top, boundsOffset.Width + 1, boundsOffset.Height + 1);
        }
        // A second inset of 2 pixels per side leaves a 92 by 92 area for the wrapped text.
        boundsOffset.Inflate(-2, -2);
        using (var formatter = new StringFormat(StringFormat.GenericDefault)) {
            formatter.LineAlignment = StringAlignment.Center;
            formatter.Alignment = StringAlignment.Center;
            // typeName is inserted into the resource format string, so the format decides where
            // the type name appears.
            var text = string.Format(Properties.Resources.WebObjectUnavailableOverlayText, typeName);
            var nonBlackBounds = boundsOffset;
            boundsOffset.Offset(1, 1);
            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true)) {
                graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                graphics.DrawString(text, font, Brushes.Black, boundsOffset, formatter);
                graphics.DrawString(text, font, Brushes.White, nonBlackBounds, formatter);
            }
        }
    }

    public static void PaintWebVideoOverlay(DrawOverlayArgs drawOverlayArgs) {
        PaintOverlay(Resources.Properties.Resources.WebVideo, drawOverlayArgs);
    }

    public static void PaintWebObjectOverlay(DrawOverlayArgs drawOverlayArgs) {
        PaintOverlay(Resources.Properties.Resources.WebObject, drawOverlayArgs);
    }

    /// <summary>
    /// typeName here is the resource text given by the two public wrappers. It is drawn straight
    /// onto the overlay image across its full width and height.
    /// </summary>
    private static void PaintOverlay(string typeName, DrawOverlayArgs drawOverlayArgs) {
        // 56 points == roughly 540 image size.
        const float FontSizePoints = 56f;
        const float ImageHeightPixels = 540f;
        using (var g = Graphics.FromImage(drawOverlayArgs.Image)) {
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault)) {
                // The font size follows the image height. A 540-pixel-tall image gets a 56-pixel
                // font, and a 1080-pixel one gets 56 × 2 = 112, so the caption keeps the same
                // share of the image.
                using (Font font = new Font(Fonts.DefaultFont, FontSizePoints * (drawOverlayArgs.Image.Height / ImageHeightPixels), FontStyle.Regular, GraphicsUnit.Pixel)) {
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(typeName, font, Brushes.White, new RectangleF(0, 0, drawOverlayArgs.Image.Width, drawOverlayArgs.Image.Height), format);
                }
            }
        }
    }
}
