using System.Linq;
using System;
using System.Globalization;
using System.Runtime.Versioning;
using System.Text;
using CompareOptions = System.Globalization.CompareOptions;
using Windows.Data.Text;
using CompareInfo = System.Globalization.CompareInfo;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Checks text, including right-to-left text, for a given list of terms using Unicode word breaking
/// and the searched content's culture rules.
/// </summary>
internal sealed class ReferenceTextMatcher
{
    // Enough text for context around a match, without the full paragraph or block.
    internal const int SnippetLength = 60;

    // Prefix matching would match almost any text for very short terms.
    internal const int MinPrefixLength = 4;

    private const string Ellipsis = "…";

    private readonly CompareInfo compareInfo;
    private readonly WordsSegmenter segmenter;
    private readonly IReadOnlyList<Term> terms;
    private readonly bool wholeWord;

    public ReferenceTextMatcher(IEnumerable<string> terms, bool wholeWord, CultureInfo? contentCulture,
        IEnumerable<string>? relatedTerms = null)
    {
        // WordsSegmenter comes from Windows.Data.Text and needs Windows 10 (build 10240). Check
        // before creating it so callers get a clear PlatformNotSupportedException instead of a
        // Windows Runtime failure.
        if (!IsWordBreakerAvailable)
        {
            throw new PlatformNotSupportedException();
        }

        this.wholeWord = wholeWord;
        // With no content culture, comparison uses invariant rules. Accents, case and width are
        // still ignored through MatchOptions.
        compareInfo = (contentCulture ?? CultureInfo.InvariantCulture).CompareInfo;
        // Segmenter and comparison share the same culture, so the word boundaries match the letter
        // rules used in IsMatch.
        segmenter = new WordsSegmenter(ToLanguageTag(contentCulture));

        // Exact topic words are checked before related words. Terms within each group keep their
        // original order because people usually put the strongest term first.
        var matchingTerms = new List<Term>();
        // Exact terms are added first, so FindMatch reports a place as related only when no exact
        // term matches it.
        matchingTerms.AddRange(ParseTerms(terms, isRelated: false));
        matchingTerms.AddRange(ParseTerms(relatedTerms, isRelated: true));
        this.terms = matchingTerms;
    }

    [SupportedOSPlatformGuard("windows10.0.10240.0")]
    private static bool IsWordBreakerAvailable => OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240, 0);

    public bool HasTerms => terms.Count > 0;

    /// <param name="text">The whole block of text to search, such as a paragraph.</param>
    /// <returns>A match with a snippet centered on the matching term, or <c>null</c>
    /// when no term matches.</returns>
    public ReferenceTextMatch? FindMatch(string text)
    {
        if (string.IsNullOrEmpty(text) || !HasTerms)
        {
            return null;
        }

        IReadOnlyList<(string Text, int Start, int Length)> words = SplitWords(text);

        // All words from a term must match. A partial text match would be too confusing in results.
        foreach (Term term in terms)
        {
            if (TryMatchTerm(words, term.Words, out var start, out var length))
            {
                return new ReferenceTextMatch(CreateSnippet(text, start, length), term.IsRelated);
            }
        }

        return null;
    }

    private IReadOnlyList<(string Text, int Start, int Length)> SplitWords(string text)
    {
        // Repeats the guard so the platform analyzer accepts the segmenter call. The constructor
        // has already thrown on older systems.
        if (!IsWordBreakerAvailable)
        {
            throw new PlatformNotSupportedException();
        }

        var result = new List<(string Text, int Start, int Length)>();
        foreach (WordSegment word in segmenter.GetTokens(text))
        {
            TextSegment tokenSegment = word.SourceTextSegment;
            result.Add((word.Text, (int)tokenSegment.StartPosition, (int)tokenSegment.Length));
        }
        return result;
    }

    private IEnumerable<Term> ParseTerms(IEnumerable<string>? terms, bool isRelated)
    {
        foreach (string term in terms ?? Array.Empty<string>())
        {
            if (string.IsNullOrWhiteSpace(term))
            {
                continue;
            }

            var words = new List<TermWord>();
            // Term text goes through the same segmenter as the searched text, so a term word and a
            // text word split the same way.
            words.AddRange(SplitWords(term.Trim()).Select(word => new TermWord(word.Text,
                // Change the storyline instructions if the constant is changed.
                MatchesPrefix: !wholeWord && new StringInfo(word.Text).LengthInTextElements >= MinPrefixLength)));
            IReadOnlyList<TermWord> parsed = words;
            // A term made only of punctuation or symbols can produce no words. It is dropped
            // instead of matching everything.
            if (parsed.Count > 0)
            {
                yield return new Term(parsed, isRelated);
            }
        }
    }

    private bool TryMatchTerm(IReadOnlyList<(string Text, int Start, int Length)> textWords,
        IReadOnlyList<TermWord> termWords, out int start, out int length)
    {
        start = -1;
        length = 0;
        foreach (TermWord termWord in termWords)
        {
            (string whole, int wordStart, int wordLength) = textWords
                .FirstOrDefault(word => IsMatch(word.Text, termWord));
            if (whole == null)
            {
                start = -1;
                length = 0;
                return false;
            }

            // The snippet is anchored on the earliest matched word. Length covers only that word,
            // not the whole term.
            if (start < 0 || wordStart < start)
            {
                start = wordStart;
                length = wordLength;
            }
        }

        return start >= 0;
    }

    private bool IsMatch(string textWord, TermWord termWord)
    {
        CompareOptions comparison = MatchOptions;

        // Exact and prefix matching both accept linguistically equivalent text, for example
        // ignoring accents, canonical equivalence, kana form, and full/half width forms.
        if (compareInfo.Compare(textWord, termWord.Text, comparison) == 0)
        {
            return true;
        }

        // A text word is accepted when it starts with the term word. For example, the term "horse"
        // accepts the text word "horses", but "horses" never accepts "horse".
        return termWord.MatchesPrefix && compareInfo.IsPrefix(textWord, termWord.Text, comparison);
    }

    private const CompareOptions MatchOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace
                                                | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;

    /// <summary>
    /// "und" is the BCP-47 tag for an undetermined language. It is used when there is no culture,
    /// or for the invariant culture's empty name.
    /// </summary>
    private static string ToLanguageTag(CultureInfo? culture) => string.IsNullOrEmpty(culture?.Name)
            ? "und" // Unknown language
            : culture.Name;

    internal static string CreateSnippet(string text, int matchStart, int matchLength)
    {
        string result = CollapseWhitespace(text, matchStart, matchLength, out int adjustedStart,
            out int adjustedLength);

        if (result.Length <= SnippetLength)
        {
            return result;
        }

        // Centers the match. For example, a match of length 10 at 100 in 200 chars gives
        // beforeMatch 25 and a window of 75..135.
        int beforeMatch = Math.Max(0, (SnippetLength - adjustedLength) / 2);
        int start = Math.Max(0, adjustedStart - beforeMatch);
        // A match longer than SnippetLength extends end past the window, so the whole match word
        // is kept.
        int end = Math.Min(result.Length, Math.Max(adjustedStart + adjustedLength, start + SnippetLength));
        // Near the end, the window is shifted back to stay 60 long. For example, a match at 180
        // with length 10 in 200 chars gives end 200 and start 140.
        start = Math.Max(0, Math.Min(start, end - SnippetLength));
        // Trim can remove the space at a window edge, so the snippet may be shorter than 60 before
        // ellipses are added.
        var snippet = result[start..end].Trim();

        if (start > 0)
        {
            snippet = Ellipsis + snippet;
        }

        if (end < result.Length)
        {
            snippet += Ellipsis;
        }
        return snippet;
    }

    private static string CollapseWhitespace(string text, int matchStart, int matchLength, out int start,
        out int length)
    {
        var result = new StringBuilder(text.Length);
        // Map original text positions to collapsed text positions. Newlines, tabs, and repeated
        // whitespace collapse to a single space.
        start = -1;
        int end = -1;
        // Starting as true drops leading whitespace, so position 0 of the collapsed text is the
        // first visible character.
        bool previousWhitespace = true; // Trims the beginning of a string.

        for (var index = 0; index < text.Length; index++)
        {
            // Positions are recorded before the character at index is appended, so they map to
            // offsets in the collapsed text.
            if (index == matchStart)
            {
                start = result.Length;
            }

            if (index == matchStart + matchLength)
            {
                end = result.Length;
            }

            char character = text[index];
            if (char.IsWhiteSpace(character))
            {
                if (!previousWhitespace)
                {
                    previousWhitespace = true;
                    result.Append(' ');
                }
            }
            else
            {
                previousWhitespace = false;
                result.Append(character);
            }
        }

        // A match that runs to the end of the text never reaches the end check inside the loop.
        if (end < 0)
        {
            end = result.Length;
        }

        // Trailing whitespace is trimmed, so the match positions are clamped to the trimmed text.
        string collapsed = result.ToString().TrimEnd();
        // Start stays -1 when matchStart is outside the text. The clamp turns it into 0, and the
        // clamp also keeps offsets inside the trimmed text.
        start = Math.Max(0, Math.Min(start, collapsed.Length));
        length = Math.Max(0, Math.Min(end, collapsed.Length) - start);
        return collapsed;
    }

    private sealed record Term(IReadOnlyList<TermWord> Words, bool IsRelated);

    private sealed record TermWord(string Text, bool MatchesPrefix);
}
