/*
 * Creates GDI fonts by first resolving the requested name against the font definitions and falling
 * back to the base factory when nothing matches. The lookup tries family names and full names,
 * then full names of individual styles, then the full name DirectWrite's matching font reports for
 * the name. For a family heavier than normal, a copy with the weight closest to normal that the
 * family offers is used. Create builds its result from that copy and then disposes the copy.
 */
using System.Linq;
using Zaldaren.Drawing.Text;

using System.Drawing;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class DirectWriteFontFactory : FontFactory
    {
        private readonly IFontNameDefinitions fontDefinitions;

        public DirectWriteFontFactory() => fontDefinitions = Zaldaren.Drawing.Text.Fonts.Definitions;

        public override GdiFont Create(string familyName, float emSize, FontStyle style)
        {
            var correctedFontName = GetFontNameDefinition(familyName, out var correctFontFromRealFontCopy);
            if (correctedFontName != null)
            {
                // Takes the name, charset, quality and weight from the definition, but the
                // caller's size and style.
                var correctedFont = new GdiFont(
                    correctedFontName.Name,
                    emSize,
                    style,
                    correctedFontName.CharSet,
                    correctedFontName.Quality,
                    Zaldaren.Runtime.InteropServices.MapMode.MM_TEXT,
                    FontPrecision.Default,
                    correctedFontName.Weight);

                // Only the copy made in SearchFontFamilies is disposed; a definition returned as
                // is stays with the shared definitions.
                if (correctFontFromRealFontCopy)
                {
                    correctedFontName.Dispose();
                }

                return correctedFont;
            }

            return base.Create(familyName, emSize, style);
        }

        private GdiFont GetFontNameDefinition(string fontName, out bool madeCorrectedCopy)
        {
            madeCorrectedCopy = false;

            // Only the family search can set the copy flag; the style search never makes a copy.
            return SearchFontFamilies(fontName, out madeCorrectedCopy) ?? SearchFontFamilyStyles(fontName);
        }

        private GdiFont SearchFontFamilies(string fontName, out bool madeCorrectedCopy)
        {
            madeCorrectedCopy = false;

            foreach (GdiFont fontFamily in fontDefinitions.FontFamilies)
            {
                if (fontFamily.Name.Equals(fontName, System.StringComparison.OrdinalIgnoreCase)
                    || fontFamily.FullName.Equals(fontName, System.StringComparison.OrdinalIgnoreCase))
                {
                    // Families at normal weight or lighter are returned unchanged.
                    if (!ReplaceWithMostNormalWeight(fontFamily))
                    {
                        return fontFamily;
                    }

                    var normalWeight = FindMostNormalWeight((FontWeight)fontFamily.Weight, fontFamily.Name);

                    if (!normalWeight.HasValue)
                    {
                        return fontFamily;
                    }

                    madeCorrectedCopy = true;
                    return new GdiFont(
                        fontFamily.Name,
                        fontFamily.SizeInPoints,
                        fontFamily.Style,
                        fontFamily.CharSet,
                        fontFamily.Quality,
                        fontFamily.MapMode,
                        fontFamily.Precision,
                        (int)normalWeight);
                }
            }

            return null;
        }

        private GdiFont SearchFontFamilyStyles(string fontName)
        {
            var matchingFont = fontDefinitions
                .FontStyles
                .SelectMany(familyStyles => familyStyles.Value)
                .FirstOrDefault(fontStyle => fontStyle.FullName.Equals(fontName, System.StringComparison.OrdinalIgnoreCase));

            if (matchingFont != null)
            {
                return matchingFont;
            }

            // Asks DirectWrite for a regular-style match and retries with its full name, but only
            // when that name differs from the current one ignoring case. If no data is found, the
            // name is unchanged and the search ends with null.
            var fontData = Drawing.DirectWrite.DirectWrite.GetMatchingFontData(fontName, FontStyle.Regular);
            var familyName = fontData == null ? fontName : fontData.FullName;
            if (!string.Equals(familyName, fontName, System.StringComparison.OrdinalIgnoreCase))
            {
                return SearchFontFamilyStyles(familyName);
            }

            return null;
        }

        private static bool ReplaceWithMostNormalWeight(GdiFont fontFamily) => fontFamily.Weight > (int)FontWeight.Normal;

        /// <summary>
        /// Picks Normal (400) when present. Otherwise it takes the heaviest weight between 0 and
        /// 400, then the lightest weight between 400 and the current weight, else null. For
        /// example, weights 300 and 700 with current 700 give 300; weights 500 and 700 give 500.
        /// </summary>
        private FontWeight? FindMostNormalWeight(FontWeight currentWeight, string fontFamilyName)
        {
            var fondWeights = fontDefinitions.FontStyles[fontFamilyName]
                  .Select(fontStyle => fontStyle.Weight)
                  .Distinct()
                  .ToList();

            // Sorting makes Last the heaviest weight below normal and [0] the lightest weight
            // above it.
            fondWeights.Sort();

            if (fondWeights.Contains((int)FontWeight.Normal))
            {
                return FontWeight.Normal;
            }

            var lessThanNormal = fondWeights.Where(weight => weight < 400 && weight > 0).ToArray();
            if (lessThanNormal.Length > 0)
            {
                return (FontWeight)lessThanNormal.Last();
            }

            var largerThanNormal = fondWeights.Where(weight => weight > 400 && weight < (int)currentWeight).ToArray();
            if (largerThanNormal.Length > 0)
            {
                return (FontWeight)largerThanNormal[0];
            }

            return null;
        }
    }
}
