/*
 * Builds and tests FontStyle flags, and finds the nearest style that a font family supports.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Text
{
    public static class FontStyleExtensions
    {
        public static FontStyle FromFlags(bool isBold, bool isItalic, bool isUnderline, bool isStrikethrough)
        {
            FontStyle fontStyle = FontStyle.Regular;
            if (isBold)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (isItalic)
            {
                fontStyle |= FontStyle.Italic;
            }
            if (isUnderline)
            {
                fontStyle |= FontStyle.Underline;
            }
            if (isStrikethrough)
            {
                fontStyle |= FontStyle.Strikeout;
            }
            return fontStyle;
        }

        public static bool IsBold(this FontStyle style)
        {
            return (style & FontStyle.Bold) != 0;
        }

        public static bool IsItalic(this FontStyle style)
        {
            return (style & FontStyle.Italic) != 0;
        }

        public static bool IsUnderline(this FontStyle style)
        {
            return (style & FontStyle.Underline) != 0;
        }

        public static bool IsStrikeout(this FontStyle style)
        {
            return (style & FontStyle.Strikeout) != 0;
        }

        public static FontStyle ClosestAvailable(this FontStyle style, FontFamily family)
        {
            // Takes the first variation the family supports. If none is supported, FirstOrDefault
            // returns default FontStyle, which is Regular.
            return style.Variations().FirstOrDefault(family.IsStyleAvailable);
        }

        public static IEnumerable<FontStyle> Variations(this FontStyle style)
        {
            // Yields 16 combinations, each flag first at its own value and then toggled. Bold
            // varies fastest and strikeout slowest, so bold is given up first. Example: Bold
            // yields Bold, Regular, Bold|Italic, Italic, then the same four with Underline added.
            // Any other flags on the input are dropped.
            return
                from strikeout in new[] { style.IsStrikeout(), !style.IsStrikeout() }
                from underline in new[] { style.IsUnderline(), !style.IsUnderline() }
                from italic in new[] { style.IsItalic(), !style.IsItalic() }
                from bold in new[] { style.IsBold(), !style.IsBold() }
                select FromFlags(bold, italic, underline, strikeout);
        }
    }
}
