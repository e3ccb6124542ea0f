/*
 * Adds extension methods on ISpanStyle that turn its font settings into fonts from an IFontCache.
 * It also compares two styles attribute by attribute, applies the display case to text, and tests
 * for a link. The font lookups all go through GetFontStyle, so they need a style whose family,
 * size and four font flags are set.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    public static class SpanStyleExtensions
    {
        /// <summary>
        /// Needs FontFamily and FontSize set, and GetFontStyle needs all four font flags set; a
        /// missing value throws InvalidOperationException before the cache is called.
        /// </summary>
        public static GdiFont GetFont(this ISpanStyle style, IFontCache fontCache)
        {
            if (style.FontFamily == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontSize == null)
            {
                throw new InvalidOperationException();
            }
            return fontCache.GetFont(style.FontFamily, style.FontSize.Value, style.GetFontStyle());
        }

        /// <summary>
        /// Has the same preconditions as GetFont and returns the handle form of the font from the
        /// same cache.
        /// </summary>
        public static IntPtr GetHFont(this ISpanStyle style, IFontCache fontCache)
        {
            if (style.FontFamily == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontSize == null)
            {
                throw new InvalidOperationException();
            }
            return fontCache.GetHFont(style.FontFamily, style.FontSize.Value, style.GetFontStyle());
        }

        public static object GetLayoutFont(this ISpanStyle style, IFontCache fontCache)
        {
            if (style.FontFamily == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontSize == null)
            {
                throw new InvalidOperationException();
            }
            return fontCache.GetLayoutFont(style.FontFamily, style.FontSize.Value, style.GetFontStyle());
        }

        /// <summary>
        /// Stores layoutFont in the cache under the same family, size and style key that
        /// GetLayoutFont looks up, so both calls must see the same style values.
        /// </summary>
        public static void CacheLayoutFont(this ISpanStyle style, IFontCache fontCache, IDisposable layoutFont)
        {
            if (style.FontFamily == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontSize == null)
            {
                throw new InvalidOperationException();
            }
            fontCache.CacheLayoutFont(style.FontFamily, style.FontSize.Value, style.GetFontStyle(), layoutFont);
        }

        /// <summary>
        /// All four flags must be set or InvalidOperationException is thrown. The result is built
        /// from the bold and italic flags: bold true and italic false gives FontStyle.Bold, and
        /// both false gives 0 (Regular).
        /// </summary>
        public static FontStyle GetFontStyle(this ISpanStyle style)
        {
            if (style.FontIsBold == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontIsItalic == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontIsUnderline == null)
            {
                throw new InvalidOperationException();
            }
            if (style.FontIsStrikeout == null)
            {
                throw new InvalidOperationException();
            }
            return (style.FontIsBold.Value ? FontStyle.Bold : 0) | (style.FontIsItalic.Value ? FontStyle.Italic : 0);
        }

        #region Fluent
        /// <summary>
        /// True only when value is set and differs from other. For example, a size of 12 against 10
        /// is true, 12 against unset is true, and unset against anything is false.
        /// </summary>
        internal static bool PropertyAlters<T>(this T value, T other)
        {
            return value != null && !value.Equals(other);
        }
        #endregion Fluent

        /// <summary>
        /// True when any of the first 20 properties that Equals compares is set on style and
        /// differs in other. The boxed properties, VariableName and TextStyle are not checked, and
        /// properties unset on style are ignored, so applying style over other would change other's
        /// look.
        /// </summary>
        public static bool Alters(this ISpanStyle style, ISpanStyle other)
        {
            return PropertyAlters(style.FontFamily, other.FontFamily) ||
                   PropertyAlters(style.FontSize, other.FontSize) ||
                   PropertyAlters(style.FontIsBold, other.FontIsBold) ||
                   PropertyAlters(style.FontIsItalic, other.FontIsItalic) ||
                   PropertyAlters(style.FontIsUnderline, other.FontIsUnderline) ||
                   PropertyAlters(style.FontIsStrikeout, other.FontIsStrikeout) ||
                   PropertyAlters(style.UnderlineStyle, other.UnderlineStyle) ||
                   PropertyAlters(style.ForegroundColor, other.ForegroundColor) ||
                   PropertyAlters(style.BackgroundColor, other.BackgroundColor) ||
                   PropertyAlters(style.UnderlineColor, other.UnderlineColor) ||
                   PropertyAlters(style.Shadow, other.Shadow) ||
                   PropertyAlters(style.Elevation, other.Elevation) ||
                   PropertyAlters(style.Spacing, other.Spacing) ||
                   PropertyAlters(style.IgnoreKerningTable, other.IgnoreKerningTable) ||
                   PropertyAlters(style.DisplayCase, other.DisplayCase) ||
                   PropertyAlters(style.LanguageId, other.LanguageId) ||
                   PropertyAlters(style.LinkId, other.LinkId) ||
                   PropertyAlters(style.Image, other.Image) ||
                   PropertyAlters(style.WavyUnderlineColor, other.WavyUnderlineColor) ||
                   PropertyAlters(style.LinkColor, other.LinkColor);
        }

        /// <summary>
        /// With no DisplayCase the text is returned as is; otherwise ChangeCase applies the chosen
        /// case.
        /// </summary>
        public static string StyleText(this ISpanStyle style, string text)
        {
            if (style.DisplayCase == null)
            {
                return text;
            }
            return text.ChangeCase(style.DisplayCase.Value);
        }

        /// <summary>
        /// Both an unset LinkId and Guid.Empty count as no link.
        /// </summary>
        public static bool IsHyperlink(this ISpanStyle style)
        {
            return style.LinkId != null && style.LinkId != Guid.Empty;
        }
    }
}
