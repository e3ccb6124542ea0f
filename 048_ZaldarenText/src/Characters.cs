using System;
using System.Linq;

namespace Zaldaren.Text
{
    /// <summary>
    /// A containing class for special characters.
    /// </summary>
    public static class Characters
    {
        /// <summary>
        /// Represents the characters that are used a block separators (i.e., paragraph).
        /// </summary>
        public const char BlockSeparator = '\n';

        /// <summary>
        /// Represents the characters that are used a block separators (i.e., paragraph).
        /// </summary>
        public const string BlockSeparatorString = "\n";

        /// <summary>
        /// Represents the character that is produced when the user presses shift+Enter.
        /// </summary>
        public const char LineBreak = '\r';

        /// <summary>
        /// Represents a tab character.
        /// </summary>
        public const char Tab = '\t';

        /// <summary>
        /// Represents an inline object placeholder character.
        /// </summary>
        public const char ObjectPlaceholder = '\xFFFC';

        //see: http://en.wikipedia.org/wiki/Double_quotation_mark
        //     http://en.wikipedia.org/wiki/Apostrophe
        //     http://en.wikipedia.org/wiki/Dash
        //     http://en.wikipedia.org/wiki/Ellipsis_%28mark%29
        //     http://en.wikipedia.org/wiki/Arrow_[typography]
        //     http://en.wikipedia.org/wiki/Bullet_[typography]

        /// <summary>
        /// U+201C: Slanted double-quotes are among the most common substitution characters when smart substitution is on.
        /// </summary>
        public const char SmartQuoteDoubleLeft = '\x201C';
        
        /// <summary>
        /// U+201D: Slanted double-quotes are among the most common substitution characters when smart substitution is on.
        /// </summary>
        public const char SmartQuoteDoubleRight = '\x201D';
        
        /// <summary>
        /// U+2018: Slanted single-quotes are among the most common substitution characters when smart substitution is on.
        /// </summary>
        public const char SmartQuoteSingleLeft = '\x2018';
        
        /// <summary>
        /// U+2019: Slanted single-quotes are among the most common substitution characters when smart substitution is on.
        /// </summary>
        public const char SmartQuoteSingleRight = '\x2019';
        
        /// <summary>
        /// U+2026: Horizontal ellipsis indicates that something was left out of a quote or just uses to trail off ....
        /// </summary>
        public const char Ellipsis = '\x2026';
        
        /// <summary>
        /// U+2014: Em dash is often used to emphasize a remark, often one that is somewhat of an aside or interjection.
        /// </summary>
        public const char EmDash = '\x2014';
        
        /// <summary>
        /// U+2013: En dash is typically used when connecting numbers, but it sometimes replaces em dash.
        /// </summary>
        public const char EnDash = '\x2013';

        /// <summary>
        /// U+00B7: Symbol bullet is used when other characters are not appropriate or in standard bullet lists.
        /// </summary>
        public const char SymbolBullet = '\x00B7';
        
        /// <summary>
        /// U+25A1: White square bullet is used in HTML bullet lists.
        /// </summary>
        public const char HollowSquareBullet = 'q';

        /// <summary>
        /// U+2022: Filled round bullet is used in HTML bullet lists.
        /// </summary>
        public const char FilledRoundBullet = '\x2022';

        /// <summary>
        /// U+2605: Star bullet is used when other characters are not appropriate or in standard bullet lists.
        /// </summary>
        public const char StarBullet = 'v';
        
        /// <summary>
        /// U+25CB: White circle bullet is used in HTML bullet lists.
        /// </summary>
        public const char HollowRoundBullet = '\x00A1';
        
        /// <summary>
        /// U+2192: Arrow bullet is used when other characters are not appropriate or in standard bullet lists.
        /// </summary>
        public const char ArrowBullet = '\x00D8';
        
        /// <summary>
        /// U+25A0: Black square bullet is used when other characters are not appropriate or in standard bullet lists.
        /// </summary>
        public const char FilledSquareBullet = '\x00A7';

        /// <summary>
        /// U+2714: Check mark bullet is used when other characters are not appropriate or in standard bullet lists.
        /// </summary>
        public const char CheckmarkBullet = '\x00FC';

        /// <summary>
        /// Maximum length of text returned by ScrubText. Longer input is cut to this length.
        /// </summary>
        private const int COOP_MAX_LENGTH = 10000;

        /// <summary>
        /// Determines whether the character is an allowed character in st text. In addition to testing
        /// for whitespace, this method also whitelists \t \n as being allowed to be typed into the control
        /// even though not isWhitespace() returns true for them.
        ///
        /// Any attempt to allow additional characters should be carefully reviewed for side effects.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsAllowedCharacter(char c)
        {
            // Any character at or above space is allowed, including surrogates and U+FFFC. Among
            // control characters only tab, \n and \r are allowed.
            return c >= ' ' || c == Tab || c == BlockSeparator || c == LineBreak;
        }
        
        /// <summary>
        /// Scrubs the text of any unwanted characters. This method also limits the length of the scrubbed string.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ScrubText(string text)
        {
            // Windows line endings become a single block separator, so a pasted CRLF produces one
            // paragraph break rather than a line break plus a paragraph break. A lone \r is kept
            // as a line break.
            string normalized = text.Replace("\r\n", "\n");
            int length = Math.Min(normalized.Length, COOP_MAX_LENGTH);

            // The fast path scans only the characters that will be kept. When one is disallowed,
            // the whole text is filtered first and truncated afterwards, so removed characters do
            // not count toward the limit.
            for (int i = 0; i < length; i++)
            {
                if (!IsAllowedCharacter(normalized[i]))
                {
                    // Filters the full normalized string, not just the scanned prefix, and then
                    // takes at most COOP_MAX_LENGTH characters.
                    return new string(normalized.Where(IsAllowedCharacter).Take(COOP_MAX_LENGTH).ToArray());
                }
            }

            if (normalized.Length > COOP_MAX_LENGTH)
            {
                // Reached only when the first COOP_MAX_LENGTH characters are all allowed. The tail
                // is dropped without being checked.
                return normalized.Substring(0, COOP_MAX_LENGTH);
            }

            return normalized;
        }
    }
}
