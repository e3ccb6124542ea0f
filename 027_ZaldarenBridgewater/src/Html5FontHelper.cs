using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Bridgewater
{
    /// <summary>
    /// Rewrites font names for HTML5 export and tests characters against right-to-left ranges.
    /// </summary>
    public class Html5FontHelper
    {
        #region Regular expressions
        /// <summary>
        /// Group 1 captures every single-quoted name. Names must be joined by a bare comma; a space
        /// after the comma stops the match, leaving the declaration as it was.
        /// </summary>
        private const string FontFaceCapture = "font-family: (?:'([^']+?)',?)+?;";
        private const string FontFaceReplace = "font-family: '{0}';";

        private static readonly Regex FontFaces = new Regex(FontFaceCapture);
        /// <summary>
        /// Apostrophes are removed because each name is written back inside single quotes.
        /// </summary>
        private static readonly Regex InvalidChars = new Regex("[']");
        private static readonly Regex StyleWords = new Regex("italic|bold", RegexOptions.IgnoreCase);
        #endregion

        #region Fonts

        /// <summary>
        /// The Unicode Private-Use Area is in the Basic Multilingual Plane (chars from U+0000 to U+FFFF).
        /// </summary>
        public static readonly FontRange[] UnicodePrivateUseRange =
            {
                new FontRange {Low = 0xE000, High = 0xF8FF}
            };

        /// <summary>
        /// Windows font name limit; the kept stem, style word and hash together must fit in this
        /// many chars.
        /// </summary>
        private const int MaxFontNameLength = 31;

        /// <summary>
        /// Keep these lists sorted by Low value so that comparison functions can potentially exit early
        /// The list defines the list of RTL chars - see unicode.org/Public/UNIDATA/UnicodeData.txt
        /// </summary>
        private static readonly FontRange[] RtlRanges = new[]
            {
                new FontRange { Low = 0x05be, High = 0x05be},
                new FontRange { Low = 0x05c0, High = 0x05c0},
                new FontRange { Low = 0x05c3, High = 0x05c3},
                new FontRange { Low = 0x05d0, High = 0x05ea},
                new FontRange { Low = 0x05f0, High = 0x05f4},
                new FontRange { Low = 0x061b, High = 0x061b},
                new FontRange { Low = 0x061f, High = 0x061f},
                new FontRange { Low = 0x0621, High = 0x063a},
                new FontRange { Low = 0x0640, High = 0x064a},
                new FontRange { Low = 0x066d, High = 0x066f},
                new FontRange { Low = 0x0671, High = 0x06d5},
                new FontRange { Low = 0x06dd, High = 0x06dd},
                new FontRange { Low = 0x06e5, High = 0x06e6},
                new FontRange { Low = 0x06fa, High = 0x06fe},
                new FontRange { Low = 0x0700, High = 0x070d},
                new FontRange { Low = 0x0710, High = 0x0710},
                new FontRange { Low = 0x0712, High = 0x072c},
                new FontRange { Low = 0x0780, High = 0x07a5},
                new FontRange { Low = 0x07b1, High = 0x07b1},
                new FontRange { Low = 0x200f, High = 0x200f},
                new FontRange { Low = 0xfb1d, High = 0xfb1d},
                new FontRange { Low = 0xfb1f, High = 0xfb28},
                new FontRange { Low = 0xfb2a, High = 0xfb36},
                new FontRange { Low = 0xfb38, High = 0xfb3c},
                new FontRange { Low = 0xfb3e, High = 0xfb3e},
                new FontRange { Low = 0xfb40, High = 0xfb41},
                new FontRange { Low = 0xfb43, High = 0xfb44},
                new FontRange { Low = 0xfb46, High = 0xfbb1},
                new FontRange { Low = 0xfbd3, High = 0xfd3d},
                new FontRange { Low = 0xfd50, High = 0xfd8f},
                new FontRange { Low = 0xfd92, High = 0xfdc7},
                new FontRange { Low = 0xfdf0, High = 0xfdfc},
                new FontRange { Low = 0xfe70, High = 0xfe74},
                new FontRange { Low = 0xfe76, High = 0xfefc}
            };

        /// <summary>
        /// Keep these lists sorted by Low value so that comparison functions can potentially exit early
        /// </summary>
        private static readonly FontRange[] PreAdjustedRtlRanges = new[]
            {
                new FontRange { Low = 0x0591, High = 0x05F4}, // hebrew punctuation
                new FontRange { Low = 0x061b, High = 0x061b},
                new FontRange { Low = 0x061f, High = 0x061f},
                new FontRange { Low = 0x0621, High = 0x063a},
                new FontRange { Low = 0x0640, High = 0x064a},
                new FontRange { Low = 0x066d, High = 0x066f},
                new FontRange { Low = 0x0671, High = 0x06d5},
                new FontRange { Low = 0x06dd, High = 0x06dd},
                new FontRange { Low = 0x06e5, High = 0x06e6},
                new FontRange { Low = 0x06fa, High = 0x06fe},
                new FontRange { Low = 0x0700, High = 0x070d},
                new FontRange { Low = 0x0710, High = 0x0710},
                new FontRange { Low = 0x0712, High = 0x072c},
                new FontRange { Low = 0x0780, High = 0x07a5},
                new FontRange { Low = 0x07b1, High = 0x07b1},
                new FontRange { Low = 0x200f, High = 0x200f},
                new FontRange { Low = 0xfb1d, High = 0xfb1d},
                new FontRange { Low = 0xfb1f, High = 0xfb28},
                new FontRange { Low = 0xfb2a, High = 0xfb36},
                new FontRange { Low = 0xfb38, High = 0xfb3c},
                new FontRange { Low = 0xfb3e, High = 0xfb3e},
                new FontRange { Low = 0xfb40, High = 0xfb41},
                new FontRange { Low = 0xfb43, High = 0xfb44},
                new FontRange { Low = 0xfb46, High = 0xfbb1},
                new FontRange { Low = 0xfbd3, High = 0xfd3d},
                new FontRange { Low = 0xfd50, High = 0xfd8f},
                new FontRange { Low = 0xfd92, High = 0xfdc7},
                new FontRange { Low = 0xfdf0, High = 0xfdfc},
                new FontRange { Low = 0xfe70, High = 0xfe74},
                new FontRange { Low = 0xfe76, High = 0xfefc}
            };

        #endregion

        #region Methods

        /// <summary>
        /// Linear scan that stops at the first hit. Takes one UTF-16 unit, so a surrogate half
        /// never matches.
        /// </summary>
        public static bool IsCharRtl(ushort charCode)
        {
            foreach (FontRange t in RtlRanges)
            {
                if (t.Contains(charCode))
                {
                    return true;
                }
            }
            return false;
        }

        // This needs to be kept synced with the RTL ranges in app/player/htmlFonts.js
        public static bool IsPreAdjustedRtlChar(ushort charCode)
        {
            // Same as IsCharRtl except Hebrew 0x0591 to 0x05F4 is one range here, which adds
            // points and marks RtlRanges leaves out.
            foreach (FontRange t in PreAdjustedRtlRanges)
            {
                if (t.Contains(charCode))
                {
                    return true;
                }
            }
            return false;
        }

        public static string AnnotateHtml5FontNames(string fromString)
        {
            // Rewrites every matching font-family declaration in the string.
            return FontFaces.Replace(fromString, AnnotateHtml5FontNameMatch);
        }

        public static string AnnotateHtml5FontName(string fontName)
        {
            // Remove any characters that Windows will ignore due to conflicts with the Unicode private use range
            // which is what the preview font will have ranges set to
            fontName = InvalidChars.Replace(fontName, string.Empty);

            // Get any typical style words at the end of the font name, we need to append these so that Bridgewater HTML
            // exports know how to style the fonts when the font file name is appended (generally injected as a class)
            MatchCollection styleWords = StyleWords.Matches(fontName);
            // The last match wins and may sit inside a word: "Arial Bold Italic" gives "Italic",
            // "Boldface" gives "Bold". Case is kept.
            string styleWord = styleWords.Count > 0 ? styleWords[styleWords.Count - 1].Value : string.Empty;

            // Make sure we don't exceed the 31 char limit that Windows has for font names once we've done any conversion
            string hash = CommonUtils.ComputePathSafeHash(fontName);
            // The hash is taken from the cleaned full name before trimming, so names that differ
            // only past the cut still get different hashes. With "Bold" (4) and a 10-char hash, at
            // most 17 chars are kept. The style word is appended even if it survives in the stem.
            fontName = fontName.Substring(0, Math.Min(fontName.Length, MaxFontNameLength - styleWord.Length - hash.Length));

            // Append our style word
            if (styleWord.Length > 0)
            {
                fontName += styleWord;
            }

            // Append our hash which is how we tie HTML exports back to a specific font file (log), this HAS to ALWAYS be at
            // the end of the name
            fontName += hash;
            return fontName;
        }

        private static string AnnotateHtml5FontNameMatch(Match match)
        {
            IEnumerable<string> matches = match.Groups[1].Captures.OfType<System.Text.RegularExpressions.Capture>().Select(c => c.Value);
            // Rejoins with ',' inside quotes: font-family: 'A','B'; becomes font-family:
            // 'A…','B…'; with each name annotated.
            return string.Format(FontFaceReplace, string.Join("','", matches.Select(AnnotateHtml5FontName)));
        }

        #endregion
    }
}
