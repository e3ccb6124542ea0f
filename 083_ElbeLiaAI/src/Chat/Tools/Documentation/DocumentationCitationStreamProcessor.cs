/*
 * Passes streamed assistant text through character by character, holding back any text from a '['
 * onward until it is known whether it forms a [label](http…) link. Each completed link has its URL
 * normalised by DocumentationCitationProcessor.NormalizeCitationUrl. The first occurrence of each
 * URL, compared ignoring case, is emitted and recorded in PresentedUrls; later duplicates are
 * dropped along with their label. Held-back text that cannot become a link, or that grows past
 * 4096 characters, is emitted unchanged. One instance keeps its state across ProcessChunk calls,
 * so a link split between chunks is still recognised, and Flush releases any text still held at
 * the end.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Documentation
{
    /// <summary>
    /// Streams assistant documentation answers and formats <c>[Label](URL)</c> citations as markdown links.
    /// </summary>
    internal sealed class DocumentationCitationStreamProcessor
    {
        private static readonly Regex WrappedMarkdownLinkRegex = new(
            @"^\(\[([^\]]*)\]\((https?://[^)\s""<>]+)\)\)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex PendingMarkdownLinkRegex = new(
            @"^\[([^\]]*)\]\((https?://[^)\s""<>]+)\)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private readonly StringBuilder output = new StringBuilder();
        private readonly StringBuilder pending = new StringBuilder();
        /// <summary>
        /// URLs already emitted, compared ignoring case; presentedUrls keeps the same URLs in
        /// first-seen order.
        /// </summary>
        private readonly HashSet<string> seenUrls = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> presentedUrls = new List<string>();

        private bool pendingLink;
        private const int MaxPendingLinkChars = 4096;
        private const string LabelCapture = @"([^\]]*)";
        private const string UrlCapture = @"https?://[^)\s""<>]+";

        public IReadOnlyList<string> PresentedUrls => presentedUrls;

        public string ProcessChunk(string chunk)
        {
            if (string.IsNullOrEmpty(chunk))
            {
                return string.Empty;
            }

            // output is only a per-call buffer; held link text lives in pending and survives
            // between calls.
            output.Clear();
            foreach (var c in chunk)
            {
                ProcessCharacter(c);
            }

            var result = output.ToString();
            output.Clear();
            return result;
        }

        public string Flush()
        {
            output.Clear();
            // Unfinished link text left at the end of the stream is released unchanged.
            if (pendingLink && pending.Length > 0)
            {
                FlushPendingAsLiteral();
            }

            var result = output.ToString();
            output.Clear();
            return result;
        }

        private void ProcessCharacter(char c)
        {
            if (pendingLink)
            {
                pending.Append(c);
                if (pending.Length > MaxPendingLinkChars || ShouldFlushPendingAsLiteral())
                {
                    FlushPendingAsLiteral();
                    return;
                }

                ProcessCompleteLinksInPending();
                return;
            }

            if (c == '[')
            {
                pendingLink = true;
                pending.Clear();
                // A '(' directly before '[' is pulled back so a wrapped link can be matched. Only
                // a '(' emitted earlier in this same call can be pulled back, since output is
                // cleared at the start of each call.
                if (output.Length > 0 && output[output.Length - 1] == '(')
                {
                    output.Length--;
                    pending.Append('(');
                }

                pending.Append('[');
                return;
            }

            output.Append(c);
        }

        private void ProcessCompleteLinksInPending()
        {
            while (pending.Length > 0)
            {
                if (!TryMatchPendingLink(pending.ToString(), out var label, out var url, out var wrapped, out var matchLength))
                {
                    if (!IsUnwrappedLinkAfterParenthesis())
                    {
                        return;
                    }

                    output.Append('(');
                    pending.Remove(0, 1);
                    continue;
                }

                var normalizedUrl = DocumentationCitationProcessor.NormalizeCitationUrl(url);
                // A URL that normalises to blank, or that was already seen, produces no output at
                // all, label included.
                if (!string.IsNullOrWhiteSpace(normalizedUrl) && seenUrls.Add(normalizedUrl))
                {
                    presentedUrls.Add(normalizedUrl);
                    output.Append(FormatMarkdownLink(label, normalizedUrl, wrapped));
                }

                pending.Remove(0, matchLength);
                if (pending.Length == 0)
                {
                    pendingLink = false;
                    return;
                }

                // Characters after the link are replayed through ProcessCharacter, which may start
                // a new pending link and match it recursively.
                pendingLink = false;
                var remainder = pending.ToString();
                pending.Clear();
                foreach (var c in remainder)
                {
                    ProcessCharacter(c);
                }
            }
        }

        private static bool TryMatchPendingLink(
            string pendingText,
            out string label,
            out string url,
            out bool wrapped,
            out int matchLength)
        {
            label = string.Empty;
            url = string.Empty;
            wrapped = false;
            matchLength = 0;

            var wrappedMatch = WrappedMarkdownLinkRegex.Match(pendingText);
            if (wrappedMatch.Success)
            {
                wrapped = true;
            }
            else
            {
                wrappedMatch = PendingMarkdownLinkRegex.Match(pendingText);
            }

            if (!wrappedMatch.Success)
            {
                return false;
            }

            label = wrappedMatch.Groups[1].Value;
            url = wrappedMatch.Groups[2].Value;
            matchLength = wrappedMatch.Length;
            return true;
        }

        private static string FormatMarkdownLink(string label, string url, bool wrapped)
        {
            return wrapped
                ? $"([{label}]({url}))"
                : $"[{label}]({url})";
        }

        private bool ShouldFlushPendingAsLiteral()
        {
            var text = pending.ToString();
            var closeBracket = text.IndexOf(']');
            // With no ']' yet, or ']' as the last character, the outcome is still open, so the
            // text keeps waiting.
            if (closeBracket < 0 || closeBracket == text.Length - 1)
            {
                return false;
            }

            if (text[closeBracket + 1] != '(')
            {
                return true;
            }

            var targetStart = closeBracket + 2;
            var closeParen = text.IndexOf(')', targetStart);
            var target = closeParen < 0
                ? text.Substring(targetStart)
                : text.Substring(targetStart, closeParen - targetStart);
            var isUrl = Regex.IsMatch(target, "^" + UrlCapture + "$");
            if (closeParen >= 0)
            {
                return !isUrl;
            }

            return !isUrl
                && !"http://".StartsWith(target, StringComparison.Ordinal)
                && !"https://".StartsWith(target, StringComparison.Ordinal);
        }

        private bool IsUnwrappedLinkAfterParenthesis()
        {
            if (pending.Length < 2 || pending[0] != '(')
            {
                return false;
            }

            var match = PendingMarkdownLinkRegex.Match(pending.ToString(1, pending.Length - 1));
            // The character after the inner link must exist and must not be ')'; otherwise it may
            // still close a wrapped link.
            return match.Success && pending.Length > match.Length + 1 && pending[match.Length + 1] != ')';
        }

        private void FlushPendingAsLiteral()
        {
            if (pending.Length > 0)
            {
                output.Append(pending);
                pending.Clear();
            }

            pendingLink = false;
        }
    }
}
