using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Drawing.Text
{
    /// <summary>
    /// Draws a font list row: the font's name in its own face, left-aligned with a small indent and
    /// centred vertically in the row, in the given colour. The caller paints the row background.
    /// </summary>
    public static class FontIcon
    {
        private const int TextIndent = 4;

        public static void DrawItem(GdiFont font, DrawItemEventArgs e, Color textColor)
        {
            if (font == null)
                return;

            var bounds = new Rectangle(e.Bounds.X + TextIndent, e.Bounds.Y, e.Bounds.Width - TextIndent, e.Bounds.Height);
            using (Font face = font.ToFont())
            {
                TextRenderer.DrawText(e.Graphics, font.Name, face, bounds, textColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }
    }
}
