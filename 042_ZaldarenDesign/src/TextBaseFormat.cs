/*
 * Wraps another text format and a drawing theme. Most formatting defaults come straight from the
 * wrapped format, but theme font names and color lookups are resolved against the theme. When the
 * wrapped format also implements ITextColorSchemeBaseFormat, it supplies the foreground and link
 * colour defaults instead. GetColor converts a theme colour through the theme and scales its alpha
 * when an alpha below 1 was given. The same object also reports a per-paragraph opacity from slide
 * playhead timing, so animated paragraphs can fade in and out while editing. Subscriptions to
 * Changed are forwarded to the wrapped format.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Design.Shapes;
using Zaldaren.Text.Forms;

namespace Zaldaren.Design
{
    public class TextBaseFormat : ITextBaseFormat, IParagraphAlphaInfo
    {
        /// <summary>
        /// Inner format that supplies every default not overridden here; the constructor rejects
        /// null, so the getters dereference it without checks.
        /// </summary>
        private readonly ITextBaseFormat textBaseFormat;
        private readonly DrawingTheme drawingTheme;
        private readonly string defaultFontName;
        private readonly bool publishing;
        private readonly float alpha;

        public string DefaultFontName
        {
            get
            {
                // Fallback order: a font name passed to the constructor wins, then the wrapped
                // format's default, then Fonts.DefaultFont.
                return this.defaultFontName ?? this.textBaseFormat?.DefaultFontName ?? Fonts.DefaultFont;
            }
        }

        public ITextStyleRef DefaultTextStyle
        {
            get { return this.textBaseFormat.DefaultTextStyle; }
        }

        public IThemeTextStyleFactory ThemeTextStyleFactory
        {
            get { return this.textBaseFormat.ThemeTextStyleFactory; }
        }

        public string MajorFontName
        {
            // Major and minor font names come from the theme, not from the wrapped format.
            get { return this.drawingTheme.ThemeFonts.MajorFontName; }
        }

        public string MinorFontName
        {
            get { return this.drawingTheme.ThemeFonts.MinorFontName; }
        }

        public float DefaultFontSize
        {
            get { return this.textBaseFormat.DefaultFontSize; }
        }

        public TextColor DefaultForeColor
        {
            get
            {
                // The colour-scheme value is used only when the wrapped format implements that
                // interface and its value is non-null; otherwise the wrapped format's own default
                // applies.
                return this.TextColorSchemeBaseFormat?.DefaultForeColor ?? this.textBaseFormat.DefaultForeColor;
            }
        }

        public Color DefaultLinkColor
        {
            get
            {
                if (this.TextColorSchemeBaseFormat != null)
                {
                    // The scheme-based link colour needs the theme to resolve, so the theme is
                    // passed in rather than read from the wrapped format.
                    return this.TextColorSchemeBaseFormat.GetDefaultLinkColor(this.drawingTheme);
                }
                return this.textBaseFormat.DefaultLinkColor;
            }
        }

        public FontStyle DefaultFontStyle
        {
            get { return this.textBaseFormat.DefaultFontStyle; }
        }

        public bool DefaultSmallCaps
        {
            get { return this.textBaseFormat.DefaultSmallCaps; }
        }

        public bool DefaultAllCaps
        {
            get { return this.textBaseFormat.DefaultAllCaps; }
        }

        public Zaldaren.Enums.TextAlign DefaultTextAlign
        {
            get { return this.textBaseFormat.DefaultTextAlign; }
        }

        public bool DefaultTextShadow
        {
            get { return this.textBaseFormat.DefaultTextShadow; }
        }

        public float DefaultLineSpacing
        {
            get { return this.textBaseFormat.DefaultLineSpacing; }
        }

        public Zaldaren.Enums.LineSpacingRule DefaultLineSpacingRule
        {
            get { return this.textBaseFormat.DefaultLineSpacingRule; }
        }
        public float DefaultFirstLineMargin
        {
            get { return this.textBaseFormat.DefaultFirstLineMargin; }
        }

        public float DefaultLeadingMargin
        {
            get { return this.textBaseFormat.DefaultLeadingMargin; }
        }

        public float DefaultSpacingBefore
        {
            get { return this.textBaseFormat.DefaultSpacingBefore; }
        }

        public float DefaultSpacingAfter
        {
            get { return this.textBaseFormat.DefaultSpacingAfter; }
        }

        public Color GetColor(TextColor textColor)
        {
            // Example: with alpha 0.5, the theme-resolved colour is passed through
            // ApplyAlpha(0.5). With the default alpha of 1 or anything above it, the colour is
            // returned as the theme gives it.
            var result = ((ThemeColor) textColor).ToColor(this.drawingTheme);
            if (this.alpha < 1f)
            {
                return result.ApplyAlpha(this.alpha);
            }
            return result;
        }

        event EventHandler ITextBaseFormat.Changed
        {
            // The explicit event has no store of its own. Handlers attach directly to the wrapped
            // format's Changed, so they fire on that format's changes.
            add { this.textBaseFormat.Changed += value; }
            remove { this.textBaseFormat.Changed -= value; }
        }

        private ITextColorSchemeBaseFormat TextColorSchemeBaseFormat
        {
            // Null when the wrapped format lacks the colour-scheme interface; both colour getters
            // use that to pick their source.
            get { return this.textBaseFormat as ITextColorSchemeBaseFormat; }
        }

        /// <summary>
        /// textBaseFormat and drawingTheme are required. defaultFontName may be null to fall back
        /// to the wrapped format, and alpha defaults to 1, which leaves GetColor results unchanged.
        /// </summary>
        public TextBaseFormat(ITextBaseFormat textBaseFormat, DrawingTheme drawingTheme, string defaultFontName, bool publishing = false, float alpha = 1f)
        {
            if (textBaseFormat == null)
            {
                throw new ArgumentNullException("textBaseFormat");
            }
            if (drawingTheme == null)
            {
                throw new ArgumentNullException("drawingTheme");
            }
            
            this.textBaseFormat = textBaseFormat;
            this.drawingTheme = drawingTheme;
            this.defaultFontName = defaultFontName;
            this.publishing = publishing;
            this.alpha = alpha;
        }



        /// <summary>
        /// Returns an opacity from 0 to 1. The index counts paragraphs from the end: index 0 is the
        /// last entry of Paragraphs, because the list is reversed before indexing.
        /// </summary>
        public float GetAlphaPercentForParagraphIndex(int index)
        {
            // In publishing mode, paragraphs are not isolated. 
            // They are all in one shape. So for now, we don't bother.

            ITextBoxBase textBox = this.textBaseFormat as ITextBoxBase;

            IParagraphShape GetParagraph(int i)
            {
                // An index past the end yields null, which the caller turns into full opacity.
                if (textBox.Paragraphs.Count > i)
                {
                    return textBox.Paragraphs.Reverse().ToList()[i];
                }
                return null;
            }

            // Timing is only considered when all of these hold: the wrapped format is a text box,
            // publishing is off, the slide shows objects only at the playhead, and the box has
            // first-level animations.
            if (textBox == null || this.publishing || textBox.Slide.OnlyShowObjectsAtPlayhead == false || textBox.HasFirstLevelAnimations == false)
            {
                return 1f;
            }

            IParagraphShape paragraph = GetParagraph(index);

            int begin;
            int end;
            int fadeIn;
            int fadeOut;

            // When CalculateTimings returns false, no timing exists for this paragraph, so it
            // stays fully visible.
            if (paragraph == null || paragraph.CalculateTimings(paragraph.Paragraphs, out begin, out end, out fadeIn, out fadeOut) == false)
            {
                // not animated so just return 1
                return 1f;
            }

            int currentTime = textBox.Slide.GetCurrentTimeForOnlyShowObjectsAtPlayhead();

            // Check for not showing text
            if (currentTime < begin)
            {
                // Text is hidden before it begins and from end onward; the visible window is begin
                // inclusive to end exclusive.
                return 0f;
            }
            if (currentTime >= end)
            {
                return 0f;
            }

            // Check for fade in
            if (currentTime > begin && currentTime < begin + fadeIn)
            {
                // Example: begin 1000, fadeIn 500, current time 1250 gives 250 / 500 = 0.5. A zero
                // fadeIn makes this range empty, so the division never sees zero.
                return Math.Min((float)(currentTime - begin) / (float)fadeIn, 1f);
            }

            // Check for fade out
            int lastFadeIn = end - fadeOut;
            if (currentTime > lastFadeIn && currentTime < end)
            {
                // Example: end 3000, fadeOut 400 gives lastFadeIn 2600; at time 2700 the result is
                // 1 - 100 / 400 = 0.75. A zero fadeOut leaves the range empty.
                return 1f - Math.Min((float)(currentTime - lastFadeIn) / (float)fadeOut, 1f);
            }

            // We just have a show text
            return 1f;

        }
    }
}
