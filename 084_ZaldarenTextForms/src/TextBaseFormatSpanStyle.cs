/*
 * Presents an ITextBaseFormat's defaults as a read-only span style, so code that works with span
 * styles can read base formatting through the same properties. Font name, size and emphasis,
 * foreground and link color, shadow, display case and the theme style factory are read from the
 * wrapped format on each get, so overrides in a format subclass show up at once. The other
 * formatting values come from SpanStyles.DefaultBase. Setters on formatting properties throw
 * NotSupportedException, while a few bookkeeping properties are plain auto-properties that accept
 * writes.
 */
using System;
using System.Drawing;

using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text.Forms
{
    public sealed class TextBaseFormatSpanStyle : SpanStyleBase
    {
        /// <summary>
        /// Stored without a null check; a null format only fails when a getter dereferences it.
        /// </summary>
        private readonly ITextBaseFormat textBaseFormat;

        public TextBaseFormatSpanStyle(ITextBaseFormat textBaseFormat)
        {
            this.textBaseFormat = textBaseFormat;
        }

        public override string FontFamily
        {
            get => textBaseFormat.DefaultFontName;
            set => throw new NotSupportedException();
        }

        public override float? FontSize
        {
            get => textBaseFormat.DefaultFontSize;
            set => throw new NotSupportedException();
        }

        public override bool? FontIsBold
        {
            // Bold, italic, underline and strikeout are each derived from the single
            // DefaultFontStyle value through the matching helper.
            get => textBaseFormat.DefaultFontStyle.IsBold();
            set => throw new NotSupportedException();
        }

        public override bool? FontIsItalic
        {
            get => textBaseFormat.DefaultFontStyle.IsItalic();
            set => throw new NotSupportedException();
        }

        public override bool? FontIsUnderline
        {
            get => textBaseFormat.DefaultFontStyle.IsUnderline();
            set => throw new NotSupportedException();
        }

        public override bool? FontIsStrikeout
        {
            get => textBaseFormat.DefaultFontStyle.IsStrikeout();
            set => throw new NotSupportedException();
        }

        public override TextUnderlineStyle? UnderlineStyle
        {
            // Underline style, background and underline colors, elevation, spacing, kerning,
            // language and image come from SpanStyles.DefaultBase, not from the wrapped format.
            get => SpanStyles.DefaultBase.UnderlineStyle;
            set => throw new NotSupportedException();
        }

        public override TextColor? ForegroundColor
        {
            get
            {
                var value = textBaseFormat.DefaultForeColor;
                // A color with no theme type is rebuilt from R, G and B only, so alpha becomes
                // 255: a half-transparent red (128,255,0,0) comes back opaque (255,255,0,0).
                // Themed colors pass through unchanged and keep their theme reference.
                return value.ThemeColorType == ThemeColorType.None
                    ? new TextColor(Color.FromArgb(value.Color.R, value.Color.G, value.Color.B))
                    : value;
            }
            set => throw new NotSupportedException();
        }

        public override TextColor? BackgroundColor
        {
            get => SpanStyles.DefaultBase.BackgroundColor;
            set => throw new NotSupportedException();
        }

        public override TextColor? UnderlineColor
        {
            get => SpanStyles.DefaultBase.UnderlineColor;
            set => throw new NotSupportedException();
        }

        public override IShadowStyle Shadow
        {
            // The format's shadow flag selects between the two preset shadow styles.
            get => textBaseFormat.DefaultTextShadow
                ? ShadowStyles.Default
                : ShadowStyles.None;
            set => throw new NotSupportedException();
        }

        public override Elevation? Elevation
        {
            get => SpanStyles.DefaultBase.Elevation;
            set => throw new NotSupportedException();
        }

        public override float? Spacing
        {
            get => SpanStyles.DefaultBase.Spacing;
            set => throw new NotSupportedException();
        }

        public override bool? IgnoreKerningTable
        {
            get => SpanStyles.DefaultBase.IgnoreKerningTable;
            set => throw new NotSupportedException();
        }

        public override TextCase? DisplayCase
        {
            // Only DefaultAllCaps is consulted: true gives Upper, false gives AsIs.
            get => textBaseFormat.DefaultAllCaps ? TextCase.Upper : TextCase.AsIs;
            set => throw new NotSupportedException();
        }

        public override int? LanguageId
        {
            get => SpanStyles.DefaultBase.LanguageId;
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// LinkId, TextStyle, TextStyleFactory, BoxedStyle, VariableName and the boxed colors store
        /// whatever is written, unlike the formatting properties.
        /// </summary>
        public override Guid? LinkId { get; set; } = null;

        public override TextColor? LinkColor
        {
            get => textBaseFormat.DefaultLinkColor;
            set => throw new NotSupportedException();
        }

        public override IImageGlyph Image
        {
            get => SpanStyles.DefaultBase.Image;
            set => throw new NotSupportedException();
        }

        public override Color? WavyUnderlineColor
        {
            // Fixed to transparent, whatever the format says.
            get => Color.Transparent;
            set => throw new NotSupportedException();
        }

        public override ITextStyleRef TextStyle { get; set; }

        public override ITextStyleFactory TextStyleFactory { get; set; }

        public override IThemeTextStyleFactory ThemeTextStyleFactory 
        {
            // Passes the format's factory through; for DefaultTextBaseFormat this is null.
            get => textBaseFormat.ThemeTextStyleFactory;
            set => throw new NotSupportedException();
        }

        public override BoxedStyle? BoxedStyle { get; set; } = null;

        /// <summary>
        /// Returns this same object, so a request for explicit properties gets the full set of
        /// getters above.
        /// </summary>
        public override ISpanStyle ExplicitProperties => this;

        public override string VariableName { get; set; }

        public override TextColor? BoxedLightColor { get; set; }

        public override TextColor? BoxedDarkColor { get; set; }

        // Resetting changes formatting, which this style does not let be written.
        public override void ResetMatchingProperties(ISpanStyle spanStyle) => throw new NotSupportedException();

        public override void ResetMatchingProperties(ITextStyleSpanStyle textStyleSpanStyle) => throw new NotSupportedException();

        /// <summary>
        /// Throws whatever preserveFont is.
        /// </summary>
        public override void ResetFormatting(bool preserveFont) => throw new NotSupportedException();
    }
}
