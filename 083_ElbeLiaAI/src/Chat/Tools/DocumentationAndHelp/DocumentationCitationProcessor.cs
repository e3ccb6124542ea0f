/*
 * Removes the `utm_source=openai` query parameter from Markdown and URLs, trims trailing
 * punctuation from URLs, and drops a leading locale segment from paths on the support host and its
 * subdomains. SanitizeFull treats the end of the text as a possible URL end. The streaming
 * variants remove a final parameter only once a closing ')' follows, since more query text may
 * still arrive. The append helpers keep a StringBuilder of sanitized text and re-sanitize its last
 * 256 characters together with each new chunk, so a parameter split across chunks is still caught.
 * NormalizeCitationUrl chains trimming, full sanitizing and locale stripping for a single URL.
 */
using System.Text;
using System.Text.RegularExpressions;
using System;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

internal static class DocumentationCitationProcessor
{
    /// <summary>
    /// The patterns span at most 19 characters, so a match split across two chunks always lies
    /// wholly inside this window.
    /// </summary>
    private const int StreamingSanitizeOverlapChars = 256;
    /// <summary>
    /// Matches a two-letter lowercase code with an optional hyphenated suffix of 2 to 8 letters,
    /// such as "en" or "en-us".
    /// </summary>
    private static readonly Regex LocalePathSegmentRegex = new(@"^[a-z]{2}(-[a-zA-Z]{2,8})?$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    private static readonly Regex OpenAiUtmQuestionWithFollowingParam = new(
        @"\?utm_source=openai&",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    private static readonly Regex OpenAiUtmQuestionTerminalFull = new(
        @"\?utm_source=openai(?=\)|$)",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// Needs the ')' of a Markdown link. At the buffer end, the next chunk may bring "&amp;page=2",
    /// and removing "?utm_source=openai" early would leave that text without its '?'.
    /// </summary>
    private static readonly Regex OpenAiUtmQuestionTerminalStreaming = new(
        @"\?utm_source=openai(?=\))",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    private static readonly Regex OpenAiUtmAmpersandWithFollowingParam = new(
        @"&utm_source=openai&",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    private static readonly Regex OpenAiUtmAmpersandTerminalFull = new(
        @"&utm_source=openai(?=\)|$)",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    private static readonly Regex OpenAiUtmAmpersandTerminalStreaming = new(
        @"&utm_source=openai(?=\))",
        RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    public static string SanitizeFull(string markdown) => SanitizeUtm(markdown, terminalAllowsEndOfString: true);

    public static string SanitizeStreamingBuffer(string markdown) =>
        SanitizeUtm(markdown, terminalAllowsEndOfString: false);

    /// <summary>
    /// Appends <paramref name="chunk"/> to the live message and sanitizes only the recent tail, avoiding
    /// O(n²) work for very long streams.
    /// </summary>
    public static void AppendStreamingUtmSanitized(StringBuilder messageBuilder, string chunk)
    {
        if (messageBuilder is null)
        {
            throw new ArgumentNullException(nameof(messageBuilder));
        }

        if (string.IsNullOrEmpty(chunk))
        {
            return;
        }

        var priorLength = messageBuilder.Length;
        // Example: with 1,000 characters built, windowStart is 744, and the last 256 characters
        // plus the chunk are sanitized together. With fewer than 256 characters, the whole builder
        // is redone.
        var overlapLength = priorLength < StreamingSanitizeOverlapChars
            ? priorLength
            : StreamingSanitizeOverlapChars;
        var windowStart = priorLength - overlapLength;
        var combined = (overlapLength == 0 ? string.Empty : messageBuilder.ToString(windowStart, overlapLength)) + chunk;
        var sanitized = SanitizeStreamingBuffer(combined);

        // Truncating and appending replaces the old tail in place; text before the window is never
        // touched again.
        messageBuilder.Length = windowStart;
        messageBuilder.Append(sanitized);
    }

    /// <summary>
    /// Same as <see cref="AppendStreamingUtmSanitized"/> but returns only newly materialized text (for UI deltas).
    /// </summary>
    public static string AppendStreamingUtmSanitizedDelta(StringBuilder messageBuilder, string processed)
    {
        if (string.IsNullOrEmpty(processed))
        {
            return string.Empty;
        }

        var priorLength = messageBuilder.Length;
        var priorWindowStart = Math.Max(0, priorLength - StreamingSanitizeOverlapChars);
        // Must be captured before the append, which rewrites this same window.
        var priorTail = messageBuilder.ToString(priorWindowStart, priorLength - priorWindowStart);
        AppendStreamingUtmSanitized(messageBuilder, processed);

        // Sanitizing can remove text from the overlap window, so the delta starts where the
        // rebuilt text first differs from what was there before, or at the prior length.
        var deltaStart = priorWindowStart;
        // Example: the builder ends in "a?utm_source=openai" and the chunk is ")". The tail
        // becomes "a)", the loop stops at the old '?', and the delta is ")".
        while (deltaStart < priorLength && deltaStart < messageBuilder.Length
            && messageBuilder[deltaStart] == priorTail[deltaStart - priorWindowStart])
        {
            deltaStart++;
        }

        if (messageBuilder.Length <= deltaStart)
        {
            return string.Empty;
        }

        // Text removed inside the overlap window cannot be retracted through the delta.
        return messageBuilder.ToString(deltaStart, messageBuilder.Length - deltaStart);
    }

    public static string NormalizeCitationUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return url?.Trim() ?? string.Empty;
        }

        // Trailing punctuation is trimmed before and after UTM removal, so "?utm_source=openai"
        // followed by "." or ")" is removed and any leftover punctuation is then stripped.
        var normalized = TrimTrailingUrlJunk(SanitizeFull(TrimTrailingUrlJunk(url.Trim())));
        // Example: a support path "/en-us/articles/1." first loses the '.', then the "en-us"
        // segment, leaving "/articles/1".
        return StripZaldarenSupportLocaleFromUrl(normalized);
    }

    public static string TrimTrailingUrlJunk(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return url?.Trim() ?? string.Empty;
        }

        var value = url.TrimEnd();
        // Removes one character per pass, so runs such as "/)." all go, including a trailing
        // slash.
        while (value.Length > 0 && IsTrailingUrlJunk(value[^1]))
        {
            value = value[..^1];
        }

        return value;
    }

    public static string StripZaldarenSupportLocaleFromUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return url ?? string.Empty;
        }

        // Only absolute URLs on the support host or its subdomains are rewritten; all others
        // return unchanged.
        if (!TryParseZaldarenSupportPath(url, out var uri, out var segments))
        {
            return url;
        }

        if (segments.Length == 0 || !LooksLikeLocalePathSegment(segments[0]))
        {
            return url;
        }

        // If the locale was the only segment, the root path "/" is used.
        var path = segments.Length > 1 ? "/" + string.Join("/", segments, 1, segments.Length - 1) : "/";
        // UriBuilder keeps the scheme, host, port, query and fragment. AbsoluteUri may escape the
        // path differently from the input.
        var builder = new UriBuilder(uri) { Path = path };
        return builder.Uri.AbsoluteUri;
    }

    private static string SanitizeUtm(string markdown, bool terminalAllowsEndOfString)
    {
        if (string.IsNullOrEmpty(markdown))
        {
            return markdown ?? string.Empty;
        }

        var questionTerminal = terminalAllowsEndOfString
            ? OpenAiUtmQuestionTerminalFull
            : OpenAiUtmQuestionTerminalStreaming;
        var ampersandTerminal = terminalAllowsEndOfString
            ? OpenAiUtmAmpersandTerminalFull
            : OpenAiUtmAmpersandTerminalStreaming;

        var sanitized = RemoveOpenAiUtmForms(
            markdown,
            OpenAiUtmQuestionWithFollowingParam,
            "?",
            questionTerminal);

        return RemoveOpenAiUtmForms(
            sanitized,
            OpenAiUtmAmpersandWithFollowingParam,
            "&",
            ampersandTerminal);
    }

    private static string RemoveOpenAiUtmForms(
        string markdown,
        Regex withFollowingParam,
        string replacementBetweenParams,
        Regex terminalPattern)
    {
        var sanitized = markdown;
        string previous;
        // Repeats because a single Replace pass cannot reuse a separator it consumed. In
        // "&utm_source=openai&utm_source=openai&a=1", the second match needs the '&' the first one
        // took. Each changing pass shortens the text, so the loop ends.
        do
        {
            previous = sanitized;
            sanitized = withFollowingParam.Replace(sanitized, replacementBetweenParams);
        }
        while (sanitized != previous);

        return terminalPattern.Replace(sanitized, string.Empty);
    }

    private static bool TryParseZaldarenSupportPath(string url, out Uri uri, out string[] segments)
    {
        uri = null!;
        segments = Array.Empty<string>();

        if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            return false;
        }

        if (!IsZaldarenSupportHost(uri.Host))
        {
            return false;
        }

        segments = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        return true;
    }

    /// <summary>
    /// The leading dot in the suffix stops a host that only ends in the same letters from matching.
    /// </summary>
    private static bool IsZaldarenSupportHost(string host) =>
        host.Equals("zaldarensupport.com", StringComparison.OrdinalIgnoreCase)
        || host.EndsWith(".zaldarensupport.com", StringComparison.OrdinalIgnoreCase);

    private static bool LooksLikeLocalePathSegment(string segment) =>
        !string.IsNullOrEmpty(segment) && LocalePathSegmentRegex.IsMatch(segment);

    private static bool IsTrailingUrlJunk(char c) =>
        c is '.' or ',' or ';' or ':' or '!' or '?' or ')' or ']' or '/';
}
