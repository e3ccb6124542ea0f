/*
 * Grouped tool result for slide layer management that carries the per-layer outcome rows alongside
 * the raw tool response. The base class receives the slide id. One title serves as both the tool
 * block title and the group header text, whatever the item count.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Results;

using System.Collections.Generic;
using Properties;

internal sealed class SlideLayerManagementGroupedResult : ToolGroupedResultBase
{
    private readonly string groupTitle;

    public SlideLayerManagementGroupedResult(
        bool isSuccessful,
        object toolResponse,
        string slideId,
        IList<SlideLayerModificationResultItem> modificationResults,
        string? groupTitleOverride = null)
        : base(slideId)
    {
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
        ModificationResults = modificationResults;
        // A null, empty or whitespace override falls back to the localized default, so "  " gives
        // the resource text. The ! only silences the nullable warning after that check.
        groupTitle = string.IsNullOrWhiteSpace(groupTitleOverride)
            ? Resources.LayerManagementGroupedResultTitle
            : groupTitleOverride!;
    }

    public IList<SlideLayerModificationResultItem> ModificationResults { get; }

    /// <summary>
    /// Exposes the same list object as ModificationResults, so changes to that list show in both.
    /// </summary>
    public override IEnumerable<IToolGroupedResultItem> Results => ModificationResults;

    public override ActionType ActionType => ElbeLia.AI.Chat.Tools.ActionType.Modifying;

    public override bool UseSlideGrouping => false;

    public override int CollapsedItemLimit => 10;

    public override string? GetToolBlockTitle(int itemCount) => groupTitle;

    public override string? GetGroupHeaderActionText(int itemCount) => groupTitle;
}
