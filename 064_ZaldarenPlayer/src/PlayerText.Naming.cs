using System;
using System.Drawing;
using System.Text;
using Zaldaren;

namespace Zaldaren.Player
{
    // The font naming helpers of PlayerText, in their own piece so that the publishers that name
    // fonts compile without the whole text writer.
    public sealed partial class PlayerText
    {
        /// <summary>
        /// Always uses character set 0 and adds a "v" before the unique key, e.g. ("Arial", Bold)
        /// gives "ArialBold Charset0_v" followed by the key.
        /// </summary>
        public static string GetVariableFontName(string fontName, FontStyle fontStyle)
        {
            var baseFontName = GetVectorFontName(fontName, fontStyle, 0) + "v";
            return baseFontName + CommonUtils.GetUniqueKey(baseFontName);
        }

        /// <summary>
        /// Builds the name as font name, style words, " Charset", number, "_". For example
        /// ("Arial", Bold|Italic, 0) gives "ArialBoldItalic Charset0_". The trailing "_" ends the
        /// number, so "Arial Charset1_" is never a prefix of "Arial Charset10_".
        /// </summary>
        public static string GetVectorFontName(string fontName, FontStyle fontStyle, uint charSet)
        {
            var vectorFontName = new StringBuilder(fontName);

            if ((fontStyle & FontStyle.Bold) > 0)
                vectorFontName.Append("Bold");

            if ((fontStyle & FontStyle.Italic) > 0)
                vectorFontName.Append("Italic");

            if ((fontStyle & FontStyle.Strikeout) > 0)
                throw new NotImplementedException();

            if ((fontStyle & FontStyle.Underline) > 0)
                throw new NotImplementedException();

            vectorFontName.Append(" Charset");
            vectorFontName.Append(charSet);

            vectorFontName.Append("_");

            return vectorFontName.ToString();
        }
    }
}
