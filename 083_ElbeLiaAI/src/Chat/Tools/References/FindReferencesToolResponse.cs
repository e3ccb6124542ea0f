/*
 * Holds the summary a reference search returns as init-only values: the searched and related
 * terms, counts of matches and places, how related places were filtered, failure and truncation
 * flags, and a message.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References;

internal sealed class FindReferencesToolResponse
{
    public string? ContentLanguage { get; init; }

    public IReadOnlyList<string>? Terms { get; init; }

    public IReadOnlyList<string>? RelatedTerms { get; init; }

    public int MatchCount { get; init; }

    public int PlaceCount { get; init; }

    public int RelatedPlacesChecked { get; init; }

    public int RelatedPlacesKept { get; init; }

    public bool RelevanceCheckFailed { get; init; }

    public bool IsTruncated { get; init; }

    public string? Message { get; init; }
}
