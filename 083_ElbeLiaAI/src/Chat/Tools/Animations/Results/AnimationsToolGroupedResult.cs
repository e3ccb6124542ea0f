/*
 * Holds the per-shape animation results and presents them as one grouped "animating" block. The
 * block shows a stage preview, does not group by slide, and collapses after 10 items. The
 * constructor passes the slide id to the base and stores the success flag, response object and
 * list.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Animations.Results;

/// <summary>
///     Tool result for Animations operations - displays a grouped list of animation operations
/// </summary>
internal class AnimationsToolGroupedResult : ToolGroupedResultBase
{
    public IList<AnimationToolResult> AnimationResults { get; }

    /// <summary>
    /// Exposes the same list instance held in AnimationResults.
    /// </summary>
    public override IEnumerable<IToolGroupedResultItem> Results => AnimationResults;
    public override ActionType ActionType => ActionType.Animating;
    public override bool UseSlideGrouping => false;
    public override int CollapsedItemLimit => 10;
    public override bool ShowStagePreview => true;

    public override string GetToolBlockTitle(int itemCount) => Properties.Resources.StorylineAnimationsTitle;


    public AnimationsToolGroupedResult(bool isSuccessful, object toolResponse, string? slideId, IList<AnimationToolResult> animationToolResults)
        : base(slideId)
    {
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
        AnimationResults = animationToolResults;
    }
}
