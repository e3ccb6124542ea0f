/*
 * Detects and strips chains of emoji joined by zero-width joiners (U+200D), whether the characters
 * appear raw or as HTML numeric character references such as "&#x200D;". Input is split into runs:
 * each emoji-related code point, each joiner and each successfully parsed numeric reference
 * becomes its own single-code-point token, and all other text stays in plain runs. Both public
 * methods look for a token triple of emoji, joiner, emoji. ContainsZwjEmojiSequence also rescans
 * the raw string, skipping variation selectors around each joiner. RemoveZwjEmojiSequences copies
 * every run that lies outside a matched chain.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Zaldaren.Text;

public static class EmojiHelper
{
    private const int VariationSelector = 0xFE0F;
    private const int ZeroWidthJoiner = 0x200D;

    /// <summary>
    /// Group 1 captures what follows "&amp;#": either "x" plus hex digits or decimal digits, and
    /// TryParseEntity reads it. Only a lowercase "x" matches.
    /// </summary>
    private static readonly Regex EmojiEntityRegex = new(@"&#(x[0-9A-Fa-f]+|\d+);", RegexOptions.Compiled);

    /// <summary>
    /// One piece of parsed input. IsEntity is true for single-code-point tokens, whether decoded
    /// from a reference or taken raw by ParseRawSegment, and CodePoint is set only on those. Text
    /// keeps the original characters, so copying Text reproduces the input exactly.
    /// </summary>
    private readonly record struct Run(string Text, bool IsEntity, int? CodePoint);

    public static bool ContainsZwjEmojiSequence(this string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        // With no raw joiner and no "&#", neither a raw nor an encoded sequence is possible, so
        // nothing is parsed.
        if (text.IndexOf('\u200D') < 0 && !text.Contains("&#"))
            return false;

        // Runs are built only when at least one reference matches; purely raw text is left to the
        // code-point scan below.
        var runs = EmojiEntityRegex.IsMatch(text)
            ? ParseIntoDecodedRuns(text)
            : null;

        if (runs != null)
        {
            // Stops two short of the end so runs[i + 2] stays in range; with fewer than three runs
            // the body never runs.
            for (int i = 0; i < runs.Count - 2; i++)
            {
                if (IsZwjSequence(runs[i], runs[i + 1], runs[i + 2]))
                    return true;
            }
        }

        // Each joiner counts when the nearest non-selector code points on both sides are
        // emoji-related. A joiner at either end of the string gets -1 from the finder, which
        // IsEmojiRelated rejects. Example: 0x1F469, joiner, 0x1F4BB gives before 0x1F469 and after
        // 0x1F4BB, both in range, so the result is true.
        int index = 0;
        while (index < text.Length)
        {
            int length;
            int codePoint = GetCodePointAt(text, index, out length);

            if (codePoint == ZeroWidthJoiner)
            {
                int before = FindPreviousEmojiBase(text, index);
                int after = FindNextEmojiBase(text, index + length);

                if (IsEmojiRelated(before) && IsEmojiRelated(after))
                    return true;
            }

            // length is at least 1 while index is in range, so the loop always advances.
            index += length;
        }

        return false;
    }

    public static string RemoveZwjEmojiSequences(string input)
    {
        if (string.IsNullOrEmpty(input))
            return input;

        if (input.IndexOf('\u200D') < 0 && !input.Contains("&#"))
            return input;

        var runs = ParseIntoDecodedRuns(input);
        // Stays null until the first chain is found, so input without any chain is returned as the
        // same instance with no copy made.
        StringBuilder? sb = null;

        for (int i = 0; i < runs.Count;) // no i++ here
        {
            // Beginning of a ZWJ emoji sequence?
            int vs = i + 3 < runs.Count && runs[i].IsEntity && runs[i].CodePoint is int fCp && fCp != VariationSelector
                && IsEmojiRelated(fCp) && runs[i + 1].CodePoint == VariationSelector ? 1 : 0;
            // vs is 1 when an emoji token is followed by a variation-selector token and at least
            // three runs follow it. The triple is then tested one run later, and because
            // IsEmojiRelated accepts the selector, the selector serves as the left base. The
            // earlier emoji token is still dropped, because i jumps past end.
            if (i + 2 + vs < runs.Count && IsZwjSequence(runs[i + vs], runs[i + 1 + vs], runs[i + 2 + vs]))
            {
                // First time we encounter any ZWJ sequence: backfill everything before it
                if (sb == null)
                {
                    sb = new StringBuilder(input.Length);
                    for (int j = 0; j < i; j++)
                        sb.Append(runs[j].Text);
                }

                // Find the end of the sequence (base ZWJ base ZWJ base …)
                int end = i + 2 + vs;               // start checking from the first ZWJ
                // After the first match, end is the index of the right-hand base, and each step
                // takes one more joiner and base. Example: runs "a", 0x1F469, joiner, 0x1F4BB,
                // "b": at i = 1 the triple matches, "a" is backfilled, end = 3, 3 + 2 < 5 fails, i
                // becomes 4, and only "b" is appended, giving "ab".
                while (end + 2 < runs.Count &&     // ensure there is [ZWJ, base] after
                        IsZwjSequence(runs[end], runs[end + 1], runs[end + 2]))
                {
                    end += 2;                       // move to the next ZWJ in the chain
                }

                // Jump the loop to the first token AFTER the full sequence
                i = end + 1;
                continue;         // drop all tokens of the sequence
            }

            // Regular text: copy only once we've seen at least one ZWJ
            sb?.Append(runs[i].Text);
            i++;
        }

        return sb?.ToString() ?? input;
    }

    // Utility: check if a codepoint is the main component of an emoji
    public static bool IsEmojiRelated(int codePoint)
    {
        // The ranges are OR-ed, so overlaps such as skin tones inside a wider block have no
        // effect. The variation selector also passes, which lets it stand as a base in
        // IsZwjSequence.
        return
            (codePoint >= 0x1F600 && codePoint <= 0x1F64F) || // Emoticons
            (codePoint >= 0x1F300 && codePoint <= 0x1F5FF) || // Symbols & Pictographs
            (codePoint >= 0x1F680 && codePoint <= 0x1F6FF) || // Transport & Map
            (codePoint >= 0x1F900 && codePoint <= 0x1F9FF) || // Supplemental Symbols and Pictographs
            (codePoint >= 0x1FA70 && codePoint <= 0x1FAFF) || // Symbols and Pictographs Extended-A
            (codePoint >= 0x2700 && codePoint <= 0x27BF)   || // Dingbats
            (codePoint >= 0x24C2 && codePoint <= 0x2BFF)   || // Enclosed characters & other symbols
            (codePoint >= 0x1F000 && codePoint <= 0x1F251) || // Game symbols & enclosed supplements
            codePoint == 0x2640 || codePoint == 0x2642 || // Gender symbols
            codePoint == 0x2764 || // Base heart
            codePoint == 0x2695 || // Medical symbol
            (codePoint >= 0x1F3FB && codePoint <= 0x1F3FF) || // Skin tone modifiers
            codePoint == VariationSelector || // Explicit emoji variation sel
            (codePoint >= 0x1F466 && codePoint <= 0x1F469) || // Family (child etc)
            (codePoint >= 0x1F44A && codePoint <= 0x1F64F);   // Hand gestures
    }
    

    /// <summary>
    /// Splits the whole input at every reference match. Text between matches goes through
    /// ParseRawSegment, so raw emoji and joiners become tokens too. The runs' Text values,
    /// concatenated in order, give back the input.
    /// </summary>
    private static List<Run> ParseIntoDecodedRuns(string input)
    {
        var runs = new List<Run>();
        int lastIndex = 0;

        foreach (Match match in EmojiEntityRegex.Matches(input))
        {
            if (match.Index > lastIndex)
            {
                ParseRawSegment(input, runs, lastIndex, match.Index - lastIndex);
            }

            var parsed = TryParseEntity(match.Value, match.Groups[1].Value);
            runs.Add(parsed);
            lastIndex = match.Index + match.Length;
        }

        if (lastIndex < input.Length)
        {
            ParseRawSegment(input, runs, lastIndex, input.Length - lastIndex);
        }

        return runs;
    }

    /// <summary>
    /// Walks code points in [startIndex, startIndex + length). Each joiner or emoji-related code
    /// point is emitted as its own token, and the plain text before it is flushed as one non-token
    /// run.
    /// </summary>
    private static void ParseRawSegment(string input, List<Run> runs, int startIndex, int length)
    {
        int end = startIndex + length;
        int current = startIndex;
        int segmentStart = startIndex;

        while (current < end)
        {
            int codePoint = GetCodePointAt(input, current, out int cpLength);

            if (codePoint == ZeroWidthJoiner || IsEmojiRelated(codePoint))
            {
                if (current > segmentStart)
                    runs.Add(new Run(input.Substring(segmentStart, current - segmentStart), false, null));

                // The token text is the raw one or two UTF-16 units; segmentStart moves past it,
                // so the next plain run starts after the token.
                runs.Add(new Run(input.Substring(current, cpLength), true, codePoint));
                segmentStart = current + cpLength;
            }

            current += cpLength;
        }

        // Add any remaining text as a normal run
        if (segmentStart < end)
        {
            runs.Add(new Run(input.Substring(segmentStart, end - segmentStart), false, null));
        }
    }


    /// <summary>
    /// A leading "x" selects base 16 on the rest; otherwise the digits are read as decimal. Any
    /// exception, for example an OverflowException from digits beyond int range, yields a plain run
    /// that keeps the raw text and so never takes part in a sequence.
    /// </summary>
    private static Run TryParseEntity(string raw, string value)
    {
        try
        {
            int codePoint = value.StartsWith("x", StringComparison.OrdinalIgnoreCase)
                ? Convert.ToInt32(value.Substring(1), 16)
                : Convert.ToInt32(value);

            return new Run(raw, true, codePoint);
        }
        catch
        {
            return new Run(raw, false, null);
        }
    }

    /// <summary>
    /// All three runs must be tokens, the middle one must be the joiner, and both outer code points
    /// must be emoji-related.
    /// </summary>
    private static bool IsZwjSequence(Run before, Run zwj, Run after) =>
        before.IsEntity && before.CodePoint is int bCp && IsEmojiRelated(bCp)
        && zwj.IsEntity && zwj.CodePoint == ZeroWidthJoiner
        && after.IsEntity && after.CodePoint is int aCp && IsEmojiRelated(aCp);

    /// <summary>
    /// For a valid surrogate pair, returns the combined code point with length 2. Otherwise returns
    /// the single UTF-16 unit with length 1; a lone surrogate comes back as it is. Out of range
    /// gives -1 with length 0.
    /// </summary>
    private static int GetCodePointAt(string text, int index, out int length)
    {
        if (index < 0 || index >= text.Length)
        {
            length = 0;
            return -1;
        }

        if (index + 1 < text.Length && char.IsSurrogatePair(text, index))
        {
            length = 2;
            return char.ConvertToUtf32(text[index], text[index + 1]);
        }

        length = 1;
        return text[index];
    }

    /// <summary>
    /// Walks left from the joiner's position past variation selectors and returns the first other
    /// code point, or -1 on reaching the start.
    /// </summary>
    private static int FindPreviousEmojiBase(string text, int index)
    {
        int i = index;
        while (i > 0)
        {
            int cp = GetCodePointBefore(text, i);
            if (cp < 0)
                return -1;

            if (cp != VariationSelector)
                return cp;

            i -= i >= 2 && char.IsSurrogatePair(text, i - 2) ? 2 : 1;
        }

        return -1;
    }

    /// <summary>
    /// Mirror of FindPreviousEmojiBase: walks right past variation selectors and returns -1 on
    /// reaching the end.
    /// </summary>
    private static int FindNextEmojiBase(string text, int index)
    {
        int i = index;
        while (i < text.Length)
        {
            int cp = GetCodePointAt(text, i, out int len);
            if (cp < 0)
                return -1;

            if (cp != VariationSelector)
                return cp;

            i += len;
        }

        return -1;
    }

    /// <summary>
    /// Returns the code point ending just before indexLocal, pairing the two preceding units when
    /// they form a surrogate pair; returns -1 when nothing precedes it.
    /// </summary>
    private static int GetCodePointBefore(string str, int indexLocal)
    {
        if (indexLocal <= 0 || indexLocal > str.Length)
            return -1;

        if (indexLocal >= 2 && char.IsSurrogatePair(str, indexLocal - 2))
            return char.ConvertToUtf32(str[indexLocal - 2], str[indexLocal - 1]);

        return str[indexLocal - 1];
    }
}
