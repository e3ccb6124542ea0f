/*
 * Builds the built-in text styles: a fixed set of six for paragraph, four heading levels and
 * hyperlink, or any single level on request. CreateDefaultStyles calls CreateDefaultStyle once per
 * level. That method first picks a bare style for paragraph and hyperlink levels, or a fully
 * populated one from CreateGenericStyle for the rest, and then overlays the level's own size,
 * spacing, font or link look. The notes flag reaches only CreateGenericStyle, where it decides
 * whether theme text and link colours are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.TextStyles.Model
{
    internal static class DefaultTextStylesFactory
    {
        public static ITextStyle[] CreateDefaultStyles(bool notesStyles = false)
        {
            // The order is P, H1 to H4, then A, and each call builds new style objects into a new
            // array.
            return new List<ITextStyle>
            {
                CreateDefaultStyle(TextStyleLevel.P, notesStyles),
                CreateDefaultStyle(TextStyleLevel.H1, notesStyles),
                CreateDefaultStyle(TextStyleLevel.H2, notesStyles),
                CreateDefaultStyle(TextStyleLevel.H3, notesStyles),
                CreateDefaultStyle(TextStyleLevel.H4, notesStyles),
                CreateDefaultStyle(TextStyleLevel.A, notesStyles),
            }.ToArray();
        }

        public static ITextStyle CreateDefaultStyle(TextStyleLevel level, bool notesStyle, string displayName = null, TextStyleType type = TextStyleType.BuiltIn)
        {
            // A null displayName falls back to the name derived from the level; an empty string is
            // kept as given.
            displayName = displayName ?? TextStyle.DisplayNameFromLevel(level);
            // Levels that fail the paragraph/hyperlink check go through CreateGenericStyle, which
            // sets every base span property before the switch below overrides size, spacing and
            // font.
            ITextStyle textStyle = level.IsParagraphOrHyperlink() ? (ITextStyle)new TextStyle(displayName, level){ Type = type} : CreateGenericStyle(displayName, level, type, notesStyle);

            switch (level)
            {
                case TextStyleLevel.H1:
                    // For example, H1 starts at the generic size 11 and ends at 24 points, with
                    // spacing 16 before and 8 after; H2 to H4 step down the same way to 20, 16 and
                    // 14.
                    textStyle.BlockStyle.BaseSpanStyle.FontSize = 24;
                    textStyle.BlockStyle.SpacingBefore = 16;
                    textStyle.BlockStyle.SpacingAfter = 8;
                    textStyle.BlockStyle.BaseSpanStyle.FontFamily = "+major";
                    break;
                case TextStyleLevel.H2:
                    textStyle.BlockStyle.BaseSpanStyle.FontSize = 20;
                    textStyle.BlockStyle.SpacingBefore = 12;
                    textStyle.BlockStyle.SpacingAfter = 6;
                    textStyle.BlockStyle.BaseSpanStyle.FontFamily = "+major";
                    break;
                case TextStyleLevel.H3:
                    textStyle.BlockStyle.BaseSpanStyle.FontSize = 16;
                    textStyle.BlockStyle.SpacingBefore = 8;
                    textStyle.BlockStyle.SpacingAfter = 4;
                    textStyle.BlockStyle.BaseSpanStyle.FontFamily = "+major";
                    break;
                case TextStyleLevel.H4:
                    textStyle.BlockStyle.BaseSpanStyle.FontSize = 14;
                    textStyle.BlockStyle.SpacingBefore = 4;
                    textStyle.BlockStyle.SpacingAfter = 4;
                    textStyle.BlockStyle.BaseSpanStyle.FontFamily = "+major";
                    break;
                case TextStyleLevel.A:
                    // The hyperlink keeps its bare style and only gains underline plus a
                    // theme-based foreground colour.
                    textStyle.BlockStyle.BaseSpanStyle.FontIsUnderline = true;
                    textStyle.BlockStyle.BaseSpanStyle.ForegroundColor = (TextColor)ThemeColor.FromTheme(ThemeColorType.Dark2, 100000);
                    break;
                case TextStyleLevel.P:
                    break;
                default:
                    // Any level without a case, such as Blockquote, throws here after a style
                    // object has already been built, so a level added to the enum fails until it
                    // gets a case.
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }

            return textStyle;
        }

        private static ITextStyle CreateGenericStyle(string displayName, TextStyleLevel level, TextStyleType type, bool notesStyle)
        {
            var textStyle = new TextStyle(displayName, level) { Type = type};
            // Every span property is set explicitly, with an empty background, the "+major"
            // placeholder family and size 11, so the heading cases only change what differs.
            textStyle.BlockStyle.BaseSpanStyle.BackgroundColor = new TextColor(Color.Empty);
            textStyle.BlockStyle.BaseSpanStyle.DisplayCase = TextCase.AsIs;
            textStyle.BlockStyle.BaseSpanStyle.Elevation = Elevation.Normal;
            textStyle.BlockStyle.BaseSpanStyle.FontFamily = "+major";
            textStyle.BlockStyle.BaseSpanStyle.FontIsBold = false;
            textStyle.BlockStyle.BaseSpanStyle.FontIsItalic = false;
            textStyle.BlockStyle.BaseSpanStyle.FontIsStrikeout = false;
            textStyle.BlockStyle.BaseSpanStyle.FontIsUnderline = false;
            textStyle.BlockStyle.BaseSpanStyle.FontSize = 11;

            // Notes styles leave foreground and link colour as the new TextStyle had them.
            if (!notesStyle)
            {
                textStyle.BlockStyle.BaseSpanStyle.ForegroundColor = new TextColor(ThemeColorType.Dark1);
                textStyle.BlockStyle.BaseSpanStyle.LinkColor = new TextColor(ThemeColorType.Dark2);
            }

            return textStyle;
        }
    }
}
