/*
 * Shared CSS property names, keywords, separators and unit strings for HTML style handling, plus a
 * helper that adds Bold to a FontStyle. CssStyleAttributeValueExtensions compares declaration keys
 * and values against these constants exactly, so case matters.
 */
using System.Drawing;

namespace Zaldaren.Text.Html {
    public sealed class HtmlTextParsingHelper {
        /// <summary>
        /// These are the same ':' and ';' characters that HtmlAttributeExtensions splits style text
        /// on.
        /// </summary>
        public const char StyleValueSeparator = ':';

        public const char StyleSeparator = ';';

        public const string StyleUninherit = "uninherit";

        public const string StyleFontFamily = "font-family";

        public const string StyleFontSize = "font-size";

        public const string StyleFontStyle = "font-style";

        public const string StyleFontStyleItalic = "italic";

        public const string StyleFontStyleNormal = "normal";

        public const string StyleColor = "color";

        public const string StyleBackgroundColor = "background-color";

        public const string StyleMarginLeft = "margin-left";

        public const string StyleTextIndent = "text-indent";

        public const string StyleListStyleType = "list-style-type";

        public const string StyleListStyleTypeDecimal = "decimal";

        public const string StyleListStyleTypeLowerAlpha = "lower-alpha";

        public const string StyleListStyleTypeUpperAlpha = "upper-alpha";

        public const string StyleListStyleTypeLowerRoman = "lower-roman";

        public const string StyleListStyleTypeUpperRoman = "upper-roman";

        public const string StyleFontWeight = "font-weight";

        public const string StyleFontWeightBold = "bold";

        /// <summary>
        /// Equal to StyleFontStyleNormal; both properties use the keyword "normal".
        /// </summary>
        public const string StyleFontWeightNormal = "normal";

        public const string StyleTextDecorationLine = "text-decoration-line";

        public const string StyleTextDecorationLineThrough = "line-through";

        public const string StyleTextDecorationLineUnderline = "underline";

        public const string StyleTextDecorationLineNone = "none";

        /// <summary>
        /// These units match keys in CssSizeParser's conversion switch, where "pt" scales by 1 and
        /// "px" by 0.75.
        /// </summary>
        public const string PointsUnit = "pt";

        public const string PixelsUnit = "px";

        public static FontStyle ParseFontWeight(FontStyle existingStyle, string htmlFontWeight) {
            // Yields Bold or 0 (Regular) and ORs it in, keeping existing flags. For example,
            // Italic with "bold" becomes Italic|Bold, while Italic with "700" stays Italic.
            existingStyle |= htmlFontWeight == StyleFontWeightBold ? FontStyle.Bold : 0;
            return existingStyle;
        }
    }
}
