/*
 * Replaces entity text left in imported strings: &#160; becomes a space, &#9; a tab, and &#11; is
 * removed. EscapeText applies all three in that order and returns null or empty input unchanged.
 */
using System;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    public static class StringEscaper
    {
        public static string ReplaceEscapedSpaces(string text)
        {
            return text.Replace("&#160;", " ");
        }

        public static string ReplaceEscapedTabs(string text)
        {
            return text.Replace("&#9;", "\t");
        }

        public static string ReplaceEscapedLines(string text)
        {
            var replacedText = text.Replace("&#11;", "");
            // If removing &#11; leaves nothing, as with input "&#11;", each occurrence becomes
            // Environment.NewLine instead, so the text is not emptied.
            if (string.IsNullOrEmpty(replacedText))
            {
                return text.Replace("&#11;", Environment.NewLine);
            }

            return replacedText;
        }

        public static string EscapeText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = ReplaceEscapedSpaces(text);
                text = ReplaceEscapedTabs(text);
                text = ReplaceEscapedLines(text);    
            }

            return text;
        }
    }
}
