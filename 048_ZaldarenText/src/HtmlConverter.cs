using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    /// <summary>
    /// Writes a document's content as the player's HTML: each block becomes a paragraph tag (inside
    /// list and list item tags for list blocks), each span a font tag with its bold, italic and
    /// underline tags, and the text is HTML-encoded. The tags are queued on a tag stack, which
    /// writes them in nesting order before each piece of text and closes them all at the end.
    /// Subclasses choose the tags (Html5Converter writes spans and CSS).
    /// </summary>
    internal class HtmlConverter : IVariableTextConverter
    {
        // Empty format elements left behind where a format tag was opened and closed around no
        // text; CloseHtml is given them to remove.
        private static readonly string[] EmptyElements = { "<b></b>", "<i></i>", "<u></u>" };

        private const float DisplayDpi = 96f;

        private readonly IContent content;
        private readonly IBlockStyle baseStyle;
        private readonly IColorFactory colorFactory;
        private readonly int width;
        private readonly bool insertSpaceIntoEmptyParagraphs;
        private string convertedText;

        protected readonly TagStack tagstack = new TagStack();
        protected string html = string.Empty;

        internal HtmlConverter(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, int width, bool insertSpaceIntoEmptyParagraphs)
        {
            this.content = content;
            this.baseStyle = baseStyle;
            this.FontCache = fontCache;
            this.colorFactory = colorFactory;
            this.width = width;
            this.insertSpaceIntoEmptyParagraphs = insertSpaceIntoEmptyParagraphs;
        }

        protected IFontCache FontCache { get; }

        /// <summary>
        /// Converts on first read; Clear drops the result and the converter state.
        /// </summary>
        public string ConvertedText => convertedText ??= Convert();

        public void Clear()
        {
            tagstack.Clear();
            html = string.Empty;
            convertedText = null;
        }

        /// <summary>
        /// Encodes text for HTML: markup characters, quotes and non-ASCII characters become
        /// entities.
        /// </summary>
        public static string HtmlEncode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }

        private string Convert()
        {
            html = string.Empty;
            var styledContent = new StyledUnderContent(content, baseStyle);
            foreach (var numberedBlock in styledContent.Blocks.Numbered())
            {
                WriteBlock(numberedBlock.Value, numberedBlock.Key);
            }
            tagstack.CloseTags(ref html);
            return CloseHtml(html, EmptyElements);
        }

        private void WriteBlock(IBlock block, int itemNumber)
        {
            var blockStyle = block.Style;
            var spans = block.Spans.ToList();
            var firstSpanStyle = spans.Count > 0 ? spans[0].Style : block.EndBlockSpanStyle ?? blockStyle.BaseSpanStyle;

            WriteListTags(blockStyle);

            var textStyle = BlockStyle.ResolveStyle(blockStyle.TextStyle, blockStyle.TextStyleFactory, blockStyle.ThemeTextStyleFactory);
            var paragraphTag = GetPendingParagraphTag(textStyle);
            paragraphTag.Width = width;
            paragraphTag.Align = ToAlign(blockStyle.GetVisualJustification());
            paragraphTag.RightToLeft = blockStyle.FlowDirection == FlowDirection.RightToLeft;
            paragraphTag.Indent = BlockStyleExtensions.IndentToPixels(blockStyle.LeadingMargin.GetValueOrDefault());
            paragraphTag.LeftMargin = BlockStyleExtensions.IndentToPixels(blockStyle.FirstLineMargin.GetValueOrDefault());
            paragraphTag.SpacingBefore = PointsToPixels(blockStyle.SpacingBefore.GetValueOrDefault());
            paragraphTag.SpacingAfter = PointsToPixels(blockStyle.SpacingAfter.GetValueOrDefault());
            paragraphTag.TabScanner = new TabScanner(blockStyle);
            ApplyLineSpacing(paragraphTag, blockStyle, firstSpanStyle);

            WriteListMarker(blockStyle, itemNumber, firstSpanStyle);

            var wroteText = false;
            foreach (var span in spans)
            {
                // The block's closing line feed is the paragraph end, not text.
                var text = span.Text.TrimEnd('\n', '\r');
                if (text.Length == 0)
                {
                    continue;
                }
                WriteSpan(blockStyle, span.Style, text);
                wroteText = true;
            }

            if (!wroteText)
            {
                tagstack.WriteTags(ref html);
                if (insertSpaceIntoEmptyParagraphs)
                {
                    html += "&nbsp;";
                }
            }
        }

        /// <summary>
        /// A list block opens the list tag of its kind (closing a list of the other kind) and a new
        /// list item; any other block closes the open lists.
        /// </summary>
        private void WriteListTags(IBlockStyle blockStyle)
        {
            if (!blockStyle.IsList())
            {
                tagstack.CloseTag(typeof(ListItemTag));
                tagstack.CloseTag(typeof(OrderedListTag));
                tagstack.CloseTag(typeof(UnorderedListTag));
                return;
            }

            var numbered = blockStyle.IsNumberedList();
            var listTagType = numbered ? typeof(OrderedListTag) : typeof(UnorderedListTag);
            tagstack.CloseTag(numbered ? typeof(UnorderedListTag) : typeof(OrderedListTag));
            if (tagstack.FindActiveTag(listTagType) == null && tagstack.FindPendingTag(listTagType) == null)
            {
                // Lists open before their items, and items before their paragraphs.
                Tag listTag = numbered ? new OrderedListTag() : new UnorderedListTag();
                listTag.Index = -2;
                tagstack.AddTag(listTag);
            }
            tagstack.AddTag(new ListItemTag { Index = -1 });
        }

        /// <summary>
        /// Writes the bullet or number of a list block in a font tag of its own, as wide as the
        /// hanging indent.
        /// </summary>
        private void WriteListMarker(IBlockStyle blockStyle, int itemNumber, ISpanStyle firstSpanStyle)
        {
            var marker = blockStyle.IsList() ? blockStyle.ListStyle.GetMarker(itemNumber, firstSpanStyle) : null;
            if (marker == null)
            {
                return;
            }

            var firstLineMargin = blockStyle.FirstLineMargin.GetValueOrDefault();
            var leadingMargin = blockStyle.LeadingMargin.GetValueOrDefault();
            var fontTag = GetPendingFontTag(blockStyle, marker.Style);
            SetFont(fontTag, marker.Style);
            fontTag.BulletInfo = new BulletInfo
            {
                Width = BlockStyleExtensions.IndentToPixels(Math.Abs(leadingMargin - firstLineMargin)),
                Offset = BlockStyleExtensions.IndentToPixels(Math.Min(leadingMargin, firstLineMargin)),
                Align = "left",
                Rtl = blockStyle.FlowDirection == FlowDirection.RightToLeft,
            };
            tagstack.WriteTags(ref html);
            html += GetTextSpanInformation(marker.Text, marker.Style);
            // The marker's font tag ends here, so the text after it gets a font tag of its own.
            tagstack.CloseTag(fontTag.GetType());
        }

        private void WriteSpan(IBlockStyle blockStyle, ISpanStyle spanStyle, string text)
        {
            var fontTag = GetPendingFontTag(blockStyle, spanStyle);
            SetFont(fontTag, spanStyle);

            SetFormatTag<BoldTag>(spanStyle.FontIsBold == true);
            SetFormatTag<ItalicTag>(spanStyle.FontIsItalic == true);
            SetFormatTag<UnderlineTag>(spanStyle.FontIsUnderline == true || spanStyle.IsHyperlink());

            tagstack.WriteTags(ref html);
            html += GetTextSpanInformation(text, spanStyle);
        }

        private void SetFont(FontTag fontTag, ISpanStyle spanStyle)
        {
            var fontFamily = spanStyle.FontFamily ?? SpanStyles.DefaultBase.FontFamily;
            fontTag.Name = FontCache.FamilyNameFromPlaceholder(fontFamily);
            fontTag.Size = DisplayUnit.FromPoints(spanStyle.FontSize.GetValueOrDefault(SpanStyles.DefaultFontSize));
            fontTag.Color = ToHtmlColor(GetForeColor(spanStyle));
            fontTag.HasText = true;
        }

        private Color GetForeColor(ISpanStyle spanStyle)
        {
            var textColor = spanStyle.IsHyperlink() && spanStyle.LinkColor.HasValue
                ? spanStyle.LinkColor.Value
                : spanStyle.ForegroundColor ?? new TextColor(Color.Black);
            return colorFactory.GetColor(textColor);
        }

        /// <summary>
        /// Opens a format tag where the style asks for it and none is open, and closes an open one
        /// where the style no longer asks for it.
        /// </summary>
        private void SetFormatTag<T>(bool on) where T : Tag, new()
        {
            var open = tagstack.FindActiveTag(typeof(T)) != null || tagstack.FindPendingTag(typeof(T)) != null;
            if (on && !open)
            {
                tagstack.AddTag(new T());
            }
            else if (!on && open)
            {
                tagstack.CloseTag(typeof(T));
            }
        }

        /// <summary>
        /// The line spacing of the paragraph: the leading is what the block's spacing rule adds to
        /// the single line height of its first span's font.
        /// </summary>
        internal virtual void ApplyLineSpacing(ParagraphTag pendingParagraphTag, IBlockStyle blockStyle, ISpanStyle firstSpanStyle)
        {
            var fontSize = firstSpanStyle?.FontSize ?? blockStyle.BaseSpanStyle?.FontSize ?? SpanStyles.DefaultFontSize;
            var singleHeight = PointsToPixels(fontSize);
            var lineHeight = AdjustLineHeightForLineSpacing(singleHeight, blockStyle);
            pendingParagraphTag.LineSpacing = lineHeight;
            pendingParagraphTag.Leading = (int)Math.Round(lineHeight - singleHeight);
        }

        /// <summary>
        /// The line height the block's spacing rule makes of a single line height, in pixels.
        /// </summary>
        protected double AdjustLineHeightForLineSpacing(double lineHeight, IBlockStyle blockStyle)
        {
            return blockStyle.GetLineHeight(DisplayDpi, (float)lineHeight);
        }

        internal virtual string GetTextSpanInformation(string text, ISpanStyle spanStyle)
        {
            return HtmlEncode(text);
        }

        /// <summary>
        /// The finished HTML. The base leaves it as written; removeStrings are the empty elements a
        /// subclass may strip.
        /// </summary>
        internal virtual string CloseHtml(string htmlValue, string[] removeStrings)
        {
            return htmlValue;
        }

        protected virtual FontTag GetPendingFontTag(IBlockStyle blockStyle, ISpanStyle spanStyle)
        {
            var fontTag = (FontTag)tagstack.FindPendingTag(typeof(FontTag));
            if (fontTag == null)
            {
                fontTag = new FontTag();
                tagstack.AddTag(fontTag);
            }
            return fontTag;
        }

        protected virtual ParagraphTag GetPendingParagraphTag(ITextStyle textStyle)
        {
            var paragraphTag = (ParagraphTag)tagstack.FindPendingTag(typeof(ParagraphTag));
            if (paragraphTag == null)
            {
                paragraphTag = new ParagraphTag(width, textStyle);
                tagstack.AddTag(paragraphTag);
            }
            return paragraphTag;
        }

        private static float PointsToPixels(float points)
        {
            return points * DisplayDpi / 72f;
        }

        private static string ToAlign(TextAlign? justification)
        {
            switch (justification)
            {
                case TextAlign.Right:
                    return "right";
                case TextAlign.Center:
                    return "center";
                case TextAlign.Justify:
                    return "justify";
                default:
                    return "left";
            }
        }

        private static string ToHtmlColor(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}
