/*
 * Builds and combines span text styles, whose properties can each be left unset (null). Ready-made
 * styles are exposed as shared static instances or produced by small factory methods that each set
 * only one or a few properties. Styles are layered with Stacked, where an earlier style wins per
 * property. Common and DeltaStacked reduce each property across many styles. The Base variants
 * wrap a result in a BaseSpanStyle together with a scale factor, and Scaled resizes size-dependent
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text
{
    public static class SpanStyles
    {
        /// <summary>
        /// Point size used by DefaultBase, so a style stacked onto it gets 48 unless an earlier
        /// layer sets its own FontSize.
        /// </summary>
        public static readonly float DefaultFontSize = 48;

        /// <summary>
        /// Fallback layer that gives concrete values to the font, colour, underline, shadow,
        /// elevation, spacing, case, language, link and image properties. VariableName, the Boxed
        /// properties and TextStyle are not set here, so stacking onto DefaultBase still leaves
        /// them null unless another layer supplies them.
        /// </summary>
        public static readonly ISpanStyle DefaultBase = new SpanStyle()
        {
            FontFamily = FontFamily.GenericSansSerif.Name,
            FontSize = DefaultFontSize,
            FontIsBold = false,
            FontIsItalic = false,
            FontIsUnderline = false,
            FontIsStrikeout = false,
            UnderlineStyle = TextUnderlineStyle.Single,
            ForegroundColor = SystemColors.ControlText,
            BackgroundColor = Color.Empty,
            UnderlineColor = Color.Empty,
            Shadow = ShadowStyles.None,
            Elevation = Elevation.Normal,
            Spacing = 0,
            IgnoreKerningTable = false,
            DisplayCase = TextCase.AsIs,
            LanguageId = 0,
            LinkId = null,
            Image = null,
            WavyUnderlineColor = Color.Empty,
            LinkColor = Color.Blue
        };

        /// <summary>
        /// Unlike the readonly fields below, these getters build a new empty instance on every
        /// read, so callers never share one object through them.
        /// </summary>
        public static BaseSpanStyle BaseNone { get { return new BaseSpanStyle(); } }
        public static ISpanStyle None { get { return new SpanStyle(); } }

        /// <summary>
        /// Sets only Elevation, so stacked first it resets a sub- or superscript inherited from
        /// later layers and leaves every other property to them.
        /// </summary>
        public static readonly ISpanStyle NormalElevation = new SpanStyle()
        {
            Elevation = Elevation.Normal,
        };

        public static readonly ISpanStyle Subscript = new SpanStyle()
        {
            Elevation = Elevation.Subscript,
        };

        public static readonly ISpanStyle Superscript = new SpanStyle()
        {
            Elevation = Elevation.Superscript,
        };

        /// <summary>
        /// Returns a fresh style with only ForegroundColor set. Everything else stays null, so it
        /// overrides just that one property when stacked.
        /// </summary>
        public static ISpanStyle Foreground(Color color)
        {
            return new SpanStyle() { ForegroundColor = color };
        }

        /// <summary>
        /// Same pattern as Foreground, setting only BackgroundColor.
        /// </summary>
        public static ISpanStyle Background(Color color)
        {
            return new SpanStyle() { BackgroundColor = color };
        }

        /// <summary>
        /// Named spacing steps on the logarithmic scale of SpacingLog, where each step multiplies
        /// the spacing factor by 1.2.
        /// </summary>
        public static readonly ISpanStyle VeryNarrow = SpacingLog(-2f);
        public static readonly ISpanStyle Narrow = SpacingLog(-1f);
        public static readonly ISpanStyle NormalKerning = SpacingLog(0);
        public static readonly ISpanStyle Wide = SpacingLog(1);
        public static readonly ISpanStyle VeryWide = SpacingLog(2);

        /// <summary>
        /// Turns a step count into an additive Spacing value of 1.2^spacingLog − 1. For example, 0
        /// gives 0, 1 gives 0.2, 2 gives 0.44, −1 gives about −0.167 and −2 gives about −0.306, so
        /// positive steps widen and negative steps narrow symmetrically in ratio.
        /// </summary>
        public static ISpanStyle SpacingLog(float spacingLog)
        {
            return new SpanStyle()
            {
                Spacing = (float)(Math.Pow(1.2, spacingLog) - 1),
            };
        }

        /// <summary>
        /// Copies the family name, size and the four style flags from a System.Drawing Font. All
        /// other properties stay null, so colours and the like still come from later layers when
        /// stacked.
        /// </summary>
        public static ISpanStyle Font(Font font)
        {
            return new SpanStyle()
            {
                FontFamily = font.FontFamily.Name,
                FontSize = font.Size,
                FontIsBold = font.Bold,
                FontIsItalic = font.Italic,
                FontIsUnderline = font.Underline,
                FontIsStrikeout = font.Strikeout,
            };

        }

        /// <summary>
        /// UnBold and the other Un styles set the flag to an explicit false rather than null. In
        /// Stacked a false counts as set, so Stacked(UnBold, Bold) yields FontIsBold false.
        /// </summary>
        public static readonly ISpanStyle Bold = new SpanStyle() { FontIsBold = true };
        public static readonly ISpanStyle UnBold = new SpanStyle() { FontIsBold = false };
        public static readonly ISpanStyle Italic = new SpanStyle() { FontIsItalic = true };
        public static readonly ISpanStyle UnItalic = new SpanStyle() { FontIsItalic = false };
        public static readonly ISpanStyle Underline = new SpanStyle() { FontIsUnderline = true };
        public static readonly ISpanStyle UnUnderline = new SpanStyle() { FontIsUnderline = false };
        public static readonly ISpanStyle Strikeout = new SpanStyle() { FontIsStrikeout = true };
        public static readonly ISpanStyle UnStrikeout = new SpanStyle() { FontIsStrikeout = false };

        /// <summary>
        /// Maps a single FontStyle flag to the shared on or off instance. Regular and any
        /// combination such as Bold|Italic match no case and throw ArgumentOutOfRangeException, so
        /// callers must pass one flag at a time.
        /// </summary>
        public static ISpanStyle FontStyle(FontStyle fontStyle, bool value)
        {
            switch (fontStyle)
            {
                case System.Drawing.FontStyle.Bold:
                    return value ? Bold : UnBold;
                case System.Drawing.FontStyle.Italic:
                    return value ? Italic : UnItalic;
                case System.Drawing.FontStyle.Underline:
                    return value ? Underline : UnUnderline;
                case System.Drawing.FontStyle.Strikeout:
                    return value ? Strikeout : UnStrikeout;
                default:
                    throw new ArgumentOutOfRangeException("fontStyle");
            }
        }

        /// <summary>
        /// The cast to IEnumerable is needed. Without it the call would bind back to this params
        /// overload and recurse forever.
        /// </summary>
        public static ISpanStyle Stacked(params ISpanStyle[] spanStyles)
        {
            return Stacked((IEnumerable<ISpanStyle>)spanStyles);
        }

        /// <summary>
        /// Layers styles so that, per property, the first non-null value in enumeration order wins.
        /// Stacked(Bold, DefaultBase) takes FontIsBold true from Bold and every other property
        /// DefaultBase sets from DefaultBase. An empty sequence, or one holding only nulls, yields
        /// a style whose properties are all null.
        /// </summary>
        public static ISpanStyle Stacked(IEnumerable<ISpanStyle> styles)
        {
            // One accumulator per property; null means no layer so far has supplied a value.
            string fontFamily = null;
            float? fontSize = null;
            bool? fontIsBold = null, fontIsItalic = null, fontIsUnderline = null, fontIsStrikeout = null;
            TextUnderlineStyle? underlineStyle = null;
            TextColor? foregroundColor = null, backgroundColor = null, underlineColor = null;
            IShadowStyle shadow = null;
            Elevation? elevation = null;
            float? spacing = null;
            bool? ignoreKerning = null;
            TextCase? displayCase = null;
            int? languageId = null;
            Guid? linkId = null;
            IImageGlyph image = null;
            Color? wavyColor = null;
            TextColor? linkColor = null;
            string variableName = null;
            TextColor? boxedLightColor = null, boxedDarkColor = null;
            BoxedStyle? boxedStyle = null;
            ITextStyleRef textStyleRef = null;

            foreach (ISpanStyle style in styles)
            {
                // Null entries are skipped, so callers can pass optional layers directly.
                if (style == null) { continue; }

                // Each line fills its accumulator only while it is still null, so later styles can
                // never overwrite a value set by an earlier one.
                if (linkId == null) { linkId = style.LinkId; }
                if (fontFamily == null) { fontFamily = style.FontFamily; }
                if (fontSize == null) { fontSize = style.FontSize; }
                if (fontIsBold == null) { fontIsBold = style.FontIsBold; }
                if (fontIsItalic == null) { fontIsItalic = style.FontIsItalic; }
                if (fontIsUnderline == null) { fontIsUnderline = style.FontIsUnderline; }
                if (fontIsStrikeout == null) { fontIsStrikeout = style.FontIsStrikeout; }

                if (underlineStyle == null) { underlineStyle = style.UnderlineStyle; }
                if (foregroundColor == null) { foregroundColor = style.ForegroundColor; }
                if (backgroundColor == null) { backgroundColor = style.BackgroundColor; }
                if (underlineColor == null) { underlineColor = style.UnderlineColor; }
                if (shadow == null) { shadow = style.Shadow; }
                if (elevation == null) { elevation = style.Elevation; }

                if (spacing == null) { spacing = style.Spacing; }
                if (ignoreKerning == null) { ignoreKerning = style.IgnoreKerningTable; }
                if (displayCase == null) { displayCase = style.DisplayCase; }
                if (languageId == null) { languageId = style.LanguageId; }

                if (image == null) { image = style.Image; }
                if (wavyColor == null) { wavyColor = style.WavyUnderlineColor; }
                if (linkColor == null) { linkColor = style.LinkColor; }
                if (variableName == null) { variableName = style.VariableName; }
                if (boxedLightColor == null) { boxedLightColor = style.BoxedLightColor; }
                if (boxedDarkColor == null) { boxedDarkColor = style.BoxedDarkColor; }
                if (boxedStyle == null) { boxedStyle = style.BoxedStyle; }
                if (textStyleRef == null) { textStyleRef = style.TextStyle; }

                // Once every accumulator has a value, no later style can change the result. The
                // loop stops, and the rest of the sequence is not enumerated.
                if (linkId != null
                    && fontFamily != null
                    && fontSize != null
                    && fontIsBold != null
                    && fontIsItalic != null
                    && fontIsUnderline != null
                    && fontIsStrikeout != null
                    && underlineStyle != null
                    && foregroundColor != null
                    && backgroundColor != null
                    && underlineColor != null
                    && shadow != null
                    && elevation != null
                    && spacing != null
                    && ignoreKerning != null
                    && displayCase != null
                    && languageId != null
                    && image != null
                    && wavyColor != null
                    && linkColor!=null
                    && variableName != null
                    && boxedLightColor != null
                    && boxedDarkColor != null
                    && boxedStyle != null
                    && textStyleRef != null
                )
                    break;
            }

            // Any property that no layer supplied is written as null, so the result can itself be
            // stacked onto further layers.
            return new SpanStyle()
            {
                LinkId = linkId,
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
                Shadow = shadow,
                Elevation = elevation,

                Spacing = spacing,
                IgnoreKerningTable = ignoreKerning,
                DisplayCase = displayCase,
                LanguageId = languageId,

                Image = image,
                WavyUnderlineColor = wavyColor,
                LinkColor = linkColor,
                VariableName = variableName,
                BoxedLightColor = boxedLightColor,
                BoxedDarkColor = boxedDarkColor,
                BoxedStyle = boxedStyle,
                TextStyle = textStyleRef,
            };
        }

        /// <summary>
        /// As with Stacked, the cast selects the IEnumerable overload instead of recursing into
        /// this one.
        /// </summary>
        public static BaseSpanStyle BaseStacked(params ISpanStyle[] spanStyles)
        {
            return BaseStacked((IEnumerable<ISpanStyle>)spanStyles);
        }

        /// <summary>
        /// Wraps the stacked result with a scale factor of 1, that is, unscaled.
        /// </summary>
        public static BaseSpanStyle BaseStacked(IEnumerable<ISpanStyle> styles)
        {
            return new BaseSpanStyle(Stacked(styles), 1f);
        }

        /// <summary>
        /// The cast routes to the IEnumerable overload rather than back into this params method.
        /// </summary>
        public static ISpanStyle Common(params ISpanStyle[] spanStyles)
        {
            return Common((IEnumerable<ISpanStyle>)spanStyles);
        }

        /// <summary>
        /// Reduces each property independently with CommonOrDefault over the values of the non-null
        /// styles.
        /// </summary>
        public static ISpanStyle Common(IEnumerable<ISpanStyle> styles)
        {
            // Materialised once because the list is enumerated again for each of the properties
            // below. This also keeps the source sequence from being run once per property.
            List<ISpanStyle> list = styles.Where(s => s != null).ToList();

            return new SpanStyle()
            {
                FontFamily = list.Select(s => s.FontFamily).CommonOrDefault(),
                FontSize = list.Select(s => s.FontSize).CommonOrDefault(),
                FontIsBold = list.Select(s => s.FontIsBold).CommonOrDefault(),
                FontIsItalic = list.Select(s => s.FontIsItalic).CommonOrDefault(),
                FontIsUnderline = list.Select(s => s.FontIsUnderline).CommonOrDefault(),
                FontIsStrikeout = list.Select(s => s.FontIsStrikeout).CommonOrDefault(),

                UnderlineStyle = list.Select(s => s.UnderlineStyle).CommonOrDefault(),
                ForegroundColor = list.Select(s => s.ForegroundColor).CommonOrDefault(),
                BackgroundColor = list.Select(s => s.BackgroundColor).CommonOrDefault(),
                UnderlineColor = list.Select(s => s.UnderlineColor).CommonOrDefault(),
                Shadow = list.Select(s => s.Shadow).CommonOrDefault(),
                Elevation = list.Select(s => s.Elevation).CommonOrDefault(),

                Spacing = list.Select(s => s.Spacing).CommonOrDefault(),
                IgnoreKerningTable = list.Select(s => s.IgnoreKerningTable).CommonOrDefault(),
                DisplayCase = list.Select(s => s.DisplayCase).CommonOrDefault(),
                LanguageId = list.Select(s => s.LanguageId).CommonOrDefault(),
                LinkId = list.Select(s => s.LinkId).CommonOrDefault(),

                Image = list.Select(s => s.Image).CommonOrDefault(),
                WavyUnderlineColor = list.Select(s => s.WavyUnderlineColor).CommonOrDefault(),
                LinkColor = list.Select(s => s.LinkColor).CommonOrDefault(),
                VariableName = list.Select(s => s.VariableName).CommonOrDefault(),
                BoxedLightColor = list.Select(s => s.BoxedLightColor).CommonOrDefault(),
                BoxedDarkColor = list.Select(s => s.BoxedDarkColor).CommonOrDefault(),
                BoxedStyle = list.Select(s => s.BoxedStyle).CommonOrDefault(),
                TextStyle = list.Select(s => s.TextStyle).CommonOrDefault(),
            };
        }

        /// <summary>
        /// Same as BaseStacked but built on Common, again with a scale of 1.
        /// </summary>
        public static BaseSpanStyle BaseCommon(IEnumerable<ISpanStyle> styles)
        {
            return new BaseSpanStyle(Common(styles), 1f);
        }

        /// <summary>
        /// Forwards to StyleBase.GetDelta with null as its second argument, so the per-property
        /// calls in DeltaStacked stay short.
        /// </summary>
        internal static T GetDelta<T>(IEnumerable<T> values)
        {
            return StyleBase.GetDelta(values, null);
        }

        /// <summary>
        /// Builds a style from per-property deltas over the non-null styles. FontSize and Spacing
        /// go through StyleBase.GetScaledDelta with sourceScaleFactor, because they are the
        /// size-dependent properties that Scaled also multiplies. Every other property uses the
        /// plain GetDelta.
        /// </summary>
        public static ISpanStyle DeltaStacked(IEnumerable<ISpanStyle> styles, float sourceScaleFactor)
        {
            List<ISpanStyle> list = styles.Where(s => s != null).ToList();

            return new SpanStyle()
            {
                FontFamily = GetDelta(list.Select(s => s.FontFamily)),
                FontSize = StyleBase.GetScaledDelta(list.Select(s => s.FontSize), sourceScaleFactor),
                FontIsBold = GetDelta(list.Select(s => s.FontIsBold)),
                FontIsItalic = GetDelta(list.Select(s => s.FontIsItalic)),
                FontIsUnderline = GetDelta(list.Select(s => s.FontIsUnderline)),
                FontIsStrikeout = GetDelta(list.Select(s => s.FontIsStrikeout)),

                UnderlineStyle = GetDelta(list.Select(s => s.UnderlineStyle)),
                ForegroundColor = GetDelta(list.Select(s => s.ForegroundColor)),
                BackgroundColor = GetDelta(list.Select(s => s.BackgroundColor)),
                UnderlineColor = GetDelta(list.Select(s => s.UnderlineColor)),
                Shadow = GetDelta(list.Select(s => s.Shadow)),
                Elevation = GetDelta(list.Select(s => s.Elevation)),

                Spacing = StyleBase.GetScaledDelta(list.Select(s => s.Spacing), sourceScaleFactor),
                IgnoreKerningTable = GetDelta(list.Select(s => s.IgnoreKerningTable)),
                DisplayCase = GetDelta(list.Select(s => s.DisplayCase)),
                LanguageId = GetDelta(list.Select(s => s.LanguageId)),
                LinkId = GetDelta(list.Select(s => s.LinkId)),

                Image = GetDelta(list.Select(s => s.Image)),
                WavyUnderlineColor = GetDelta(list.Select(s => s.WavyUnderlineColor)),
                LinkColor = GetDelta(list.Select(s => s.LinkColor)),
                VariableName = GetDelta(list.Select(s => s.VariableName)),
                BoxedLightColor = GetDelta(list.Select(s => s.BoxedLightColor)),
                BoxedDarkColor = GetDelta(list.Select(s => s.BoxedDarkColor)),
                BoxedStyle = GetDelta(list.Select(s => s.BoxedStyle)),
                TextStyle = GetDelta(list.Select(s => s.TextStyle)),
            };
        }

        /// <summary>
        /// Shared layer that sets only Shadow to ShadowStyles.None, removing any shadow from later
        /// layers when stacked first.
        /// </summary>
        public static readonly ISpanStyle NoShadow = new Xml.SpanStyle()
        {
            Shadow = ShadowStyles.None,
        };

        /// <summary>
        /// Extension that multiplies the size-dependent properties by scale and keeps nulls as
        /// nulls. For example, FontSize 48 with Spacing 0.2 at scale 0.5 becomes 24 and 0.1, and
        /// the Image is replaced by its own Scaled result. A scale of exactly 1 returns the same
        /// instance rather than a copy, so callers must not assume a new object.
        /// </summary>
        public static ISpanStyle Scaled(this ISpanStyle style, float scale)
        {
            return scale == 1 ? style : new SpanStyle(style)
            {
                FontSize = style.FontSize == null ? (float?)null : style.FontSize.Value * scale,
                Image = style.Image == null ? null : style.Image.Scaled(scale),
                Spacing = style.Spacing == null ? (float?)null : style.Spacing.Value * scale,
            };
        }

        /// <summary>
        /// Scales the style and then records that same scale in a BaseSpanStyle alongside the
        /// scaled values.
        /// </summary>
        public static ISpanStyle BaseScaled(this ISpanStyle style, float scale)
        {
            return new BaseSpanStyle(style.Scaled(scale), scale);
        }
    }
}
