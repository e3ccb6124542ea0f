/*
 * Captures a fixed snapshot of a text base format so copied text can carry its defaults through
 * the clipboard. The constructor reads each default value once from the source format. It also
 * keeps the source's theme colors and color scheme, so GetColor can still turn theme colors into
 * concrete colors later without the source format. All properties are get-only, so the values
 * never change after construction, and subscribing to the Changed event throws.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    internal sealed class ClipboardTextBaseFormat : ITextBaseFormat
    {
        /// <summary>
        /// Theme colors and scheme are kept only for GetColor, which needs them to resolve a
        /// TextColor.
        /// </summary>
        private IThemeColors themeColors;
        private ThemeColorScheme themeColorScheme;

        /// <summary>
        /// copiedFormat is read only here. Later changes to the source format do not reach this
        /// copy.
        /// </summary>
        public ClipboardTextBaseFormat(ITextBaseFormat copiedFormat, IThemeColors themeColors,
            ThemeColorScheme themeColorScheme)
        {
            this.themeColors = themeColors;
            this.themeColorScheme = themeColorScheme;
            this.DefaultFontName = copiedFormat.DefaultFontName;
            this.DefaultTextStyle = copiedFormat.DefaultTextStyle;
            
            this.MajorFontName = copiedFormat.MajorFontName;
            this.MinorFontName = copiedFormat.MinorFontName;
           
            this.DefaultFontSize = copiedFormat.DefaultFontSize;

            this.DefaultForeColor = copiedFormat.DefaultForeColor;
            this.DefaultLinkColor = copiedFormat.DefaultLinkColor;

            this.DefaultFontStyle = copiedFormat.DefaultFontStyle;
            
            this.DefaultSmallCaps = copiedFormat.DefaultSmallCaps;
            this.DefaultAllCaps = copiedFormat.DefaultAllCaps;

            this.DefaultTextAlign = copiedFormat.DefaultTextAlign;
            this.DefaultTextShadow = copiedFormat.DefaultTextShadow;
            this.DefaultLineSpacing = copiedFormat.DefaultLineSpacing;
            this.DefaultLineSpacingRule = copiedFormat.DefaultLineSpacingRule;
            this.DefaultFirstLineMargin = copiedFormat.DefaultFirstLineMargin;
            this.DefaultLeadingMargin = copiedFormat.DefaultLeadingMargin;
            this.DefaultSpacingBefore = copiedFormat.DefaultSpacingBefore;
            this.DefaultSpacingAfter = copiedFormat.DefaultSpacingAfter;
        }

        /// <summary>
        /// Subscribing or unsubscribing throws NotSupportedException. Callers must not try to
        /// observe changes on this snapshot.
        /// </summary>
        event EventHandler ITextBaseFormat.Changed
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public string DefaultFontName { get; }

        public ITextStyleRef DefaultTextStyle { get; }

        public IThemeTextStyleFactory ThemeTextStyleFactory { get; }

        public string MajorFontName { get; }

        public string MinorFontName { get; }

        public float DefaultFontSize { get; }

        public TextColor DefaultForeColor { get; }

        public Color DefaultLinkColor { get; }

        public FontStyle DefaultFontStyle { get; }

        public bool DefaultSmallCaps { get; }

        public bool DefaultAllCaps { get; }

        public TextAlign DefaultTextAlign { get; }

        public bool DefaultTextShadow { get; }

        public float DefaultLineSpacing { get; }

        public LineSpacingRule DefaultLineSpacingRule { get; }

        public float DefaultFirstLineMargin { get; }

        public float DefaultLeadingMargin { get; }

        public float DefaultSpacingBefore { get; }

        public float DefaultSpacingAfter { get; }

        /// <summary>
        /// Converts the TextColor to a ThemeColor and resolves it against the theme colors and
        /// scheme stored at construction.
        /// </summary>
        public Color GetColor(TextColor textColor)
        {
            return ((ThemeColor)textColor).ToColor(themeColors, themeColorScheme);
        }
    }
}
