/*
 * The top-level request for a StorylineContext, whose constructor reads each property and fills
 * the matching part. It skips null argument sets and false flags. The current slide and current
 * scene argument sets are separate from ProjectContextArgs, so a caller can ask for the current
 * slide alone without pulling in the whole project.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Context.Args;

internal sealed class StorylineContextArgs
{
    [Description("Configure what properties about the current slide and its shapes to include")]
    public SlideBaseContextArgs CurrentSlideBaseContextArgs { get; init; }

    [Description("Configure what properties about the project, its scenes, slides, and shapes to include")]
    public ProjectContextArgs ProjectContextArgs { get; init; }

    /// <summary>
    /// The thumbnail ends up as JPEG bytes on StorylineContext, where JsonIgnore keeps it out of
    /// the serialized JSON.
    /// </summary>
    [Description("Include a thumbnail of the current slide")]
    public bool CurrentSlideBaseThumbnail { get; init; }

    [Description("Include IDs of the selected shapes on the current slide")]
    public bool SelectedShapeIds { get; init; }

    [Description("Include IDs of slides selected in Story view or the Slide view scene panel")]
    public bool SelectedSlideIds { get; init; }

    [Description("Include IDs of scenes selected in Story view")]
    public bool SelectedSceneIds { get; init; }

    [Description("Include the current view of the application, such as Slide, Story, or Preview")]
    public bool CurrentStorylineView { get; init; }

    [Description("Configure what properties about the scene currently selected in Story view or Slide view to include")]
    public SceneContextArgs CurrentSceneContextArgs { get; init; }
}
