/*
 * Flat, string-typed form of one variable usage. ProjectVariablesGroupedResultItem.ToDescription
 * parses it back into a ProjectReference and uses defaults for Guid and enum text that does not
 * parse.
 */
using ElbeLia.AI;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesVariableUsageRow
{
    public string ShortTitle { get; init; }

    public string LayerScopedShortTitle { get; init; }

    public string Detail { get; init; }

    public string EntryKind { get; init; }

    /// <summary>
    /// When true, or when SceneName is blank, every scene, slide and layer field is ignored.
    /// </summary>
    public bool IsOther { get; init; }

    public string GroupKind { get; init; }

    public string SceneId { get; init; }

    public string SceneName { get; init; }

    public int SceneSortIndex { get; init; }

    public string SlideId { get; init; }

    public string SlideName { get; init; }

    public int SlideSortIndex { get; init; }

    public string LayerId { get; init; }

    public string LayerName { get; init; }

    public int LayerSortIndex { get; init; }

    public string NavigationKind { get; init; }

    public string NavigationId { get; init; }

    public string NavigationContextId { get; init; }
}
