/*
 * Helpers for DirectWrite layout: point-to-DIP conversion, bidi direction, and font-family queries
 * for normal-weight fonts and distinct weight counts.
 */
using System.Collections.Generic;
using Zaldaren.Utility;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal static class DirectWriteUtils
    {
        /// <summary>
        /// 96 DIPs per inch over 72 points per inch, so 12 points become 16 DIPs.
        /// </summary>
        public static float ConvertPointToDIP(float points) => points * (96F / 72F);

        /// <summary>
        /// Odd bidi levels such as 1 or 3 are right-to-left.
        /// </summary>
        public static bool IsRightToLeft(this int bidiLevel) => 0 != (bidiLevel & 1);

        public static SharpDX.DirectWrite.FontList GetNormalFontsFromFamily(SharpDX.DirectWrite.Font font)
        {
            // The family object is released after the query; the returned list belongs to the
            // caller.
            using (var currentFontFamily = font.FontFamily)
            {
                return currentFontFamily.GetMatchingFonts(
                    SharpDX.DirectWrite.FontWeight.Normal,
                    SharpDX.DirectWrite.FontStretch.Normal,
                    SharpDX.DirectWrite.FontStyle.Normal);
            }
        }

        public static int GetFontWeightCount(this SharpDX.DirectWrite.Font matchingFont, SharpDX.DirectWrite.FontList fonts)
        {
            var countedWeights = new HashSet<SharpDX.DirectWrite.FontWeight>();
            int fontCount = fonts.FontCount;
            // Counts distinct weights in the list; fonts that fail to load are skipped.
            for (int fontIndex = 0; fontIndex < fontCount; ++fontIndex)
            {
                try
                {
                    using (SharpDX.DirectWrite.Font firstStyleMatchingFont = fonts.GetFont(fontIndex))
                    {
                        countedWeights.Add(firstStyleMatchingFont.Weight);
                    }
                }
                catch
                {
                    // Skip
                }
            }

            return countedWeights.Count;
        }
    }
}
