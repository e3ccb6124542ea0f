/*
 * Rewrites Markdown links in a streamed answer one character at a time. Plain text passes straight
 * through. From a '[' onward, characters are held until they form a complete link to an http(s)
 * URL or clearly cannot. A complete link's URL is normalized through
 * DocumentationCitationProcessor.NormalizeCitationUrl and is emitted only the first time it
 * appears; repeats are dropped together with their labels. One instance serves one answer: feed
 * chunks in order through ProcessChunk, then call Flush once.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

/// <summary>
/// Post-processes streamed documentation answers: removes OpenAI UTM parameters and trailing punctuation
/// from cited URLs and drops repeated citations.
/// </summary>
internal sealed class DocumentationCitationStreamProcessor
{
    /// <summary>
    /// Matches a link wrapped in parentheses, "([label](url))", which is re-emitted with its
    /// wrapping.
    /// </summary>
    private static readonly Regex WrappedMarkdownLinkRegex =
        new(@"^\(\[([^\]]*)\]\((https?://[^)\s""<>]+)\)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    private static readonly Regex PendingMarkdownLinkRegex =
        new(@"^\[([^\]]*)\]\((https?://[^)\s""<>]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Caps held text so an unmatched '[' cannot hold back the rest of the answer.
    /// </summary>
    private const int MaxPendingLinkChars = 4096;
    private const string LabelCapture = @"([^\]]*)";
    private const string UrlCapture = @"https?://[^)\s""<>]+";

    private readonly StringBuilder output = new();
    private readonly StringBuilder pending = new();
    /// <summary>
    /// Compared case-insensitively; presentedUrls lists the same URLs in first-seen order.
    /// </summary>
    private readonly HashSet<string> seenUrls = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<string> presentedUrls = new();

    private bool pendingLink;

    public IReadOnlyList<string> PresentedUrls => presentedUrls;

    public string ProcessChunk(string chunk)
    {
        if (string.IsNullOrEmpty(chunk))
        {
            return string.Empty;
        }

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
        // Held text from a link that never completed is emitted as plain text.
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
            // A '(' just written in this chunk is taken back so that a wrapped link can match as
            // one unit.
            if (output.Length > 0 && output[^1] == '(')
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
            var text = pending.ToString();
            if (!TryMatchPendingLink(text, out var label, out var url, out var wrapped, out var matchLength))
            {
                // "(" followed by a complete link and then something other than ")" is not a
                // wrapped link; emit the "(" as text and match the link on its own.
                if (text.Length > 1 && text[0] == '('
                    && TryMatchPendingLink(text[1..], out _, out _, out _, out var innerLength)
                    && text.Length > innerLength + 1)
                {
                    // Example: held "([Doc](url) " fails both patterns, but "[Doc](url)" matches
                    // from index 1. The '(' is written, and the next pass matches the link alone.
                    output.Append('(');
                    pending.Remove(0, 1);
                    continue;
                }

                return;
            }

            var normalizedUrl = DocumentationCitationProcessor.NormalizeCitationUrl(url);

            // An empty or already-seen URL produces no output, but its text is still consumed
            // below.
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

            // Characters after the match are fed back through ProcessCharacter, since they may be
            // plain text or the start of another link.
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

        var match = WrappedMarkdownLinkRegex.Match(pendingText);
        if (match.Success)
        {
            wrapped = true;
        }
        else
        {
            match = PendingMarkdownLinkRegex.Match(pendingText);
        }

        if (!match.Success)
        {
            return false;
        }

        label = match.Groups[1].Value;
        url = match.Groups[2].Value;
        matchLength = match.Length;
        return true;
    }

    private static string FormatMarkdownLink(string label, string url, bool wrapped) =>
        wrapped ? $"([{label}]({url}))" : $"[{label}]({url})";

    private bool ShouldFlushPendingAsLiteral()
    {
        var text = pending.ToString();
        // Only the first ']' counts. Until it arrives, or while it is the last character, the
        // decision waits.
        var labelEnd = text.IndexOf(']');
        if (labelEnd < 0 || labelEnd == text.Length - 1)
        {
            return false;
        }

        if (text[labelEnd + 1] != '(')
        {
            return true;
        }

        // A target that is not, and cannot become, an http(s) URL (a relative link, an anchor, an
        // address with a space) is not a citation either.
        var targetStart = labelEnd + 2;
        var closeParen = text.IndexOf(')', targetStart);
        var target = closeParen < 0
            ? text.Substring(targetStart)
            : text.Substring(targetStart, closeParen - targetStart);
        var isUrl = Regex.IsMatch(target, "^" + UrlCapture + "$");
        if (closeParen >= 0)
        {
            return !isUrl;
        }

        // While the target is still open, keep waiting if it could still become a URL: "htt"
        // waits, but "docs/" is flushed.
        return !isUrl
            && !"http://".StartsWith(target, StringComparison.Ordinal)
            && !"https://".StartsWith(target, StringComparison.Ordinal);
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
