/*
 * Holds one place where a variable is used, with kinds and ids kept as text. ToDescription parses
 * these fields leniently and falls back to defaults on failure.
 */
namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesVariableUsageRowPayload
{
    public string ShortTitle { get; init; }

    public string Detail { get; init; }

    public string EntryKind { get; init; }

    /// <summary>
    /// A row marked as other, or one with a blank SceneName, gets no location.
    /// </summary>
    public bool IsOther { get; init; }

    public string? SceneId { get; init; }

    public string? SceneName { get; init; }

    public int SceneSortIndex { get; init; }

    public string? SlideId { get; init; }

    public string? SlideName { get; init; }

    public int SlideSortIndex { get; init; }

    public string? LayerName { get; init; }

    public string NavigationKind { get; init; }

    /// <summary>
    /// Text that does not parse as a Guid becomes Guid.Empty.
    /// </summary>
    public string NavigationId { get; init; }

    public string NavigationContextId { get; init; }
}
