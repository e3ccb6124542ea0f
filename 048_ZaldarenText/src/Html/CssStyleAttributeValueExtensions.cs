/*
 * Extension methods over parsed CSS declarations. CalculateFontStyle folds font-style and
 * font-weight into a System.Drawing FontStyle, and GenerateStyleAttributeString writes the
 * declarations back as style attribute text. Each method walks its sequence once, in order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Zaldaren.Text.Html {
    public static class CssStyleAttributeValueExtensions {
        public static FontStyle CalculateFontStyle(this IEnumerable<CssStyleAttributeValue> styleAttributeValues) {
            var fontStyle = FontStyle.Regular;

            foreach (var styleAttributeValue in styleAttributeValues) {
                var attributeValue = styleAttributeValue.AttributeValue;

                switch (styleAttributeValue.AttributeKey) {
                    // Keys and values compare exactly and case-sensitively, and only "italic" adds
                    // Italic. Because flags are only ORed in, a later "normal" never removes it.
                    case HtmlTextParsingHelper.StyleFontStyle
                        when attributeValue == HtmlTextParsingHelper.StyleFontStyleItalic:
                        fontStyle |= FontStyle.Italic;
                        break;

                    case HtmlTextParsingHelper.StyleFontWeight:
                        fontStyle |= HtmlTextParsingHelper.ParseFontWeight(fontStyle, attributeValue);
                        break;
                }
            }

            return fontStyle;
        }

        public static string GenerateStyleAttributeString(this IEnumerable<CssStyleAttributeValue> styleAttributeValues) {
            // The builder is created on the first item, so an empty sequence returns an empty
            // string; two items give "color: red; font-size: 12pt;".
            StringBuilder? sb = null;

            foreach (var styleAttributeValue in styleAttributeValues) {
                if (sb == null) {
                    sb = new StringBuilder();
                }
                else {
                    sb.Append(' ');
                }

                sb.Append(styleAttributeValue.AttributeKey)
                    .Append(':')
                    .Append(' ')
                    .Append(styleAttributeValue.AttributeValue)
                    .Append(';');
            }

            return sb?.ToString() ?? string.Empty;
        }
    }
}
