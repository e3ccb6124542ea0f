/*
 * Maps span and block styles to CSS property values and to data-sl-* attributes for the HTML
 * writer. Each method yields only the properties whose values are set, so an unset style property
 * leaves nothing in the output. Results are produced lazily, when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Text.Html;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text.TextConversion.DocumentStateToHtml
{
    public sealed class HtmlStyleAttributeExtractor
    {
        /// <summary>
        /// A null style yields nothing. Each nullable flag maps to a keyword for both true and
        /// false, so an explicit false, such as not bold, is kept as font-weight: normal.
        /// </summary>
        public IEnumerable<CssStyleAttributeValue> GetHtmlStyle(ISpanStyle spanStyle)
        {
            if (spanStyle == null)
                yield break;

            if (spanStyle.FontIsBold != null)
                yield return new CssStyleAttributeValue("font-weight", spanStyle.FontIsBold.Value ? "bold" : "normal");
            // Example: underline true with strikeout false yields underline twice, because a false
            // strikeout falls back to the underline value further down.
            if (spanStyle.FontIsUnderline != null)
                yield return new CssStyleAttributeValue("text-decoration-line",
                    spanStyle.FontIsUnderline.Value ? "underline" : "none");
            if (spanStyle.FontIsItalic != null)
                yield return new CssStyleAttributeValue("font-style", spanStyle.FontIsItalic.Value ? "italic" : "normal");
            // Colours are skipped when empty or fully transparent (alpha 0); otherwise
            // ColorTranslator.ToHtml writes them.
            if (spanStyle.ForegroundColor != null && !spanStyle.ForegroundColor.Value.IsEmpty &&
                spanStyle.ForegroundColor.Value.Color.A > 0)
                yield return new CssStyleAttributeValue("color", ColorTranslator.ToHtml(spanStyle.ForegroundColor.Value.Color));
            // Invariant formatting keeps the decimal point, so 10.5 becomes 10.5pt under any
            // culture.
            if (spanStyle.FontSize != null)
                yield return new CssStyleAttributeValue("font-size", FormattableString.Invariant($"{spanStyle.FontSize.Value}{"pt"}"));
            // Strikeout writes text-decoration-line a second time; if underline is also set, both
            // entries appear, and the reader (SpanStyleExtractor) takes single keywords only.
            if (spanStyle.FontIsStrikeout != null)
                yield return new CssStyleAttributeValue("text-decoration-line",
                    spanStyle.FontIsStrikeout.Value
                        ? "line-through"
                        : (spanStyle.FontIsUnderline == true ? "underline" : "none"));
            if (spanStyle.BackgroundColor != null && !spanStyle.BackgroundColor.Value.IsEmpty &&
                spanStyle.BackgroundColor.Value.Color.A > 0)
                yield return new CssStyleAttributeValue("background-color",
                    ColorTranslator.ToHtml(spanStyle.BackgroundColor.Value.Color));
            if (spanStyle.FontFamily != null)
                yield return new CssStyleAttributeValue("font-family", spanStyle.FontFamily);
        }

        public IEnumerable<CssStyleAttributeValue> GetHtmlStyle(IBlockStyle blockStyle)
        {
            if (blockStyle == null)
                yield break;

            // Margins are written in px with invariant formatting, e.g. a LeadingMargin of 20
            // gives margin-left: 20px.
            if (blockStyle.LeadingMargin != null)
                yield return new CssStyleAttributeValue("margin-left", FormattableString.Invariant($"{blockStyle.LeadingMargin.Value}{"px"}"));
            if (blockStyle.FirstLineMargin != null)
                yield return new CssStyleAttributeValue("text-indent", FormattableString.Invariant($"{blockStyle.FirstLineMargin.Value}{"px"}"));
            // list-style-type is emitted only for numbered lists with a ListType set; any ListType
            // value not listed below falls back to decimal.
            if (blockStyle.ListStyle?.ListType != null && blockStyle.ListStyle.IsNumbered)
            {
                var styleType = blockStyle.ListStyle.ListType switch
                {
                    Zaldaren.Model.Text.ListType.ListNumberedAsArabic => "decimal",
                    Zaldaren.Model.Text.ListType.ListNumberAsLCLetter => "lower-alpha",
                    Zaldaren.Model.Text.ListType.ListNumberAsUCLetter => "upper-alpha",
                    Zaldaren.Model.Text.ListType.ListNumberAsLCRoman => "lower-roman",
                    Zaldaren.Model.Text.ListType.ListNumberAsUCRoman => "upper-roman",
                    _ => "decimal",
                };
                yield return new CssStyleAttributeValue("list-style-type", styleType);
            }
        }

        /// <summary>
        /// blockStyle must not be null here. Each bullet attribute appears only when its list style
        /// value is set.
        /// </summary>
        public IEnumerable<(string, string)> GetSpecialStylingAttributes(IBlockStyle blockStyle)
        {
            var listStyle = blockStyle.ListStyle;

            if (listStyle?.BulletFont is { } bulletFontName)
                yield return ("data-sl-bullet-font", bulletFontName);

            if (listStyle?.BulletChar is { } bulletChar)
                yield return ("data-sl-bullet-char", bulletChar.ToString());
        }

        /// <summary>
        /// spanStyle must not be null. Both colour attributes are emitted whenever a colour has a
        /// value, even one that GetHtmlStyle skipped as transparent; foreground comes before
        /// background.
        /// </summary>
        public IEnumerable<(string, string)> GetSpecialStylingAttributes(ISpanStyle spanStyle)
        {
            return new (string, Zaldaren.Model.Text.TextColor?)[]
            {
                ("data-sl-foreground-color", spanStyle.ForegroundColor),
                ("data-sl-background-color", spanStyle.BackgroundColor)
            }.Select(pair => GetThemeColorName(pair.Item1, pair.Item2)).Where(a => a.HasValue).Select(a => a.Value);
        }

        /// <summary>
        /// Pairs the attribute name with the colour's ColorToString form, or returns null for a
        /// missing colour so the caller can filter it out.
        /// </summary>
        private static (string, string)? GetThemeColorName(string attributeName, Zaldaren.Model.Text.TextColor? color)
        {
            if (!color.HasValue)
                return null;

            var colorName = color.Value.ColorToString();
            return (attributeName, colorName);
        }
    }
}
