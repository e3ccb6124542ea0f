/*
 * Adjusts Multiple line spacing to the fonts actually used in a text control's current selection.
 * The public overload supplies the installed-font check. The second overload collects the distinct
 * font, style and size of every selected character and measures each one, and the third does the
 * arithmetic. Whenever a character or font can't be resolved or measured, or the fonts disagree,
 * the input comes back untouched.
 */
using Zaldaren.Model.Text;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.Import.PowerPoint.Text
{
    /// <summary>
    /// Rescales proportional line spacing by the ratio of the PowerPoint line height (1.2 em)
    /// to the line height measured for the fonts of the selection, when all of them share the same one.
    /// </summary>
    internal static class PowerPointLineSpacingNormalizer
    {
        /// <summary>
        /// Converts point sizes to pixels at 96 DPI, so an 18-point font is 24 pixels.
        /// </summary>
        private const float DirectWritePixelsPerPoint = 96f / 72f;
        private const float EquivalentLineHeightTolerance = 0.00001f;
        private const float PowerPointLineHeightInEm = 1.2f;

        public static LineSpacingImport Normalize(Zaldaren.Model.Text.ITextControl textControl, Zaldaren.Drawing.Theme.IThemeFonts themeFonts, LineSpacingImport lineSpacingImport)
        {
            return Normalize(textControl, themeFonts, lineSpacingImport, Zaldaren.Drawing.Text.Fonts.IsInstalled);
        }

        /// <summary>
        /// A null import, or any rule other than Multiple, returns the input before textControl is
        /// read. An empty selection leaves the set empty and also returns the input unchanged.
        /// </summary>
        internal static LineSpacingImport Normalize(Zaldaren.Model.Text.ITextControl textControl, Zaldaren.Drawing.Theme.IThemeFonts themeFonts, LineSpacingImport lineSpacingImport, Func<string, bool> isFontInstalled)
        {
            if (lineSpacingImport?.LineSpacingRule != Zaldaren.Enums.LineSpacingRule.Multiple || !textControl.CanGetFontMetrics)
            {
                return lineSpacingImport;
            }

            ITextRange selection = textControl.Document.Selection;
            HashSet<(string Name, FontStyle Style, float Size)> fonts = new HashSet<(string, FontStyle, float)>();
            for (int i = selection.Start; i < selection.Start + selection.Length; i++)
            {
                // Each character is read as its own one-character range. The set drops repeats, so
                // the number of measurements follows the distinct fonts, not the characters.
                ITextFont font = textControl.Document.GetRange(i, i + 1).Font;
                if (string.IsNullOrEmpty(font.Name) || font.Bold == null || font.Italic == null)
                {
                    return lineSpacingImport;
                }

                // Theme placeholders are mapped to real font names. A name that is still a
                // placeholder after mapping, or a font that is not installed, ends the attempt.
                string fontName = themeFonts?.MapPlaceholderToFontName(font.Name, false) ?? font.Name;
                if (string.IsNullOrEmpty(fontName) || TextStylePlaceholders.IsPlaceholder(fontName) || !isFontInstalled(fontName))
                {
                    return lineSpacingImport;
                }

                FontStyle fontStyle = FontStyle.Regular;
                if (font.Bold.Value)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (font.Italic.Value)
                {
                    fontStyle |= FontStyle.Italic;
                }
                // A character with no size is taken as 18 points.
                fonts.Add((fontName, fontStyle, font.Size.GetValueOrDefault(18f)));
            }

            float? commonLineHeightInEm = null;
            foreach (var item in fonts)
            {
                FontMetrics fontMetrics = textControl.GetFontMetrics(item.Name, item.Style, item.Size);
                float fontSizeInPixels = item.Size * DirectWritePixelsPerPoint;
                double? lineHeight = fontMetrics?.LineHeight;
                float? itemLineHeightInEm;
                if (!lineHeight.HasValue)
                {
                    itemLineHeightInEm = null;
                }
                else
                {
                    double lineHeightValue = lineHeight.GetValueOrDefault();
                    // Line height is divided by font size in pixels: 28.8 px for an 18-point font
                    // (24 px) gives 1.2 em. A non-positive height or size counts as unmeasurable.
                    itemLineHeightInEm = ((!(lineHeightValue <= 0.0) && !(fontSizeInPixels <= 0f)) ? new float?((float)(lineHeightValue / (double)fontSizeInPixels)) : null);
                }

                if (!itemLineHeightInEm.HasValue)
                {
                    return lineSpacingImport;
                }

                float lineHeightInEm = itemLineHeightInEm.Value;
                // Each font is compared with the one accepted just before it, and a difference
                // above the tolerance aborts.
                if (commonLineHeightInEm.HasValue && Math.Abs(commonLineHeightInEm.Value - lineHeightInEm) > EquivalentLineHeightTolerance)
                {
                    return lineSpacingImport;
                }
                commonLineHeightInEm = lineHeightInEm;
            }

            if (!commonLineHeightInEm.HasValue)
            {
                return lineSpacingImport;
            }

            return Normalize(lineSpacingImport, commonLineHeightInEm.Value);
        }

        internal static LineSpacingImport Normalize(LineSpacingImport lineSpacingImport, float lineHeightInEm)
        {
            if (lineSpacingImport?.LineSpacingRule != Zaldaren.Enums.LineSpacingRule.Multiple || lineHeightInEm <= 0f)
            {
                return lineSpacingImport;
            }

            // For example, SpaceWithin 20 with fonts measuring 1.0 em becomes 24, while fonts at
            // 1.2 em leave it at 20.
            float value = lineSpacingImport.SpaceWithin * PowerPointLineHeightInEm / lineHeightInEm;
            return new LineSpacingImport(Zaldaren.Enums.LineSpacingRule.Multiple, value);
        }
    }
}
