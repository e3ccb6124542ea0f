/*
 * Reads a span's style back from an HTML node, starting from the parent span's style and
 * overriding it one property at a time. Theme colours from the data-sl colour attributes are
 * applied first, then the base styles the provider gives for the node, then the node's inline
 * style values. A later value of the same property therefore replaces an earlier one. Only the
 * seven CSS properties in SpanActions are read; all others are ignored.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Model.Text;
using Zaldaren.Text.Html;
using Zaldaren.Text.Xml;
using HtmlAgilityPack;

namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public sealed class SpanStyleExtractor : ISpanStyleExtractor
    {
        private readonly INodeBaseStyleProvider baseStyleProvider;

        public SpanStyleExtractor() : this(NodeBaseStyleProvider.DefaultProvider)
        {
        }

        public SpanStyleExtractor(INodeBaseStyleProvider baseStyleProvider)
        {
            this.baseStyleProvider = baseStyleProvider;
        }

        public ISpanStyle GetStyle(HtmlNode spanNode, ISpanStyle parentStyle)
        {
            var style = new SpanStyle(parentStyle);

            // A missing or unparsable attribute keeps the colour inherited from the parent.
            style.ForegroundColor =
                GetTextColorFromSpecialAttribute(spanNode, "data-sl-foreground-color") ?? style.ForegroundColor;
            style.BackgroundColor =
                GetTextColorFromSpecialAttribute(spanNode, "data-sl-background-color") ?? style.BackgroundColor;

            // Inline CSS comes after the base styles, so an inline font-weight, for example,
            // overrides the one the provider gives for the node.
            foreach (
                var styleAttributeValue in
                    baseStyleProvider.GetBaseStylesForNode(spanNode).Concat(spanNode.GetStyleAttributeValues()).ToList()
            )
                ApplyAttributeToStyle(styleAttributeValue, style);


            return style;
        }

        private TextColor? GetTextColorFromSpecialAttribute(HtmlNode spanNode, string attributeName)
        {
            var colorString = spanNode.Attributes[attributeName]?.Value;
            if (colorString != null && colorString.TryParseColor(out var textColor))
                return textColor;
            return null;
        }

        private static void ApplyAttributeToStyle(CssStyleAttributeValue attribute, SpanStyle spanStyle)
        {
            if (!SpanActions.TryGetValue(attribute.AttributeKey, out var action))
                return;
            action(attribute, spanStyle);
        }

        /// <summary>
        /// Property names match case-insensitively, but the handlers compare values
        /// case-sensitively, so "Bold" changes nothing.
        /// </summary>
        private static readonly System.Collections.Generic.IDictionary<string, Action<CssStyleAttributeValue,
            SpanStyle>> SpanActions =
            new System.Collections.Generic.Dictionary<string, Action<CssStyleAttributeValue, SpanStyle>>(System.StringComparer.OrdinalIgnoreCase)
            {
                {"text-decoration-line", ApplyTextDecorationLine},
                {"font-style", ApplyFontStyle},
                {"font-weight", ApplyFontWeight},
                {"color", ApplyColor},
                {"font-size", ApplyFontSize},
                {"background-color", ApplyBackgroundColor},
                {"font-family", ApplyFontFamily}
            };


        private static void ApplyTextDecorationLine(CssStyleAttributeValue attribute, SpanStyle style)
        {
            string value = attribute.AttributeValue;
            // Only single keywords are recognised; "none" clears underline and leaves strikeout as
            // it was.
            if (value.Equals("underline"))
                style.FontIsUnderline = true;
            if (value.Equals("none"))
                style.FontIsUnderline = false;
            if (value.Equals("line-through"))
                style.FontIsStrikeout = true;
        }

        private static void ApplyFontStyle(CssStyleAttributeValue attribute, SpanStyle style)
        {
            string value = attribute.AttributeValue;
            if (value.Equals("italic"))
                style.FontIsItalic = true;
            if (value.Equals("normal"))
                style.FontIsItalic = false;
        }

        private static void ApplyFontWeight(CssStyleAttributeValue attribute, SpanStyle style)
        {
            string value = attribute.AttributeValue;
            // Only 400/normal and 700/bold are recognised; other weights such as 600 leave the
            // inherited value.
            if (value == "400" || value == "normal")
                style.FontIsBold = false;
            else if (value == "700" || value == "bold")
                style.FontIsBold = true;
        }

        private static void ApplyColor(CssStyleAttributeValue attribute, SpanStyle style)
        {
            // An unparsable value keeps the current colour rather than clearing it.
            style.ForegroundColor = ParseHtmlColor(attribute.AttributeValue) ?? style.ForegroundColor;
        }

        private static void ApplyBackgroundColor(CssStyleAttributeValue attribute, SpanStyle style)
        {
            style.BackgroundColor = ParseHtmlColor(attribute.AttributeValue) ?? style.BackgroundColor;
        }

        /// <summary>
        /// ColorTranslator.FromHtml accepts forms such as "#FF0000" or "Red" and throws on text it
        /// cannot read; that exception becomes null here.
        /// </summary>
        private static Color? ParseHtmlColor(string htmlColorString)
        {
            try
            {
                return ColorTranslator.FromHtml(htmlColorString);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void ApplyFontSize(CssStyleAttributeValue attribute, SpanStyle style)
        {
            // The unit "uninherit" resets the size to unset; any other value is converted to
            // points by CssSizeParser.
            var (_, unit) = CssSizeParser.ParseSizeValue(attribute.AttributeValue);
            if (unit == "uninherit")
                style.FontSize = null;
            else
                style.FontSize = (float)CssSizeParser.ParseSizeValueToPoints(attribute.AttributeValue);
        }

        private static void ApplyFontFamily(CssStyleAttributeValue attribute, SpanStyle style)
        {
            // The value is stored as written, without trimming or parsing.
            style.FontFamily = attribute.AttributeValue;
        }
    }
}
