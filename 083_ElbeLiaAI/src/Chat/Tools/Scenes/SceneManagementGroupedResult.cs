/*
 * Groups scene modification results into one tool result block under the fixed GroupSlideId key.
 * The caller's title serves as both block title and group header whatever the item count; slide
 * grouping is off and the collapsed item limit is 10.
 */
using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Scenes;

internal sealed class SceneManagementGroupedResult : ToolGroupedResultBase
{
    public const string GroupSlideId = "__scenes__";

    private readonly string groupTitle;

    public IList<SceneModificationResultItem> ModificationResults { get; }
    public override IEnumerable<IToolGroupedResultItem> Results => ModificationResults;
    public override ActionType ActionType { get; }

    public override bool UseSlideGrouping => false;

    public override int CollapsedItemLimit => 10;

    public override string GetToolBlockTitle(int itemCount) => groupTitle;

    public override string GetGroupHeaderActionText(int itemCount) => groupTitle;

    public SceneManagementGroupedResult(
        bool isSuccessful,
        object toolResponse,
        ActionType actionType,
        string customTitle,
        IList<SceneModificationResultItem> modificationResults)
        : base(GroupSlideId)
    {
        // Base-class state is set here after base(GroupSlideId) runs; if customTitle is null, both
        // title methods return null.
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
        ActionType = actionType;
        groupTitle = customTitle;
        ModificationResults = modificationResults;
    }
}
