/*
 * Cuts streaming Markdown back so that a registered inline tag which is not yet a complete match
 * is hidden rather than shown raw. Each '<' is tested for a registered name, then against the
 * shared inline-element regex. Whole matched tags are stepped over, and the text ends at the first
 * registered tag that fails to match.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

public static class StreamingInlineTagSanitizer
{
    public static string HideTrailingIncompleteTags(
        string markdown,
        IReadOnlyCollection<string> registeredTagNames
    )
    {
        if (string.IsNullOrEmpty(markdown) || registeredTagNames == null || registeredTagNames.Count == 0)
        {
            return markdown;
        }

        // Names compare case-insensitively, so a registered "color" also catches "<COLOR".
        var knownTags = new HashSet<string>(registeredTagNames, System.StringComparer.OrdinalIgnoreCase);
        var searchStart = 0;
        while (searchStart < markdown.Length)
        {
            var openBracketIndex = markdown.IndexOf('<', searchStart);
            if (openBracketIndex < 0)
            {
                break;
            }

            if (!TryGetRegisteredTagNameAt(markdown, openBracketIndex, knownTags))
            {
                searchStart = openBracketIndex + 1;
                continue;
            }

            var inlineTagMatch = MarkdownInlineElementPatterns.InlineElementRegex.Match(
                markdown,
                openBracketIndex
            );
            // Match(markdown, start) may find a tag further on, so only a match starting exactly
            // at this bracket counts as complete.
            if (inlineTagMatch.Success && inlineTagMatch.Index == openBracketIndex)
            {
                searchStart = openBracketIndex + inlineTagMatch.Length;
                continue;
            }

            // Everything from this bracket onward is dropped, including any text after the
            // unfinished tag.
            return markdown.Substring(0, openBracketIndex);
        }

        return markdown;
    }

    private static bool TryGetRegisteredTagNameAt(
        string markdown,
        int openBracketIndex,
        HashSet<string> tagNames
    )
    {
        // Whitespace after '<' is skipped, so "< color" is read as "color". A name must start with
        // a letter and continues over letters, digits, '-' and '_'.
        var nameStart = openBracketIndex + 1;
        while (nameStart < markdown.Length && char.IsWhiteSpace(markdown[nameStart]))
        {
            nameStart++;
        }

        if (nameStart >= markdown.Length || !char.IsLetter(markdown[nameStart]))
        {
            return false;
        }

        var nameEnd = nameStart + 1;
        while (nameEnd < markdown.Length && IsTagNameCharacter(markdown[nameEnd]))
        {
            nameEnd++;
        }

        var tagName = markdown.Substring(nameStart, nameEnd - nameStart);
        return tagNames.Contains(tagName);
    }

    private static bool IsTagNameCharacter(char character) =>
        char.IsLetterOrDigit(character) || character == '-' || character == '_';
}
