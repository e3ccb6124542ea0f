using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Slides.Args;

/// <summary>
/// One object of the jq output of <see cref="UpdateSlidesTool"/>: what to do with one slide. Without an id
/// it creates a slide (or duplicates duplicateFromId); with an id it changes, duplicates or deletes that slide.
/// </summary>
internal sealed class SlideUpdateModel
{
    [Description("Id of an existing slide (from .slides[].id). Omit it to create a new slide.")]
    public string? Id { get; init; }

    [Description("New name of the slide (or the name of the new slide).")]
    public string? Name { get; init; }

    [Description("Target position of the slide in its scene (or in the scene of sceneId). 1-based unless useZeroBasedIndex is true.")]
    public int? Index { get; init; }

    [Description("Read index as zero-based.")]
    public bool UseZeroBasedIndex { get; init; }

    [Description("Scene to add a new slide to, to move the slide to, or to copy a duplicated slide to.")]
    public string? SceneId { get; init; }

    [Description("Duplicate the slide of id; with sceneId of another scene the copy goes to that scene.")]
    public bool Duplicate { get; init; }

    [Description("Id of the slide to duplicate when id is omitted.")]
    public string? DuplicateFromId { get; init; }

    [Description("Delete the slide of id.")]
    public bool Deleted { get; init; }

    [Description("Id of the layout to apply (a layout from GetMasterSlidesContextTool, not a master).")]
    public string? LayoutId { get; init; }

    [Description("Id of the feedback master to apply to a question or results slide.")]
    public string? FeedbackMasterId { get; init; }
}
