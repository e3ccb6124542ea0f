/*
 * Converts between RTF strings and the model's IContent by letting Windows Forms rich text editors
 * parse or produce the RTF. RtfToContent loads the input into two editors, each prepared by a
 * RichTextConverter with different default fonts, colours, sizes, styles and alignment. It then
 * walks the text one character at a time, reading span formatting for every character and block
 * formatting at each paragraph start. ContentToRtf goes the other way: it writes block formats per
 * block and then effective span formats per range into one editor, and returns that editor's Rtf.
 * Line spacing is read and written through PARAFORMAT2 messages, and the list, alignment and
 * margin helpers form matching pairs for the two directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Enums;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;

namespace Zaldaren.Text
{
    public static class RtfConverter
    {
        /// <summary>
        /// Empty input returns an empty StringContent; otherwise the result is a
        /// StringBuilderContent built paragraph by paragraph. When baseStyle is given, values equal
        /// to its base span style are dropped. fromClipboard drops link ids and changes how line
        /// spacing is read.
        /// </summary>
        public static IContent RtfToContent(string rtf, IColorFactory colorFactory, IBlockStyle baseStyle = null, bool fromClipboard = false)
        {
            if (rtf == null) throw new ArgumentNullException("rtf");
            if (string.IsNullOrEmpty(rtf)) return new StringContent(string.Empty);

            // Removes each occurrence of the four-character text backslash, r, backslash, n from
            // the RTF source before parsing.
            rtf = rtf.Replace(@"\r\n", string.Empty);

            StringBuilderContent content = new StringBuilderContent();

            // The two converters use a different value for every default, so the checks in
            // SelectionSpanStyle and SelectionBlockStyle treat a property as unset only when box 1
            // shows converter 1's default and box 2 shows converter 2's default at the same time.
            var richTextConverter1 = new RichTextConverter
            {
                DefaultFontName = "Zaldaren 1",
                MajorFontName = "Zaldaren 1 Major",
                MinorFontName = "Zaldaren 1 Minor",
                DefaultFontSize = 11f,
                DefaultForeColor = Color.Black,
                DefaultLinkColor = Color.Blue,
                DefaultFontStyle = FontStyle.Regular,
                DefaultCapType = CapitalizationType.None,
                DefaultAlignment = HorizontalAlign.Left,
            };
            var richTextConverter2 = new RichTextConverter
            {
                DefaultFontName = "Zaldaren 2",
                MajorFontName = "Zaldaren 2 Major",
                MinorFontName = "Zaldaren 2 Minor",
                DefaultFontSize = 12f,
                DefaultForeColor = Color.White,
                DefaultLinkColor = Color.LightBlue,
                DefaultFontStyle = FontStyle.Bold,
                DefaultCapType = CapitalizationType.AllCaps,
                DefaultAlignment = HorizontalAlign.Right,
            };
            string rtf2 = richTextConverter1.ConvertToRtf(rtf);
            string rtf3 = richTextConverter2.ConvertToRtf(rtf);
            // Both editors hold text from the same source, and the loop selects the same index in
            // each so their formats can be compared position by position.
            using (var rtf1Box = new RichTextBoxEditor { Rtf = rtf2 })
            using (var rtf2Box = new RichTextBoxEditor { Rtf = rtf3 })
            {
                // Content index where the current paragraph began; used to find its block when the
                // paragraph closes.
                int lineStartIndex = 0;

                // Null between paragraphs; captured from the first character of each paragraph and
                // applied when its terminator arrives.
                BlockStyle blockStyle = null;
                // Iterates by character index; i can advance by two when a CR LF pair is met.
                for (int i = 0; i < rtf1Box.TextLength; i++)
                {
                    rtf1Box.Select(i, 1);
                    rtf2Box.Select(i, 1);

                    // Block formatting is read only at the paragraph's first character, so
                    // paragraph-level changes later in the same paragraph are not picked up.
                    if (blockStyle == null)
                        blockStyle = SelectionBlockStyle(rtf1Box, rtf2Box, fromClipboard);

                    var text = rtf1Box.SelectedText;
                    // Positions whose one-character selection yields no text are skipped without
                    // touching any style.
                    if (text.Length == 0) continue;

                    var spanStyle = SelectionSpanStyle(rtf1Box, richTextConverter1, rtf2Box, richTextConverter2, colorFactory, baseStyle);
                    // Pasted text keeps its link colour formatting but loses the link id.
                    if (fromClipboard)
                        spanStyle.LinkId = null;


                    // A CR or LF ends either a line or a paragraph; the selected RTF tells the two
                    // apart.
                    if (text[0] == '\r' || text[0] == '\n')
                    {
                        // A soft line break, written as \line in the RTF, stays inside the
                        // paragraph and is stored as '\r'.
                        if (rtf1Box.SelectedRtf.Contains(@"\line"))
                        {
                            content.Append('\r'.ToString(), spanStyle, blockStyle);
                        }
                        else
                        {
                            // A paragraph break is stored as '\n'. The list marker colour is then
                            // taken from this terminator's foreground colour and combined with the
                            // paragraph's list style. The finished block style is applied to the
                            // block containing lineStartIndex, and the state resets so the next
                            // character starts a new paragraph.
                            content.Append("\n", spanStyle, blockStyle);
                            blockStyle.ListStyle = ListStyles.Stacked( new ListStyle {Color = spanStyle.ForegroundColor},
                                blockStyle.ListStyle
                                 );
                            content.SetBlockStyle(content.ExpandToBlock(new Range(lineStartIndex, lineStartIndex)), blockStyle);
                            blockStyle = null;
                            lineStartIndex = content.Length;
                        }
                        // A CR followed by LF counts as one break: the extra i++ plus the loop's
                        // own step skip the LF. The i + 2 bound ensures SelectedText[1] exists;
                        // for example, with TextLength 5 the pair is read at i 3 but not at i 4.
                        if (text[0] == '\r' && i + 2 <= rtf1Box.TextLength)
                        {
                            rtf1Box.Select(i, 2);

                            if (rtf1Box.SelectedText[1] == '\n')
                                i++;
                        }
                    }
                    else if (Characters.IsAllowedCharacter(text[0]))
                    {
                        // Other characters are kept only when Characters.IsAllowedCharacter
                        // accepts them; rejected ones are dropped and never reach content.
                        content.Append(text, spanStyle, blockStyle);
                    }
                }
                // blockStyle is null here only when the text ended with a paragraph break, so the
                // empty final paragraph takes the formatting found at the caret after the last
                // character.
                if (blockStyle == null && rtf1Box.TextLength > 0)
                {
                    rtf1Box.Select(rtf1Box.TextLength, 0);
                    rtf2Box.Select(rtf1Box.TextLength, 0);

                    var spanStyle = SelectionSpanStyle(rtf1Box, richTextConverter1, rtf2Box, richTextConverter2, colorFactory, baseStyle);
                    blockStyle = SelectionBlockStyle(rtf1Box, rtf2Box, fromClipboard);
                    // With no characters to carry it, the trailing paragraph's span formatting is
                    // folded into its block's base span style.
                    blockStyle.BaseSpanStyle = SpanStyles.Stacked(spanStyle, blockStyle.BaseSpanStyle);
                    // An empty range at content.Length addresses that final empty paragraph.
                    content.SetBlockStyle(new Range(content.Length, content.Length), blockStyle);
                }

            }
            return content;
        }
        /// <summary>
        /// Builds the span style for the current one-character selection. Each property starts from
        /// box 1 and is then cleared or replaced by later checks in order, so the last matching
        /// check wins.
        /// </summary>
        private static SpanStyle SelectionSpanStyle(RichTextBoxEditor box1, RichTextConverter richTextConverter1, RichTextBoxEditor box2, RichTextConverter richTextConverter2, IColorFactory colorFactory, IBlockStyle baseStyle)
        {
            var style = new SpanStyle();

            // Subscript is tested first, so it wins if both effects report true.
            if (box1.GetSelectionEffect(CharFormatEffect.Subscript) == BoolState.True)
            {
                style.Elevation = Elevation.Subscript;
            }
            else if (box1.GetSelectionEffect(CharFormatEffect.Superscript) == BoolState.True)
            {
                style.Elevation = Elevation.Superscript;
            }

            // The highlight is kept when either box's highlight differs from its converter's
            // default foreground colour; an empty colour still sets nothing.
            if (box1.SelectionHighlightColor != richTextConverter1.DefaultForeColor ||
                box2.SelectionHighlightColor != richTextConverter2.DefaultForeColor)
            {
                var c = box1.SelectionHighlightColor;
                if (c != Color.Empty)
                    style.BackgroundColor = c;
            }
            // Without a base style, a white highlight is not stored.
            if (baseStyle == null && box1.SelectionHighlightColor == Color.White)
            {
                style.BackgroundColor = null;
            }
                     

            // A highlight equal to the base style's background, resolved through colorFactory, is
            // dropped so that it inherits.
            if (baseStyle != null && box1.SelectionHighlightColor.EqualsColor(colorFactory.GetColor(baseStyle.BaseSpanStyle.BackgroundColor.GetValueOrDefault())))
            {
                style.BackgroundColor = null;
            }
                


            var color = box1.SelectionColor;
            // Hyperlinked text stores its colour as LinkColor; other text stores it as
            // ForegroundColor.
            if (box1.SelectionHyperlinkId != Guid.Empty)
            {
                // Rebuilding the colour from R, G and B makes it fully opaque, whatever its alpha.
                style.LinkColor = Color.FromArgb(color.R, color.G, color.B);
                // A colour matching the base link colour, or both converters' default link
                // colours, is replaced by the theme hyperlink colour.
                if (baseStyle != null && color.EqualsColor(colorFactory.GetColor(baseStyle.BaseSpanStyle.LinkColor.GetValueOrDefault())))
                    style.LinkColor = new TextColor(ThemeColorType.Hyperlink, 0);
                if (color == richTextConverter1.DefaultLinkColor && box2.SelectionColor == richTextConverter2.DefaultLinkColor)
                    style.LinkColor = new TextColor(ThemeColorType.Hyperlink, 0);
            }
            else
            {
                style.ForegroundColor = Color.FromArgb(color.R, color.G, color.B);
                // The foreground is cleared when it matches the base style's foreground or both
                // converters' default foreground colours. When it matches both default link
                // colours it becomes the theme hyperlink colour instead, because that check runs
                // last.
                if (baseStyle != null && color.EqualsColor(colorFactory.GetColor(baseStyle.BaseSpanStyle.ForegroundColor.GetValueOrDefault())))
                    style.ForegroundColor = null;
                if (color == richTextConverter1.DefaultForeColor && box2.SelectionColor == richTextConverter2.DefaultForeColor)
                    style.ForegroundColor = null;
                if (color == richTextConverter1.DefaultLinkColor && box2.SelectionColor == richTextConverter2.DefaultLinkColor)
                    style.ForegroundColor = new TextColor(ThemeColorType.Hyperlink, 0);
            }

            var fontName = box1.SelectionFontName;
            var fontName2 = box2.SelectionFontName;
            var fontSize = box1.SelectionFontSize;
            var fontSize2 = box2.SelectionFontSize;
            var fontStyle = box1.SelectionFontStyle;
            var fontStyle2 = box2.SelectionFontStyle;
            style.FontFamily = fontName;
            style.FontSize = fontSize;
            style.SetFontStyle(fontStyle);
            // The stored family is trimmed, but the comparisons below use the untrimmed name.
            style.FontFamily = fontName.Trim();

            // Fonts matching both converters' major or minor names become the theme tokens +major
            // or +minor; for example, Zaldaren 1 Major in box 1 with Zaldaren 2 Major in box 2
            // gives +major.
            if (fontName == richTextConverter1.MajorFontName && fontName2 == richTextConverter2.MajorFontName)
                style.FontFamily = "+major";
            if (fontName == richTextConverter1.MinorFontName && fontName2 == richTextConverter2.MinorFontName)
                style.FontFamily = "+minor";

            // Both default names, or the base style's family, leave the family unset; these checks
            // run after the theme-token checks and override them.
            if (fontName == richTextConverter1.DefaultFontName && fontName2 == richTextConverter2.DefaultFontName)
                style.FontFamily = null;
            if (baseStyle != null && fontName == baseStyle.BaseSpanStyle.FontFamily)
                style.FontFamily = null;
            // Size 11 in box 1 with 12 in box 2 matches both defaults and is cleared; a size of 14
            // in both boxes matches neither default and is kept.
            if (fontSize == richTextConverter1.DefaultFontSize && fontSize2 == richTextConverter2.DefaultFontSize)
                style.FontSize = null;
            if (baseStyle != null && fontSize == baseStyle.BaseSpanStyle.FontSize)
                style.FontSize = null;
            // Regular in box 1 together with Bold in box 2 is the default pair, so all four flags
            // become null rather than false and are inherited.
            if (fontStyle == richTextConverter1.DefaultFontStyle &&
                fontStyle2 == richTextConverter2.DefaultFontStyle)
            {
                style.FontIsBold = style.FontIsItalic = style.FontIsStrikeout = style.FontIsUnderline = null;
            }
            if (box1.SelectionAllCaps)
            {
                style.DisplayCase = TextCase.Upper;
            }

            // The link id is taken from box 1 whenever it is non-empty; RtfToContent clears it
            // afterwards for clipboard input.
            if (box1.SelectionHyperlinkId != Guid.Empty)
                style.LinkId = box1.SelectionHyperlinkId;

            return style;
        }

        /// <summary>
        /// Reads paragraph formatting for the selection. Indents are converted by Twips.ToTwipX and
        /// divided by ten, which ContentToRtf reverses by multiplying by ten before Twips.ToPixelX.
        /// </summary>
        private static BlockStyle SelectionBlockStyle(RichTextBoxEditor box1, RichTextBoxEditor box2, bool fromClipboard)
        {

            LineSpacingRule rule;
            int spacings;
            GetSelectionLineSpacing(box1, fromClipboard, out rule, out spacings);

            // The int result is widened to float? when it is passed to GetTrailingMarginValue.
            int trailingTwips = (int)Math.Round(Twips.ToTwipX(box1.SelectionRightIndent) / 10.0f);


            // LeadingMargin adds the hanging indent to the first-line indent; ContentToRtf
            // recovers the hanging indent as LeadingMargin minus FirstLineMargin. Spacing before
            // and after is divided by 20 here and multiplied by 20 there.
            var blockStyle = new BlockStyle
            {
                FirstLineMargin = (int)Math.Round(Twips.ToTwipX(box1.SelectionIndent) / 10f),
                LeadingMargin = (int)Math.Round(Twips.ToTwipX(box1.SelectionIndent + box1.SelectionHangingIndent) / 10f),
                TrailingMargin = GetTrailingMarginValue(trailingTwips),

                ListStyle = ToListStyle(box1.SelectionNumberingFormat),
                CustomTabStops = box1.CustomTabStops.Select(i => (float)i).ToList(),
                LineSpacingRule = rule,
                LineSpacing = spacings,
                SpacingBefore = box1.SelectionSpacingBefore / 20f,
                SpacingAfter = box1.SelectionSpacingAfter / 20f,
                FlowDirection = box1.SelectionRightToLeft,
            };
            // One indent level per 36 units after the divide by ten: an indent converting to 720
            // twips gives 72, then 2. A zero or negative indent leaves IndentLevel unset.
            if (box1.SelectionIndent > 0)
                blockStyle.IndentLevel = (int)Math.Round(Twips.ToTwipX(box1.SelectionIndent) / 10f / 36f);

            // Left in box 1 together with Right in box 2 are the two converter defaults, so
            // justification is left unset; any other pair stores box 1's alignment through
            // FromVisualJustification.
            if (box1.SelectionAlignment != HorizontalAlignment.Left || box2.SelectionAlignment != HorizontalAlignment.Right)
                blockStyle.Justification = blockStyle.FromVisualJustification(ToJustification(box1.SelectionAlignment));


            return blockStyle;
        }
        /// <summary>
        /// Null passes through as null; any other value goes through MathEx.Constrain with bounds 0
        /// and float.MaxValue.
        /// </summary>
        internal static float? GetTrailingMarginValue(float? originalValue)
        {
            if (originalValue == null) return null;

            float constrainedValue = originalValue.Value;
            MathEx.Constrain(ref constrainedValue, 0f, float.MaxValue);

            return constrainedValue;
        }
        /// <summary>
        /// Requires baseStyle, fontCache and colorFactory. baseStyle's base span style sets the
        /// editor's starting font and is stacked under every block and span. Block formats are
        /// written before span formats, each over a fresh selection.
        /// </summary>
        public static string ContentToRtf(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory)
        {
            if (content == null) throw new ArgumentNullException("content");
            

            using (var rtfBox = new RichTextBoxEditor())
            {
                rtfBox.SelectionGdiFont = baseStyle.BaseSpanStyle.GetFont(fontCache);

                rtfBox.Text = content.Text;

                // Holds one entry per block and is read by position through counter in the block
                // loop, so its order must match content.Blocks.WithRanges; a non-zero entry
                // becomes the numbering start.
                var numberedList = content.Blocks.Numbered().Select(kvp => kvp.Key).ToList();

                //block styles
                int counter = 0;
                foreach (var kvp in content.Blocks.WithRanges())
                {
                    var range = kvp.Key;
                    var block = kvp.Value;

                    // The block's own style is stacked with baseStyle before any of its values are
                    // read.
                    var blockStyle = BlockStyles.Stacked(block.Style, baseStyle);

                    // Every '\n' inside the block except the block's last character has its \par
                    // turned into \line, so it becomes a line break within the paragraph rather
                    // than a new paragraph.
                    for (int i = range.Begin; i < range.End-1; i++)
                    {
                        rtfBox.Select(i, 1);
                        if (rtfBox.SelectedText.Length > 0 && rtfBox.SelectedText[0] == '\n')
                        {
                            rtfBox.SelectedRtf = rtfBox.SelectedRtf.Replace(@"\par", @"\line");
                        }
                    }                    

                    rtfBox.Select(range.Begin, range.Length);

                    // Missing values default to Multiple with 20, which is single spacing.
                    SetSelectionLineSpacing(rtfBox, (LineSpacingRule)(blockStyle.LineSpacingRule ?? LineSpacingRule.Multiple), (int)(blockStyle.LineSpacing ?? 20));
                    rtfBox.SelectionSpacingBefore = (int)Math.Round((blockStyle.SpacingBefore ?? 0) * 20f);
                    rtfBox.SelectionSpacingAfter = (int)Math.Round((blockStyle.SpacingAfter ?? 0) * 20f);

                    // A FirstLineMargin of 36 becomes 360 twips before the pixel conversion.
                    rtfBox.SelectionIndent = (int)Math.Round(Twips.ToPixelX((blockStyle.FirstLineMargin ?? 0) * 10f));
                    rtfBox.SelectionHangingIndent = (int)Math.Round(Twips.ToPixelX(((blockStyle.LeadingMargin ?? 0) - (blockStyle.FirstLineMargin ?? 0)) * 10f));
                    rtfBox.SelectionNumberingFormat = ToNumberingFormat(blockStyle.ListStyle);

                    if (numberedList[counter] != 0)
                        rtfBox.SelectionNumberingStart = (short)numberedList[counter];

                    // A null justification makes FromJustification throw, so the stacked style
                    // must supply one.
                    rtfBox.SelectionAlignment = FromJustification(blockStyle.Justification);

                    counter++;
                }
                //span styles
                foreach (var kvp in content.EffectiveSpanStylesWithRanges(baseStyle.BaseSpanStyle))
                {
                    var range = kvp.Key;
                    var style = kvp.Value;

                    rtfBox.Select(range.Begin, range.Length);

                    var font = style.GetFont(fontCache);
                    // The font is replaced only when the selection has no font or its GDI font
                    // differs from the one wanted.
                    if (rtfBox.SelectionFont == null || (!rtfBox.SelectionGdiFont.Equals(font)))
                        rtfBox.SelectionGdiFont = font;

                    // Effects are only switched on; a false or null flag leaves whatever the font
                    // already gives.
                    if (style.FontIsItalic ?? false)
                        rtfBox.SetSelectionEffect(CharFormatEffect.Italic, true);

                    if (style.FontIsBold ?? false)
                        rtfBox.SetSelectionEffect(CharFormatEffect.Bold, true);

                    if (style.FontIsUnderline ?? false)
                        rtfBox.SetSelectionEffect(CharFormatEffect.Underline, true);

                    if (style.FontIsStrikeout ?? false)
                        rtfBox.SetSelectionEffect(CharFormatEffect.Strikeout, true);

                    // Without a foreground value the text is set to black.
                    rtfBox.SelectionColor = style.ForegroundColor.HasValue ? colorFactory.GetColor(style.ForegroundColor.Value) : Color.Black;
                    var color = style.BackgroundColor.HasValue ? colorFactory.GetColor(style.BackgroundColor.Value) : Color.Empty;
                    // A fully transparent background, like a missing one, becomes Color.Empty so
                    // no highlight is written.
                    if (color.A == 0)
                        color = Color.Empty;
                    rtfBox.SelectionHighlightColor = color;
                    if (style.DisplayCase == TextCase.Upper)
                        rtfBox.SelectionAllCaps = true;

                    // Hyperlinks get their id and an underline, and LinkColor, when present,
                    // overrides the foreground set above.
                    if (style.IsHyperlink())
                    {
                        rtfBox.SelectionHyperlinkId = style.LinkId.Value;
                        rtfBox.SetSelectionEffect(CharFormatEffect.Underline, true);
                        rtfBox.SelectionColor = style.LinkColor.HasValue ? colorFactory.GetColor(style.LinkColor.Value) : rtfBox.SelectionColor;
                    }

                    // A null elevation counts as Normal, which sets no effect.
                    switch (style.Elevation ?? Elevation.Normal)
                    {
                        case Elevation.Subscript:
                            rtfBox.SetSelectionEffect(CharFormatEffect.Subscript, true);
                            break;
                        case Elevation.Superscript:
                            rtfBox.SetSelectionEffect(CharFormatEffect.Superscript, true);
                            break;
                    }
                }
                var s = rtfBox.Rtf;
                return s;
            }
        }
        /// <summary>
        /// Maps the three WinForms alignments; any other value throws.
        /// </summary>
        private static TextAlign? ToJustification(HorizontalAlignment selectionAlignment)
        {
            switch (selectionAlignment)
            {
                case HorizontalAlignment.Left:
                    return TextAlign.Left;
                case HorizontalAlignment.Right:
                    return TextAlign.Right;
                case HorizontalAlignment.Center:
                    return TextAlign.Center;
                default:
                    throw new ArgumentOutOfRangeException("selectionAlignment");
            }
        }
        /// <summary>
        /// Leading and Justify map to Left and Trailing maps to Right, regardless of flow
        /// direction; a null value throws.
        /// </summary>
        private static HorizontalAlignment FromJustification(TextAlign? visualJustification)
        {
            if (visualJustification == null) throw new ArgumentNullException("visualJustification");
            switch (visualJustification.Value)
            {
                case TextAlign.Left:
                case TextAlign.Leading:
                case TextAlign.Justify:
                    return HorizontalAlignment.Left;
                case TextAlign.Center:
                    return HorizontalAlignment.Center;
                case TextAlign.Right:
                case TextAlign.Trailing:
                    return HorizontalAlignment.Right;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Unlisted numbering kinds leave ListType.None, and an unlisted numbering style leaves
        /// Plain.
        /// </summary>
        private static IListStyle ToListStyle(NumberingFormat numberingFormat)
        {
            ListType listType = ListType.None;
            ListTypeFormat numberingStyle = ListTypeFormat.Plain;

            switch (numberingFormat.Numbering)
            {
                case Numbering.Bullet:
                    listType = ListType.Bullet;
                    break;
                case Numbering.Arabic:
                    listType = ListType.ListNumberedAsArabic;
                    break;
                case Numbering.Lowercase:
                    listType = ListType.ListNumberAsLCLetter;
                    break;
                case Numbering.Uppercase:
                    listType = ListType.ListNumberAsUCLetter;
                    break;
                case Numbering.LowercaseRoman:
                    listType = ListType.ListNumberAsLCRoman;
                    break;
                case Numbering.UppercaseRoman:
                    listType = ListType.ListNumberAsUCRoman;
                    break;
            }
            switch (numberingFormat.NumberingStyle)
            {
                case NumberingStyle.Period:
                    numberingStyle = ListTypeFormat.Period;
                    break;
                case NumberingStyle.RightParenthesis:
                    // Bullets have no number to close, so a right parenthesis style falls back to
                    // Plain.
                    numberingStyle = listType == ListType.Bullet ? ListTypeFormat.Plain : ListTypeFormat.Parentheses;
                    break;
                case NumberingStyle.None:
                    numberingStyle = ListTypeFormat.Plain;
                    break;
            }
            return new ListStyle
            {
                ListType = listType,
                ListTypeFormat = numberingStyle,
                BulletChar = listType == ListType.Bullet ? '·' : (char?)null,
                BulletFont = listType == ListType.Bullet ? "Symbol" : "Arial",
            };
        }
        /// <summary>
        /// Inverse of ToListStyle; a null list style yields no numbering and no numbering style.
        /// </summary>
        private static NumberingFormat ToNumberingFormat(IListStyle listStyle)
        {
            Numbering numbering = Numbering.None;
            NumberingStyle numberingStyle = NumberingStyle.None;

            if (listStyle != null)
            {


                switch (listStyle.ListType)
                {
                    case ListType.Bullet:
                        numbering = Numbering.Bullet;
                        break;
                    case ListType.ListNumberedAsArabic:
                        numbering = Numbering.Arabic;
                        break;
                    case ListType.ListNumberAsLCLetter:
                        numbering = Numbering.Lowercase;
                        break;
                    case ListType.ListNumberAsUCLetter:
                        numbering = Numbering.Uppercase;
                        break;
                    case ListType.ListNumberAsLCRoman:
                        numbering = Numbering.LowercaseRoman;
                        break;
                    case ListType.ListNumberAsUCRoman:
                        numbering = Numbering.UppercaseRoman;
                        break;
                }
                switch (listStyle.ListTypeFormat)
                {
                    case ListTypeFormat.Period:
                        numberingStyle = NumberingStyle.Period;
                        break;
                    case ListTypeFormat.Parentheses:
                        numberingStyle = NumberingStyle.RightParenthesis;
                        break;
                    case ListTypeFormat.Plain:
                        numberingStyle = NumberingStyle.None;
                        break;
                }
            }
            return new NumberingFormat(numbering, numberingStyle);
        }
        /// <summary>
        ///  Sets the line spacing using paragraph attributes
        /// </summary>
        /// <param name="rtb"> RichTextBox whose selection linespacing needs to be set.</param>
        /// <param name="rule">Rule for line spacing.</param>
        public static void SetSelectionLineSpacing(RichTextBox rtb, LineSpacingRule rule, int spacing)
        {
            if (rule == LineSpacingRule.Multiple)
                rule = LineSpacingRule.Multiple;

            //set up our struct
            PARAFORMAT2 fmt = new PARAFORMAT2();
            // Only the line spacing rule is flagged in the mask, so the SETPARAFORMAT message
            // changes just the rule and dyLineSpacing of the selected paragraphs.
            fmt.dwMask = ParaFormatMask.LineSpacingRule;
            fmt.bLineSpacingRule = (byte)rule;
            // Multiple spacing is in twentieths of a line, as PARAFORMAT2 defines it, so 20 is
            // single, 30 is one and a half and 40 is double.
            fmt.dyLineSpacing = spacing;

            switch (rule)
            {
                case LineSpacingRule.AtLeast:
                case LineSpacingRule.Exactly:
                    // AtLeast and Exactly values arrive in pixels and are converted to twips.
                    fmt.dyLineSpacing = (int)DeviceIndependentUnit.Convert((double)spacing).FromPixels().ToTwips();
                    break;
            }

            user32.SendMessage(new System.Runtime.InteropServices.HandleRef(rtb, rtb.Handle), Messages.SETPARAFORMAT, 0, fmt);
        }

        /// <summary>
        /// Reads the selection's line spacing. With fromClipboard false, every rule except AtLeast
        /// and Exactly is normalised to Single at 20 or to Multiple at more than 20.
        /// </summary>
        public static void GetSelectionLineSpacing(RichTextBox rtb, bool fromClipboard, out LineSpacingRule rule, out int spacing)
        {
            //set up our struct
            spacing = 20;
            PARAFORMAT2 fmt = new PARAFORMAT2();
            // PARAFORMAT2 holds up to 32 tab stops, so the array is sized to match before the
            // struct is sent.
            fmt.rgxTabs = new int[32];
            user32.SendMessage(new System.Runtime.InteropServices.HandleRef(rtb, rtb.Handle), Messages.GETPARAFORMAT, 0, fmt);

            // When the returned mask lacks the rule flag, single spacing at 20 is returned.
            if ((fmt.dwMask & ParaFormatMask.LineSpacingRule) == 0)
            {
                rule = LineSpacingRule.Single;
                return;
            }
            else
            {
                rule = (LineSpacingRule)fmt.bLineSpacingRule;
            }

            switch (rule)
            {
                case LineSpacingRule.Single:
                    // From the clipboard, the named rules keep spacing 20; otherwise they map to
                    // 20, 30 or 40.
                    spacing = fromClipboard ? spacing : 20;
                    break;
                case LineSpacingRule.SinglePt5:
                    spacing = fromClipboard ? spacing : 30;
                    break;
                case LineSpacingRule.Double:
                    spacing = fromClipboard ? spacing : 40;
                    break;
                case LineSpacingRule.AtLeast:
                case LineSpacingRule.Exactly:
                    // Fixed rules are converted from twips back to pixels, matching
                    // SetSelectionLineSpacing.
                    spacing = (int)DeviceIndependentUnit.Convert(fmt.dyLineSpacing).FromTwips().ToPixels();
                    break;
                case LineSpacingRule.Multiple:
                    spacing = fmt.dyLineSpacing;
                    break;
            }
            // Example: Double gives 40, which stays above 20, so the rule becomes Multiple at 40;
            // Multiple at 10 is raised to 20 and becomes Single.
            if (!fromClipboard && (rule != LineSpacingRule.AtLeast && rule != LineSpacingRule.Exactly))
            {
                spacing = Math.Max(spacing, 20);
                rule = ((spacing == 20) ? LineSpacingRule.Single : LineSpacingRule.Multiple);
            }
        }
    }
}
