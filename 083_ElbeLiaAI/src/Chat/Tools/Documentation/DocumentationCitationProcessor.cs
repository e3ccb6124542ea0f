/*
 * Cleans citation URLs and streamed markdown by removing utm_source=openai query parameters. For
 * the support host accepted by IsZaldarenSupportHost, it also removes a leading locale path
 * segment. SanitizeFull handles complete text and also strips a parameter at the very end of the
 * string. The builder-based append methods handle streamed text: they re-sanitize up to the last
 * 256 characters already in the StringBuilder together with each new chunk, so a parameter split
 * across chunks is still caught. NormalizeCitationUrl trims trailing punctuation, sanitizes fully
 * and strips the locale for a single URL. The class keeps no state beyond its static compiled
 * regexes.
 */
using System.Text;
using System.Text.RegularExpressions;
using System;

namespace ElbeLia.AI.Chat.Tools.Documentation
{
    /// <summary>
    /// Normalizes documentation URLs in tool output (OpenAI UTM parameters and locale segments in citation links).
    /// </summary>
    internal static class DocumentationCitationProcessor
    {
        /// <summary>
        /// Matches two lowercase letters, optionally followed by a hyphen and 2–8 letters, so "ko",
        /// "en-us" and "zh-Hans" match while "EN" and "docs" do not.
        /// </summary>
        private static readonly Regex LocalePathSegmentRegex = new("^[a-z]{2}(-[a-zA-Z]{2,8})?$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Each form has three variants, all ignoring case: followed by another parameter (the
        /// separator is put back), terminal in full text (before ')' or at string end), and
        /// terminal while streaming (only before ')').
        /// </summary>
        private static readonly Regex OpenAiUtmQuestionWithFollowingParam = new(
            @"\?utm_source=openai&",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex OpenAiUtmQuestionTerminalFull = new(
            @"\?utm_source=openai(?=\)|$)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// The end-of-string case is left out here because the buffer end may be followed by more
        /// of the query in the next chunk, e.g. "?utm_source=openai" and then "&amp;page=2".
        /// </summary>
        private static readonly Regex OpenAiUtmQuestionTerminalStreaming = new(
            @"\?utm_source=openai(?=\))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex OpenAiUtmAmpersandWithFollowingParam = new(
            @"&utm_source=openai&",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex OpenAiUtmAmpersandTerminalFull = new(
            @"&utm_source=openai(?=\)|$)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex OpenAiUtmAmpersandTerminalStreaming = new(
            @"&utm_source=openai(?=\))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Length of the already-appended tail that is re-sanitized with every chunk; a split
        /// parameter is caught as long as its start lies within this tail.
        /// </summary>
        private const int StreamingSanitizeOverlapChars = 256;

        public static string SanitizeFull(string markdown) => SanitizeUtm(markdown, terminalAllowsEndOfString: true);

        public static string SanitizeStreamingBuffer(string markdown) => SanitizeUtm(markdown, terminalAllowsEndOfString: false);

        /// <summary>
        /// Appends streamed markdown and strips streaming-safe OpenAI UTM forms, tolerating forms split across chunk boundaries.
        /// </summary>
        public static void AppendStreamingUtmSanitized(StringBuilder messageBuilder, string chunk)
        {
            if (messageBuilder == null)
            {
                throw new ArgumentNullException(nameof(messageBuilder));
            }

            if (string.IsNullOrEmpty(chunk))
            {
                return;
            }

            // Example: with 1000 characters in the builder, overlap is 256 and reparseStart is
            // 744; with 100 characters, the whole builder (start 0) is re-parsed.
            var existingLength = messageBuilder.Length;
            var overlapLength = existingLength < StreamingSanitizeOverlapChars ? existingLength : StreamingSanitizeOverlapChars;
            var reparseStart = existingLength - overlapLength;
            var window = overlapLength == 0
                ? chunk
                : messageBuilder.ToString(reparseStart, overlapLength) + chunk;
            var sanitizedWindow = SanitizeStreamingBuffer(window);
            // Truncating to reparseStart before appending replaces the old tail with its sanitized
            // form, so text already in the builder can shrink: "...?utm_source=openai" followed by
            // the chunk ")" becomes "...)".
            messageBuilder.Length = reparseStart;
            messageBuilder.Append(sanitizedWindow);
        }

        /// <summary>
        /// Appends sanitized markdown to the message builder and returns the suffix that was added.
        /// </summary>
        public static string AppendStreamingUtmSanitizedDelta(StringBuilder messageBuilder, string processed)
        {
            if (string.IsNullOrEmpty(processed))
            {
                return string.Empty;
            }

            var existingLength = messageBuilder.Length;
            // tailStart equals the reparseStart that AppendStreamingUtmSanitized will compute, so
            // previousTail is exactly the region that may be rewritten.
            var tailStart = existingLength < StreamingSanitizeOverlapChars ? 0 : existingLength - StreamingSanitizeOverlapChars;
            var previousTail = messageBuilder.ToString(tailStart, existingLength - tailStart);
            AppendStreamingUtmSanitized(messageBuilder, processed);
            // Returns the text after the point where the builder first differs from its previous
            // content; when sanitizing shortened the overlap, that point moves left accordingly.
            var deltaStart = tailStart;
            while (deltaStart < existingLength && deltaStart < messageBuilder.Length
                   && messageBuilder[deltaStart] == previousTail[deltaStart - tailStart])
            {
                deltaStart++;
            }

            // Example: the builder ends "a?utm_source=openai" and processed is ")"; afterwards the
            // builder ends "a)", deltaStart stops at the former '?' position, and ")" is returned
            // starting there rather than at the old end.
            return messageBuilder.Length <= deltaStart
                ? string.Empty
                : messageBuilder.ToString(deltaStart, messageBuilder.Length - deltaStart);
        }

        /// <summary>
        /// Normalizes a single documentation URL for storage and display (no markdown wrapping).
        /// </summary>
        public static string NormalizeCitationUrl(string url)
        {
            // Null or whitespace-only input yields an empty string.
            if (string.IsNullOrWhiteSpace(url))
            {
                return url?.Trim() ?? string.Empty;
            }

            // Trims, sanitizes, then trims again, so "?utm_source=openai" followed by punctuation
            // is removed and any punctuation left behind is then trimmed.
            var trimmed = TrimTrailingUrlJunk(SanitizeFull(TrimTrailingUrlJunk(url.Trim())));
            // Example: a URL ending "?utm_source=openai." first loses the '.', then the parameter;
            // the locale segment is removed last, and only on the support host.
            return StripZaldarenSupportLocaleFromUrl(trimmed);
        }

        /// <summary>
        /// Removes model punctuation that is often attached to citation URLs after author sanitization.
        /// </summary>
        public static string TrimTrailingUrlJunk(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return url?.Trim() ?? string.Empty;
            }

            // Strips a whole run of the characters listed in IsTrailingUrlJunk, including '/' and
            // '?', so ".../docs/)." becomes ".../docs"; input made only of such characters becomes
            // empty.
            var trimmed = url.TrimEnd();
            while (trimmed.Length > 0 && IsTrailingUrlJunk(trimmed[^1]))
            {
                trimmed = trimmed[..^1];
            }

            return trimmed;
        }

        /// <summary>
        /// Removes a locale path segment (for example <c>/ko/</c>) from Zaldaren Support URLs.
        /// </summary>
        public static string StripZaldarenSupportLocaleFromUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return url ?? string.Empty;
            }

            // URLs that are not absolute, or that point to another host, are returned unchanged.
            if (!TryParseZaldarenSupportPath(url, out var uri, out var segments))
            {
                return url;
            }

            if (segments.Length == 0 || !LooksLikeLocalePathSegment(segments[0]))
            {
                return url;
            }

            // Only the first segment is tested: "/ko/articles/1" becomes "/articles/1" and "/ko"
            // becomes "/". Because empty segments were dropped, "/ko/a/" comes back as "/a"
            // without its trailing slash.
            var strippedPath = segments.Length > 1
                ? "/" + string.Join("/", segments, 1, segments.Length - 1)
                : "/";
            // UriBuilder keeps scheme, host, port, query and fragment; AbsoluteUri returns the
            // escaped form, which may differ in escaping from the input.
            return new UriBuilder(uri!) { Path = strippedPath }.Uri.AbsoluteUri;
        }

        private static string SanitizeUtm(string markdown, bool terminalAllowsEndOfString)
        {
            if (string.IsNullOrEmpty(markdown))
            {
                return markdown ?? string.Empty;
            }

            var terminalQuestion = terminalAllowsEndOfString ? OpenAiUtmQuestionTerminalFull : OpenAiUtmQuestionTerminalStreaming;
            var terminalAmpersand = terminalAllowsEndOfString ? OpenAiUtmAmpersandTerminalFull : OpenAiUtmAmpersandTerminalStreaming;

            var result = markdown;
            // The question-mark pass runs first: "?utm_source=openai&utm_source=openai)" becomes
            // "?utm_source=openai)" and then ")". The ampersand pass handles parameters that come
            // after the first one.
            result = RemoveOpenAiUtmForms(result, OpenAiUtmQuestionWithFollowingParam, "?", terminalQuestion);
            result = RemoveOpenAiUtmForms(result, OpenAiUtmAmpersandWithFollowingParam, "&", terminalAmpersand);
            return result;
        }

        private static string RemoveOpenAiUtmForms(
            string markdown,
            Regex withFollowingParam,
            string replacementBetweenParams,
            Regex terminalPattern)
        {
            var result = markdown;
            string previous;
            // Repeats because matches cannot overlap: in "&utm_source=openai&utm_source=openai&x"
            // the first match consumes the shared '&', leaving "&utm_source=openai&x" for the next
            // round, which ends as "&x".
            do
            {
                previous = result;
                result = withFollowingParam.Replace(result, replacementBetweenParams);
            }
            while (result != previous);

            // Terminal forms are removed once, after the loop, with nothing put in their place.
            return terminalPattern.Replace(result, string.Empty);
        }

        private static bool TryParseZaldarenSupportPath(string url, out Uri? uri, out string[] segments)
        {
            uri = null;
            segments = Array.Empty<string>();

            if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }

            if (!IsZaldarenSupportHost(uri.Host))
            {
                return false;
            }

            // RemoveEmptyEntries drops the empty parts produced by leading, trailing or doubled
            // slashes.
            segments = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return true;
        }

        private static bool IsZaldarenSupportHost(string host)
        {
            // Accepts the exact host or any subdomain of it, ignoring case.
            return host.Equals("helpdesk.example", StringComparison.OrdinalIgnoreCase)
                   || host.EndsWith(".helpdesk.example", StringComparison.OrdinalIgnoreCase);
        }

        private static bool LooksLikeLocalePathSegment(string segment)
        {
            return !string.IsNullOrEmpty(segment) && LocalePathSegmentRegex.IsMatch(segment);
        }

        private static bool IsTrailingUrlJunk(char c)
        {
            return c is '.' or ',' or ';' or ':' or ')' or ']' or '!' or '?' or '/';
        }
    }
}
