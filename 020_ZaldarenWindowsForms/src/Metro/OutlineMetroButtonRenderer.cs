/*
 * Static paint and layout routines shared by controls that implement
 * IOutlineMetroButtonRendererControl. PaintBackground fills a rounded path from
 * MetroButtonRenderer and, when the control asks for a border, strokes it through PaintBorder with
 * the control's own brush. PaintImage and PaintText place content through GetImageRectangle and
 * GetTextRectangle: the image sits one Spacing in from the content x, and the text follows it.
 * CalculateTextWidth measures with the same flags and font as PaintText.
 */
namespace Zaldaren.Windows.Forms.Metro
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    using Zaldaren.Drawing;

    public static class OutlineMetroButtonRenderer
    {
        private const int Spacing = 10;

        /// <summary>
        /// The rows weight input red, green, blue, alpha and a constant term, so each output colour
        /// channel is 0.3R + 0.59G + 0.11B + 0.7. Example: black becomes 0.7 in each channel, and
        /// pure red becomes 0.3 + 0.7 = 1.0.
        /// </summary>
        public static readonly ColorMatrix DisabledImageColorMatrix = new ColorMatrix(
            new[]
            {
                new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
                new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
                new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0.7f, 0.7f, 0.7f, 0, 1 }
            });

        public static int AiBorderWidth
        {
            get
            {
                return 4;
            }
        }

        public static int DefaultBorderWidth
        {
            get
            {
                return 2;
            }
        }

        public static Color DefaultFontColor
        {
            get
            {
                return MetroTheme.ColorTable.ForegroundMain;
            }
        }

        public static Brush GetAiBorderBrush(GraphicsPath path, IOutlineMetroButtonRendererControl control)
        {
            RectangleF bounds = path.GetBounds();

            var startColor = control.IsEnabled ? MetroTheme.ColorTable.AiGradientBottomLeft : MetroTheme.ColorTable.ButtonNormalDisabledBorderColor;
            var endColor = control.IsEnabled ? MetroTheme.ColorTable.AiGradientTopRight : MetroTheme.ColorTable.ButtonNormalDisabledBorderColor;

            // The gradient runs from the bottom-left to the top-right corner of a box at the
            // origin with the path's size; bounds.X and bounds.Y are not used. When the control is
            // disabled, both ends share one colour.
            return new LinearGradientBrush(new Point(0, (int)Math.Round(bounds.Height)), new Point((int)Math.Round(bounds.Width), 0), startColor, endColor);
        }

        public static Brush GetDefaultBorderBrush(IOutlineMetroButtonRendererControl control)
        {
            return new SolidBrush(control.IsEnabled ? MetroTheme.ColorTable.ForegroundMainLight : MetroTheme.ColorTable.ButtonNormalDisabledBorderColor);
        }

        public static Color GetFillColor(IOutlineMetroButtonRendererControl control)
        {
            // Pressed takes precedence over hover, and otherwise the fill is white.
            if (control.IsPressed)
                return MetroTheme.ColorTable.TeamMediaMediumOpacityMask;
            if (control.IsHot)
                return MetroTheme.ColorTable.TableRowColorOne;

            return Color.White;
        }

        public static void PaintBackground(Graphics graphics, Rectangle bounds, IOutlineMetroButtonRendererControl control)
        {
            // Shrinking by one pixel on each side leaves room for the outline that PaintBorder
            // draws after inflating the path.
            bounds.Inflate(-1, -1);

            using (var fillBrush = new SolidBrush(GetFillColor(control)))
            using (GraphicsPath path = MetroButtonRenderer.CreatePath(bounds))
            {
                graphics.FillPath(fillBrush, path);

                if (control.UseBorder)
                {
                    // Antialiasing is switched on only for the border, and the caller's mode is
                    // restored afterwards.
                    SmoothingMode oldMode = graphics.SmoothingMode;
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    using (GraphicsPath borderPath = CreateBorderPath(bounds))
                        PaintBorder(graphics, borderPath, control);

                    graphics.SmoothingMode = oldMode;
                }
            }
        }

        private static GraphicsPath CreateBorderPath(Rectangle bounds)
        {
            GraphicsPath path = MetroButtonRenderer.CreatePath(bounds);
            return path;
        }

        public static void PaintBorder(Graphics graphics, GraphicsPath path, IOutlineMetroButtonRendererControl control)
        {
            using (Brush borderBrush = control.GetBorderBrush(path))
            using (var borderPen = new Pen(borderBrush, control.BorderWidth))
            {
                // The border is stroked with the control's brush and width, and then a 1-pixel
                // white line is traced around the inflated path.
                graphics.DrawPath(borderPen, path);

                path.Inflate(1f, 1f);

                using (var borderPen2 = new Pen(Color.White, 1f))
                    graphics.DrawPath(borderPen2, path);
            }
        }

        public static void PaintContent(Graphics graphics, Rectangle bounds, Image image, IOutlineMetroButtonRendererControl control)
        {
            PaintImage(graphics, bounds, image, control);
            PaintText(graphics, bounds, control);
        }

        public static void PaintImage(Graphics graphics, Rectangle bounds, Image image, IOutlineMetroButtonRendererControl control)
        {
            if (image == null)
                return;

            Rectangle rect = GetImageRectangle(bounds, image.Width, image.Height, control);

            using (var attributes = new ImageAttributes())
            {
                // Disabled images drop any colour key and are recoloured with the control's
                // matrix; enabled images draw through empty attributes.
                if (control.IsEnabled == false)
                {
                    attributes.ClearColorKey();
                    attributes.SetColorMatrix(control.DisabledImageColorMatrix);
                }

                GraphicsUnit graphicsUnit = GraphicsUnit.Pixel;
                RectangleF srcRect = image.GetBounds(ref graphicsUnit);

                graphics.DrawImage(image, rect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        public static Rectangle GetImageRectangle(Rectangle bounds, int imageWidth, int imageHeight, IOutlineMetroButtonRendererControl control)
        {
            if (imageWidth <= 0 && imageHeight <= 0)
                return Rectangle.Empty;

            int x = GetContentX(bounds, control);

            // This centres the image vertically. Example: height 30 and a 16-pixel image give 7,
            // while a 15-pixel image gives 7.5, which Math.Round takes to 8.
            int y = (int)Math.Round((bounds.Height - imageHeight) / 2f);

            // x starts one Spacing right of the content x, and y is offset from bounds.Y.
            return new Rectangle(x + Spacing, bounds.Y + y, imageWidth, imageHeight);
        }

        public static void PaintText(Graphics graphics, Rectangle bounds, IOutlineMetroButtonRendererControl control)
        {
            Rectangle textBounds = GetTextRectangle(bounds, control);
            Color textColor = control.ForeColor;

            TextFormatFlags flags = control.CreateTextFormatFlags();

            // A set CustomFont overrides Font, with the same fallback used by CalculateTextWidth.
            MetroRenderer.DrawText(graphics, control.Text, control.CustomFont ?? control.Font, textBounds, textColor, flags);
        }

        public static Rectangle GetTextRectangle(Rectangle defaultBounds, IOutlineMetroButtonRendererControl control)
        {
            // Without an Image the text starts at the content x. Example: content x 1 and a
            // 16-pixel image put the image at 11..27 and the text at 27, 26 pixels narrower than the bounds.
            int imageWidth = control.Image == null ? 0 : control.Image.Width + Spacing;

            int x = GetContentX(defaultBounds, control);

            // Y and Height are kept from defaultBounds, and only the horizontal span moves past
            // the image.
            Rectangle result = defaultBounds;
            result.X = x + imageWidth;
            result.Width = defaultBounds.Width - imageWidth;

            return result;
        }

        private static int GetContentX(Rectangle bounds, IOutlineMetroButtonRendererControl control)
        {
            // This yields 1 when the control ignores bounds.X, and otherwise one pixel right of
            // bounds.X.
            return (control.ContentIgnoresBoundsX ? 0 : bounds.X) + 1;
        }

        public static int CalculateTextWidth(IOutlineMetroButtonRendererControl control, Size proposedSize)
        {
            TextFormatFlags flags = control.CreateTextFormatFlags();

            // The text is measured with the flags and font fallback that PaintText draws with, so
            // the width fits the drawn text.
            Size size = TextRenderer.MeasureText(control.Text, control.CustomFont ?? control.Font, proposedSize, flags);

            // A missing Image counts as 0 pixels wide. Example: a 16-pixel image and 80-pixel text give 116; the
            // 20 is twice Spacing.
            return (control.Image == null ? 0 : control.Image.Width) + size.Width + 20;
        }
    }
}
