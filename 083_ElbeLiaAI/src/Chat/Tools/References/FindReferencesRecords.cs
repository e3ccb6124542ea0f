using System.Collections.Generic;
using ElbeLia.AI.Chat.Tools.References.Args;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// One text of the project that matched the searched terms: the field it was read from, the
/// snippet around the match, the place it stands and whether it matched only a related word.
/// </summary>
internal sealed record FindReferencesMatch(FindReferencesField Field, string Snippet, ProjectReference Reference, bool IsRelated);

/// <summary>
/// What the relevance check answered: the ids of the places it judged relevant and how many it
/// could not check.
/// </summary>
internal sealed record FindReferencesRelevanceResult(ISet<string> RelevantPlaceIds, int UncheckedPlaceCount);

/// <summary>
/// The relevance check as the tool's response reports it: places sent, places kept, and whether
/// any place went unchecked.
/// </summary>
internal sealed record FindReferencesRelevanceSummary(int PlacesChecked, int PlacesKept, bool CheckFailed);

/// <summary>
/// A place found only through related words, with the texts the relevance check judges it by.
/// </summary>
internal sealed class FindReferencesPlaceContext
{
    public string PlaceId { get; init; }

    public string? Place { get; init; }

    public IReadOnlyList<string> Matches { get; init; }

    public string SlideText { get; init; }

    public string? SceneText { get; init; }
}
