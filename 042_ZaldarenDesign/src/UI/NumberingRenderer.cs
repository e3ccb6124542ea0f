/*
 * Draws a three-row preview of a list-numbering format into a rectangle, or a centered "None"
 * label when there is no numbering. The public Draw picks the None, bullet or number path from the
 * format's Numbering value. The bullet and number paths each build three strings (three identical
 * bullets, or three consecutive labels from GetNumbers) and pass them to the private Draw
 * overloads. Those overloads draw one row per string, 23 pixels apart: a right-aligned label or a
 * small picture, followed by a gray line.
 */
using System.Linq;
using System.Drawing;
using System.Globalization;
using Zaldaren.Doubles;
using Zaldaren.Drawing;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.UI
{
    using Resources = Zaldaren.Resources.Properties.Resources;
    class NumberingRenderer
    {
        /// <summary>
        /// Gets the font size used to draw the given bullet character
        /// </summary>
        private static float BulletFontSize(char bulletChar)
        {
            // The 0xA1 character is drawn at 10.66 points; every other bullet character is drawn
            // at 16.
            return bulletChar == (char)0xA1 ? 10.66f : 16;
        }

        /// <summary>
        /// Pixel length of the gray line drawn after each label; it also caps the gap kept to the
        /// right of the label column.
        /// </summary>
        private const int LineWidth = 26;

        /// <summary>
        /// Calcs the MaxWidth
        /// </summary>
        private static int CalcMaxWidth( System.Drawing.Font font, params string[] strings)
        {
            // Appending 0 keeps Max from throwing when no strings are passed; the result is then
            // 0.
            var widths = strings
                .Select(text => TextRenderer.MeasureText(text, font).Width)
                .Concat(new[]{ 0 });

            return widths.Max();
        }

        private static void DrawNone(IDeviceContext dc, System.Drawing.Rectangle bounds)
        {
            // The font is created per call and disposed when the method returns.
            using var font = new DeviceIndependentFont(MetroTheme.Fontname, 16);

            TextRenderer.DrawText(
                dc,
                Resources.None,
                font,
                bounds,
                System.Drawing.Color.Black,
                System.Drawing.Color.Transparent,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.PreserveGraphicsClipping);
        }

        private static void DrawBullet(System.Drawing.Graphics graphics, NumberingFormat numberingFormat, ThemeColor numberingColor, System.Drawing.Rectangle bounds, bool rightToLeft )
        {
            // A null BulletChar or BulletFont falls back to '•' in Wingdings. The three identical
            // strings produce three bullet rows.
            var bulletChar = numberingFormat.BulletChar ?? '•';
            var bulletFont = numberingFormat.BulletFont ?? "Wingdings";

            var bulletString = bulletChar.ToString(CultureInfo.InvariantCulture);
            Draw(graphics, bounds, bulletFont, BulletFontSize(bulletChar), numberingColor, numberingFormat.BulletPicture, rightToLeft, new[] { bulletString, bulletString, bulletString });
        }

        private static string[] GetNumbers(NumberingStyle numberingStyle, int start, bool rightToLeft, System.Func<int, string> format)
        {
            // Only Period gets "."; every other style gets ")".
            var delimiter = numberingStyle == NumberingStyle.Period ? "." : ")";

            if (rightToLeft)
            {
                // For right-to-left the delimiter comes first; for example, start 3 with Period
                // gives ".3", ".4", ".5".
                return string.Format(
                        "{0}{1},{2}{3},{4}{5}",
                        delimiter, format(start), delimiter, format(start + 1), delimiter, format(start + 2)
                    )
                    .Split(',');
            }

            // Left-to-right puts the delimiter after each value; for example, start 3 with a
            // non-Period style gives "3)", "4)", "5)".
            return string.Format(
                    "{0}{1},{2}{3},{4}{5}",
                    format(start), delimiter, format(start + 1), delimiter, format(start + 2), delimiter
                )
                .Split(',');
        }


        private static void DrawNumber(System.Drawing.Graphics graphics, NumberingFormat numberingFormat, ThemeColor numberingColor, System.Drawing.Rectangle bounds, int start, bool rightToLeft )
        {
            // A start of 0 is shown as 1. Other values, including negative ones, are passed
            // through unchanged.
            if (start == 0)
            {
                start = 1;
            }

            string[] numbers;

            switch (numberingFormat.Numbering)
            {
                case Numbering.Arabic:
                    numbers = GetNumbers(numberingFormat.NumberingStyle, start, rightToLeft, i => i.ToString(CultureInfo.InvariantCulture));
                    break;

                // The roman and uppercase alpha cases always pass Period, so they always get "."
                // whatever NumberingStyle the format holds.
                case Numbering.UppercaseRoman:
                    numbers = GetNumbers(NumberingStyle.Period, start, rightToLeft, IntFormatter.FormatRoman);
                    break;

                case Numbering.Uppercase:
                    numbers = GetNumbers(NumberingStyle.Period, start, rightToLeft, IntFormatter.FormatAlpha);
                    break;

                case Numbering.Lowercase:
                    // Lowercase alpha is the only non-Arabic case that keeps the format's own
                    // NumberingStyle.
                    numbers = GetNumbers(numberingFormat.NumberingStyle, start, rightToLeft, i => IntFormatter.FormatAlpha(i).ToLower(CultureInfo.InvariantCulture));
                    break;

                case Numbering.LowercaseRoman:
                    numbers = GetNumbers(NumberingStyle.Period, start, rightToLeft, i => IntFormatter.FormatRoman(i).ToLower(CultureInfo.InvariantCulture));
                    break;

                default:
                    // Numbering values other than the five handled here throw. None and Bullet
                    // never reach this method.
                    throw new NotImplementedException();
            }

            Draw(graphics, bounds, MetroTheme.Fontname, 16, numberingColor, rightToLeft, numbers);
        }

        /// <summary>
        /// Entry point. A null color falls back to black for the bullet and number paths; the None
        /// path always draws in black.
        /// </summary>
        public static void Draw(System.Drawing.Graphics graphics, NumberingFormat numberingFormat, ThemeColor? numberingColor, System.Drawing.Rectangle bounds, int start = 1, bool rightToLeft = false)
        {
            switch (numberingFormat.Numbering)
            {
                case Numbering.None:
                    DrawNone(graphics, bounds);
                    break;

                case Numbering.Bullet:
                    DrawBullet(graphics, numberingFormat, numberingColor ?? (ThemeColor)System.Drawing.Color.Black, bounds,rightToLeft);
                    break;

                default:
                    DrawNumber(graphics, numberingFormat, numberingColor ?? (ThemeColor)System.Drawing.Color.Black, bounds, start, rightToLeft);
                    break;
            }
        }

        /// <summary>
        /// Convenience overload for text-only rows; it passes no bullet picture.
        /// </summary>
        private static void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string fontName, float fontSize, ThemeColor? foreColor, bool rightToLeft, params string[] strings)
        {
            Draw(graphics, bounds, fontName, fontSize, foreColor, default(System.Drawing.Image), rightToLeft, strings);
        }

        private static void Draw(System.Drawing.Graphics graphics, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Pen pen, System.Drawing.Rectangle bounds, bool rightToLeft, string text, System.Drawing.Image bulletPicture, int maxWidth)
        {
            var left = bounds.Left;
            var top = bounds.Top;

            // With a picture, the 12x12 image sits 29 pixels in from the left edge, the line
            // starts 21 pixels in, and no text is drawn.
            if (bulletPicture !=  null)
            {
                var goUnit = System.Drawing.GraphicsUnit.Pixel ;

                graphics.DrawImage(bulletPicture, new System.Drawing.Rectangle(left+29, top, 12, 12), bulletPicture.GetBounds(ref goUnit), goUnit);
                left += 21;
            }
            else
            {
                // Right-aligns the label column. For example, with width 100 and maxWidth 20, the
                // gap is min(26, max(5, 76)) = 26, so left = Right - 50. The text then starts at a
                // fixed column for every row.
                left = bounds.Right - ( maxWidth + 4 + Math.Min(LineWidth, Math.Max(5, bounds.Width - (maxWidth + 4)) ) );
                gdi32.DrawText(graphics, text, font, new System.Drawing.Point(left, top), foreColor, TextFormatFlags.PreserveGraphicsClipping);
                // The line starts 4 pixels past this row's own text width, so shorter labels get
                // lines that start further left.
                left += TextRenderer.MeasureText(text, font).Width + 4;
            }

            // The line is drawn 9 pixels below the row's top.
            top += 9;
            graphics.DrawLine(pen, left, top, left + LineWidth, top);
        }

        private static void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string fontName, float fontSize, ThemeColor? foreColor, System.Drawing.Image bulletPicture, bool rightToLeft, params string[] strings)
        {
            var color = System.Drawing.Color.Black;

            if (foreColor.HasValue)
            {
                // Alpha is forced to 255, so a translucent theme color is drawn opaque.
                color = System.Drawing.Color.FromArgb(255, foreColor.Value.ToColor(ProjectProvider.DrawingTheme, null));
            }

            // Shifts the first row down 9 pixels before any row is drawn.
            bounds.Offset(0, 9);

            using var font = new DeviceIndependentFont(fontName, fontSize);
            using var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(160, 160, 160));
            {
                // The width is measured once across all strings, so every row shares the same
                // right-aligned column.
                var maxWidth = CalcMaxWidth(font, strings);

                foreach (var str in strings)
                {
                    Draw(graphics, font, color, pen, bounds, rightToLeft, str, bulletPicture, maxWidth);
                    // Each row is placed 23 pixels below the previous one; bounds is a copied
                    // struct, so the caller's rectangle is unchanged.
                    bounds.Offset(0, 23);
                }
            }
        }
    }
}
