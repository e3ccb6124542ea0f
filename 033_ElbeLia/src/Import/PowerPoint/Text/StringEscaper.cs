/*
 * Replaces literal character-reference text left in imported strings with the characters it names.
 */
using System;

namespace ElbeLia.Import.PowerPoint.Text
{
    public static class StringEscaper
    {
        public static string UnescapeNonBreakingSpaces(string text)
        {
            return text.Replace("&#160;", " ");
        }

        public static string UnescapeTabs(string text)
        {
            return text.Replace("&#9;", "\t");
        }

        /// <summary>
        /// Line-tab markers are normally removed, so "a&amp;#11;b" becomes "ab". Only when removing
        /// them leaves nothing, as with "&amp;#11;&amp;#11;", is each marker turned into
        /// Environment.NewLine.
        /// </summary>
        public static string UnescapeLines(string text)
        {
            var result = text.Replace("&#11;", "");
            if (string.IsNullOrEmpty(result))
            {
                return text.Replace("&#11;", Environment.NewLine);
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Null or empty text is returned as is. The single-step methods call Replace on their
        /// argument directly and so need non-null input.
        /// </summary>
        public static string UnescapeText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = UnescapeNonBreakingSpaces(text);
                text = UnescapeTabs(text);
                text = UnescapeLines(text);
            }
            return text;
        }
    }
}
