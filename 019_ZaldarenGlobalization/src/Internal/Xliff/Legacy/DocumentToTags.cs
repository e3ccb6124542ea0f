/*
 * Converts markup into XLIFF x placeholders numbered from 0 in tag order. Setting Document first
 * removes whitespace between adjacent tags. Parse returns empty or non-document input unchanged.
 * Otherwise it emits one placeholder per tag, but the quoted value of a span text attribute stays
 * as plain text between two placeholders.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Zaldaren.Text;

namespace Zaldaren.Globalization.Internal.Xliff.Legacy
{
    /// <summary>
    /// Transforms Document text into Xliff tags.
    /// </summary>
    sealed class DocumentToTags
    {
        private string document = string.Empty;

        public DocumentToTags(string value) => Document = value;

        public string Document
        {
            get => document;
            set => document = FormatDocumentInput(value);
        }

        /// <summary>
        /// Only whitespace between a closing and an opening angle bracket is dropped, so
        /// "&lt;a&gt;\n  &lt;b&gt;" becomes "&lt;a&gt;&lt;b&gt;".
        /// </summary>
        public static string FormatDocumentInput(string rtf) => Regex.Replace(rtf, ">\\s*<", "><");

        public static string Parse(string value) => new DocumentToTags(value).Parse();

        private string FormatCtype(int index, string value) => XliffXNodeStringBuilder.CreateXNode(index, value);

        public string Parse()
        {
            if (IsPlainText)
            {
                return Document;
            }

            int currentId = 0;
            List<string> formattedRtf = [];

            // Only the matched tags are appended, so characters outside any tag do not reach the
            // result.
            for (Match match = Regex.Match(Document, @"<[^>]*>"); match.Success; match = match.NextMatch())
            {
                if (match.Value.Contains("span text=", System.StringComparison.OrdinalIgnoreCase))
                {
                    // For <span text="Hi"/>, placeholder 0 holds <span text=", Hi stays as text,
                    // and placeholder 1 holds "/>. The tag needs at least two quote characters.
                    int spanStart = match.Value.IndexOf('\"') +1;
                    int spanEnd = match.Value.LastIndexOf('\"');

                    formattedRtf.Add(FormatCtype(currentId++, match.Value.Substring(0, spanStart)));

                    string spanText = match.Value.Substring(spanStart, spanEnd - spanStart);
                    formattedRtf.Add(spanText);

                    formattedRtf.Add(FormatCtype(currentId++, match.Value.Substring(spanEnd)));
                }
                else
                {
                    formattedRtf.Add(FormatCtype(currentId++, match.Value));
                }

            }

            return string.Join(string.Empty, formattedRtf);
        }

        private bool IsPlainText
        {
            get
            {
                if (string.IsNullOrEmpty(Document))
                {
                    return true;
                }

                return !DocumentStateHelper.IsDocument(Document);
            }
        }
    }
}
