/*
 * Supplies base span formatting by reading it from a named text style first. Every getter resolves
 * the current TextStyle reference, which defaults to the P level, through the block style
 * factories. It returns that style's value when the style has one and otherwise falls back to the
 * locally stored field. Setters only write the local fields, so a value set here is hidden
 * whenever the resolved text style defines the same property.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text
{
    [Serializable]
    public sealed class BaseSpanStyle : SpanStyle
    {
        string fontFamily;
        float? fontSize;
        bool? fontIsBold;
        bool? fontIsItalic;
        bool? fontIsUnderline;
        bool? fontIsStrikeout;
        TextUnderlineStyle? underlineStyle;
        TextColor? foregroundColor;
        TextColor? backgroundColor;
        TextColor? underlineColor;
        TextColor? linkColor;
        IShadowStyle shadow;
        Elevation? elevation;
        float? spacing;
        bool? ignoreKerningTable;
        TextCase? displayCase;
        ITextStyleRef style;

        /// <summary>
        /// This is resolved again on every property read, so changes to TextStyle take effect
        /// immediately. A null result makes every getter use the local fields.
        /// </summary>
        ITextStyleSpanStyle BaseTextStyle => BlockStyle.ResolveStyle(TextStyle, TextStyleFactory, ThemeTextStyleFactory)
            ?.BlockStyle.BaseSpanStyle;

        public static readonly ITextStyleRef NormalStyleRef =
            new TextStyleRef(TextStyleLevel.P.ToString());

        public override string FontFamily
        {
            get => BaseTextStyle?.FontFamily ?? fontFamily;
            set => fontFamily = value;
        }

        public override float? FontSize
        {
            // The null-conditional makes the whole product null when no style resolves or the
            // style has no size, and ?? then falls back to fontSize. Otherwise the style's size is
            // scaled, e.g. 12 with textStyleScale 1.5 gives 18. The local fontSize is never
            // scaled.
            get => BaseTextStyle?.FontSize * textStyleScale ?? fontSize;
            set => fontSize = value;
        }

        public override bool? FontIsBold
        {
            get => BaseTextStyle?.FontIsBold ?? fontIsBold;
            set => fontIsBold = value;
        }

        public override bool? FontIsItalic
        {
            get => BaseTextStyle?.FontIsItalic ?? fontIsItalic;
            set => fontIsItalic = value;
        }

        public override bool? FontIsUnderline
        {
            get => BaseTextStyle?.FontIsUnderline ?? fontIsUnderline;
            set => fontIsUnderline = value;
        }

        public override bool? FontIsStrikeout
        {
            get => BaseTextStyle?.FontIsStrikeout ?? fontIsStrikeout;
            set => fontIsStrikeout = value;
        }

        public override TextUnderlineStyle? UnderlineStyle
        {
            get => BaseTextStyle?.UnderlineStyle ?? underlineStyle;
            set => underlineStyle = value;
        }

        public override TextColor? ForegroundColor
        {
            get => BaseTextStyle?.ForegroundColor ?? foregroundColor;
            set => foregroundColor = value;
        }

        public override TextColor? BackgroundColor
        {
            get => BaseTextStyle?.BackgroundColor ?? backgroundColor;
            set => backgroundColor = value;
        }

        public override TextColor? UnderlineColor
        {
            get => BaseTextStyle?.UnderlineColor ?? underlineColor;
            set => underlineColor = value;
        }

        public override TextColor? LinkColor
        {
            get => BaseTextStyle?.LinkColor ?? linkColor;
            set => linkColor = value;
        }

        public override IShadowStyle Shadow
        {
            // Maps the style's shadow enum to a shared ShadowStyles value. The local shadow is
            // used only when the resolved style has no shadow.
            get => BaseTextStyle?.Shadow != null
                ? ShadowStyleFromTextStyleShadowStyle(BaseTextStyle.Shadow)
                : shadow;
            set => shadow = value;
        }

        public override Elevation? Elevation
        {
            get => BaseTextStyle?.Elevation ?? elevation;
            set => elevation = value;
        }

        public override float? Spacing
        {
            get => BaseTextStyle?.Spacing ?? spacing;
            set => spacing = value;
        }

        public override bool? IgnoreKerningTable
        {
            get => BaseTextStyle?.IgnoreKerningTable ?? ignoreKerningTable;
            set => ignoreKerningTable = value;
        }

        public override TextCase? DisplayCase
        {
            get => BaseTextStyle?.DisplayCase ?? displayCase;
            set => displayCase = value;
        }

        public override ITextStyleRef TextStyle
        {
            // Setting null restores the default paragraph reference rather than leaving the span
            // with no style.
            get => style ?? NormalStyleRef;
            set => style = value;
        }

        /// <summary>
        /// Always reports no explicit properties, so everything here counts as base formatting.
        /// </summary>
        public override ISpanStyle ExplicitProperties => SpanStyles.None;

        /// <summary>
        /// Applies only to font sizes taken from the text style. It stays 1 unless the copy
        /// constructor supplies another value.
        /// </summary>
        readonly float textStyleScale = 1;

        public BaseSpanStyle()
        {
        }

        public BaseSpanStyle(ISpanStyle other, float textStyleScale = 1) : base(other) =>
            this.textStyleScale = textStyleScale;

        IShadowStyle ShadowStyleFromTextStyleShadowStyle(TextStyleShadowStyle? shadowStyle)
        {
            IShadowStyle result;

            switch (shadowStyle)
            {
                case null:
                    result = null;
                    break;
                case TextStyleShadowStyle.Default:
                    result = ShadowStyles.Default;
                    break;
                case TextStyleShadowStyle.None:
                    result = ShadowStyles.None;
                    break;
                default:
                    // Any enum value other than Default or None throws.
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }
    }
}
