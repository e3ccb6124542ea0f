/*
 * Narrows a highlightables catalog to the entries that mention words emphasized in UI steps.
 * Keywords come only from **bold** and "quoted" phrases in the steps: each whole phrase plus each
 * word of at least three characters that is not a stop word. A phrase ending in " tab" also gives
 * its base name. An entry matches when any keyword occurs, ignoring case, in its location path,
 * name, chunk text or tooltip. When no keywords are found, or nothing matches, the full catalog
 * comes back unchanged, so filtering never empties a non-empty catalog.
 */
using System.Linq;
using System;
using System.Text.RegularExpressions;
using Zaldaren.Ribbon.Items;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

internal static class HighlightablesCatalogFilter
{
    /// <summary>
    /// Compared ignoring case; listed words are dropped before matching. Because "tab" is listed,
    /// the word "tab" from "Insert tab" is dropped while the phrase itself and "Insert" remain.
    /// </summary>
    private static readonly HashSet<string> StopWords = new(StringComparer.OrdinalIgnoreCase)
    {
        "and",
        "are",
        "click",
        "for",
        "from",
        "goto",
        "how",
        "into",
        "menu",
        "open",
        "select",
        "step",
        "tab",
        "that",
        "the",
        "then",
        "this",
        "using",
        "with",
        "your"
    };

    internal static IReadOnlyList<Highlightable> FilterForUiSteps(
        IReadOnlyList<Highlightable> catalog,
        string? uiSteps,
        string? userQuestion)
    {
        if (catalog == null || catalog.Count == 0)
        {
            // A null catalog becomes an empty list, and an empty one is returned as it is.
            return catalog ?? [];
        }

        var anchorKeywords = ExtractAnchorKeywords(uiSteps);
        if (anchorKeywords.Count == 0)
        {
            return catalog;
        }

        var filtered = catalog
            .Where(highlightable => MatchesKeywords(highlightable, anchorKeywords))
            .ToList();

        // If no entry matches, the whole catalog is returned rather than an empty list.
        return filtered.Count > 0 ? filtered : catalog;
    }

    private static HashSet<string> ExtractAnchorKeywords(string? uiSteps)
    {
        var anchors = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (string.IsNullOrWhiteSpace(uiSteps))
        {
            return anchors;
        }

        // Bold spans first, then double-quoted ones; for example "Go to **Slide Layers**" yields
        // the phrase "Slide Layers".
        foreach (Match match in Regex.Matches(uiSteps, @"\*\*([^*]+)\*\*"))
        {
            AddAnchorKeywords(anchors, match.Groups[1].Value);
        }

        foreach (Match match in Regex.Matches(uiSteps, "\"([^\"]+)\""))
        {
            AddAnchorKeywords(anchors, match.Groups[1].Value);
        }

        return anchors;
    }

    private static void AddAnchorKeywords(ISet<string> anchors, string phrase)
    {
        // Adds the whole phrase as well as its words, so "Slide Layers" adds "Slide Layers",
        // "Slide" and "Layers".
        AddKeyword(anchors, phrase);
        CollectKeywords(anchors, phrase);
    }

    private static void CollectKeywords(ISet<string> keywords, string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        // Splits on anything that is not a word character or an apostrophe, so "don't" stays one
        // word.
        foreach (Match match in Regex.Matches(text, @"\b[\w']+\b"))
        {
            AddKeyword(keywords, match.Value);
        }
    }

    private static void AddKeyword(ISet<string> keywords, string value)
    {
        var trimmed = value.Trim();
        // Keywords shorter than three characters, and stop words, are ignored.
        if (trimmed.Length < 3 || StopWords.Contains(trimmed))
        {
            return;
        }

        keywords.Add(trimmed);

        // Only whole phrases can end in " tab", since single words contain no space; "Insert tab"
        // also adds "Insert".
        if (trimmed.EndsWith(" tab", StringComparison.OrdinalIgnoreCase))
        {
            var baseTabName = trimmed[..^4].Trim();
            if (baseTabName.Length >= 3 && !StopWords.Contains(baseTabName))
            {
                keywords.Add(baseTabName);
            }
        }
    }

    private static bool MatchesKeywords(Highlightable highlightable, ICollection<string> keywords)
    {
        // Null parts join as empty strings, and matching is by substring, so the keyword "Layer"
        // matches an entry named "Slide Layers".
        var searchable = string.Join(
            " ",
            highlightable.LocationPath,
            highlightable.Name,
            highlightable.Chunk?.Text,
            HighlightableResolver.GetTooltip(highlightable));

        if (string.IsNullOrWhiteSpace(searchable))
        {
            return false;
        }

        foreach (var keyword in keywords)
        {
            if (searchable.Contains(keyword, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }
}
