/*
 * Converts styled text to HTML5 markup: font runs become spans carrying a computed line height,
 * and paragraphs become HTML5 paragraph tags. Line spacing is the DirectWrite line height for the
 * larger of the span and base font sizes. GetPendingFontTag compares that value with the pending
 * span on the tag stack and writes the stack out before opening a new span whenever it differs.
 * Span text gets an extra styled span for highlight, strikeout and letter spacing, and CloseHtml
 * strips the requested strings after the base close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Utility;
using ColorTranslator = System.Drawing.ColorTranslator;

namespace Zaldaren.Text
{
    internal class Html5Converter : HtmlConverter
    {
        private readonly bool insertSpaceIntoEmptyParagraphs;

        internal override void ApplyLineSpacing(ParagraphTag pendingParagraphTag, IBlockStyle blockStyle, ISpanStyle firstSpanStyle)
        {
            //Use the line height as the spacing.
            pendingParagraphTag.LineSpacing = CalculateLineSpacing(blockStyle, firstSpanStyle);
        }

        /// <summary>
        /// Example: a span size of 10 and a base size of 14 give 14; a missing size on either side
        /// counts as SpanStyles.DefaultFontSize. The height is measured for the span's own family
        /// and style, then adjusted with the block style.
        /// </summary>
        private double CalculateLineSpacing(IBlockStyle blockStyle, ISpanStyle spanStyle)
        {
            //Use the larger of the span's font size and the base style's font size.
            var fontSize = Math.Max(spanStyle.FontSize.GetValueOrDefault(SpanStyles.DefaultFontSize), blockStyle.BaseSpanStyle.FontSize.GetValueOrDefault(SpanStyles.DefaultFontSize));
            return AdjustLineHeightForLineSpacing(DirectWrite.GetFontLineHeight(FontCache.FamilyNameFromPlaceholder(spanStyle.FontFamily), spanStyle.GetFontStyle(), fontSize), blockStyle);
        }

        internal override string GetTextSpanInformation(string text, ISpanStyle spanStyle)
        {
            // Empty or whitespace-only text is returned unchanged, without any span or
            // superscript/subscript wrapping.
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            var startSpan = "<span style='";
            // Counts the declarations added so far, so each one after the first is preceded by a
            // semicolon.
            var value = 0;
            if (HasBackgroundHighlight(spanStyle))
            {
                // Only RGB goes into the lowercase hex value and alpha is dropped. For example,
                // pure red with strikeout gives style='background-color: #ff0000;text-decoration:
                // line-through'.
                var color = (spanStyle.BackgroundColor?.Color ?? Color.Empty);
                startSpan += $"background-color: {$"#{color.R:x2}{color.G:x2}{color.B:x2}"}";
                value++;
            }
            if (spanStyle.FontIsStrikeout.HasValue && spanStyle.FontIsStrikeout.Value)
            {
                startSpan += $"{(value > 0 ? ";" : string.Empty)}text-decoration: line-through";
                value++;
            }
            if (spanStyle.Spacing.HasValue && spanStyle.Spacing != 0) //only add if spacing is not zero
            {
                startSpan += $"{(value > 0 ? ";" : string.Empty)}letter-spacing:{spanStyle.Spacing}px";
                value++;
            }
            // The span's opening tag is finished here; the elevated text and closing tag are
            // added on return.
            if (value > 0)
            {
                startSpan = startSpan + "'>";
            }
            
            // Elevation applies even when no style was added, so plain superscript text comes back
            // as <sup>text</sup> with no span.
            switch (spanStyle.Elevation)
            {
                case Elevation.Superscript:
                    text = "<sup>" + text + "</sup>";
                    break;
                case Elevation.Subscript:
                    text = "<sub>" + text + "</sub>";
                    break;
            }
            
            // With any style present the returned span wraps the elevated text.
            return value == 0 ? text : startSpan + text + "</span>";
        }

        internal override string CloseHtml(string htmlValue, string[]  removeStrings)
        {
            htmlValue = base.CloseHtml(htmlValue, removeStrings);
            // Each remove string is deleted wherever it occurs in the base result, in array order.
            return removeStrings.Aggregate(htmlValue, (current, removeString)=>current.Replace(removeString, string.Empty));
        }

        protected override FontTag GetPendingFontTag(IBlockStyle blockStyle, ISpanStyle spanStyle)
        {
            var lineSpacing = CalculateLineSpacing(blockStyle, spanStyle);

            var fontTag = tagstack.FindPendingTag(typeof(Html5FontTag));

            //If the line spacing has changed, we need to end our current font tag.
            if (fontTag != null)
            {
                // Spacing is compared exactly. Any difference closes the pending tags, so the next
                // span gets its own line-height.
                if (!lineSpacing.Equals((fontTag as Html5FontTag)?.LineSpacing))
                {
                    //End our current pending tag.
                    tagstack.WriteTags(ref html);
                    fontTag = null;
                }
            }
            if (fontTag == null)
            {
                fontTag = new Html5FontTag(lineSpacing);
                tagstack.AddTag(fontTag);
            }
            return (Html5FontTag)fontTag;
        }

        /// <summary>
        /// An existing pending paragraph tag is reused as is; the text style only matters when a
        /// new one is created.
        /// </summary>
        protected override ParagraphTag GetPendingParagraphTag(ITextStyle textStyle)
        {
            var lastTag = tagstack.FindPendingTag(typeof(Html5ParagraphTag));
            if (lastTag == null)
            {
                lastTag = new Html5ParagraphTag(textStyle, insertSpaceIntoEmptyParagraphs);
                tagstack.AddTag(lastTag);
            }
            return (ParagraphTag)lastTag;

        }

        private bool HasBackgroundHighlight(ISpanStyle spanStyle)
        {
            // A fully transparent background (alpha 0) counts as no highlight.
            return spanStyle != null && spanStyle.BackgroundColor.HasValue && spanStyle.BackgroundColor.Value.Color.A != 0;
        }

        internal Html5Converter(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, int width, bool insertSpaceIntoEmptyParagraphs) : base(content, baseStyle, fontCache, colorFactory, width, insertSpaceIntoEmptyParagraphs)
        {
            this.insertSpaceIntoEmptyParagraphs = insertSpaceIntoEmptyParagraphs;
        }
    }
}
