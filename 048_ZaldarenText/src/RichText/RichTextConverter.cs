/*
 * Translates an RTF document to and from a template form in which the converter's default colours,
 * font names, font size and paragraph alignment appear as <!name> placeholders. ConvertToTokens
 * replaces literal values that match the current defaults with placeholders. ConvertToRtf fills
 * placeholders from the current properties and also expands style and capitalisation placeholders.
 * Font names are changed only inside the font table, which GetFontTable finds and ReplaceFont
 * splices back. Both directions read the same properties, so whatever defaults are set between the
 * two calls decide what the placeholders become.
 */
using Zaldaren;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Zaldaren.Text.RichText
{
    public class RichTextConverter
    {
        private Color defaultForeColor = Color.Black;
        private Color defaultLinkColor = Color.Blue;
        private float defaultFontSize = 11.0f;
        private HorizontalAlign defaultAlignment;
        private FontStyle defaultFontStyle;
        private CapitalizationType defaultCapType;
        string defaultFontName = Fonts.DefaultFont;
        string majorFontName = Fonts.DefaultFont;
        string minorFontName = Fonts.DefaultFont;

        /// <summary>
        /// This colour table is inserted when the document has none. Entry 0 is empty (the
        /// automatic colour) and entry 1 holds the foreground placeholders, which is why \f0 is
        /// paired with \cf1 below.
        /// </summary>
        private const string ColorTable = "{\\colortbl ;\\red<!red>\\green<!green>\\blue<!blue>;}";

        public string DefaultFontName
        {
            get { return defaultFontName; }
            set { defaultFontName = value; }
        }

        public string MajorFontName
        {
            get { return majorFontName; }
            set { majorFontName = value; }
        }

        public string MinorFontName
        {
            get { return minorFontName; }
            set { minorFontName = value; }
        }

        public HorizontalAlign DefaultAlignment
        {
            get { return defaultAlignment; }
            set { defaultAlignment = value; }
        }

        public FontStyle DefaultFontStyle
        {
            get { return defaultFontStyle; }
            set { defaultFontStyle = value; }
        }

        public CapitalizationType DefaultCapType
        {
            get { return defaultCapType; }
            set { defaultCapType = value; }
        }

        public float DefaultFontSize
        {
            get { return defaultFontSize; }
            set { defaultFontSize = value; }
        }

        public Color DefaultForeColor
        {
            get { return defaultForeColor; }
            set { defaultForeColor = value; }
        }

        public Color DefaultLinkColor
        {
            get { return defaultLinkColor; }
            set { defaultLinkColor = value; }
        }

        /// <summary>
        /// Returns the font table text and passes its start and length back through the ref
        /// parameters. startIndex is written even when no table exists (-1). A missing table or a
        /// missing terminator returns an empty string and leaves length unchanged.
        /// </summary>
        private static string GetFontTable(string rtf, ref int startIndex, ref int length)
        {
            int fontTableStart = startIndex = rtf.IndexOf(@"{\fonttbl", StringComparison.Ordinal);

            if (fontTableStart == -1)
            {
                return string.Empty;
            }

            // The table end is the first ';}' followed by optional whitespace and '}' that begins
            // after the table start; earlier matches belong to other groups.
            var semiColonCurliCurliMatches = Regex.Matches(rtf, @";\}\s*\}");

            if (!semiColonCurliCurliMatches.Cast<Match>().Any(m => m.Index > fontTableStart))
            {
                return string.Empty;
            }

            length = semiColonCurliCurliMatches.Cast<Match>().First(m => m.Index > fontTableStart).Index - startIndex;
            // Adding 3 takes in ';}}'. For example, a table starting at 5 with its terminator at
            // 40 gives length 38, covering indices 5 to 42.
            length += 3;

            return rtf.Substring(startIndex, length);
        }

        /// <summary>
        /// Replaces every occurrence of oldFontName within the font table and splices the edited
        /// table back at the same position, so matching text in the document body is left
        /// untouched.
        /// </summary>
        protected static void ReplaceFont(StringBuilder sb, string oldFontName, string newFontName)
        {
            var startIndex = 0;
            var length = -1;

            var fontTable = GetFontTable(sb.ToString(), ref startIndex, ref length);
            if (fontTable.IndexOf(oldFontName, StringComparison.Ordinal) > -1)
            {
                fontTable = fontTable.Replace(oldFontName, newFontName);
                sb.Remove(startIndex, length);
                sb.Insert(startIndex, fontTable);
            }
        }


        /// <summary>
        /// RTF \fs is measured in half-points, so 11.0 gives 22; the cast truncates, so 10.75 gives
        /// 21.
        /// </summary>
        private int GetRTFScaledDefaultFontSize()
        {
            return (int)(DefaultFontSize * 2);
        }

        /// <summary>
        /// Throws ArgumentException when the text isn't RTF. Each step replaces only the literal
        /// that matches the current default, so text using any other value stays as it is.
        /// </summary>
        public virtual string ConvertToTokens(string rtf)
        {
            if (!DocumentStateHelper.IsRtf(rtf))
            {
                throw new ArgumentException("rtf doesn't start with rtf text!", "rtf");
            }

            var sb = new StringBuilder(rtf);

            // Without a colour table there is no RGB to match, so the placeholder table replaces
            // \viewkind4 and every \f0 is given colour 1.
            if (rtf.IndexOf(@"{\colortbl", StringComparison.Ordinal) == -1)
            {
                sb.Replace(@"\viewkind4", ColorTable);
                sb.Replace(@"\f0", @"\f0\cf1");
            }

            Color defaultForeColor = DefaultForeColor;
            sb.Replace(@"\red" + defaultForeColor.R.ToString(CultureInfo.CurrentCulture)
                + @"\green" + defaultForeColor.G.ToString(CultureInfo.CurrentCulture)
                + @"\blue" + defaultForeColor.B.ToString(CultureInfo.CurrentCulture),
                 @"\red<!red>\green<!green>\blue<!blue>");

            // This runs after the foreground pass, so when both colours are equal the entry has
            // already become foreground placeholders and no link placeholders appear.
            defaultForeColor = DefaultLinkColor;
            sb.Replace(@"\red" + defaultForeColor.R.ToString(CultureInfo.CurrentCulture)
                + @"\green" + defaultForeColor.G.ToString(CultureInfo.CurrentCulture)
                + @"\blue" + defaultForeColor.B.ToString(CultureInfo.CurrentCulture),
                @"\red<!linkred>\green<!linkgreen>\blue<!linkblue>");

            // Prefix and name are replaced together, so the later plain DefaultFontName pass can
            // no longer match these entries.
            string majorName = @"\fprq1\fcharset0 " + MajorFontName;
            string minorName = @"\fprq2\fcharset0 " + MinorFontName;

            ReplaceFont(sb, majorName, "<!majorfontname>");
            ReplaceFont(sb, minorName, "<!minorfontname>");
            ReplaceFont(sb, DefaultFontName, "<!fontname>");

            int fSize = GetRTFScaledDefaultFontSize();
            // With size 11, for example, every '\fs22' becomes '\fs<!fontsize>'.
            sb.Replace(@"\fs" + fSize.ToString(CultureInfo.CurrentCulture), @"\fs<!fontsize>");

            HorizontalAlign align = DefaultAlignment;
            // Only the control word for the current non-left alignment is tokenised; Right is the
            // fallback when the alignment is neither Center nor Justify.
            if (align != HorizontalAlign.Left)
            {
                sb.Replace(align == HorizontalAlign.Center ? @"\qc" :
                           align == HorizontalAlign.Justify ? @"\qj" :
                           @"\qr", "<!palign>");
            }
            else
            {
               sb.Replace(@"\ql", "<!palign>");
               // Left alignment can be left implicit in RTF, so when no \ql was found the
               // placeholder is inserted after each \pard that is followed by another control
               // word.
               if (!sb.ToString().Contains("<!palign>"))
               {
                   sb.Replace(@"\pard\", @"\pard" + "<!palign>" + @"\");
               }
            }


            return sb.ToString();
        }

        /// <summary>
        /// Throws ArgumentException when the text isn't RTF. stripFontCategories removes ' (Body)'
        /// and ' (Headings)' inside the font table. The capacity of twice the input length leaves
        /// room for the expansions.
        /// </summary>
        public virtual string ConvertToRtf(string tokens, bool stripFontCategories = false)
        {

            if (!DocumentStateHelper.IsRtf(tokens))
            {
                throw new ArgumentException("tokens doesn't start with rtf text!", "tokens");
            }

            var sb = new StringBuilder(tokens, tokens.Length * 2);

            if (stripFontCategories)
            {
                var index = tokens.IndexOf(@"{\fonttbl{", StringComparison.Ordinal);
                // The span runs from the table start to the first '}}' after it; if either is
                // missing, stripping is skipped.
                if (index > 0)
                {
                    var length = tokens.IndexOf(@"}}", index, StringComparison.Ordinal) - index;
                    if (length > 0)
                    {
                        sb.Replace(@" (Body)", "", index, length);
                        sb.Replace(@" (Headings)", "", index, length);
                    }
                }
            }

            string majorName = @"\fprq1\fcharset0 " + MajorFontName;
            string minorName = @"\fprq2\fcharset0 " + MinorFontName;
            // The pitch and charset prefixes are restored along with the names, mirroring
            // ConvertToTokens.
            ReplaceFont(sb, "<!majorfontname>", majorName);
            ReplaceFont(sb, "<!minorfontname>", minorName);
            ReplaceFont(sb, "<!fontname>", DefaultFontName);
            
            int fSize = GetRTFScaledDefaultFontSize();
            sb.Replace("<!fontsize>", fSize.ToString(CultureInfo.CurrentCulture));
            Color defaultForeColor = DefaultForeColor;
            sb.Replace("<!red>", defaultForeColor.R.ToString(CultureInfo.CurrentCulture));
            sb.Replace("<!green>", defaultForeColor.G.ToString(CultureInfo.CurrentCulture));
            sb.Replace("<!blue>", defaultForeColor.B.ToString(CultureInfo.CurrentCulture));
            
            defaultForeColor = DefaultLinkColor;
            
            sb.Replace("<!linkred>", defaultForeColor.R.ToString(CultureInfo.CurrentCulture));
            sb.Replace("<!linkgreen>", defaultForeColor.G.ToString(CultureInfo.CurrentCulture));
            sb.Replace("<!linkblue>", defaultForeColor.B.ToString(CultureInfo.CurrentCulture));

            HorizontalAlign align = DefaultAlignment;
            // Left maps to an empty string, which simply deletes the placeholder.
            sb.Replace("<!palign>",
                        align == HorizontalAlign.Center ? @"\qc" :
                        align == HorizontalAlign.Right ? @"\qr" :
                        align == HorizontalAlign.Justify ? @"\qj" : string.Empty);

            // Each style drives a pair of on/off placeholders, and when the style is absent from
            // DefaultFontStyle both are removed. For example, Bold|Italic yields the \b and \i
            // pairs but strips the underline and strike ones.
            FontStyle fontStyle = DefaultFontStyle;
            string on = string.Empty;
            string off = string.Empty;

            if ((fontStyle & FontStyle.Underline) == FontStyle.Underline)
            {
                on = @"\ul";
                off = @"\ulnone";
            }

            sb.Replace("<!u1>", on);
            sb.Replace("<!u0>", off);

            on = string.Empty;
            off = string.Empty;
            if ((fontStyle & FontStyle.Bold) == FontStyle.Bold)
            {
                on = @"\b";
                off = @"\b0";
            }

            sb.Replace("<!b1>", on);
            sb.Replace("<!b0>", off);

            on = string.Empty;
            off = string.Empty;
            if ((fontStyle & FontStyle.Italic) == FontStyle.Italic)
            {
                on = @"\i";
                off = @"\i0";
            }

            sb.Replace("<!i1>", on);
            sb.Replace("<!i0>", off);

            on = string.Empty;
            off = string.Empty;
            if ((fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                on = @"\strike";
                off = @"\strike0";
            }

            sb.Replace("<!s1>", on);
            sb.Replace("<!s0>", off);

            on = string.Empty;
            off = string.Empty;

            // Any other capitalisation type removes both caps placeholders.
            if (DefaultCapType == CapitalizationType.AllCaps)
            {
                on = @"\caps";
                off = @"\caps0";
            }
            else if (DefaultCapType == CapitalizationType.SmallCaps)
            {
                on = @"\scaps";
                off = @"\scaps0";
            }

            sb.Replace("<!caps1>", on);
            sb.Replace("<!caps0>", off);
            sb.Replace("<!charset>", "0");

            // unknown tabstops are a pain
            return Regex.Replace(sb.ToString(), @"\\tx\d*", "");
        }


    }
}
