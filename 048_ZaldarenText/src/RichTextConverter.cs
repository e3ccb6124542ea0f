/*
 * Converts RTF to a token template and back. ConvertToTokens swaps the default colors, font names,
 * font size and paragraph alignment it finds in RTF for placeholder tokens such as <!red> or
 * <!fontname>. ConvertToRtf puts the current property values back in place of those tokens, and
 * also fills the style, capitalization and charset tokens and removes \tx tab stops. Both
 * directions read the same properties, so the output follows the defaults set when ConvertToRtf
 * runs. Font names are replaced only inside the font table, through GetFontTable and ReplaceFont;
 * all other replacements span the whole text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.Model.Text;
using Zaldaren.Enums;

namespace Zaldaren.Text
{
    public class RichTextConverter
    {
        private Color defaultForeColor = Color.Black;
        private Color defaultLinkColor = Color.Blue;
        private float defaultFontSize = 11.0F;
        private string defaultFontName = "Open Sans";
        private string majorFontName = "Open Sans";
        private string minorFontName = "Open Sans";
        /// <summary>
        /// Used in place of \viewkind4 when the RTF has no color table. The leading ';' leaves RTF
        /// color slot 0 as the auto color, so the placeholder color is index 1, which \cf1 selects.
        /// </summary>
        private const string ColorTable = "{\\colortbl ;\\red<!red>\\green<!green>\\blue<!blue>;}";
        private HorizontalAlign defaultAlignment;
        private FontStyle defaultFontStyle;
        private CapitalizationType defaultCapType;

        public string DefaultFontName
        {
            get { return this.defaultFontName; }
            set { this.defaultFontName = value; }
        }

        public string MajorFontName
        {
            get { return this.majorFontName; }
            set { this.majorFontName = value; }
        }

        public string MinorFontName
        {
            get { return this.minorFontName; }
            set { this.minorFontName = value; }
        }

        public HorizontalAlign DefaultAlignment
        {
            get { return this.defaultAlignment; }
            set { this.defaultAlignment = value; }
        }

        public FontStyle DefaultFontStyle
        {
            get { return this.defaultFontStyle; }
            set { this.defaultFontStyle = value; }
        }

        public CapitalizationType DefaultCapType
        {
            get { return this.defaultCapType; }
            set { this.defaultCapType = value; }
        }

        public float DefaultFontSize
        {
            get { return this.defaultFontSize; }
            set { this.defaultFontSize = value; }
        }

        public Color DefaultForeColor
        {
            get { return this.defaultForeColor; }
            set { this.defaultForeColor = value; }
        }

        public Color DefaultLinkColor
        {
            get { return this.defaultLinkColor; }
            set { this.defaultLinkColor = value; }
        }

        /// <summary>
        /// Starts at the first "{\fonttbl" and ends at the first ";}" that follows it, then
        /// optional whitespace and "}". It returns that span and reports its start and length
        /// through the refs. For example, a table at 10 whose match is at 50 gives length 40 + 3 =
        /// 43, up to and including the closing "}}". It returns empty when either part is missing;
        /// startIndex is then -1 if no table exists.
        /// </summary>
        private static String GetFontTable(string rtf, ref int startIndex, ref int length)
        {
            int end;
            int start = startIndex = rtf.IndexOf("{\\fonttbl");

            if (start == -1)
                return String.Empty;

            var matches = Regex.Matches(rtf, ";\\}\\s*\\}");

            if (!matches.Cast<Match>().Any(m => m.Index > start))
                return String.Empty;

            end = matches.Cast<Match>().First(m => m.Index > start).Index;
            length = end - startIndex;
            length += 3; // account for ";}}".Length.
            return rtf.Substring(startIndex, length);
        }

        /// <summary>
        /// Limits replacement to the font table, so the same text in the body is untouched. The
        /// table is removed and reinserted at the same start, which shifts the later text by the
        /// difference in length.
        /// </summary>
        protected static void ReplaceFont(StringBuilder sb, string oldFontName, string newFontName)
        {
            int startIndex = 0;
            int length = -1;

            var fontTable = GetFontTable(sb.ToString(), ref startIndex, ref length);

            if (fontTable.IndexOf(oldFontName) > -1)
            {
                fontTable = fontTable.Replace(oldFontName, newFontName);
                sb.Remove(startIndex, length);
                sb.Insert(startIndex, fontTable);
            }
        }

        private int GetRTFScaledDefaultFontSize()
        {
            // RTF \fs counts half-points, so 11.0 becomes 22; the cast truncates, so 10.75 becomes
            // 21.
            int fs = (int)(this.DefaultFontSize * 2);
            return fs;
        }

        public virtual string ConvertToTokens(string rtf)
        {
            if (!rtf.StartsWith("{\\rtf", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("rtf doesn't start with rtf text!", "rtf");

            var retVal = new StringBuilder(rtf);

            // With no color table, this inserts one and makes every \f0 also select color 1, so
            // text takes the default fore color token.
            if (rtf.IndexOf("{\\colortbl") == -1)
            {
                retVal.Replace(@"\viewkind4", RichTextConverter.ColorTable);
                retVal.Replace(@"\f0", @"\f0\cf1");
            }

            Color c = this.DefaultForeColor;

            // Fore color is tokenized before link color. If both colors are equal, the first
            // replace wins and link tokens never appear. Black matches "\red0\green0\blue0".
            retVal.Replace("\\red" + c.R.ToString() + "\\green" + c.G.ToString() + "\\blue" + c.B.ToString(), "\\red<!red>\\green<!green>\\blue<!blue>");
            
            c = this.DefaultLinkColor;

            retVal.Replace("\\red" + c.R.ToString() + "\\green" + c.G.ToString() + "\\blue" + c.B.ToString(), "\\red<!linkred>\\green<!linkgreen>\\blue<!linkblue>");

            // The pitch and charset prefix tells the major (\fprq1) and minor (\fprq2) fonts apart
            // even though they share a default name. These are replaced before the bare default
            // name, which would otherwise consume them first.
            string majorFontDecl = @"\fprq1\fcharset0 " + this.MajorFontName;
            string minorFontDecl = @"\fprq2\fcharset0 " + this.MinorFontName;

            ReplaceFont(retVal, majorFontDecl, "<!majorfontname>");
            ReplaceFont(retVal, minorFontDecl, "<!minorfontname>");
            ReplaceFont(retVal, this.DefaultFontName, "<!fontname>");

            int fs = GetRTFScaledDefaultFontSize();

            retVal.Replace(@"\fs" + fs.ToString(), @"\fs<!fontsize>");

            HorizontalAlign a = this.DefaultAlignment;

            // A non-left alignment replaces its own control word; other enum values fall back to
            // \ql.
            if (a != HorizontalAlign.Left)
            {
                retVal.Replace(a == HorizontalAlign.Justify ? @"\qj" : (a == HorizontalAlign.Center ? @"\qc" : (a == HorizontalAlign.Right ? @"\qr" : @"\ql")), "<!palign>");
            }
            else
            {
                // Left is RTF's default, so \ql may be absent. In that case the token goes after
                // every "\pard\" so ConvertToRtf can place an alignment there.
                retVal.Replace(@"\ql", "<!palign>");

                if (retVal.ToString().IndexOf("<!palign>") == -1)
                {
                    retVal.Replace(@"\pard\", @"\pard<!palign>\");
                }
            }

            return retVal.ToString();
        }

        public virtual string ConvertToRtf(string tokens, bool stripFontCategories = false)
        {
            if (!tokens.StartsWith("{\\rtf", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("tokens doesn't start with rtf text!", "tokens");

            // The capacity is doubled to leave room for replacements longer than their tokens.
            var retVal = new StringBuilder(tokens, tokens.Length * 2);

            if (stripFontCategories)
            {
                // An index of 0 cannot occur here because the text starts with "{\rtf", so
                // fontStart > 0 only means "found".
                int fontStart = tokens.IndexOf("{\\fonttbl{", System.StringComparison.InvariantCultureIgnoreCase);

                if (fontStart > 0)
                {
                    // fontEnd is a count from fontStart up to the first "}}", which limits the
                    // suffix removal to the font table.
                    int fontEnd = tokens.IndexOf("}}", fontStart, System.StringComparison.InvariantCultureIgnoreCase) - fontStart;

                    if (fontEnd > 0)
                    {
                        retVal.Replace(" (Body)", "", fontStart, fontEnd);
                        retVal.Replace(" (Headings)", "", fontStart, fontEnd);
                    }
                }
            }

            string majorFontDecl = @"\fprq1\fcharset0 " + this.MajorFontName;
            string minorFontDecl = @"\fprq2\fcharset0 " + this.MinorFontName;

            // This is the reverse of ConvertToTokens, using the same pitch-prefixed declarations.
            ReplaceFont(retVal, "<!majorfontname>", majorFontDecl);
            ReplaceFont(retVal, "<!minorfontname>", minorFontDecl);
            ReplaceFont(retVal, "<!fontname>", this.DefaultFontName);

            int fs = GetRTFScaledDefaultFontSize();

            retVal.Replace(@"<!fontsize>", fs.ToString());

            Color c = this.DefaultForeColor;
            retVal.Replace("<!red>", c.R.ToString());
            retVal.Replace("<!green>", c.G.ToString());
            retVal.Replace("<!blue>", c.B.ToString());

            c = this.DefaultLinkColor;
            retVal.Replace("<!linkred>", c.R.ToString());
            retVal.Replace("<!linkgreen>", c.G.ToString());
            retVal.Replace("<!linkblue>", c.B.ToString());

            HorizontalAlign a = this.DefaultAlignment;

            // Left and any other value give an empty string, which leaves RTF's default left
            // alignment.
            retVal.Replace("<!palign>", a == HorizontalAlign.Center ? @"\qc" : (a == HorizontalAlign.Right ? @"\qr" : ( a == HorizontalAlign.Justify ? @"\qj" : String.Empty )));

            FontStyle fx = this.DefaultFontStyle;

            string ul1 = String.Empty, ul0 = String.Empty;

            // Each style's on/off tokens become control words only when its flag is set in
            // DefaultFontStyle; otherwise they are removed. The flags combine: Bold|Italic fills
            // both the b and i pairs.
            if ((fx & FontStyle.Underline) == FontStyle.Underline)
            {
                ul1 = @"\ul";
                ul0 = @"\ulnone";
            }
            retVal.Replace("<!u1>", ul1);
            retVal.Replace("<!u0>", ul0);

            string b1 = String.Empty, b0 = String.Empty;

            if ((fx & FontStyle.Bold) == FontStyle.Bold)
            {
                b1 = @"\b";
                b0 = @"\b0";
            }
            retVal.Replace("<!b1>", b1);
            retVal.Replace("<!b0>", b0);

            string i1 = String.Empty, i0 = String.Empty;

            if ((fx & FontStyle.Italic) == FontStyle.Italic)
            {
                i1 = @"\i";
                i0 = @"\i0";
            }
            retVal.Replace("<!i1>", i1);
            retVal.Replace("<!i0>", i0);

            string s1 = String.Empty, s0 = String.Empty;

            if ((fx & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                s1 = @"\strike";
                s0 = @"\strike0";
            }
            retVal.Replace("<!s1>", s1);
            retVal.Replace("<!s0>", s0);

            string caps1 = String.Empty, caps0 = String.Empty;

            // AllCaps maps to \caps and SmallCaps to \scaps; any other value removes both tokens.
            if (this.DefaultCapType == CapitalizationType.AllCaps)
            {
                caps1 = @"\caps";
                caps0 = @"\caps0";
            }
            else if (this.DefaultCapType == CapitalizationType.SmallCaps)
            {
                caps1 = @"\scaps";
                caps0 = @"\scaps0";
            }

            retVal.Replace("<!caps1>", caps1);
            retVal.Replace("<!caps0>", caps0);

            // The charset token is always filled with 0.
            retVal.Replace("<!charset>", "0");

            // This removes "\tx" and any digits after it, for example "\tx720", from the whole
            // output.
            var s = Regex.Replace(retVal.ToString(), @"\\tx\d*", "");

            return s;
        }
    }
}
