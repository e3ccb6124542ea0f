/*
 * Turns pasted text, either RTF or a stored document state, into the state string a TextEditor
 * produces for a given text box on a given slide. RTF first has its font-name and
 * paragraph-alignment placeholder tokens and its \lang codes rewritten from the text box's format,
 * then is loaded into a temporary TextEditor. The document is scaled by the inverse of the slide's
 * document scale unless the box sits on a master layout and master scaling was not requested. For
 * RTF in Autofit.Resize boxes the font sizes are then shrunk to fit the box before the state is
 * returned.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.RichText;
using RtfConverter = Zaldaren.Text.RichText.RtfConverter;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design
{
    /// <summary>
    /// A converter to convert pasted RTF into <see cref="TextEditor"/> compatible state.
    /// </summary>
    public sealed class TextImportConverter
    {
        public static bool CanConvert(string text)
        {
            return DocumentStateHelper.IsRtf(text);
        }

        /// <summary>
        /// Input equal to this template, character for character, is returned as the empty document
        /// markup without loading an editor.
        /// </summary>
        private const string EmptyRtf =
            "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 <!fontname>;}}\r\n" +
            "{\\colortbl ;\\red<!red>\\green<!green>\\blue<!blue>;}\r\n" +
            "\\viewkind4\\uc1\\pard<!palign>\\cf1\\f0\\fs<!fontsize>\\par\r\n" +
            "}\r\n";
            
        private const string EmptyDocument = "<Document/>";

        private static readonly Regex LangRegex = new Regex(@"\\lang[0-9]+", RegexOptions.Compiled);

        private readonly string text;
        private readonly ISlideBase slide;
        private readonly Size slideSize;
        private readonly ITextBoxBase textBoxBase;

        public string Convert(bool scaleMasterText = false)
        {
            if (text == EmptyRtf)
            {
                return EmptyDocument;
            }

            using var state = new TextEditor();

            var isRtf = CanConvert(text);

            var value = isRtf ? UpgradeRtf(text) : text;
            state.LoadRtfOrState(value);

            // Example: a DocumentScale of 2 sets Document.Scale to 0.5 below; a scale of exactly 1
            // leaves the document unscaled.
            var scale = FontScaler.DocumentScale(slideSize, textBoxBase.Project.UseNewFontScaling);

            // Text on a master layout keeps its scale unless scaleMasterText is set.
            if ((!IsOnMaster | scaleMasterText) && scale != 1)
            {
                if (isRtf)
                {
                    //Scale RTF to 100% with default tab stops
                    state.Control.SelectAll();
                    state.Control.Document.Selection.Paragraph.DefaultTabStop = 48;
                }

                state.Control.Document.Scale = 1 / scale;
            }

            // ScaledState is read after any scaling, and it is the result unless the resize step
            // below replaces it.
            var tempState = state.Control.Document.ScaledState;

            // For Resize boxes the scaled state is reloaded at scale 1 and laid out in the box's
            // visible area with shrink-to-fit. The shrink factor the layout settles on is then
            // written into the paragraph metrics, so the returned state carries the reduced sizes
            // itself.
            if (textBoxBase.Autofit == Autofit.Resize && isRtf)
            {
                state.Control.Document.Scale = 1;
                state.LoadRtfOrState(tempState);
                state.Control.Document.Scale = textBoxBase.DocumentScaleFactor;

                state.Control.VerticalAlignment = textBoxBase.VerticalAlign;
                state.Control.Wrap = textBoxBase.WrapText;
                state.Control.LayoutBounds = textBoxBase.CalcLayoutBounds(new Rectangle(0, 0, (int)textBoxBase.VisibleWidth, (int)textBoxBase.VisibleHeight));
                state.Control.Autofit = TextAutofit.ShrinkText;
                state.Control.UpdateLayout();

                var fontSizeScale = state.Control.LayoutScale;

                state.Control.Autofit = default;
                state.Control.Document.ScaleParagraphMetrics(fontSizeScale);
                tempState = state.Control.Document.State;
            }

            return tempState;
        }

        private bool IsOnMaster => SlideIsOnMaster(slide);

        /// <summary>
        /// Walks up the owners: a base layout, a sub-slide of a base layout, or a shape state whose
        /// slide is on a master counts; anything else, including null, gives false.
        /// </summary>
        private bool SlideIsOnMaster(ISlideBase slide)
        {
            if (slide is IBaseLayout)
            {
                return true;
            }

            if (slide is ISubSlide subSlide && subSlide.Slide is IBaseLayout)
            {
                return true;
            }

            return slide is IShapeState state && SlideIsOnMaster(state.Slide);
        }

        private string UpgradeRtf(string rtf)
        {
            // Upgrade Light Theme
            rtf = rtf.Replace("<!fontname> Light", "Zaldaren Light", StringComparison.Ordinal);

            // Upgrade <!fontname>
            rtf = UpgradeRtf(rtf, "<!fontname> ", PlaceholderDefaults.CleanFont(textBoxBase.MapPlaceholderToFontName(((IShape)textBoxBase).DefaultFontName)));
            
            // Upgrade <!majorfont>
            rtf = UpgradeRtf(rtf, "<!majorfontname> ", ((ITextBaseFormat)textBoxBase).MajorFontName);

            // Upgrade <!palign>
            rtf = rtf.Replace("<!palign>", TextAlignToRtfAlign(((ITextBaseFormat)textBoxBase).DefaultTextAlign), StringComparison.Ordinal);

            // Upgrade LangId
            rtf = UpgradeHyperlinkIds(rtf);

            // Upgrade <!minorfont>
            return UpgradeRtf(rtf, "<!minorfontname> ", ((ITextBaseFormat)textBoxBase).MinorFontName);
        }

        /// <summary>
        /// Each \langN whose number RtfConverter.LcidFromHyperlinkId maps to a non-zero value is
        /// rewritten as \lang followed by that value; a zero result leaves the match as it was. A
        /// digit run too large for int makes int.Parse throw out of Convert.
        /// </summary>
        private static string UpgradeHyperlinkIds(string rtf)
        {
            var matches = LangRegex.Matches(rtf);

            if (matches.Count == 0)
            {
                return rtf;
            }

            var sb = new StringBuilder(rtf);

            // Process matches from end to start to not invalidate match indices
            for (var i = matches.Count - 1; i >= 0; i--)
            {
                var match = matches[i];

                var langPrefix = Regex.Match(match.Value, @"\d+");
                var id = int.Parse(langPrefix.Value);
                var langid = RtfConverter.LcidFromHyperlinkId(id);

                if (langid != 0)
                {
                    sb.Remove(match.Index, match.Length);
                    sb.Insert(match.Index, $@"\lang{langid}");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Any alignment other than the four listed falls back to left, \ql.
        /// </summary>
        private static string TextAlignToRtfAlign(TextAlign align)
        {
            switch (align)
            {
                case TextAlign.Left:
                    return @"\ql";
                case TextAlign.Right:
                    return @"\qr";
                case TextAlign.Center:
                    return @"\qc";
                case TextAlign.Justify:
                    return @"\qj";
                default:
                    return @"\ql";
            }
        }

        /// <summary>
        /// A token is replaced only when non-whitespace text follows it before the next ';'.
        /// Example: token "&lt;!fontname&gt; " with default "Arial" turns "&lt;!fontname&gt; Bold;"
        /// into " Arial Bold;", since the token minus its trailing space is removed and a space
        /// plus the name is inserted. "&lt;!fontname&gt; ;" stays as it is, and without any later
        /// ';' nothing is replaced.
        /// </summary>
        private static string UpgradeRtf(string rtf, string token, string defaultFontName)
        {
            // <!fontname> must go, but fallback to provide previous functionality.
            for (var index = rtf.IndexOf(token, 0, StringComparison.Ordinal); index > -1; index = rtf.IndexOf(token, index + defaultFontName.Length, StringComparison.Ordinal))
            {
                var indexOfSemiColon = rtf.IndexOf(';', index);

                if (indexOfSemiColon > -1 && !string.IsNullOrWhiteSpace(rtf.Substring(index + token.Length, indexOfSemiColon - index - token.Length)))
                {
                    rtf = rtf.Remove(index, token.Length - 1).Insert(index, $" {defaultFontName}");
                }
            }

            return rtf;
        }

        /// <summary>
        /// The slide's Size becomes the size handed to FontScaler in Convert.
        /// </summary>
        public TextImportConverter(string text, ISlideBase slide, ITextBoxBase textBoxBase)
            : this(text, slide, textBoxBase, slide.Size)
        {
        }

        private TextImportConverter(string text, ISlideBase slide, ITextBoxBase textBoxBase, Size slideSizeOverride)
        {
            this.text = text;
            this.slide = slide;
            this.textBoxBase = textBoxBase;
            this.slideSize = slideSizeOverride;
        }
    }
}
