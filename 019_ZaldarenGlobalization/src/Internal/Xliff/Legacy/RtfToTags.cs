/*
 * Converts RTF into XLIFF text in which runs of RTF control syntax become x placeholders and the
 * plain text between them is kept. Setting the text removes line breaks that do not follow \par,
 * and Parse returns empty or non-RTF input unchanged. Otherwise the header up to \viewkind becomes
 * placeholder 0. The rest, minus its last character and any {\* groups, goes to FormatRft.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.Text;

namespace Zaldaren.Globalization.Internal.Xliff.Legacy
{
    /// <summary>
    /// Transforms RTF text into Xliff tags.
    /// </summary>
    sealed class RtfToTags
    {
        private string rtf = string.Empty;

        public RtfToTags(string value) => RtfText = value;

        private string RtfText
        {
            get => rtf;
            set => rtf = StripNewlines(value);
        }

        /// <summary>
        /// A CRLF is removed unless it directly follows \par, so "a\r\nb" becomes "ab" while
        /// "\par\r\n" keeps its break.
        /// </summary>
        public static string StripNewlines(string rtf) => Regex.Replace(rtf, @"(?<!(\\par))(\r\n)", string.Empty);

        public static string Parse(string value) => new RtfToTags(value).Parse();

        public string Parse()
        {
            if (IsPlainText)
            {
                return RtfText;
            }

            // GetRtfDefintionTag leaves start at the index of \viewkind, so the body read by
            // GetRtfData begins at that control word.
            int start = 1;
            string definitonTag = GetRtfDefintionTag(ref start);
            string data = GetRtfData(start);

            data = FormatRft(data);
            // The header always takes id 0, and FormatRft ids begin at 1, so no body tag shares
            // the header's id.
            definitonTag = XliffXNodeStringBuilder.CreateXNode(0, definitonTag);

            return definitonTag + data;
        }

        private string FormatRft(string rtf)
        {
            // A token is one of three things: a brace group without nested braces that opens with
            // a control word, optionally after *; a single brace; or a control word with an
            // optional signed number and one trailing space.
            MatchCollection matches = Regex.Matches(rtf, @"\{\*?(?<!\\)\\[^{}]+}|[{}]|(?<!\\)\\\n?[A-Za-z]+\n?(?:-?\d+)?[ ]?");
            StringBuilder sb = new StringBuilder();
            string value = string.Empty;
            int id = 1;

            for (int i = 0; i < matches.Count; ++i)
            {
                Match match = matches[i];

                if (i != matches.Count - 1)
                {
                    if (string.IsNullOrEmpty(match.Value) == false)
                    {
                        value += match.Value;
                    }

                    // Adjacent tokens accumulate in value, and a placeholder is written only when
                    // plain text follows. For "\b Hi\b0 }", "\b " becomes placeholder 1 followed
                    // by "Hi". Because "\b0 " touches "}", both join placeholder 2.
                    if (match.Index + match.Length != matches[i + 1].Index && string.IsNullOrEmpty(value) == false)
                    {
                        string ctypeMatch = XliffXNodeStringBuilder.CreateXNode(id, value);
                        sb.Append(ctypeMatch);

                        int normalStart = (match.Index + match.Length);
                        int normalLength = matches[i + 1].Index - normalStart;

                        if (normalLength > 0)
                        {
                            ctypeMatch = rtf.Substring(normalStart, normalLength);
                            sb.Append(ctypeMatch);
                        }

                        value = string.Empty;
                        ++id;

                    }
                }
                else
                {
                    // The last token flushes what is pending, and everything after it is copied as
                    // text. With no tokens, the loop never runs and the result is empty.
                    value += matches[i].Value;
                    sb.Append(XliffXNodeStringBuilder.CreateXNode(id, value));
                    sb.Append(rtf.Substring(match.Index + match.Length));
                }
            }

            return sb.ToString();
        }

        private string GetRtfData(int start)
        {
            // The length stops one short of the end, so the last character of the stored text is
            // left out.
            string value = RtfText.Substring(start, (RtfText.Length - 1) - start);
            return RemoveComments(value);
        }

        private string GetRtfDefintionTag(ref int start)
        {
            string value = GetTextBetweenTags(ref start, "{\\rtf1", "\\viewkind");
            return "{\\rtf1" + value;
        }

        private string RemoveComments(string value)
        {
            const string commentStartPattern = "{\\*";

            // Matches are taken from the whole stored RTF, not from value. Each one starting with
            // {\* is removed from value wherever it occurs, and the lazy \{.*?\} ends at the first
            // closing brace.
            MatchCollection matches = Regex.Matches(rtf, @"\\\w+|\{.*?\}|}");

            foreach (Match match in matches)
            {
                if (match.Value.StartsWith(commentStartPattern, StringComparison.Ordinal))
                {
                    value = value.Replace(match.Value, string.Empty);
                }
            }

            return value;
        }

        private string GetTextBetweenTags(ref int start, string tag1, string tag2)
        {
            start = RtfText.IndexOf(tag1, start, StringComparison.Ordinal) + tag1.Length;
            // The search for tag2 begins at start. If tag2 is absent, end is -1 and
            // Substring throws.
            int end = RtfText.IndexOf(tag2, start, StringComparison.Ordinal);

            string value = RtfText.Substring(start, end - start);
            start = end;

            return RemoveComments(value);
        }

        private bool IsPlainText
        {
            get
            {
                if (string.IsNullOrEmpty(RtfText))
                {
                    return true;
                }

                return !DocumentStateHelper.IsRtf(RtfText);
            }
        }
    }
}
