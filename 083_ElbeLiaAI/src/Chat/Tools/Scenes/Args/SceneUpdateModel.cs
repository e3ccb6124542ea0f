using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Scenes.Args;

/// <summary>
/// One object of the jq output of <see cref="UpdateScenesTool"/>. Without an id it creates a scene (or
/// duplicates duplicateFromId); with an id it renames, reorders, duplicates, collapses or deletes that scene or
/// makes it the starting scene.
/// </summary>
internal sealed class SceneUpdateModel
{
    [Description("Id of an existing scene (from .scenes[].id). Omit it to create a new scene.")]
    public string? Id { get; init; }

    [Description("New name of the scene (or the name of the new scene).")]
    public string? Name { get; init; }

    [Description("Target position of the scene in the story. 1-based unless useZeroBasedIndex is true.")]
    public int? Index { get; init; }

    [Description("Read index as zero-based.")]
    public bool UseZeroBasedIndex { get; init; }

    [Description("Make this scene the starting scene.")]
    public bool? IsStartingScene { get; init; }

    [Description("Collapse (true) or expand (false) the scene in story view.")]
    public bool? Collapsed { get; init; }

    [Description("Duplicate the scene of id.")]
    public bool Duplicate { get; init; }

    [Description("Id of the scene to duplicate when id is omitted.")]
    public string? DuplicateFromId { get; init; }

    [Description("Delete the scene of id.")]
    public bool Deleted { get; init; }

    [Description("Set true when creating a scene as part of a request that also creates slides in it.")]
    public bool RequestIncludesSlideCreation { get; init; }
}
