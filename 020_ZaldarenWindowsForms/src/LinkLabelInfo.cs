/*
 * Turns a string with bracketed tokens into plain text plus link ranges, then applies both to a
 * WinForms LinkLabel. The constructor parses only when skipLinkProcessing is false and the token
 * regex matches; otherwise the string is kept verbatim as Text. ProcessLink fills the private
 * Links list with offsets into the rebuilt Text, and InitializeLink copies Text and those ranges
 * onto the label.
 */
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;

namespace Zaldaren.Windows.Forms
{
    public sealed class LinkLabelInfo
    {
        public LinkLabelInfo(string s, bool explicitLinksOnly = false, bool skipLinkProcessing = false)
        {
            this.ExplicitLinksOnly = explicitLinksOnly;
            this.Links = new System.Collections.Generic.List<LinkInfo>();

            // Newlines are normalized only on the parsing path, so each line break counts as one
            // character in the stored link offsets.
            if (!skipLinkProcessing && HasLinks(s))
            {
                this.ProcessLink(NormalizeNewlines(s));
            }
            else
            {
                this.Text = s;
            }
        }

        private bool ExplicitLinksOnly { get; set; }
        public string Text { get; set; }
        private System.Collections.Generic.List<LinkInfo> Links { get; set; }

        public void InitializeLink(LinkLabel link)
        {
            link.Text = this.Text;
            link.Links.Clear();
            // With no parsed links in explicit mode, a single zero-length disabled link drawn in
            // the fore colour, never underlined, leaves nothing on the label clickable.
            if (this.Links.Count == 0 && this.ExplicitLinksOnly)
            {
                link.DisabledLinkColor = link.ForeColor;
                link.Links.Add(0, 0, "");
                link.Links[0].Enabled = false;
                link.LinkBehavior = LinkBehavior.NeverUnderline;
            }
            else
            {
                foreach (LinkInfo li in Links)
                    link.Links.Add(li.Start, li.Length, li.URL);
            }
        }

        private static string NormalizeNewlines(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            return s.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        private void ProcessLink(string s)
        {
            this.Links.Clear();
            this.Text = string.Empty;

            StringBuilder textBuilder = new StringBuilder();
            int plainCopyStartIndex = 0;

            // Each match is an opening bracket, one or more characters other than a closing
            // bracket, then a closing bracket, so "[]" stays literal text.
            foreach (Match match in LinkTokenRegex.Matches(s))
            {
                textBuilder.Append(s, plainCopyStartIndex, match.Index - plainCopyStartIndex);

                string token = match.Value.Substring(1, match.Value.Length - 2);
                // Only the first '|' splits, so the label may contain '|' but the URL cannot.
                int splitIndex = token.IndexOf('|');

                if (splitIndex < 0)
                {
                    // A token without '|' keeps its inner text and drops the brackets.
                    textBuilder.Append(token);
                    plainCopyStartIndex = match.Index + match.Length;
                    continue;
                }

                string url = token.Substring(0, splitIndex);
                string label = token.Substring(splitIndex + 1);

                // For "x [u|ab] y" the builder holds "x " here, giving Start 2 and Length 2 in
                // Text "x ab y".
                this.Links.Add(new LinkInfo
                {
                    Start = textBuilder.Length,
                    Length = label.Length,
                    URL = url
                });

                textBuilder.Append(label);
                plainCopyStartIndex = match.Index + match.Length;
            }

            // Copies whatever follows the last token.
            textBuilder.Append(s, plainCopyStartIndex, s.Length - plainCopyStartIndex);
            this.Text = textBuilder.ToString();
        }

        private static bool HasLinks(string s)
        {
            return LinkTokenRegex.IsMatch(s);
        }

        private static readonly Regex LinkTokenRegex = new Regex(@"\[[^\]]+\]", RegexOptions.Compiled);

        private sealed class LinkInfo
        {
            public int Start { get; set; }
            public int Length { get; set; }
            public string URL { get; set; }
        }
    }
}
