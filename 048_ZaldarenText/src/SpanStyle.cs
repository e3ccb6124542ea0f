/*
 * Holds the character formatting of one text span, where every property is nullable and null means
 * the span sets nothing of its own. Most getters return the locally stored value and, when the
 * span is a hyperlink, fall back to the base span style of the hyperlink text style found through
 * HyperlinkSpanStyle. Setters store only raw values, so ExplicitProperties can report exactly what
 * was set here, without fallbacks. ResetMatchingProperties clears values that equal another
 * style's, and ResetFormatting clears most formatting at once.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    [Serializable]
    public class SpanStyle : SpanStyleBase
    {
        public SpanStyle()
        {
        }

        /// <summary>
        /// Copies every property through other's getters, so a fallback that other resolves becomes
        /// a stored value here. Each value then passes this instance's setters, so a font size of 0
        /// or less is dropped. A null other throws a NullReferenceException at the first read.
        /// </summary>
        public SpanStyle(ISpanStyle other)
        {
            TextStyle = other.TextStyle;
            TextStyleFactory = other.TextStyleFactory;
            ThemeTextStyleFactory = other.ThemeTextStyleFactory;
            FontFamily = other.FontFamily;
            FontSize = other.FontSize;
            FontIsBold = other.FontIsBold;
            FontIsItalic = other.FontIsItalic;
            FontIsUnderline = other.FontIsUnderline;
            FontIsStrikeout = other.FontIsStrikeout;
            UnderlineStyle = other.UnderlineStyle;
            ForegroundColor = other.ForegroundColor;
            BackgroundColor = other.BackgroundColor;
            UnderlineColor = other.UnderlineColor;
            Shadow = other.Shadow;
            Elevation = other.Elevation;
            Spacing = other.Spacing;
            IgnoreKerningTable = other.IgnoreKerningTable;
            DisplayCase = other.DisplayCase;
            LanguageId = other.LanguageId;
            LinkId = other.LinkId;
            Image = other.Image;
            WavyUnderlineColor = other.WavyUnderlineColor;
            LinkColor = other.LinkColor;
            VariableName = other.VariableName;
            BoxedLightColor = other.BoxedLightColor;
            BoxedDarkColor = other.BoxedDarkColor;
            BoxedStyle = other.BoxedStyle;
        }

        #region Font

        /// <summary>
        /// Not serialized, so it is null after deserialization until reassigned. HyperlinkSpanStyle
        /// then falls back to the static TextStyleFactoryProvider.
        /// </summary>
        [NonSerialized]
        private ITextStyleFactory textStyleFactory;

        /// <summary>
        /// Not serialized either; only stored and returned by ThemeTextStyleFactory, and not read
        /// elsewhere in this class.
        /// </summary>
        [NonSerialized]
        private IThemeTextStyleFactory themeTextStyleFactory;

        private string fontFamily;

        public override string FontFamily
        {
            // Null on both sides yields null, meaning no family is set for this span.
            get => fontFamily ?? HyperlinkSpanStyle?.FontFamily;
            set
            {
                // The comparison uses the resolved getter value, not the field. If the hyperlink
                // style already supplies "Arial" and nothing is stored, assigning "Arial" leaves
                // fontFamily null. The same pattern recurs in the setters below.
                if (FontFamily != value)
                {
                    fontFamily = value;
                }
            }
        }

        private float? fontSize;

        public override float? FontSize
        {
            get => fontSize ?? HyperlinkSpanStyle?.FontSize;
            set
            {
                // A lifted comparison on a nullable is false for null, so null passes and clears
                // the size. Only a real value of 0 or less is rejected.
                if (value <= 0)
                {
                    // The bad value is reported with the value attached and is not stored. The
                    // call is not awaited, so the setter returns at once.
                    Instances.ErrorReporter.SendSilentlyAsync(new ArgumentOutOfRangeException("value", "Font size must be greater than 0.")
                    {
                        Data = { { "value", value } }
                    }).Forget();

                    return;
                }

                if (FontSize != value)
                {
                    fontSize = value;
                }
            }
        }

        private bool? fontIsBold;

        public override bool? FontIsBold
        {
            get => fontIsBold ?? HyperlinkSpanStyle?.FontIsBold;
            set
            {
                if (FontIsBold != value)
                {
                    fontIsBold = value;
                }
            }
        }

        private bool? fontIsItalic;

        public override bool? FontIsItalic
        {
            get => fontIsItalic ?? HyperlinkSpanStyle?.FontIsItalic;
            set
            {
                if (FontIsItalic != value)
                {
                    fontIsItalic = value;
                }
            }
        }

        private bool? fontIsUnderline;

        public override bool? FontIsUnderline
        {
            get => fontIsUnderline ?? HyperlinkSpanStyle?.FontIsUnderline;
            set
            {
                if (FontIsUnderline != value)
                {
                    fontIsUnderline = value;
                }
            }
        }

        private bool? fontIsStrikeout;

        public override bool? FontIsStrikeout
        {
            get => fontIsStrikeout ?? HyperlinkSpanStyle?.FontIsStrikeout;
            set
            {
                if (FontIsStrikeout != value)
                {
                    fontIsStrikeout = value;
                }
            }
        }

        private TextUnderlineStyle? underlineStyle;

        public override TextUnderlineStyle? UnderlineStyle
        {
            get => underlineStyle ?? HyperlinkSpanStyle?.UnderlineStyle;
            set
            {
                if (UnderlineStyle != value)
                {
                    underlineStyle = value;
                }
            }
        }

        #endregion

        #region Colors

        private TextColor? foregroundColor;

        public override TextColor? ForegroundColor
        {
            // For a hyperlink the getter reads LinkColor instead of foregroundColor. A stored
            // foregroundColor is then not returned here, though ExplicitProperties still reports
            // it. The setter compares against this resolved value but writes foregroundColor.
            get => (this.IsHyperlink() ? LinkColor : foregroundColor) ?? HyperlinkSpanStyle?.ForegroundColor;
            set
            {
                if (ForegroundColor != value)
                {
                    foregroundColor = value;
                }
            }
        }

        private TextColor? backgroundColor;

        public override TextColor? BackgroundColor
        {
            get => backgroundColor ?? HyperlinkSpanStyle?.BackgroundColor;
            set
            {
                if (BackgroundColor != value)
                {
                    backgroundColor = value;
                }
            }
        }

        private TextColor? underlineColor;

        public override TextColor? UnderlineColor
        {
            get => underlineColor ?? HyperlinkSpanStyle?.UnderlineColor;
            set
            {
                if (UnderlineColor != value)
                {
                    underlineColor = value;
                }
            }
        }

        private TextColor? linkColor;

        public override TextColor? LinkColor
        {
            // Falls back to the hyperlink style's ForegroundColor, because that text style
            // supplies no separate link color.
            get => linkColor ?? HyperlinkSpanStyle?.ForegroundColor;
            set
            {
                if (LinkColor != value)
                {
                    linkColor = value;
                }
            }
        }

        #endregion

        #region Shadow

        /// <summary>
        /// Has no hyperlink fallback; the stored value is returned as is.
        /// </summary>
        public override IShadowStyle Shadow { get; set; }

        #endregion

        #region Elevation

        private Elevation? elevation;

        public override Elevation? Elevation
        {
            get => elevation ?? HyperlinkSpanStyle?.Elevation;
            set
            {
                if (Elevation != value)
                {
                    elevation = value;
                }
            }
        }

        #endregion

        #region Spacing

        private float? spacing;

        public override float? Spacing
        {
            get => spacing ?? HyperlinkSpanStyle?.Spacing;
            set
            {
                if (Spacing != value)
                {
                    spacing = value;
                }
            }
        }

        #endregion

        #region Kerning

        /// <inheritdoc />
        public override bool? IgnoreKerningTable { get; set; }

        #endregion

        #region Change Case

        private TextCase? displayCase;

        /// <inheritdoc />
        public override TextCase? DisplayCase
        {
            get => displayCase ?? HyperlinkSpanStyle?.DisplayCase;
            set
            {
                if (DisplayCase != value)
                {
                    displayCase = value;
                }
            }
        }

        #endregion

        #region Language

        /// <inheritdoc />
        public override int? LanguageId { get; set; }

        #endregion

        #region Link

        /// <inheritdoc />
        public override Guid? LinkId { get; set; }

        #endregion

        #region Image

        /// <inheritdoc />
        public override IImageGlyph Image { get; set; }

        #endregion

        #region WavyUnderline

        /// <inheritdoc />
        public override Color? WavyUnderlineColor { get; set; }

        #endregion

        #region Handling Textual Styles

        /// <inheritdoc />
        public override ITextStyleRef TextStyle { get; set; }

        /// <inheritdoc />
        public override ITextStyleFactory TextStyleFactory
        {
            get
            {
                return textStyleFactory;
            }
            set
            {
                textStyleFactory = value;
            }
        }

        /// <inheritdoc />
        public override IThemeTextStyleFactory ThemeTextStyleFactory
        {
            get
            {
                return themeTextStyleFactory;
            }
            set
            {
                themeTextStyleFactory = value;
            }
        }

        #endregion

        #region Non-Inherited Properties

        /// <inheritdoc />
        public override ISpanStyle ExplicitProperties
        {
            get
            {
                // Builds a new Xml.SpanStyle on every call from the backing fields, so hyperlink
                // fallbacks are left out. The factories are not copied.
                return new Xml.SpanStyle
                {
                    TextStyle = TextStyle,
                    FontFamily = fontFamily,
                    FontSize = fontSize,
                    FontIsBold = fontIsBold,
                    FontIsItalic = fontIsItalic,
                    FontIsUnderline = fontIsUnderline,
                    FontIsStrikeout = fontIsStrikeout,
                    UnderlineStyle = underlineStyle,
                    ForegroundColor = foregroundColor,
                    BackgroundColor = backgroundColor,
                    UnderlineColor = underlineColor,
                    Shadow = Shadow,
                    Elevation = elevation,
                    Spacing = spacing,
                    IgnoreKerningTable = IgnoreKerningTable,
                    DisplayCase = displayCase,
                    LanguageId = LanguageId,
                    LinkId = LinkId,
                    Image = Image,
                    WavyUnderlineColor = WavyUnderlineColor,
                    LinkColor = linkColor,
                    VariableName = VariableName,
                    BoxedLightColor = BoxedLightColor,
                    BoxedDarkColor = BoxedDarkColor,
                    BoxedStyle = BoxedStyle
                };
            }
        }

        #endregion

        #region ResetMatchingProperties

        /// <inheritdoc />
        public override void ResetMatchingProperties(ISpanStyle spanStyle)
        {
            // Each comparison uses resolved getter values, fallbacks included. With this size 12
            // and spanStyle size 12, the size is cleared; with 14 it stays. When both are null the
            // assignment of null changes nothing.
            if (FontFamily == spanStyle.FontFamily)
            {
                FontFamily = null;
            }

            if (FontSize == spanStyle.FontSize)
            {
                FontSize = null;
            }

            if (FontIsBold == spanStyle.FontIsBold)
            {
                FontIsBold = null;
            }

            if (FontIsItalic == spanStyle.FontIsItalic)
            {
                FontIsItalic = null;
            }

            if (FontIsUnderline == spanStyle.FontIsUnderline)
            {
                FontIsUnderline = null;
            }

            if (FontIsStrikeout == spanStyle.FontIsStrikeout)
            {
                FontIsStrikeout = null;
            }

            if (UnderlineStyle == spanStyle.UnderlineStyle)
            {
                UnderlineStyle = null;
            }

            if (ForegroundColor == spanStyle.ForegroundColor)
            {
                ForegroundColor = null;
            }

            if (BackgroundColor == spanStyle.BackgroundColor)
            {
                BackgroundColor = null;
            }

            if (UnderlineColor == spanStyle.UnderlineColor)
            {
                UnderlineColor = null;
            }

            if (LinkColor == spanStyle.LinkColor)
            {
                LinkColor = null;
            }

            // Only runs Equals when this style has a shadow, so a null Shadow is never compared.
            if (Shadow?.Equals(spanStyle.Shadow) ?? false)
            {
                Shadow = null;
            }

            if (Elevation == spanStyle.Elevation)
            {
                Elevation = null;
            }

            if (Spacing == spanStyle.Spacing)
            {
                Spacing = null;
            }

            if (IgnoreKerningTable == spanStyle.IgnoreKerningTable)
            {
                IgnoreKerningTable = null;
            }

            if (DisplayCase == spanStyle.DisplayCase)
            {
                DisplayCase = null;
            }

            // Images are matched by reference only; two equal but separate glyph objects are both
            // kept.
            if (ReferenceEquals(Image, spanStyle.Image))
            {
                Image = null;
            }
        }

        /// <inheritdoc />
        public override void ResetMatchingProperties(ITextStyleSpanStyle textStyleSpanStyle)
        {
            // The temporary style gets only the properties this text style type offers. Its other
            // properties stay null, so they clear here only when already null, and Shadow or Image
            // are not cleared this way. A text style font size of 0 or less is reported and
            // dropped by the FontSize setter.
            var spanStyle = new SpanStyle
            {
                FontFamily = textStyleSpanStyle.FontFamily,
                FontSize = textStyleSpanStyle.FontSize,
                FontIsBold = textStyleSpanStyle.FontIsBold,
                FontIsItalic = textStyleSpanStyle.FontIsItalic,
                FontIsUnderline = textStyleSpanStyle.FontIsUnderline,
                FontIsStrikeout = textStyleSpanStyle.FontIsStrikeout,
                ForegroundColor = textStyleSpanStyle.ForegroundColor,
                BackgroundColor = textStyleSpanStyle.BackgroundColor,
                Elevation = textStyleSpanStyle.Elevation,
                Spacing = textStyleSpanStyle.Spacing,
                DisplayCase = textStyleSpanStyle.DisplayCase,
            };
            // Delegates to the ISpanStyle overload, so the same equality rules apply.
            ResetMatchingProperties(spanStyle);
        }

        /// <inheritdoc />
        public override void ResetFormatting(bool preserveFont)
        {
            // Drops the text style reference along with the direct formatting.
            TextStyle = null;

            FontIsBold = null;
            FontIsItalic = null;
            FontIsUnderline = null;
            FontIsStrikeout = null;
            UnderlineStyle = null;

            ForegroundColor = null;
            BackgroundColor = null;
            UnderlineColor = null;

            Shadow = null;
            Elevation = null;
            Spacing = null;
            IgnoreKerningTable = null;
            DisplayCase = null;
            // LinkId, WavyUnderlineColor, VariableName, the Boxed values and the factories are not
            // reset here.
            LanguageId = null;
            Image = null;
            LinkColor = null;

            // With preserveFont true, FontSize and FontFamily stay as they were.
            if (preserveFont == false)
            {
                FontSize = null;
                FontFamily = null;
            }
        }

        #endregion

        /// <summary>
        /// This property and the three Boxed properties below have no hyperlink fallback. They are
        /// copied by the copy constructor and ExplicitProperties, but not reset by either reset
        /// method.
        /// </summary>
        public override string VariableName { get; set; }

        public override TextColor? BoxedLightColor { get; set; }

        public override TextColor? BoxedDarkColor { get; set; }

        public override BoxedStyle? BoxedStyle { get; set; }

        /// <summary>
        /// Is null unless the span is a hyperlink, which makes every fallback getter return only
        /// its stored value. The instance factory is tried first, then the static provider. The
        /// result is the base span style of the hyperlink text style's block style. It is looked up
        /// again on each property read.
        /// </summary>
        private ITextStyleSpanStyle HyperlinkSpanStyle => (this.IsHyperlink() ? (textStyleFactory?.GetHyperlinkTextStyle() ?? TextStyleFactoryProvider.GetHyperlinkTextStyle()) : null)?.BlockStyle.BaseSpanStyle;
    }
}
